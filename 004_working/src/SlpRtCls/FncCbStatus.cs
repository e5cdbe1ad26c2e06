/*
 * Callback shape taking a uint status, the same width as StatusFlags.
 */
namespace ALVIRIO.SDK.SlpRt
{
    public delegate int FncCbStatus(uint status);
}
