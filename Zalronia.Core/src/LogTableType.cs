/*
 * Table kinds for log records, numbered explicitly from 0 to 38, so reordering the members leaves
 * their values unchanged. The names at the end are alternate spellings that alias earlier members.
 */
namespace Zalronia.Core
{
    public enum LogTableType
    {
        TransactionItem = 0,
        SkipOrder = 1,
        SkipJob = 2,
        Account = 3,
        Address = 4,
        MaterialOrder = 5,
        TradeContract = 6,
        TradeContractItem = 7,
        Quote = 8,
        TransactionAndItem = 9,
        BatchTicket = 10,
        Product = 11,
        Transaction = 12,
        Outlet = 13,
        ZoneRate = 14,
        Collection = 15,
        Contact = 16,
        QuoteItem = 17,
        Company = 18,
        RMC = 19,
        Price = 20,
        RMCOrder = 21,
        RMCJob = 22,
        RMCJobItem = 23,
        RMCJobItemItem = 24,
        RMCOrderItem = 25,
        RoundTemplate = 26,
        PriceBanding = 27,
        SkipOrderCharge = 28,
        ProductCharge = 29,
        AccountContact = 30,
        CreditControl = 31,
        MaterialOrderItem = 32,
        RMCJobItemItemResult = 33,
        Skip = 34,
        SKIP_CHARGES = 35,
        TradeContractSurcharge = 36,
        TransactionHeaderItem = 37,
        TransItem = 38,
        /// <summary>
        /// The aliases share values: MaterialOrderItems is 32, PriceBandings 27, productCharge 29,
        /// SkipOrderCharges 28 and ZoneRates 14.
        /// </summary>
        MaterialOrderItems = MaterialOrderItem,
        PriceBandings = PriceBanding,
        /// <summary>
        /// C# identifiers are case-sensitive, so productCharge is a separate name from
        /// ProductCharge, even though both hold 29.
        /// </summary>
        productCharge = ProductCharge,
        SkipOrderCharges = SkipOrderCharge,
        ZoneRates = ZoneRate
    }
}
