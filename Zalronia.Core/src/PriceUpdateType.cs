/*
 * Price update modes numbered 0 to 2, with Variable as 0.
 */
namespace Zalronia.Core
{
    public enum PriceUpdateType
    {
        Variable = 0,
        Negogiate = 1,
        Fixed = 2,
    }
}
