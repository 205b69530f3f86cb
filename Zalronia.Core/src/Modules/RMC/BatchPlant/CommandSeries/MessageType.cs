/*
 * Each member's number is its position, so None is 0 and also the default, and inserting a member
 * anywhere but the end renumbers every member after it.
 */
namespace Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries
{
    /// <summary>
    /// Only Wakeup, TicketBlock and DeleteTicket have StringValue codes; Wakeup's code keeps its
    /// leading spaces.
    /// </summary>
    public enum MessageType
    {
        None,
        [StringValue("  1")]
        Wakeup,
        ReturnToIdle,
        TimeSync,
        [StringValue("T002")]
        TicketBlock,
        ServerACK,
        ServerNAK,
        ClientACK,
        ClientNAK,
        TicketSuccess,
        TicketFailure,
        ResultsSuccess,
        ResultsFailure,
        TimeSyncSuccess,
        TimeSyncFailure,
        RequestExtendedResults,
        ExtendedResults,
        /// <summary>
        /// The digits in the codes are not the enum numbers: TicketBlock is 4 but carries T002, and
        /// DeleteTicket is 17 but carries T006.
        /// </summary>
        [StringValue("T006")]
        DeleteTicket,
        PurgeResults,
        BadCRC,
        NoExtendedResultsAvailable,
        RequestMaterialInventory,
        MaterialInventory,
        MaterialInventorySuccess,
        MaterialInventoryFailure,
        RequestNextDelivery,
        NextDelivery,
        NextDeliverySuccess,
        NextDeliveryFailure,
        /// <summary>
        /// No member from Other onward carries a code.
        /// </summary>
        Other,
        DeleteJob,
        EditJob,
        ReceiveResults,
        ResultsPurgedByAccount,
        TransactionAcknowledged,
        CheckStatus,
        AreYouAlive,
        TransactionError,
        WakeUpReceived,
        WakeUpAcknowledged,
        WakeUpError
    }
}
