/*
 * Turns skip jobs into map pins. Both public overloads pick the jobs, one by an optional job id
 * and day and the other by a list of ids. Each hands the loaded list to the private overload,
 * which builds one MapHelper.MapDetails per job. A pin takes its coordinates and site address from
 * the job, falling back to the job's order, and carries the tip outlet's location as its
 * destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        // The map pins of the live jobs: one job (jobId), the jobs of a day (date), or both.
        public static List<MapHelper.MapDetails> GetMapDetails(DateTime? date, long? jobId, string mapSearchString, ZalroniaDataContext dc)
        {
            // Filters are added to this query one at a time, and nothing is read until ToList
            // below, so with no id and no date every live job is returned.
            IQueryable<SkipJob> jobs = dc.SkipJobs.Where(a => a.Deleted == false);
            if (jobId.HasValue)
            {
                jobs = jobs.Where(a => a.Id == jobId.Value);
            }
            if (date.HasValue)
            {
                // A job counts for the day by its vehicle schedule's date when it has one, else by
                // its own date. For a date at 14:30 the range runs from midnight of that day up
                // to, but not including, midnight of the next, so any time of day matches.
                DateTime from = date.Value.Date;
                DateTime to = from.AddDays(1);
                jobs = jobs.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) >= from && (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) < to);
            }
            return GetMapDetails(jobs.ToList(), mapSearchString, dc);
        }

        public static List<MapHelper.MapDetails> GetMapDetails(List<long> ids, string mapSearchString, ZalroniaDataContext dc)
        {
            // The ids become a contains test in the query, and an empty list gives no pins. Jobs
            // are taken by id alone, whether live or deleted.
            return GetMapDetails(dc.SkipJobs.Where(a => ids.Contains(a.Id)).ToList(), mapSearchString, dc);
        }

        // A pin is at the job's position, else the order's; its location is searched by the site
        // address (by the map search string) or its postcode. The tip outlet is the destination.
        private static List<MapHelper.MapDetails> GetMapDetails(List<SkipJob> jobs, string mapSearchString, ZalroniaDataContext dc)
        {
            List<MapHelper.MapDetails> details = new List<MapHelper.MapDetails>();
            foreach (SkipJob job in jobs)
            {
                SkipOrder order = job.SkipOrder;
                string location = "";
                if (order != null)
                {
                    // Without a search string only the postcode is used. With one, the whole
                    // delivery address goes to GenerateSearchString. A job without an order keeps
                    // an empty location.
                    location = !string.IsNullOrEmpty(mapSearchString)
                        ? MappingHelper.GenerateSearchString(order.DeliveryAddressName, order.DeliveryAddressLine1, order.DeliveryAddressLine2, order.DeliveryAddressLine3, order.DeliveryAddressLine4, order.DeliveryAddressCounty, order.DeliveryAddressPostcode, mapSearchString)
                        : order.DeliveryAddressPostcode;
                }

                // Latitude and longitude fall back to the order's separately, so a job holding
                // only its own latitude gets the order's longitude. OrderNo takes
                // VehicleScheduleOrder only when the job is on a schedule.
                details.Add(new MapHelper.MapDetails
                {
                    Id = job.Id,
                    TicketNo = job.TicketNo,
                    Latitude = job.Latitude ?? (order != null ? order.Latitude : null),
                    Longitude = job.Longitude ?? (order != null ? order.Longitude : null),
                    Location = location,
                    Postcode = order != null ? order.DeliveryAddressPostcode : "",
                    TypeIdentifier = job.Type,
                    Status = job.Status,
                    StatusMobile = job.StatusMobile ?? 0,
                    Vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "",
                    OrderNo = job.VehicleScheduleId.HasValue ? job.VehicleScheduleOrder : (int?)null,
                    Colour = JobHelper.SetJobStatusColour(job.Status, job.MobileReceived, job.StatusMobile),
                    IsTracking = IsJobOnTracking(job),
                    DestinationLocation = job.Outlet != null ? OutletHelper.GetOutletLocationFromCode(job.Outlet.Code, mapSearchString, dc) : null
                });
            }
            return details;
        }
    }
}
