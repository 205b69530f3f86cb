
namespace FenbeNia.Settings.Objects
{
    /// <summary>
    /// Price section of the settings; price lookups go through AppConfig.PriceLookup and
    /// PriceDataStorage.
    /// </summary>
    public class PriceObject
    {
    }
}
