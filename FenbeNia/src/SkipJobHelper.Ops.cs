/*
 * Serves the operations screen and related work on skip jobs: the details and delete panels, the
 * CSV of unfinished jobs, the tonnage surcharge, payment repricing and the multi-filter job
 * search. Each public method loads the jobs it needs from the data context. Product, site and
 * position fall back from the job to its order, and the result is either shaped for display or
 * written back. CalculateSurcharge and UpdateSkipJobPaymentPrice change the job and save at once
 * through SubmitChanges, while the other methods only read.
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
        // What the surcharge calculation worked out and stored on the job.
        public class PriceCalcsOut
        {
            /// <summary>
            /// The part of the units over the job's threshold, after the minimum and maximum, on
            /// which the rate is charged.
            /// </summary>
            public decimal SurchargeActualOver { get; set; }
            /// <summary>
            /// The cross hire excess over CHTonnageOverTNS. It is null when the job has no cross
            /// hire charge value.
            /// </summary>
            public decimal? TonnageActualOver { get; set; }
            /// <summary>
            /// The rate times SurchargeActualOver.
            /// </summary>
            public decimal? SurchargeNett { get; set; }
        }

        #region Operations screen

        // The job as the operations screen's details panel shows it.
        public static OperationsHelper.JobDetailsOut GetSkipJobDetails(long jobId, ZalroniaDataContext dc)
        {
            // The job is found by id alone, with no Deleted test. An unknown id gives null.
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                return null;
            }

            SkipOrder order = job.SkipOrder;
            Product product = job.Product ?? (order != null ? order.Product : null);
            // Product1 is shown as the waste type and, like the product, falls back to the
            // order's.
            Product wasteType = job.Product1 ?? (order != null ? order.Product1 : null);
            Vehicle vehicle = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle : null;

            // Money is formatted as currency in the current culture and left blank when unset.
            // With no schedule, the vehicle falls back to VehicleOverride. The driver reported by
            // the handheld wins over the planned driver.
            OperationsHelper.JobDetailsOut d = new OperationsHelper.JobDetailsOut
            {
                Id = job.Id,
                TicketNo = job.TicketNo,
                OrderId = job.OrderId,
                Type = OperationJobType.Skip,
                ActionType = GetJobTypeAsLongString(job.Type),
                Unit = GetShortCodeJobType(job.Type),
                DeliveryDate = GetJobDate(job),
                Time = job.Time,
                CreatedBy = job.CreatedBy,
                OrderedBy = job.OrderedBy,
                CustOrderNo = job.CustOrderNo,
                Notes = job.Notes,
                NotesPrivate = job.NotesPrivate,
                ShortNotes = job.ShortNotes,
                Directions = job.Directions,
                ContactName = job.SiteContact,
                ContactTel = job.SiteTel,
                Product = product != null ? product.Description : "",
                ProductCode = product != null ? product.Code : "",
                WasteType = wasteType != null ? wasteType.Code : "",
                TippOutletId = job.TippOutletId,
                TippOutletCode = job.Outlet != null ? job.Outlet.Code : "",
                Vehicle = vehicle != null ? vehicle.Registration : job.VehicleOverride,
                Driver = !string.IsNullOrEmpty(job.DriverHandheldActual) ? job.DriverHandheldActual : job.Driver,
                Haulier = job.Supplier != null ? job.Supplier.Name : "",
                ConsignmentNoteNumber = job.ConsignmentNoteCode,
                PaymentMethod = GetJobPaymentType(job.PaymentType),
                PaymentNett = job.PaymentNett.HasValue ? string.Format("{0:C}", job.PaymentNett) : "",
                PaymentVatt = job.PaymentVatt.HasValue ? string.Format("{0:C}", job.PaymentVatt) : "",
                PaymentTotal = job.PaymentTotal.HasValue ? string.Format("{0:C}", job.PaymentTotal) : "",
                SkipDeliveredNo = job.SkipDeliveredNo,
                SkipCollectedNo = job.SkipCollectedNo,
                TimeCreated = job.Created.HasValue ? job.Created.Value.ToString() : "",
                TimeComplete = job.TimeComplete,
                TimeOnSite = job.TimeOnSite
            };

            // Order, account and address details are filled only when the job has an order.
            // Otherwise those fields keep their defaults.
            if (order != null)
            {
                d.OrderNo = order.OrderNo ?? "";
                d.OrderDate = order.Date.HasValue ? order.Date.Value.ToShortDateString() : "";
                d.IsCash = order.CashSale;
                d.ContactEmail = order.ContactEmail;
                d.OutletCode = order.Outlet != null ? order.Outlet.Code : "";
                d.Area = order.AreaCode != null ? order.AreaCode.Description : "";
                d.Zone = order.Zone != null ? order.Zone.Code : "";
                d.Rep = order.SalesRep != null ? order.SalesRep.Name : "";
                d.EWCCode = order.EWCCode != null ? order.EWCCode.Code : "";
                d.DeliveryAddressId = order.AddressId;
                d.DeliveryAddressCode = order.DeliveryAddressNo;
                d.DeliveryAddressName = order.DeliveryAddressName;
                d.DeliveryAddress1 = order.DeliveryAddressLine1;
                d.DeliveryAddress2 = order.DeliveryAddressLine2;
                d.DeliveryAddress3 = order.DeliveryAddressLine3;
                d.DeliveryAddress4 = order.DeliveryAddressLine4;
                d.DeliveryAddressCounty = order.DeliveryAddressCounty;
                d.DeliveryAddressPostcode = order.DeliveryAddressPostcode;
                // The position falls back from job to order for each coordinate separately.
                d.DeliveryLatitude = job.Latitude ?? order.Latitude;
                d.DeliveryLongitude = job.Longitude ?? order.Longitude;
                d.SicCode = order.SicCode != null ? order.SicCode.Code : "";
                if (order.Account != null)
                {
                    d.AccountId = order.AccountId;
                    d.AccountCode = order.Account.AccountNo;
                    d.AccountName = order.Account.Name;
                    d.AccountAddressAreaRequired = order.Account.AddressAreaRequired;
                    if (order.Account.Address != null)
                    {
                        d.AccountAddress1 = order.Account.Address.Line1;
                        d.AccountAddress2 = order.Account.Address.Line2;
                        d.AccountAddress3 = order.Account.Address.Line3;
                        d.AccountAddress4 = order.Account.Address.Town;
                        d.AccountCounty = order.Account.Address.County;
                        d.AccountAddressPostcode = order.Account.Address.Postcode;
                    }
                }

                // The last job is written as date, short type code and ticket number joined by " -
                // ". The date is blank when that job has none.
                SkipJob last = GetLastJobForOrderLessThan(order.Id, job.Id, dc);
                if (last != null)
                {
                    DateTime? lastDate = GetJobDate(last);
                    d.LastJobDetails = string.Format("{0} - {1} - {2}", lastDate.HasValue ? lastDate.Value.ToShortDateString() : "", GetShortCodeJobType(last.Type), last.TicketNo);
                }
            }

            // Payment fields stay unset when the job has no live payments. Only successful
            // payments count: a success of 50 and a failure of 20 give PaymentSuccess "Yes" and
            // PaymentTaken 50 in currency, and a null value adds 0. The auth number is the first
            // successful reference.
            var payments = job.Payments.Where(a => a.Deleted == false).ToList();
            if (payments.Count > 0)
            {
                d.PaymentSuccess = payments.Any(a => a.Success) ? "Yes" : "No";
                d.PaymentTaken = string.Format("{0:C}", payments.Where(a => a.Success).Sum(a => a.Value ?? 0));
                d.PaymentCCAuthNo = payments.Where(a => a.Success).Select(a => a.Reference).FirstOrDefault();
            }

            // Each live charge linked to an order charge becomes one row. The job's override
            // quantity wins over the order charge's, then 0 is used. The description override wins
            // over the product's description.
            d.JobItems = job.SkipJobCharges.Where(a => a.Deleted == false && a.SkipOrderCharge != null).Select(a => new OperationsHelper.JobItemsDetailsOut
            {
                ProductCode = a.SkipOrderCharge.Product != null ? a.SkipOrderCharge.Product.Code : "",
                ProductDesc = !string.IsNullOrEmpty(a.SkipOrderCharge.ProductDescriptionOverride) ? a.SkipOrderCharge.ProductDescriptionOverride : (a.SkipOrderCharge.Product != null ? a.SkipOrderCharge.Product.Description : ""),
                Qty = a.OverrideQty ?? a.SkipOrderCharge.Qty ?? 0,
                Quantity = Convert.ToString(a.OverrideQty ?? a.SkipOrderCharge.Qty ?? 0),
                UnitCode = a.SkipOrderCharge.UnitOfSale != null ? a.SkipOrderCharge.UnitOfSale.Code : "",
                UnitDesc = a.SkipOrderCharge.UnitOfSale != null ? a.SkipOrderCharge.UnitOfSale.Description : ""
            }).ToList();
            d.ItemCount = d.JobItems.Count;

            return d;
        }

        // What the delete (cancel) dialog shows of the job.
        public static OperationsHelper.JobDeleteDetailsOut GetDeleteSkipJobDetails(long jobId, ZalroniaDataContext dc)
        {
            // The job is looked up by id alone, as in GetSkipJobDetails. An unknown id gives null.
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                return null;
            }
            SkipOrder order = job.SkipOrder;
            Product product = job.Product ?? (order != null ? order.Product : null);
            // The address joins the site name, first line and postcode with commas and skips empty
            // parts, so a missing first line gives "name, postcode".
            return new OperationsHelper.JobDeleteDetailsOut
            {
                Id = job.Id,
                TicketNo = job.TicketNo,
                JobType = OperationJobType.Skip,
                AccountCode = order != null && order.Account != null ? order.Account.AccountNo : "",
                AccountName = order != null && order.Account != null ? order.Account.Name : "",
                Address = order != null ? string.Join(", ", new[] { order.DeliveryAddressName, order.DeliveryAddressLine1, order.DeliveryAddressPostcode }.Where(a => !string.IsNullOrEmpty(a))) : "",
                Product = product != null ? product.Code : ""
            };
        }

        #endregion

        #region Exports

        // One row a live job due in the dates given (schedule date, else job date) that is still
        // to be done, after a header row.
        public static CsvBuilder AppendAllUncompletedSkipJobsToCSV(CsvBuilder csv, DateTime startDate, DateTime endDate, ZalroniaDataContext dc)
        {
            // This is midnight after endDate, so the whole of endDate is included whatever its
            // time. startDate is cut to its day in the same way.
            DateTime to = endDate.Date.AddDays(1);
            // Only Active, EnRoute, OnSite and TBC jobs are listed. The date test and the sort
            // both use the schedule date when there is one, else the job date.
            var jobs = dc.SkipJobs.Where(a => a.Deleted == false
                    && (a.Status == (int)JobStatusType.Active || a.Status == (int)JobStatusType.EnRoute || a.Status == (int)JobStatusType.OnSite || a.Status == (int)JobStatusType.TBC)
                    && (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) >= startDate.Date
                    && (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) < to)
                .OrderBy(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenBy(a => a.TicketNo)
                .ToList();

            // The title and header rows are written even when no job matches.
            csv.AppendRecord("Skip Jobs");
            csv.AppendRecord("Ticket No", "Date", "Type", "Status", "Account No", "Account Name", "Site", "Address", "Postcode", "Product", "Waste Type", "Vehicle", "Notes");
            foreach (SkipJob job in jobs)
            {
                DateTime? date = GetJobDate(job);
                SkipOrder order = job.SkipOrder;
                Product product = job.Product ?? (order != null ? order.Product : null);
                Product wasteType = job.Product1 ?? (order != null ? order.Product1 : null);
                // Product and waste type fall back to the order's, as on the details panel. The
                // values follow the header's column order.
                csv.AppendRecord(
                    job.TicketNo,
                    date.HasValue ? date.Value.ToShortDateString() : "",
                    GetShortCodeJobType(job.Type),
                    JobHelper.GetStatusTypeText(job.Status),
                    order != null && order.Account != null ? order.Account.AccountNo : "",
                    order != null && order.Account != null ? order.Account.Name : "",
                    order != null ? order.DeliveryAddressName : "",
                    order != null ? order.DeliveryAddressLine1 : "",
                    order != null ? order.DeliveryAddressPostcode : "",
                    product != null ? product.Code : "",
                    wasteType != null ? wasteType.Code : "",
                    job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "",
                    job.Notes);
            }
            return csv;
        }

        #endregion

        #region Prices

        // The tonnage surcharge of the job for the weight tipped (qty, where given, for the
        // thresholds): the part over SurchargeAmountOver at the rate given, at least
        // SurchargeMin, at most SurchargeMax (0 or unset: no cap). The cross hire excess is over
        // CHTonnageOverTNS, and unset without a cross hire charge value.
        public static void CalculateSurcharge(PriceCalcsOut result, long jobId, string surcharge, string weight, string qty, ZalroniaDataContext dc)
        {
            // An unknown id leaves both the job and the result untouched.
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);
            if (job == null)
            {
                return;
            }

            // An unparsable rate counts as 0, which gives a nett of 0. A non-empty qty is used
            // instead of weight even if it fails to parse; units are then null and both excesses
            // stay at their start values.
            decimal rate = ParseDecimal(surcharge) ?? 0;
            decimal? units = !string.IsNullOrEmpty(qty) ? ParseDecimal(qty) : ParseDecimal(weight);
            decimal over = job.SurchargeAmountOver ?? 0;
            decimal min = job.SurchargeMin ?? 0;
            decimal max = job.SurchargeMax ?? 0;
            decimal chOver = job.CHTonnageOverTNS ?? 0;

            // chActualOver starts at 0 rather than null, so a job with a cross hire charge value
            // but no units stores 0.
            decimal actualOver = 0;
            decimal? chActualOver = 0;
            // When units are below a positive SurchargeMin, both excesses are set to the minimum,
            // so units 1 with min 3 give 3. Otherwise each excess is the part over its own
            // threshold. For example, weight 8.5 over a threshold of 6 gives 2.5, and at a rate of
            // 12.50 a nett of 31.25.
            if (min > 0 && units.HasValue && min > units.Value)
            {
                actualOver = min;
                chActualOver = min;
            }
            else if (units.HasValue)
            {
                if (units.Value > over)
                {
                    actualOver = units.Value - over;
                }
                if (units.Value > chOver)
                {
                    chActualOver = units.Value - chOver;
                }
            }

            // A positive SurchargeMax caps both excesses, so with max 2 the 2.5 above becomes 2.
            if (max > 0 && actualOver > max)
            {
                actualOver = max;
            }
            if (max > 0 && chActualOver > max)
            {
                chActualOver = max;
            }
            // Without a cross hire charge value, the cross hire excess is cleared whatever was
            // worked out.
            if (job.CHTonnageChargeValue == null)
            {
                chActualOver = null;
            }

            job.SurchargeActualOver = actualOver;
            job.CHTonnageActualOver = chActualOver;
            job.SurchargeNett = rate * actualOver;
            // The job is saved before the result is filled. result may be null when only the
            // stored values are wanted.
            dc.SubmitChanges();

            if (result != null)
            {
                result.SurchargeActualOver = actualOver;
                result.TonnageActualOver = chActualOver;
                result.SurchargeNett = job.SurchargeNett;
            }
        }

        private static decimal? ParseDecimal(string value)
        {
            decimal d;
            // Parses in the current culture. Null, empty or malformed text gives null.
            return decimal.TryParse(value, out d) ? d : (decimal?)null;
        }

        // After a permit's price changes: the job's payment is its price plus its live charges,
        // with VAT at the rate the job was priced at.
        public static void UpdateSkipJobPaymentPrice(SkipJob job, int permitId, string user, ZalroniaDataContext dc)
        {
            if (job == null)
            {
                return;
            }

            decimal? oldTotal = job.PaymentTotal;
            // The VAT rate is read back from the job's current figures, so nett 100 with VAT 20
            // gives 0.2. With no nett, or a nett of 0, the rate is 0 and the new price carries no
            // VAT.
            decimal vatRate = job.PaymentNett.HasValue && job.PaymentNett.Value != 0 ? (job.PaymentVatt ?? 0) / job.PaymentNett.Value : 0;
            // Each live, order-linked charge adds its quantity times its price per unit. The job's
            // overrides win over the order charge's values, and missing values count as 0.
            decimal charges = job.SkipJobCharges.Where(a => a.Deleted == false && a.SkipOrderCharge != null)
                .Sum(a => (a.OverrideQty ?? a.SkipOrderCharge.Qty ?? 0) * (a.PPU ?? a.SkipOrderCharge.PPU ?? 0));
            // With a rate of 0.2, a price of 120 plus charges of 30 gives nett 150, VAT 30.00 and
            // total 180.
            decimal nett = (GetJobPrice(job.Type, job) ?? 0) + charges;

            job.PaymentNett = nett;
            // Math.Round to two places rounds a half to the even cent by default.
            job.PaymentVatt = Math.Round(nett * vatRate, 2);
            job.PaymentTotal = job.PaymentNett + job.PaymentVatt;
            job.LastModified = DateTime.Now;
            job.LastModifiedBy = user;
            dc.SubmitChanges();

            // The log records the old and new totals and the permit id against the order's account
            // and address. permitId is used only here.
            LoggedDataHelper.Log(LogAction.Updated, string.Format("Skip ticket no {0} payment total changed from {1:0.00} to {2:0.00} by permit {3}", job.TicketNo, oldTotal, job.PaymentTotal, permitId),
                job.SkipOrder != null ? job.SkipOrder.AccountId : null, job.SkipOrder != null ? job.SkipOrder.AddressId : null, job.Id.ToString(), LogType.SkipJobEdit, user, dc);
        }

        #endregion

        // The skip jobs still to be put on a vehicle, for the operations screen's ticket list,
        // found by every filter given (an empty or null list, or an empty string, filters
        // nothing): the job date range, the job statuses (productStatus), the order statuses, the
        // order's zone and area, the product, product type and tip outlet, the job types, the
        // ticket number, postcode, free text (ticket, order or customer order number), address and
        // account. With includeAssigned, jobs already on a vehicle are listed too; with
        // includeComplete, completed jobs. Jobs of a type in blockedOrderTypeActive are left out
        // unless their status is in excludeBlockingJobsByStatus. companyId keeps the jobs of that
        // company: by the tip outlet's company with retrieveCompanyViaOutlet, else by the
        // account's. vehicleIds, when given, keeps the jobs on those vehicles. With
        // excludeDeletedOrders, jobs of deleted orders are left out. Sorted by orderItems, else by
        // date and ticket number.
        public static List<OperationsHelper.JobItem> GetJobsMultiSearch(string fromDate, string toDate, List<int> productStatus, List<int> statusIds, List<int> zoneIds, List<int> areaIds,
            List<int> productIds, List<int> productTypeIds, List<int> outletIds, List<int> vehicleIds, List<int> orderTypeIds, List<OperationsHelper.OrderByItem> orderItems, string ticketNo,
            string postcode, string searchText, string address, string account, bool includeAssigned, List<int> blockedOrderTypeActive, int? companyId, bool retrieveCompanyViaOutlet,
            bool includeComplete, bool excludeDeletedOrders, ZalroniaDataContext dc, List<int> excludeBlockingJobsByStatus)
        {
            // Jobs without an order are never listed. Every filter below narrows this query, which
            // is sent only at the projection's ToList.
            IQueryable<SkipJob> jobs = dc.SkipJobs.Where(a => a.Deleted == false && a.SkipOrder != null);

            DateTime? from = fromDate.ToNullDateTime();
            DateTime? to = toDate.ToNullDateTime();
            // The date range uses the job's own Date, not its vehicle schedule date. The whole of
            // toDate is included by testing below midnight of the following day.
            if (from.HasValue)
            {
                DateTime day = from.Value.Date;
                jobs = jobs.Where(a => a.Date >= day);
            }
            if (to.HasValue)
            {
                DateTime dayAfter = to.Value.Date.AddDays(1);
                jobs = jobs.Where(a => a.Date < dayAfter);
            }
            // By default, jobs already on a vehicle schedule are left out.
            if (!includeAssigned)
            {
                jobs = jobs.Where(a => a.VehicleScheduleId == null);
            }
            if (!includeComplete)
            {
                // Both Complete and MobileComplete count as complete.
                jobs = jobs.Where(a => a.Status != (int)JobStatusType.Complete && a.Status != (int)JobStatusType.MobileComplete);
            }
            if (excludeDeletedOrders)
            {
                jobs = jobs.Where(a => a.SkipOrder.Deleted == false);
            }
            if (productStatus != null && productStatus.Count > 0)
            {
                jobs = jobs.Where(a => productStatus.Contains(a.Status));
            }
            if (statusIds != null && statusIds.Count > 0)
            {
                jobs = jobs.Where(a => a.SkipOrder.Status.HasValue && statusIds.Contains(a.SkipOrder.Status.Value));
            }
            if (zoneIds != null && zoneIds.Count > 0)
            {
                jobs = jobs.Where(a => a.SkipOrder.ZoneId.HasValue && zoneIds.Contains(a.SkipOrder.ZoneId.Value));
            }
            if (areaIds != null && areaIds.Count > 0)
            {
                jobs = jobs.Where(a => a.SkipOrder.AreaId.HasValue && areaIds.Contains(a.SkipOrder.AreaId.Value));
            }
            if (productIds != null && productIds.Count > 0)
            {
                jobs = jobs.Where(a => a.ProductId.HasValue && productIds.Contains(a.ProductId.Value));
            }
            if (productTypeIds != null && productTypeIds.Count > 0)
            {
                jobs = jobs.Where(a => a.ProductId.HasValue && a.Product.ProductTypeId.HasValue && productTypeIds.Contains(a.Product.ProductTypeId.Value));
            }
            if (outletIds != null && outletIds.Count > 0)
            {
                jobs = jobs.Where(a => a.TippOutletId.HasValue && outletIds.Contains(a.TippOutletId.Value));
            }
            if (vehicleIds != null && vehicleIds.Count > 0)
            {
                jobs = jobs.Where(a => a.VehicleSchedule != null && a.VehicleSchedule.VehicleId.HasValue && vehicleIds.Contains(a.VehicleSchedule.VehicleId.Value));
            }
            if (orderTypeIds != null && orderTypeIds.Count > 0)
            {
                jobs = jobs.Where(a => orderTypeIds.Contains(a.Type));
            }
            // A job of a blocked type is dropped unless its status is allowed. With blocked type 2
            // and allowed status 5, a type 2 job at status 5 stays, one at status 1 goes, and a
            // type 3 job stays. A null allowed list drops every blocked job.
            if (blockedOrderTypeActive != null && blockedOrderTypeActive.Count > 0)
            {
                List<int> allowedStatuses = excludeBlockingJobsByStatus ?? new List<int>();
                jobs = jobs.Where(a => !blockedOrderTypeActive.Contains(a.Type) || allowedStatuses.Contains(a.Status));
            }
            if (!string.IsNullOrEmpty(ticketNo))
            {
                // Text filters match anywhere in the field. searchText is tried on the ticket
                // number, the order number and both customer order numbers.
                jobs = jobs.Where(a => a.TicketNo.Contains(ticketNo));
            }
            if (!string.IsNullOrEmpty(postcode))
            {
                jobs = jobs.Where(a => a.SkipOrder.DeliveryAddressPostcode.Contains(postcode));
            }
            if (!string.IsNullOrEmpty(searchText))
            {
                jobs = jobs.Where(a => a.TicketNo.Contains(searchText) || a.SkipOrder.OrderNo.Contains(searchText) || a.CustOrderNo.Contains(searchText) || a.SkipOrder.CustOrderNo.Contains(searchText));
            }
            if (!string.IsNullOrEmpty(address))
            {
                jobs = jobs.Where(a => a.SkipOrder.DeliveryAddressName.Contains(address) || a.SkipOrder.DeliveryAddressLine1.Contains(address) || a.SkipOrder.DeliveryAddressPostcode.Contains(address) || a.SkipOrder.DeliveryAddressNo.Contains(address));
            }
            if (!string.IsNullOrEmpty(account))
            {
                jobs = jobs.Where(a => a.SkipOrder.Account != null && (a.SkipOrder.Account.AccountNo.Contains(account) || a.SkipOrder.Account.Name.Contains(account)));
            }
            // Jobs are kept when their outlet or account matches the given company. Jobs with no
            // outlet or account, or one that has no company, are kept as well.
            if (companyId.HasValue)
            {
                jobs = retrieveCompanyViaOutlet
                    ? jobs.Where(a => a.Outlet == null || a.Outlet.CompanyId == null || a.Outlet.CompanyId == companyId)
                    : jobs.Where(a => a.SkipOrder.Account == null || a.SkipOrder.Account.CompanyId == null || a.SkipOrder.Account.CompanyId == companyId);
            }

            // The customer order number is the job's when set, else the order's. The background
            // colour comes from the job's status, mobile received flag and mobile status.
            List<OperationsHelper.JobItem> items = jobs.Select(a => new OperationsHelper.JobItem
            {
                Id = a.Id,
                OrderId = a.OrderId,
                JobType = OperationJobType.Skip,
                OrderNo = a.SkipOrder.OrderNo,
                CustomerOrderNo = !string.IsNullOrEmpty(a.CustOrderNo) ? a.CustOrderNo : a.SkipOrder.CustOrderNo,
                AccountId = a.SkipOrder.AccountId,
                AddressId = a.SkipOrder.AddressId,
                AccountCode = a.SkipOrder.Account != null ? a.SkipOrder.Account.AccountNo : "",
                AccountName = a.SkipOrder.Account != null ? a.SkipOrder.Account.Name : "",
                DeliveryAddressName = a.SkipOrder.DeliveryAddressName,
                DeliveryAddressLine1 = a.SkipOrder.DeliveryAddressLine1,
                DeliveryAddressLine2 = a.SkipOrder.DeliveryAddressLine2,
                DeliveryAddressLine3 = a.SkipOrder.DeliveryAddressLine3,
                DeliveryAddressLine4 = a.SkipOrder.DeliveryAddressLine4,
                DeliveryAddressPostcode = a.SkipOrder.DeliveryAddressPostcode,
                Zone = a.SkipOrder.Zone != null ? a.SkipOrder.Zone.Code : "",
                Product = a.Product != null ? a.Product.Code : "",
                ProductDescription = a.Product != null ? a.Product.Description : "",
                OutletId = a.TippOutletId,
                Outlet = a.Outlet != null ? a.Outlet.Code : "",
                TicketNo = a.TicketNo,
                TypeIn = a.Type,
                DateIn = a.Date,
                TimeType = a.TimeType ?? 0,
                TimeRawField = a.Time,
                TimeCollated = a.TimeCollated,
                ShortNotes = a.ShortNotes,
                Notes = a.Notes,
                StatusColorIn = a.Status,
                BackgroundColor = JobHelper.SetJobStatusColour(a.Status, a.MobileReceived, a.StatusMobile, false)
            }).ToList();

            // The sort items are applied from last to first through
            // OperationsHelper.SortMaterialRMCData, so the first item's sort is applied last.
            if (orderItems != null && orderItems.Count > 0)
            {
                foreach (OperationsHelper.OrderByItem orderItem in orderItems.AsEnumerable().Reverse())
                {
                    items = OperationsHelper.SortMaterialRMCData(items, orderItem.Way, orderItem.By);
                }
                return items;
            }

            // With no sort items, the list is ordered by job date, then by ticket number.
            return items.OrderBy(a => a.DateIn).ThenBy(a => a.TicketNo).ToList();
        }
    }
}
