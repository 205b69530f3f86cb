/*
 * Declares a helper type that holds no state and defines no behaviour.
 */
namespace FenbeNia.Prices
{
    public class TradePriceHelper
    {
        public TradePriceHelper()
        {

        }
    }
}
