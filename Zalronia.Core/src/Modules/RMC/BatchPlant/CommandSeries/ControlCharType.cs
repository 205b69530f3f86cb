/*
 * Lists control characters; NUL through ACK take implicit values zero to six, and the rest are set
 * explicitly, with CR last at thirteen.
 */
namespace Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries
{
    public enum ControlCharType
    {
        NUL,
        SOH,
        STX,
        ETX,
        EOT,
        ENQ,
        ACK,
        NAK = 21,
        SYS = 22,
        ESC = 27,
        CRC = 28,
        CR = 13
    }
}
