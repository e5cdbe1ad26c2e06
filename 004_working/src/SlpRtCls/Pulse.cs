/*
 * Eight pulse-time codes, 1 to 8; each value times 100 gives its name's suffix.
 */
namespace ALVIRIO.SDK.SlpRt
{
    public enum Pulse
    {
        TIME_100 = 1,
        TIME_200 = 2,
        TIME_300 = 3,
        TIME_400 = 4,
        TIME_500 = 5,
        TIME_600 = 6,
        TIME_700 = 7,
        TIME_800 = 8
    }
}
