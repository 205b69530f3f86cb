/*
 * Contract price unit kinds: Value 0, Percent 1, NegativeValue 2.
 */
namespace Zalronia.Core.Modules.Weighbridge
{
    public enum ContractPriceUnitType
    {
        Value = 0,
        Percent,
        NegativeValue,
    }
}
