/*
 * Lists stock entity states; Active at zero is the default, and New is three.
 */
namespace Zalronia.Core
{
    public enum StockEntityStatus
    {
        Active,
        Closed,
        InQuery,
        New
    }
}
