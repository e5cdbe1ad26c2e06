/*
 * Declares the part of the toolbar interface the add-in uses: its control collection and a search
 * for a single control.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("000C0304-0000-0000-C000-000000000046")]
    public interface CommandBar : _IMsoOleAccDispObj, IAccessible
    {
        CommandBarControls Controls {
            [DispId(0x60040003)][return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Each optional argument crosses as a VARIANT, and an omitted one is passed as
        /// Missing.Value. Connect searches by type msoControlButton and tag "SlpImDB", casts the
        /// result with as, and checks it for null before deleting.
        /// </summary>
        [DispId(0x60040007)][return: MarshalAs(UnmanagedType.Interface)]
        CommandBarControl FindControl([In, MarshalAs(UnmanagedType.Struct), Optional] object Type, [In, MarshalAs(UnmanagedType.Struct), Optional] object Id, [In, MarshalAs(UnmanagedType.Struct), Optional] object Tag, [In, MarshalAs(UnmanagedType.Struct), Optional] object Visible, [In, MarshalAs(UnmanagedType.Struct), Optional] object Recursive);
    }
}
