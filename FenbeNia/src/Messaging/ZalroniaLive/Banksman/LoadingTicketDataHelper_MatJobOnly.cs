/*
 * Selects material jobs for one location's loading-ticket list and turns them into ticket rows.
 * GetticketIdsForLocation_MatJobOnly produces the job ids. It either runs a filtered LINQ to SQL
 * query or, when a single job is to be hidden everywhere, returns that one id without querying.
 * GetCurrentLoadingItems_MatJobOnly takes such an id list, reloads those jobs in one projected
 * query with their items, and converts each loader row into LoadingTicketData. Both methods read
 * only through the ZalroniaDataContext passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Data.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    public class LoadingTicketDataHelper_MatJobOnly
    {

        /// <summary>
        /// Returns ids of material jobs whose loading tickets belong on the list for locationId, on
        /// or after EarliestDate. Passing optionalJustForOneMatJobId narrows the result to that
        /// job, so the list has at most one entry.
        /// </summary>
        public static List<long> GetticketIdsForLocation_MatJobOnly(DateTime EarliestDate, int locationId, ZalroniaDataContext dc, bool HideOnAllBanksmanDevices, long? optionalJustForOneMatJobId)
        {
            List<long> MatJobIdList;

            // This shortcut skips every filter below, including deleted, date, vehicle and
            // location checks. The given id is returned even if that job would not otherwise
            // qualify, which lets a job be pushed out as hidden to all devices.
            if (HideOnAllBanksmanDevices && optionalJustForOneMatJobId.HasValue)
            {
                MatJobIdList = new List<long> { optionalJustForOneMatJobId.Value };
            }
            else
            {
                // A job qualifies only if no weighbridge job is linked yet, both its own date and
                // its vehicle schedule's date are on or after EarliestDate, and its outlet belongs
                // to locationId and has SendOutboundLoadingLists set. When the outlet has an
                // ActivityId but no ActivityCode row, the outlet test is false and the job is
                // dropped. An outlet with code "T" passes, one with "W" does not, and one with no
                // ActivityId passes.
                var MatJobIdList_q = from mj in dc.MaterialJobs
                                     where
                                       (optionalJustForOneMatJobId == null ? true : mj.Id == optionalJustForOneMatJobId) // Optionally restrict to just one MatJob
                                         && mj.Deleted == false
                                         && mj.WeighbridgeJobId == null
                                         && mj.Date != null
                                          && mj.Date.Value >= EarliestDate   // We used to use VehicleSchedule.Date here if it was present, but this caused a MatJob that was originally scheduled for yesterday, but which for some reason was not marked as completed, to be listed in the LoadingTicket list (as an Incomplete job) - it would then disappear due to it's VehicleSchedule.Date being set to tomorrow after being assigned to another later route
                                          && (mj.VehicleScheduleId != null && mj.VehicleSchedule != null && mj.VehicleSchedule.Active && mj.VehicleSchedule.Deleted == false && mj.VehicleSchedule.VehicleId != null && mj.VehicleSchedule.Vehicle != null && mj.VehicleSchedule.Vehicle.IsMobile && mj.VehicleSchedule.Vehicle.MessagingSystem == 2 // Must be assigned to a wirelessly-synchronised mobile vehicle
                                            && mj.VehicleSchedule.Date != null && mj.VehicleSchedule.Date.Value >= EarliestDate)
                                             && (mj.OutletId != null && mj.Outlet != null && mj.Outlet.LocationId == locationId && mj.Outlet.SendOutboundLoadingLists &&        // Prevent Skip Banksman Screen from displaying Internal/Wheelie-bin vehicle jobs
                                              (mj.Outlet.ActivityId == null || (mj.Outlet.ActivityId != null && mj.Outlet.ActivityCode != null && (mj.Outlet.ActivityCode.Code == "I" || mj.Outlet.ActivityCode.Code == "W") == false))    // Outlet activity code must not be "I" or "W"
                                             )
                                       select mj.Id;
                // Debug.Write is marked Conditional("DEBUG"), so this call exists only in debug
                // builds and does not run the query.
                Debug.Write(MatJobIdList_q);
                // The query is translated to SQL and executed here, once.
                MatJobIdList = MatJobIdList_q.ToList();
            }

            return MatJobIdList;
        }

        /// <summary>
        /// Builds the ticket rows for the given job ids. A job is returned when its own Date is on
        /// or after LoadingTicket_Helper.EarliestDate and, unless HideOnAllBanksmanDevices or
        /// CouldBeImportant is true, its vehicle schedule date is too. That bound is read from
        /// LoadingTicket_Helper, not from the caller. Ids chosen by
        /// GetticketIdsForLocation_MatJobOnly with an earlier date can therefore still be filtered
        /// out here.
        /// </summary>
        public static List<LoadingTicketData> GetCurrentLoadingItems_MatJobOnly(List<long> MatJobIdList, bool HideOnAllBanksmanDevices, bool CouldBeImportant, ZalroniaDataContext dc)
        {
            List<LoadingTicketData> LoadingTicketDataList = new List<LoadingTicketData>();
            MaterialJob first = dc.MaterialJobs.FirstOrDefault(mj => mj.Id == MatJobIdList[0]);

            // The projection prefers the vehicle schedule's date over the job's own date. With a
            // schedule dated tomorrow and a job dated today, the ticket shows tomorrow. LocationId
            // is sent as a string. LoadingComplete is worked out apart from IsHidden. It is true
            // once TimeOnRouteToDeliver is set or the office or mobile status is in its listed
            // set. A mobile LoadingComplete status therefore marks the ticket complete whether or
            // not LoadingCompletionTimestamp is set.
            var allTickets_q = from matJob in dc.MaterialJobs.DefaultIfEmpty()   // "DefaultIfEmpty" prevents "A null value appeared where it should not." error
                               where
                                MatJobIdList.Contains(matJob.Id)
                                &&
                                   (
                                     HideOnAllBanksmanDevices
                                   || CouldBeImportant
                                   || (matJob.VehicleScheduleId != null && matJob.VehicleSchedule != null && matJob.VehicleSchedule.Date != null && matJob.VehicleSchedule.Date.Value >= LoadingTicket_Helper.EarliestDate)
                                   )
                                && (matJob.Date != null && matJob.Date.Value >= LoadingTicket_Helper.EarliestDate)
                               select new LoadingTicketData_MatJob_Loader()
                               {
                                   // IsHidden is true if any one test holds: hiding is forced,
                                   // there is no vehicle schedule, the office status is a finished
                                   // or cancelled state, or the mobile status says so. The three
                                   // mobile statuses DeliveryCancelledMultipleDeliverysOnRoute,
                                   // LoadingComplete and GoingToDelivery hide the ticket only
                                   // while LoadingCompletionTimestamp is null. For example,
                                   // StatusMobile LoadingComplete with a timestamp set and an open
                                   // office status leaves the ticket visible.
                                   IsHidden =
                                       (
                                        HideOnAllBanksmanDevices  // Hide this ticket from other Banksman screens
                                         ||
                                        matJob.VehicleScheduleId == null // Hide this ticket because it's not scheduled to a vehicle
                                         ||
                                        (matJob.Status != null && (matJob.Status == (int)ZalroniaStatus.JobCompleted || matJob.Status == (int)ZalroniaStatus.JobCancelled || matJob.Status == (int)ZalroniaStatus.JobDeleted || matJob.Status == (int)ZalroniaStatus.JobClosed || matJob.Status == (int)ZalroniaStatus.JobDone || matJob.Status == (int)ZalroniaStatus.JobBilled)) // Hide this ticket because it has been recorded as completed or cancelled
                                         ||
                                        (matJob.StatusMobile != null &&
                                          (
                                             (matJob.StatusMobile == (int)MobileLoadingStatus.JobComplete || matJob.StatusMobile == (int)MobileLoadingStatus.JobCancelled || matJob.StatusMobile == (int)MobileLoadingStatus.JobClosed)
                                              || (matJob.LoadingCompletionTimestamp == null && (matJob.StatusMobile == (int)MobileLoadingStatus.DeliveryCancelledMultipleDeliverysOnRoute || matJob.StatusMobile == (int)MobileLoadingStatus.LoadingComplete || matJob.StatusMobile == (int)MobileLoadingStatus.GoingToDelivery))
                                          )
                                        ) // Hide this ticket because it has been recorded as completed or cancelled via the mobile apps
                                        ),
                                   JobStatus = matJob.Status,
                                   TicketType = LogType.BanksmanLoadingServer_MatJob.ToString(),
                                   IsStarted = matJob.WeighbridgeJobId.HasValue,
                                   WeighbridgeJobId = matJob.WeighbridgeJobId,
                                   MaterialJobId = matJob.Id,
                                   MatJob_TimeOnCollectSite = matJob.TimeOnCollectSite,
                                   TicketNo = matJob.TicketNo,
                                   LocationId = (matJob.OutletId != null && matJob.Outlet.LocationId != null ? matJob.Outlet.LocationId.Value.ToString() : null),
                                   LocationName = (matJob.OutletId != null && matJob.Outlet.LocationId != null ? matJob.Outlet.Location.Description : null),
                                   Date = (matJob.VehicleScheduleId != null && matJob.VehicleSchedule != null && matJob.VehicleSchedule.Date != null ? matJob.VehicleSchedule.Date.Value
                                      : (matJob.Date != null ? matJob.Date.Value
                                      : DateTime.Today)),
                                   // Vehicle...
                                   VehicleGuid = (matJob.VehicleScheduleId != null && matJob.VehicleSchedule != null && matJob.VehicleSchedule.VehicleId != null ? matJob.VehicleSchedule.Vehicle.Guid.ToString() : null),
                                   VehicleRegistration = (matJob.VehicleScheduleId != null && matJob.VehicleSchedule != null && matJob.VehicleSchedule.VehicleId != null ? matJob.VehicleSchedule.Vehicle.Registration : null),
                                   DriverGuid = (matJob.VehicleScheduleId != null && matJob.VehicleSchedule != null && matJob.VehicleSchedule.DriverId != null && matJob.VehicleSchedule.Driver != null ? matJob.VehicleSchedule.Driver.Guid.ToString() : null),
                                   DriverName = (matJob.VehicleScheduleId != null && matJob.VehicleSchedule != null && matJob.VehicleSchedule.DriverId != null && matJob.VehicleSchedule.Driver != null ? matJob.VehicleSchedule.Driver.Name : null),
                                   // Site
                                   OutletId = matJob.OutletId,
                                   OutletDescription = (matJob.OutletId != null ? matJob.Outlet.Name : null),
                                   Deleted = matJob.Deleted,
                                   CancellationTypeId = matJob.CancellationTypeId,
                                   CancellationNotes = matJob.CancellationNotes,
                                   ExceptionTypeId = matJob.LoadingExceptionId,
                                   // Site Address 
                                   SiteAddressName = (matJob.MaterialOrderId != null && matJob.MaterialOrder != null ? matJob.MaterialOrder.DeliveryAddressName : null),
                                   // Account
                                   AccountCode = (matJob.MaterialOrderId != null && matJob.MaterialOrder.AccountId != null ? matJob.MaterialOrder.Account.AccountNo : null),
                                   AccountName = (matJob.MaterialOrderId != null && matJob.MaterialOrder.AccountId != null ? matJob.MaterialOrder.Account.Name : null),
                                   Source = LogType.BanksmanLoadingServer_MatJob.ToString(),
                                   MatJob_LoadingCompletionTimestamp = matJob.LoadingCompletionTimestamp,
                                   MatJob_TimeOnRouteToDeliver = matJob.TimeOnRouteToDeliver,
                                   LoadingComplete =
                                       matJob.TimeOnRouteToDeliver != null
                                       ||
                                        (matJob.Status != null && (
                                          matJob.Status == (int)ZalroniaStatus.JobCancelled
                                          || matJob.Status == (int)ZalroniaStatus.JobComplete
                                          || matJob.Status == (int)ZalroniaStatus.JobCompleted
                                          || matJob.Status == (int)ZalroniaStatus.JobDeleted
                                          || matJob.Status == (int)ZalroniaStatus.JobDone
                                          || matJob.Status == (int)ZalroniaStatus.JobNotRequired
                                          || matJob.Status == (int)ZalroniaStatus.UnScheduled
                                          || matJob.Status == (int)ZalroniaStatus.RoundDone
                                          || matJob.Status == (int)ZalroniaStatus.AwayAndWaiting
                                          || matJob.Status == (int)ZalroniaStatus.AcceptedAtSite
                                          || matJob.Status == (int)ZalroniaStatus.JobClosed
                                          || matJob.Status == (int)ZalroniaStatus.JobBilled
                                          || matJob.Status == (int)ZalroniaStatus.Cancelled
                                          ))
                                        ||
                                        ( matJob.StatusMobile != null &&
                                            (
                                            matJob.StatusMobile == (int)MobileLoadingStatus.JobComplete
                                            || matJob.StatusMobile == (int)MobileLoadingStatus.LoadingComplete
                                            || matJob.StatusMobile == (int)MobileLoadingStatus.GoingToDelivery
                                            || matJob.StatusMobile == (int)MobileLoadingStatus.JobCancelled
                                            || matJob.StatusMobile == (int)MobileLoadingStatus.DeliveryCancelledMultipleDeliverysOnRoute 
                                           ))
                                         ,
                                    // Load Items...
                                    LoadingItems = (matJob.MaterialJobItems.Select<MaterialJobItem, LoadingItemData>(mji => new LoadingItemData()
                                    {
                                        MaterialJobItemId = mji.Id,
                                        LoadingItemId = mji.MaterialJobId.Value,
                                        ProductId = mji.ProductId,
                                        ProductDescription = (mji.Product != null ? mji.Product.Description : null),
                                        EwcCode = (mji.EWCCodeId != null ? mji.EWCCode.Code : null),
                                        EwcDescription = (mji.EWCCodeId != null ? mji.EWCCode.Description : null),
                                        Quantity = mji.Qty,
                                        UnitOfMeasure = (mji.UnitId != null && mji.UnitOfSale != null ? mji.UnitOfSale.Code : null),
                                        LoadedQuantity = mji.QtyRecorded,
                                        BayId = null,   // Not available for MaterialJobs
                                        BayName = null // Not available for MaterialJobs
                                    })).ToList()
                               };
            Debug.Write(allTickets_q);
            // Running the query here also fills each row's LoadingItems from the job's
            // MaterialJobItems. Each item's LoadingItemId is its parent job id. Rows keep the
            // order the database returns, since the query has no orderby, and each loader is then
            // mapped through Get_LoadingTicketData.
            List<LoadingTicketData_MatJob_Loader> list = allTickets_q.ToList();
            LoadingTicketDataList = new List<LoadingTicketData>();
            foreach (LoadingTicketData_MatJob_Loader l in list)
            {
                LoadingTicketDataList.Add(l.Get_LoadingTicketData);
            }
            return LoadingTicketDataList;
        }

    }


}
