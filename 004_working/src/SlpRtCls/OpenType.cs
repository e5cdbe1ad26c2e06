/*
 * Single open-type code; its one member, TYPE_PRINTER, has value 2.
 */
namespace ALVIRIO.SDK.SlpRt
{
    public enum OpenType
    {
        TYPE_PRINTER = 2
    }
}
