/*
 * Only two values exist; the five extra names alias In (0) or Out (1).
 */
namespace Zalronia.Core.Modules.Weighbridge
{
    public enum Direction
    {
        In,
        Out,
        InBound = In,
        OutBound = Out,
        Outgoing = Out,
        Inwards = In,
        Outwards = Out,
    }
}
