/*
 * Builds the weighbridge ticket list by merging jobs from up to four job modules (material, RMC,
 * skip and trade) into one list of JobItem rows. GetTickets first normalises the filters, turning
 * the date strings into a range, vehicle and outlet codes into ids, and the location into a
 * comma-separated list of its outlet ids. It then calls one stored procedure per active module,
 * with the same prepared filters, and maps each result row into a JobItem. The four lists are
 * combined with Union and sorted by the requested column and direction. Any exception is logged
 * and whatever list was built so far is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Returns the merged and sorted ticket list, or an empty list when no module list is
        /// configured or when preparation or the first fetch fails. The data context dc is used
        /// both for the stored procedures and for the per-row item lookups, so it must stay open
        /// until this method returns.
        /// </summary>
        public static List<JobItem> GetTickets(bool scheduled, string fromDate, string toDate, string vehicle, string outlets,
            string freeText, int? locationId, string sortBy, string sortWay, GetTickets_Params param, ZalroniaDataContext dc)
        {
            // Starts empty and is only filled at the combining step. The final return therefore
            // gives an empty list if the modules are null or if an exception occurs before
            // combining.
            List<JobItem> temp = new List<JobItem>();
            // When no module list is set, no query runs at all and the empty list is returned.
            if (param.Settings.Modules != null)
            {
                // Everything from filter parsing to sorting sits in one try block, so a bad filter
                // value or a failing procedure call ends in a logged error rather than an
                // exception to the caller.
                try
                {
                    //===========================================
                    //  Parameters preparation
                    //===========================================
                    DateTime? fromD = fromDate.ToNullDateTime();
                    //if dates contains no value, and user enter value into freetext field, contine execution and load all data, else set is to today
                    if (!fromD.HasValue && String.IsNullOrEmpty(freeText)) { fromD = DateTime.Today; }

                    // The to-date default depends on freeText in the same way as the from-date
                    // default. With neither dates nor free text, the range is today to tomorrow.
                    // With free text and no dates, both ends stay null and go to the procedures as
                    // null.
                    DateTime? toD = toDate.ToNullDateTime();
                    //if dates contains no value, and user enter value into freetext field, contine execution and load all data, else set is to tomorrow
                    if (!toD.HasValue && String.IsNullOrEmpty(freeText)) { toD = DateTime.Today.AddDays(1); }
                    else if (toD.HasValue) { toD = toD.Value.AddDays(1); }

                    // The vehicle code is resolved to an id here, and that id is passed to all
                    // four procedures.
                    int? vehicleId = VehicleHelper.GetVehicleIdFromCode(vehicle, dc);
                    // A null outlets string throws here, and the catch below then returns the
                    // still-empty list.
                    string[] outletsArr = outlets.Split(',');
                    List<int> outletList = new List<int>();
                    // Each comma-separated code is looked up on its own, and codes that resolve to
                    // nothing are dropped silently. For example, if codes A and B resolve to 3 and
                    // 7 and code X does not resolve, outletIds becomes "3,7".
                    foreach (string o in outletsArr)
                    {
                        var oId = OutletHelper.GetOutletIdFromCode(o, dc);
                        if (oId != null)
                        {
                            outletList.Add(oId.Value);
                        }
                    }
                    // If no code resolves, this is an empty string. Each procedure call then
                    // passes null for the outlet filter instead.
                    string outletIds = string.Join(",", outletList);

                    // Collects the ids of the non-deleted outlets that belong to the given
                    // location. They are joined into a comma-separated string in the same form as
                    // outletIds.
                    List<int> locationIdList = dc.Outlets.Where(a => a.LocationId == locationId && a.Deleted == false).Select(a => a.Id).ToList();
                    string locationIds = string.Join(",", locationIdList);

                    // Lower-casing happens after the date defaults have already checked freeText
                    // for emptiness. A null freeText passes those checks but throws here, which
                    // sends control to the catch.
                    freeText = freeText.ToLower();

                    //===========================================
                    //  Data fetch
                    //===========================================
                    List<JobItem> res1 = new List<JobItem>();
                    // Each module fills its own list. A module that is not active leaves its list
                    // empty, so the Union below still works with it.
                    List<JobItem> res2 = new List<JobItem>();
                    List<JobItem> res3 = new List<JobItem>();
                    List<JobItem> res4 = new List<JobItem>();

                    //
                    //  MATERIAL FETCH
                    //
                    if (param.Settings.Modules.Contains("material"))
                    {   //if materials module isn't active, skip this section

                        // The material and RMC procedures take the same thirteen arguments in the
                        // same order, including the material-specific hide and supplier settings
                        // and the scheduled flag.
                        var sp_res1 = dc.sp_Get_MaterialJobsForWeighbridge(
                            fromD,
                            toD,
                            param.Settings.HideMaterialsCompletionOnHold,
                            param.Settings.ShowAcrossAllLocations,
                            param.Settings.AllowMaterialWithSupplier,
                            scheduled,
                            param.Settings.FullSearchTicketNo,
                            !string.IsNullOrWhiteSpace(outletIds) ? outletIds : null,
                            vehicleId,
                            locationId,
                            locationIds,
                            freeText,
                            param.Settings.UserCompanyId
                        );

                        // MultipleProductsDesc runs a further query against dc for every result
                        // row, fetching that job's non-deleted MaterialJobItems. Id.Value and
                        // StatusId.Value throw if the procedure returns a null in either column.
                        var res1_temp = sp_res1.AsEnumerable().Select(a => new JobItem()
                        {
                            Id = a.Id.Value,
                            StatusId = a.StatusId,
                            Type = OperationJobType.Material,
                            TicketNo = a.TicketNo,
                            Customer = a.AccountNo,
                            DeliveryAddressShort = a.DeliveryAddressName,
                            DeliveryAddressName = a.DeliveryAddressName,
                            DeliveryAddressLine1 = a.DeliveryAddressLine1,
                            Zone = a.ZoneCode,
                            Product = a.ProductCode,
                            ProductDescription = a.ProductDescription,
                            MultipleProductsDesc = GetMaterialMultipleProductCode(dc.MaterialJobItems.Where(y => y.MaterialJobId == a.Id && y.Deleted == false).ToList()),
                            UnitOfSaleIn = a.UnitOfSaleCode,
                            DateIn = a.Date,
                            ShortNotes = a.ShortNotes,
                            DisplayShortNotes = ((a.ShortNotes != null && a.ShortNotes != "") ? "block" : "none"),
                            Notes = a.Notes,
                            IsCash = a.IsCash.GetValueOrDefault().ToString(),
                            Vehicle = a.Vehicle,
                            Driver = a.DriversName,
                            JobItems = a.JobItems.GetValueOrDefault(),
                            IsMobileComplete = a.IsMobileComplete.GetValueOrDefault().ToString(),
                            Miles = a.Miles,
                            RequestedTime = a.RequestedTime,
                            EstTimeToSite = a.EstTimeToSite,
                            TimeEstZoneRate = a.TimeEstZoneRate,
                            StatusColorIn = a.StatusId.Value,
                            StatusMobileIn = a.StatusMobile,
                            MobileReceived = a.MobileReceived.GetValueOrDefault(),
                            FromAccessTime = a.FromAccessTime,
                            ToAccessTime = a.ToAccessTime
                        });
                        // ToList forces the projection here, so the per-row item queries run while
                        // dc is still in use by this method.
                        res1 = res1_temp.ToList();
                    }
                    //
                    //  RMC FETCH
                    //
                    if (param.Settings.Modules.Contains("rmc"))
                    {   //if rmc module isn't active, skip this section

                        // Passes the same arguments as the material fetch, including the
                        // material-named hide and supplier settings.
                        var sp_res2 = dc.sp_Get_RMCJobsForWeighbridge(
                            fromD,
                            toD,
                            param.Settings.HideMaterialsCompletionOnHold,
                            param.Settings.ShowAcrossAllLocations,
                            param.Settings.AllowMaterialWithSupplier,
                            scheduled,
                            param.Settings.FullSearchTicketNo,
                            !string.IsNullOrWhiteSpace(outletIds) ? outletIds : null,
                            vehicleId,
                            locationId,
                            locationIds,
                            freeText,
                            param.Settings.UserCompanyId
                        );

                        // Mirrors the material mapping field for field. The type is RMC, and the
                        // extra product description comes from non-deleted RMCJobItems.
                        var res2_temp = sp_res2.AsEnumerable().Select(a => new JobItem()
                        {
                            Id = a.Id.Value,
                            StatusId = a.StatusId,
                            Type = OperationJobType.RMC,
                            TicketNo = a.TicketNo,
                            Customer = a.AccountNo,
                            DeliveryAddressShort = a.DeliveryAddressName,
                            DeliveryAddressName = a.DeliveryAddressName,
                            DeliveryAddressLine1 = a.DeliveryAddressLine1,
                            Zone = a.ZoneCode,
                            Product = a.ProductCode,
                            ProductDescription = a.ProductDescription,
                            MultipleProductsDesc = GetRMCMultipleProductCode(dc.RMCJobItems.Where(y => y.RMCJobId == a.Id && y.Deleted == false).ToList()),
                            UnitOfSaleIn = a.UnitOfSaleCode,
                            DateIn = a.Date,
                            ShortNotes = a.ShortNotes,
                            DisplayShortNotes = ((a.ShortNotes != null && a.ShortNotes != "") ? "block" : "none"),
                            Notes = a.Notes,
                            IsCash = a.IsCash.GetValueOrDefault().ToString(),
                            Vehicle = a.Vehicle,
                            Driver = a.DriversName,
                            JobItems = a.JobItems.GetValueOrDefault(),
                            IsMobileComplete = a.IsMobileComplete.GetValueOrDefault().ToString(),
                            Miles = a.Miles,
                            RequestedTime = a.RequestedTime,
                            EstTimeToSite = a.EstTimeToSite,
                            TimeEstZoneRate = a.TimeEstZoneRate,
                            StatusColorIn = a.StatusId.Value,
                            StatusMobileIn = a.StatusMobile,
                            MobileReceived = a.MobileReceived.GetValueOrDefault(),
                            FromAccessTime = a.FromAccessTime,
                            ToAccessTime = a.ToAccessTime,
                        });
                        // Materialises the RMC rows and their per-row item queries at this point.
                        res2 = res2_temp.ToList();
                    }
                    //
                    //  SKIP FETCH
                    //
                    if (param.Settings.Modules.Contains("skip"))
                    {   //if skip module isn't active, skip this section

                        // The skip procedure has its own argument list. It takes
                        // HideSkipServiceJobs in place of the material settings, leaves out the
                        // supplier flag and adds DefaultProductCode as the last argument.
                        var sp_res3 = dc.sp_Get_SkipJobsForWeighbridge(
                            fromD,  //from date
                            toD,    //to date
                            param.Settings.HideSkipServiceJobs, //Hide skip service jobs
                            param.Settings.ShowAcrossAllLocations, //show across all locations
                            scheduled,  //is scheduled
                            param.Settings.FullSearchTicketNo, //Full Search Ticket no
                            !string.IsNullOrWhiteSpace(outletIds) ? outletIds : null, //outlets
                            vehicleId, //vehicle id
                            locationId, //location id (branch id)
                            locationIds,
                            freeText,
                            param.Settings.UserCompanyId,
                            param.Settings.DefaultProductCode
                        );

                        // Skip rows set UnitOfSaleIdIn from JobType instead of a unit code, and
                        // leave ProductDescription, MultipleProductsDesc and DisplayShortNotes
                        // unset. A null StatusId becomes 0 here rather than throwing.
                        var res3_temp = sp_res3.AsEnumerable().Select(a => new JobItem()
                        {
                            Id = a.Id.Value,
                            StatusId = a.StatusId,
                            Type = OperationJobType.Skip,
                            TicketNo = a.TicketNo,
                            Customer = a.AccountNo,
                            DeliveryAddressShort = a.DeliveryAddressName,
                            DeliveryAddressName = a.DeliveryAddressName,
                            DeliveryAddressLine1 = a.DeliveryAddressLine1,
                            Zone = a.ZoneCode,
                            Product = a.ProductCode,
                            UnitOfSaleIdIn = a.JobType,
                            DateIn = a.Date,
                            ShortNotes = a.ShortNotes,
                            Notes = a.Notes,
                            IsCash = a.IsCash.GetValueOrDefault().ToString(),
                            Vehicle = a.Vehicle,
                            Driver = a.DriversName,
                            JobItems = a.JobItems.GetValueOrDefault(),
                            IsMobileComplete = a.IsMobileComplete.GetValueOrDefault() ? "true" : "false",
                            StatusColorIn = a.StatusId.GetValueOrDefault(),
                            MobileReceived = a.MobileReceived.GetValueOrDefault(),
                            FromAccessTime = a.FromAccessTime,
                            ToAccessTime = a.ToAccessTime
                        });
                        // Materialises the skip rows.
                        res3 = res3_temp.ToList();
                    }

                    //
                    //  TRADE FETCH
                    //
                    if (param.Settings.Modules.Contains("trade"))
                    {   //if trade module isn't active, skip this section

                        // The trade procedure takes neither the scheduled flag nor any hide
                        // setting. The scheduled argument of this method therefore does not affect
                        // trade tickets.
                        var sp_res4 = dc.sp_Get_TradeJobsForWeighbridge(
                            fromD,  //from date
                            toD,    //to date
                            param.Settings.ShowAcrossAllLocations, //show across all locations
                            param.Settings.FullSearchTicketNo, //Full Search Ticket no
                            !string.IsNullOrWhiteSpace(outletIds) ? outletIds : null, //outlets
                            vehicleId, //vehicle id
                            locationId, //location id (branch id)
                            locationIds,
                            freeText,
                            param.Settings.UserCompanyId
                        );

                        // Trade rows use DeliveryAddressLine1 as the short address, and both
                        // ticket number and account number are turned into strings. Short notes
                        // and access times are set to empty strings and MobileReceived to false,
                        // so these columns are blank for trade tickets.
                        var res4_temp = sp_res4.AsEnumerable().Select(a => new JobItem()
                        {
                            Id = a.Id.Value,
                            StatusId = a.StatusId,
                            Type = OperationJobType.Trade,
                            TicketNo = a.TicketNo.ToString(),
                            Customer = a.AccountNo.ToString(),
                            DeliveryAddressShort = a.DeliveryAddressLine1,
                            DeliveryAddressName = a.DeliveryAddressName,
                            DeliveryAddressLine1 = a.DeliveryAddressLine1,
                            Zone = a.ZoneCode,
                            Product = a.ProductCode,
                            UnitOfSaleIdIn = a.JobType,
                            DateIn = a.Date,
                            ShortNotes = "",
                            Notes = a.Notes,
                            IsCash = a.IsCash.GetValueOrDefault().ToString(),
                            Vehicle = a.Vehicle,
                            Driver = a.DriversName,
                            JobItems = a.JobItems.GetValueOrDefault(),
                            IsMobileComplete = a.IsMobileComplete.GetValueOrDefault().ToString(),
                            StatusColorIn = a.StatusId.GetValueOrDefault(),
                            MobileReceived = false,
                            FromAccessTime = "",
                            ToAccessTime = ""
                        });
                        // Materialises the trade rows.
                        res4 = res4_temp.ToList();
                    }
                    //
                    //  DATA COMBINING
                    //
                    temp = res1.Union(res2).Union(res3).Union(res4).ToList();

                    // The comparison is exact and case-sensitive. Only "asc" gives ascending
                    // order, and any other value, including null, falls through to the descending
                    // switch below.
                    if (sortWay == "asc")
                    {
                        // Each case sorts on one JobItem field. An unknown or null sortBy returns
                        // the merged list in Union order.
                        switch (sortBy)
                        {
                            case "Date":
                                // Date ties are broken by StatusId in descending order, even in
                                // the ascending branch.
                                return temp.OrderBy(a => a.DateIn).ThenByDescending(a => a.StatusId).ToList();
                            case "TicketNo":
                                // The "TicketNo" column sorts by the numeric Id rather than by the
                                // TicketNo string.
                                return temp.OrderBy(a => a.Id).ToList();
                            case "AddressName":
                                return temp.OrderBy(a => a.DeliveryAddressName).ToList();
                            case "Product":
                                return temp.OrderBy(a => a.Product).ToList();
                            case "ClientCode":
                                return temp.OrderBy(a => a.Customer).ToList();
                            case "Vehicle":
                                return temp.OrderBy(a => a.Vehicle).ToList();
                            case "Driver":
                                return temp.OrderBy(a => a.Driver).ToList();
                            case "Zone":
                                return temp.OrderBy(a => a.Zone).ToList();
                            case "Unit":
                                // Sorts on UnitOfSale, which none of the four mappings above set
                                // directly.
                                return temp.OrderBy(a => a.UnitOfSale).ToList();
                            case "Time":
                                // Time, estimated time to site and estimated dispatch time are
                                // ordered by the values the procedures return. Skip and trade rows
                                // do not set them, so they keep their defaults.
                                return temp.OrderBy(a => a.RequestedTime).ToList();
                            case "EstTimeToSite":
                                return temp.OrderBy(a => a.EstTimeToSite).ToList();
                            case "EstDispatchTime":
                                return temp.OrderBy(a => a.TimeEstZoneRate).ToList();
                            case "ShortNotes":
                                return temp.OrderBy(a => a.ShortNotes).ToList();
                            default:
                                // Returns the combined list unsorted.
                                return temp;
                        }
                    }
                    // Reached for every sortWay other than "asc". It uses the same columns as the
                    // ascending branch, each sorted in descending order.
                    switch (sortBy)
                    {
                        case "Date":
                            // As in ascending order, rows with the same date are ordered by
                            // StatusId descending.
                            return temp.OrderByDescending(a => a.DateIn).ThenByDescending(a => a.StatusId).ToList();
                        case "TicketNo":
                            // Sorts by Id, in line with the ascending "TicketNo" case.
                            return temp.OrderByDescending(a => a.Id).ToList();
                        case "AddressName":
                            return temp.OrderByDescending(a => a.DeliveryAddressName).ToList();
                        case "Product":
                            return temp.OrderByDescending(a => a.Product).ToList();
                        case "ClientCode":
                            return temp.OrderByDescending(a => a.Customer).ToList();
                        case "Vehicle":
                            return temp.OrderByDescending(a => a.Vehicle).ToList();
                        case "Driver":
                            return temp.OrderByDescending(a => a.Driver).ToList();
                        case "Zone":
                            return temp.OrderByDescending(a => a.Zone).ToList();
                        case "Unit":
                            return temp.OrderByDescending(a => a.UnitOfSale).ToList();
                        case "Time":
                            return temp.OrderByDescending(a => a.RequestedTime).ToList();
                        case "EstTimeToSite":
                            return temp.OrderByDescending(a => a.EstTimeToSite).ToList();
                        case "EstDispatchTime":
                            return temp.OrderByDescending(a => a.TimeEstZoneRate).ToList();
                        case "ShortNotes":
                            return temp.OrderByDescending(a => a.ShortNotes).ToList();
                        default:
                            // Returns the combined list unsorted, as in the ascending default.
                            return temp;
                    }
                }
                catch (Exception e)
                {
                    // Logs the message and stack trace as one string, then falls through to the
                    // final return. If the error came while sorting, temp already holds the
                    // combined unsorted list, and that is what the caller receives.
                    LogHelper.LogEventTo4Net("FenbeNia.WeighbridgeHelper.GetTickets() error " + e.Message.ToString() + e.StackTrace);
                }
            }

            // Reached only when the module list is null or after a caught exception. Every
            // successful path returns from inside one of the sort switches.
            return temp;
        }
    }
}
