/*
 * Lists RMC jobs in TBC status under optional filters, exports that list as CSV, and changes the
 * status or date of a single job. GetJobs builds one deferred LINQ query from its filter arguments
 * and projects each job to a JobOut row, which GetJobsCSV writes out. The two update methods load
 * one non-deleted job and save the change. For web-enabled accounts with the portal switched on
 * they then notify the web portal, and they always write an edit log entry.
 */
using System;
using System.Linq;
using Zalronia.Core;
using FenbeNia;
using Zalronia.DataBase;
using FenbeNia.External.WebPortal;
using System.Collections.Generic;

namespace FenbeNia.Modules.RMC
{
    public class RMCTBCHelper
    {
        /// <summary>
        /// Flat row for one job: Date is the vehicle schedule date when the job has one, otherwise
        /// the job's own date, and Product comes from the first non-deleted item via
        /// GetFirstProduct.
        /// </summary>
        public class JobOut
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public int? AccountId { get; set; }
            public string AccountNo { get; set; }
            public string AddressName { get; set; }
            public string Line1 { get; set; }
            public string Product { get; set; }
            public DateTime? Date { get; set; }
            public string OrderNo { get; set; }
            public long? OrderId { get; set; }
        }

        /// <summary>
        /// Each non-empty filter adds a Where clause to the same query, so every given filter must
        /// match. The query is not run here but when the caller enumerates it, so dc must still be
        /// usable then.
        /// </summary>
        public static IEnumerable<RMCTBCHelper.JobOut> GetJobs(string searchText, string _fromDate, string _toDate, string accountNo, string addressNo, int? companyId, bool retrieveCompanyViaOutletForRMC,
                                                              bool hasUserOutlets, List<int> userOutlets, string sortBy, string green, ZalroniaDataContext dc)
        {
            var searchTicketNo = !string.IsNullOrEmpty(searchText);
            DateTime? fromDate = null;
            DateTime? toDate = null;

            // Convert.ToDateTime parses with the current culture and throws FormatException on
            // text it cannot read.
            if (!string.IsNullOrEmpty(_fromDate))
                fromDate = Convert.ToDateTime(_fromDate);
            if (!string.IsNullOrEmpty(_toDate))
                toDate = Convert.ToDateTime(_toDate);

            if (toDate != null) // add 1 day to include last day selected and used <
                toDate = toDate.Value.AddDays(1);

            var query = dc.RMCJobs.Where(a => (a.Deleted == false) &&
                                          (a.Status == (int)JobStatusType.TBC));

            if (fromDate != null)
                query = query.Where(a => a.Date >= fromDate);
            // The bound was moved to midnight after the chosen last day, so a job late on that day
            // passes and one at the following midnight does not.
            if (toDate != null)
                query = query.Where(a => a.Date < toDate);

            // The text may appear anywhere in the ticket number, the delivery address name or the
            // notes.
            if (searchTicketNo)
                query = query.Where(a => a.TicketNo.Contains(searchText) || a.RMCOrder.DeliveryAddressName.Contains(searchText) || a.Notes.Contains(searchText));

            if (companyId != null)
            {
                // Jobs with no outlet, or whose outlet has no company, are kept. Only jobs whose
                // outlet names another company drop out.
                if (retrieveCompanyViaOutletForRMC)
                    query = query.Where(a => (a.Outlet != null && a.Outlet.CompanyId != null) ? a.Outlet.CompanyId == companyId : true);
                else
                    query = query.Where(a => a.RMCOrder.Account.CompanyId == companyId);
            }

            // Jobs without an outlet are excluded for outlet-restricted users, and an empty
            // userOutlets list yields no jobs.
            if (hasUserOutlets)
                query = query.Where(a => a.OutletId.HasValue ? userOutlets.Contains(a.OutletId.Value) : false);

            if (!string.IsNullOrEmpty(accountNo))
            {
                // A number that resolves to no id skips this filter rather than matching nothing.
                int? accountId = AccountHelper.GetAccountIdFromAccountNo(accountNo, dc, false);
                if (accountId != null)
                    query = query.Where(a => a.RMCOrder.AccountId == accountId);
            }

            if (!string.IsNullOrEmpty(addressNo))
            {
                int? addressId = AddressHelper.GetAddressIdFromAddressNo(addressNo, dc);
                if (addressId != null)
                    query = query.Where(a => a.RMCOrder.AddressId == addressId);
            }

            // Only ticketno has a sort case. The order is ascending ticket number when green
            // differs from sortBy and descending when they match, with the newest date breaking
            // ties in both.
            if (!string.IsNullOrEmpty(sortBy))
            {
                if (green != sortBy)
                {
                    switch (sortBy)
                    {
                        case "ticketno": query = query.OrderBy(a => a.TicketNo).ThenByDescending(a => a.Date); break;
                    }
                    green = sortBy;
                }
                else
                {
                    green = "";
                    switch (sortBy)
                    {
                        case "ticketno": query = query.OrderByDescending(a => a.TicketNo).ThenByDescending(a => a.Date); break;
                    }
                }
            }

            // Any other sortBy, including empty, sorts by date, newest first. A missing account or
            // order number becomes an empty string.
            var items = (sortBy == "ticketno" ? query : query.OrderByDescending(a => a.Date)).Select(a => new JobOut
            {
                Id = a.Id,
                TicketNo = a.TicketNo,
                AccountNo = a.RMCOrder.Account != null ? a.RMCOrder.Account.AccountNo : "",
                AccountId = a.RMCOrder.AccountId,
                Product = RMCTBCHelper.GetFirstProduct(a.RMCJobItems.Where(t => t.Deleted == false).FirstOrDefault()),
                Date = a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date,
                AddressName = a.RMCOrder.DeliveryAddressName,
                Line1 = a.RMCOrder.DeliveryAddressLine1,
                OrderId = a.RMCOrderId,
                OrderNo = (a.RMCOrder.OrderNo != null) ? a.RMCOrder.OrderNo.ToString() : ""
            });

            return items;
        }

