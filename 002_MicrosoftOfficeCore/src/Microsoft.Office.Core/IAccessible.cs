/*
 * Declares the COM interface with this Guid with no members, so managed code can pass it around
 * but call nothing through it.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("618736E0-3C3D-11CF-810C-00AA00389B71")]
    public interface IAccessible
    {
    }
}
