/*
 * Builds one map pin per live material job, filtered to a single job, a single day, or both. The
 * filters are composed into one database query, which is read once; each job is then turned into a
 * MapDetails in memory. The job's own coordinates come first and the order's delivery coordinates
 * are the fallback. The order's delivery address also gives the location text, and the vehicle
 * schedule gives the registration, tracking flag and run position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class MaterialJobHelper
    {
        // The map pins of the live jobs: one job (jobId), the jobs of a day (date), or both.
        public static List<MapHelper.MapDetails> GetMapDetails(DateTime? date, long? jobId, string mapSearchString, ZalroniaDataContext dc)
        {
            // Deleted jobs never appear. With neither jobId nor date, every live job is returned.
            IQueryable<MaterialJob> jobs = dc.MaterialJobs.Where(a => a.Deleted == false);
            if (jobId.HasValue)
            {
                jobs = jobs.Where(a => a.Id == jobId.Value);
            }
            if (date.HasValue)
            {
                // The day is the half-open range [from, to). For example, a date of 3 Jun 14:30
                // gives from = 3 Jun 00:00 and to = 4 Jun 00:00, so a job at 4 Jun 00:00 belongs
                // to the next day.
                DateTime from = date.Value.Date;
                DateTime to = from.AddDays(1);
                // A job on a vehicle schedule is placed by the schedule's date, not by its own; an
                // unscheduled job uses its own date.
                jobs = jobs.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) >= from && (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) < to);
            }

            List<MapHelper.MapDetails> details = new List<MapHelper.MapDetails>();
            // ToList ends the database query; the per-job work below runs on the loaded jobs.
            foreach (MaterialJob job in jobs.ToList())
            {
                MaterialOrder order = job.MaterialOrder;
                string location = "";
                if (order != null)
                {
                    // With a search string, the full delivery address goes through MappingHelper.
                    // Without one, the postcode alone is the location. A job with no order gets
                    // "".
                    location = !string.IsNullOrEmpty(mapSearchString)
                        ? MappingHelper.GenerateSearchString(order.DeliveryAddressName, order.DeliveryAddressLine1, order.DeliveryAddressLine2, order.DeliveryAddressLine3, order.DeliveryAddressLine4, order.DeliveryAddressCounty, order.DeliveryAddressPostcode, mapSearchString)
                        : order.DeliveryAddressPostcode;
                }

                // OrderNo is filled only while the job has a VehicleScheduleId, so unscheduled
                // pins carry no run position.
                details.Add(new MapHelper.MapDetails
                {
                    Id = job.Id,
                    TicketNo = job.TicketNo,
                    Latitude = job.Latitude ?? (order != null ? order.Latitude : null),
                    Longitude = job.Longitude ?? (order != null ? order.Longitude : null),
                    Location = location,
                    Postcode = order != null ? order.DeliveryAddressPostcode : "",
                    Status = job.Status ?? 0,
                    StatusMobile = job.StatusMobile ?? 0,
                    Vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "",
                    OrderNo = job.VehicleScheduleId.HasValue ? job.VehicleScheduleOrder : (int?)null,
                    Colour = JobHelper.SetJobStatusColour(job.Status ?? 0, job.MobileReceived, job.StatusMobile, true),
                    IsTracking = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.IsTracking,
                    DestinationLocation = job.Outlet != null ? OutletHelper.GetOutletLocationFromCode(job.Outlet.Code, mapSearchString, dc) : null
                });
            }
            return details;
        }
    }
}
