/*
 * Declares a COM base interface, identified by its Guid, that CommandBars inherits; it adds no
 * members of its own.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("000C0300-0000-0000-C000-000000000046")]
    public interface _IMsoDispObj
    {
    }
}