        public static string GetJobsCSV(string searchText, string fromDate, string toDate, string accountNo, string addressNo, int? companyId, bool retrieveCompanyViaOutletForRMC, bool hasOutlets, List<int> userOutlets, string sortBy, string green, ZalroniaDataContext dc)
        {
            var builder = new CsvBuilder();
            string[] columns = { "Ticket No", "Date", "Order No", "Account No", "Delivery Address Name", "Delivery Address Line1", "Product" };

            // A title record comes first, then the header, then one record per job in the header's
            // column order.
            builder.AppendRecord("RMC Jobs");
            builder.AppendRecord(columns);

            // Empty sortBy and green make GetJobs order the rows newest date first.
            var list = GetJobs(searchText, fromDate, toDate, accountNo, addressNo, companyId, retrieveCompanyViaOutletForRMC, hasOutlets, userOutlets, "", "", dc);

            foreach (var item in list)
            {
                builder.AppendRecord(item.TicketNo, item.Date, item.OrderNo, item.AccountNo, item.AddressName, item.Line1, item.Product);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns an empty string for a missing item or product. Otherwise it returns the product
        /// code, or the description when the product has an RMC product with an aggregate type.
        /// </summary>
        public static string GetFirstProduct(RMCJobItem jobItem)
        {
            if(jobItem != null)
            {
                return jobItem.Product == null ? "" : ((jobItem.Product.RMCProduct == null || jobItem.Product.RMCProduct.AggregateTypeId == null) ? jobItem.Product.Code : jobItem.Product.Description);
            }
            return "";
        }

        /// <summary>
        /// Returns false and changes nothing when the job is missing, deleted or already
        /// MobileComplete. An empty newDate keeps the current date. The save comes before the
        /// portal notification and the log.
        /// </summary>
        public static bool UpdateJobStatusAndDate(long jobId, int statusId, string newDate, string user, ZalroniaDataContext dc)
        {
            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
            if (job != null && job.Status != (int)JobStatusType.MobileComplete)
            {
                job.Status = statusId;
                if (!string.IsNullOrEmpty(newDate))
                {
                    job.Date = Convert.ToDateTime(newDate);
                }
                job.LastModified = DateTime.Now;
                job.LastModifiedBy = user;
                dc.SubmitChanges();

                if (job.RMCOrder != null && job.RMCOrder.Account != null && job.RMCOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                    WebPortalHelper.SendSkipJob(job.Id, user, false, dc, null);

                LoggedDataHelper.Log(LogAction.Edit, "RMC Job Ticket No: " + job.TicketNo + " status changed to  " +
                    JobHelper.GetStatusTypeText(statusId), job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), LogType.RMCJob, dc, true);
                return true;
            }

            return false;

        }

        /// <summary>
        /// An empty newDate returns false at once without loading the job, and the status is never
        /// touched here.
        /// </summary>
        public static bool UpdateJobDate(long jobId, string newDate, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(newDate))
            {
                var job = dc.RMCJobs.FirstOrDefault(a => a.Id == jobId && a.Deleted == false);
                if (job != null && job.Status != (int)JobStatusType.MobileComplete)
                {
                    if (!string.IsNullOrEmpty(newDate))
                    {
                        job.Date = Convert.ToDateTime(newDate);
                    }
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user;
                    dc.SubmitChanges();

                    if (job.RMCOrder != null && job.RMCOrder.Account != null && job.RMCOrder.Account.WebEnabled && AppConfig.Value.WebPortalEnabled)
                        WebPortalHelper.SendSkipJob(job.Id, user, false, dc, null);

                    // The log holds newDate as the caller's raw string, not the parsed value.
                    LoggedDataHelper.Log(LogAction.Edit, "RMC Job Ticket No: " + job.TicketNo + " date changed to  " + newDate, job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), LogType.RMCJob, dc, true);
                    return true;
                }
            }
            return false;
        }
    }
}
