using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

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
            public string HaulierRef { get; set; }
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

        /// <summary>
        /// The header of one vehicle schedule as the operations screens show it, filled as the
        /// vehicle list of the operations screen fills it: the vehicle label is the fleet number
        /// when UseVehicleFleetNo is set and it has one, else the registration; the driver falls
        /// back from the schedule's to the vehicle's default driver. Null for an unknown id.
        /// </summary>
        public static ScheduleDetails GetScheduleDetails(OperationJobType opsType, long vehicleScheduleId, bool showLastKnownJobDetails, ZalroniaDataContext dc, bool GetFromAppConfig, bool UseVehicleFleetNo)
        {
            return dc.VehicleSchedules.Where(a => a.Id == vehicleScheduleId).Select(a => new ScheduleDetails()
            {
                DateRaw = a.Date,
                Vehicle = a.VehicleId.HasValue ? (UseVehicleFleetNo ? a.Vehicle.FleetNo != "" ? a.Vehicle.FleetNo : a.Vehicle.Registration : a.Vehicle.Registration) : "no vehicle",
                VehicleId = a.VehicleId,
                Driver = a.Driver != null ? a.Driver.Name : (a.VehicleId.HasValue && a.Vehicle.DefaultDriverId.HasValue ? a.Vehicle.Driver.Name : ""),
                HaulierRef = a.VehicleId.HasValue && a.Vehicle.SupplierId.HasValue ? a.Vehicle.Supplier.Code : "",
                IsMobile = a.Vehicle != null ? a.Vehicle.IsMobile : false,
                IsTracking = a.Vehicle != null ? a.Vehicle.IsTracking : false,
                MobileDeviceIdentifier = a.Vehicle.HandheldDeviceIdentifier,
                MobileNumber = a.VehicleId.HasValue ? a.Vehicle.MobileNumber : "",
                VehicleType = a.VehicleId.HasValue ? (a.Vehicle.VehicleType != null ? a.Vehicle.VehicleType.Description : "") : "",
                OldestQueuedMessageDateTime = a.Vehicle != null && a.Vehicle.OldestQueuedMessageDateTime != null && a.Vehicle.QueuedOutboundMessageCount != null
                    && a.Vehicle.QueuedOutboundMessageCount > 0 ? a.Vehicle.OldestQueuedMessageDateTime.ToString() : "",
                QueuedOutboundMessageCount = a.Vehicle != null && a.Vehicle.QueuedOutboundMessageCount != null ? a.Vehicle.QueuedOutboundMessageCount.ToString() : "",
                HBMQBridgeRequestTimestampString = a.VehicleId.HasValue ? a.Vehicle.HBMQBridgeRequestTimestamp.ToString() : "",
                KnownQueuedInboundMessageCount = a.VehicleId.HasValue ? a.Vehicle.HBMessagesCountStillTobeReceived : (int?)null,
                MobConnectivityStatusInbound = a.VehicleId.HasValue ? a.Vehicle.MobileConnectivityInboundStatus ?? 0 : 0,
                MobConnectivityStatusOutbound = a.VehicleId.HasValue ? a.Vehicle.MobileConnectivityOutboundStatus ?? 0 : 0,
                MessagingSystem = a.Vehicle != null && a.Vehicle.MessagingSystem != null ? (a.Vehicle.MessagingSystem).ToString() : "",
                VehicleColour = a.Vehicle.Colour,
                ItemViewState = "Open"
            }).FirstOrDefault();
        }
    }
}
