using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class VehicleScheduleHelper
    {
        /// <summary>
        /// The last bin the vehicle carried by the date, as "ticket - product waste type"; empty
        /// when the details are not shown or there is none.
        /// </summary>
        public static string GetLastBinDetails(DateTime? date, long? vehicleId, bool showLastKnownJobDetails, ZalroniaDataContext dc)
        {
            if (!showLastKnownJobDetails || !date.HasValue || !vehicleId.HasValue)
            {
                return "";
            }

            var lastBinType = SkipJobHelper.GetLastBinType((int)vehicleId.Value, date.Value, dc);
            return lastBinType != null ? string.Format("{0} - {1} {2}", lastBinType.TicketNo, lastBinType.ProductCode, lastBinType.WasteTypeCode) : "";
        }

        /// <summary>
        /// Puts the driver on the schedule; with log set the change is written to the log.
        /// </summary>
        public static void SwitchScheduleDriver(int driverId, long vehicleScheduleId, bool log, string user, ZalroniaDataContext dc)
        {
            var schedule = dc.VehicleSchedules.FirstOrDefault(a => a.Id == vehicleScheduleId);
            if (schedule == null)
            {
                return;
            }

            schedule.DriverId = driverId;
            schedule.LastModified = DateTime.Now;
            schedule.LastModifiedBy = user;
            dc.SubmitChanges();

            if (log)
            {
                LoggedDataHelper.Log(LogAction.Assigned, string.Format("Driver {0} assigned to vehicle schedule {1}", driverId, vehicleScheduleId), null, null,
                    vehicleScheduleId.ToString(), LogType.DriverVehicleAssignments, user, dc, true);
            }
        }
    }
}
