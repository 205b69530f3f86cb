using System;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Vehicle schedules: a vehicle's day of work and the jobs scheduled on it.
    /// </summary>
    public partial class VehicleScheduleHelper
    {
        /// <summary>
        /// A job scheduled on a vehicle schedule, in its order on the schedule.
        /// </summary>
        public class ScheduleItem
        {
            public long Id { get; set; }
            public long VehicleScheduleId { get; set; }
            public OperationJobType JobType { get; set; }
            public string JobTypeString { get; set; }
            public string TicketNo { get; set; }
            public int? Order { get; set; }
        }

        /// <summary>
        /// Gets the live schedule of a vehicle on a date; null when the vehicle has none that day.
        /// </summary>
        public static VehicleSchedule GetVehicleScheduleForVehicleAndDate(int vehicleId, DateTime date, ZalroniaDataContext dc)
        {
            DateTime day = date.Date;
            return dc.VehicleSchedules.FirstOrDefault(a => a.Deleted == false && a.VehicleId == vehicleId && a.Date == day);
        }
    }
}
