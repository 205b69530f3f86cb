/*
 * Records where stock was entered; Scanner is an alias that shares BanksmanHandheld's value of
 * five.
 */
namespace Zalronia.Core
{
    public enum StockEnteredAt
    {
        Weighbridge,
        BatchInput,
        Admin,
        AdminConvert,
        TransactionEdit,
        BanksmanHandheld,
        Scanner = BanksmanHandheld,
        /// <summary>
        /// AdminImport is six, counting on from the shared value five.
        /// </summary>
        AdminImport,
        Process,
        ADJUSTMENT,
        DISPATCHED,
        HAZDocket,
        Manual,
        MANUAL_ADDITION,
        MANUAL_CORRECTION,
        Other,
        RECEIVED,
        SYSTEM
    }
}
