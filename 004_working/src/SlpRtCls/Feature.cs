/*
 * Names one feature code; EXT_BUZZER carries the explicit value 1.
 */
namespace ALVIRIO.SDK.SlpRt
{
    public enum Feature
    {
        EXT_BUZZER = 1
    }
}
