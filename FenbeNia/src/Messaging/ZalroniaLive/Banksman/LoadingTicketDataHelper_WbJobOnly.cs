/*
 * Builds banksman loading tickets for a set of weighbridge job IDs, reading only the weighbridge
 * job and its own lines. One LINQ query projects each matching job into a
 * LoadingTicketData_WbMatJob_Loader, with its non-deleted items projected into
 * SoonToBe_LoadingItems, and the query runs once at ToList. Each loader then has its items moved
 * into LoadingItems before Get_LoadingTicketData is taken as the plain ticket for the result list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// Loading tickets for weighbridge jobs loaded without a material job: the weighbridge job's
    /// lines, with its times set by LoadingTicketData_WbMatJob_Loader.
    /// </summary>
    public class LoadingTicketDataHelper_WbJobOnly
    {
        /// <summary>
        /// One ticket per weighbridge job ID found; unknown IDs are dropped without error.
        /// </summary>
        public static List<LoadingTicketData> GetCurrentLoadingItems_WbJobOnly(List<long> WbJobIdList, ZalroniaDataContext dc)
        {
            // Runs once, at the ToList call below. Contains means a duplicate ID still gives one
            // ticket and an empty ID list gives an empty result; no ordering is applied. Only
            // non-deleted weighbridge job items become loading items, and each takes the job's ID
            // as LoadingItemId (its own ID goes in WeighbridgeJobItemId), with QtyUnits as both
            // Quantity and LoadedQuantity.
            var allTickets_q = from wbJob in dc.WeighbridgeJobs
                               where WbJobIdList.Contains(wbJob.Id)
                               select new LoadingTicketData_WbMatJob_Loader()
                               {
                                   // A deleted job is both hidden and flagged Deleted, and
                                   // IsStarted is always true. Location prefers the outlet's
                                   // location, else the job's own: an outlet with location 2 gives
                                   // "2", no outlet but LocationId 7 gives "7", neither gives
                                   // null. A job with no date is dated DateTime.Today at build
                                   // time. LoadingComplete follows the job's loading completion
                                   // timestamp alone.
                                   IsHidden = wbJob.Deleted,
                                   JobStatus = wbJob.Status,
                                   TicketType = LogType.OrderLoadingList.ToString(),
                                   IsStarted = true,
                                   WeighbridgeJobId = wbJob.Id,
                                   MaterialJobId = wbJob.MaterialJobId,
                                   TicketNo = (wbJob.TicketNo != null ? wbJob.TicketNo.Value.ToString() : null),
                                   LocationId = (wbJob.OutletId != null && wbJob.Outlet.LocationId != null ? wbJob.Outlet.LocationId.Value.ToString()
                                      : (wbJob.LocationId != null ? wbJob.LocationId.Value.ToString() : null)),
                                   LocationName = (wbJob.OutletId != null && wbJob.Outlet.LocationId != null ? wbJob.Outlet.Location.Description
                                      : (wbJob.LocationId != null ? wbJob.Location.Description : null)),
                                   Date = (wbJob.Date != null ? wbJob.Date.Value : DateTime.Today),
                                   // Vehicle...
                                   VehicleGuid = (wbJob.VehicleId != null ? wbJob.Vehicle.Guid.ToString() : null),
                                   VehicleRegistration = (wbJob.VehicleId != null ? wbJob.Vehicle.Registration : null),
                                   DriverGuid = (wbJob.DriverId != null ? wbJob.Driver.Guid.ToString() : null),
                                   DriverName = (wbJob.DriverId != null ? wbJob.Driver.Name : null),
                                   // Site
                                   OutletId = wbJob.OutletId,
                                   OutletDescription = (wbJob.OutletId != null ? wbJob.Outlet.Name : null),
                                   Deleted = wbJob.Deleted,
                                   CancellationTypeId = wbJob.CancellationTypeId,
                                   CancellationNotes = wbJob.CancellationNotes,
                                   ExceptionTypeId = wbJob.LoadingExceptionId,
                                   // Account and address
                                   SiteAddressName = (wbJob.AddressId != null ? wbJob.Address.Name : null),
                                   AccountCode = (wbJob.AccountId != null ? wbJob.Account.AccountNo : null),
                                   AccountName = (wbJob.AccountId != null ? wbJob.Account.Name : null),
                                   Source = LogType.OrderLoadingList.ToString(),
                                   WbJob_LoadingCompletionTimestamp = wbJob.LoadingCompletionTimestamp,
                                   WbJob_TimeOffSite = wbJob.TimeOffSite,
                                   WbJob_TimeOnSite = wbJob.TimeOnSite,
                                   LoadingComplete = wbJob.LoadingCompletionTimestamp != null,
                                   // Load Items...
                                   SoonToBe_LoadingItems = (wbJob.WeighbridgeJobItems.Where(wji => wji.Deleted == false).Select<WeighbridgeJobItem, LoadingItemData>(wji => new LoadingItemData()
                                   {
                                       WeighbridgeJobItemId = wji.Id,
                                       MaterialJobItemId = wji.MaterialJobItemId,
                                       LoadingItemId = wji.WeighbridgeJobId.Value,
                                       ProductId = wji.ProductId,
                                       ProductDescription = (wji.Product != null ? wji.Product.Description : null),
                                       EwcCode = (wji.EWCCodeId != null ? wji.EWCCode.Code : null),
                                       EwcDescription = (wji.EWCCodeId != null ? wji.EWCCode.Description : null),
                                       Quantity = wji.QtyUnits,
                                       UnitOfMeasure = (wji.UnitId != null && wji.UnitOfSale != null ? wji.UnitOfSale.Code : null),
                                       LoadedQuantity = wji.QtyUnits,
                                       BayId = wji.BayId,
                                       BayName = (wji.BayId != null ? wji.Bay.Description : null)
                                   })).ToList()
                               };

            List<LoadingTicketData> LoadingTicketDataList = new List<LoadingTicketData>();
            // Each loader is materialised here, after the query, so the assignments below run on
            // in-memory objects.
            foreach (LoadingTicketData_WbMatJob_Loader l in allTickets_q.ToList())
            {
                // Must come before Get_LoadingTicketData is read, because the plain ticket is
                // copied from the loader's LoadingItems; a ticket taken first would miss these
                // items.
                l.LoadingItems = l.SoonToBe_LoadingItems;
                LoadingTicketDataList.Add(l.Get_LoadingTicketData);
            }
            // One plain ticket per matched job, in query order; empty when nothing matched.
            return LoadingTicketDataList;
        }
    }
}
