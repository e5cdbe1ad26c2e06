/*
 * Lists how the host loaded the add-in. Members take implicit values 0 to 5 in declaration order,
 * so ext_cm_Startup is 1, and inserting a member would shift every later value the host sends.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Extensibility {
    using System;
    using System.Runtime.InteropServices;
    [Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
    public enum ext_ConnectMode
    {
        ext_cm_AfterStartup,
        ext_cm_Startup,
        ext_cm_External,
        ext_cm_CommandLine,
        ext_cm_Solution,
        ext_cm_UISetup
    }
}
