/*
 * Declares the COM interface for a command-bar button, which adds a Click event to the members it
 * inherits from _CommandBarButton; its Guid identifies the COM interface.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System;
    using System.Runtime.InteropServices;

    [ComImport, Guid("55F88891-7708-11D1-ACEB-006008961DA5")]
    public interface CommandBarButton : _CommandBarButton
    {
        event _CommandBarButtonEvents_ClickEventHandler Click;
    }
}
