/*
 * Builds the ticket review list by querying four kinds of work (material job items, RMC job items,
 * skip jobs and vehicle-type weighbridge jobs), turning each match into a TicketsReviewItemVM and
 * merging them into one ordered, indexed TicketsReviewVM with totals. GetData parses the raw
 * filter strings once, resolves codes to ids and outlet lists, then passes the same filter set to
 * each per-type reader. Each reader narrows a database query, caps it at 500 or 1000 rows or jobs,
 * and builds display fields from the job and its weighbridge data. Every reader works through the
 * single data context passed in, including the extra per-row lookups of weighbridge and
 * transaction items. ChangeHoldState and SaveNotesRow write hold flags and notes back to one job
 * chosen by id and job type, through the same kind of context.
 */
using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;

using System;
using System.Collections.Generic;
using System.Linq;

using FenbeNia.Models.Modules;
using FenbeNia.Lookups;

namespace FenbeNia
{
    /// <summary>
    /// Holds only static methods and no fields; each call works solely on the data context it is
    /// given, so the caller owns that context and its lifetime.
    /// </summary>
    public class TicketsReviewHelper
    {
        #region " Data "

        /// <summary>
        /// Returns one combined review list. Date strings are parsed with ToNullDateTime, and only
        /// job types whose get flag is true are read. Afterwards the merged items get totals, a
        /// final ordering and a sequential InternalIndex.
        /// </summary>
        public static TicketsReviewVM GetData(string _accountNo, string _addressNo, string _fromDate, string _toDate,
            string _vehicle, string _areaCode, string _zoneCode, string _freeText, List<FilterDataItem> _outlets, List<FilterDataItem> _products,
            bool showLinkToExtraCharges, bool limitJobsToUsersLocations, List<int> LocationIds, 
            bool getMaterial, bool getRMC, bool getSkips, bool getAddHoc,
            bool hasUserOutlets, List<int> userOutlets, string trackingUrl, bool advancedMapping, ZalroniaDataContext dc)
        {
            // The material reader replaces Items below, so whatever list this view model starts
            // with only survives when getMaterial is false.
            var result = new TicketsReviewVM();

            // PARSE AND VALIDATE INPUTS

            DateTime? _ToDate = _toDate.ToNullDateTime();
            DateTime? _FromDate = _fromDate.ToNullDateTime();

            // Each of these lookups may give null, and each reader then applies no account,
            // address, area or zone filter respectively.
            int? AccId = AccountHelper.GetAccountIdFromAccountNo(_accountNo, dc, false);
            int? AddId = AddressHelper.GetAddressIdFromAddressNo(_addressNo, dc);
            int? areaId = AreaHelper.GetAreaIdFromCode(_areaCode, dc);
            int? zoneId = ZoneHelper.GetZoneIdFromCode(_zoneCode, dc);

            // find out if only todays data is being requested
            bool OnlyToday = (_FromDate == DateTime.Now.Date && _ToDate == DateTime.Now.Date);

            // OnlyToday was worked out before these defaults, so a request with no dates covers
            // today (midnight to next midnight) but OnlyToday stays false: the row cap is 1000 and
            // loading times include the day.
            if (!_FromDate.HasValue)
            {
                _FromDate = DateTime.Now.Date;
            }

            // The upper bound is always midnight after the last wanted day, because every reader
            // compares with <. Example: a to-date of 05/03 becomes 06/03 00:00, which keeps jobs
            // dated any time on 05/03.
            if (!_ToDate.HasValue)
            {
                _ToDate = DateTime.Now.Date.AddDays(1);
            }
            else
            {
                // adjust date = to >= date to  <
                _ToDate = _ToDate.Value.AddDays(1);
            }

            List<int> outletIds = new List<int>();
            // User outlets replace the filter when the user has outlets and nothing is ticked; a
            // null or empty outlet list counts as nothing ticked, since All is true for an empty
            // list. Otherwise the ticked ids are used, and an empty result means the readers apply
            // no outlet filter.
            if(hasUserOutlets && 
                (_outlets == null || _outlets.All(o => o.Checked == false)))
            {
                outletIds = userOutlets; 
            } else
            {
                outletIds = _outlets != null ? _outlets.Where(o => o.Checked).Select(o => o.Id).ToList() : new List<int>();
            }
            
            // Empty when LocationIds is empty, and every reader skips the location limit on an
            // empty list even when limitJobsToUsersLocations is true.
            List<int> userLocationOutletIds = GetOutletIdsForUsersLocations(LocationIds, dc);

            // Only ticked products count; an empty list means no product filter at all.
            List<int> productIds = _products != null ? _products.Where(p => p.Checked).Select(p => p.Id).ToList() : new List<int>();

            // MATERIALS

            if (getMaterial)
            {
                // Assignment rather than AddRange, so this block has to run before the other job
                // types or it would discard their tickets.
                result.Items = GetMaterialTickets(AccId, AddId, _FromDate, _ToDate, _vehicle, areaId, zoneId, _freeText, outletIds, productIds,
                    OnlyToday, showLinkToExtraCharges, limitJobsToUsersLocations, userLocationOutletIds, trackingUrl, advancedMapping, dc);
            }

            // RMCS

            if (getRMC)
            {
                // Each reader applies its own cap, so the merged list is not bounded by a single
                // cap of 500 or 1000.
                result.Items.AddRange(GetRMCTickets(AccId, AddId, _FromDate, _ToDate, _vehicle, areaId, zoneId, _freeText, outletIds, productIds,
                   OnlyToday, showLinkToExtraCharges, limitJobsToUsersLocations, userLocationOutletIds, trackingUrl, advancedMapping, dc));
            }

            // SKIPS

            if (getSkips)
            {
                result.Items.AddRange(GetSkipTickets(AccId, AddId, _FromDate, _ToDate, _vehicle, areaId, zoneId, _freeText, outletIds, productIds,
                    OnlyToday, showLinkToExtraCharges, limitJobsToUsersLocations, userLocationOutletIds, trackingUrl, advancedMapping, dc));
            }

            // ADDHOCS

            if (getAddHoc)
            {
                result.Items.AddRange(GetAddHocTickets(AccId, AddId, _FromDate, _ToDate, _vehicle, areaId, zoneId, _freeText, outletIds, productIds,
                    OnlyToday, showLinkToExtraCharges, limitJobsToUsersLocations, userLocationOutletIds, trackingUrl, advancedMapping, dc));
            }

            // When nothing matched, the three totals keep whatever values the view model starts
            // with.
            if (result.Items.Any())
            {
                // FINAL SORT
                result.Items = result.Items.OrderBy(a => a.Date).ThenByDescending(a => a.JobId).ToList();

                result.NoOfTicketsValue = result.Items.Count();
                // Tickets without a nett weight carry 0 here, so they add nothing to the actual
                // total, while a skip with no collected quantity adds 1 to the quantity total.
                result.TotalQuantityValue = result.Items.Sum(a => a.QtyValue);
                result.TotalActualQuantityValue = result.Items.Sum(a => a.ActualQtyValue);
            }
            
            // This ordering compares the LoadingTime text, not a date. LINQ OrderBy is stable, so
            // tickets with equal text, including those whose reader never set LoadingTime, keep
            // the date then descending JobId order from the sort above.
            result.Items = result.Items.OrderBy(mji => mji.LoadingTime).ToList();

            // INDEX EVERYTHING IN A UNIQUE ORDER

            long counter = 0;
            // InternalIndex follows the final list order, numbering tickets 0, 1, 2 and so on
            // within this one result.
            foreach (var mji in result.Items)
            {
                mji.InternalIndex = counter;
                counter++;
            }

            return result;
        }

        #region " Private "

