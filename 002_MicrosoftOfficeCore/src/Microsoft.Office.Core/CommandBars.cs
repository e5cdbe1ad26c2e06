/*
 * Declares the COM collection of command bars, which can be enumerated and indexed; the indexer's
 * getter has dispatch ID 0, the default member in COM automation.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System;
    using System.Runtime.InteropServices;

    using System.Collections;

    [ComImport, Guid("000C0302-0000-0000-C000-000000000046")]
    public interface CommandBars : _IMsoDispObj, IEnumerable
    {
        /// <summary>
        /// The index is marshaled as a VARIANT, so any value a VARIANT can hold may be passed.
        /// </summary>
        CommandBar this[[In, MarshalAs(UnmanagedType.Struct)] object Index] {
            [DispId(0)][return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
