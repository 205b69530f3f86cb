/*
 * Builds the weighbridge list of unscheduled orders from up to three job sources: material, RMC
 * (ready-mixed concrete) and skip. Each source starts from a base query of jobs that are not
 * deleted, not on a vehicle schedule and not already handed on. It then narrows that query by date
 * range, location, chosen outlets, free text and user company, and groups the jobs into one row
 * per order. Each source is capped at 250 rows. The rows are combined and sorted in memory by the
 * caller's chosen column and direction. Settings and app configuration switch some of the filters
 * on or off, and a single data context serves every query and sub-query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using System.Data.SqlClient;
using System.Data.Linq.SqlClient;
using Zalronia.Core;
using System.Web.UI;
using SkipJobType = Zalronia.Core.Modules.Skip.JobType;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Returns an empty list when modules is null. Otherwise only the sources named in modules
        /// ("material", "rmc", "skip") are queried, and the others add nothing. The debug argument
        /// is not read in this method.
        /// </summary>
        public static List<OrderItem> GetUnscheduledOrders(string fromDate, string toDate, string outlets, string freeText, int? locationId, string sortBy, string sortWay, bool debug, bool showAcrossAllLocations, string[] modules, bool userCompanyEnabledForWB, int? userCompanyId, bool retrieveCompanyViaOutletForMaterial, bool retrieveCompanyViaOutletForRMC, bool retrieveCompanyViaOutletForSkip, ZalroniaDataContext dc)
        {
            var res = new List<OrderItem>();

            if (modules != null)
            {
                // When this setting is off, ShortNotes is projected as an empty string, so notes
                // never split an order's jobs into separate groups. When it is on, jobs of one
                // order with different notes become separate rows.
                var ShowOSGrpShortNotes = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbshowosgrpshortnotes", dc),false);

                // The from-date defaults to today only when no free text is given. A text search
                // with no from-date therefore has no lower date bound and can match jobs of any
                // age.
                var _fromDate = fromDate.ToNullDateTime();

                if (_fromDate == null && string.IsNullOrEmpty(freeText))
                    _fromDate = DateTime.Today;

                // The to-date is used as an exclusive upper bound, so one day is added. A to-date
                // of day D keeps jobs dated at any time on D and stops at midnight of D+1. Without
                // free text and without a to-date, the range is just today.
                var _toDate = toDate.ToNullDateTime();

                if (_toDate == null && string.IsNullOrEmpty(freeText))
                    _toDate = DateTime.Today.AddDays(1);
                else if (_toDate != null)
                    _toDate = _toDate.Value.AddDays(1);

                // Outlet codes arrive comma separated. Codes that OutletHelper cannot resolve are
                // skipped, so if none resolve, the list stays empty and no outlet filter is
                // applied later.
                var selectedOutletIds = new List<int>();

                foreach (var ot in outlets.Split(','))
                {
                    var _ot = OutletHelper.GetOutletIdFromCode(ot, dc);

                    if (_ot != null)
                        selectedOutletIds.Add(_ot.Value);
                }

                // Holds the non-deleted outlets of the user's location. The location filters below
                // use it to keep only jobs belonging to that location.
                var outletIds = dc.Outlets.Where(a => a.LocationId == locationId && a.Deleted == false).Select(a => a.Id).ToList();

                // Lowered once here so it can be compared with the lowered account, name, address
                // and postcode columns. Ticket numbers are matched as stored, without lowering.
                freeText = freeText.ToLower();

                var resMatJobs = new List<OrderItem>();

                var resRMCJobs = new List<OrderItem>();

                var resSkipJobs = new List<OrderItem>();

                if (modules.Contains("material"))
                {
                    // Base material query: the job, its order's account and its address must not
                    // be deleted. The job must not be on a vehicle schedule or in the sent,
                    // en-route, waiting or cancelled states. A job created by the weighbridge
                    // qualifies only while it has no weighbridge job linked.
                    var mc = dc.MaterialJobs.Where(a => !a.Deleted && !a.MaterialOrder.Account.Deleted && !a.MaterialOrder.Address.Deleted && a.VehicleScheduleId == null && (a.Status != (int)MaterialJobStatus.SentToWeighbridge && a.Status != (int)MaterialJobStatus.SentToApp && a.Status != (int)MaterialJobStatus.OnDeliveryRoute && a.Status != (int)MaterialJobStatus.Waiting && a.Status != (int)MaterialJobStatus.Cancelled) && (a.CreatedByWeighbridge == false || (a.CreatedByWeighbridge == true && a.WeighbridgeJob == null)));

                    // Setting-driven: hides jobs whose completion is on hold.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhidejobfromownvehicle", dc), false))
                        mc = mc.Where(a => !a.CompletionOnHold);

                    if (_fromDate != null)
                        mc = mc.Where(a => a.Date >= _fromDate);

                    if (_toDate != null)
                        mc = mc.Where(a => a.Date < _toDate);

                    // With location scoping on, a null locationId rejects every job. Otherwise a
                    // job passes if it has no outlet or its outlet belongs to the location.
                    if (!showAcrossAllLocations)
                        mc = mc.Where(a => locationId != null && (a.OutletId == null || outletIds.Contains(a.OutletId.Value)));

                    // An explicit outlet selection also drops jobs with no outlet, which the
                    // location filter would have let through.
                    if (selectedOutletIds.Any())
                        mc = mc.Where(a => a.OutletId.HasValue && selectedOutletIds.Contains(a.OutletId.Value));                   

                    // Setting-driven: keeps only jobs whose outlet has no supplier.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbchooseticketallowwithsupplier", dc), false))
                    {
                        mc = mc.Where(a => a.Outlet.SupplierId == null);
                    }

                    if (!string.IsNullOrEmpty(freeText))
                        mc = mc.Where(a => a.TicketNo.Contains(freeText) || a.OriginalTicketNo.Contains(freeText) || a.MaterialOrder.Account.AccountNo.ToLower().Contains(freeText) || a.MaterialOrder.Account.Name.ToLower().Contains(freeText) || a.MaterialOrder.DeliveryAddressName.ToLower().Contains(freeText) || a.MaterialOrder.DeliveryAddressLine1.ToLower().Contains(freeText) || a.MaterialOrder.DeliveryAddressPostcode.ToLower().Contains(freeText));


                    // Company scoping applies only when it is enabled and the user has a company.
                    // Via outlet, a job with no outlet or an outlet without a company passes, and
                    // any other job must match the user's company. Via account, a null account
                    // passes, and any other account must match.
                    if (userCompanyEnabledForWB && userCompanyId.HasValue)
                    {
                        if (retrieveCompanyViaOutletForMaterial)
                        {
                            mc = mc.Where(a => a.Outlet != null && a.Outlet.CompanyId.HasValue ? a.Outlet.CompanyId == userCompanyId : true);
                        }
                        else
                        {
                            mc = mc.Where(a => a.MaterialOrder.Account != null ? a.MaterialOrder.Account.CompanyId == userCompanyId : true);
                        }
                    }

                    // Each job is joined to its first non-deleted item only (Take(1)), so a job
                    // with no such item drops out. Its product stands for the whole job. The date
                    // is cut to the day, so jobs of one order, day, product and notes collapse
                    // into a single group. Any ordering given here is superseded by the sort at
                    // the end.
                    var matJobsQry = from a in mc
                                     join mj in dc.MaterialJobItems on a.Id equals mj.MaterialJobId into mj1
                                     from mji in mj1.Where(x => x.Deleted == false).Take(1)
                                     select new { a.MaterialOrderId, Date = (a.Date == null ? (DateTime?)null : a.Date.Value.Date), a.MaterialOrder.Account.AccountNo, a.MaterialOrder.OrderNo, AccountName = a.MaterialOrder.Account.Name, a.MaterialOrder.DeliveryAddressName, ShortNotes = ShowOSGrpShortNotes ? a.ShortNotes : "", ProductId = mji.Product.Id, ProductCode = mji.Product.Code, ProductDescription = mji.Product.Description, a.Qty, a.Status } into mj
                                     orderby mj.OrderNo
                                     group mj by new { mj.MaterialOrderId, mj.Date, mj.AccountNo, mj.OrderNo, mj.AccountName, mj.DeliveryAddressName, mj.ShortNotes, mj.ProductId, mj.ProductCode, mj.ProductDescription } into g
                                     select new OrderItem
                                     {
                                         // RequestedQty and CompleteQty come from separate
                                         // sub-queries over every non-deleted job of the order
                                         // that has been sent to the weighbridge or app, not just
                                         // the filtered jobs. They sum the linked weighbridge
                                         // items for this group's product, so every row of that
                                         // order and product shows the same totals.
                                         Id = g.Key.MaterialOrderId,
                                         Type = OperationJobType.Materials,
                                         OrderNo = g.Key.OrderNo.ToString(),
                                         AccountNo = g.Key.AccountNo,
                                         AccountName = g.Key.AccountName,
                                         DeliveryAddressName = g.Key.DeliveryAddressName,
                                         FirstDateIn = g.Key.Date,
                                         ProductId = g.Key.ProductId,
                                         Product = g.Key.ProductCode,
                                         ProductDescription = g.Key.ProductDescription,
                                         ShortNotes = g.Key.ShortNotes,
                                         RequestedQty = dc.MaterialJobs.Where(a => a.MaterialOrderId == g.Key.MaterialOrderId && a.Deleted == false && a.WeighbridgeJobId != null && (a.Status == (int)MaterialJobStatus.SentToWeighbridge || a.Status == (int)MaterialJobStatus.SentToApp)).Select(a => a.WeighbridgeJob.WeighbridgeJobItems.Where(y => y.Deleted == false && y.ProductId == g.Key.ProductId).Sum(t => t.RequestedQty)).Sum(),
                                         CompleteQty = dc.MaterialJobs.Where(a => a.MaterialOrderId == g.Key.MaterialOrderId && a.Deleted == false && a.WeighbridgeJobId != null && (a.Status == (int)MaterialJobStatus.SentToWeighbridge || a.Status == (int)MaterialJobStatus.SentToApp)).Select(a => a.WeighbridgeJob.WeighbridgeJobItems.Where(y => y.Deleted == false && y.ProductId == g.Key.ProductId).Sum(t => t.QtyUnits)).Sum(),
                                         OrderQty = g.Sum(x => x.Qty),
                                         Tonnage = g.Where(x => x.Status != (int)MaterialJobStatus.Cancelled && x.Status != (int)MaterialJobStatus.Waiting && x.Status != (int)MaterialJobStatus.SentToWeighbridge && x.Status != (int)MaterialJobStatus.SentToApp).Sum(x => x.Qty),
                                         JobsOS = g.Count(x => x.Status != (int)MaterialJobStatus.Cancelled && x.Status != (int)MaterialJobStatus.Waiting && x.Status != (int)MaterialJobStatus.SentToWeighbridge && x.Status != (int)MaterialJobStatus.SentToApp)
                                     };

                    // Configuration switch that drops groups with no outstanding jobs.
                    if (AppConfig.Value.Weighbridge.HideNoneOutstandingItems)
                    {
                        matJobsQry = matJobsQry.Where(x => x.JobsOS > 0);
                    }

                    // The 250 cap counts grouped rows, not jobs, and is applied before the three
                    // sources are merged and sorted.
                    resMatJobs = matJobsQry.Take(250).ToList();
                }

                // The RMC path mirrors the material path with RMC tables. Waiting is not among its
                // excluded statuses, and AccountNo is not projected, so RMC rows leave AccountNo
                // unset.
                if (modules.Contains("rmc"))
                {
                    // Same base rules as material, excluding only the sent-to-weighbridge,
                    // sent-to-app and cancelled states.
                    var rc = dc.RMCJobs.Where(a => !a.Deleted && !a.RMCOrder.Account.Deleted && !a.RMCOrder.Address.Deleted && a.VehicleScheduleId == null && (a.Status != (int)RMCJobStatus.SentToWeighbridge && a.Status != (int)RMCJobStatus.SentToApp && a.Status != (int)RMCJobStatus.Cancelled) && (a.CreatedByWeighbridge == false || (a.CreatedByWeighbridge == true && a.WeighbridgeJob == null)));

                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhidejobfromownvehicle", dc), false))
                        rc = rc.Where(a => !a.CompletionOnHold);

                    if (_fromDate != null)
                        rc = rc.Where(a => a.Date >= _fromDate);

                    if (_toDate != null)
                        rc = rc.Where(a => a.Date < _toDate);

                    // As in the material path, a null locationId with location scoping on returns
                    // no RMC jobs.
                    if (!showAcrossAllLocations)
                        rc = rc.Where(a => locationId != null && (a.OutletId == null || outletIds.Contains(a.OutletId.Value)));

                    if (selectedOutletIds.Any())
                        rc = rc.Where(a => a.OutletId.HasValue && selectedOutletIds.Contains(a.OutletId.Value));

                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbchooseticketallowwithsupplier", dc), false))
                    {
                        rc = rc.Where(a => a.Outlet.SupplierId == null);
                    }

                    // The free text matches either ticket number or the lowered account and
                    // delivery-address fields of the RMC order.
                    if (!string.IsNullOrEmpty(freeText))
                        rc = rc.Where(a => a.TicketNo.Contains(freeText) || a.OriginalTicketNo.Contains(freeText) || a.RMCOrder.Account.AccountNo.ToLower().Contains(freeText) || a.RMCOrder.Account.Name.ToLower().Contains(freeText) || a.RMCOrder.DeliveryAddressName.ToLower().Contains(freeText) || a.RMCOrder.DeliveryAddressLine1.ToLower().Contains(freeText) || a.RMCOrder.DeliveryAddressPostcode.ToLower().Contains(freeText));


                    // Same company rules as material, chosen by the RMC-specific flag.
                    if (userCompanyEnabledForWB && userCompanyId.HasValue)
                    {
                        if (retrieveCompanyViaOutletForRMC)
                        {
                            rc = rc.Where(a => a.Outlet != null && a.Outlet.CompanyId.HasValue ? a.Outlet.CompanyId == userCompanyId : true);
                        }
                        else
                        {
                            rc = rc.Where(a => a.RMCOrder.Account != null ? a.RMCOrder.Account.CompanyId == userCompanyId : true);
                        }
                    }

                    // As for material, only the first non-deleted item of each job is used, and
                    // dates are cut to the day before grouping by order, day, product and notes.
                    var rcJobsQry = from a in rc
                                    join mj in dc.RMCJobItems on a.Id equals mj.RMCJobId into mj1
                                    from mji in mj1.Where(x => x.Deleted == false).Take(1)
                                    select new { a.RMCOrderId, Date = (a.Date == null ? (DateTime?)null : a.Date.Value.Date), a.RMCOrder.OrderNo, AccountName = a.RMCOrder.Account.Name, a.RMCOrder.DeliveryAddressName, ShortNotes = ShowOSGrpShortNotes ? a.ShortNotes : "", ProductId = mji.Product.Id, ProductCode = mji.Product.Code, ProductDescription = mji.Product.Description, a.Qty, a.Status } into mj
                                    orderby mj.OrderNo
                                    group mj by new { mj.RMCOrderId, mj.Date, mj.OrderNo, mj.AccountName, mj.DeliveryAddressName, mj.ShortNotes, mj.ProductId, mj.ProductCode, mj.ProductDescription } into g
                                    select new OrderItem
                                    {
                                        Id = g.Key.RMCOrderId,
                                        Type = OperationJobType.RMC,
                                        OrderNo = g.Key.OrderNo.ToString(),
                                        AccountName = g.Key.AccountName,
                                        DeliveryAddressName = g.Key.DeliveryAddressName,
                                        FirstDateIn = g.Key.Date,
                                        ProductId = g.Key.ProductId,
                                        Product = g.Key.ProductCode,
                                        ProductDescription = g.Key.ProductDescription,
                                        ShortNotes = g.Key.ShortNotes,
                                        RequestedQty = dc.RMCJobs.Where(a => a.RMCOrderId == g.Key.RMCOrderId && a.Deleted == false && a.WeighbridgeJobId != null && (a.Status == (int)RMCJobStatus.SentToWeighbridge || a.Status == (int)RMCJobStatus.SentToApp)).Select(a => a.WeighbridgeJob.WeighbridgeJobItems.Where(y => y.Deleted == false && y.ProductId == g.Key.ProductId).Sum(t => t.RequestedQty)).Sum(),
                                        CompleteQty = dc.RMCJobs.Where(a => a.RMCOrderId == g.Key.RMCOrderId && a.Deleted == false && a.WeighbridgeJobId != null && (a.Status == (int)RMCJobStatus.SentToWeighbridge || a.Status == (int)RMCJobStatus.SentToApp)).Select(a => a.WeighbridgeJob.WeighbridgeJobItems.Where(y => y.Deleted == false && y.ProductId == g.Key.ProductId).Sum(t => t.QtyUnits)).Sum(),
                                        OrderQty = g.Sum(x => x.Qty),
                                        Tonnage = g.Where(x => x.Status != (int)RMCJobStatus.Cancelled && x.Status != (int)RMCJobStatus.SentToWeighbridge && x.Status != (int)RMCJobStatus.SentToApp).Sum(x => x.Qty),
                                        JobsOS = g.Count(x => x.Status != (int)RMCJobStatus.Cancelled && x.Status != (int)RMCJobStatus.SentToWeighbridge && x.Status != (int)RMCJobStatus.SentToApp)
                                    };

                    // Configuration switch that drops RMC groups with nothing outstanding.
                    if (AppConfig.Value.Weighbridge.HideNoneOutstandingItems)
                    {
                        rcJobsQry = rcJobsQry.Where(x => x.JobsOS > 0);
                    }

                    // Caps the RMC source at 250 grouped rows.
                    resRMCJobs = rcJobsQry.Take(250).ToList();
                }

                // The skip path has no own-vehicle or supplier filter. It filters location and
                // outlets on TippOutletId, and it takes the product from the order rather than
                // from job items.
                if (modules.Contains("skip"))
                {

                    // A skip job qualifies only if it has no non-deleted weighbridge job and no
                    // tipping ticket number, null or empty. It must not be sent to the app,
                    // complete, awaiting quantity or cancelled, and its type must not be Delivery
                    // or Collection.
                    var sc = dc.SkipJobs.Where(a => !a.Deleted && !a.SkipOrder.Account.Deleted && !a.SkipOrder.Address.Deleted && a.VehicleScheduleId == null && !a.WeighbridgeJobs.Any(j => j.Deleted == false) && (a.TippTicketNo == null || a.TippTicketNo == "") && (a.Status != (int)SkipJobStatus.SentToApp && a.Status != (int)SkipJobStatus.Complete && a.Status != (int)SkipJobStatus.AwaitingQty && a.Status != (int)SkipJobStatus.Cancelled) && (a.Type != (int)SkipJobType.Delivery && a.Type != (int)SkipJobType.Collection));


                    if (_fromDate != null)
                        sc = sc.Where(a => a.Date >= _fromDate);

                    if (_toDate != null)
                        sc = sc.Where(a => a.Date < _toDate);

                    // Location scoping here uses the tipping outlet. A job with no tipping outlet
                    // still passes when locationId is set.
                    if (!showAcrossAllLocations)
                        sc = sc.Where(a => locationId != null && (a.TippOutletId == null || outletIds.Contains(a.TippOutletId.Value)));

                    if (selectedOutletIds.Any())
                        sc = sc.Where(a => a.TippOutletId.HasValue && selectedOutletIds.Contains(a.TippOutletId.Value));

                    // Setting-driven: removes service-type jobs as well.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhideservicejobs", dc), false))
                    {
                        sc = sc.Where(a => a.Type != (int)SkipJobType.Service);
                    }

                    // The skip text search does not look at an original ticket number, and the
                    // whole match also requires the status not to be awaiting quantity.
                    if (!string.IsNullOrEmpty(freeText))
                        sc = sc.Where(a => (a.TicketNo.Contains(freeText) || a.SkipOrder.Account.AccountNo.ToLower().Contains(freeText) || a.SkipOrder.Account.Name.ToLower().Contains(freeText) || a.SkipOrder.DeliveryAddressName.ToLower().Contains(freeText) || a.SkipOrder.DeliveryAddressLine1.ToLower().Contains(freeText) || a.SkipOrder.DeliveryAddressPostcode.ToLower().Contains(freeText)) && a.Status != (int)SkipJobStatus.AwaitingQty);

                    // Company scoping uses the job's Outlet, while the location and outlet filters
                    // above use TippOutletId.
                    if (userCompanyEnabledForWB && userCompanyId.HasValue)
                    {
                        if (retrieveCompanyViaOutletForSkip)
                        {
                            sc = sc.Where(a => a.Outlet != null && a.Outlet.CompanyId.HasValue ? a.Outlet.CompanyId == userCompanyId : true);
                        }
                        else
                        {
                            sc = sc.Where(a => a.SkipOrder.Account != null ? a.SkipOrder.Account.CompanyId == userCompanyId : true);
                        }
                    }

                    // Groups skip jobs with no item join. The date key uses the vehicle schedule
                    // date when one is linked, otherwise the job date, and it is not cut to the
                    // day. A missing account gives an empty name, and a missing product gives an
                    // empty code. JobsOS is simply the number of jobs in the group.
                    var skipJobsQry = from a in sc
                                      group a by new { Id = a.OrderId, Date = (a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date), a.SkipOrder.OrderNo, AccountName = a.SkipOrder.Account == null ? "" : a.SkipOrder.Account.Name, a.SkipOrder.DeliveryAddressName, ProductId = a.SkipOrder.ProductId, Product = (a.SkipOrder.ProductId.HasValue ? a.SkipOrder.Product.Code : ""), ShortNotes = ShowOSGrpShortNotes ? a.ShortNotes : "" }
                                          into g
                                          orderby g.Key.OrderNo
                                          select new OrderItem
                                          {
                                              Id = g.Key.Id,
                                              Type = OperationJobType.Skip,
                                              OrderNo = g.Key.OrderNo,
                                              AccountName = g.Key.AccountName,
                                              DeliveryAddressName = g.Key.DeliveryAddressName,
                                              ProductId = g.Key.ProductId,
                                              Product = g.Key.Product,
                                              FirstDateIn = g.Key.Date,
                                              JobsOS = g.Count(),
                                              ShortNotes = g.Key.ShortNotes
                                          };

                    // Configuration switch mirroring the other sources.
                    if (AppConfig.Value.Weighbridge.HideNoneOutstandingItems)
                    {
                        skipJobsQry = skipJobsQry.Where(x => x.JobsOS > 0);
                    }

                    // Caps the skip source at 250 grouped rows.
                    resSkipJobs = skipJobsQry.Take(250).ToList();

                }

                // Combines the three source lists in the order material, RMC, skip. With no
                // recognised sort column, this order is what the caller receives.
                res = resMatJobs.Union(resRMCJobs).Union(resSkipJobs).ToList();


                // Only the exact string "asc" sorts ascending; any other value, including null,
                // sorts descending. An unrecognised sortBy returns the combined list unsorted in
                // either direction.
                if (sortWay == "asc")
                {
                    switch (sortBy)
                    {
                        case "Date":
                            return res.OrderBy(a => a.FirstDateIn).ToList();
                        // RMC rows never set AccountNo, so they sort together, apart from rows
                        // that carry an account number.
                        case "ClientCode":
                            return res.OrderBy(a => a.AccountNo).ToList();
                        // "TicketNo" sorts by the row's Id, which holds the order id, not a ticket
                        // number.
                        case "TicketNo":
                            return res.OrderBy(a => a.Id).ToList();
                        case "AddressName":
                            return res.OrderBy(a => a.DeliveryAddressName).ToList();
                        case "Product":
                            return res.OrderBy(a => a.Product).ToList();
                    }

                    return res;
                }
                else
                {
                    switch (sortBy)
                    {
                        case "Date":
                            return res.OrderByDescending(a => a.FirstDateIn).ToList();
                        case "ClientCode":
                            return res.OrderByDescending(a => a.AccountNo).ToList();
                        case "TicketNo":
                            return res.OrderByDescending(a => a.Id).ToList();
                        case "AddressName":
                            return res.OrderByDescending(a => a.DeliveryAddressName).ToList();
                        case "Product":
                            return res.OrderByDescending(a => a.Product).ToList();
                    }

                    return res;
                }
            }
            else
                return res;

        }
    }
}
