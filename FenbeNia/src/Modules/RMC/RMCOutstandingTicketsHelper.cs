/*
 * Serves a screen of RMC jobs ("tickets") through static methods that all work through the
 * caller's `ZalroniaDataContext`. `GetData` builds a LINQ query over `dc.RMCJobs` from the filters
 * in `OutstandingTicketsParamaters`, sorts it and turns at most 350 jobs into
 * `OutstandingTicketsVM` rows, either one row per job or grouped rows. `GetTicketData` loads a
 * single job into `OutstandingTicketsJobData`, a flat object of mostly preformatted strings that
 * includes HTML warning items and signatures as data URIs. `SaveData` writes part of that object
 * back, submits, logs the edit and then optionally completes the job, while `DeleteData` only
 * flags the job as deleted. `PreCompleteChecks` is a separate gate on completion that `SaveData`
 * does not call itself, so callers that want its rules run it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

using log4net;

using LumenWorks.Framework.IO.Csv;

using FenbeNia.Modules.Weighbridge;

using Zalronia.Core;
using Zalronia.Core.Modules.RMC;
using Zalronia.Core.Modules.Weighbridge;
using System.Data.SqlClient;
using System.Data.Linq.SqlClient;
using ZalroniaStoreDatabase;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using FenbeNia.Modules.RMC.BatchPlants;
using FenbeNia.Finance.Payment;
using FenbeNia;
using FenbeNia.Models;
using FenbeNia.Models.Modules.RMC;
using DataBase = Zalronia.DataBase;
using Common = FenbeNia;

namespace FenbeNia.Modules.RMC {
    /// <summary>
    /// Stateless helper: every method is static and receives its data context from the caller, so
    /// each call's reads and writes share that caller's unit of work.
    /// </summary>
    public class RMCOutstandingTicketsHelper {
        #region Base functions

        /// <summary>
        /// Filter and sort input for GetData; every string filter that is null or empty is skipped,
        /// so a default instance only applies the built-in status and deleted rules.
        /// </summary>
        public class OutstandingTicketsParamaters {
            /// <summary>
            /// Parsed by Convert.ToDateTime under the current culture; text it cannot parse throws
            /// instead of being ignored.
            /// </summary>
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string Account { get; set; }
            public string Address { get; set; }
            public string SearchText { get; set; }
            public string TicketNo { get; set; }
            public string Product { get; set; }
            public string Outlet { get; set; }
            public string Status { get; set; }
            public string Vehicle { get; set; }
            /// <summary>
            /// Three-way switch: null applies no query filter, false keeps only jobs with no
            /// InQueryTypeId, true keeps only jobs that have one.
            /// </summary>
            public bool? ShowInQuery { get; set; }
            /// <summary>
            /// Matched against fixed key names in GetData; an unknown or null key falls to the
            /// default date-then-ticket ordering.
            /// </summary>
            public string SortBy { get; set; }
            /// <summary>
            /// Null, empty or "asc" sorts ascending; any other value, not just "desc", sorts
            /// descending.
            /// </summary>
            public string SortWay { get; set; }
            /// <summary>
            /// When true GetData merges jobs that share an order and all other group-key fields
            /// into one row with summed Qty and a Loads count.
            /// </summary>
            public bool GroupData { get; set; }
            /// <summary>
            /// When null no company restriction is applied at all; when set,
            /// RetrieveCompanyViaOutletForRMC chooses whether the company comes from the outlet or
            /// the order's account.
            /// </summary>
            public int? UserCompanyId { get; set; }

            /// <summary>
            /// Also retrieve the company via the outlet for rmc data
            /// </summary>
            public bool RetrieveCompanyViaOutletForRMC { get; set; }

            /// <summary>
            /// Used for Outlet Permissions
            /// </summary>
            public bool HasUserOutlets { get; set; }
            /// <summary>
            /// Consulted only when HasUserOutlets is true; jobs with no OutletId are then excluded,
            /// not treated as allowed.
            /// </summary>
            public List<int> UserOutlets { get; set; }

            public OutstandingTicketsParamaters() {
                GroupData = false;
            }
        }

        /// <summary>
        /// Composes one IQueryable step by step, so each filter below only narrows the query and
        /// nothing reaches the database until ToList at the end of either branch. The returned view
        /// model has only Jobs filled.
        /// </summary>
        public static Common.Models.Modules.RMC.OutstandingTicketsVM GetData(
                                                                    OutstandingTicketsParamaters paramaters,
                                                                    string user,
                                                                    Zalronia.DataBase.ZalroniaDataContext dc) {

            var wt = new Common.Models.Modules.RMC.OutstandingTicketsVM();

            // Soft-deleted jobs (see DeleteData) never appear.
            var data = dc.RMCJobs
                        .Where(a => a.Deleted == false && a.Deleted == false);

            if (paramaters.HasUserOutlets) {
                data = data.Where(a => a.OutletId.HasValue ? paramaters.UserOutlets.Contains(a.OutletId.Value) : false);
            }

            // With no Status and no SearchText the list shows only open work, hiding Complete,
            // Cancelled, InProgress and OutsideTransferToProductionComplete. A SearchText without
            // a Status lifts this, so text searches also find finished jobs. Example: TicketNo
            // alone for a completed job returns nothing, while the same TicketNo with any
            // SearchText can find it.
            if (string.IsNullOrEmpty(paramaters.Status) && string.IsNullOrEmpty(paramaters.SearchText)) {
                data = data.Where(a => a.Status != (int)JobStatusType.Complete &&
                                        a.Status != (int)JobStatusType.Cancelled &&
                                        a.Status != (int)JobStatusType.InProgress &&
                                        a.Status != (int)JobStatusType.OutsideTransferToProductionComplete);
            } else if (!string.IsNullOrEmpty(paramaters.Status)) {
                // Status must be a JobStatusType member name (or a number string); Enum.Parse is
                // case-sensitive here and throws on an unknown name.
                var statusId = (int)Enum.Parse(typeof(JobStatusType), paramaters.Status);

                data = data.Where(a => a.Status == statusId);
            }

            if (!string.IsNullOrEmpty(paramaters.FromDate)) {
                var fromDate = Convert.ToDateTime(paramaters.FromDate);

                // A job's effective date is its vehicle schedule's date when scheduled, otherwise
                // its own Date; the same choice drives the sorts and the projected DateTime.
                data = data.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date >= fromDate : a.Date >= fromDate));
            }
            if (!string.IsNullOrEmpty(paramaters.ToDate)) {
                // Makes ToDate inclusive of the whole day: day D becomes D+1 at midnight and the
                // test is strict, so a job at 23:59 on D passes and one at 00:00 on D+1 does not.
                var toDate = Convert.ToDateTime(paramaters.ToDate).AddDays(1);

                data = data.Where(a => (a.VehicleSchedule != null ? a.VehicleSchedule.Date < toDate : a.Date < toDate));
            }
            if (!string.IsNullOrEmpty(paramaters.Account)) {
                // A code that does not resolve to an id leaves this filter off rather than
                // returning no rows; the address, outlet, product and vehicle filters below behave
                // the same way.
                var accountId = AccountHelper.GetAccountIdFromAccountNo(paramaters.Account, dc);

                if (accountId.HasValue) {
                    data = data.Where(a => a.RMCOrder.AccountId == accountId);
                }
            }
            if (!string.IsNullOrEmpty(paramaters.Address)) {
                var addressId = AddressHelper.GetAddressIdFromAddressNo(paramaters.Address, dc);

                if (addressId.HasValue) {
                    data = data.Where(a => a.RMCOrder.AddressId == addressId);
                }
            }
            if (!string.IsNullOrEmpty(paramaters.Outlet)) {
                var outletId = OutletHelper.GetOutletIdFromCode(paramaters.Outlet, dc);

                if (outletId.HasValue) {
                    data = data.Where(a => a.OutletId == outletId);
                }
            }
            if (!string.IsNullOrEmpty(paramaters.Product)) {
                var productId = ProductHelper.GetProductIdFromCode(paramaters.Product, dc);

                if (productId.HasValue) {
                    // A job matches if any of its non-deleted items uses the product, so mixed
                    // jobs are included.
                    data = data.Where(a => a.RMCJobItems.Any(j => j.Deleted == false && j.ProductId == productId));
                }
            }
            if (!string.IsNullOrEmpty(paramaters.Vehicle)) {
                var vehicleId = VehicleHelper.GetVehicleIdFromCode(paramaters.Vehicle, dc);

                if (vehicleId.HasValue) {
                    // Only scheduled jobs can match a vehicle filter; unscheduled jobs are dropped
                    // even if their free-text Vehicle matches.
                    data = data.Where(a => a.VehicleSchedule != null ? a.VehicleSchedule.VehicleId == vehicleId : false);
                }
            }
            if (paramaters.UserCompanyId != null) {
                if (paramaters.RetrieveCompanyViaOutletForRMC) {
                    // Jobs whose outlet is missing or has no CompanyId pass the company filter
                    // rather than being excluded.
                    data = data.Where(a => a.Outlet != null && a.Outlet.CompanyId != null ? a.Outlet.CompanyId == paramaters.UserCompanyId : true);
                } else {
                    // Same rule on the account path: orders with no account are kept whatever the
                    // user's company.
                    data = data.Where(a => a.RMCOrder.Account != null ? a.RMCOrder.Account.CompanyId == paramaters.UserCompanyId : true);
                }
            }
            if (paramaters.ShowInQuery.HasValue) {
                if (paramaters.ShowInQuery.Value == false) {
                    data = data.Where(a => a.InQueryTypeId == null);
                } else {
                    data = data.Where(a => a.InQueryTypeId != null);
                }
            }
            if (!string.IsNullOrEmpty(paramaters.TicketNo)) {
                // Exact ticket number match, combined with all other active filters including the
                // default status rule above.
                data = data.Where(a => a.TicketNo == paramaters.TicketNo);
            }
            if (!string.IsNullOrEmpty(paramaters.SearchText)) {
                data = data.Where(a => a.RMCOrder.DeliveryAddressLine1.Contains(paramaters.SearchText) ||
                                        a.RMCOrder.DeliveryAddressName.Contains(paramaters.SearchText) ||
                                        a.RMCOrder.DeliveryAddressPostcode.Contains(paramaters.SearchText));
            }

            // Each case sorts on one key only; just the default case adds a TicketNo tie-break, so
            // equal keys otherwise come back in whatever order the database returns.
            if (string.IsNullOrEmpty(paramaters.SortWay) || paramaters.SortWay == "asc") {
                switch (paramaters.SortBy) {
                    case "Date":
                        data = data.OrderBy(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date);
                        break;
                    case "TicketNo":
                        data = data.OrderBy(a => a.TicketNo);
                        break;
                    case "AccountCode":
                        // The "AccountCode" key orders by account Name, and jobs without an
                        // account sort as an empty string, i.e. first when ascending.
                        data = data.OrderBy(a => a.RMCOrder.Account != null ? a.RMCOrder.Account.Name : "");
                        break;
                    case "DeliveryName":
                        data = data.OrderBy(a => a.RMCOrder.DeliveryAddressName != null && a.RMCOrder.DeliveryAddressName != "" ? a.RMCOrder.DeliveryAddressName : a.RMCOrder.DeliveryAddressLine1);
                        break;
                    case "Outlet":
                        data = data.OrderBy(a => a.Outlet.Code);
                        break;
                    case "OrderNo":
                        data = data.OrderBy(a => a.RMCOrder.OrderNo);
                        break;
                    case "Vehicle":
                        // Sorts by the scheduled vehicle's registration, else by the job's
                        // free-text Vehicle column; the displayed Vehicle instead falls back to
                        // the weighbridge vehicle, so sort order and shown value can differ for
                        // some jobs.
                        data = data.OrderBy(a => a.VehicleScheduleId != null
                            ? (a.VehicleSchedule.VehicleId != null
                                ? a.VehicleSchedule.Vehicle.Registration
                                : a.Vehicle)
                            : a.Vehicle);
                        break;
                    case "TotalString":
                        // The "TotalString" key sorts on the numeric PaymentTotal, not on a
                        // formatted string.
                        data = data.OrderBy(a => a.PaymentTotal);
                        break;
                    case "Qty":
                        data = data.OrderBy(a => a.Qty);
                        break;
                    case "Zone":
                        data = data.OrderBy(a => a.RMCOrder.Zone != null ? a.RMCOrder.Zone.Code : "");
                        break;
                    default:
                        // Default ascending order: effective date, then ticket number within the
                        // same date.
                        data = data.OrderBy(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenBy(a => a.TicketNo);
                        break;
                }
            } else {
                switch (paramaters.SortBy) {
                    case "Date":
                        data = data.OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date);
                        break;
                    case "TicketNo":
                        data = data.OrderByDescending(a => a.TicketNo);
                        break;
                    case "AccountCode":
                        data = data.OrderByDescending(a => a.RMCOrder.Account != null ? a.RMCOrder.Account.Name : "");
                        break;
                    case "DeliveryName":
                        data = data.OrderByDescending(a => a.RMCOrder.DeliveryAddressName != null && a.RMCOrder.DeliveryAddressName != "" ? a.RMCOrder.DeliveryAddressName : a.RMCOrder.DeliveryAddressLine1);
                        break;
                    case "Outlet":
                        data = data.OrderByDescending(a => a.Outlet.Code);
                        break;
                    case "OrderNo":
                        data = data.OrderByDescending(a => a.RMCOrder.OrderNo);
                        break;
                    case "Vehicle":
                        data = data.OrderByDescending(a => a.VehicleScheduleId != null
                            ? a.VehicleSchedule.VehicleId != null
                                ? a.VehicleSchedule.Vehicle.Registration
                                : a.Vehicle
                            : a.Vehicle);
                        break;
                    case "TotalString":
                        data = data.OrderByDescending(a => a.PaymentTotal);
                        break;
                    case "Qty":
                        data = data.OrderByDescending(a => a.Qty);
                        break;
                    case "Zone":
                        data = data.OrderByDescending(a => a.RMCOrder.Zone != null ? a.RMCOrder.Zone.Code : "");
                        break;
                    default:
                        // Descending default reverses the date only; tickets within a date stay
                        // ascending.
                        data = data.OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenBy(a => a.TicketNo);
                        break;
                }
            }
            if (paramaters.GroupData) {
                // Take(350) runs before GroupBy, so the cap is on jobs and the grouped list can be
                // shorter than 350 rows. Jobs only merge when every key field matches. Example:
                // three loads of one order at the same time, vehicle, status, notes and total
                // become one row with Loads = 3 and Qty the sum of the three. Grouped rows leave
                // TicketNo, HasWarning and FirstItem at their defaults.
                wt.Jobs = data.Take(350).GroupBy(a => new {
                    Id = a.RMCOrderId,
                    DateTime = (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date),
                    AccountCode = a.RMCOrder.Account != null ? a.RMCOrder.Account.AccountNo : "",
                    DeliveryName = a.RMCOrder.DeliveryAddressName,
                    DeliveryLine1 = a.RMCOrder.DeliveryAddressLine1,
                    DeliveryPostcode = a.RMCOrder.DeliveryAddressPostcode,
                    OrderNo = a.RMCOrder.OrderNo.ToString(),
                    OrderId = a.RMCOrder.Id,
                    Outlet = a.Outlet != null ? a.Outlet.Code : "",
                    Area = a.RMCOrder.AreaCode != null ? a.RMCOrder.AreaCode.Code : "",
                    Zone = a.RMCOrder.Zone != null ? a.RMCOrder.Zone.Code : "",
                    a.ShortNotes,
                    a.Notes,
                    a.TimeEstZoneRate,
                    a.EstTimeOverride,
                    a.RMCOrder.AddressId,
                    a.RMCOrder.AccountId,
                    Vehicle = (a.VehicleSchedule != null && a.VehicleSchedule.Vehicle != null
                                    ? a.VehicleSchedule.Vehicle.Registration
                                    : (a.WeighbridgeJob != null && a.WeighbridgeJob.Vehicle != null
                                        ? a.WeighbridgeJob.Vehicle.Registration
                                        : "")),
                    a.OutletId,
                    a.RMCOrder.ZoneId,
                    StatusId = a.Status,
                    Total = a.PaymentTotal,
                    a.PaymentType,
                    a.RMCOrder.CashSale,
                    CustomerOrderNo = a.CustOrderNo,
                    ShowInQuery = a.InQueryTypeId != null ? true : false
                }).Select(g => new OutstandingTicketsVM.RMCJob() {
                    Id = g.Min(q => q.Id),
                    DateTime = g.Key.DateTime,
                    AccountCode = g.Key.AccountCode,
                    DeliveryName = g.Key.DeliveryName,
                    DeliveryLine1 = g.Key.DeliveryLine1,
                    DeliveryPostcode = g.Key.DeliveryPostcode,
                    OrderNo = g.Key.OrderNo,
                    OrderId = g.Key.OrderId,
                    Outlet = g.Key.Outlet,
                    Area = g.Key.Area,
                    Zone = g.Key.Zone,
                    OutletId = g.Key.OutletId,
                    ZoneId = g.Key.ZoneId,
                    Qty = g.Sum(q => q.Qty),
                    ShortNotes = g.Key.ShortNotes,
                    Notes = g.Key.Notes,
                    TimeEstZoneRate = g.Key.TimeEstZoneRate,
                    EstTimeOverride = g.Key.EstTimeOverride,
                    AddressId = g.Key.AddressId,
                    AccountId = g.Key.AccountId,
                    Vehicle = g.Key.Vehicle,
                    Loads = g.Count(),
                    StatusId = g.Key.StatusId,
                    Total = g.Key.Total,
                    IsCashJobValue = g.Key.CashSale,
                    IsCashJob = g.Key.PaymentType != null
                                    ? g.Key.CashSale == true
                                        ? "display:inline-block"
                                        : "display:none"
                                    : "display:none",
                    PaymentType = g.Key.PaymentType.ToString(),
                    CustomerOrderNo = g.Key.CustomerOrderNo,
                    ShowInQuery = g.Key.ShowInQuery
                }).ToList();

                // Payments are fetched after grouping, using each row's Id, which is the smallest
                // job Id in the group, so totals reflect that one job.
                wt.Jobs = UpdatePaymentsAndRefunds(wt.Jobs, dc);
            } else {
                // Ungrouped path: one row per job with Loads fixed at 1 and Take(350) applied
                // after sorting, so the first 350 in the chosen order are kept.
                wt.Jobs = data.Select(a => new OutstandingTicketsVM.RMCJob() {
                    Id = a.Id,
                    TicketNo = a.TicketNo,
                    DateTime = (a.VehicleSchedule != null ? a.VehicleSchedule.Date.Value : a.Date),
                    AccountCode = a.RMCOrder.Account != null ? a.RMCOrder.Account.AccountNo : "",
                    DeliveryName = a.RMCOrder.DeliveryAddressName,
                    DeliveryLine1 = a.RMCOrder.DeliveryAddressLine1,
                    DeliveryPostcode = a.RMCOrder.DeliveryAddressPostcode,
                    OrderNo = a.RMCOrder.OrderNo.ToString(),
                    OrderId = a.RMCOrder.Id,
                    Outlet = a.Outlet != null ? a.Outlet.Code : "",
                    OutletId = a.OutletId,
                    Area = a.RMCOrder.AreaCode != null ? a.RMCOrder.AreaCode.Code : "",
                    Zone = a.RMCOrder.Zone != null ? a.RMCOrder.Zone.Code : "",
                    ZoneId = a.RMCOrder.ZoneId,
                    Qty = a.Qty,
                    ShortNotes = a.ShortNotes,
                    Notes = a.Notes,
                    TimeEstZoneRate = a.TimeEstZoneRate,
                    EstTimeOverride = a.EstTimeOverride,
                    AddressId = a.RMCOrder.AddressId,
                    AccountId = a.RMCOrder.AccountId,
                    Vehicle = (a.VehicleSchedule != null && a.VehicleSchedule.Vehicle != null
                                ? a.VehicleSchedule.Vehicle.Registration
                                : (a.WeighbridgeJob != null && a.WeighbridgeJob.Vehicle != null
                                    ? a.WeighbridgeJob.Vehicle.Registration
                                    : "")),
                    Loads = 1,
                    StatusId = a.Status,
                    HasWarning = !string.IsNullOrEmpty(a.ToOtherSignatureSignedBy) && a.ToOtherSignatureSignedBy.Contains("no one on site") ||
                                    !string.IsNullOrEmpty(a.FromOtherSignatureSignedBy) && a.FromOtherSignatureSignedBy.Contains("no one on site") ||
                                    !string.IsNullOrEmpty(a.ParkingTicket) && a.ParkingTicket != "False" ||
                                    !string.IsNullOrEmpty(a.WaitingTime) && a.WaitingTime != "False" ||
                                    a.CancelledMobileTime != null ||
                                    a.HandheldCalcPrices == true,
                    Total = a.PaymentTotal,
                    IsCashJobValue = a.RMCOrder.CashSale,
                    IsCashJob = a.PaymentType != null
                                    ? a.RMCOrder.CashSale == true
                                        ? "display:inline-block"
                                        : "display:none"
                                    : "display:none",
                    PaymentType = a.PaymentType.ToString(),
                    TotalPaymentIn = PaymentHelper.GetRMCPayments(a.Id, dc),
                    TotalPaymentRefundsIn = PaymentHelper.GetRMCRefundPayments(a.Id, dc),
                    CustomerOrderNo = a.CustOrderNo,
                    ShowInQuery = a.InQueryTypeId != null ? true : false,
                    FirstItem = a.RMCJobItems
                                .Where(b => b.Product != null && b.Deleted == false)
                                .Select(b => new OutstandingTicketsVM.RMCJob.RMCJobFirstItem() {
                                    Product = b.Product.Code,
                                    ProductDescription = b.Product.Description,
                                    BatchCode = b.BatchBookRef,
                                    SlumpValue = b.SlumpValue
                                }).FirstOrDefault()
                }).Take(350).ToList();
            }

            return wt;
        }

        /// <summary>
        /// Fills payment and refund totals on the same list objects it is given and returns that
        /// list, costing two PaymentHelper calls per row.
        /// </summary>
        private static List<OutstandingTicketsVM.RMCJob> UpdatePaymentsAndRefunds(List<OutstandingTicketsVM.RMCJob> jobs, DataBase.ZalroniaDataContext dc) {
            foreach (var job in jobs) {
                job.TotalPaymentIn = PaymentHelper.GetRMCPayments(job.Id, dc);
                job.TotalPaymentRefundsIn = PaymentHelper.GetRMCRefundPayments(job.Id, dc);
            }

            return jobs;
        }

        /// <summary>
        /// Collects every reason a completion should be blocked and returns them together; a
        /// missing job or no problems gives Success = true with an empty Message.
        /// </summary>
        public static RMCJobHelper.Result PreCompleteChecks(OutstandingTicketsSaveParamaters paramaters, DataBase.ZalroniaDataContext dc) {
            var msgs = new List<string>();
            var result = new RMCJobHelper.Result() { Success = true, Message = "" };

            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == paramaters.Ticket.Id);

            if (job != null) {
                // A job counts as in query only when InQueryTypeId is set and non-zero;
                // GetTicketData uses the same test for its warning.
                if (job.InQueryTypeId != null && job.InQueryTypeId != 0) {
                    msgs.Add("Job is in query state so cannot be completed");
                }

                // The full-payment rule applies only when the
                // "cashticketscompletionrequirefullpayment" setting is on, the caller has not set
                // CompleteWithoutPayment, and the job is paid by Cash or PaymentPoint; account
                // jobs are never blocked here.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("cashticketscompletionrequirefullpayment", dc), false)
                    && !paramaters.CompleteWithoutPayment
                    && (job.PaymentType == (int)PaymentMethodType.Cash || job.PaymentType == (int)PaymentMethodType.PaymentPoint)) {
                    if (!RMCJobHelper.IsCashJobFullPaid(job.Id, dc)) {
                        msgs.Add("Job cannot be completed until payment is taken");
                    }
                }
            }

            if (msgs.Any()) {
                // Messages are joined with HTML line breaks because the result is shown as markup.
                result.Message = String.Join("<br/><br>", msgs);
                result.Success = false;

                return result;
            }

            return result;
        }

        /// <summary>
        /// Builds the edit-form data for one job; an unknown id returns an object with everything
        /// null or zero. For a found job the order must exist, since RMCOrderId.Value and RMCOrder
        /// are used directly.
        /// </summary>
        public static OutstandingTicketsJobData GetTicketData(long id,
                                                        string user,
                                                        Zalronia.DataBase.ZalroniaDataContext dc,
                                                        ZalroniaStoreDataContext dcStore) {
            var result = new OutstandingTicketsJobData();

            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == id);

            if (job != null) {
                result.Id = id;
                result.TicketNo = job.TicketNo;
                result.Status = JobHelper.GetStatusTypeText(job.Status);
                result.OrderId = job.RMCOrderId.Value;
                result.OrderNo = job.RMCOrder.OrderNo.ToString();
                result.AccountId = job.RMCOrder.AccountId;
                result.AddressId = job.RMCOrder.AddressId;
                result.AccountCode = job.RMCOrder.Account != null ? job.RMCOrder.Account.AccountNo : "";
                result.AccountName = job.RMCOrder.Account != null ? job.RMCOrder.Account.Name : "";
                result.AddressCode = job.RMCOrder.DeliveryAddressNo;
                result.AddressName = job.RMCOrder.DeliveryAddressName;
                result.Address1 = job.RMCOrder.DeliveryAddressLine1;
                result.Address2 = job.RMCOrder.DeliveryAddressLine2;
                result.Address3 = job.RMCOrder.DeliveryAddressLine3;
                result.Address4 = job.RMCOrder.DeliveryAddressLine4;
                result.AddressPostcode = job.RMCOrder.DeliveryAddressPostcode;
                // Rendered as "Yes"/"No": true when any item, deleted or not, is linked to a
                // weighbridge job item.
                result.HasParsedThroughWeighbridge = job.RMCJobItems.Any(a => a.WeighbridgeJobItemId != null) ? "Yes" : "No";
                result.WeighbridgeLocation = job.WeighbridgeJob != null ? job.WeighbridgeJob.Outlet != null ? job.WeighbridgeJob.Outlet.Code : "" : "";
                // Prefers the job's TippTicketNo, then the first non-deleted item's external
                // weighbridge ticket, else an empty string.
                result.WeighbridgeTicketNo = !string.IsNullOrEmpty(job.TippTicketNo) ? job.TippTicketNo :
                                                    (job.RMCJobItems.Any(a => a.Deleted == false)
                                                        ? job.RMCJobItems.FirstOrDefault(a => a.Deleted == false).ExternalWeighbridgeTicketNo
                                                        : "");
                // Summing nullable weights skips nulls and gives 0 when no item remains, so these
                // strings read "0" rather than being empty.
                result.TareWeight = job.RMCJobItems.Where(q => q.Deleted == false).Select(q => q.TareWeight).Sum().ToString();
                result.GrossWeight = job.RMCJobItems.Where(q => q.Deleted == false).Select(q => q.GrossWeight).Sum().ToString();
                result.NetWeight = job.RMCJobItems.Where(q => q.Deleted == false).Select(q => q.NetWeight).Sum().ToString();
                result.Quantity = job.RMCJobItems.Where(q => q.Deleted == false).Select(q => q.QtyRecorded).Sum().ToString();
                // "d/M h:mm" is a 12-hour clock with no AM/PM marker, so 14:05 and 02:05 both show
                // as "2:05"; these read-only strings are for display only.
                result.TimeJobSelected = job.TimeJobSelected.HasValue ? job.TimeJobSelected.Value.ToString("d/M h:mm") : "";
                result.TimeOnRouteToCollect = job.TimeOnRouteToCollect.HasValue ? job.TimeOnRouteToCollect.Value.ToString("d/M h:mm") : "";
                result.TimeOnCollectSite = job.TimeOnCollectSite.HasValue ? job.TimeOnCollectSite.Value.ToString("d/M h:mm") : "";
                result.TimeOnRouteToDeliver = job.TimeOnRouteToDeliver.HasValue ? job.TimeOnRouteToDeliver.Value.ToString("d/M h:mm") : "";

                // Split date, 24-hour hour and minute fields feed the edit controls; SaveData
                // recombines the same three parts through DateHelper.MergeDateHrMinToDateTime.
                result.TimeCompleteDate = job.TimeComplete.HasValue ? job.TimeComplete.Value.ToString("dd/MM/yyyy") : "";
                result.TimeCompleteHr = job.TimeComplete.HasValue ? job.TimeComplete.Value.ToString("HH") : "";
                result.TimeCompleteMin = job.TimeComplete.HasValue ? job.TimeComplete.Value.ToString("mm") : "";
                result.TimeComplete = job.TimeComplete.HasValue ? job.TimeComplete.Value.ToString("d/M h:mm") : "";

                result.TimeOnDeliveredDate = job.TimeOnDeliverSite.HasValue ? job.TimeOnDeliverSite.Value.ToString("dd/MM/yyyy") : "";
                result.TimeOnDeliveredHr = job.TimeOnDeliverSite.HasValue ? job.TimeOnDeliverSite.Value.ToString("HH") : "";
                result.TimeOnDeliveredMin = job.TimeOnDeliverSite.HasValue ? job.TimeOnDeliverSite.Value.ToString("mm") : "";

                result.TimeDeliveredDate = job.TimeDelivered.HasValue ? job.TimeDelivered.Value.ToString("dd/MM/yyyy") : "";
                result.TimeDeliveredHr = job.TimeDelivered.HasValue ? job.TimeDelivered.Value.ToString("HH") : "";
                result.TimeDeliveredMin = job.TimeDelivered.HasValue ? job.TimeDelivered.Value.ToString("mm") : "";

                result.TimeOnDeliverSite = job.TimeOnDeliverSite.HasValue ? job.TimeOnDeliverSite.Value.ToString("d/M h:mm") : "";
                result.TimeDelivered = job.TimeDelivered.HasValue ? job.TimeDelivered.Value.ToString("d/M h:mm") : "";

                // Collect-site duration runs from arriving at the collect site to setting off to
                // deliver, in minutes to two decimals; 7 minutes 30 seconds gives "7.5 m". It
                // stays null unless both times are recorded.
                if (job.TimeOnCollectSite.HasValue && job.TimeOnRouteToDeliver.HasValue) {
                    var timeCollectFor = job.TimeOnRouteToDeliver.Value - job.TimeOnCollectSite.Value;

                    result.TimeOnCollectSiteFor = Math.Round(timeCollectFor.TotalMinutes, 2).ToString() + " m";
                }
                if (job.TimeOnDeliverSite.HasValue && job.TimeDelivered.HasValue) {
                    var timeDeliverFor = job.TimeDelivered.Value - job.TimeOnDeliverSite.Value;

                    result.TimeOnDeliverSiteFor = Math.Round(timeDeliverFor.TotalMinutes, 2).ToString() + " m";
                }
                // CSS display values: editable date inputs are shown unless the job is Complete,
                // and the read-only date rows only when it is.
                result.DisplayEditableDates = job.Status != (int)JobStatusType.Complete ? "inline-block" : "none";
                result.DisplayNonEditableDates = job.Status == (int)JobStatusType.Complete ? "table-row" : "none";
                result.AccessFrom = job.RMCOrder.FromAddressAccessTime != null ? job.RMCOrder.FromAddressAccessTime.Value : "";
                result.AccessTo = job.RMCOrder.ToAddressAccessTime != null ? job.RMCOrder.ToAddressAccessTime.Value : "";
                // "hh" is 12-hour, so pour times carry no AM/PM distinction.
                result.TimeStartPour = job.TimeStartPour.HasValue ? job.TimeStartPour.Value.ToString("hh:mm:ss") : "";
                result.TimeStopPour = job.TimeStopPour.HasValue ? job.TimeStopPour.Value.ToString("hh:mm:ss") : "";
                result.UnauthorisedWater = job.UnauthorisedWater == null ? "" : job.UnauthorisedWater.Value.ToString();
                result.Notes = job.Notes;
                result.MobileCollectionNotes = job.MobileCollectionNotes;
                result.MobileDelliveryNotes = job.MobileDeliveryNotes;
                result.ShortNotes = job.ShortNotes;
                result.CancellationNotes = job.CancellationNotes;
                result.AssociatedTicketNos = AssociatedTicketHelper.GetTicketIds(OperationJobType.RMCJob, job.Id, dc);

                // Driver precedence: the typed Driver, then the driver the handheld recorded, then
                // the scheduled vehicle's assigned driver, else empty.
                result.Driver = "";
                if (!string.IsNullOrEmpty(job.Driver)) {
                    result.Driver = job.Driver;
                } else if (!string.IsNullOrEmpty(job.DriverHandheldActual)) {
                    result.Driver = job.DriverHandheldActual;
                } else if (job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.Driver != null) {
                    result.Driver = job.VehicleSchedule.Vehicle.Driver.Name;
                }

                result.VehicleReg = job.Vehicle;
                result.PaymentType = SkipJobHelper.GetJobPaymentType(job.PaymentType);
                result.CustOrderNo = job.CustOrderNo;
                result.HaulierRef = job.HaulierRef;
                // Only non-deleted items and sub-items are listed. UnitPrice is currency-formatted
                // under the current culture, falling back to Nett. Product shows the description
                // when CementContent is set, else the code. Missing weights become 0.
                result.JobItems = job.RMCJobItems.Where(a => a.Deleted == false).Select(a => new RMCJobItem() {
                    Id = a.Id,
                    UnitPrice = a.UnitPrice != null ? String.Format("{0:C}", a.UnitPrice) : String.Format("{0:C}", a.Nett),
                    Product = a.Product == null ? "" : a.CementContent != null ? a.Product.Description : a.Product.Code,
                    Unit = a.UnitOfSale != null
                                    ? a.UnitOfSale.Code
                                    : "",
                    Qty = a.Qty,
                    QtyWeighed = a.QtyRecorded != null ? a.QtyRecorded : 0,
                    TareWeight = a.TareWeight != null ? a.TareWeight : 0,
                    GrossWeight = a.GrossWeight != null ? a.GrossWeight : 0,
                    NetWeight = a.NetWeight != null ? a.NetWeight : 0,
                    EnableDelete = "block",
                    CustomerOrderNo = a.CustomerOrderNo,
                    CementContent = a.CementContent == null ? "" : a.CementContent.ToString(),
                    SubItems = a.RMCJobItemItems.Where(b => b.Deleted == false).Select(b => new RMCJobItemItem() {
                        Id = b.Id,
                        Product = b.Product != null ? b.Product.Code : "",
                        Unit = b.UnitOfSale != null
                                    ? b.UnitOfSale.Code
                                    : "",
                        Type = b.IsProductionCost == true
                                    ? RMCProductType.ProductionCost.GetStringValue()
                                    : (b.Product != null && b.Product.RMCProduct != null
                                            ? ((RMCProductType)b.Product.RMCProduct.Type).GetStringValue() : ""),
                        Qty = b.Qty,
                        QtyRecorded = b.QtyRecorded,
                        QtyRecordedUnit = b.QtyRecordedUnit,
                        IsProductionCost = b.IsProductionCost
                    }).ToList()
                }).ToList();
            }

            // Everything below reads job fields directly, so a missing job must stop here.
            if (job == null) {
                return result;
            }

            // Warnings are built as HTML list items; free text from the device or plant (cancel
            // reason, plant error) is HTML-encoded before insertion.
            var warningText = new StringBuilder();
            if (!string.IsNullOrEmpty(job.ParkingTicket)) {
                // ParkingTicket and WaitingTime hold text that Convert.ToBoolean must read as
                // "True" or "False" (case-insensitive); any other non-empty text throws
                // FormatException.
                if (Convert.ToBoolean(job.ParkingTicket))
                    warningText.AppendLine(@"<li>Mobile device has got parking ticket " + String.Format("{0:C}", Convert.ToDecimal(job.ParkingTicketValue)) + "</li>");
            }
            if (!string.IsNullOrEmpty(job.WaitingTime)) {
                if (Convert.ToBoolean(job.WaitingTime))
                    warningText.AppendLine(@"<li>Mobile device has indicated Waiting Time</li>");
            }
            if (job.CancelledMobileTime != null) {
                warningText.AppendLine("<li>Mobile device has cancelled ticket: " + job.CancelledMobileTime.ToString() + " " + HttpUtility.HtmlEncode(job.CancelledMobileReason) + "</li>");
            }
            if (job.HandheldCalcPrices == true) {
                warningText.AppendLine(@"<li>Mobile device has recalculated ticket price based on weights input</li>");
            }
            if (job.PlantCompleted.HasValue) {
                warningText.AppendLine(@"<li>Batch Plant Completed: " + job.PlantCompleted.ToString() + "</li>");
            }
            if (!string.IsNullOrEmpty(job.PlantError)) {
                warningText.AppendLine(@"<li>Batch Plant Error: " + HttpUtility.HtmlEncode(job.PlantError) + "</li>");
            }
            if (job.UnauthorisedWater != null && job.UnauthorisedWater > 0) {
                warningText.AppendLine("<li>Unauthorised Water. Quantity: " + job.UnauthorisedWater.Value.ToString() + "</li>");
            }
            // Warns only when a delivered amount was recorded and differs from the ordered Qty.
            if (job.ActuallyDelivered != null && job.ActuallyDelivered != job.Qty) {
                warningText.AppendLine("<li>Concrete Actually Delivered. Quantity: " + job.ActuallyDelivered.Value.ToString() + "</li>");
            }
            if (job.InQueryTypeId != null && job.InQueryTypeId != 0) {
                warningText.Append(string.Format("<li>Job is in query state so cannot be completed</li>"));
            }
            result.WarningText = warningText.ToString();

            // Plant fields stay null when no plant was selected or the id no longer resolves.
            if (job.SelectedBatchPlantId.HasValue) {
                var batchPlant = FenbeNia.Modules.RMC.BatchPlants.BatchPlantHelper.GetBatchPlant(job.SelectedBatchPlantId.Value, dc);

                if (batchPlant != null) {
                    result.BatchPlantCode = batchPlant.Code;
                    result.BatchPlantName = batchPlant.Name;
                    result.BatchPlantType = ((BatchPlantConnectType)batchPlant.ConnectType).ToString();
                }
            }

            // ToString on these nullable values yields an empty string when they are null.
            result.SentToPlant = job.SentToPlant.ToString();
            result.RecievedFromPlant = job.RecievedFromPlant.ToString();
            result.PlantCompleted = job.PlantCompleted.ToString();
            result.PlantLoadTime = job.PlantLoadTime;
            result.PlantError = job.PlantError;
            result.PlantQty = job.PlantQty.ToString();
            result.PlantSlump = job.PlantSlump;
            result.PlantBatchRef = job.PlantBatchRef;

            // Signature bytes are exposed as PNG data URIs so the page can show them directly in
            // an image tag.
            if (job.CustomerSignature != null) {
                var szCust = job.CustomerSignature.ToArray();

                result.CustomerSignature = "data:image/png;base64," + Convert.ToBase64String(szCust, 0, szCust.Length);
                result.CustomerSignatureSignedBy = job.CustomerSignedBy;
            }
            if (job.DeclarationSignature != null) {
                var szDeclaration = job.DeclarationSignature.ToArray();

                result.DeclarationSignature = "data:image/png;base64," + Convert.ToBase64String(szDeclaration, 0, szDeclaration.Length);
                result.DeclarationSignatureSignedBy = job.DeclarationSignedBy;
            }
            if (job.ExtraWaterSignature != null) {
                var szExtraWater = job.ExtraWaterSignature.ToArray();

                result.ExtraWaterSignature = "data:image/png;base64," + Convert.ToBase64String(szExtraWater, 0, szExtraWater.Length);
                result.ExtraWaterSignatureSignedBy = job.ExtraWaterSignedBy;
            }
            if (job.DriverSignature != null) {
                var szDriver = job.DriverSignature.ToArray();

                result.DriverSignature = "data:image/png;base64," + Convert.ToBase64String(szDriver, 0, szDriver.Length);
                // The driver signature is attributed to the driver resolved above rather than to a
                // separate signed-by field.
                result.DriverSignatureSignedBy = result.Driver;
            }

            return result;
        }

        /// <summary>
        /// Saves form edits and only then, if requested, completes the job, so completion works
        /// from the freshly submitted values. Complete stays false when no completion was asked for
        /// or the job is missing. PreCompleteChecks is not run here.
        /// </summary>
        public static RMCJobHelper.RMCJobComplete SaveData(OutstandingTicketsSaveParamaters paramaters,
                                                    string user,
                                                    Zalronia.DataBase.ZalroniaDataContext dc,
                                                    ZalroniaStoreDataContext dcImage) {
            var result = new RMCJobHelper.RMCJobComplete() { Complete = false };

            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == paramaters.Ticket.Id);

            if (job != null) {
                // Audit fields are stamped whenever the job exists, even if no ticket data is
                // applied.
                job.LastModifiedBy = user;
                job.LastModified = DateTime.Now;

                if (paramaters.Ticket != null) {
                    job.Vehicle = paramaters.Ticket.VehicleReg;
                    job.Driver = paramaters.Ticket.Driver;
                    job.CustOrderNo = paramaters.Ticket.CustOrderNo;
                    job.HaulierRef = paramaters.Ticket.HaulierRef;
                    job.Notes = paramaters.Ticket.Notes;
                    job.ShortNotes = paramaters.Ticket.ShortNotes;
                    job.MobileCollectionNotes = paramaters.Ticket.MobileCollectionNotes;
                    job.MobileDeliveryNotes = paramaters.Ticket.MobileDelliveryNotes;

                    // Each time is rebuilt from the form's date, hour and minute parts, with the
                    // job's current value passed along to the merge.
                    job.TimeOnDeliverSite = DateHelper.MergeDateHrMinToDateTime(paramaters.Ticket.TimeOnDeliveredDate,
                                                                               paramaters.Ticket.TimeOnDeliveredHr,
                                                                               paramaters.Ticket.TimeOnDeliveredMin,
                                                                               job.TimeOnDeliverSite);
                    job.TimeDelivered = DateHelper.MergeDateHrMinToDateTime(paramaters.Ticket.TimeDeliveredDate,
                                                                             paramaters.Ticket.TimeDeliveredHr,
                                                                             paramaters.Ticket.TimeDeliveredMin,
                                                                             job.TimeDelivered);
                    job.TimeComplete = DateHelper.MergeDateHrMinToDateTime(paramaters.Ticket.TimeCompleteDate,
                                                                           paramaters.Ticket.TimeCompleteHr,
                                                                           paramaters.Ticket.TimeCompleteMin,
                                                                           job.TimeComplete);

                    // Plant quantity, slump and batch reference can be typed in only while nothing
                    // has come back from the plant; once RecievedFromPlant is set, the plant's own
                    // figures are kept.
                    if (job.RecievedFromPlant == null) {
                        job.PlantQty = SettingsHelper.CastAsDecimal(paramaters.Ticket.PlantQty);
                        job.PlantSlump = paramaters.Ticket.PlantSlump;
                        job.PlantBatchRef = paramaters.Ticket.PlantBatchRef;
                    }
                }

                dc.SubmitChanges();

                // The edit is logged against the order's account and address after the save
                // succeeds.
                LoggedDataHelper.Log(LogAction.Edit, string.Format("RMC Job {0} Saved", job.TicketNo), job.RMCOrder.AccountId, job.RMCOrder.AddressId, job.Id.ToString(), LogType.OutstandingTickets, dc);

                if (paramaters.Complete) {
                    result = RMCJobHelper.Complete(job, user, dc, dcImage);
                }
            }

            return result;
        }

        /// <summary>
        /// Soft delete: the row stays in the database with Deleted set, which GetData filters out.
        /// Returns true even when no job matched the id.
        /// </summary>
        public static bool DeleteData(OutstandingTicketsSaveParamaters paramaters,
                                                    string user,
                                                    Zalronia.DataBase.ZalroniaDataContext dc) {
            var job = dc.RMCJobs.FirstOrDefault(a => a.Id == paramaters.Ticket.Id);

            if (job != null) {
                job.Deleted = true;

                job.LastModifiedBy = user;
                job.LastModified = System.DateTime.Now;

                dc.SubmitChanges();
            }

            return true;
        }

        /// <summary>
        /// Form model that is both sent to the page and posted back; SaveData reads only the
        /// vehicle, driver, references, notes, the split delivered/complete time parts and the
        /// plant figures, and ignores the rest.
        /// </summary>
        public class OutstandingTicketsJobData {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public string Status { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string AccountCode { get; set; }
            public string AccountName { get; set; }
            public string AddressCode { get; set; }
            public string AddressName { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address3 { get; set; }
            public string Address4 { get; set; }
            public string AddressPostcode { get; set; }
            public string OrderNo { get; set; }
            public long OrderId { get; set; }
            public string HasParsedThroughWeighbridge { get; set; }
            public string WeighbridgeLocation { get; set; }
            public string WeighbridgeTicketNo { get; set; }
            public string TareWeight { get; set; }
            public string GrossWeight { get; set; }
            public string NetWeight { get; set; }
            public string Quantity { get; set; }
            public string TimeJobSelected { get; set; }
            public string TimeOnRouteToCollect { get; set; }
            public string TimeOnCollectSite { get; set; }
            public string TimeOnRouteToDeliver { get; set; }
            public string TimeCompleteDate { get; set; }
            public string TimeCompleteHr { get; set; }
            public string TimeCompleteMin { get; set; }
            public string TimeComplete { get; set; }
            public string TimeOnDeliveredDate { get; set; }
            public string TimeOnDeliveredHr { get; set; }
            public string TimeOnDeliveredMin { get; set; }
            public string TimeDeliveredDate { get; set; }
            public string TimeDeliveredHr { get; set; }
            public string TimeDeliveredMin { get; set; }
            public string TimeOnDeliverSite { get; set; }
            public string TimeDelivered { get; set; }
            public string TimeOnCollectSiteFor { get; set; }
            public string TimeOnDeliverSiteFor { get; set; }
            public string AccessFrom { get; set; }
            public string AccessTo { get; set; }
            public string TimeStartPour { get; set; }
            public string TimeStopPour { get; set; }
            public string UnauthorisedWater { get; set; }
            public string UnCarriedQuantity { get; set; }
            public string Notes { get; set; }
            public string MobileCollectionNotes { get; set; }
            public string MobileDelliveryNotes { get; set; }
            public string ShortNotes { get; set; }
            public string CancellationNotes { get; set; }
            public string AssociatedTicketNos { get; set; }
            public string Driver { get; set; }
            public string VehicleReg { get; set; }
            public string PaymentType { get; set; }
            public string CustOrderNo { get; set; }
            public string HaulierRef { get; set; }
            public List<RMCJobItem> JobItems { get; set; }
            public string ImageCount { get; set; }
            public string WarningText { get; set; }
            public string BatchPlantCode { get; set; }
            public string BatchPlantName { get; set; }
            public string BatchPlantType { get; set; }
            public string SentToPlant { get; set; }
            public string RecievedFromPlant { get; set; }
            public string PlantCompleted { get; set; }
            public string PlantLoadTime { get; set; }
            public string PlantError { get; set; }
            public string PlantQty { get; set; }
            public string PlantSlump { get; set; }
            public string PlantBatchRef { get; set; }
            public string CustomerSignature { get; set; }
            public string CustomerSignatureSignedBy { get; set; }
            public string DeclarationSignature { get; set; }
            public string DeclarationSignatureSignedBy { get; set; }
            public string ExtraWaterSignature { get; set; }
            public string ExtraWaterSignatureSignedBy { get; set; }
            public string DriverSignature { get; set; }
            public string DriverSignatureSignedBy { get; set; }
            public ImagesVM Images { get; set; }
            /// <summary>
            /// Internal setters allow only this assembly to choose which date controls are visible.
            /// </summary>
            public string DisplayEditableDates { get; internal set; }
            public string DisplayNonEditableDates { get; internal set; }
        }

        /// <summary>
        /// Display row for one job item, with prices preformatted as text.
        /// </summary>
        public class RMCJobItem {
            public long Id { get; set; }
            public string UnitPrice { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public decimal? Qty { get; set; }
            public decimal? QtyWeighed { get; set; }
            public decimal? TareWeight { get; set; }
            public decimal? GrossWeight { get; set; }
            public decimal? NetWeight { get; set; }
            public string EnableDelete { get; set; }
            public string CustomerOrderNo { get; set; }
            public string CementContent { get; set; }
            public List<RMCJobItemItem> SubItems { get; set; }

            public RMCJobItem() {
                // Starts with an empty list so views can iterate SubItems without a null check.
                SubItems = new List<RMCJobItemItem>();
            }
        }

        /// <summary>
        /// Display row for a component line beneath a job item.
        /// </summary>
        public class RMCJobItemItem {
            public long Id { get; set; }
            public string Product { get; set; }
            public string Type { get; set; }
            public string Unit { get; set; }
            public decimal? Qty { get; set; }
            public decimal? QtyRecorded { get; set; }
            public decimal? QtyRecordedUnit { get; set; }
            public bool IsProductionCost { get; set; }
        }

        /// <summary>
        /// Posted back when saving: Complete asks SaveData to complete the job, and
        /// CompleteWithoutPayment is read only by PreCompleteChecks to skip the cash full-payment
        /// rule.
        /// </summary>
        public class OutstandingTicketsSaveParamaters {
            public OutstandingTicketsJobData Ticket { get; set; }
            public bool Complete { get; set; }
            public bool CompleteWithoutPayment { get; set; }
        }

        #endregion
    }
}
