/*
 * Status bits packed into a uint, one bit per member, so several states combine by bitwise OR and
 * are tested by masking, e.g. 128 | 16 reports both.
 */
using System;

namespace ALVIRIO.SDK.SlpRt
{
    [Flags]
    public enum StatusFlags : uint
    {
        ASB_VP_ERR = 1u,
        ASB_HARDWARE_ERR = 2u,
        ASB_HEAD_TEMPERATUR_ERR = 4u,
        ASB_AUTOCUTTER_ERR = 8u,
        ASB_RECEIPT_END = 16u,
        ASB_MARK_PAPER_JAM_ERR = 64u,
        ASB_COVER_OPEN = 128u,
        ASB_PAPER_FEED = 256u,
        ASB_NOW_PRINTING = 1024u,
        ASB_RETURN_WAITING = 2048u,
        ASB_TAKEN_SENSOR = 8192u,
        ASB_DRAWER_KICK = 32768u,
        ASB_FLASH_MEMORY_REWRITING = 65536u,
        ASB_AUTORECOVER_ERR = 536870912u,
        ASB_UNRECOVER_ERR = 1073741824u,
        /// <summary>
        /// Bit 31 exceeds int range, which is why the base type is uint.
        /// </summary>
        ASB_NO_RESPONSE = 2147483648u
    }
}
