/*
 * A plain data message that only holds values, with Tickets made non-null at construction so
 * senders can add to it directly.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// Broadcast that a weighbridge ticket's waste analysis is complete: the analysis summary and
    /// the ticket's full data.
    /// </summary>
    public class Zalronia_Banksman_Server_Broadcast_WasteAnalysisComplete
    {
        public Zalronia_Banksman_Server_Broadcast_WasteAnalysisComplete()
        {
            Tickets = new List<WasteToAnalyseTicketData>();
        }

        public long WeighbridgeTicketId { get; set; }
        public string WeighbridgeTicketNo { get; set; }
        /// <summary>
        /// Nullable, unlike WeighbridgeTicketId, which every broadcast carries.
        /// </summary>
        public long? SkipTicketId { get; set; }
        public string SkipTicketNo { get; set; }
        public DateTime AnalysisTimestamp { get; set; }
        public long? VehicleId { get; set; }
        /// <summary>
        /// The vehicle is given by ID, Guid and registration, and nothing here ties the three
        /// together.
        /// </summary>
        public Guid? VehicleGuid { get; set; }
        public string VehicleRegistration { get; set; }
        /// <summary>
        /// WasteAllocation and BulkyItems are carried as free text, not as structured data.
        /// </summary>
        public string WasteAllocation { get; set; }
        public string BulkyItems { get; set; }
        public string User { get; set; }
        public string UserId { get; set; }
        public List<WasteToAnalyseTicketData> Tickets { get; set; }
    }
}
