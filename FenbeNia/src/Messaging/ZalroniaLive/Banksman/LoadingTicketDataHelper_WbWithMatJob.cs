/*
 * Builds banksman loading tickets for material jobs that are tied to a weighbridge job, combining
 * both records. The material job supplies status, ticket number, outlet, order address, account
 * and lines; the weighbridge job supplies the vehicle, driver and preferred date. The query
 * projects into LoadingTicketData_WbMatJob_Loader with both jobs' timestamps. Each loader's
 * SoonToBe_LoadingItems is then moved into LoadingItems before Get_LoadingTicketData is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// Loading tickets for material jobs that are already on a weighbridge job: the material job's
    /// lines, with the times of both jobs merged by LoadingTicketData_WbMatJob_Loader.
    /// </summary>
    public class LoadingTicketDataHelper_WbWithMatJob
    {
        /// <summary>
        /// One ticket per material job ID that has a weighbridge job; other IDs are dropped without
        /// error. HideOnAllBanksmanDevices marks every ticket hidden.
        /// </summary>
        public static List<LoadingTicketData> GetCurrentLoadingItems_ForMatJobs_WbWithMatJob(List<long> MatJobIdList, bool HideOnAllBanksmanDevices, ZalroniaDataContext dc)
        {
            // Runs once, at the ToList call below, in no set order. Both the foreign key and the
            // navigation must be present, so wbJob is never null in the projection, and a
            // duplicate ID gives one ticket while an empty list gives none. Only non-deleted
            // material job items become loading items: each takes the material job's ID as
            // LoadingItemId, Qty as Quantity and QtyRecorded as LoadedQuantity. An item's bay
            // comes from its linked weighbridge job item and is null when there is none.
            var allTickets_q = from matJob in dc.MaterialJobs
                               where MatJobIdList.Contains(matJob.Id)
                                  && matJob.WeighbridgeJobId != null
                                  && matJob.WeighbridgeJob != null
                               let wbJob = matJob.WeighbridgeJob
                               select new LoadingTicketData_WbMatJob_Loader()
                               {
                                   // Hidden when the caller asks, when either job is deleted, or
                                   // when the material job's status is completed, cancelled or
                                   // deleted: an undeleted pair with status JobCompleted and the
                                   // flag off is still hidden. Location comes only from the
                                   // material job's outlet, with no fallback. Date prefers the
                                   // weighbridge job's, then the material job's, then
                                   // DateTime.Today. Deleted is set when either job is, and the
                                   // exception type is the material job's unless that is null.
                                   // LoadingComplete is set by either job's completion timestamp
                                   // or by TimeOnRouteToDeliver alone.
                                   IsHidden = HideOnAllBanksmanDevices
                                              || matJob.Deleted
                                              || wbJob.Deleted
                                              || (matJob.Status != null && (matJob.Status == (int)ZalroniaStatus.JobCompleted || matJob.Status == (int)ZalroniaStatus.JobCancelled || matJob.Status == (int)ZalroniaStatus.JobDeleted)),
                                   JobStatus = matJob.Status,
                                   TicketType = LogType.MaterialsLoadingList.ToString(),
                                   IsStarted = true,
                                   WeighbridgeJobId = wbJob.Id,
                                   MaterialJobId = matJob.Id,
                                   TicketNo = matJob.TicketNo,
                                   LocationId = (matJob.OutletId != null && matJob.Outlet.LocationId != null ? matJob.Outlet.LocationId.Value.ToString() : null),
                                   LocationName = (matJob.OutletId != null && matJob.Outlet.LocationId != null ? matJob.Outlet.Location.Description : null),
                                   Date = (wbJob.Date != null ? wbJob.Date.Value
                                      : (matJob.Date != null ? matJob.Date.Value
                                      : DateTime.Today)),
                                   // Vehicle and driver of the weighbridge job, which is the vehicle being loaded
                                   VehicleGuid = (wbJob.VehicleId != null ? wbJob.Vehicle.Guid.ToString() : null),
                                   VehicleRegistration = (wbJob.VehicleId != null ? wbJob.Vehicle.Registration : null),
                                   DriverGuid = (wbJob.DriverId != null ? wbJob.Driver.Guid.ToString() : null),
                                   DriverName = (wbJob.DriverId != null ? wbJob.Driver.Name : null),
                                   // Site
                                   OutletId = matJob.OutletId,
                                   OutletDescription = (matJob.OutletId != null ? matJob.Outlet.Name : null),
                                   Deleted = matJob.Deleted || wbJob.Deleted,
                                   CancellationTypeId = matJob.CancellationTypeId,
                                   CancellationNotes = matJob.CancellationNotes,
                                   ExceptionTypeId = (matJob.LoadingExceptionId != null ? matJob.LoadingExceptionId : wbJob.LoadingExceptionId),
                                   // Site Address
                                   SiteAddressName = (matJob.MaterialOrderId != null && matJob.MaterialOrder != null ? matJob.MaterialOrder.DeliveryAddressName : null),
                                   // Account
                                   AccountCode = (matJob.MaterialOrderId != null && matJob.MaterialOrder.AccountId != null ? matJob.MaterialOrder.Account.AccountNo : null),
                                   AccountName = (matJob.MaterialOrderId != null && matJob.MaterialOrder.AccountId != null ? matJob.MaterialOrder.Account.Name : null),
                                   Source = LogType.MaterialsLoadingList.ToString(),
                                   MatJob_LoadingCompletionTimestamp = matJob.LoadingCompletionTimestamp,
                                   MatJob_TimeOnRouteToDeliver = matJob.TimeOnRouteToDeliver,
                                   WbJob_LoadingCompletionTimestamp = wbJob.LoadingCompletionTimestamp,
                                   WbJob_TimeOffSite = wbJob.TimeOffSite,
                                   MatJob_TimeOnCollectSite = matJob.TimeOnCollectSite,
                                   WbJob_TimeOnSite = wbJob.TimeOnSite,
                                   LoadingComplete = matJob.LoadingCompletionTimestamp != null
                                                     || wbJob.LoadingCompletionTimestamp != null
                                                     || matJob.TimeOnRouteToDeliver != null,
                                   // Load Items: the material job's lines, with what the weighbridge recorded against them
                                   SoonToBe_LoadingItems = (matJob.MaterialJobItems.Where(mji => mji.Deleted == false).Select<MaterialJobItem, LoadingItemData>(mji => new LoadingItemData()
                                   {
                                       MaterialJobItemId = mji.Id,
                                       WeighbridgeJobItemId = mji.WeighbridgeJobItemId,
                                       LoadingItemId = mji.MaterialJobId.Value,
                                       ProductId = mji.ProductId,
                                       ProductDescription = (mji.Product != null ? mji.Product.Description : null),
                                       EwcCode = (mji.EWCCodeId != null ? mji.EWCCode.Code : null),
                                       EwcDescription = (mji.EWCCodeId != null ? mji.EWCCode.Description : null),
                                       Quantity = mji.Qty,
                                       UnitOfMeasure = (mji.UnitId != null && mji.UnitOfSale != null ? mji.UnitOfSale.Code : null),
                                       LoadedQuantity = mji.QtyRecorded,
                                       BayId = (mji.WeighbridgeJobItemId != null ? mji.WeighbridgeJobItem.BayId : null),
                                       BayName = (mji.WeighbridgeJobItemId != null && mji.WeighbridgeJobItem.BayId != null ? mji.WeighbridgeJobItem.Bay.Description : null)
                                   })).ToList()
                               };

            List<LoadingTicketData> LoadingTicketDataList = new List<LoadingTicketData>();
            // Loaders are materialised here, so the assignments below run in memory.
            foreach (LoadingTicketData_WbMatJob_Loader l in allTickets_q.ToList())
            {
                // Set before Get_LoadingTicketData is read, so the plain ticket taken from the
                // loader carries these items.
                l.LoadingItems = l.SoonToBe_LoadingItems;
                LoadingTicketDataList.Add(l.Get_LoadingTicketData);
            }
            // One ticket per matched material job; empty when none matched.
            return LoadingTicketDataList;
        }
    }
}
