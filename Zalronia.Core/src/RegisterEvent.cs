/*
 * Register event kinds numbered explicitly from 0 to 12, with SkipJob first and Other last.
 * Because the numbers are explicit, each value stays fixed if the members are reordered.
 */
using System.ComponentModel.DataAnnotations;

namespace Zalronia.Core
{
    public enum RegisterEvent
    {
        SkipJob = 0,
        Payment = 1,
        Refund = 2,
        TransactionItem = 3,
        WeighbridgeJob = 4,
        Quote = 5,
        PurchaseOrder = 6,
        TradeScheduleEvent = 7,
        Invoice = 8,
        CreditNote = 9,
        Letter = 10,
        PriceImport = 11,
        Other = 12,
    }
}
