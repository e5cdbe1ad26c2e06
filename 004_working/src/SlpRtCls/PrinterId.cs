/*
 * Identification item codes as explicit integers, grouped 1–3, 65–69 and 97–100, with gaps.
 */
namespace ALVIRIO.SDK.SlpRt
{
    public enum PrinterId
    {
        DEVICE = 1,
        TYPE = 2,
        ROM_VER = 3,
        FW_VER_MAIN = 65,
        MFG = 66,
        MDL = 67,
        FONT = 69,
        FW_VER_BOOT = 97,
        FW_SUM_BOOT = 98,
        FW_SUM_MAIN = 99,
        FW_SUM = 100
    }
}
