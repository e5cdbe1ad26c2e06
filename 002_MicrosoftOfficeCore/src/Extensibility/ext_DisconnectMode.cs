/*
 * Lists why the add-in is being unloaded, with implicit values 0 to 3; Connect skips its
 * OnBeginShutdown call only for ext_dm_HostShutdown, which is 0.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Extensibility {
    using System;
    using System.Runtime.InteropServices;
    [Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown,
        ext_dm_UserClosed,
        ext_dm_UISetupComplete,
        ext_dm_SolutionClosed
    }
}
