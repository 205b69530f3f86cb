/*
 * Lists stock process movement kinds, from In at zero through Update at three.
 */
namespace Zalronia.Core
{
    public enum StockProcessMovementType
    {
        In,
        Out,
        Move,
        Update,
    }
}
