/*
 * Gives the shape the button's Click event expects. CancelDefault is passed by reference so a
 * handler can write it back; Connect's MyButton_Click leaves it unchanged.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System.Runtime.InteropServices;
    public delegate void _CommandBarButtonEvents_ClickEventHandler([MarshalAs(UnmanagedType.Interface), In] CommandBarButton Ctrl, [In, Out] ref bool CancelDefault);
}
