/*
 * Declares the COM lifecycle interface the host calls on an add-in. Connect implements it: its
 * OnConnection calls OnStartupComplete unless the mode is ext_cm_Startup, and its OnDisconnection
 * calls OnBeginShutdown unless the mode is ext_dm_HostShutdown.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Extensibility {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Without an InterfaceType attribute, a ComImport interface is dual, so member order sets the
    /// vtable slots; reordering or inserting methods breaks calls from the host.
    /// </summary>
    [ComImport]
    [Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    public interface IDTExtensibility2
    {
        [DispId(1)]
        void OnConnection([In, MarshalAs(UnmanagedType.IDispatch)] object Application, [In] ext_ConnectMode ConnectMode, [In, MarshalAs(UnmanagedType.IDispatch)] object AddInInst, [In] ref Array custom);
        [DispId(2)]
        void OnDisconnection([In] ext_DisconnectMode RemoveMode, [In] ref Array custom);
        [DispId(3)]
        void OnAddInsUpdate([In] ref Array custom);
        [DispId(4)]
        void OnStartupComplete([In] ref Array custom);
        [DispId(5)]
        void OnBeginShutdown([In] ref Array custom);
    }
}
