/*
 * Tracks a ticket through a batch plant exchange, from flagging and sending through acceptance,
 * results, deletion and errors; each member's StringValue gives a short status label.
 */
namespace Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries
{
    public enum BatchStatusType
    {
        [StringValue("Flagged for send")]
        FlaggedToSendToBatchPlant,
        [StringValue("Sent to plant")]
        SentToBatchPlant,
        [StringValue("Acc at plant")]
        AcceptedAtBatchPlant,
        [StringValue("Data rc from plant")]
        DataReceievedFromBatchPlant,
        [StringValue("Awaiting delete")]
        AwaitingDelete,
        [StringValue("Sent delete")]
        SentDeleteRequest,
        [StringValue("Plant deleted")]
        TicketDeletedFromPlant,
        [StringValue("Plant error")]
        PlantError,
        [StringValue("Plant Success")]
        PlantSuccess,
        /// <summary>
        /// This label and the next echo the StatusCode texts for a ticket that is not available and
        /// one already on the queue.
        /// </summary>
        [StringValue("No Ticket")]
        TicketNotAvailable,
        [StringValue("Ticket already on Queue")]
        TicketAllreadyOnQueue,
        /// <summary>
        /// It sits last at eleven, apart from DataReceievedFromBatchPlant at three.
        /// </summary>
        [StringValue("Err on Results")]
        DataReceievedErrorFromBatchPlant
    }
}
