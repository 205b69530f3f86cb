/*
 * Computes pay-by-weight overweight charges for sell-side trade contract items, records each
 * charging run and can reverse one. A caller creates a run tracker with CreateRunTracker, finds
 * eligible contract item ids with GetTradeContractItemsForRun, and calls Build for each item with
 * the tracker id. Build asks GetCollectionsForRun for collections grouped into daily, weekly or
 * monthly windows, using GetWeekList and GetMonthList for the window bounds. For each overweight
 * window it prices the excess, creates a transaction and links it to the tracker. Each item's
 * PBWChargeUpToDate decides where its next run starts; Build moves it forward and DeleteRun moves
 * it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Transactions;
using System.Web.Services.Description;
using FenbeNia.Messaging;
using FenbeNia.Users;
using Zalronia.Core;
using DataBase = Zalronia.DataBase;
using DatabaseCF = Zalronia.DataBase;
using System.Data.Entity.Validation;
using FenbeNia.Prices;
using FenbeNia.Transactions;
using ZalroniaStoreDatabase;
using Zalronia.Core.Modules.Trade;

namespace FenbeNia.Modules.Trade
{
    /// <summary>
    /// Stateless static helpers; every method that touches data takes the data context from the
    /// caller and works only through it.
    /// </summary>
    public class PayByWeightHelper
    {
        /// <summary>
        /// Lists every PBWTimePeriod member with its integer value as Value and its name as Text;
        /// other methods take that integer as timePeriod and cast it back to PBWTimePeriod.
        /// </summary>
        public static List<ListItem> GetTimePeriods()
        {
            return Enum.GetValues(typeof (PBWTimePeriod))
                .Cast<PBWTimePeriod>()
                .Select(tp => new ListItem
                {
                    Value = Convert.ToString((int) tp),
                    Text = tp.ToString()
                })
                .ToList();
        }

        /// <summary>
        /// Submits the new tracker at once so that the database assigns its Id, which is returned
        /// and then passed to Build as runTrackerId.
        /// </summary>
        public static long CreateRunTracker(int timePeriod, DateTime startDate, DateTime upToDate, string username,
            DataBase.ZalroniaDataContext dc)
        {
            DataBase.PBWRunTracker tracker = new DataBase.PBWRunTracker
            {
                Created = DateTime.Now,
                CreatedBy = username,
                TimePeriod = timePeriod,
                StartDate = startDate,
                UpToDate = upToDate
            };
            dc.PBWRunTrackers.InsertOnSubmit(tracker);
            dc.SubmitChanges();
            return tracker.Id;
        }

        /// <summary>
        /// Returns the number of transactions created for one contract item over the run. It
        /// returns 0 with no changes, PBWChargeUpToDate included, when the item or tracker is not
        /// found or the item is not sell-side ('S'). SubmitChanges is called several times per
        /// group, so each link is saved as it is made.
        /// </summary>
        public static long Build(int tradeContractItemId, long runTrackerId, DateTime fromDate, DateTime toDate,
            int timePeriod, bool enablePriceBanding, bool pBWGenerateTransactionAsOverweightCharge, string username,
            DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            int transCount = 0;
            DataBase.TradeContractItem contractItem = dc.TradeContractItems.SingleOrDefault(tci => tci.Id == tradeContractItemId);
            DataBase.PBWRunTracker rt = dc.PBWRunTrackers.SingleOrDefault(r => r.Id == runTrackerId);
            if (contractItem != null && contractItem.PBWBuyOrSell == 'S' && rt != null)
            {
                // The groups come back already filtered as overweight on raw net weight; the test
                // is repeated below on the weight in payment units.
                List<CollectionGroup> cgList = GetCollectionsForRun(contractItem, fromDate, toDate, timePeriod, dc);
                foreach (CollectionGroup cg in cgList)
                {
                    // These per-group values are reset on every pass so that one window's amount,
                    // notes or banding result cannot carry over into the next.
                    bool overweight = false;
                    decimal amount = 0;
                    decimal overportionWeight = 0;
                    string notes = "";
                    decimal weightForPayment = cg.NetWeight;
                    // With PBWPayPerTon the weight is divided by 1000, for example 2500 becomes
                    // 2.5. PBWAbove and PBWRate are then applied to that converted figure.
                    if (contractItem.PBWPayPerTon)
                    {
                        weightForPayment = weightForPayment/1000;
                    }
                    FenbeNia.Prices.PriceHelper.PriceBandingData pbData =
                        null;
                    // Overweight means strictly above the threshold, so overportionWeight below is
                    // always greater than zero; that keeps the amount/overportionWeight divisions
                    // further down from dividing by zero.
                    bool setOverweight = SetOverWeight(weightForPayment, cg.CompletedCount,
                        contractItem.PBWByCompletedBins, contractItem.PBWAbove);
                    if (setOverweight)
                    {
                        // Excess over the allowance. By completed bins with PBWAbove 100 and 3
                        // completed bins, 450 gives 450 - 300 = 150; otherwise the allowance is a
                        // flat 100 for the window, so 450 gives 350.
                        overportionWeight = contractItem.PBWByCompletedBins.HasValue &&
                                            contractItem.PBWByCompletedBins.Value
                            ? weightForPayment - (contractItem.PBWAbove.Value*cg.CompletedCount)
                            : weightForPayment - contractItem.PBWAbove.Value;
                        if (enablePriceBanding)
                        {
                            // Takes the BandingPeriodId of the first non-deleted banding. Only 2
                            // and 3 are priced through bands; any other value, or no banding at
                            // all, leaves pbData null and falls back to the flat rate.
                            int? priceBandingType = contractItem.PriceBandings.Where(x => x.Deleted == false).Select(x => x.BandingPeriodId).FirstOrDefault();
                            switch (priceBandingType)
                            {
                                case 2: //Cumulative
                                    pbData = FenbeNia.Prices.PriceHelper.GetCumulativeBandsQuantityProductPrice(PriceBandingType.TradeContractItem, contractItem.Id,
                                        overportionWeight, contractItem.PBWRate, contractItem.PBWRate, null, username, dc);
                                    break;
                                case 3: //Fixed
                                    pbData = FenbeNia.Prices.PriceHelper.GetFixedBandsQuantityProductPrice(PriceBandingType.TradeContractItem, contractItem.Id,
                                        overportionWeight, contractItem.PBWRate, contractItem.PBWRate, null, username, dc); //Assumption only one band will ever be found (Could happen where from 0-10 - 10-... but the 0 - 10 band quantity has already be deducted)
                                    break;
                            }
                            if (pbData != null)
                            {
                                // Cash-sales accounts take the band's cash total and others the
                                // account total; a missing total counts as 0.
                                amount = contractItem.TradeContract.Account.CashSalesAc
                                    ? pbData.CashTotal.GetValueOrDefault()
                                    : pbData.AccountTotal.GetValueOrDefault();
                            }
                            else
                            {
                                // Flat pricing with no band data, for example 150 excess at a rate
                                // of 2.00 gives 300.
                                amount = overportionWeight*contractItem.PBWRate.Value;
                            }
                        }
                        else
                        {
                            amount = overportionWeight*contractItem.PBWRate.Value;
                        }
                        // The rate shown is the effective banded rate, amount divided by excess
                        // (300 / 150 = 2.0000), when a band price was found, and PBWRate
                        // otherwise. Weights use two decimals, the amount uses the current
                        // culture's currency format.
                        notes = string.Format(
                            "Bins overweight for {0} to {1} by {2}, total net weight was {3}, rate: {4} * {2} = {5}, by ton: {6}",
                            cg.FromDate.ToShortDateString(), cg.ToDate.ToShortDateString(),
                            string.Format("{0:F2}", overportionWeight),
                            string.Format("{0:F2}", weightForPayment),
                            string.Format("{0:F4}", (pbData != null && pbData.BandPriceFound) ? amount/overportionWeight : contractItem.PBWRate.Value),
                            string.Format("{0:C}", amount),
                            (contractItem.PBWPayPerTon ? "yes" : "no"));
                        overweight = true;
                        // The alert goes out only when this setting is present and reads as true;
                        // an unset value counts as false. It is raised for the window's first
                        // collection id.
                        if (SettingsHelper.CastAsBool(
                            SettingsHelper.LoadSetting("tradeoverweightemailinmassgenerationenabled", dc)
                            , false))
                        {
                            CollectionHelper.SendPBWAlert(cg.CollectionIds.FirstOrDefault(), contractItem,
                                weightForPayment,
                                dc);
                        }
                    }
                    // This buy-side part only adds text to the notes; it changes neither the
                    // amount nor the transaction. It is computed for every group, but the notes
                    // are used only when the group is overweight.
                    if (contractItem.CHPBWAbove.HasValue && contractItem.CHPBWRate.HasValue)
                    {
                        decimal underWeight = 0;
                        underWeight = weightForPayment - contractItem.CHPBWAbove.Value;
                        decimal underPortionAmount = underWeight*contractItem.CHPBWRate.Value;
                        notes = string.Format("{0}, buy rate: {1} * {2} = {3}, by ton: {4}", notes,
                            string.Format("{0:F4}", contractItem.CHPBWRate.Value),
                            string.Format("{0:F2}", underWeight),
                            string.Format("{0:C}", underPortionAmount),
                            contractItem.PBWPayPerTon ? "yes" : "no");
                    }
                    // Windows that fail the overweight test here create nothing and are not linked
                    // to the run.
                    if (overweight)
                    {
                        long? transId = null;
                        bool foundPrice = (pbData != null && pbData.BandPriceFound);

                        // Two charge shapes. An overweight event is raised against the window's
                        // first collection with a per-unit price. Otherwise a pay-by-weight single
                        // charge is raised against the contract item, with OverridePrice carrying
                        // the whole amount.
                        if (pBWGenerateTransactionAsOverweightCharge)
                        {
                            transId = TransactionHelper.CreateTransaction(cg.CollectionIds.FirstOrDefault(),
                                Zalronia.Core.Transaction.EventType.BinCompletionOverweight, SingleChargeType.Generic,
                                new TransactionHelper.TransactionParamaters
                                {
                                    OverridePrice =  foundPrice ? amount / overportionWeight : contractItem.PBWRate,
                                    OverrideNotes = notes,
                                    IsBandedPrice = foundPrice,
                                    OverrideEventTimestamp = cg.ToDate,
                                    OverrideUnitPrice = enablePriceBanding ? amount / overportionWeight : contractItem.PBWRate, //PBWRate
                                    OverrideQty = overportionWeight,
                                    OverrideWeightNet = cg.NetWeight,
                                    CompletedCount = cg.CompletedCount
                                },
                                username, dc, dcImage);
                        }
                        else
                        {
                            // In this branch OverridePrice is the total for the window, while
                            // OverrideUnitPrice and OverrideQty carry the per-unit rate and the
                            // excess weight.
                            transId = TransactionHelper.CreateTransaction(contractItem.Id,
                                Zalronia.Core.Transaction.EventType.SingleCharge, SingleChargeType.PayByWeightCharge,
                                new TransactionHelper.TransactionParamaters
                                {
                                    OverridePrice = amount,
                                    OverrideNotes = notes,
                                    OverrideEventTimestamp = cg.ToDate,
                                    OverrideUnitPrice = foundPrice ? amount / overportionWeight : contractItem.PBWRate, //PBWRate
                                    OverrideQty = overportionWeight,
                                    OverrideWeightNet = cg.NetWeight
                                },
                                username, dc, dcImage);
                        }
                        // A null id means no transaction was created; it is neither counted nor
                        // linked to the run.
                        if (transId != null)
                        {
                            ++transCount;
                            //store run tracker link to transaction
                            DataBase.TransactionItem transItem =
                                dc.TransactionItems.FirstOrDefault(ti => ti.TransactionId == transId && ti.Deleted == false);
                            if (transItem != null)
                            {
                                // The tracker id is written to both TrackerId and PBWRunTrackerId.
                                // DeleteRun looks items up by TrackerId and GetRunTrackers counts
                                // them through the PBWRunTracker relation.
                                dc.PBWRunTrackerItems.InsertOnSubmit(new DataBase.PBWRunTrackerItem
                                {
                                    Created = DateTime.Now,
                                    CreatedBy = username,
                                    TrackerId = (int)runTrackerId,
                                    PBWRunTrackerId = (int)runTrackerId,
                                    TransactionItemId = transItem.Id,
                                    TradeContractItemId = contractItem.Id
                                });
                                // Saved here so that the link exists before the price band logs
                                // are attached to the transaction item.
                                dc.SubmitChanges();
                                long transItemId = dc.TransactionItems.Where(a => a.TransactionId == transId && !a.Deleted)
                                    .Select(a => a.Id)
                                    .FirstOrDefault();
                                // Band logs are linked only when banding produced data with at
                                // least one log id; flat-rate charges have none.
                                if (transItemId != 0 && pbData != null && pbData.BandLogIds.Any())
                                {
                                    FenbeNia.Prices.PriceHelper.LinkPriceBandWithTransactionItem(transItemId, pbData.BandLogIds, dc);
                                }
                            }
                        }
                    }
                }
                // Set even when no transaction was made. GetCollectionsForRun starts the next run
                // on the day after this date, and GetTradeContractItemsForRun skips the item until
                // a later toDate is requested.
                contractItem.PBWChargeUpToDate = toDate.Date;
                dc.SubmitChanges();
                return transCount;
            }
            return 0;
        }

        /// <summary>
        /// Strict comparison against either PBWAbove times completed bins or PBWAbove alone: with
        /// PBWAbove 100 and 2 bins, 200 is not overweight but 200.01 is. pBWAbove must have a
        /// value, because .Value throws otherwise.
        /// </summary>
        private static bool SetOverWeight(decimal netWeight, int completedCount, bool? pBWByCompletedBins, decimal? pBWAbove) 
        {
            bool setOverweight = false;
            if (pBWByCompletedBins.HasValue &&  pBWByCompletedBins.Value && netWeight > (pBWAbove.Value*completedCount))
            {
                setOverweight = true;
            }
            else if (!(pBWByCompletedBins.HasValue && pBWByCompletedBins.Value) && netWeight > pBWAbove.Value)
            {
                setOverweight = true;
            }
            return setOverweight;
        }

        /// <summary>
        /// Builds a deferred query of non-deleted runs, newest id first. With fromDate, a run must
        /// start and end on or after it; with toDate, it must start before it and end on or before
        /// it. Completed is true whenever the tracker's Completed field has any value, and
        /// ItemCount counts only non-deleted items.
        /// </summary>
        public static IQueryable<RunTrackersOut> GetRunTrackers(DateTime? fromDate, DateTime? toDate, int? timePeriod,
            DataBase.ZalroniaDataContext dc)
        {
            IQueryable<DataBase.PBWRunTracker> qry = dc.PBWRunTrackers.Where(r => !r.Deleted);
            if (fromDate != null)
            {
                qry = qry.Where(r => r.StartDate >= fromDate && r.UpToDate >= fromDate);
            }
            if (toDate != null)
            {
                qry = qry.Where(r => r.StartDate < toDate && r.UpToDate <= toDate);
            }
            if (timePeriod != null)
            {
                qry = qry.Where(r => r.TimePeriod == timePeriod);
            }
            return
                qry
                    .Select(r => new RunTrackersOut
                    {
                        Id = r.Id,
                        FromDate = r.StartDate,
                        ToDate = r.UpToDate,
                        TimePeriod = Enum.GetName(typeof (PBWTimePeriod), r.TimePeriod),
                        Completed = r.Completed.HasValue,
                        ItemCount = r.PBWRunTrackerItems.Where(i => !i.Deleted).Count()
                    })
                    .OrderByDescending(a => a.Id);
        }

        /// <summary>
        /// Row shape for listing runs; TimePeriod holds the PBWTimePeriod name rather than its
        /// integer value.
        /// </summary>
        public class RunTrackersOut
        {
            public long Id { get; set; }
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public string TimePeriod { get; set; }
            public bool Completed { get; set; }
            public int ItemCount { get; set; }
        }

        /// <summary>
        /// Reverses a run. Items are visited newest first, and only those whose transaction item
        /// has no invoice are soft-deleted, along with their transaction item and transaction;
        /// invoiced charges stay. Each reversed item's contract item gets PBWChargeUpToDate back
        /// from the latest earlier live run for it, or null, which makes the next run start from
        /// its fromDate.
        /// </summary>
        public static void DeleteRun(long trackerId, string user, DataBase.ZalroniaDataContext dc)
        {
            DataBase.PBWRunTracker tracker =
                dc.PBWRunTrackers.SingleOrDefault(r => r.Id == trackerId);

            if (tracker != null)
            {
                List<DataBase.PBWRunTrackerItem> items = dc.PBWRunTrackerItems.Where(a => a.TrackerId == trackerId).OrderByDescending(a => a.Created).ToList();
                //Reset the PBWChargeUpToDate to previous Tracker for this trade contract item or null if not found.
                foreach (DataBase.PBWRunTrackerItem item in items)
                {
                    if (item.TransactionItem != null && item.TransactionItem.Invoice == null)
                    {
                        item.Deleted = true;
                        item.LastModified = DateTime.Now;
                        item.LastModifiedBy = user;

                        item.TransactionItem.Deleted = true;
                        item.TransactionItem.LastModified = DateTime.Now;
                        item.TransactionItem.LastModifiedBy = user;

                        item.TransactionItem.Transaction.Deleted = true;
                        item.TransactionItem.Transaction.LastModified = DateTime.Now;
                        item.TransactionItem.Transaction.LastModifiedBy = user;

                        // Candidates must come from trackers with a lower id, so items of this run
                        // that are still pending deletion are never chosen. Ties on UpToDate go to
                        // the latest created tracker.
                        var itemFind = dc.PBWRunTrackerItems 
                            .Where(i => !i.Deleted && !i.PBWRunTracker.Deleted && !i.TransactionItem.Deleted && i.TrackerId < trackerId && i.TradeContractItemId == item.TradeContractItemId)
                            .OrderByDescending(i => i.PBWRunTracker.UpToDate)
                            .ThenByDescending(i => i.PBWRunTracker.Created)
                            .FirstOrDefault();
                        if (itemFind != null && itemFind.PBWRunTracker.UpToDate != null)
                        {
                            item.TradeContractItem.PBWChargeUpToDate = itemFind.PBWRunTracker.UpToDate.Value.Date;
                        }
                        else
                        {
                           item.TradeContractItem.PBWChargeUpToDate = null; 
                        }                      
                    }
                }
                // The tracker itself is deleted only when no live item remains. All is true on an
                // empty set, so a run that created no items is deleted as well.
                if (tracker.PBWRunTrackerItems.All(x => x.Deleted))
                {
                    tracker.Deleted = true;
                    tracker.LastModifiedBy = user;
                    tracker.LastModified = DateTime.Now;
                }
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Ids are the eligible contract item ids. ToDate is the period end used, as a short date
        /// string in the current culture.
        /// </summary>
        public class RunIdOut
        {
            public int[] Ids { get; set; }
            public string ToDate { get; set; }
        }

        /// <summary>
        /// Finds live sell-side pay-by-weight items with a threshold and rate, the requested
        /// period, and a contract ending on or after fromDate. Their charge date must be null or
        /// before toDate, and they need an open product contract whose bin has a completed
        /// collection. Zero or null weights count only where the item includes them. For weekly and
        /// monthly periods, toDate is moved to the end of the last whole window.
        /// </summary>
        public static RunIdOut GetTradeContractItemsForRun(DateTime fromDate, DateTime toDate, int timePeriod,
            int? userCompanyId, bool retrieveCompanyViaOutletForTrade,
            DataBase.ZalroniaDataContext dc)
        {
            var qry = dc.TradeContractItems.Where(ti => ti.Deleted == false && ti.TradeContract.Deleted == false &&
                                                        ti.TradeContract.Live &&
                                                        ti.TradeContract.EndDate >= fromDate && ti.PayByWeight == true
                                                        && ti.PBWAbove.HasValue && ti.PBWRate.HasValue &&
                                                        ti.PBWBuyOrSell == 83 // 'S'
                                                        && ti.PBWTimePeriod == timePeriod &&
                                                        (ti.PBWChargeUpToDate != null
                                                            ? (ti.PBWChargeUpToDate < toDate &&
                                                               ti.PBWChargeUpToDate != null)
                                                            : ti.PBWChargeUpToDate == null) &&
                                                        ti.ProductContracts.Any(pc =>
                                                            pc.Deleted == false && pc.ToDate == null && pc.Bin != null &&
                                                            pc.Bin.Deleted == false &&
                                                            pc.Bin.Collections.Any(c =>
                                                                c.Deleted == false && c.Timestamp.HasValue &&
                                                                c.CompletedCollectionId.HasValue &&
                                                                (ti.PBWIncludeZeroWeightCollections ||
                                                                 (c.NetWeight.HasValue &&
                                                                  c.NetWeight > Convert.ToDecimal(0))))));
            // The company filter keeps items whose outlet, or whose account, is missing or has no
            // company, so it only removes items tied to a different company.
            if (userCompanyId != null)
            {
                if (retrieveCompanyViaOutletForTrade)
                {
                    qry = qry.Where(ti => ti.Outlet != null && ti.Outlet.CompanyId.HasValue
                        ? ti.Outlet.CompanyId == userCompanyId
                        : true);
                }
                else
                {
                    qry = qry.Where(ti => ti.TradeContract.Account != null
                        ? ti.TradeContract.Account.CompanyId == userCompanyId
                        : true);
                }

            }
            // The extra narrowing runs only when the first query found something, and it requires
            // a collection inside the actual run window, not just any completed collection.
            if (qry.Any())
            {
                switch ((PBWTimePeriod) timePeriod)
                {
                    case PBWTimePeriod.Daily:
                        // Daily: a collection counts when its date is after the charge-up-to date,
                        // or at or after fromDate if the item was never charged, and on or before
                        // toDate's date.
                        qry =
                            qry.Where(
                                ti =>
                                    ti.ProductContracts.Any(
                                        pc =>
                                            pc.Deleted == false && pc.ToDate == null && pc.Bin != null &&
                                            pc.Bin.Deleted == false &&
                                            pc.Bin.Collections.Any(c =>
                                                c.Deleted == false &&
                                                c.Timestamp != null &&
                                                (ti.PBWChargeUpToDate.HasValue
                                                    ? c.Timestamp.Value.Date >
                                                      ti.PBWChargeUpToDate.Value.Date
                                                    : c.Timestamp >= fromDate) && c.Timestamp.Value.Date <= toDate)));
                        break;
                    case PBWTimePeriod.Weekly:
                        // If no whole week fits, the list is empty, toDate becomes
                        // default(DateTime), and the window bounds also come from empty sequences.
                        List<KeyValuePair<DateTime, DateTime>> weekDates = GetWeekList(fromDate, toDate);
                        toDate = weekDates.Select(a => a.Value).OrderByDescending(a => a).FirstOrDefault();
                        // The window runs from the first week's start to the last week's end, so
                        // any collection in the whole span qualifies.
                        qry =
                            qry.Where(
                                ti =>
                                    ti.ProductContracts.Any(
                                        pc =>
                                            pc.Deleted == false && pc.ToDate == null && pc.Bin != null &&
                                            pc.Bin.Deleted == false &&
                                            pc.Bin.Collections.Any(c =>
                                                c.Deleted == false &&
                                                c.Timestamp.Value.Date >=
                                                weekDates.Select(a => a.Key).FirstOrDefault() &&
                                                c.Timestamp.Value.Date <=
                                                weekDates.Select(a => a.Value).LastOrDefault())));
                        break;
                    case PBWTimePeriod.Monthly:
                        // Same as weekly, using calendar months from GetMonthList.
                        List<KeyValuePair<DateTime, DateTime>> monthDates = GetMonthList(fromDate, toDate);
                        toDate = monthDates.Select(a => a.Value).OrderByDescending(a => a).FirstOrDefault();
                        qry =
                            qry.Where(
                                ti =>
                                    ti.ProductContracts.Any(
                                        pc =>
                                            pc.Deleted == false && pc.ToDate == null && pc.Bin != null &&
                                            pc.Bin.Deleted == false &&
                                            pc.Bin.Collections.Any(c =>
                                                c.Deleted == false &&
                                                c.Timestamp.Value.Date >=
                                                monthDates.Select(a => a.Key).FirstOrDefault() &&
                                                c.Timestamp.Value.Date <=
                                                monthDates.Select(a => a.Value).LastOrDefault())));
                        break;
                }
            }
            RunIdOut output = new RunIdOut()
            {
                Ids = qry.Select(ti => ti.Id).ToArray(),
                ToDate = toDate.ToShortDateString()
            };
            return output;
        }



        /// <summary>
        /// Counts completed, collected collections on one round with timestamps strictly between
        /// the two dates, on live bins with an open product contract. No weight filter is applied,
        /// so null weights are counted. Rows are grouped by round and contract item and only the
        /// first group's count is returned, or 0 when there are none.
        /// </summary>
        internal static int GetBinCountIncNullWeight( int RndId, DateTime fromDate, DateTime toDate, DataBase.ZalroniaDataContext dc)
        {
            var getBinCount = dc.Collections.Where(ccnt =>
                ccnt.Deleted == false && ccnt.Timestamp.HasValue && ccnt.Timestamp > fromDate &&
                ccnt.Timestamp < toDate &&
                ccnt.CompletedCollectionId.HasValue && ccnt.Collected == true &&
                ccnt.Bin != null && ccnt.Bin.Deleted == false &&
                ccnt.Bin.ProductContracts.Any(pc => pc.Deleted == false && pc.ToDate == null) &&
                ccnt.RoundId == RndId);

            var getTheBinCountIncNullWeight =
                getBinCount
                    .GroupBy(ccnt => new { ccnt.RoundId, ccnt.TradeContractItemId })
                    .Select(cGroup => cGroup.Count());

            if (getTheBinCountIncNullWeight != null)
            {
                return Convert.ToInt32(getTheBinCountIncNullWeight.FirstOrDefault());
            }

            return 0;
        }


        /// <summary>
        /// Returns only overweight windows, each with its collection ids, bounds, summed net weight
        /// and completed count. The base query starts the day after PBWChargeUpToDate (or at
        /// fromDate) and ends before toDate plus one month. It keeps completed, collected
        /// collections on live rounds and bins whose open product contract belongs to this
        /// sell-side item. Each period case then narrows it to its own windows.
        /// </summary>
        public static List<CollectionGroup> GetCollectionsForRun(DataBase.TradeContractItem _contractItem,
            DateTime fromDate, DateTime toDate, int timePeriod, DataBase.ZalroniaDataContext dc)
        {
            List<CollectionGroup> output = new List<CollectionGroup>();
            if (_contractItem != null)
            {
                var _fromDate = _contractItem.PBWChargeUpToDate.HasValue
                ? _contractItem.PBWChargeUpToDate.Value.AddDays(1).Date
                : fromDate.Date;

                IQueryable<DataBase.Collection> collections = dc.Collections.Where(c =>
                    c.Deleted == false && c.Timestamp.HasValue && c.Timestamp.Value.Date >= _fromDate &&
                    c.Timestamp < toDate.AddMonths(1) &&
                    c.CompletedCollectionId.HasValue && c.Collected == true &&
                    c.Round.Deleted == false &&
                    c.Bin != null && c.Bin.Deleted == false &&
                    c.Bin.ProductContracts.Any(pc =>
                        pc.Deleted == false && pc.ToDate == null && pc.TradeContractItem != null &&
                        pc.TradeContractItem.Id == _contractItem.Id && pc.TradeContractItem.PBWBuyOrSell == 'S'));

                // Without this filter, collections with null or zero weight stay in and add 0 to
                // the sums while still counting as completed bins.
                if (_contractItem.PBWIncludeZeroWeightCollections == false)
                {
                    collections = collections.Where(c => c.NetWeight.HasValue && c.NetWeight > 0);
                }

                switch ((PBWTimePeriod) timePeriod)
                {
                    case PBWTimePeriod.Daily:
                        // Daily windows are grouped and filtered in the database. For example, a
                        // day with bins of 120, 90 and 110 totals 320, and with PBWAbove 100 per
                        // completed bin it beats 300 and is kept.
                        var collectionGroups = collections.Where(c =>
                                c.Timestamp.Value.Date >= _fromDate && c.Timestamp.Value.Date <= toDate)
                            .GroupBy(c => new
                            {
                                Date = c.Timestamp.Value.Date
                            });
                        if (_contractItem.PBWByCompletedBins == true)
                        {
                            collectionGroups = collectionGroups.Where(c =>
                                    c.Sum(a => (a.NetWeight ?? 0)) >
                                    (_contractItem.PBWAbove * c.Count(t => t.CompletedCollectionId != null)));
                        }
                        else
                        {
                            collectionGroups = collectionGroups.Where(c =>
                                c.Sum(a => (a.NetWeight ?? 0)) > (_contractItem.PBWAbove));
                        }

                        output = collectionGroups.Select(c => new CollectionGroup
                            {
                                CollectionIds = c.Select(a => a.Id).ToList(),
                                FromDate = c.Key.Date,
                                ToDate = c.Key.Date,
                                NetWeight = c.Sum(a => (a.NetWeight ?? 0)),
                                CompletedCount = c.Count(t => t.CompletedCollectionId != null)
                            })
                            .ToList();
                        break;

                    case PBWTimePeriod.Weekly:
                        // Week bounds come from the passed fromDate, not _fromDate, but
                        // collections before _fromDate are already excluded, so an early week
                        // holds only its later days. Each week runs its own query and is summed in
                        // memory.
                        List<KeyValuePair<DateTime, DateTime>> weekDates = GetWeekList(fromDate, toDate);
                        foreach (KeyValuePair<DateTime, DateTime> dates in weekDates)
                        {
                            var weekGroup = collections.Where(c =>
                                    c.Timestamp.Value.Date >= dates.Key && c.Timestamp.Value.Date <= dates.Value)
                                .Select(c => new
                                {
                                    c.Id,
                                    NetWeight = (c.NetWeight ?? 0),
                                    c.CompletedCollectionId
                                }).ToList();
                            bool overWeight = false;
                            if (_contractItem.PBWByCompletedBins == true)
                            {
                                var netWeight = weekGroup.Sum(c => c.NetWeight);
                                var PBWAbove = _contractItem.PBWAbove;
                                var completedCount = (decimal?)weekGroup.Count(t => t.CompletedCollectionId.HasValue);
                                // A null PBWAbove makes the threshold null, and a lifted
                                // comparison with null is false, so the week is not added.
                                decimal? overWeightAmount = PBWAbove == null ? null : PBWAbove * completedCount;
                                overWeight = netWeight > overWeightAmount;
                            }
                            else
                            {
                                var netWeight2 = weekGroup.Sum(c => c.NetWeight);
                                var PBWAbove = _contractItem.PBWAbove;
                                overWeight = netWeight2 > PBWAbove;
                            }
                            if (overWeight)
                            {
                                output.Add(new CollectionGroup
                                {
                                    CollectionIds = weekGroup.Select(c => c.Id).ToList(),
                                    FromDate = dates.Key,
                                    ToDate = dates.Value,
                                    NetWeight = weekGroup.Sum(c => c.NetWeight),
                                    CompletedCount = weekGroup.Count(t => t.CompletedCollectionId != null)
                                });
                            }
                        }

                        break;

                    case PBWTimePeriod.Monthly:
                        // Monthly windows are handled the same way as weeks, one query per
                        // calendar month.
                        List<KeyValuePair<DateTime, DateTime>> monthDates = GetMonthList(fromDate, toDate);
                        foreach (KeyValuePair<DateTime, DateTime> dates in monthDates)
                        {
                            var monthGroup = collections.Where(c =>
                                    c.Timestamp.Value.Date >= dates.Key && c.Timestamp.Value.Date <= dates.Value)
                                .Select(c => new
                                {
                                    c.Id,
                                    NetWeight = (c.NetWeight ?? 0),
                                    c.CompletedCollectionId
                                }).ToList();
                            bool overWeight = false;
                            if (_contractItem.PBWByCompletedBins == true)
                            {
                                var netWeight = monthGroup.Sum(c => c.NetWeight);
                                var PBWAbove = _contractItem.PBWAbove;
                                var completedCount = (decimal?)monthGroup.Count(t => t.CompletedCollectionId.HasValue);
                                decimal? overWeightAmount = PBWAbove == null ? null : PBWAbove * completedCount;
                                overWeight = netWeight > overWeightAmount;
                            }
                            else
                            {
                                var netWeight2 = monthGroup.Sum(c => c.NetWeight);
                                var PBWAbove = _contractItem.PBWAbove;
                                overWeight = netWeight2 > PBWAbove;
                            }
                            if (overWeight)
                            {
                                output.Add(new CollectionGroup
                                {
                                    CollectionIds = monthGroup.Select(c => c.Id).ToList(),
                                    FromDate = dates.Key,
                                    ToDate = dates.Value,
                                    NetWeight = monthGroup.Sum(c => c.NetWeight),
                                    CompletedCount = monthGroup.Count(t => t.CompletedCollectionId != null)
                                });
                            }
                        }
                        break;
                }
            }
            return output;
        }

        /// <summary>
        /// One charging window. For daily windows FromDate and ToDate are the same date, and both
        /// bounds are inclusive. NetWeight is the raw sum with null weights as 0, before any
        /// per-ton conversion.
        /// </summary>
        public class CollectionGroup
        {
            public List<long> CollectionIds { get; set; }
            public DateTime FromDate { get; set; }
            public DateTime ToDate { get; set; }
            public decimal NetWeight { get; set; }
            public int CompletedCount { get; set; }
        }

        /// <summary>
        /// Each window runs from x to x plus 6 days, both inclusive. x starts at
        /// fromDate.StartOfWeek(DayOfWeek.Monday) and steps by 7 days while it is before
        /// toDate.StartOfWeek(DayOfWeek.Sunday); the list is empty when that limit is not after the
        /// first start.
        /// </summary>
        public static List<KeyValuePair<DateTime, DateTime>> GetWeekList(DateTime fromDate, DateTime toDate)
        {
            List<KeyValuePair<DateTime, DateTime>> weekList = new List<KeyValuePair<DateTime, DateTime>>();
            DateTime currentDate = fromDate.StartOfWeek(DayOfWeek.Monday);
            DateTime toDateDo = toDate.StartOfWeek(DayOfWeek.Sunday);
            for (DateTime x = currentDate; x < toDateDo; x = x.AddDays(7))
            {
                DateTime endDay = x.AddDays(6);
                weekList.Add(new KeyValuePair<DateTime, DateTime>(x, endDay));
            }
            return weekList;
        }

        /// <summary>
        /// toDate is treated as exclusive by stepping back one day, and windows are whole calendar
        /// months starting with fromDate's month. For example, from 15 Jan with toDate 1 Apr, the
        /// limit becomes 31 Mar, giving Jan 1 to 31, Feb 1 to its last day, and Mar 1 to 31.
        /// </summary>
        public static List<KeyValuePair<DateTime, DateTime>> GetMonthList(DateTime fromDate, DateTime toDate)
        {
            toDate = toDate.AddDays(-1);
            List<KeyValuePair<DateTime, DateTime>> weekList = new List<KeyValuePair<DateTime, DateTime>>();
            DateTime currentDate = new DateTime(fromDate.Year, fromDate.Month, 1);
            DateTime toDateDo = new DateTime(toDate.Year, toDate.Month, DateTime.DaysInMonth(toDate.Year, toDate.Month));
            for (DateTime x = currentDate; x < toDateDo; x = x.AddMonths(1))
            {
                DateTime endDay = x.AddMonths(1).AddDays(-1);
                weekList.Add(new KeyValuePair<DateTime, DateTime>(x, endDay));
            }
            return weekList;
        }

        /// <summary>
        /// Picks completed, non-deleted collections dated from fromDate to the end of toDate's day.
        /// The date is the timestamp, or the round date when there is no timestamp, or the current
        /// time when there is no round either.
        /// </summary>
        public static void CheckAndFixTradePBWTransactions(DateTime fromDate, DateTime toDate, string user,
            DataBase.ZalroniaDataContext dc)
        {
            //Pull all completed collections in the from/to date range
            IQueryable<DataBase.Collection> collections = dc.Collections.Where(a =>
                a.Deleted == false && a.CompletedCollectionId.HasValue &&
                (a.Timestamp ?? (a.Round != null ? a.Round.Date : DateTime.Now))
                >= fromDate && (a.Timestamp ?? (a.Round != null ? a.Round.Date : DateTime.Now)) < toDate.AddDays(1));
            foreach (DataBase.Collection coll in collections)
            {
                var contractItem = CollectionHelper.GetTradeContractItem(coll.Id, dc);
                if (!contractItem.PBWTimePeriod.HasValue)
                {
                    IQueryable<DataBase.Transaction> collTrans = dc.Transactions.Where(a =>
                    a.Deleted == false && a.CollectionId == coll.Id && a.EventTypeId == (int)Zalronia.Core.Transaction.EventType.BinCompletionOverweight);
                }
            }
        }
    }
}
