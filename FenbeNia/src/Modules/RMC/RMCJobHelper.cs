/*
 * Reads and maintains RMC jobs and their items. It looks jobs up by id and checks whether a cash
 * job's payments cover it. It soft-deletes items, adds an item copied from a weighbridge job item,
 * rebuilds each item's mix from its order item, and writes uncompleted jobs to a backup CSV. Every
 * method works through the ZalroniaDataContext it is given. Those that change data call
 * SubmitChanges themselves, so any other pending changes on that context are saved with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.Modules.RMC
{
    /// <summary>
    /// Ready mixed concrete jobs (tickets): one load of an RMC order, its items and mix, its
    /// progress through the batch plant.
    /// </summary>
    public partial class RMCJobHelper
    {
        #region Types

        public class Result
        {
            public bool Success { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// The outcome of completing a job: whether the customer is to be mailed, where, and the
        /// invoice raised for a cash job.
        /// </summary>
        public class RMCJobComplete
        {
            public bool Complete { get; set; }
            public string Message { get; set; }
            public bool SendEmail { get; set; }
            public string EmailAddress { get; set; }
            public long? InvoiceId { get; set; }
        }

        #endregion

        public static RMCJob GetRMCJob(long id, ZalroniaDataContext dc)
        {
            // Null when no job has that id.
            return dc.RMCJobs.FirstOrDefault(a => a.Id == id);
        }

        public static int GetVehicleScheduleOrderIdForJob(long jobId, ZalroniaDataContext dc)
        {
            // A missing job gives 0, the default for int.
            return dc.RMCJobs.Where(a => a.Id == jobId).Select(a => a.VehicleScheduleOrder).FirstOrDefault();
        }

        /// <summary>
        /// True when the successful payments taken against the job cover its total.
        /// </summary>
        public static bool IsCashJobFullPaid(long jobId, ZalroniaDataContext dc)
        {
            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                // A job that does not exist counts as not paid.
                return false;
            }

            // Deleted items are left out of the total, and items with a null Total add nothing to
            // it.
            decimal total = job.RMCJobItems.Where(a => !a.Deleted).Sum(a => a.Total) ?? job.PaymentTotal ?? 0;
            // Only successful, undeleted payments with a value count, so failed attempts never
            // reduce what is owed.
            decimal paid = job.Payments.Where(a => !a.Deleted && a.Success && a.Value != null).Sum(a => a.Value) ?? 0;
            // Overpayment also counts as paid. For example, items of 100 and 50 with successful
            // payments of 120 and 30 give 150 against 150, which is true.
            return paid >= total;
        }

        #region Job items

        public static void DeleteJobItem(long id, string user, ZalroniaDataContext dc)
        {
            var item = dc.RMCJobItems.FirstOrDefault(a => a.Id == id);
            if (item == null)
            {
                return;
            }

            // The row stays, flagged deleted, and the other methods here skip flagged items. An
            // unknown id is ignored without error.
            item.Deleted = true;
            item.LastUpdated = DateTime.Now;
            item.LastUpdatedBy = user;
            dc.SubmitChanges();
        }

        /// <summary>
        /// Adds to the job an item for a weighbridge job item that has none, as
        /// MaterialJobHelper.CreateJobItemFromWeighbridge does for material jobs.
        /// </summary>
        public static RMCJobItem CreateJobItemFromWeighbridge(long jobId, long? rmcOrderItemId, long weighbridgeJobItemId, decimal? qtyUnits, string user, ZalroniaDataContext dc)
        {
            var wbItem = dc.WeighbridgeJobItems.FirstOrDefault(a => a.Id == weighbridgeJobItemId);
            if (wbItem == null)
            {
                return null;
            }

            // 0 is taken to mean no order item and is stored as null.
            if (rmcOrderItemId == 0)
            {
                rmcOrderItemId = null;
            }

            // Product, unit, pricing and totals are copied from the weighbridge item, while Qty
            // comes from qtyUnits, and the item is marked as a sale. CreatedFromWeighbridge and
            // WeighbridgeJobItemId record where it came from.
            var item = new RMCJobItem
            {
                Created = DateTime.Now,
                CreatedBy = user,
                LastUpdated = DateTime.Now,
                LastUpdatedBy = user,
                RMCJobId = jobId,
                RMCOrderItemId = rmcOrderItemId,
                CreatedFromWeighbridge = true,
                WeighbridgeJobItemId = wbItem.Id,
                ProductId = wbItem.ProductId,
                UnitId = wbItem.UnitId,
                EWCCodeId = wbItem.EWCCodeId,
                PenId = wbItem.PenId,
                PriceId = wbItem.PriceId,
                Qty = qtyUnits,
                ProductPrice = wbItem.ProductPrice,
                UnitPrice = wbItem.UnitPrice,
                ProductPriceBuyOrSell = 'S',
                Nett = wbItem.NettTotal,
                Vatt = wbItem.VatTotal,
                Total = wbItem.Total
            };

            // The item is saved at once, so the returned item already carries its database id.
            dc.RMCJobItems.InsertOnSubmit(item);
            dc.SubmitChanges();

            return item;
        }

        /// <summary>
        /// Sets the mix of each live job item from its order item's mix: every component's
        /// quantity per unit times the item's quantity. The previous mix is marked deleted.
        /// </summary>
        public static void UpdateMixQuantities(RMCJob job, string user, ZalroniaDataContext dc)
        {
            // Items with no order item keep their mix unchanged.
            foreach (var jobItem in job.RMCJobItems.Where(a => !a.Deleted && a.RMCOrderItem != null))
            {
                // Old components are flagged deleted rather than removed, and the new ones are
                // added beside them.
                foreach (var old in jobItem.RMCJobItemItems.Where(a => !a.Deleted))
                {
                    old.Deleted = true;
                    old.LastModified = DateTime.Now;
                    old.LastModifiedBy = user;
                }

                // For example, a component Qty of 0.3 per unit on a job item Qty of 8 gives 2.4. A
                // null on either side gives 0.
                foreach (var component in jobItem.RMCOrderItem.RMCOrderItemItems.Where(a => !a.Deleted))
                {
                    jobItem.RMCJobItemItems.Add(new RMCJobItemItem
                    {
                        ProductId = component.ProductId,
                        UnitId = component.UnitId,
                        IsProductionCost = component.IsProductionCost,
                        Qty = (component.Qty ?? 0) * (jobItem.Qty ?? 0),
                        LastModified = DateTime.Now,
                        LastModifiedBy = user
                    });
                }
            }

            // All items are saved in one call, which only works when job was loaded through dc.
            dc.SubmitChanges();
        }

        #endregion

        #region Backup

        /// <summary>
        /// Adds to the nightly backup CSV the jobs dated from _fromDate to _toDate (both
        /// inclusive) that are neither deleted, complete nor cancelled, one row per live item.
        /// </summary>
        public static CsvBuilder AppendAllUncompletedRMCJobsToCSV(CsvBuilder csvCreator, DateTime _fromDate, DateTime _toDate, ZalroniaDataContext dc)
        {
            // Both ends compare the full DateTime as given, so a _toDate at midnight leaves out
            // jobs later that day. Only the Deleted flag, Complete and Cancelled exclude a job
            // here. Rows come out ordered by date, then ticket number.
            var jobs = dc.RMCJobs.Where(a => a.Deleted == false && a.Date >= _fromDate && a.Date <= _toDate
                                                  && a.Status != (int)JobStatusType.Complete && a.Status != (int)JobStatusType.Cancelled)
                                      .OrderBy(a => a.Date).ThenBy(a => a.TicketNo)
                                      .ToList();

            // A title row comes first, then a header whose eleven columns line up with the values
            // written for each item.
            csvCreator.AppendRecord("RMC Jobs");
            csvCreator.AppendRecord("TicketNo", "Date", "Account Code", "Account", "Delivery Address", "Postcode", "Outlet", "Vehicle", "Product", "Qty", "Status");

            foreach (var job in jobs)
            {
                var order = job.RMCOrder;
                // Uses the scheduled vehicle's registration when there is one, otherwise the job's
                // own Vehicle text.
                string vehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : job.Vehicle;
                // A job with no live items writes no rows.
                foreach (var item in job.RMCJobItems.Where(a => a.Deleted == false))
                {
                    csvCreator.AppendRecord(job.TicketNo,
                                            job.Date.HasValue ? job.Date.Value.ToShortDateString() : "",
                                            order != null && order.Account != null ? order.Account.AccountNo : "",
                                            order != null && order.Account != null ? order.Account.Name : "",
                                            order != null ? order.DeliveryAddressName : "",
                                            order != null ? order.DeliveryAddressPostcode : "",
                                            job.Outlet != null ? job.Outlet.Code : "",
                                            vehicle,
                                            item.Product != null ? item.Product.Code : "",
                                            item.Qty,
                                            job.Status.HasValue ? ((JobStatusType)job.Status.Value).ToString() : "");
                }
            }

            // The builder passed in is returned, so further sections can be appended to the same
            // CSV.
            return csvCreator;
        }

        #endregion
    }
}
