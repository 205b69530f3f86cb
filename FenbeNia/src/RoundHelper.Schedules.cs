/*
 * Builds and updates trade-waste round data. GetNewCollection fills an unsaved Collection from a
 * bin, its address, account and current contract item. The schedule lookups pick a round
 * template's schedules for a date from its cycle week and day number, and CheckIsIn3WeekCycle
 * counts weeks from a stored start setting. Other methods push a template's driver, vehicle,
 * outlet and location onto existing rounds and weighbridge jobs.
 * GetRoundCollectionAddressListSPROC maps stored-procedure rows into RoundAddressItem objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Data.SqlClient;
using System.Web.Services;
using System.Data;
using Newtonsoft.Json;
using FenbeNia.Messaging;
using FenbeNia.External;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Core = Zalronia.Core;

namespace FenbeNia
{
    public partial class RoundHelper
    {
        /// <summary>
        /// Returns a new Collection without adding it to dc, so nothing here saves it. Fields come
        /// from the bin first, then from its address and its current product contract.
        /// </summary>
        public static Collection GetNewCollection(Bin bin, RoundLeg roundLeg, bool includeAddressNotesOnCollection, bool includeContractItemNotesOnCollection, int? timeSlotId, string user, ZalroniaDataContext dc)
        {
            var col = new Collection()
            {
                Created = DateTime.Now,
                CreatedBy = user
            };

            col.BinId = bin.Id;
            // With no round leg, RoundId and RoundLegId stay unset, giving a collection that is
            // not tied to a round.
            if (roundLeg != null)
            {
                col.RoundId = roundLeg.RoundId;
                col.RoundLegId = roundLeg.Id;
            }
            col.AddressId = bin.AddressId;

            if (bin.AddressId != null)
            {
                // The account is looked up only for bins with an address; if no account is found,
                // AccountId stays unset.
                var acc = AccountAddressHelper.GetAccountForAddress((int)bin.AddressId, dc);
                if (acc != null)
                {
                    col.AccountId = acc.Id;
                }
            }

            // This value is overwritten below by the address's Assisted flag whenever the bin has
            // an address.
            col.Assisted = bin.Assisted;
            col.ProductId = bin.ProductId;
            col.WasteTypeId = bin.WasteTypeId;
            col.RFID = bin.RFID;
            // The current product contract is one that has a contract item, no end date and is not
            // deleted. If several match, the first one enumerated is used.
            var bpc = bin.ProductContracts.FirstOrDefault(a => a.ContractItemId != null && a.ToDate == null && a.Deleted == false);
            if (bpc != null && bpc.TradeContractItem != null)
            {
                col.UnitOfSaleId = bpc.TradeContractItem.UnitOfSaleId;
                col.OutletId = bpc.TradeContractItem.OutletId;
                col.EWCCodeId = bpc.TradeContractItem.EWCCodeId;
                // The contract item's own order number wins. The contract's CustomerOrderRef is
                // used only when the item's is empty, and if both are empty the field stays unset.
                if (!String.IsNullOrEmpty(bpc.TradeContractItem.CustomerOrderNo))
                {
                    col.CustomerOrderNo = bpc.TradeContractItem.CustomerOrderNo;
                }
                else if (bpc.TradeContractItem.TradeContract != null && !String.IsNullOrEmpty(bpc.TradeContractItem.TradeContract.CustomerOrderRef))
                {
                    col.CustomerOrderNo = bpc.TradeContractItem.TradeContract.CustomerOrderRef;
                }
                // Qty is set only for a positive SingleRecordQty, so zero or null leaves the
                // collection's default.
                if (bpc.TradeContractItem.SingleRecordQty != null && bpc.TradeContractItem.SingleRecordQty > 0)
                {
                    col.Qty = bpc.TradeContractItem.SingleRecordQty;
                }
            }

            col.Highlight = bin.Highlight;
            col.Notes = bin.Notes;

            if (bin.AddressId != null)
            {
                col.Assisted = bin.Address.Assisted;
                // Address notes go before the bin's notes. With address notes "Gate code" and bin
                // notes "Behind shop" the result is "Gate code, Behind shop".
                if (includeAddressNotesOnCollection && !String.IsNullOrEmpty(bin.Address.Notes))
                {
                    if (string.IsNullOrEmpty(col.Notes))
                    {
                        col.Notes = bin.Address.Notes;
                    }
                    else
                    {
                        col.Notes = bin.Address.Notes + ", " + col.Notes;
                    }
                }

                // This sits inside the address check, so a bin with no address never gets contract
                // item notes. Those notes are appended last, e.g. "Gate code, Behind shop,
                // Weekly".
                if(includeContractItemNotesOnCollection && bpc != null && bpc.TradeContractItem != null)
                {
                    var ciNotes = bpc.TradeContractItem.Notes;
                    if(!string.IsNullOrEmpty(ciNotes))
                    {
                        if (string.IsNullOrEmpty(col.Notes))
                        {
                            col.Notes = ciNotes;
                        }
                        else
                        {
                            col.Notes = col.Notes + ", " + ciNotes;
                        }
                    }
                }
            }

            col.TimeSlotId = timeSlotId;

            return col;
        }

        /// <summary>
        /// The round template's standard schedules (those of no contract item) that run on the
        /// date: its week of the collection cycle and its day of the week.
        /// </summary>
        public static List<Schedule> GetSchedules(int roundTemplateId, DateTime roundDate, ZalroniaDataContext dc)
        {
            int week = GetWeekNumber(roundDate, dc);
            int day = GetDayNumber(roundDate.DayOfWeek);

            // A schedule matches if any of its weeks equals the cycle week and any of its days
            // equals the day number. Schedules tied to a contract item are excluded.
            return dc.Schedules.Where(a => a.RoundTemplateId == roundTemplateId && a.TradeContractItemId == null
                && a.ScheduleWeeks.Any(w => w.Week == week) && a.ScheduleDays.Any(d => d.Day == day)).ToList();
        }

        /// <summary>
        /// The first of the round template's standard schedules that run on the date; null when
        /// none does.
        /// </summary>
        public static Schedule GetSchedule(int roundTemplateId, DateTime roundDate, ZalroniaDataContext dc)
        {
            return GetSchedules(roundTemplateId, roundDate, dc).FirstOrDefault();
        }

        /// <summary>
        /// The round template's custom schedules (those made for one contract item) that run on
        /// the date.
        /// </summary>
        public static List<Schedule> GetCustomSchedules(int roundTemplateId, DateTime roundDate, ZalroniaDataContext dc)
        {
            int week = GetWeekNumber(roundDate, dc);
            int day = GetDayNumber(roundDate.DayOfWeek);

            // Same match as GetSchedules, but only schedules tied to a contract item.
            return dc.Schedules.Where(a => a.RoundTemplateId == roundTemplateId && a.TradeContractItemId != null
                && a.ScheduleWeeks.Any(w => w.Week == week) && a.ScheduleDays.Any(d => d.Day == day)).ToList();
        }

        /// <summary>
        /// Returns the template's schedules whose weeks include 3 but none of 1, 2 or 4, and whose
        /// days include the date's day number. The date's own cycle week is not checked, and
        /// neither is TradeContractItemId.
        /// </summary>
        public static List<Schedule> GetTriSchedules(int roundTemplateId, DateTime roundDate, ZalroniaDataContext dc)
        {
            int rdNum = RoundHelper.GetDayNumber(roundDate.DayOfWeek);

            // SelectMany yields one row per schedule day, so a schedule that lists the same day
            // twice would be returned twice.
            return dc.Schedules.SelectMany(a => a.ScheduleDays, (a, d) => new { a = a, d = d }).Where(h => h.a.RoundTemplateId == roundTemplateId
                && h.a.ScheduleWeeks.Any(b => b.Week == 3) == true
                && h.a.ScheduleWeeks.Any(b => b.Week == 1) == false
                && h.a.ScheduleWeeks.Any(b => b.Week == 2) == false
                && h.a.ScheduleWeeks.Any(b => b.Week == 4) == false//doesnt cover wk 5 at present
                && h.d.Day == rdNum).Select(h => h.a).ToList();
        }

        /// <summary>
        /// Returns true only when the date falls in week one of a three-week cycle counted from the
        /// stored cycle start date.
        /// </summary>
        public static bool CheckIsIn3WeekCycle(DateTime date, ZalroniaDataContext dc)
        {
            int wkCount = 0; //representation of week one of the cycle
            DateTime? startDate = Convert.ToDateTime(SettingsHelper.LoadSetting("tradecollectioncyclestartdate", dc)); //date that the '3 week cycle' on the contract starts
            int? cycleLength = 3;
            if (startDate != null && cycleLength != null)
            {
                var daysDifFromCycleStart = (date - startDate.Value).Days;
                // One pass per whole seven days from the start, with the counter running 1, 2, 3,
                // 1, … For example, a date 3 days after the start gives one pass and week 1
                // (true), 10 days gives week 2 (false), and 22 days gives passes at 0, 7, 14 and
                // 21, ending on 1 (true). A date before the start makes no pass, leaves wkCount at
                // 0 and returns false.
                for (int i = 0; i <= daysDifFromCycleStart; i += 7)
                {
                    if (wkCount < cycleLength)
                    {
                        wkCount++;
                    }
                    else
                    {
                        wkCount = 1;//start of new cycle
                    }
                }
            }

            if (wkCount == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the template's current driver and vehicle onto every round of that template dated
        /// on or after startDate, then sends each round externally in Replace mode.
        /// </summary>
        public static void UpdateRoundsDriverVehicle(int roundTemplateId, DateTime startDate, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var rounds = dc.Rounds.Where(a => a.RoundTemplateId == roundTemplateId && a.Date >= startDate);
            foreach (var r in rounds)
            {
                r.DriverId = r.RoundTemplate.DriverId;
                // A template with no vehicle leaves the round without a vehicle.
                r.Vehicle = r.RoundTemplate.VehicleId != null ? VehicleHelper.GetVehicleFromId((int)r.RoundTemplate.VehicleId, dc) : null;
                r.LastModified = DateTime.Now;
                r.LastModifiedBy = user;
                // Each round is saved before its send, so if a later round fails, the earlier
                // rounds stay saved and sent.
                dc.SubmitChanges();

                ExternalTradeHelper.SendRound(r.Id, user, dc, mc, TradeWasteMessageHelper.Server_UPDATE_MODES.Replace);
            }
            dc.SubmitChanges();
        }

        public static void UpdateRoundsAtWeighbridge(int? roundTemplateId, int? outletId, int? locationId, string user, ZalroniaDataContext dc)
        {
            // Only undeleted weighbridge jobs of this template that still have New status are
            // changed.
            var rounds = dc.WeighbridgeJobs.Where(x => x.Deleted == false && x.RoundTemplateId == roundTemplateId && x.Status == (int)JobStatusType.New);
            foreach (var round in rounds)
            {
                // Nullable comparison: a null and a value count as different, while two nulls
                // count as equal, so a job is touched only when its outlet or location really
                // changes.
                if (outletId != round.OutletId || locationId != round.LocationId)
                {
                    string message = String.Format("Push template outlet/location change to weighbridge round. Old Outlet {0}, New Outlet {1}, Old Location {2}, New Location {3}", round.OutletId, outletId, round.LocationId, locationId);
                    // The old and new values are logged before being overwritten; the job changes
                    // themselves are not submitted by this method.
                    LoggedDataHelper.Log(Core.LogAction.Updated, message, round.AccountId, round.AddressId, round.Id.ToString(), LogType.TradGeneral, dc, true);

                    round.OutletId = outletId;
                    round.LocationId = locationId;
                    round.LastModifiedBy = user;
                    round.LastModified = DateTime.Now;
                }
            }
        }

        public static List<RoundAddressItem> GetRoundCollectionAddressListSPROC(int roundId, bool showCompleted, int? supplierId, ZalroniaDataContext dc)
        {
            // Both settings fall back to false when they can't be read as a bool.
            var routeTemplateOrder = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradetemplateorderadvanced", dc), false);
            var excludeOnStopCollections = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeexcludeonstopcollections", dc), false);

            // A missing round gives an empty list without calling the stored procedure.
            var round = dc.Rounds.SingleOrDefault(r => r.Id == roundId);
            if (round != null)
            {
                // A null supplierId is passed as 0. ProductToComplete is forced to 0 for on-stop
                // accounts or positive InSusp or InSuspDays counts, while ProductToCompleteActual
                // keeps the raw count. InSuspension is the sum of three counts with nulls taken as
                // 0; for example 1, null and 2 give "3".
                var op = dc.GetRoundData(roundId, showCompleted, supplierId.HasValue ? supplierId.Value : 0)
                .Select(a => new RoundAddressItem
                {
                    Order = a.Order,
                    AddressId = a.AddressId,
                    Product = a.Product,
                    ProductCompleteCountOut = a.ProductCompleteCountOut.HasValue ? a.ProductCompleteCountOut.Value : 0,
                    AccountOnStop = a.AccountOnStop == 1 ? true : false,
                    ProductToCompleteActual = a.ProductToCompleteActual.HasValue ? a.ProductToCompleteActual.Value : 0,
                    ProductToComplete = (a.AccountOnStop == 1 || (a.InSusp > 0 || a.InSuspDays > 0)) ? 0 : a.ProductToCompleteActual.HasValue ? a.ProductToCompleteActual.Value : 0,
                    ProductId = a.ProductId,
                    AccountCode = a.AccountCode,
                    Account = a.AccountName,
                    Name = a.Name,
                    Line1 = a.Line1,
                    Line2 = a.Line2,
                    Line3 = a.Line3,
                    Town = a.Town,
                    County = a.County,
                    Postcode = a.Postcode,
                    TaxTransactions = 0,//can add back in if we need it for anything - needed some order so using sql for ordering
                    RoundId = a.RoundId.Value,
                    InvoiceType = a.InvoiceType,
                    HasCost = a.HasCost > 0 ? true : false,
                    WasteTypeId = a.WasteTypeId,
                    KeyCustomer = a.KeyCustomer,
                    Brooker = a.Brooker,
                    TradeContractId = a.TradeContractId,
                    TradeContractItemId = a.TradeContractItemId,
                    UnitOfSale = a.UnitOfSale,
                    UnitOfSaleDesc = a.UnitOfSaleDesc,
                    Notes = a.Notes,
                    InSuspension = ((a.InSusp != null ? a.InSusp.Value : 0) + (a.InSuspDays != null ? a.InSuspDays.Value : 0) + (a.InSuspCombined != null ? a.InSuspCombined.Value : 0)).ToString(),
                    Frequency = a.Frequency,
                    VisitsPerFreq = a.VisitsPerFreq,
                    OneOff = a.OneOff,
                    WasteCode = a.WasteCode,
                    WasteDescription = a.WasteDescription,
                    SupplierCode = a.SupplierCode,
                    SupplierName = a.SupplierName
                }).Where(a => (excludeOnStopCollections ? !a.AccountOnStop : true)); //remove on stop account if that setting is turned on

                // The on-stop filter is applied when the list is built, so it removes rows only
                // when tradeexcludeonstopcollections is on.
                return op.ToList();
            }
            else
            {
                return new List<RoundAddressItem>();
            }
        }

        /// <summary>
        /// Returns true when the address's live, undeleted contract item for the product has ended
        /// before the round date. When binId is given, the item must also be linked to that bin
        /// through an undeleted product contract.
        /// </summary>
        private static bool IsContractItemEndedBool(string unitOfSaleId, int? binId, DateTime? roundDate, int? addressId, int? productId, ZalroniaDataContext dc)
        {
            // The comparison ignores case, so "Removal" and "SITING" also skip the check and
            // return false.
            if (unitOfSaleId.ToLower() != "removal" && unitOfSaleId.ToLower() != "siting") //assume that they are always fine on removals and sitings
            {
                var cItem = dc.TradeContractItems.Where(c => c.ProductId == productId && c.TradeContract.AddressId == addressId && c.TradeContract.Live == true && c.Deleted == false && (binId != null ? c.ProductContracts.Any(a => a.BinId == binId && a.Deleted == false) : true)).FirstOrDefault();
                if (cItem != null && cItem.TradeContract.EndDate != null)
                {
                    var minEndDate = cItem.TradeContract.EndDate.Value;
                    // An earlier RoundGenerateTo replaces the end date. With EndDate ten days
                    // after the round but RoundGenerateTo two days before it, the earlier value is
                    // used and the result is true.
                    if (cItem.TradeContract.RoundGenerateTo.HasValue && cItem.TradeContract.RoundGenerateTo.Value < minEndDate) //delayed end, then we treat contract as ended earlier.
                    {
                        minEndDate = cItem.TradeContract.RoundGenerateTo.Value;
                    }
                    // A null roundDate makes this comparison false, so the method returns false.
                    if (minEndDate < roundDate)
                    {
                        return true;
                    }
                }

            }

            // Also reached when no matching item exists or its contract has no end date.
            return false;
        }
    }
}
