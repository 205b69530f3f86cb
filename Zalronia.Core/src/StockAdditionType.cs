/*
 * Lists stock addition kinds, from Total at zero through Process at three.
 */
namespace Zalronia.Core
{
    public enum StockAdditionType
    {
        Total,
        Addition,
        Manual,
        Process,
    }
}
