/*
 * Carries one queued message's details for display and selection, including its timing and
 * processing state, and paired icon and text fields for validation errors, exceptions and extra
 * detail.
 */
using System;

namespace FenbeNia.MobileDevices
{
    public class MessageQueueItem
    {
        public string QueueName { get; set; }
        public long Id { get; set; }
        public string Label { get; set; }
        public long Size { get; set; }
        /// <summary>
        /// Created and Expires are nullable, so a missing time stays null instead of becoming a
        /// default date.
        /// </summary>
        public DateTime? Created { get; set; }
        public DateTime? Expires { get; set; }
        public string MessageID { get; set; }
        public string Processed { get; set; }
        public string MQBridgeRequestId { get; set; }
        public string DeviceIdentifier { get; set; }
        public string ValidationErrorIcon { get; set; }
        public string ValidationError { get; set; }
        /// <summary>
        /// Nullable, so an unknown exception state can be told apart from false.
        /// </summary>
        public bool? HasException { get; set; }
        public string ExceptionDetailsIcon { get; set; }
        public string ExceptionDetails { get; set; }
        public string MoreIcon { get; set; }
        public string More { get; set; }
        public string PlannedOutcome { get; set; }
        public string TicketNumber { get; set; }
        public string TicketTypeId { get; set; }
        public bool Selected { get; set; }
    }
}
