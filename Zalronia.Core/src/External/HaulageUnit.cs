namespace Zalronia.Core.External
{
    /// <summary>
    /// The unit haulage is sold by, as the char held in a transaction item's haul unit
    /// (HaulSellUnit, HaulBuyUnit): Load is once per load, whatever the quantity.
    /// </summary>
    public enum HaulageUnit
    {
        Load = 'L'
    }
}
