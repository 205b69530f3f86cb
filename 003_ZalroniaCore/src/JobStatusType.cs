namespace Zalronia.Core
{
    /// <summary>
    /// Job status codes with display labels taken from StringValue. Unknown is -1, so the zero
    /// default is Active, not Unknown. Codes are stored, so never renumber them.
    /// </summary>
    public enum JobStatusType
    {
        [StringValue("Unknown")] Unknown = -1,
        [StringValue("Active")] Active = 0,
        [StringValue("Complete")] Complete = 1,
        [StringValue("Deleted")] Deleted = 2,
        [StringValue("CC Charged")] CreditCardCharged = 3,
        [StringValue("Cancelled")] Cancelled = 4,
        [StringValue("On Route")] EnRoute = 5,
        [StringValue("On Site")] OnSite = 6,
        [StringValue("M Complete")] MobileComplete = 7,
        [StringValue("Bad Debt")] BadDebt = 8,
        [StringValue("W Complete")] WeighbridgeComplete = 9,
        [StringValue("TBC")] TBC = 10,
        [StringValue("Transaction TBC")] TransactionTBC = 11,
        [StringValue("M Cancelled")] MobileCancelled = 12,
        [StringValue("Ops Deleted")] OpsDeleted = 13,
        [StringValue("Not Lifted")] NotLifted = 14,
        [StringValue("Recorded")] Recorded = 15
    }
}
