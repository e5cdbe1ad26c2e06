/*
 * Counter codes as fixed integers; the values are sparse, not consecutive.
 */
namespace ALVIRIO.SDK.SlpRt
{
    public enum CounterIndex
    {
        ROLL_FEED_LINES = 20,
        ROLL_HEAD_CHARGE = 21,
        PAPER_CUT = 50,
        OPERATION_TIME = 70
    }
}