        /// <summary>
        /// Reads material job items and turns each into a ticket, using the item's weighbridge job
        /// item to supply the ticket number, weights and timings. Filters narrow the query only
        /// when their value is present. Items whose product is a multiload or partload are dropped
        /// at the end, after the ticket has been built.
        /// </summary>
        private static List<TicketsReviewItemVM> GetMaterialTickets(int? AccId, int? AddId, DateTime? fromDate, DateTime? toDate,
            string _vehicle, int? areaId, int? zoneId, string _freeText, List<int> outletIds, List<int> productIds,
            bool OnlyToday, bool showLinkToExtraCharges, bool limitJobsToUsersLocations, List<int> userLocationOutletIds,
            string trackingUrl, bool advancedMapping, ZalroniaDataContext dc)
        {
            List<TicketsReviewItemVM> result = new List<TicketsReviewItemVM>();
            // Deleted items and deleted jobs are excluded, as are jobs that are
            // AwaitingRematerial, Open or Rejected. Requiring an order with an account lets the
            // ticket code read the account name without a null check.
            var joblist = dc.MaterialJobItems.Where(mji => mji.Deleted == false
                && mji.MaterialJob != null 
                && mji.MaterialJob.Deleted == false
                && mji.MaterialJob.MaterialOrder != null
                && mji.MaterialJob.MaterialOrder.Account != null
                && mji.MaterialJob.Status != (int)JobStatusType.AwaitingRematerial
                && mji.MaterialJob.Status != (int)JobStatusType.Open
                && mji.MaterialJob.Status != (int)JobStatusType.Rejected
            );

            // DATE
            if (fromDate.HasValue)
            {
                // The job's day is the vehicle schedule date when the job has a schedule carrying
                // a date, else the job's own Date; the upper bound uses the same choice.
                joblist = joblist.Where(mji => mji.MaterialJob.VehicleSchedule != null && mji.MaterialJob.VehicleSchedule.Date.HasValue ? mji.MaterialJob.VehicleSchedule.Date >= fromDate : mji.MaterialJob.Date >= fromDate);
            }
            if (toDate.HasValue)
            {
                joblist = joblist.Where(mji => mji.MaterialJob.VehicleSchedule != null && mji.MaterialJob.VehicleSchedule.Date.HasValue ? mji.MaterialJob.VehicleSchedule.Date < toDate : mji.MaterialJob.Date < toDate);
            }

            // OUTLETS
            if (outletIds.Any())
            {
                // Jobs without an outlet are excluded whenever an outlet filter applies.
                joblist = joblist.Where(mji => mji.MaterialJob.OutletId.HasValue ? outletIds.Contains(mji.MaterialJob.OutletId.Value) : false);
            }

            // LIMIT TO USERS OUTLETS
            if (limitJobsToUsersLocations && userLocationOutletIds.Any())
            {
                // Applied on top of the outlet filter, so a job must be in both lists when both
                // are in use.
                joblist = joblist.Where(mji => mji.MaterialJob.OutletId.HasValue ? userLocationOutletIds.Contains(mji.MaterialJob.OutletId.Value) : false);
            }

            // PRODUCTS
            if (productIds.Any())
            {
                // Matched per job item, so items of one job can be kept or dropped separately.
                joblist = joblist.Where(mji => mji.ProductId.HasValue ? productIds.Contains(mji.ProductId.Value) : false);
            }

            // ACCOUNT
            if (AccId != null)
                joblist = joblist.Where(mji => mji.MaterialJob != null && mji.MaterialJob.MaterialOrder != null ? mji.MaterialJob.MaterialOrder.AccountId == AccId.Value : true);

            // ADDRESS
            if (AddId != null)
                joblist = joblist.Where(mji => mji.MaterialJob != null && mji.MaterialJob.MaterialOrder != null ? mji.MaterialJob.MaterialOrder.AddressId == AddId.Value : true);

            // AREA
            if (areaId != null)
            {
                // Area and zone are taken from the material order, not from the job.
                joblist = joblist.Where(mji => mji.MaterialJob.MaterialOrder.AreaId == areaId);
            }

            // ZONE
            if (zoneId != null)
            {
                joblist = joblist.Where(mji => mji.MaterialJob.MaterialOrder.ZoneId == zoneId);
            }


            // VEHICLE 
            if (!string.IsNullOrWhiteSpace(_vehicle))
            {
                // The registration compared comes, in order, from the weighbridge job's vehicle,
                // then the schedule's vehicle, then the job's own Vehicle text; the first source
                // that exists decides even when it does not match. Comparison is exact equality.
                joblist = joblist.Where(mji => mji.MaterialJob.WeighbridgeJob != null && mji.MaterialJob.WeighbridgeJob.Vehicle != null ? mji.MaterialJob.WeighbridgeJob.Vehicle.Registration == _vehicle : mji.MaterialJob.VehicleSchedule != null && mji.MaterialJob.VehicleSchedule.Vehicle != null ? mji.MaterialJob.VehicleSchedule.Vehicle.Registration == _vehicle : mji.MaterialJob.Vehicle == _vehicle);
            }

            // FREETEXT SEARCH
            if (!string.IsNullOrWhiteSpace(_freeText))
            {
                // An item is kept when any one of these fields contains the text; the test is part
                // of the database query.
                joblist =
                    joblist.Where(
                        mji =>
                            mji.MaterialJob.TicketNo.Contains(_freeText) ||
                            mji.MaterialJob.CustOrderNo.Contains(_freeText) ||
                            mji.Product.Code.Contains(_freeText) ||
                            mji.Product.Description.Contains(_freeText) ||
                            mji.MaterialJob.MaterialOrder.Account.AccountNo.Contains(_freeText) ||
                            mji.MaterialJob.MaterialOrder.Account.Name.Contains(_freeText) ||
                            mji.MaterialJob.MaterialOrder.DeliveryAddressName.Contains(_freeText) ||
                            mji.MaterialJob.MaterialOrder.DeliveryAddressLine1.Contains(_freeText));
            }

            // ORDER BY AND LIMIT THE TAKE
            var jobItems = joblist.OrderBy(mji => mji.MaterialJob.VehicleSchedule != null ? mji.MaterialJob.VehicleSchedule.Date : mji.MaterialJob.Date)
                .ThenBy(mji => mji.MaterialJob.TimeEstZoneRate)
                .ThenByDescending(mj => mj.MaterialJob.Id)
                .ToList()
                .Take(OnlyToday ? 500 : 1000)
                .ToList();

            // The ToList before Take loads every matching item, then keeps the first 500 (today
            // only) or 1000 in memory, ordered by schedule date whenever a schedule exists else
            // job date, then TimeEstZoneRate text, then newest job id.
            foreach (var item in jobItems)
            {
                var sendToResult = true;

                // The item's own WeighbridgeJobItem link is used first; only when it is null does
                // a further query look for a non-deleted weighbridge item pointing back at this
                // material item.
                var wbJobitem = (item.WeighbridgeJobItem) ??
                                dc.WeighbridgeJobItems.FirstOrDefault(
                                    i => i.MaterialJobItemId == item.Id && i.Deleted == false);
                var ticket = new TicketsReviewItemVM {JobType = OperationJobType.material};

                // JobId is the material job id, the same key ChangeHoldState and SaveNotesRow look
                // up for the material type.
                ticket.JobId = item.MaterialJob.Id;
                ticket.JobItemId = item.Id;

                // With a weighbridge job: its VehicleOverride if not empty, else its vehicle's
                // registration, else empty. Without one: the schedule vehicle's registration, else
                // the job's Vehicle text. Unlike the vehicle filter, this considers
                // VehicleOverride first.
                ticket.VehicleReg = item.MaterialJob.WeighbridgeJob != null ? 
                                    (!string.IsNullOrEmpty(item.MaterialJob.WeighbridgeJob.VehicleOverride) ? 
                                        item.MaterialJob.WeighbridgeJob.VehicleOverride :
                                        (item.MaterialJob.WeighbridgeJob.Vehicle != null ? 
                                            item.MaterialJob.WeighbridgeJob.Vehicle.Registration : "")) :
                                    (item.MaterialJob.VehicleSchedule != null && item.MaterialJob.VehicleSchedule.Vehicle != null ? 
                                    item.MaterialJob.VehicleSchedule.Vehicle.Registration : item.MaterialJob.Vehicle);

                // A weighbridge job supplies the printed ticket number and a link to the
                // weighbridge screen, with status=complete& added for a complete job; e.g.
                // complete job 42 links to ...?status=complete&weighbridgeId=42.
                if (wbJobitem != null && wbJobitem.WeighbridgeJob != null)
                {
                    ticket.TicketNo = wbJobitem.WeighbridgeJob.TicketNo.ToString();
                    ticket.JobURL = string.Format("/Modules/Weighbridge/InputScreens/WeighbridgeInputScreen0.aspx?{0}weighbridgeId={1}",
                        wbJobitem.WeighbridgeJob.Status == (int)JobStatusType.Complete ? "status=complete&" : "",
                        wbJobitem.WeighbridgeJob.Id);
                }
                else
                {
                    // The leading * marks a number taken from the material job because the
                    // weighbridge item gave no weighbridge job.
                    ticket.TicketNo = "*" + item.MaterialJob.TicketNo;
                    ticket.JobURL = "/Modules/Material/InputScreens/MaterialInputScreen0.aspx?jobId=" +
                                       item.MaterialJob.Id.ToString();
                }

                ticket.SiteName = item.MaterialJob.MaterialOrder.DeliveryAddressName;
                ticket.AccountName = item.MaterialJob.MaterialOrder.Account.Name;

                // QtyValue feeds TotalQuantityValue and is 0 when Qty is null; Qty is the same
                // number as text with two decimals.
                ticket.QtyValue = item.Qty.GetValueOrDefault();
                ticket.Qty = string.Format("{0:N2}", item.Qty.GetValueOrDefault());
                // Actual quantity is the nett weight divided by 1000, e.g. 12500 gives 12.50; a
                // missing or zero nett weight shows 0.00.
                if (wbJobitem != null && wbJobitem.NettWeight.GetValueOrDefault() != 0)
                {
                    ticket.ActualQtyValue = Convert.ToDecimal(wbJobitem.NettWeight.Value) / new decimal(1000);
                    ticket.ActualQty = string.Format("{0:N2}", (Convert.ToDecimal(wbJobitem.NettWeight.GetValueOrDefault()) / new decimal(1000)));
                } else
                {
                    ticket.ActualQtyValue = 0;
                    ticket.ActualQty = "0.00";
                }

                ticket.ProductCode = item.Product != null ? item.Product.Code : "";
                ticket.Pen = item.Pen != null ? item.Pen.Code : "";
                // True once the weighbridge item has a LoadingStarted time.
                ticket.LoadedAtPlant = wbJobitem != null && wbJobitem.LoadingStarted.HasValue;

                // Uses the schedule date whenever a schedule exists, even if that date is null,
                // matching the ordering above rather than the date filter.
                ticket.Date = item.MaterialJob.VehicleSchedule != null ? item.MaterialJob.VehicleSchedule.Date : item.MaterialJob.Date;


                // Starts as the time text parsed alone. When the ticket has a date it is replaced
                // by the short date string joined to the time text and parsed again; e.g. 05/03
                // and 08:30 give 05/03 08:30 when the joined text parses. A failed parse leaves it
                // null and LoadingTime unset.
                DateTime? schedDateTime = item.MaterialJob.TimeEstZoneRate.ToNullDateTime();
                if (ticket.Date.HasValue)
                {
                    schedDateTime = string.Format("{0} {1}", ticket.Date.Value.ToShortDateString(), item.MaterialJob.TimeEstZoneRate).ToNullDateTime();
                    // don't show the day number if it isn't needed

                    if (schedDateTime.HasValue)
                    {
                        // The space inside the format is literal, so 08:30 shows as " 08:30" for
                        // today only and " 05/03 08:30" otherwise.
                        if (OnlyToday)
                        {
                            ticket.LoadingTime = string.Format("{0: HH:mm}", schedDateTime);
                        } else
                        {
                            ticket.LoadingTime = string.Format("{0: dd/MM HH:mm}", schedDateTime);
                        }
                    }
                }

                // TARE WEIGHT
                DateTime? tareWeightTime = null;
                // A tare weight type other than NotSet takes the weighbridge item's
                // TareWeightDateTime, else the job item's. Otherwise TimeOnSite is used, first
                // from the weighbridge item's job, then from the material job's weighbridge job,
                // staying null if neither parses.
                if (item.TareWeightType.HasValue &&
                    item.TareWeightType.GetValueOrDefault() != (int)WeightInputType.NotSet)
                {
                    tareWeightTime = wbJobitem != null && wbJobitem.TareWeightDateTime.HasValue
                        ? wbJobitem.TareWeightDateTime
                        : item.TareWeightDateTime;
                }
                else
                {
                    if (wbJobitem != null && wbJobitem.WeighbridgeJob != null && 
                       wbJobitem.WeighbridgeJob.TimeOnSite.ToNullDateTime().HasValue)
                        tareWeightTime = wbJobitem.WeighbridgeJob.TimeOnSite.ToNullDateTime();
                    else
                    {
                        if (item.MaterialJob.WeighbridgeJob != null && 
                            item.MaterialJob.WeighbridgeJob.TimeOnSite.ToNullDateTime().HasValue)
                            tareWeightTime = item.MaterialJob.WeighbridgeJob.TimeOnSite.ToNullDateTime();
                    }
                }

                // With no tare time the current time is compared instead, so a job not yet tared
                // turns red once its schedule plus 15 minutes has passed; e.g. scheduled 08:00 and
                // viewed at 08:20 with no tare.
                DateTime tareDateTime = DateTime.Now;
                if (tareWeightTime != null)
                {
                    tareDateTime = tareWeightTime.Value;
                    // Day difference between schedule and tare dates; any difference adds day and
                    // month to the shown time. Example: scheduled 05/03, tared 06/03 07:50 gives
                    // -1 and shows " 06/03 07:50 ".
                    var cmp = schedDateTime.HasValue ? (schedDateTime.Value.Date - tareDateTime.Date).Days : 0;

                    if(cmp != 0)
                    {
                        ticket.TimeTaredIn = string.Format(" {0: dd/MM HH:mm} ", tareWeightTime);
                    } else {
                        ticket.TimeTaredIn = string.Format("{0: HH:mm}", tareWeightTime);
                    }
                    
                }

                // Tare counts as late when it is more than 15 minutes after the scheduled time:
                // red background, white text.
                if(schedDateTime.HasValue && schedDateTime.Value.AddMinutes(15) < tareDateTime)
                {
                    ticket.TimeTaredInColour = "red";
                    ticket.TimeTaredInForeColour = "#fff";
                }

                
                // GROSS WEIGHT
                DateTime? grossWeightTime = null;

                // Only an explicit NotSet gross type with a parsable TimeOffSite on the
                // weighbridge item's job uses TimeOffSite. A null or any other type takes the
                // weighbridge item's GrossWeightDateTime, else the job item's.
                if (item.GrossWeightType.HasValue && item.GrossWeightType.GetValueOrDefault() == (int)WeightInputType.NotSet
                    && wbJobitem != null && wbJobitem.WeighbridgeJob.TimeOffSite.ToNullDateTime().HasValue)
                {
                    grossWeightTime = wbJobitem.WeighbridgeJob.TimeOffSite.ToNullDateTime();
                }
                else
                {
                     grossWeightTime = wbJobitem != null && wbJobitem.GrossWeightDateTime.HasValue
                        ? wbJobitem.GrossWeightDateTime
                        : item.GrossWeightDateTime;
                }

                
                // As with tare, the current time is used when no gross time is known, and the
                // check below flags a gross time more than 30 minutes after the schedule.
                DateTime grossDateTime = DateTime.Now;
                if (grossWeightTime != null)
                {
                    grossDateTime = grossWeightTime.Value;
                    var cmp = schedDateTime.HasValue ? (schedDateTime.Value.Date - tareDateTime.Date).Days : 0;

                    if (cmp != 0)
                    {
                        ticket.TimeLeftWeighbridge = string.Format(" {0: dd/MM HH:mm} ", grossWeightTime);
                    }
                    else
                    {
                        ticket.TimeLeftWeighbridge = string.Format("{0: HH:mm}", grossWeightTime);
                    }

                }

                if (schedDateTime.HasValue && schedDateTime.Value.AddMinutes(30) < grossDateTime)
                {
                    ticket.TimeLeftWeighbridgeColour = "red";
                    ticket.TimeLeftWeighbridgeForeColour = "#fff";
                }
                

                // A time that does not parse gives null, which string.Format renders as an empty
                // string.
                var deliveryTime = item.MaterialJob.Time.ToNullDateTime();
                ticket.DeliveryTime = string.Format("{0: HH:mm}", deliveryTime);

                // The image is chosen by CompletionOnHold, the flag that ChangeHoldState flips.
                ticket.OnHold = item.MaterialJob.CompletionOnHold ? "/images/ticks/enabledTrue.png" : "/images/misc/onHold.png";

                ticket.WBNotes = item.MaterialJob != null && item.MaterialJob.WeighbridgeJob != null ? item.MaterialJob.WeighbridgeJob.Notes : "";
                ticket.JobShortNotes = item.MaterialJob.ShortNotes;
                ticket.JobNotes = item.MaterialJob.Notes;
                // HasNotes looks only at the short notes; long notes alone leave it false.
                ticket.HasNotes = !string.IsNullOrEmpty(ticket.JobShortNotes);
                // Taken from the material job's weighbridge link, not from wbJobitem, so a
                // weighbridge item found by the fallback query still leaves this true when that
                // link is empty.
                ticket.DoesNotHaveWBJob = item.MaterialJob.WeighbridgeJob == null;

                

                // The link is shown whenever extra charges are enabled, but carries a URL only
                // when GetTransationItemId finds a matching transaction item; it gives 0
                // otherwise.
                if (showLinkToExtraCharges)
                {
                    var transactionItem = GetTransationItemId(item, dc);
                    if (transactionItem != 0)
                    {
                        ticket.ExtraChargesUrl = "/Transactions/AddExtraItems.aspx?Id=" + transactionItem.ToString();
                        ticket.ExtraChargesUrlHasValue = true;
                    } else
                    {
                        ticket.ExtraChargesUrl = "";
                        ticket.ExtraChargesUrlHasValue = false;
                    }
                        
                    ticket.ShowExtraChargesLink = true;
                }
                else
                {
                    ticket.ShowExtraChargesLink = false;
                }

                // Coordinates fall back from job to order to the order's address; a null or zero
                // value counts as missing.
                ticket.Latitude = item.MaterialJob.Latitude.GetValueOrDefault() != 0 ? item.MaterialJob.Latitude : (item.MaterialJob.MaterialOrder.Latitude.GetValueOrDefault() != 0 ? item.MaterialJob.MaterialOrder.Latitude : item.MaterialJob.MaterialOrder.Address.Latitude);
                ticket.Longitude = item.MaterialJob.Longitude.GetValueOrDefault() != 0 ? item.MaterialJob.Longitude : (item.MaterialJob.MaterialOrder.Longitude.GetValueOrDefault() != 0 ? item.MaterialJob.MaterialOrder.Longitude : item.MaterialJob.MaterialOrder.Address.Longitude);

                // add the vehicle tracking url if there is one and the VS has a tracking device in place

                if (!string.IsNullOrEmpty(trackingUrl) & advancedMapping && item.MaterialJob.VehicleSchedule != null && item.MaterialJob.VehicleSchedule.Vehicle != null && item.MaterialJob.VehicleSchedule.Vehicle.IsTracking)
                {
                    // Requires a tracking URL, advanced mapping and a scheduled vehicle marked
                    // IsTracking; otherwise CanTrackingMap is left as it was.
                    ticket.CanTrackingMap = true;
                }

                // Drops the ticket when its product code is multiload or partload in any letter
                // case, or when the weighbridge item's product code is. Example: PartLoad
                // lowercases to partload, the inner test is false, its negation true, so the
                // ticket is skipped; an empty code never triggers the first test.
                if(!(String.IsNullOrEmpty(ticket.ProductCode)
                    || (ticket.ProductCode.ToLower() != "multiload"
                    && ticket.ProductCode.ToLower() != "partload")) 
                    || (wbJobitem != null && wbJobitem.Product != null && (wbJobitem.Product.Code.ToLower() == "multiload"
                        || wbJobitem.Product.Code.ToLower() == "partload")))
                {
                    sendToResult = false;
                }

                if (sendToResult)
                {
                    result.Add(ticket);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads skip jobs directly, as they have no separate items, with the same deletion and
        /// status rules as the other readers. Outlet, account, address, area and zone filters are
        /// taken from the skip order. Only jobs that have a non-deleted weighbridge item on a
        /// non-deleted weighbridge job become tickets; the rest are read and then left out.
        /// </summary>
        private static List<TicketsReviewItemVM> GetSkipTickets(int? AccId, int? AddId, DateTime? fromDate, DateTime? toDate,
            string _vehicle, int? areaId, int? zoneId, string _freeText, List<int> outletIds, List<int> productIds,
            bool OnlyToday, bool showLinkToExtraCharges, bool limitJobsToUsersLocations, List<int> userLocationOutletIds, string trackingUrl, bool advancedMapping, ZalroniaDataContext dc)
        {
            List<TicketsReviewItemVM> result = new List<TicketsReviewItemVM>();
            var joblist = dc.SkipJobs.Where(sj => sj.Deleted == false && sj.Deleted == false
                && sj.SkipOrder != null
                && sj.SkipOrder.Account != null
                && sj.Status != (int)JobStatusType.AwaitingRematerial
                && sj.Status != (int)JobStatusType.Open
                && sj.Status != (int)JobStatusType.Rejected
            );

            // DATE
            if (fromDate.HasValue)
            {
                // Same schedule-date-else-job-date rule as the material reader.
                joblist = joblist.Where(sj => sj.VehicleSchedule != null && sj.VehicleSchedule.Date.HasValue ? sj.VehicleSchedule.Date >= fromDate : sj.Date >= fromDate);
            }
            if (toDate.HasValue)
            {
                joblist = joblist.Where(sj => sj.VehicleSchedule != null && sj.VehicleSchedule.Date.HasValue ? sj.VehicleSchedule.Date < toDate : sj.Date < toDate);
            }

            // OUTLETS
            if (outletIds.Any())
            {
                // Outlet filters use the skip order's outlet, not one on the job.
                joblist = joblist.Where(sj => sj.SkipOrder.OutletId.HasValue ? outletIds.Contains(sj.SkipOrder.OutletId.Value) : false);
            }

            // LIMIT TO USERS OUTLETS
            if (limitJobsToUsersLocations && userLocationOutletIds.Any())
            {
                joblist = joblist.Where(sj => sj.SkipOrder.OutletId.HasValue ? userLocationOutletIds.Contains(sj.SkipOrder.OutletId.Value) : false);
            }

            // PRODUCTS
            if (productIds.Any())
            {
                joblist = joblist.Where(sj => sj.ProductId.HasValue ? productIds.Contains(sj.ProductId.Value) : false);
            }

            // ACCOUNT
            if (AccId != null)
                joblist = joblist.Where(sj => sj.SkipOrder != null ? sj.SkipOrder.AccountId == AccId.Value : true);

            // ADDRESS
            if (AddId != null)
                joblist = joblist.Where(sj => sj.SkipOrder != null ? sj.SkipOrder.AddressId == AddId.Value : true);

            // AREA
            if (areaId != null)
            {
                joblist = joblist.Where(sj => sj.SkipOrder.AreaId == areaId);
            }

            // ZONE
            if (zoneId != null)
            {
                joblist = joblist.Where(sj => sj.SkipOrder.ZoneId == zoneId);
            }

            // VEHICLE 
            if (!string.IsNullOrWhiteSpace(_vehicle))
            {
                // Only the schedule vehicle is compared, so whenever a registration is given, jobs
                // without a scheduled vehicle are excluded.
                joblist = joblist.Where(sj => sj.VehicleSchedule != null && sj.VehicleSchedule.Vehicle != null && sj.VehicleSchedule.Vehicle.Registration == _vehicle);
            }

            // FREETEXT SEARCH
            if (!string.IsNullOrWhiteSpace(_freeText))
            {
                joblist =
                    joblist.Where(
                        sj =>
                            sj.TicketNo.Contains(_freeText) ||
                            sj.CustOrderNo.Contains(_freeText) ||
                            sj.Product.Code.Contains(_freeText) ||
                            sj.Product.Description.Contains(_freeText) ||
                            sj.SkipOrder.Account.AccountNo.Contains(_freeText) ||
                            sj.SkipOrder.Account.Name.Contains(_freeText) ||
                            sj.SkipOrder.DeliveryAddressName.Contains(_freeText) ||
                            sj.SkipOrder.DeliveryAddressLine1.Contains(_freeText));
            }

            // ORDER BY AND LIMIT THE TAKE
            var jobs = joblist.OrderBy(sj => sj.VehicleSchedule != null ? sj.VehicleSchedule.Date : sj.Date)
                .ThenByDescending(sj => sj.Id)
                .ToList()
                .Take(OnlyToday ? 500 : 1000)
                .ToList();

            // Take runs after loading every match, keeping 500 or 1000 skip jobs ordered by
            // schedule or job date, then newest id.
            foreach (var item in jobs)
            {
                var sendToResult = true;

                // One query per skip job, for a non-deleted weighbridge item whose non-deleted
                // weighbridge job points at this skip job; the first one returned is used.
                var wbJobitem =  dc.WeighbridgeJobItems.FirstOrDefault(
                                i => i.WeighbridgeJob.SkipJobId == item.Id && i.Deleted == false && i.WeighbridgeJob.Deleted == false);

                if (wbJobitem != null)
                {
                    var ticket = new TicketsReviewItemVM();

                    ticket.JobType = OperationJobType.skip;
                    // JobId and JobItemId are both the skip job id, since a skip job has no item
                    // level.
                    ticket.JobId = item.Id;
                    ticket.JobItemId = item.Id;

                    // wbJobitem is never null inside this block, so the weighbridge branches
                    // decide; with no weighbridge job on the item, the schedule vehicle is used,
                    // else empty.
                    ticket.VehicleReg = wbJobitem.WeighbridgeJob != null ?
                                        (!string.IsNullOrEmpty(wbJobitem.WeighbridgeJob.VehicleOverride) ?
                                            wbJobitem.WeighbridgeJob.VehicleOverride :
                                            (wbJobitem.WeighbridgeJob.Vehicle != null ?
                                                wbJobitem.WeighbridgeJob.Vehicle.Registration : "")) :
                                        (item.VehicleSchedule != null && item.VehicleSchedule.Vehicle != null ?
                                        item.VehicleSchedule.Vehicle.Registration : "");

                    if (wbJobitem != null && wbJobitem.WeighbridgeJob != null)
                    {
                        ticket.TicketNo = wbJobitem.WeighbridgeJob.TicketNo.ToString();
                        ticket.JobURL = string.Format("/Modules/Weighbridge/InputScreens/WeighbridgeInputScreen0.aspx?{0}weighbridgeId={1}",
                            wbJobitem.WeighbridgeJob.Status == (int)JobStatusType.Complete ? "status=complete&" : "",
                            wbJobitem.WeighbridgeJob.Id);
                    } else
                    {
                        // Reached only if the weighbridge item has no weighbridge job; the link
                        // then opens the skip job screen.
                        ticket.TicketNo = "*" + item.TicketNo;
                        ticket.JobURL = "/Modules/Skip/InputScreens/SkipInputScreen1.aspx?jobId=" + item.Id.ToString();
                    }

                    ticket.SiteName = item.SkipOrder.DeliveryAddressName;
                    ticket.AccountName = item.SkipOrder.Account.Name;

                    // A null collected quantity counts as 1 in QtyValue and the totals, while the
                    // text Qty shows 0.00.
                    ticket.QtyValue = item.TradeCollectedQty != null ? item.TradeCollectedQty.GetValueOrDefault() : 1;
                    ticket.Qty = string.Format("{0:N2}", item.TradeCollectedQty.GetValueOrDefault());
                    if (wbJobitem != null && wbJobitem.NettWeight.GetValueOrDefault() != 0)
                    {
                        ticket.ActualQtyValue = Convert.ToDecimal(wbJobitem.NettWeight.Value) / new decimal(1000);
                        ticket.ActualQty = string.Format("{0:N2}", (Convert.ToDecimal(wbJobitem.NettWeight.GetValueOrDefault()) / new decimal(1000)));
                    }
                    else
                    {
                        ticket.ActualQtyValue = 0;
                        ticket.ActualQty = "0.00";
                    }

                    ticket.ProductCode = item.Product != null ? item.Product.Code : "";
                    ticket.LoadedAtPlant = wbJobitem != null && wbJobitem.LoadingStarted.HasValue;

                    ticket.Date = item.VehicleSchedule != null ? item.VehicleSchedule.Date : item.Date;

                    // Always the day-and-month form with a space on each side, from the
                    // weighbridge item's gross time; a null time leaves just the two spaces.
                    ticket.TimeLeftWeighbridge = string.Format(" {0: dd/MM HH:mm} ", (wbJobitem != null) ? wbJobitem.GrossWeightDateTime : wbJobitem.WeighbridgeJob.TimeOffSite.ToNullDateTime());

                    // Skip tickets get no hold image; ChangeHoldState makes no change for skips.
                    ticket.OnHold = "";

                    ticket.WBNotes = wbJobitem.WeighbridgeJob != null ? wbJobitem.WeighbridgeJob.Notes : "";
                    ticket.JobShortNotes = item.ShortNotes;
                    ticket.JobNotes = item.Notes;
                    ticket.HasNotes = !string.IsNullOrEmpty(ticket.JobShortNotes);
                    // Always false here, because a ticket is only built when wbJobitem exists.
                    ticket.DoesNotHaveWBJob = wbJobitem == null;

                    

                    if (showLinkToExtraCharges)
                    {
                        // Looks up the haul transaction item for this skip ticket and the job's
                        // product.
                        var transactionItem = GetTransationItemId(item, dc);
                        if (transactionItem != 0)
                        {
                            ticket.ExtraChargesUrl = "/Transactions/AddExtraItems.aspx?Id=" + transactionItem.ToString();
                            ticket.ExtraChargesUrlHasValue = true;
                        }
                        else
                        {
                            ticket.ExtraChargesUrl = "";
                            ticket.ExtraChargesUrlHasValue = false;
                        }

                        ticket.ShowExtraChargesLink = true;
                    }
                    else
                    {
                        ticket.ShowExtraChargesLink = false;
                    }

                    // Job, then skip order, then the order's address; null or zero counts as
                    // missing.
                    ticket.Latitude = item.Latitude.GetValueOrDefault() != 0 ? item.Latitude : (item.SkipOrder.Latitude.GetValueOrDefault() != 0 ? item.SkipOrder.Latitude : item.SkipOrder.Address.Latitude);
                    ticket.Longitude = item.Longitude.GetValueOrDefault() != 0 ? item.Longitude : (item.SkipOrder.Longitude.GetValueOrDefault() != 0 ? item.SkipOrder.Longitude : item.SkipOrder.Address.Longitude);

                    // add the vehicle tracking url if there is one and the VS has a tracking device in place

                    if (!string.IsNullOrEmpty(trackingUrl) & advancedMapping && item.VehicleSchedule != null && item.VehicleSchedule.Vehicle != null && item.VehicleSchedule.Vehicle.IsTracking)
                    {
                        ticket.CanTrackingMap = true;
                    }

                    if (sendToResult)
                    {
                        result.Add(ticket);
                    }
                }
                
            }

            return result;
        }

        /// <summary>
        /// Reads weighbridge jobs of the vehicle type under the same deletion and status rules and
        /// emits one ticket per non-deleted item of each job. Filters use the weighbridge job's own
        /// fields. A job kept by the product filter still lists every non-deleted item, whatever
        /// its product.
        /// </summary>
        private static List<TicketsReviewItemVM> GetAddHocTickets(int? AccId, int? AddId, DateTime? fromDate, DateTime? toDate,
            string _vehicle, int? areaId, int? zoneId, string _freeText, List<int> outletIds, List<int> productIds,
            bool OnlyToday, bool showLinkToExtraCharges, bool limitJobsToUsersLocations, List<int> userLocationOutletIds, string trackingUrl, bool advancedMapping, ZalroniaDataContext dc)
        {
            List<TicketsReviewItemVM> result = new List<TicketsReviewItemVM>();
            var joblist = dc.WeighbridgeJobs.Where(wj => wj.Deleted == false && wj.Deleted == false
                 && wj.Type == (int)WeighbridgeJobType.vehicle
                && wj.Status != (int)JobStatusType.AwaitingRematerial
                && wj.Status != (int)JobStatusType.Open
                && wj.Status != (int)JobStatusType.Rejected
            );

            // DATE
            if (fromDate.HasValue)
            {
                // The window uses Date, while the ticket later shows OverrideDate when it is set.
                joblist = joblist.Where(wj => wj.Date >= fromDate);
            }
            if (toDate.HasValue)
            {
                joblist = joblist.Where(wj => wj.Date < toDate);
            }

            // OUTLETS
            if (outletIds.Any())
            {
                joblist = joblist.Where(wj => wj.OutletId.HasValue ? outletIds.Contains(wj.OutletId.Value) : false);
            }

            // LIMIT TO USERS OUTLETS
            if (limitJobsToUsersLocations && userLocationOutletIds.Any())
            {
                joblist = joblist.Where(wj => wj.OutletId.HasValue ? userLocationOutletIds.Contains(wj.OutletId.Value) : false);
            }

            // PRODUCTS
            if (productIds.Any())
            {
                // Keeps the whole job when any of its items has a listed product.
                joblist = joblist.Where(wj => wj.WeighbridgeJobItems.Any(a => a.ProductId.HasValue && productIds.Contains(a.ProductId.Value)));
            }
            
            // ACCOUNT
            if (AccId != null)
                joblist = joblist.Where(wj => wj.AccountId == AccId.Value);

            // ADDRESS
            if (AddId != null)
                joblist = joblist.Where(wj => wj.AddressId == AddId.Value);

            // AREA
            if (areaId != null)
            {
                joblist = joblist.Where(wj => wj.AreaId == areaId);
            }

            // ZONE
            if (zoneId != null)
            {
                joblist = joblist.Where(wj => wj.ZoneId == zoneId);
            }

            // VEHICLE 
            if (!string.IsNullOrWhiteSpace(_vehicle))
            {
                // Matches either the linked vehicle's registration or the typed VehicleOverride.
                joblist = joblist.Where(wj => (wj.Vehicle != null && wj.Vehicle.Registration == _vehicle) || (wj.VehicleOverride == _vehicle));
            }

            // FREETEXT SEARCH
            if (!string.IsNullOrWhiteSpace(_freeText))
            {
                // The ticket number is compared as text; job items match on product code or
                // description.
                joblist =
                    joblist.Where(
                        wj =>
                            wj.TicketNo.ToString().Contains(_freeText) ||
                            wj.CustomerOrderRef.Contains(_freeText) ||
                            wj.WeighbridgeJobItems.Any(a => (a.Product != null && a.Product.Code.Contains(_freeText)) ||
                                                            (a.Product.Description.Contains(_freeText))) ||
                            wj.Account.AccountNo.Contains(_freeText) ||
                            wj.Account.Name.Contains(_freeText) ||
                            wj.Address1.Contains(_freeText) ||
                            wj.AddressName.Contains(_freeText)
                        );
            }

            // ORDER BY AND LIMIT THE TAKE
            var dbList = joblist.OrderBy(wj => wj.Date).ThenByDescending(wj => wj.Id).Take(OnlyToday ? 500 : 1000);

            // Here Take is part of the database query, so at most 500 or 1000 jobs are read, and
            // each can add several tickets, one per non-deleted item.
            foreach (var job in dbList)
            {
                foreach (var item in job.WeighbridgeJobItems.Where(a => a.Deleted == false))
                {
                    var sendToResult = true;

                    var ticket = new TicketsReviewItemVM { JobType = OperationJobType.addhoc };
                    ticket.JobId = job.Id;
                    ticket.JobItemId = item.Id;

                    // Shown date prefers OverrideDate, so a ticket can show a date outside the
                    // requested window.
                    ticket.Date = job.OverrideDate != null ? job.OverrideDate : job.Date;

                    // Typed override first, then the linked vehicle's registration, else empty.
                    ticket.VehicleReg = (!String.IsNullOrEmpty(job.VehicleOverride)) ? 
                                            job.VehicleOverride : (job.Vehicle != null ? job.Vehicle.Registration : "");

                    if (item != null && item.WeighbridgeJob != null)
                    {
                        // Ticket number and link come from the job, with status=complete& added
                        // when the job is complete.
                        ticket.TicketNo = job.TicketNo.ToString();
                        ticket.JobURL = string.Format("/Modules/Weighbridge/InputScreens/WeighbridgeInputScreen0.aspx?{0}weighbridgeId={1}",
                            job.Status == (int)JobStatusType.Complete ? "status=complete&" : "",
                            job.Id);
                    }
                    else
                    {
                        ticket.TicketNo = "*" + job.TicketNo.ToString();
                        ticket.JobURL = string.Format("/Modules/Weighbridge/InputScreens/WeighbridgeInputScreen0.aspx?{0}weighbridgeId={1}",
                            job.Id);
                    }

                    ticket.SiteName = job.AddressName;
                    // Jobs without an account are still listed, named unknown.
                    ticket.AccountName = job.Account != null ? job.Account.Name : "unknown";

                    // Quantity is the item's requested quantity, 0 when null.
                    ticket.QtyValue = item.RequestedQty.GetValueOrDefault();
                    ticket.Qty = string.Format("{0:N2}", item.RequestedQty.GetValueOrDefault());
                    if (item != null && item.NettWeight.GetValueOrDefault() != 0)
                    {
                        ticket.ActualQtyValue = Convert.ToDecimal(item.NettWeight.Value) / new decimal(1000);
                        ticket.ActualQty = string.Format("{0:N2}", (Convert.ToDecimal(item.NettWeight.GetValueOrDefault()) / new decimal(1000)));
                    }
                    else
                    {
                        ticket.ActualQtyValue = 0;
                        ticket.ActualQty = "0.00";
                    }

                    ticket.ProductCode = item.Product != null ? item.Product.Code : "";
                    ticket.LoadedAtPlant = item != null && item.LoadingStarted.HasValue;

                    // Items in this loop are never null, so the time is always the item's gross
                    // weight time in day-and-month form.
                    ticket.TimeLeftWeighbridge = string.Format(" {0: dd/MM HH:mm} ", (item !=null) ? item.GrossWeightDateTime : item.WeighbridgeJob.TimeOffSite.ToNullDateTime());

                    ticket.OnHold = "";

                    // Both WBNotes and JobNotes show the job's Notes and short notes are empty, so
                    // HasNotes is always false; SaveNotesRow writes only Notes for this type.
                    ticket.WBNotes = job.Notes;
                    ticket.JobShortNotes = "";
                    ticket.JobNotes = job.Notes;
                    ticket.HasNotes = !string.IsNullOrEmpty(ticket.JobShortNotes);
                    ticket.DoesNotHaveWBJob = item == null;

                    

                    if (showLinkToExtraCharges)
                    {
                        // The lookup is by job, so every item of the same job gets the same
                        // extra-charges link.
                        var transactionItem = GetTransationItemId(job, dc);
                        if (transactionItem != 0)
                        {
                            ticket.ExtraChargesUrl = "/Transactions/AddExtraItems.aspx?Id=" + transactionItem.ToString();
                            ticket.ExtraChargesUrlHasValue = true;
                        }
                        else
                        {
                            ticket.ExtraChargesUrl = "";
                            ticket.ExtraChargesUrlHasValue = false;
                        }

                        ticket.ShowExtraChargesLink = true;
                    }
                    else
                    {
                        ticket.ShowExtraChargesLink = false;
                    }

                    // Coordinates come only from the job's address and are null when it has none.
                    ticket.Latitude = job.Address != null ? job.Address.Latitude : null;
                    ticket.Longitude = job.Address != null ? job.Address.Longitude : null;

                    // add the vehicle tracking url if there is one and the VS has a tracking device in place

                    if (!string.IsNullOrEmpty(trackingUrl) & advancedMapping && job.Vehicle != null && job.Vehicle.IsTracking)
                    {
                        ticket.CanTrackingMap = true;
                    }

                    if (sendToResult)
                    {
                        result.Add(ticket);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Follows the material reader for RMC job items, with these differences: a ticket without
        /// a weighbridge job links to the RMC order edit page, a null Qty counts as 1, ProductCode
        /// holds the product description, and a missing tare or gross time is compared as midnight
        /// today rather than the current time.
        /// </summary>
        private static List<TicketsReviewItemVM> GetRMCTickets(int? AccId, int? AddId, DateTime? fromDate, DateTime? toDate,
            string _vehicle, int? areaId, int? zoneId, string _freeText, List<int> outletIds, List<int> productIds,
            bool OnlyToday, bool showLinkToExtraCharges, bool limitJobsToUsersLocations, List<int> userLocationOutletIds,
            string trackingUrl, bool advancedMapping, ZalroniaDataContext dc)
        {
            List<TicketsReviewItemVM> result = new List<TicketsReviewItemVM>();
            // Same base rules as material: no deleted items or jobs, an order with an account, and
            // no AwaitingRematerial, Open or Rejected status.
            var joblist = dc.RMCJobItems.Where(mji => mji.Deleted == false
                && mji.RMCJob != null
                && mji.RMCJob.Deleted == false
                && mji.RMCJob.RMCOrder != null
                && mji.RMCJob.RMCOrder.Account != null
                && mji.RMCJob.Status != (int)JobStatusType.AwaitingRematerial
                && mji.RMCJob.Status != (int)JobStatusType.Open
                && mji.RMCJob.Status != (int)JobStatusType.Rejected
            );

            // DATE
            if (fromDate.HasValue)
            {
                joblist = joblist.Where(mji => mji.RMCJob.VehicleSchedule != null && mji.RMCJob.VehicleSchedule.Date.HasValue ? mji.RMCJob.VehicleSchedule.Date >= fromDate : mji.RMCJob.Date >= fromDate);
            }
            if (toDate.HasValue)
            {
                joblist = joblist.Where(mji => mji.RMCJob.VehicleSchedule != null && mji.RMCJob.VehicleSchedule.Date.HasValue ? mji.RMCJob.VehicleSchedule.Date < toDate : mji.RMCJob.Date < toDate);
            }

            // OUTLETS
            if (outletIds.Any())
            {
                joblist = joblist.Where(mji => mji.RMCJob.OutletId.HasValue ? outletIds.Contains(mji.RMCJob.OutletId.Value) : false);
            }

            // LIMIT TO USERS OUTLETS
            if (limitJobsToUsersLocations && userLocationOutletIds.Any())
            {
                joblist = joblist.Where(mji => mji.RMCJob.OutletId.HasValue ? userLocationOutletIds.Contains(mji.RMCJob.OutletId.Value) : false);
            }

            // PRODUCTS
            if (productIds.Any())
            {
                joblist = joblist.Where(mji => mji.ProductId.HasValue ? productIds.Contains(mji.ProductId.Value) : false);
            }

            // ACCOUNT
            if (AccId != null)
                joblist = joblist.Where(mji => mji.RMCJob != null && mji.RMCJob.RMCOrder != null ? mji.RMCJob.RMCOrder.AccountId == AccId.Value : true);

            // ADDRESS
            if (AddId != null)
                joblist = joblist.Where(mji => mji.RMCJob != null && mji.RMCJob.RMCOrder != null ? mji.RMCJob.RMCOrder.AddressId == AddId.Value : true);

            // AREA
            if (areaId != null)
            {
                joblist = joblist.Where(mji => mji.RMCJob.RMCOrder.AreaId == areaId);
            }

            // ZONE
            if (zoneId != null)
            {
                joblist = joblist.Where(mji => mji.RMCJob.RMCOrder.ZoneId == zoneId);
            }


            // VEHICLE 
            if (!string.IsNullOrWhiteSpace(_vehicle))
            {
                // Same registration order as the material reader: weighbridge vehicle, schedule
                // vehicle, then the job's Vehicle text.
                joblist = joblist.Where(mji => mji.RMCJob.WeighbridgeJob != null && mji.RMCJob.WeighbridgeJob.Vehicle != null ? mji.RMCJob.WeighbridgeJob.Vehicle.Registration == _vehicle : mji.RMCJob.VehicleSchedule != null && mji.RMCJob.VehicleSchedule.Vehicle != null ? mji.RMCJob.VehicleSchedule.Vehicle.Registration == _vehicle : mji.RMCJob.Vehicle == _vehicle);
            }

            // FREETEXT SEARCH
            if (!string.IsNullOrWhiteSpace(_freeText))
            {
                joblist =
                    joblist.Where(
                        mji =>
                            mji.RMCJob.TicketNo.Contains(_freeText) ||
                            mji.RMCJob.CustOrderNo.Contains(_freeText) ||
                            mji.Product.Code.Contains(_freeText) ||
                            mji.Product.Description.Contains(_freeText) ||
                            mji.RMCJob.RMCOrder.Account.AccountNo.Contains(_freeText) ||
                            mji.RMCJob.RMCOrder.Account.Name.Contains(_freeText) ||
                            mji.RMCJob.RMCOrder.DeliveryAddressName.Contains(_freeText) ||
                            mji.RMCJob.RMCOrder.DeliveryAddressLine1.Contains(_freeText));
            }

            // ORDER BY AND LIMIT THE TAKE
            var jobItems = joblist.OrderBy(mji => mji.RMCJob.VehicleSchedule != null ? mji.RMCJob.VehicleSchedule.Date : mji.RMCJob.Date)
                .ThenBy(mji => mji.RMCJob.TimeEstZoneRate)
                .ThenByDescending(mj => mj.RMCJob.Id)
                .ToList()
                .Take(OnlyToday ? 500 : 1000)
                .ToList();

            // Loaded in full, ordered by schedule or job date, TimeEstZoneRate and newest job id,
            // then capped at 500 or 1000 in memory.
            foreach (var item in jobItems)
            {
                var sendToResult = true;

                // Uses the item's linked weighbridge item, else queries one by RMCJobItemId.
                var wbJobitem = (item.WeighbridgeJobItem) ??
                                dc.WeighbridgeJobItems.FirstOrDefault(
                                    i => i.RMCJobItemId == item.Id && i.Deleted == false);
                var ticket = new TicketsReviewItemVM { JobType = OperationJobType.rmc };

                ticket.JobId = item.RMCJob.Id;
                ticket.JobItemId = item.Id;

                ticket.VehicleReg = item.RMCJob.WeighbridgeJob != null ?
                                    (!string.IsNullOrEmpty(item.RMCJob.WeighbridgeJob.VehicleOverride) ?
                                        item.RMCJob.WeighbridgeJob.VehicleOverride :
                                        (item.RMCJob.WeighbridgeJob.Vehicle != null ?
                                            item.RMCJob.WeighbridgeJob.Vehicle.Registration : "")) :
                                    (item.RMCJob.VehicleSchedule != null && item.RMCJob.VehicleSchedule.Vehicle != null ?
                                    item.RMCJob.VehicleSchedule.Vehicle.Registration : item.RMCJob.Vehicle);

                if (wbJobitem != null && wbJobitem.WeighbridgeJob != null)
                {
                    ticket.TicketNo = wbJobitem.WeighbridgeJob.TicketNo.ToString();
                    ticket.JobURL = string.Format("/Modules/Weighbridge/InputScreens/WeighbridgeInputScreen0.aspx?{0}weighbridgeId={1}",
                        wbJobitem.WeighbridgeJob.Status == (int)JobStatusType.Complete ? "status=complete&" : "",
                        wbJobitem.WeighbridgeJob.Id);
                }
                else
                {
                    // The fallback link opens the RMC order edit page by order id, not the job.
                    ticket.TicketNo = "*" + item.RMCJob.TicketNo;
                    ticket.JobURL = "/RMC/Order/CreateUpdate/" +
                                       item.RMCJob.RMCOrder.Id.ToString();
                }

                ticket.SiteName = item.RMCJob.RMCOrder.DeliveryAddressName;
                ticket.AccountName = item.RMCJob.RMCOrder.Account.Name;

                // A null Qty counts as 1 in QtyValue and totals, while the text shows 0.00.
                ticket.QtyValue = item.Qty != null ? item.Qty.GetValueOrDefault() : 1;
                ticket.Qty = string.Format("{0:N2}", item.Qty.GetValueOrDefault());
                if (wbJobitem != null && wbJobitem.NettWeight.GetValueOrDefault() != 0)
                {
                    ticket.ActualQtyValue = Convert.ToDecimal(wbJobitem.NettWeight.Value) / new decimal(1000);
                    ticket.ActualQty = string.Format("{0:N2}", (Convert.ToDecimal(wbJobitem.NettWeight.GetValueOrDefault()) / new decimal(1000)));
                }
                else
                {
                    ticket.ActualQtyValue = 0;
                    ticket.ActualQty = "0.00";
                }

                // ProductCode holds the description here, so the multiload/partload test at the
                // end compares this item's description, while the weighbridge item is still
                // compared by code.
                ticket.ProductCode = item.Product != null ? item.Product.Description : "";
                ticket.Pen = item.Pen != null ? item.Pen.Code : "";
                ticket.LoadedAtPlant = wbJobitem != null && wbJobitem.LoadingStarted.HasValue;

                ticket.Date = item.RMCJob.VehicleSchedule != null ? item.RMCJob.VehicleSchedule.Date : item.RMCJob.Date;


                // The schedule is the ticket date plus TimeEstZoneRate when the joined text
                // parses; with no date only the time text is parsed.
                DateTime? schedDateTime = item.RMCJob.TimeEstZoneRate.ToNullDateTime();
                if (ticket.Date.HasValue)
                {
                    schedDateTime = string.Format("{0} {1}", ticket.Date.Value.ToShortDateString(), item.RMCJob.TimeEstZoneRate).ToNullDateTime();
                    // don't show the day number if it isn't needed

                    if (schedDateTime.HasValue)
                    {
                        if (OnlyToday)
                        {
                            ticket.LoadingTime = string.Format("{0: HH:mm}", schedDateTime);
                        }
                        else
                        {
                            ticket.LoadingTime = string.Format("{0: dd/MM HH:mm}", schedDateTime);
                        }
                    }
                }

                // TARE WEIGHT
                DateTime? tareWeightTime = null;
                // Same tare source order as the material reader.
                if (item.TareWeightType.HasValue &&
                    item.TareWeightType.GetValueOrDefault() != (int)WeightInputType.NotSet)
                {
                    tareWeightTime = wbJobitem != null && wbJobitem.TareWeightDateTime.HasValue
                        ? wbJobitem.TareWeightDateTime
                        : item.TareWeightDateTime;
                }
                else
                {
                    if (wbJobitem != null && wbJobitem.WeighbridgeJob != null &&
                       wbJobitem.WeighbridgeJob.TimeOnSite.ToNullDateTime().HasValue)
                        tareWeightTime = wbJobitem.WeighbridgeJob.TimeOnSite.ToNullDateTime();
                    else
                    {
                        if (item.RMCJob.WeighbridgeJob != null &&
                            item.RMCJob.WeighbridgeJob.TimeOnSite.ToNullDateTime().HasValue)
                            tareWeightTime = item.RMCJob.WeighbridgeJob.TimeOnSite.ToNullDateTime();
                    }
                }

                // With no tare time, midnight today is compared, so a job turns red only when its
                // schedule plus 15 minutes is before today; e.g. yesterday 23:50 stays plain,
                // yesterday 23:40 turns red.
                DateTime tareDateTime = DateTime.Now.Date;
                if (tareWeightTime != null)
                {
                    tareDateTime = tareWeightTime.Value;
                    var cmp = schedDateTime.HasValue ? (schedDateTime.Value.Date - tareDateTime.Date).Days : 0;

                    if (cmp != 0)
                    {
                        ticket.TimeTaredIn = string.Format(" {0: dd/MM HH:mm} ", tareWeightTime);
                    }
                    else
                    {
                        ticket.TimeTaredIn = string.Format("{0: HH:mm}", tareWeightTime);
                    }

                }

                if (schedDateTime.HasValue && schedDateTime.Value.AddMinutes(15) < tareDateTime)
                {
                    ticket.TimeTaredInColour = "red";
                    ticket.TimeTaredInForeColour = "#fff";
                }


                // GROSS WEIGHT
                DateTime? grossWeightTime = null;

                if (item.GrossWeightType.HasValue && item.GrossWeightType.GetValueOrDefault() == (int)WeightInputType.NotSet
                    && wbJobitem != null && wbJobitem.WeighbridgeJob.TimeOffSite.ToNullDateTime().HasValue)
                {
                    grossWeightTime = wbJobitem.WeighbridgeJob.TimeOffSite.ToNullDateTime();
                }
                else
                {
                    grossWeightTime = wbJobitem != null && wbJobitem.GrossWeightDateTime.HasValue
                       ? wbJobitem.GrossWeightDateTime
                       : item.GrossWeightDateTime;
                }


                // With no gross time, midnight today is compared, so red needs a schedule plus 30
                // minutes before today.
                DateTime grossDateTime = DateTime.Now.Date;
                if (grossWeightTime != null)
                {
                    grossDateTime = grossWeightTime.Value;
                    var cmp = schedDateTime.HasValue ? (schedDateTime.Value.Date - tareDateTime.Date).Days : 0;

                    if (cmp != 0)
                    {
                        ticket.TimeLeftWeighbridge = string.Format(" {0: dd/MM HH:mm} ", grossWeightTime);
                    }
                    else
                    {
                        ticket.TimeLeftWeighbridge = string.Format("{0: HH:mm}", grossWeightTime);
                    }

                }

                if (schedDateTime.HasValue && schedDateTime.Value.AddMinutes(30) < grossDateTime)
                {
                    ticket.TimeLeftWeighbridgeColour = "red";
                    ticket.TimeLeftWeighbridgeForeColour = "#fff";
                }


                var deliveryTime = item.RMCJob.Time.ToNullDateTime();
                ticket.DeliveryTime = string.Format("{0: HH:mm}", deliveryTime);

                ticket.OnHold = item.RMCJob.CompletionOnHold ? "/images/ticks/enabledTrue.png" : "/images/misc/onHold.png";

                ticket.WBNotes = item.RMCJob != null && item.RMCJob.WeighbridgeJob != null ? item.RMCJob.WeighbridgeJob.Notes : "";
                ticket.JobShortNotes = item.RMCJob.ShortNotes;
                ticket.JobNotes = item.RMCJob.Notes;
                ticket.HasNotes = !string.IsNullOrEmpty(ticket.JobShortNotes);
                ticket.DoesNotHaveWBJob = item.RMCJob.WeighbridgeJob == null;



                if (showLinkToExtraCharges)
                {
                    // Matches a non-deleted transaction item for this RMC ticket, product and unit
                    // of sale.
                    var transactionItem = GetTransationItemId(item, dc);

                    if (transactionItem != 0)
                    {
                        ticket.ExtraChargesUrl = "/Transactions/AddExtraItems.aspx?Id=" + transactionItem.ToString();
                        ticket.ExtraChargesUrlHasValue = true;
                    }
                    else
                    {
                        ticket.ExtraChargesUrl = "";
                        ticket.ExtraChargesUrlHasValue = false;
                    }

                    ticket.ShowExtraChargesLink = true;
                }
                else
                {
                    ticket.ShowExtraChargesLink = false;
                }

                ticket.Latitude = item.RMCJob.Latitude.GetValueOrDefault() != 0 ? item.RMCJob.Latitude : (item.RMCJob.RMCOrder.Latitude.GetValueOrDefault() != 0 ? item.RMCJob.RMCOrder.Latitude : item.RMCJob.RMCOrder.Address.Latitude);
                ticket.Longitude = item.RMCJob.Longitude.GetValueOrDefault() != 0 ? item.RMCJob.Longitude : (item.RMCJob.RMCOrder.Longitude.GetValueOrDefault() != 0 ? item.RMCJob.RMCOrder.Longitude : item.RMCJob.RMCOrder.Address.Longitude);

                // add the vehicle tracking url if there is one and the VS has a tracking device in place

                if (!string.IsNullOrEmpty(trackingUrl) & advancedMapping &&  item.RMCJob.VehicleSchedule != null && item.RMCJob.VehicleSchedule.Vehicle != null && item.RMCJob.VehicleSchedule.Vehicle.IsTracking)
                {
                    ticket.CanTrackingMap = true;
                }

                // Drops the ticket when its product description or the weighbridge item's product
                // code is multiload or partload, ignoring case.
                if (!(String.IsNullOrEmpty(ticket.ProductCode)
                    || (ticket.ProductCode.ToLower() != "multiload"
                    && ticket.ProductCode.ToLower() != "partload"))
                    || (wbJobitem != null && wbJobitem.Product != null && (wbJobitem.Product.Code.ToLower() == "multiload"
                        || wbJobitem.Product.Code.ToLower() == "partload")))
                {
                    sendToResult = false;
                }

                if (sendToResult)
                {
                    result.Add(ticket);
                }
            }

            return result;
        }

        #endregion

        #endregion

        #region " Actions "

        /// <summary>
        /// Flips CompletionOnHold on a material, addhoc weighbridge or RMC job found by job id,
        /// stamps LastModified and LastModifiedBy, submits, logs the new state and returns it. Skip
        /// jobs are never changed. false comes back for a job now off hold, for an id with no job
        /// and for skips, so the result alone cannot tell these apart.
        /// </summary>
        public static bool ChangeHoldState(long id, OperationJobType jobType, string user, ZalroniaDataContext dc)
        {
            switch (jobType)
            {
                // Skip jobs have no hold toggle here; control falls through to return false.
                case OperationJobType.skip:
                    break;

                case OperationJobType.material:

                    // SingleOrDefault gives null when no job has the id and throws if more than
                    // one does.
                    var materialJob = dc.MaterialJobs.SingleOrDefault(mj => mj.Id == id);

                    if (materialJob != null)
                    {
                        materialJob.CompletionOnHold = !materialJob.CompletionOnHold;
                        materialJob.LastModified = DateTime.Now;
                        materialJob.LastModifiedBy = user;

                        // Changes are submitted before logging, so a submit that throws leaves no
                        // log entry.
                        dc.SubmitChanges();

                        // Logged against the material order's account and address, with the job id
                        // as the key.
                        LoggedDataHelper.Log(LogAction.modify, "Completion Hold State Set to " + materialJob.CompletionOnHold.ToString(), materialJob.MaterialOrder.AccountId, materialJob.MaterialOrder.AddressId, materialJob.Id.ToString(),
                            LogType.completionjob, user, dc, true);

                        return materialJob.CompletionOnHold;
                    }
                    break;

                case OperationJobType.addhoc:

                    var weighbridgeJob = dc.WeighbridgeJobs.SingleOrDefault(mj => mj.Id == id);

                    if (weighbridgeJob != null)
                    {
                        weighbridgeJob.CompletionOnHold = !weighbridgeJob.CompletionOnHold;
                        weighbridgeJob.LastModified = DateTime.Now;
                        weighbridgeJob.LastModifiedBy = user;

                        dc.SubmitChanges();

                        // Weighbridge jobs carry their own account and address for the log.
                        LoggedDataHelper.Log(LogAction.modify, "Completion Hold State Set to " + weighbridgeJob.CompletionOnHold.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(),
                            LogType.weighbridgejob, user, dc, true);

                        return weighbridgeJob.CompletionOnHold;
                    }
                    break;

                case OperationJobType.rmc:

                    var rmcJob = dc.RMCJobs.SingleOrDefault(mj => mj.Id == id);

                    if (rmcJob != null)
                    {
                        rmcJob.CompletionOnHold = !rmcJob.CompletionOnHold;
                        rmcJob.LastModified = DateTime.Now;
                        rmcJob.LastModifiedBy = user;

                        dc.SubmitChanges();

                        LoggedDataHelper.Log(LogAction.modify, "Completion Hold State Set to " + rmcJob.CompletionOnHold.ToString(), rmcJob.RMCOrder.AccountId, rmcJob.RMCOrder.AddressId, rmcJob.Id.ToString(),
                            LogType.rmcjob, user, dc, true);

                        return rmcJob.CompletionOnHold;
                    }
                    break;
            }

            // Reached for skips, for types without a case, and for ids with no job.
            return false;
        }

        /// <summary>
        /// Saves a review row's notes to the job chosen by id and type, returning true when the job
        /// exists and false otherwise. Material, RMC and skip jobs take short and long notes, with
        /// wbNotes going to the linked weighbridge job when there is one. Addhoc weighbridge jobs
        /// take only jobNotes. Unlike ChangeHoldState, it stamps no modification fields and writes
        /// no log.
        /// </summary>
        public  static bool SaveNotesRow(long id, string jobNotes, string shortNotes, string wbNotes, OperationJobType jobType, string user, ZalroniaDataContext dc)
        {
            switch(jobType)
            {
                case OperationJobType.skip:
                    SkipJob skipJob = dc.SkipJobs.SingleOrDefault(mj => mj.Id == id);
                    if (skipJob != null)
                    {
                        skipJob.ShortNotes = shortNotes;
                        skipJob.Notes = jobNotes;

                        // Skip jobs reach their weighbridge job by SkipJobId, as GetSkipTickets
                        // does; only the first non-deleted one returned is updated.
                        WeighbridgeJob wj = dc.WeighbridgeJobs.FirstOrDefault(a => a.SkipJobId == skipJob.Id && a.Deleted == false);
                        if(wj != null)
                        {
                            wj.Notes = wbNotes;
                        }
                        
                        
                        dc.SubmitChanges();

                        return true;
                    }
                    break;

                case OperationJobType.material:
                    
                    var materialJob = dc.MaterialJobs.SingleOrDefault(mj => mj.Id == id);

                    if (materialJob != null)
                    {
                        materialJob.ShortNotes = shortNotes;
                        materialJob.Notes = jobNotes;

                        if(materialJob.WeighbridgeJob != null)
                        {
                            materialJob.WeighbridgeJob.Notes = wbNotes;
                        }
                        

                        dc.SubmitChanges();

                        return true;
                    }
                    break;

                case OperationJobType.addhoc:

                    var weighbridgeJob = dc.WeighbridgeJobs.SingleOrDefault(mj => mj.Id == id);

                    if (weighbridgeJob != null)
                    {
                        // shortNotes and wbNotes are not used here; the review row shows this same
                        // Notes field as both job and weighbridge notes.
                        weighbridgeJob.Notes = jobNotes;
                        dc.SubmitChanges();

                        return true;
                    }
                    break;

                case OperationJobType.rmc:

                    var rmcJob = dc.RMCJobs.SingleOrDefault(mj => mj.Id == id);

                    if (rmcJob != null)
                    {
                        rmcJob.ShortNotes = shortNotes;
                        rmcJob.Notes = jobNotes;

                        if (rmcJob.WeighbridgeJob != null)
                        {
                            rmcJob.WeighbridgeJob.Notes = wbNotes;
                        }


                        dc.SubmitChanges();

                        return true;
                    }
                    break;
            }

            return false;
        }

        #endregion

        #region " Private "

        /// <summary>
        /// Empty list when the user has no locations, otherwise the outlets OutletHelper maps those
        /// locations to.
        /// </summary>
        private static List<int> GetOutletIdsForUsersLocations(List<int> locationIds, ZalroniaDataContext dc)
        {
            if (locationIds.Any())
            {
                return OutletHelper.GetOutletIdListFromLocationIdList(locationIds, dc);
            } else
            {
                return new List<int>();
            }
        }

        /// <summary>
        /// Id of the first transaction item whose transaction's material ticket is this item's job,
        /// with the same product and unit of sale code (empty when the item has none).
        /// FirstOrDefault gives 0 when nothing matches, which callers treat as no link.
        /// </summary>
        private static long GetTransationItemId(MaterialJobItem item, ZalroniaDataContext dc)
        {
            string unitOfSale = item.UnitOfSale != null ? item.UnitOfSale.Code : "";

            return dc.TransactionItems.Where(a => a.Transaction.MaterialTicketId == item.MaterialJobId
                            && a.ProductId == item.ProductId && a.UnitOfSaleCode == unitOfSale).Select(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Haul transaction item for the skip ticket and the skip job's product, or 0.
        /// </summary>
        private static long GetTransationItemId(SkipJob job, ZalroniaDataContext dc)
        {
            return dc.TransactionItems.Where(a => a.Transaction.SkipTicketId == job.Id && a.EventItemTypeId == (int)Zalronia.Core.Transaction.ItemType.Haul
                            && a.ProductId == job.ProductId).Select(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Haul transaction item for the weighbridge ticket, for any product, or 0; the same value
        /// serves every item of the job.
        /// </summary>
        private static long GetTransationItemId(WeighbridgeJob job, ZalroniaDataContext dc)
        {
            return dc.TransactionItems.Where(a => a.Transaction.WeighbridgeTicketId == job.Id && a.EventItemTypeId == (int)Zalronia.Core.Transaction.ItemType.Haul).Select(a => a.Id).FirstOrDefault();
        }

        /// <summary>
        /// Like the material version, but also requires a transaction and excludes deleted
        /// transaction items.
        /// </summary>
        private static long GetTransationItemId(RMCJobItem item, ZalroniaDataContext dc)
        {
            string unitOfSale = item.UnitOfSale != null ? item.UnitOfSale.Code : "";

            return dc.TransactionItems.Where(a => a.Transaction != null && a.Deleted == false && a.Transaction.RMCTicketId == item.RMCJobId
                            && a.ProductId == item.ProductId && a.UnitOfSaleCode == unitOfSale).Select(a => a.Id).FirstOrDefault();
        }

        #endregion
    }
}
