/*
 * Declares a toolbar's control collection: adding a control, indexing one, and enumerating through
 * IEnumerable so foreach works over it.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    [Guid("000C0306-0000-0000-C000-000000000046"), ComImport]
    public interface CommandBarControls : _IMsoDispObj, IEnumerable
    {
        /// <summary>
        /// All five arguments are optional VARIANTs; pass Missing.Value for any that are left out.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60030000)]
        CommandBarControl Add([In, MarshalAs(UnmanagedType.Struct), Optional] object Type, [In, MarshalAs(UnmanagedType.Struct), Optional] object Id, [In, MarshalAs(UnmanagedType.Struct), Optional] object Parameter, [In, MarshalAs(UnmanagedType.Struct), Optional] object Before, [In, MarshalAs(UnmanagedType.Struct), Optional] object Temporary);

        /// <summary>
        /// DispId 0 makes this indexer the collection's default member, and the index crosses as a
        /// VARIANT.
        /// </summary>
        CommandBarControl this[[In, MarshalAs(UnmanagedType.Struct)] object Index] {
            [DispId(0)][return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
