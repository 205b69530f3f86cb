using System;
using System.Collections.Generic;

namespace FenbeNia
{
    public partial class VehicleScheduleHelper
    {
        /// <summary>
        /// A vehicle schedule as shown on the operations screens and round sheets: the vehicle,
        /// its driver, its mobile's state and its jobs. Date is DateRaw as a short date.
        /// </summary>
        public class ScheduleDetails
        {
            public DateTime? DateRaw { get; set; }
            public string Date
            {
                get { return DateRaw.HasValue ? DateRaw.Value.ToShortDateString() : string.Empty; }
            }
            public int? VehicleId { get; set; }
            public string Vehicle { get; set; }
            public string VehicleType { get; set; }
            public string VehicleColour { get; set; }
            public string Driver { get; set; }
            public bool IsMobile { get; set; }
            public bool IsTracking { get; set; }
            public string MobileDeviceIdentifier { get; set; }
            public string MobileNumber { get; set; }
            public string MessagingSystem { get; set; }
            public string OldestQueuedMessageDateTime { get; set; }
            public string QueuedOutboundMessageCount { get; set; }
            public string HBMQBridgeRequestTimestampString { get; set; }
            public int? KnownQueuedInboundMessageCount { get; set; }
            public int MobConnectivityStatusInbound { get; set; }
            public int MobConnectivityStatusOutbound { get; set; }
            public string LastBinType { get; set; }
            public string ItemViewState { get; set; }
            public List<OperationsHelper.JobItem> Jobs { get; set; }

            public ScheduleDetails()
            {
                Jobs = new List<OperationsHelper.JobItem>();
            }
        }
    }
}
