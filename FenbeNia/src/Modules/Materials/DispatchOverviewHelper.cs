/*
 * Builds the dispatch overview of open material jobs from string filters. GetDispatchOverviewQuery
 * resolves codes to ids, adds one Where clause per given filter and returns an ordered, unexecuted
 * query. GetDispatchOverview and GetDispatchOverviewDetailed both start from that query: the first
 * merges jobs into rows, flags overdue rows and can merge them again by address and product, while
 * the second returns one detail record per job with its items. GetHours repeats the same filter
 * steps on its own parameter type and counts jobs and quantity for each estimated hour. Each
 * method reads through the data context passed in and keeps no state between calls.
 */
namespace FenbeNia.Modules.Materials
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using FenbeNia.Lookups;
    using Zalronia.Core;
    using Zalronia.DataBase;

    /// <summary>
    /// Holds only static methods; the nested classes are the parameter and result shapes those
    /// methods use.
    /// </summary>
    public class DispatchOverviewHelper
    {
        #region Classes

        /// <summary>
        /// Filter input for GetDispatchOverviewQuery. Codes and numbers arrive as strings and are
        /// resolved to ids there, and an empty string leaves that filter off.
        /// </summary>
        public class GetDispatchOverview_Params
        {
            /// <summary>
            /// Matched against the first two characters of a job's TimeEstZoneRate; a single digit
            /// is zero-padded first, so "7" matches estimates starting "07".
            /// </summary>
            public string Hour { get; set; }
            public string Date { get; set; }
            public string DateTo { get; set; }
            public string Location { get; set; }
            public string Outlets { get; set; }
            public string Product { get; set; }
            public string Account { get; set; }
            public string Address { get; set; }
            /// <summary>
            /// Read with bool.TryParse: empty keeps the default true, while any text other than a
            /// true or false value yields false and selects unscheduled jobs only.
            /// </summary>
            public string Scheduled { get; set; }
            public string OrderNo { get; set; }
            public string PenGrade { get; set; }
            public int? UserCompanyId { get; set; }
            public bool RetrieveCompanyViaOutletForMaterial { get; set; }
            /// <summary>
            /// Date and DateTo are converted on every read, with DateTime.Now passed to
            /// ToDefaultedDateTime as the fallback.
            /// </summary>
            public DateTime FromDate
            {
                get { return Date.ToDefaultedDateTime(DateTime.Now); }
            }
            public DateTime ToDate
            {
                get { return DateTo.ToDefaultedDateTime(DateTime.Now); }
            }

            /// <summary>
            /// Only the exact lowercase string "true" makes GetDispatchOverview merge rows by
            /// address and product.
            /// </summary>
            public string group { get; set; }
            /// <summary>
            /// When set and userOutlets is not null, only jobs whose OutletId is in userOutlets are
            /// kept, so jobs with no outlet drop out.
            /// </summary>
            public bool hasUserOutlets { get; set; }
            public List<int> userOutlets { get; set; }
        }

        /// <summary>
        /// Filter input for GetHours. It has the same string filters as GetDispatchOverview_Params
        /// without the hour, grouping and user-outlet fields, and adds the first and last hour to
        /// report.
        /// </summary>
        public class GetDispatchOverviewHours_Params
        {
            public string Date { get; set; }
            public string DateTo { get; set; }
            public string Location { get; set; }
            public string Outlets { get; set; }
            public string Product { get; set; }
            public string Account { get; set; }
            public string Address { get; set; }
            public string Scheduled { get; set; }
            public string OrderNo { get; set; }
            public string PenGrade { get; set; }
            public int? UserCompanyId { get; set; }
            public bool RetrieveCompanyViaOutletForMaterial { get; set; }
            /// <summary>
            /// Converted with Convert.ToInt32 in GetHours: empty keeps the defaults 6 and 18, and
            /// non-numeric text throws a FormatException.
            /// </summary>
            public string DispatchOverviewStartHour { get; set; }
            public string DispatchOverviewEndHour { get; set; }
            public DateTime FromDate
            {
                get { return Date.ToDefaultedDateTime(DateTime.Now); }
            }
            public DateTime ToDate
            {
                get { return DateTo.ToDefaultedDateTime(DateTime.Now); }
            }
        }

        /// <summary>
        /// Result of GetDispatchOverview; the constructor gives Jobs an empty list, so it can be
        /// enumerated before it is filled.
        /// </summary>
        public class DispatchOverviewDataOut
        {
            #region Properties

            public string Loads { get; set; }
            public string Tonnes { get; set; }
            public string Time { get; set; }
            public string ScheduledLoads { get; set; }
            public string ScheduledTonnes { get; set; }
            public string ScheduledTime { get; set; }
            public string UnScheduledLoads { get; set; }
            public string UnScheduledTonnes { get; set; }
            public string UnScheduledTime { get; set; }
            public List<DispatchOverviewJobItem> Jobs { get; set; }

            #endregion Properties

            #region Construction

            public DispatchOverviewDataOut()
            {
                Jobs = new List<DispatchOverviewJobItem>();
            }

            #endregion Construction
        }

        /// <summary>
        /// One row of the overview, built either from a group of jobs or from an address group. The
        /// fields ending in Show or Visible, and MultipleProducts, hold CSS display values such as
        /// "none" and "block".
        /// </summary>
        public class DispatchOverviewJobItem
        {
            #region Properties

            /// <summary>
            /// Raw estimate text copied from TimeEstZoneRate; TimeEstimateHour holds its first two
            /// characters, or is empty when there is no estimate.
            /// </summary>
            public string TimeEstimate { get; set; }
            public string TimeEstimateHour { get; set; }
            public string TimeJob { get; set; }
            public string Vehicle { get; set; }
            public decimal? Qty { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public string Pen { get; set; }
            public string Address { get; set; }
            public string AccNo { get; set; }
            public string Outlet { get; set; }
            public string TicketNos { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string Zone { get; set; }
            public string ZoneDescription { get; set; }
            public string Postcode { get; set; }
            public string UnitOfSale { get; set; }
            public string UnitOfSaleDesc { get; set; }
            public string VehicleLoadPosition { get; set; }
            public int ProductId { get; set; }
            public string ColumnsShow { get; set; }
            public string UnitOfSaleCodeShow { get; set; }
            public string UnitOfSaleDescShow { get; set; }
            public string OrderNo { get; set; }
            public string Notes { get; set; }
            public string ShortNotes { get; set; }
            /// <summary>
            /// Number of jobs merged into this row; address-grouped rows leave it at 0.
            /// </summary>
            public int Loads { get; set; }
            public bool CashSale { get; set; }
            /// <summary>
            /// A row counts as scheduled exactly when a vehicle registration is set;
            /// address-grouped rows never set Vehicle, so they always read as unscheduled.
            /// </summary>
            public bool Scheduled 
            { 
                get
                {
                    return !String.IsNullOrEmpty(Vehicle);
                }
            }
            public int? Miles { get; set; }
            public bool Overdue { get; set; }
            public bool HaulageRequired { get; set; }
            public string CompletionOnHold { get; set; }
            public string OnHold { get; set; }
            public bool ToBeLabTested { get; set; }
            public string ToBeLabTestedIcon 
            { 
                get 
                {
                    return ToBeLabTested ? "/images/ticks/enabledTrue.png" : "/images/misc/onHold.png";
                }
            }
            public string ToBeLabTestedYesNo
            {
                get
                {
                    return ToBeLabTested ? "Yes" : "No" ;
                }
            }
            public string ShowToBeLabTested { get; set; }
            /// <summary>
            /// Returns "none" to hide the multiple-products marker unless MultipleProductsDesc has
            /// text, and "inline-block" otherwise.
            /// </summary>
            public string MultipleProducts 
            {
                get
                {
                    if (String.IsNullOrEmpty(MultipleProductsDesc))
                        return "none";
                    else
                        return "inline-block";
                }
            }
            public string MultipleProductsDesc { get; set; }
            public long? Id { get; set; }
            public long JobId { get; set; }
            public int? OutletId { get; set; }
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            /// <summary>
            /// Taken from the first job in the group, so the other jobs' overrides are not shown.
            /// </summary>
            public string EstTimeOverride { get; set; }
            public string CompletionOnHoldVisible { get; set; }
            public DateTime? Date { get; set; }
            /// <summary>
            /// Two-digit day, two-digit month and four-digit year separated by slashes, or an empty
            /// string when Date is null.
            /// </summary>
            public string DateStr 
            { 
                get
                {
                    if (Date != null)
                        return string.Format("{0:dd/MM/yyyy}", Date);
                    else
                        return "";
                }
            }
            #endregion Properties
        }

        /// <summary>
        /// Load count and summed quantity for one estimated hour, with Hour as a two-character
        /// string.
        /// </summary>
        public class DispatchOverviewHourObject
        {
            #region Properties

            public string Hour { get; set; }
            public int Loads { get; set; }
            public decimal Tonnes { get; set; }

            #endregion Properties
        }

        /// <summary>
        /// Result of GetHours; Hours starts empty and gets one entry per hour in ascending order.
        /// </summary>
        public class DispatchOverviewHourOut
        {
            #region Construction

            public DispatchOverviewHourOut()
            {
                Hours = new List<DispatchOverviewHourObject>();
            }

            #endregion Construction

            #region Properties

            public List<DispatchOverviewHourObject> Hours { get; set; }

            #endregion Properties
        }

        #endregion Classes


        /// <summary>
        /// Returns grouped overview rows for the filters, with Overdue set on each row and an
        /// optional second merge by address.
        /// </summary>
        public static DispatchOverviewDataOut GetDispatchOverview(GetDispatchOverview_Params param, ZalroniaDataContext dc)
        {
            DispatchOverviewDataOut dto = new DispatchOverviewDataOut();

            // Uses the same filters and the date-then-estimate ordering as
            // GetDispatchOverviewDetailed.
            var query = GetDispatchOverviewQuery(param, dc);

            // When true, rows show the unit-of-sale description instead of its code; CastAsBool is
            // given false as the fallback.
            var showMaterialJobDescription = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialuseunitdescinsteadofcode", dc), false);

            // Loads the jobs into memory, then groups them. OrderId in the key is the job's own Id
            // when SplitJobsInGrouping is set and the order id otherwise, so matching jobs of one
            // order merge into one row unless splitting is on. Product fields come from the first
            // non-deleted item with a product, with the description cut to 30 characters. Loads
            // counts the jobs and Qty sums them: three jobs of 8 give Loads 3 and Qty 24.
            // HaulageRequired is false only for 'O'; a null value becomes ' ' in the key and so
            // maps to true.
            dto.Jobs = query.ToList().GroupBy(a => new
            {
                a.MaterialOrderId,
                a.TimeEstZoneRate,
                a.CustOrderNo,
                OrderId = (a.MaterialOrder.SplitJobsInGrouping == true) ? (long?)(a.Id) : (long?)(a.MaterialOrderId),
                Product = a.MaterialJobItems.Where(t => t.Deleted == false && t.Product != null).Select(t => t.Product.Code).FirstOrDefault(),
                ProductId = a.MaterialJobItems.Where(t => t.Deleted == false && t.Product != null).Select(t => t.Product.Id).FirstOrDefault(),
                ProductDescription = a.MaterialJobItems.Where(p => p.Deleted == false && p.Product != null).Select(p => p.Product.Description.Length > 30 ? p.Product.Description.Substring(0, 30) : p.Product.Description).FirstOrDefault(),
                Pen = a.MaterialJobItems.Where(t => t.Deleted == false).Select(t => t.PenId).FirstOrDefault(),
                VehicleLoadPosition = a.MaterialJobItems.Where(t => t.Deleted == false).Select(t => (t.VehicleLoadPosition != null) ? t.VehicleLoadPosition.Code : "").FirstOrDefault(),
                OutletId = a.OutletId,
                Outlet = (a.Outlet != null) ? a.Outlet.Code : "",
                Zone = (a.MaterialOrder.Zone != null) ? a.MaterialOrder.Zone.Code : "",
                ZoneDescription = (a.MaterialOrder.Zone != null) ? a.MaterialOrder.Zone.Description : "",
                Unit = a.MaterialJobItems.Where(t => t.Deleted == false && t.UnitOfSale != null).Select(t => t.UnitOfSale.Description).FirstOrDefault(),
                UnitDescription = a.MaterialJobItems.Where(t => t.Deleted == false && t.UnitOfSale != null).Select(t => t.UnitOfSale.Code).FirstOrDefault(),
                AccountId = a.MaterialOrder.AccountId,
                AccountNo = (a.MaterialOrder.Account != null) ? a.MaterialOrder.Account.AccountNo : "",
                AddressId = a.MaterialOrder.AddressId,
                DeliveryAddress = a.MaterialOrder.DeliveryAddressName,
                DeliveryAddressLine1 = a.MaterialOrder.DeliveryAddressLine1,
                DeliveryAddressLine2 = a.MaterialOrder.DeliveryAddressLine2,
                DeliveryAddressPostcode = a.MaterialOrder.DeliveryAddressPostcode,
                CashSale = a.MaterialOrder.CashSale,
                Vehicle = (a.VehicleSchedule != null && a.VehicleSchedule.Vehicle != null) ? a.VehicleSchedule.Vehicle.Registration : "",
                HaulageRequired = a.MaterialOrder.HaulageRequired.HasValue ? a.MaterialOrder.HaulageRequired.Value : ' ',
                Miles = a.Miles,
                TimeJob = a.Time,
                CompletionOnHold = a.CompletionOnHold,
                ToBeLabTested = a.ToBeLabTested,
                Notes = a.Notes,
                ShortNotes = a.ShortNotes,
                Date = (a.Date != null) ? (DateTime?)a.Date.Value.Date : null
            }).OrderBy(g => g.Key.Date).ThenBy(g => g.Key.TimeEstZoneRate).Select(g => new DispatchOverviewJobItem
            {
                Id = g.Key.MaterialOrderId, //////****NOTE*****Due to the need to now group by individual material job line items, 
                //the id for the row is now that of the order, other wise the dispatch window would show multiple truck icons next to each row
                JobId = g.Select(a => a.Id).FirstOrDefault(),
                Product = g.Key.Product,
                ProductId = g.Key.ProductId,
                ProductDescription = g.Key.ProductDescription,
                VehicleLoadPosition = g.Key.VehicleLoadPosition,
                TicketNos = MaterialJobHelper.GetMultipleTicketNo(g.ToList()),
                MultipleProductsDesc = MaterialJobHelper.GetMaterialMultipleProductCode(g.SelectMany(a => a.MaterialJobItems.Where(t => t.Deleted == false)).ToList()),
                OutletId = g.Key.OutletId,
                Outlet = g.Key.Outlet,
                Zone = g.Key.Zone,
                ZoneDescription = g.Key.ZoneDescription,
                UnitOfSale = g.Key.Unit,
                UnitOfSaleDesc = g.Key.UnitDescription,
                UnitOfSaleCodeShow = showMaterialJobDescription ? "none" : "block",
                UnitOfSaleDescShow = showMaterialJobDescription ? "block" : "none",
                Qty = g.Sum(s => s.Qty),
                Loads = g.Count(),
                AccountId = g.Key.AccountId,
                AccNo = g.Key.AccountNo,
                AddressId = g.Key.AddressId,
                Address = g.Key.DeliveryAddress,
                AddressLine1 = g.Key.DeliveryAddressLine1,
                AddressLine2 = g.Key.DeliveryAddressLine2,
                Postcode = g.Key.DeliveryAddressPostcode,
                OrderNo = g.Key.CustOrderNo,
                Pen = PenHelper.GetPenCodeFromId(g.Key.Pen, dc),
                CashSale = g.Key.CashSale,
                Vehicle = g.Key.Vehicle,
                TimeEstimate = g.Key.TimeEstZoneRate,
                TimeEstimateHour = (!String.IsNullOrEmpty(g.Key.TimeEstZoneRate)) ? g.Key.TimeEstZoneRate.Substring(0, 2) : "",
                TimeJob = g.Key.TimeJob,
                Miles = g.Key.Miles,
                HaulageRequired = (g.Key.HaulageRequired == 'O') ? false : true,
                CompletionOnHold = (g.Key.CompletionOnHold == true) ? "/images/ticks/enabledTrue.png" : "/images/misc/onHold.png",
                OnHold = (g.Key.CompletionOnHold == true) ? "On Hold" : "Active",
                ToBeLabTested = g.Key.ToBeLabTested,
                Notes = g.Key.Notes,
                ShortNotes = g.Key.ShortNotes,
                ColumnsShow = "normal",
                EstTimeOverride = g.Select(x => x.EstTimeOverride).FirstOrDefault(),
                CompletionOnHoldVisible = (g.Key.CompletionOnHold == true) ? "none" : "block",
                Date = g.Key.Date
            }).ToList();

            // today and jobDate are declared outside the loop but set again for each row.
            DateTime today;
            DateTime jobDate;
            // Marks rows overdue by date and, on the current day, by estimated time. A row dated
            // yesterday is overdue, a row dated today with TimeEstimate "09:00" is overdue once
            // the time of day passes 09:00, and a row for tomorrow is not.
            foreach (var dispatchOverviewJobItem in dto.Jobs) 
            {
                bool isOverdue = false;

                // Read inside the loop, so each row is compared with the current date at the
                // moment it is checked.
                today = DateTime.Now.Date;
                // A row without a date is never overdue.
                if (dispatchOverviewJobItem.Date == null)
                {
                    dispatchOverviewJobItem.Overdue = false;
                    continue;
                }
                jobDate = (DateTime)dispatchOverviewJobItem.Date;

                // If job date is earlier than today, it is overdue
                if (today > jobDate)
                {
                    isOverdue = true;
                }
                // Otherwise it must be today
                else if ((DateTime.Now.Date == ((DateTime)dispatchOverviewJobItem.Date).Date))
                {
                    // Find out if TimeEstimate is earlier now - in which case it is overdue
                    if (!String.IsNullOrEmpty(dispatchOverviewJobItem.TimeEstimate) && TimeSpan.Parse(dispatchOverviewJobItem.TimeEstimate) < DateTime.Now.TimeOfDay)
                    {
                        // TimeEstimate is read by TimeSpan.Parse, so it has to be a time-of-day
                        // string such as "14:30"; an empty estimate leaves a same-day row not
                        // overdue.
                        isOverdue = true;
                    }
                }

                dispatchOverviewJobItem.Overdue = isOverdue;
            }

            // now group by address
            if (param.group == "true")
            {
                // Merges the rows again by address, account, date, product and unit of sale, and
                // sums Qty. Only the listed fields are copied, so vehicle, times, notes, loads and
                // flags take their defaults and Overdue becomes false. Whether the unit code or
                // the description is shown now depends on whether a description exists, not on the
                // setting read above. ColumnsShow becomes "none" instead of "normal", and groups
                // are ordered by date only.
                dto.Jobs = dto.Jobs.GroupBy(a => new { a.AddressId, a.AddressLine1, a.Address, a.AccNo, a.Date, a.ProductId, a.Product, a.ProductDescription, a.UnitOfSale, a.UnitOfSaleDesc })
                    .OrderBy(g => g.Key.Date)
                .Select(g => new DispatchOverviewJobItem
                {
                    ProductId = g.Key.ProductId,
                    ProductDescription = g.Key.ProductDescription,
                    Qty = g.Sum(s => s.Qty),
                    UnitOfSale = g.Key.UnitOfSale,
                    UnitOfSaleDesc = g.Key.UnitOfSaleDesc,
                    UnitOfSaleCodeShow = String.IsNullOrEmpty(g.Key.UnitOfSaleDesc) ? "block" : "none",
                    UnitOfSaleDescShow = String.IsNullOrEmpty(g.Key.UnitOfSaleDesc) ? "none" : "block",
                    AddressLine1 = g.Key.AddressLine1,
                    AccNo = g.Key.AccNo,
                    Date = g.Key.Date,
                    OnHold = "",
                    ToBeLabTested = false,
                    Address = g.Key.Address,
                    ColumnsShow = "none"
                }).ToList();
            }

            return dto;
        }

        /// <summary>
        /// Returns one detail record per filtered job with all its items, ordered by account number
        /// and then delivery address name; nothing is merged.
        /// </summary>
        public static List<MaterialJobHelper.MaterialJobDetails> GetDispatchOverviewDetailed(GetDispatchOverview_Params param, ZalroniaDataContext dc)
        {
            var query = GetDispatchOverviewQuery(param, dc);

            // The projection runs after the jobs are loaded, so navigation properties are read in
            // memory. The PaymentCreditAuthNo lookup issues its own query for each job and takes a
            // card auth number from a non-deleted, successful payment with a positive value.
            // DateIn joins the date and the Time text and parses the result with
            // Convert.ToDateTime under the current culture; without a Time it is just the date.
            // HaulageRequired is false for a null value as well as for 'O'. JobItems has no
            // Deleted check, and every RMC field is empty when the product has no RMC record.
            List<MaterialJobHelper.MaterialJobDetails> jobDetails = query.ToList().Select(mj => new MaterialJobHelper.MaterialJobDetails
                {
                    Outlet = (mj.Outlet != null) ? mj.Outlet.Code : "",
                    AccountNo = (mj.MaterialOrder.Account != null) ? mj.MaterialOrder.Account.AccountNo : "",
                    ZoneCode = (mj.MaterialOrder.Zone != null) ? mj.MaterialOrder.Zone.Code : "",
                    ZoneDesc = (mj.MaterialOrder.Zone != null) ? mj.MaterialOrder.Zone.Description : "",
                    DateIn = (mj.Date != null && !string.IsNullOrEmpty(mj.Time)) ? Convert.ToDateTime(mj.Date.Value.ToShortDateString() + " " + mj.Time) : mj.Date,
                    TimeEstimate = mj.TimeEstZoneRate,
                    DeliveryAddressName = mj.MaterialOrder.DeliveryAddressName,
                    DeliveryAddressLine1 = mj.MaterialOrder.DeliveryAddressLine1,
                    DeliveryAddressLine2 = mj.MaterialOrder.DeliveryAddressLine2,
                    DeliveryAddressPostcode = mj.MaterialOrder.DeliveryAddressPostcode,
                    Vehicle = ((mj.VehicleSchedule != null && mj.VehicleSchedule.Vehicle != null) ? mj.VehicleSchedule.Vehicle.Registration : ""),
                    HaulageRequired = mj.MaterialOrder.HaulageRequired.HasValue && mj.MaterialOrder.HaulageRequired != 'O',
                    CustomerOrderNo = mj.CustOrderNo,
                    TicketNo = $"{mj.TicketNo}",
                    OrderNo = $"{mj.MaterialOrder.OrderNo}",
                    ShortNotes = mj.ShortNotes,
                    OutletCode = (mj.Outlet != null) ? mj.Outlet.Code : "",
                    OutletName = (mj.Outlet != null) ? mj.Outlet.Name : "",
                    OutletId = mj.OutletId ?? 0,
                    Scheduled = mj.VehicleScheduleId != null,
                    PaymentCreditAuthNo = dc.Payments.Where(x => x.MaterialJobId == mj.Id && x.Deleted == false && x.Success == true && x.Value > 0).Select(x => x.CreditCardTransactions.Select(c => c.TxAuthNo).FirstOrDefault()).FirstOrDefault(),
                    JobItems = mj.MaterialJobItems.Select(mji => new MaterialJobHelper.MaterialJobItemOut
                    {
                        VehicleType = (mji.VehicleType != null) ? mji.VehicleType.Code : "",
                        ProductCode = (mji.Product != null) ? mji.Product.Code : "",
                        ProductEstWeight = (mji.Product != null) ? mji.Product.EstWeight : null,
                        Product = (mji.Product != null) ? mji.Product.Description : "",
                        ProductColour = (mji.Product != null) ? mji.Product.OpsDriverSheetColour : "",
                        Pen = (mji.Pen != null) ? mji.Pen.Code : "",
                        UnitOfSale = (mji.UnitOfSale != null) ? mji.UnitOfSale.Code : "",
                        UnitOfSaleDesc = (mji.UnitOfSale != null) ? mji.UnitOfSale.Description : "",
                        Qty = mji.Qty,
                        RMCMixDescription = (mji.Product != null && mji.Product.RMCProduct != null) ? (mji.Product.RMCProduct.RMCMixType != null ? mji.Product.RMCProduct.RMCMixType.Description : "") : "",
                        RMCAggregateSize = (mji.Product != null && mji.Product.RMCProduct != null) ? (mji.Product.RMCProduct.RMCAggregateSize != null ? mji.Product.RMCProduct.RMCAggregateSize.Description : "") : "",
                        RMCMinCementContent = (mji.Product != null && mji.Product.RMCProduct != null) ? mji.Product.RMCProduct.MinimumCemContent.ToString() : "",
                        RMCSlump = (mji.Product != null && mji.Product.RMCProduct != null) ? (mji.Product.RMCProduct.RMCSlump != null ? mji.Product.RMCProduct.RMCSlump.Code : "") : "",
                        RMCBatchCode = (mji.Product != null && mji.Product.RMCProduct != null) ? mji.Product.RMCProduct.BatchBookRef : "",
                        RMCCementType = (mji.Product != null && mji.Product.RMCProduct != null) ? (mji.Product.RMCProduct.RMCCementType != null ? mji.Product.RMCProduct.RMCCementType.Description : "") : "",
                        RMCClassCode = (mji.Product != null && mji.Product.RMCProduct != null) ? (mji.Product.RMCProduct.RMCClass != null ? mji.Product.RMCProduct.RMCClass.Code : "") : ""
                    }).ToList()
                }
            ).OrderBy(m => m.AccountNo).ThenBy(m => m.DeliveryAddressName).ToList();

            return jobDetails;
        }

        /// <summary>
        /// Builds the shared job query without running it; each further Where narrows the same
        /// query, so all given filters combine with AND.
        /// </summary>
        public static IQueryable<MaterialJob> GetDispatchOverviewQuery(GetDispatchOverview_Params param, ZalroniaDataContext dc)
        {
            // Each lookup that yields null leaves its filter off, so an unknown code widens the
            // result instead of emptying it.
            int? locationId = null;

            if (!string.IsNullOrEmpty(param.Location))
            {
                locationId = LocationHelper.GetLocationIdFromCode(param.Location, dc);
            }

            List<int> outletIds = new List<int>();

            if (!string.IsNullOrEmpty(param.Outlets))
            {
                // Outlets is a comma-separated list, and entries are not trimmed. "ABC - Main
                // Yard" is cut to "ABC" before lookup, and codes that do not resolve are skipped.
                // If none resolve, the list stays empty and no outlet filter is applied.
                foreach (var oCode in param.Outlets.Split(','))
                {
                    string oc = oCode;

                    // Strip out any user friendly names that are shown in the list
                    if (oc.Contains(" - "))
                    {
                        oc = oCode.Substring(0, oCode.IndexOf(" - "));
                    }

                    var tmpOutletId = OutletHelper.GetOutletIdFromCode(oc, dc);

                    if (tmpOutletId != null)
                        outletIds.Add((int)tmpOutletId);
                }
            }

            int? productId = null;

            if (!string.IsNullOrEmpty(param.Product))
            {
                productId = ProductHelper.GetProductIdFromCode(param.Product, dc);
            }

            int? accountId = null;

            if (!string.IsNullOrEmpty(param.Account))
            {
                accountId = AccountHelper.GetAccountIdFromAccountNo(param.Account, dc, false);
            }

            int? addressId = null;

            if (!string.IsNullOrEmpty(param.Address))
            {
                addressId = AddressHelper.GetAddressIdFromAddressNo(param.Address, dc);
            }

            // The default true takes in both scheduled and unscheduled jobs in the date filter
            // below.
            bool scheduled = true;

            if (!string.IsNullOrEmpty(param.Scheduled))
            {
                bool.TryParse(param.Scheduled, out scheduled);
            }

            int? penGradeId = null;

            if (!string.IsNullOrEmpty(param.PenGrade))
            {
                penGradeId = PenHelper.GetPenIdFromCode(param.PenGrade, dc);
            }

            // A one-character hour is zero-padded to match the two-character prefix of
            // TimeEstZoneRate, so "9" becomes "09"; longer values are used as given.
            var doesQueryByTime = !string.IsNullOrEmpty(param.Hour);
            var startHourString = param.Hour;

            if (doesQueryByTime)
            {
                if (param.Hour.Length < 2)
                {
                    startHourString = "0" + param.Hour;
                }
            }

            // Base set: jobs that are not deleted, are in none of the four complete or cancelled
            // statuses, and have no linked weighbridge job.
            var query = dc.MaterialJobs.Where(a => !a.Deleted && a.Status != (int)Zalronia.Core.JobStatusType.Complete && a.Status != (int)Zalronia.Core.JobStatusType.WeighbridgeComplete && a.Status != (int)Zalronia.Core.JobStatusType.Cancelled && a.Status != (int)Zalronia.Core.JobStatusType.MobileCancelled && a.WeighbridgeJobId.HasValue == false);

            if (param.hasUserOutlets && param.userOutlets != null)
            {
                query = query.Where(a => a.OutletId.HasValue && param.userOutlets.Contains(a.OutletId.Value));
            }

            if (locationId != null) query = query.Where(a => a.Outlet.LocationId == locationId);
            // A job without an outlet is compared as outlet 0.
            if (outletIds.Any()) query = query.Where(a => outletIds.Contains((a.OutletId ?? 0)));
            if (productId != null) query = query.Where(a => a.MaterialJobItems.Any(p => p.ProductId.Equals(productId) && p.Deleted == false));

            // A job with an empty estimate never matches an hour filter.
            if (doesQueryByTime) query = query.Where(a => a.TimeEstZoneRate != "" ? a.TimeEstZoneRate.Substring(0, 2) == startHourString : false);
            if (accountId != null) query = query.Where(a => a.MaterialOrder.AccountId.Equals(accountId));
            if (addressId != null) query = query.Where(a => a.MaterialOrder.AddressId.Equals(addressId));
            // In scheduled mode, a job with a vehicle schedule is tested on the schedule's date
            // and any other job on its own date, by calendar day and including both ends.
            // Unscheduled mode keeps only jobs with no VehicleScheduleId and tests their own date.
            if (scheduled)
            {
                query = query.Where(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date.Value.Date >= param.FromDate.Date && a.VehicleSchedule.Date.Value.Date <= param.ToDate.Date : a.Date.Value.Date >= param.FromDate.Date && a.Date.Value.Date <= param.ToDate.Date);
            }
            else
            {
                query = query.Where(a => a.VehicleScheduleId == null && (a.Date.Value.Date >= param.FromDate.Date && a.Date.Value.Date <= param.ToDate.Date));
            }
            // Matches the order number as text, so "12" finds orders 12, 1234 and 5120.
            if (string.IsNullOrEmpty(param.OrderNo) == false) query = query.Where(a => a.MaterialOrder.OrderNo.HasValue && a.MaterialOrder.OrderNo.ToString().Contains(param.OrderNo));
            if (penGradeId != null) query = query.Where(a => a.MaterialJobItems.Any(p => p.PenId.Equals(penGradeId) && p.Deleted == false));



			// With RetrieveCompanyViaOutletForMaterial set, the company comes from the job's
			// outlet, and jobs with no outlet or an outlet without a company pass. Otherwise the
			// order's account must exist and belong to UserCompanyId.
			if (param.UserCompanyId != null)
			{
				if (param.RetrieveCompanyViaOutletForMaterial == true)
				{
					query = query.Where(a => (a.Outlet != null ? (a.Outlet.CompanyId != null ? a.Outlet.CompanyId == param.UserCompanyId : true) : true));
				}
				else
				{
					query = query.Where(a => a.MaterialOrder.Account != null && a.MaterialOrder.Account.CompanyId == param.UserCompanyId);
				}
			}

			// Ordered by calendar date, then by estimate text, which sorts by time when estimates
			// are zero-padded: "08:15" comes before "10:00".
			return query.OrderBy(x => x.Date.Value.Date).ThenBy(x => x.TimeEstZoneRate);
        }

        /// <summary>
        /// Counts open jobs and sums their quantity for each hour from the start hour to the end
        /// hour inclusive, using the same base set as GetDispatchOverviewQuery.
        /// </summary>
        public static DispatchOverviewHourOut GetHours(GetDispatchOverviewHours_Params param, ZalroniaDataContext dc)
        {
            var ret = new DispatchOverviewHourOut();

            // The defaults give 13 hours, 06 through 18; if the start is after the end, Hours
            // comes back empty.
            int startHour = 06;
            int endHour = 18;

            if (!String.IsNullOrEmpty(param.DispatchOverviewStartHour))
            {
                startHour = Convert.ToInt32(param.DispatchOverviewStartHour);
            }
            if (!String.IsNullOrEmpty(param.DispatchOverviewEndHour))
            {
                endHour = Convert.ToInt32(param.DispatchOverviewEndHour);
            }

            // These lookups repeat GetDispatchOverviewQuery step by step. The parameter type has
            // no user-outlet or company fields, so those filters are not applied here.
            int? locationId = null;

            if (!string.IsNullOrEmpty(param.Location))
            {
                locationId = LocationHelper.GetLocationIdFromCode(param.Location, dc);
            }

            List<int> outletIds = new List<int>();

            if (!string.IsNullOrEmpty(param.Outlets))
            {
                foreach (var oCode in param.Outlets.Split(','))
                {
                    string oc = oCode;

                    // Strip out any user friendly names that are shown in the list
                    if (oc.Contains(" - "))
                    {
                        oc = oCode.Substring(0, oCode.IndexOf(" - "));
                    }

                    var tmpOutletId = OutletHelper.GetOutletIdFromCode(oc, dc);

                    if (tmpOutletId != null)
                        outletIds.Add((int)tmpOutletId);
                }
            }

            int? productId = null;

            if (!string.IsNullOrEmpty(param.Product))
            {
                productId = ProductHelper.GetProductIdFromCode(param.Product, dc);
            }

            int? accountId = null;

            if (!string.IsNullOrEmpty(param.Account))
            {
                accountId = AccountHelper.GetAccountIdFromAccountNo(param.Account, dc, false);
            }

            int? addressId = null;

            if (!string.IsNullOrEmpty(param.Address))
            {
                addressId = AddressHelper.GetAddressIdFromAddressNo(param.Address, dc);
            }

            bool scheduled = true;

            if (!string.IsNullOrEmpty(param.Scheduled))
            {
                bool.TryParse(param.Scheduled, out scheduled);
            }

            int? penGradeId = null;

            if (!string.IsNullOrEmpty(param.PenGrade))
            {
                penGradeId = PenHelper.GetPenIdFromCode(param.PenGrade, dc);
            }

            var query = dc.MaterialJobs.Where(a => !a.Deleted && a.Status != (int)Zalronia.Core.JobStatusType.Complete && a.Status != (int)Zalronia.Core.JobStatusType.WeighbridgeComplete && a.Status != (int)Zalronia.Core.JobStatusType.Cancelled && a.Status != (int)Zalronia.Core.JobStatusType.MobileCancelled && a.WeighbridgeJobId.HasValue == false);

            if (locationId != null) query = query.Where(a => a.Outlet.LocationId == locationId);
            if (outletIds.Any()) query = query.Where(a => outletIds.Contains((a.OutletId ?? 0)));
            if (productId != null) query = query.Where(a => a.MaterialJobItems.Any(p => p.ProductId.Equals(productId) && p.Deleted == false));
            if (accountId != null) query = query.Where(a => a.MaterialOrder.AccountId.Equals(accountId));
            if (addressId != null) query = query.Where(a => a.MaterialOrder.AddressId.Equals(addressId));
            if (scheduled)
            {
                query = query.Where(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date.Value.Date >= param.FromDate.Date && a.VehicleSchedule.Date.Value.Date <= param.ToDate : a.Date.Value.Date >= param.FromDate.Date && a.Date.Value.Date <= param.ToDate.Date);
            }
            else
            {
                query = query.Where(a => a.VehicleScheduleId == null && (a.Date.Value.Date >= param.FromDate.Date && a.Date.Value.Date <= param.ToDate.Date));
            }
            if (string.IsNullOrEmpty(param.OrderNo) == false) query = query.Where(a => a.MaterialOrder.OrderNo.HasValue && a.MaterialOrder.OrderNo.ToString().Contains(param.OrderNo));
            if (penGradeId != null) query = query.Where(a => a.MaterialJobItems.Any(p => p.PenId.Equals(penGradeId) && !p.Deleted));

            // Each pass builds a subquery for one hour and runs it for Count and, when rows exist,
            // for Sum, so there are up to two queries per hour.
            while (startHour <= endHour)
            {
                // Zero-padded so 6 becomes "06" and matches the two-character prefix of
                // TimeEstZoneRate.
                var startHourString = startHour.ToString();

                if (startHour < 10)
                {
                    startHourString = "0" + startHour.ToString();
                }

                var tmpOverviewHour = new DispatchOverviewHourObject { Hour = startHourString };

                // startHourString is declared inside the loop, so each subquery captures that
                // pass's value.
                var subQuery = query.Where(a => a.TimeEstZoneRate != "" ? a.TimeEstZoneRate.Substring(0, 2) == startHourString : false);
                // A null Qty counts as 0, so a job without a quantity adds a load but no tonnes.
                var qtys = subQuery.Select(a => a.Qty ?? 0);

                tmpOverviewHour.Loads = qtys.Count();
                // Sum runs only when there are rows, so an hour with no jobs reports 0 without
                // summing an empty set.
                tmpOverviewHour.Tonnes = tmpOverviewHour.Loads > 0 ? qtys.Sum() : 0;

                ret.Hours.Add(tmpOverviewHour);

                startHour++;
            }

            return ret;
        }
    }
}
