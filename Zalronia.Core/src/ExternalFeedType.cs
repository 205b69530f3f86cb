/*
 * External feed sources; Other is 0, the value an unset field holds.
 */
namespace Zalronia.Core
{
    public enum ExternalFeedType
    {
        Other = 0,
        COINS = 1,
        TradeEx = 2,
    }
}
