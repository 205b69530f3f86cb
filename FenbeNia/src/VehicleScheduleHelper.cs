using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The jobs on a vehicle schedule for an operations screen, in schedule order: skip jobs on
        /// the Skip screen; material jobs, and RMC jobs where RMC is installed, on the Material
        /// screen; RMC jobs on the RMC screen. Deleted jobs are left out. With company ids given,
        /// only jobs whose outlet has no company or one of those companies are kept.
        /// </summary>
        public static List<ScheduleItem> GetScheduledItems(long vehicleScheduleId, OperationJobType opsType, bool isRMCInstalled, int? userCompanyId, List<int> allUserCompanyIds, ZalroniaDataContext dc, bool GetFromAppConfig)
        {
            List<OperationJobType> jobTypes = new List<OperationJobType>();
            switch (opsType)
            {
                case OperationJobType.Skip:
                    jobTypes.Add(OperationJobType.Skip);
                    break;
                case OperationJobType.Material:
                    jobTypes.Add(OperationJobType.Material);
                    if (isRMCInstalled)
                    {
                        jobTypes.Add(OperationJobType.RMC);
                    }
                    break;
                case OperationJobType.RMC:
                    if (isRMCInstalled)
                    {
                        jobTypes.Add(OperationJobType.RMC);
                    }
                    break;
            }

            return GetScheduledItems(new List<long> { vehicleScheduleId }, jobTypes, GetCompanyIds(userCompanyId, allUserCompanyIds), dc);
        }

        /// <summary>
        /// The jobs on a vehicle's schedule for a date, in schedule order; null when the vehicle
        /// has no schedule that day. jobType narrows the list to one kind of job (skip, material
        /// or RMC); null gives all three. dayOfWeekAsInt (1 Monday to 7 Sunday) takes that day of
        /// scheduleDate's week instead of scheduleDate; liftIdList, when given, keeps only the
        /// jobs with those ids.
        /// </summary>
        public static List<ScheduleItem> GetScheduledItemsForVehicleOnADate(int vehicleId, DateTime scheduleDate, OperationJobType? jobType, int? dayOfWeekAsInt, List<int> liftIdList, ZalroniaDataContext dc, bool GetFromAppConfig)
        {
            DateTime date = scheduleDate.Date;
            if (dayOfWeekAsInt.HasValue && dayOfWeekAsInt.Value >= 1 && dayOfWeekAsInt.Value <= 7)
            {
                date = date.DayOfWeekDate((DayOfWeek)(dayOfWeekAsInt.Value % 7));
            }

            VehicleSchedule schedule = GetVehicleScheduleForVehicleAndDate(vehicleId, date, dc);
            if (schedule == null)
            {
                return null;
            }

            List<OperationJobType> jobTypes = jobType.HasValue
                ? new List<OperationJobType> { jobType.Value }
                : new List<OperationJobType> { OperationJobType.Skip, OperationJobType.Material, OperationJobType.RMC };

            List<ScheduleItem> items = GetScheduledItems(new List<long> { schedule.Id }, jobTypes, new List<int>(), dc);
            if (liftIdList != null)
            {
                items = items.Where(a => liftIdList.Contains((int)a.Id)).ToList();
            }

            return items;
        }

        private static List<int> GetCompanyIds(int? userCompanyId, List<int> allUserCompanyIds)
        {
            if (allUserCompanyIds != null && allUserCompanyIds.Count > 0)
            {
                return allUserCompanyIds;
            }

            return userCompanyId.HasValue ? new List<int> { userCompanyId.Value } : new List<int>();
        }

        private static List<ScheduleItem> GetScheduledItems(List<long> vehicleScheduleIds, List<OperationJobType> jobTypes, List<int> companyIds, ZalroniaDataContext dc)
        {
            List<ScheduleItem> items = new List<ScheduleItem>();
            bool byCompany = companyIds.Count > 0;

            if (jobTypes.Contains(OperationJobType.Skip))
            {
                items.AddRange(dc.SkipJobs
                    .Where(a => a.Deleted == false && a.VehicleScheduleId.HasValue && vehicleScheduleIds.Contains(a.VehicleScheduleId.Value)
                        && (!byCompany || a.Outlet == null || a.Outlet.CompanyId == null || companyIds.Contains(a.Outlet.CompanyId.Value)))
                    .Select(a => new { a.Id, a.VehicleScheduleId, a.TicketNo, a.VehicleScheduleOrder })
                    .ToList()
                    .Select(a => new ScheduleItem
                    {
                        Id = a.Id,
                        VehicleScheduleId = a.VehicleScheduleId.Value,
                        JobType = OperationJobType.Skip,
                        JobTypeString = OperationJobType.Skip.ToString(),
                        TicketNo = a.TicketNo,
                        Order = a.VehicleScheduleOrder
                    }));
            }

            if (jobTypes.Contains(OperationJobType.Material))
            {
                items.AddRange(dc.MaterialJobs
                    .Where(a => a.Deleted == false && a.VehicleScheduleId.HasValue && vehicleScheduleIds.Contains(a.VehicleScheduleId.Value)
                        && (!byCompany || a.Outlet == null || a.Outlet.CompanyId == null || companyIds.Contains(a.Outlet.CompanyId.Value)))
                    .Select(a => new { a.Id, a.VehicleScheduleId, a.TicketNo, a.VehicleScheduleOrder })
                    .ToList()
                    .Select(a => new ScheduleItem
                    {
                        Id = a.Id,
                        VehicleScheduleId = a.VehicleScheduleId.Value,
                        JobType = OperationJobType.Material,
                        JobTypeString = OperationJobType.Material.ToString(),
                        TicketNo = a.TicketNo,
                        Order = a.VehicleScheduleOrder.ToNullInt32()
                    }));
            }

            if (jobTypes.Contains(OperationJobType.RMC))
            {
                items.AddRange(dc.RMCJobs
                    .Where(a => a.Deleted == false && a.VehicleScheduleId.HasValue && vehicleScheduleIds.Contains(a.VehicleScheduleId.Value)
                        && (!byCompany || a.Outlet == null || a.Outlet.CompanyId == null || companyIds.Contains(a.Outlet.CompanyId.Value)))
                    .Select(a => new { a.Id, a.VehicleScheduleId, a.TicketNo, a.VehicleScheduleOrder })
                    .ToList()
                    .Select(a => new ScheduleItem
                    {
                        Id = a.Id,
                        VehicleScheduleId = a.VehicleScheduleId.Value,
                        JobType = OperationJobType.RMC,
                        JobTypeString = OperationJobType.RMC.ToString(),
                        TicketNo = a.TicketNo,
                        Order = a.VehicleScheduleOrder.ToNullInt32()
                    }));
            }

            // Jobs with no order go last, in ticket order.
            return items.OrderBy(a => a.Order.HasValue ? 0 : 1).ThenBy(a => a.Order).ThenBy(a => a.TicketNo).ToList();
        }
    }
}
