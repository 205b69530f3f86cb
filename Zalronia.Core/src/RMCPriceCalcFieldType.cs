/*
 * Price calculation field choices; None is 0, the value an unset field holds.
 */
namespace Zalronia.Core
{
    public enum RMCPriceCalcFieldType
    {
        None = 0,
        Margin = 1,
        SellPrice = 2,
        Qty = 3
    }
}
