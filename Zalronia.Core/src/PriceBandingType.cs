/*
 * Price banding kinds, from Price (0) through BatchTicketItem (6).
 */
namespace Zalronia.Core
{
    public enum PriceBandingType
    {
        Price = 0,
        MaterialOrderItem = 1,
        TradeContractItem = 2,
        WeighbridgeJobItem = 3,
        MaterialJobItem = 4,
        QuoteItem = 5,
        BatchTicketItem = 6,
    }
}
