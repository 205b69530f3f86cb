/*
 * Lists open skip orders that are still on site and marks each one with its next pending
 * collection. First the date and product text inputs become a nullable date range and a list of
 * product ids. A stored setting then picks either the SkipsOnSite stored procedure or an
 * equivalent LINQ to SQL query whose filters are added one at a time. Both paths produce
 * SkipOrderProduct rows. A final loop adds next-collection details with one extra query per row
 * and sorts the list by the date of the last completed job.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class SkipOrderHelper
    {
        /// <summary>
        /// Empty date strings and null ids switch that filter off. daysOver goes to the procedure,
        /// or in the query branch acts as the age threshold in days for the last completed job.
        /// product holds one or more codes separated by semicolons. A non-empty outletIds limits
        /// the results to those outlets. Every query runs on the given data context.
        /// </summary>
        public static List<SkipOrderProduct> GetSkipsOnSiteV2(string _fromDate, string _toDate, int? addressId,
        int? accountId, int daysOver, bool incSuppliers, string product, bool includeImportedOrders, List<int> outletIds, ZalroniaDataContext dc)
        {
            // Null means no bound. Convert.ToDateTime parses with the current culture and throws
            // on text it cannot parse.
            DateTime? fromDate = null, toDate = null;
            if (!string.IsNullOrEmpty(_fromDate))
            {
                fromDate = Convert.ToDateTime(_fromDate);
            }
            if (!string.IsNullOrEmpty(_toDate))
            {
                // Adding one day makes the bound exclusive while still covering the whole end day.
                // A to-date of the 5th becomes midnight on the 6th, and the later tests use Date <
                // toDate, so jobs at any time on the 5th still match.
                toDate = Convert.ToDateTime(_toDate).AddDays(1);
            }

            var skipOrders = new List<SkipOrderProduct>();

            // An empty string is made null so that both count as no product filter.
            if (product == "")
                product = null;
            // productIds holds int? because each lookup returns one, and it feeds the query branch
            // directly. strProductIds carries the same ids to the stored procedure.
            List<int?> productIds = new List<int?>();
            string strProductIds = null;

            //iterate through the entered product codes
            if (!string.IsNullOrEmpty(product))
            {
                // The ids are joined with commas below. Found ids 12 and 15 become "12,15", and a
                // null id adds an empty entry.
                if (product.Contains(";"))
                {
                    // "A;;B" splits into three pieces. The empty middle piece is skipped, so only
                    // A and B are looked up, in the order typed.
                    var postcodeValueList = product.Split(';');
                    foreach (var val in postcodeValueList)
                    {
                        if (!string.IsNullOrEmpty(val))
                        {
                            productIds.Add(ProductHelper.GetProductIdFromCode(val, dc));
                        }
                    }
                }
                else
                {
                    // A code with no semicolon is looked up once, as a whole.
                    productIds.Add(ProductHelper.GetProductIdFromCode(product, dc));
                }

                //convert list to a comma sperated string of values
                strProductIds = string.Join(",", productIds);
            }

            // When the setting casts to true, all the filters, including daysOver, go to the
            // SkipsOnSite procedure. Otherwise the query branch below applies them.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiponsiteusestoredproc", dc), false))
            {
                // outlet stays null when outletIds is empty. Otherwise ids 3 and 7, for example,
                // are sent as "3,7".
                string outlet = null;
                if (outletIds.Any())
                {
                    outlet = string.Join(",", outletIds);
                }
                
                // The procedure's rows are mapped into the same SkipOrderProduct fields that the
                // query branch fills. The status text and the two rental strings are worked out
                // here in code. A null rental date becomes "". RentalChargeShow is "block" only
                // when the flag is exactly true, and "none" for false or null.
                skipOrders = dc.SkipsOnSite(fromDate, toDate, addressId, accountId, daysOver, incSuppliers, includeImportedOrders, strProductIds, outlet).Select(s => new SkipOrderProduct()
                {
                    Id = s.Id,
                    OrderNo = s.OrderNo,
                    AccountId = s.AccountId,
                    AddressId = s.AddressId,
                    AddressNo = s.AddressNo,
                    // The procedure's rows carry no account number, so it is read from the
                    // order's account, one query per row, as the query branch reads Account.AccountNo.
                    AccountCode = s.AccountId.HasValue ? AccountHelper.GetAccountNo(s.AccountId.Value, dc) : "",
                    AccountName = s.AccountName,
                    DeliveryName = s.DeliveryName,
                    DeliveryLine1 = s.DeliveryLine1,
                    DeliveryPostCode = s.DeliveryPostCode,
                    Product = s.Product,
                    WasteTypeId = s.WasteTypeId,
                    WasteTypeCode = s.WasteTypeCode,
                    Outlet = s.Outlet,
                    LastJobTicketNo = s.LastJobTicketNo,
                    LastJobDateTaken = s.LastJobDate,
                    LastJobTypeIn = s.LastJobType,
                    LastJobStatusId = s.LastJobStatus,
                    LastJobStatus = JobHelper.GetStatusTypeText(s.LastJobStatus),
                    Latitude = s.Latitude,
                    Longitude = s.Longitude,
                    PriceExVat = s.LastJobPriceExVat,
                    VatAmount = s.LastJobVatAmount,
                    Price = s.LastJobPrice,
                    RentalChargeLastDate = s.RentalChargeLastDate == null ? "" : s.RentalChargeLastDate.ToString(),
                    RentalChargeShow = s.RentalChargeShow == true ? "block" : "none",
                    Area = s.Area,
                    Supplier = s.Supplier,
                    ContainerNo = s.ContainerNo,
                    ExtRef1 = s.ExtRef1,
                    ExtRef2 = s.ExtRef2,
                    ExtRef3 = s.ExtRef3,
                    PermitRequired = s.PermitRequired,
                    SalesRep = s.SalesRep
                }).ToList();
            }
            else
            {
                // The base query keeps orders that are neither deleted nor closed. Each later
                // Where extends the same deferred query, so nothing reaches the database until
                // ToList runs below.
                var skips = dc.SkipOrders.Where(et => et.Deleted == false && et.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed);

                if (fromDate.HasValue)
                {
                    // fromDate is inclusive, while toDate, already moved on by one day, is
                    // exclusive.
                    skips = skips.Where(et => et.Date >= fromDate);
                }

                if (toDate.HasValue)
                {
                    skips = skips.Where(et => et.Date < toDate);
                }

                if (accountId.HasValue)
                {
                    skips = skips.Where(et => et.AccountId == accountId);
                }

                if (addressId.HasValue)
                {
                    skips = skips.Where(et => et.AddressId == addressId);
                }

                if (!incSuppliers)
                {
                    // Unless incSuppliers is set, any order that has a supplier is left out.
                    skips = skips.Where(et => et.SupplierId.HasValue == false);
                }

                if (!includeImportedOrders)
                {
                    skips = skips.Where(et => et.FromImport == false);
                }

                if (productIds.Count() > 0)
                {
                    // Orders with no product pass this filter whatever codes were entered. Only
                    // orders whose product id is missing from the list are removed.
                    skips = skips.Where(et => et.ProductId.HasValue ? productIds.Contains(et.ProductId) : true);
                }

                if (outletIds.Any())
                {
                    // Unlike the product filter, this one removes an order with no outlet whenever
                    // outlet ids are given.
                    skips = skips.Where(et => et.OutletId != null ? outletIds.Contains(et.OutletId.Value) : false);
                }

                // Because Id is in the key, each group holds a single order Id, and the grouping
                // serves to compute the derived columns inside one query. Each LastJob field
                // repeats the same subquery. It takes non-deleted jobs with status MobileComplete
                // or Complete and puts the newest first, by schedule date if any, else job date.
                // TimeCollated, Type, TicketNo and Id then break ties. Any change to the filter or
                // ordering must be made in all seven fields, or they can describe different jobs.
                var groupedSkips = skips.GroupBy(et => new
                {
                    Id = et.Id,
                    LastJobTicketNo = et.SkipJobs.Where(a => a.Deleted == false && (a.Status == (int)Zalronia.Core.JobStatusType.MobileComplete || a.Status == (int)Zalronia.Core.JobStatusType.Complete) && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                                        .OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenByDescending(a => a.TimeCollated).ThenByDescending(a => a.Type).ThenByDescending(a => a.TicketNo).ThenByDescending(a => a.Id)
                                        .Select(a => a.TicketNo).FirstOrDefault(),
                    LastJobStatus = et.SkipJobs.Where(a => a.Deleted == false && (a.Status == (int)Zalronia.Core.JobStatusType.MobileComplete || a.Status == (int)Zalronia.Core.JobStatusType.Complete) && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                                        .OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenByDescending(a => a.TimeCollated).ThenByDescending(a => a.Type).ThenByDescending(a => a.TicketNo).ThenByDescending(a => a.Id)
                                        .Select(a => a.Status).FirstOrDefault(),
                    LastJobType = et.SkipJobs.Where(a => a.Deleted == false && (a.Status == (int)Zalronia.Core.JobStatusType.MobileComplete || a.Status == (int)Zalronia.Core.JobStatusType.Complete) && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                                        .OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenByDescending(a => a.TimeCollated).ThenByDescending(a => a.Type).ThenByDescending(a => a.TicketNo).ThenByDescending(a => a.Id)
                                        .Select(a => a.Type).FirstOrDefault(),
                    LastJobDate = et.SkipJobs.Where(a => a.Deleted == false && (a.Status == (int)Zalronia.Core.JobStatusType.MobileComplete || a.Status == (int)Zalronia.Core.JobStatusType.Complete) && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                                        .OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenByDescending(a => a.TimeCollated).ThenByDescending(a => a.Type).ThenByDescending(a => a.TicketNo).ThenByDescending(a => a.Id)
                                        .Select(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).FirstOrDefault(),
                    LastJobPriceExVat = et.SkipJobs.Where(a => !a.Deleted && (a.Status == (int)Zalronia.Core.JobStatusType.MobileComplete || a.Status == (int)Zalronia.Core.JobStatusType.Complete) && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                                        .OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenByDescending(a => a.TimeCollated).ThenByDescending(a => a.Type).ThenByDescending(a => a.TicketNo).ThenByDescending(a => a.Id)
                                        .Select(a => a.PaymentNett).FirstOrDefault(),
                    LastJobVatAmount = et.SkipJobs.Where(a => !a.Deleted && (a.Status == (int)Zalronia.Core.JobStatusType.MobileComplete || a.Status == (int)Zalronia.Core.JobStatusType.Complete) && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                                        .OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenByDescending(a => a.TimeCollated).ThenByDescending(a => a.Type).ThenByDescending(a => a.TicketNo).ThenByDescending(a => a.Id)
                                        .Select(a => a.PaymentVatt).FirstOrDefault(),
                    LastJobPrice = et.SkipJobs.Where(a => !a.Deleted && (a.Status == (int)Zalronia.Core.JobStatusType.MobileComplete || a.Status == (int)Zalronia.Core.JobStatusType.Complete) && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                                        .OrderByDescending(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date).ThenByDescending(a => a.TimeCollated).ThenByDescending(a => a.Type).ThenByDescending(a => a.TicketNo).ThenByDescending(a => a.Id)
                                        .Select(a => a.PaymentTotal).FirstOrDefault(),
                    OrderNo = et.OrderNo,
                    AccountId = et.AccountId,
                    AddressId = et.AddressId,
                    AddressNo = et.Address != null ? et.Address.AddressNo : "",
                    AccountCode = et.Account != null ? et.Account.AccountNo : "",
                    AccountName = et.Account != null ? et.Account.Name : "",
                    DeliveryName = et.DeliveryAddressName,
                    DeliveryLine1 = et.DeliveryAddressLine1,
                    DeliveryPostCode = et.DeliveryAddressPostcode,
                    Product = et.Product != null ? et.Product.Code : "",
                    WasteTypeId = et.WasteTypeId,
                    Outlet = et.Outlet != null ? et.Outlet.Code : "",
                    Latitude = et.Address != null ? et.Address.Latitude : default(decimal?),
                    Longitude = et.Address != null ? et.Address.Longitude : default(decimal?),
                    RentalCharge = et.SkipOrderCharges.Any(a => a.Deleted == false && a.UnitOfSale != null &&
                        (a.UnitOfSale.Code == "RENTD" || a.UnitOfSale.Code == "RENTQ" || a.UnitOfSale.Code == "RENTM" || a.UnitOfSale.Code == "RENTY")),
                    RentalChargeLastDate = et.LastRentalChargeDate,
                    Area = et.AreaCode != null ? et.AreaCode.Code : "",
                    Supplier = et.Supplier != null ? et.Supplier.Code : "",
                    ContainerNo = et.ContainerNo,
                    ExtRef1 = et.ExternalRef1,
                    ExtRef2 = et.ExternalRef2,
                    ExtRef3 = et.ExternalRef3,
                    PermitRequired = et.PermitRequired,
                    SalesRep = et.SalesRep != null ? et.SalesRep.Name : ""
                }).Select(g => g);

                // Products is left-joined on WasteTypeId. An order with no waste type, or with no
                // matching product, still appears, with WasteTypeCode set to "". The trailing
                // Where drops orders whose last completed job has Type 2, 4 or 5. When toDate is
                // set, it also keeps only orders whose last completed job is before toDate. ToList
                // then runs the whole query.
                var results = (from g in groupedSkips
                               join p1 in dc.Products on g.Key.WasteTypeId equals p1.Id into g1
                               from pf1 in g1.DefaultIfEmpty()
                               select new SkipOrderProduct
                               {
                                   // Each field is copied from the group key. The status text
                                   // comes from JobHelper.GetStatusTypeText applied to the last
                                   // job's status number.
                                   Id = g.Key.Id,
                                   OrderNo = g.Key.OrderNo,
                                   AccountId = g.Key.AccountId,
                                   AddressId = g.Key.AddressId,
                                   AddressNo = g.Key.AddressNo,
                                   AccountCode = g.Key.AccountCode,
                                   AccountName = g.Key.AccountName,
                                   DeliveryName = g.Key.DeliveryName,
                                   DeliveryLine1 = g.Key.DeliveryLine1,
                                   DeliveryPostCode = g.Key.DeliveryPostCode,
                                   Product = g.Key.Product,
                                   WasteTypeId = g.Key.WasteTypeId,
                                   WasteTypeCode = pf1 != null ? pf1.Code : "",
                                   Outlet = g.Key.Outlet,
                                   LastJobTicketNo = g.Key.LastJobTicketNo,
                                   LastJobDateTaken = g.Key.LastJobDate,
                                   LastJobTypeIn = g.Key.LastJobType,
                                   LastJobStatusId = g.Key.LastJobStatus,
                                   LastJobStatus = JobHelper.GetStatusTypeText(g.Key.LastJobStatus),
                                   Latitude = g.Key.Latitude,
                                   Longitude = g.Key.Longitude,
                                   PriceExVat = g.Key.LastJobPriceExVat,
                                   VatAmount = g.Key.LastJobVatAmount,
                                   Price = g.Key.LastJobPrice,
                                   RentalChargeLastDate = g.Key.RentalChargeLastDate.HasValue ? g.Key.RentalChargeLastDate.ToString() : "",
                                   RentalChargeShow = g.Key.RentalCharge ? "block" : "none",
                                   Area = g.Key.Area,
                                   Supplier = g.Key.Supplier,
                                   ContainerNo = g.Key.ContainerNo,
                                   ExtRef1 = g.Key.ExtRef1,
                                   ExtRef2 = g.Key.ExtRef2,
                                   ExtRef3 = g.Key.ExtRef3,
                                   PermitRequired = g.Key.PermitRequired,
                                   SalesRep = g.Key.SalesRep
                               }).Where(b => b.LastJobTypeIn != 2 && b.LastJobTypeIn != 4 && b.LastJobTypeIn != 5 && (toDate.HasValue ? b.LastJobDateTaken < toDate : true)).ToList();

                // This replaces the empty list made at the top. Only results whose last completed
                // job is old enough are copied in.
                skipOrders = new List<SkipOrderProduct>();
                foreach (var so in results)
                {
                    var date = so.LastJobDateTaken.Value;
                    // Cutting the time off makes the age count in whole calendar days. A last job
                    // at 15:00 on the 10th with daysOver 7 gives midnight on the 17th, so the
                    // order is kept from just after that midnight, not from 15:00. With daysOver
                    // 0, a job from earlier today already qualifies.
                    date = date.Date; ;

                    if (date.AddDays(daysOver) < DateTime.Now)
                    {
                        skipOrders.Add(so);
                    }
                }
            }

            // This loop runs for whichever branch filled skipOrders, with one database query per
            // order.
            foreach (var item in skipOrders)
            {
                // The search is for a non-deleted job of Type 2 with status Active or EnRoute. It
                // must belong to an open order with the same OrderNo and be scheduled on or after
                // the last completed job's date, and the earliest by schedule date is taken. The
                // order is matched by number rather than Id. Ordering uses the schedule date where
                // present, but the value selected is the job's own Date.
                DateTime? nextJob = dc.SkipJobs
                .Where(a => !a.Deleted && (a.Status == (int)Zalronia.Core.JobStatusType.Active || a.Status == (int)Zalronia.Core.JobStatusType.EnRoute) && a.Type == 2 && ((a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) >= item.LastJobDateTaken) && a.SkipOrder.OrderNo == item.OrderNo && a.SkipOrder.Status != (int)Zalronia.Core.Modules.Skip.OrderStatusType.Closed)
                .OrderBy(a => a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date)
                .Select(a => a.Date)
                .FirstOrDefault();
                item.NextColJob = nextJob.HasValue;
                item.NextColJobDate = nextJob;
            }

            // Orders come out oldest last completed job first. Any null LastJobDateTaken sorts
            // before every date, because LINQ to Objects orders null nullable values first.
            return skipOrders.OrderBy(a => a.LastJobDateTaken).ToList();
        }
    }
}
