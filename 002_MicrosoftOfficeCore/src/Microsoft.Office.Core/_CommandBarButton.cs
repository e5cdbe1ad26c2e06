/*
 * Declares the button members the add-in uses and redeclares them over CommandBarControl, which is
 * why hidden-member warning CS0108 is disabled. Strings cross as BSTRs.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("000C030E-0000-0000-C000-000000000046")]
    public interface _CommandBarButton : CommandBarControl, _IMsoOleAccDispObj, IAccessible
    {
        /// <summary>
        /// The getter and setter share one DispId, as COM property get/put pairs do, so both must
        /// stay the same value.
        /// </summary>
        string Caption {
            [DispId(0x60040003)][return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [DispId(0x60040003)]
            set;
        }

        /// <summary>
        /// Connect calls this in OnBeginShutdown with Missing.Value for Temporary, after finding
        /// the button by its Tag.
        /// </summary>
        [DispId(0x60040007)]
        void Delete([In, MarshalAs(UnmanagedType.Struct), Optional] object Temporary);

        string OnAction {
            [DispId(0x6004001a)][return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: MarshalAs(UnmanagedType.BStr), In]
            [DispId(0x6004001a)]
            set;
        }

        /// <summary>
        /// Connect's FindControl call searches for the tag "SlpImDB", so the button is found only
        /// if this holds that value.
        /// </summary>
        string Tag {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0x60040023)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [DispId(0x60040023)]
            set;
        }

        bool Visible {
            [DispId(0x60040029)]
            get;
            [param: In]
            [DispId(0x60040029)]
            set;
        }

        [DispId(0x60050005)]
        void PasteFace();

        MsoButtonStyle Style {
            [DispId(0x6005000a)]
            get;
            [param: In]
            [DispId(0x6005000a)]
            set;
        }
    }
}
