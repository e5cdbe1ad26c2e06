/*
 * Selects one of two drawers by the numbers 1 and 2.
 */
namespace ALVIRIO.SDK.SlpRt
{
    public enum Drawer
    {
        DRAWER_1 = 1,
        DRAWER_2 = 2
    }
}
