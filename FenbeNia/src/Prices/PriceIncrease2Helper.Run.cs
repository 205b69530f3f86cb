/*
 * Applies one stored price update entry to one target record and logs what changed. The entry's
 * Type picks the branch, and for most types TargetType decides between two paths. The "order" path
 * edits a skip order or a trade contract item in place, or copies a material or RMC order line and
 * re-prices the copy. The other path sends a price-list row through PriceHelper.IncreasePrice.
 * Every branch gets its new values from CalculatePriceChange, saves through the shared context dc,
 * writes audit entries through LoggedDataHelper, and finishes with one SaveRunItemLog row keyed by
 * the entry id and the run stamp. Edits tracked by dc build up until the next SubmitChanges, so
 * the order of saves within a branch decides what each audit entry sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using System.Xml.Serialization;
using log4net;
using System.Data.SqlClient;
using LumenWorks.Framework.IO.Csv;
using System.Data.Linq;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Data;
using System.Web;
using PagedList;
using Microsoft.Reporting.WebForms;
using System.Web.UI.WebControls;
using System.Web.Mvc;
using Zalronia.Core.Modules.Skip;
using FenbeNia.Modules.RMC;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Applies one price update entry (id) to one target (itemId) and records the result
        /// against runStamp. What itemId names depends on Type and TargetType: a skip order, trade
        /// contract item, material or RMC order line for "order" targets, and a price-list row
        /// otherwise. For Zone Rate it names a zone rate, and for Skip Order Charges it is handed
        /// to the charge lookup. All changes go through dc, and all audit entries carry user.
        /// </summary>
        public static void RunPriceEntryRun(int id, long itemId, string runStamp, string user, ZalroniaDataContext dc, FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // VAT rates are percentages, so Nett is divided by this before the rate is applied.
            int rateMultiplier = 100;

            // Finds the entry by primary key. FirstOrDefault returns null when no entry has this
            // id, and the guard below then skips every branch. The call still returns normally,
            // with nothing changed and nothing logged.
            var priceEntry = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == id);

            // The exclusion lists are loaded once per call and are passed only to the price-list
            // updates.
            List<int> accountExclusions = GetAccountExclusionList(dc);
            // Both exclusion lists are read before the entry is checked, so they are loaded even
            // when the entry is missing or carries no change value. They reach
            // PriceHelper.IncreasePrice and the shared IncreasePrice routine, and no order path
            // uses them.
            List<int> addressExclusions = GetAddressExclusionList(dc);

            // The entry must exist and carry at least one change value, whether unit,
            // pay-by-weight-above, or skip charge price or quantity. Otherwise the call changes
            // nothing.
            if (priceEntry != null && (priceEntry.NewPriceValue != null
                                       || (priceEntry.PBWAboveKGChange != null)
                                       || priceEntry.SkipOrderChargesPPU != null
                                       || priceEntry.SkipOrderChargesQty != null))
            {
                // Type must match one of these exact, case-sensitive names, and an unrecognised
                // Type does nothing. Where TargetType is checked, "order" in any case edits the
                // order or contract record named by itemId. Any other TargetType treats itemId as
                // a price-list row.
                switch (priceEntry.Type)
                {
                    // For Skip entries, the "order" path re-prices the unit rates of one skip
                    // order, one job type at a time, through UpdateSkipOrderPriceValue, and can
                    // then re-price that order's open jobs. Any other target goes through the
                    // price-list update further down.
                    case "Skip":
                        // ToLower makes "Order", "ORDER" and "order" all take this path. Values
                        // such as "orders" or " order" with a space do not match and fall through
                        // to the price-list path, where itemId is then read as a Prices id.
                        if (priceEntry.TargetType.ToLower() == "order")
                        {
                            // The order is looked up once by itemId. The same object goes to every
                            // UpdateSkipOrderPriceValue call below, and its Id limits the
                            // open-jobs query, so all per-job-type updates and the job re-pricing
                            // act on this one order.
                            SkipOrder skipOrder = dc.SkipOrders.FirstOrDefault(a => a.Id == itemId);
                            // Filters is a "$$"-separated list of entries, and each entry is
                            // "&&"-separated. An entry of exactly three parts starting with "Unit"
                            // limits the change to the job type named by its second part. The
                            // "Unit&" test is a quick check before splitting. With no Unit filter,
                            // all five job types are changed.
                            if (priceEntry.Filters.Contains("Unit&"))
                            {
                                // Splitting on "$$" gives the filter entries. For example,
                                // "Unit&&del&&x$$Unit&&col&&y" becomes "Unit&&del&&x" and
                                // "Unit&&col&&y", so only Delivery and then Collection are
                                // changed, in that order.
                                var filters = priceEntry.Filters.Split(new[] { "$$" }, StringSplitOptions.None);
                                // Each filter entry is tested on its own. Entries for other filter
                                // kinds, or entries of the wrong shape, are passed over without
                                // effect, so a Filters string holding only such entries (but still
                                // containing "Unit&") changes no job type at all.
                                foreach (var filter in filters)
                                {
                                    // "Unit&&del&&x" splits into ["Unit", "del", "x"]. An entry of
                                    // two parts, such as "Unit&&del", or of four parts fails the
                                    // length test below and is skipped.
                                    var filterContent = filter.Split(new[] { "&&" }, StringSplitOptions.None);
                                    // The "Unit" tag itself is compared case-sensitively, so
                                    // "unit&&del&&x" is skipped, while the job-type code in the
                                    // second part is lowered before it is matched.
                                    if (filterContent.Length == 3 && filterContent[0] == "Unit")
                                    {
                                        // Codes are matched case-insensitively. An unknown code is
                                        // ignored, and the third part is not read here. A code
                                        // listed twice updates that job type twice.
                                        string jobType = filterContent[1].ToLower();
                                        // The code strings are the only link between the filter
                                        // text and the JobType values. Adding a new job type means
                                        // adding a case here and a call in the unfiltered branch
                                        // below, or filtered and unfiltered runs will treat it
                                        // differently.
                                        switch (jobType)
                                        {
                                            case "del":
                                                // Every case passes the same entry, order, run
                                                // stamp, user and context. Only the JobType differs,
                                                // so each matched code triggers exactly one per-type
                                                // update.
                                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.Delivery, runStamp, user, dc);
                                                break;
                                            case "exc":
                                                // "exc" selects the Exchange rate of the order.
                                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.Exchange, runStamp, user, dc);
                                                break;
                                            case "col":
                                                // "col" selects the Collection rate of the order.
                                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.Collection, runStamp, user, dc);
                                                break;
                                            case "rep":
                                                // "rep" selects the Reposition rate of the order.
                                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.Reposition, runStamp, user, dc);
                                                break;
                                            case "wnl":
                                                // "wnl" selects the WaitNLoad rate of the order.
                                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.WaitNLoad, runStamp, user, dc);
                                                break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //increase standard unit rates
                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.Delivery, runStamp, user, dc);
                                // With no unit filter, every job type is updated once, in this
                                // fixed order: Delivery, Exchange, Collection, WaitNLoad, then
                                // Reposition. This order differs from the switch above, but each
                                // type is still changed only once.
                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.Exchange, runStamp, user, dc);
                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.Collection, runStamp, user, dc);
                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.WaitNLoad, runStamp, user, dc);
                                UpdateSkipOrderPriceValue(priceEntry, skipOrder, JobType.Reposition, runStamp, user, dc);
                            }

                            // This comes after the unit-rate updates above, so any job update that
                            // reads the order's rates sees the changed ones.
                            if (priceEntry.IncreaseJobsAfterRun)
                            {

                                // Only live account jobs on this order are re-priced. Deleted,
                                // cash-sale, returned, invoiced and cancelled jobs are left out,
                                // as is any job with a successful, non-deleted payment. A job is
                                // dated by its vehicle schedule when it has one, otherwise by its
                                // own date, and it must fall on or after the entry's StartDate.
                                IQueryable<long> jobs = (from a in dc.SkipJobs
                                                   where a.Deleted == false && a.OrderId == skipOrder.Id
                                                   && a.SkipOrder != null && a.SkipOrder.CashSale == false
                                                   && a.Status != (int)SkipJobStatus.SkipReturned && a.Status != (int)SkipJobStatus.Invoiced
                                                   && a.Status != (int)SkipJobStatus.Cancelled
                                                   && ((a.VehicleSchedule != null ? a.VehicleSchedule.Date : a.Date) >= priceEntry.StartDate)
                                                   && a.Payments.Any(p=> p.Success == true && p.Deleted == false) == false
                                                   select a.Id);
                                // The query is deferred. It runs against the database when this
                                // loop starts, so its status, payment and date filters see the
                                // data as it stands after the rate updates. Only job ids are
                                // selected, and each id is handed on separately.
                                foreach (var job in jobs)
                                {
                                    // Each job is re-priced by id alone, together with the user,
                                    // dc and the message context mc. mc is used nowhere else in
                                    // this method, so only the job update can send anything
                                    // through it.
                                    UpdateSkipJob(job, user, dc, mc);
                                }
                            }
                        }
                        else
                        {
                            // On the price-list path itemId names a Prices row. If no row matches,
                            // this item ends with no new price saved and no run log row written.
                            var price = dc.Prices.FirstOrDefault(a => a.Id == itemId);
                            if (price != null)
                            {
                                // Only a positive existing price is changed, and a null or zero
                                // price passes through unchanged. The cash price takes
                                // NewPriceValue and the account price takes NewPriceValue2.
                                decimal? newPriceCash = price.PriceCash;
                                // The positive test is what keeps null and zero prices as they
                                // are. A PriceCash of 0 stays 0 and a null stays null, and both
                                // are still passed to IncreasePrice so the saved price keeps them.
                                if (price.PriceCash != null && price.PriceCash > 0)
                                {
                                    // CalculatePriceChange gets the entry's Type and NewPriceType
                                    // alongside the old price and the change value. How the change
                                    // value is applied, as an amount or otherwise, is decided
                                    // there, not here.
                                    newPriceCash = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceCash.Value, priceEntry.NewPriceValue.Value);
                                }

                                // The account price follows the same rule as the cash price, but
                                // with its own change value, so one entry can move the two prices
                                // by different amounts.
                                decimal? newPriceAccount = price.PriceAccount;
                                if (price.PriceAccount != null && price.PriceAccount > 0)
                                {
                                    newPriceAccount = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceAccount.Value, priceEntry.NewPriceValue2.Value);
                                }

                                // Passes the price's own haulage bands and min/max, so the saved
                                // price differs only in its cash and account values.
                                // Convert.ToInt32 throws OverflowException for an itemId above
                                // int.MaxValue. A null result means nothing was saved, and then
                                // nothing is logged.
                                int? savedId = PriceHelper.IncreasePrice(Convert.ToInt32(itemId), priceEntry.StartDate.Value,
                                    priceEntry.PriceEndate, newPriceCash, newPriceAccount,
                                    accountExclusions, addressExclusions,
                                    price.HaulageSellBand1, price.HaulageSellBand2, price.HaulageSellBand3, price.HaulageCostBand1, price.HaulageCostBand2, price.HaulageCostBand3,
                                    false, price.BuyOrSell, price.MinPrice, price.MaxPrice, user, dc);
                                // savedId is what IncreasePrice returned. From here on the min/max
                                // scaling, the account and address lookup and the run log all use
                                // savedId rather than itemId, so the log names the saved price
                                // row.
                                if (savedId != null)
                                {
                                    // These start as null or empty so that, when min/max scaling
                                    // is off or the saved row has no min or max, the run log gets
                                    // null slots 3 and 4 and an empty order column.
                                    decimal? oldMinPrice = null;
                                    decimal? oldMaxPrice = null;
                                    decimal? newMinPrice = null;
                                    decimal? newMaxPrice = null;
                                    var oldString = "";
                                    // Min and max are scaled by the cash change value
                                    // (NewPriceValue), on the saved price rather than the source.
                                    // These edits are tracked by dc and reach the database with
                                    // its next SubmitChanges.
                                    if (priceEntry.PriceChangeMinMax)
                                    {
                                        // If the saved price has neither a min nor a max, both
                                        // stay null in the log.
                                        var savedPrice = dc.Prices.FirstOrDefault(a => a.Id == savedId && (a.MinPrice.HasValue || a.MaxPrice.HasValue));
                                        // savedPrice is null when the saved row has neither a min
                                        // nor a max. Then oldString also stays empty, so the run
                                        // log row shows no account or address for that price even
                                        // though one may exist.
                                        if (savedPrice != null)
                                        {
                                            // The old min and max are read from the saved row
                                            // before scaling, so slots 3 and 4 show the saved
                                            // row's values before and after this change.
                                            oldMinPrice = savedPrice.MinPrice;
                                            oldMaxPrice = savedPrice.MaxPrice;
                                            // Only a positive min or max is scaled, and a zero or
                                            // null one is left as is.
                                            if (oldMinPrice != null && oldMinPrice > 0)
                                            {
                                                // The min is scaled with the cash change value
                                                // NewPriceValue, not the account value
                                                // NewPriceValue2. So when the two change values
                                                // differ, the min and max follow the cash price.
                                                newMinPrice = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldMinPrice.Value, priceEntry.NewPriceValue.Value);
                                                // Written straight onto the tracked entity. No
                                                // SubmitChanges is called in this branch, so the new
                                                // min stays pending in dc until a later save.
                                                savedPrice.MinPrice = newMinPrice;
                                            }

                                            // The max gets the same positive-only test as the min,
                                            // on its own, so a row with a positive max but a zero
                                            // min has only its max changed.
                                            if (oldMaxPrice != null && oldMaxPrice > 0)
                                            {
                                                newMaxPrice = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldMaxPrice.Value, priceEntry.NewPriceValue.Value);
                                                // As with the min, the new max is held in dc until
                                                // it is saved later.
                                                savedPrice.MaxPrice = newMaxPrice;
                                            }

                                            // Recorded as "AccountNo, AddressNo" of the saved
                                            // price. A missing side is left empty, for example ",
                                            // A1".
                                            oldString = string.Format("{0}, {1}", savedPrice.Account != null ? savedPrice.Account.AccountNo : "", savedPrice.Address != null ? savedPrice.Address.AddressNo : "");
                                        }
                                    }
                                    // Run log slots: 1 holds the cash price, 2 the account price,
                                    // 3 the min price and 4 the max price. Unused slots stay null.
                                    // Both itemNumber and itemTypeId carry the saved price id.
                                    int runItemId = priceEntry.Id;
                                    // runStamp2 is a plain copy of runStamp passed on to
                                    // SaveRunItemLog.
                                    string runStamp2 = runStamp;
                                    // The old cash value comes from the source row read at the
                                    // start of this branch, and the new value is the computed one
                                    // passed to IncreasePrice, not a value read back from the
                                    // saved row.
                                    decimal? oldValue1 = price.PriceCash;
                                    decimal? newValue1 = newPriceCash;
                                    // The account pair follows the same pattern in slot 2. Where
                                    // the old account price was null or not positive, old and new
                                    // are equal in the log.
                                    decimal? oldValue2 = price.PriceAccount;
                                    decimal? newValue2 = newPriceAccount;
                                    decimal? oldValue3 = oldMinPrice;
                                    decimal? newValue3 = newMinPrice;
                                    decimal? oldValue4 = oldMaxPrice;
                                    decimal? newValue4 = newMaxPrice;
                                    decimal? oldValue5 = null;
                                    decimal? newValue5 = null;
                                    decimal? oldValue6 = null;
                                    decimal? newValue6 = null;
                                    decimal? oldValue7 = null;
                                    decimal? newValue7 = null;
                                    decimal? oldValue8 = null;
                                    decimal? newValue8 = null;
                                    decimal? oldValue9 = null;
                                    decimal? newValue9 = null;
                                    decimal? oldValue10 = null;
                                    decimal? newValue10 = null;
                                    decimal? oldValue11 = null;
                                    decimal? newValue11 = null;
                                    decimal? oldValue12 = null;
                                    decimal? newValue12 = null;
                                    decimal? oldValue13 = null;
                                    decimal? newValue13 = null;
                                    decimal? oldValue14 = null;
                                    decimal? newValue14 = null;
                                    decimal? oldValue15 = null;
                                    decimal? newValue15 = null;

                                    // NewPriceType is stored with the run row, so the log records
                                    // how the change values were applied along with the values
                                    // themselves.
                                    string newType = priceEntry.NewPriceType;
                                    // Price-list rows leave typeReferenceId empty. Only the
                                    // material and RMC order paths fill it, there with the id of
                                    // the source line that was copied.
                                    string typeReferenceId = "";
                                    string orderNumber = oldString;
                                    // ToString on the nullable int gives its digits, since savedId
                                    // is known to be non-null here.
                                    string itemNumber = savedId.ToString();
                                    string itemTypeId = savedId.ToString();

                                    // Every row written for one run shares runStamp, which groups
                                    // them.
                                    SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                        oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                        oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                        oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                        newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                                }
                            }

                        }

                        // Leaves the Skip case. Type values are never combined, so one entry only
                        // ever runs one branch.
                        break;
                    // For Skip Tonnages, the "order" path changes the skip order's tonnage charge
                    // directly, with no copy. Other targets take the price-list path without
                    // min/max scaling.
                    case "Skip Tonnages":
                        if (priceEntry.TargetType.ToLower() == "order")
                        {
                            // A missing order is caught by the null test in the guard that
                            // follows, so an unknown itemId changes nothing here.
                            SkipOrder skipOrder = dc.SkipOrders.FirstOrDefault(a => a.Id == itemId);
                            // Applied only when the change is positive and the order already has a
                            // positive tonnage charge. Otherwise nothing is changed or logged.
                            if (skipOrder != null && priceEntry.NewPriceValue != null && priceEntry.NewPriceValue > 0
                                && skipOrder.TonnageChargeValue != null && skipOrder.TonnageChargeValue > 0)
                            {
                                // The original charge is copied to a local before the change,
                                // because the entity field is overwritten next and the old value
                                // is needed for the audit entry and slot 1.
                                decimal originalCharge = skipOrder.TonnageChargeValue.Value;
                                // Only the tonnage charge changes. Unit rates and jobs of the
                                // order are not touched by this branch, and the result of
                                // CalculatePriceChange is stored as returned.
                                skipOrder.TonnageChargeValue = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, originalCharge, priceEntry.NewPriceValue.Value);
                                // The modified time is the local clock at run time, not the
                                // entry's StartDate.
                                skipOrder.LastModified = DateTime.Now;
                                skipOrder.LastModifiedBy = user;
                                // Saved before the audit entry, so a failed save never leaves an
                                // audit row behind.
                                dc.SubmitChanges();
                                // The audit entry is keyed by the order id as text and records the
                                // old and new charge through decimal ToString, so the logged text
                                // follows the current culture's number format.
                                LoggedDataHelper.LogValue(LogTableType.SkipOrder, skipOrder.Id.ToString(), "Tonnage Price Update", originalCharge.ToString(), skipOrder.TonnageChargeValue.ToString(), user, dc);

                                // Recorded as "AccountNo, AddressNo" of the order, with an empty
                                // side when either is missing.
                                var oldString = string.Format("{0}, {1}", skipOrder.Account != null ? skipOrder.Account.AccountNo : "", skipOrder.Address != null ? skipOrder.Address.AddressNo : "");
                                // Slot 1 holds the tonnage charge, and every other slot stays null
                                // for this type.
                                int runItemId = priceEntry.Id;
                                string runStamp2 = runStamp;
                                decimal? oldValue1 = originalCharge;
                                // newValue1 reads the field after the change, so the log shows the
                                // value that was saved, not a separately computed one.
                                decimal? newValue1 = skipOrder.TonnageChargeValue;
                                decimal? oldValue2 = null;
                                decimal? newValue2 = null;
                                decimal? oldValue3 = null;
                                decimal? newValue3 = null;
                                decimal? oldValue4 = null;
                                decimal? newValue4 = null;
                                decimal? oldValue5 = null;
                                decimal? newValue5 = null;
                                decimal? oldValue6 = null;
                                decimal? newValue6 = null;
                                decimal? oldValue7 = null;
                                decimal? newValue7 = null;
                                decimal? oldValue8 = null;
                                decimal? newValue8 = null;
                                decimal? oldValue9 = null;
                                decimal? newValue9 = null;
                                decimal? oldValue10 = null;
                                decimal? newValue10 = null;
                                decimal? oldValue11 = null;
                                decimal? newValue11 = null;
                                decimal? oldValue12 = null;
                                decimal? newValue12 = null;
                                decimal? oldValue13 = null;
                                decimal? newValue13 = null;
                                decimal? oldValue14 = null;
                                decimal? newValue14 = null;
                                decimal? oldValue15 = null;
                                decimal? newValue15 = null;

                                string newType = priceEntry.NewPriceType;
                                string typeReferenceId = "";
                                string orderNumber = oldString;
                                // itemNumber is the order id as text, so a reader can join the run
                                // log back to the skip order.
                                string itemNumber = skipOrder.Id.ToString();
                                // For skip orders, itemTypeId holds the order number and
                                // itemNumber holds the order id.
                                string itemTypeId = skipOrder.OrderNo;

                                // Written only after the order is saved and the audit entry
                                // logged, so a failed save leaves no run log row for this order.
                                SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                    oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                    oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                    oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                    newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                            }
                        }
                        else
                        {
                            // Same price-list update as in the Skip branch, without min/max
                            // scaling.
                            var price = dc.Prices.FirstOrDefault(a => a.Id == itemId);
                            // A missing price row ends this item quietly, as in the Skip branch.
                            if (price != null)
                            {
                                decimal? newPriceCash = price.PriceCash;
                                // Zero or null cash prices pass through unchanged, as in the Skip
                                // branch.
                                if (price.PriceCash != null && price.PriceCash > 0)
                                {
                                    newPriceCash = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceCash.Value, priceEntry.NewPriceValue.Value);
                                }

                                decimal? newPriceAccount = price.PriceAccount;
                                // The account price again uses its own change value
                                // NewPriceValue2.
                                if (price.PriceAccount != null && price.PriceAccount > 0)
                                {
                                    newPriceAccount = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceAccount.Value, priceEntry.NewPriceValue2.Value);
                                }

                                // A null saved id means nothing was saved, and then nothing is
                                // logged.
                                int? savedId = PriceHelper.IncreasePrice(Convert.ToInt32(itemId), priceEntry.StartDate.Value,
                                    priceEntry.PriceEndate, newPriceCash, newPriceAccount,
                                    accountExclusions, addressExclusions,
                                    price.HaulageSellBand1, price.HaulageSellBand2, price.HaulageSellBand3, price.HaulageCostBand1, price.HaulageCostBand2, price.HaulageCostBand3,
                                    false, price.BuyOrSell, price.MinPrice, price.MaxPrice, user, dc);
                                if (savedId != null)
                                {
                                    var oldString = "";
                                    // Unlike the Skip branch, this lookup has no min/max filter,
                                    // so the account and address are recorded whenever the saved
                                    // row exists.
                                    var savedPrice = dc.Prices.FirstOrDefault(a => a.Id == savedId);
                                    if (savedPrice != null)
                                    {
                                        oldString = string.Format("{0}, {1}", savedPrice.Account != null ? savedPrice.Account.AccountNo : "", savedPrice.Address != null ? savedPrice.Address.AddressNo : "");
                                    }
                                    int runItemId = priceEntry.Id;
                                    string runStamp2 = runStamp;
                                    // Only slots 1 and 2 are filled here: cash then account, old
                                    // then new.
                                    decimal? oldValue1 = price.PriceCash;
                                    decimal? newValue1 = newPriceCash;
                                    decimal? oldValue2 = price.PriceAccount;
                                    decimal? newValue2 = newPriceAccount;
                                    decimal? oldValue3 = null;
                                    decimal? newValue3 = null;
                                    decimal? oldValue4 = null;
                                    decimal? newValue4 = null;
                                    decimal? oldValue5 = null;
                                    decimal? newValue5 = null;
                                    decimal? oldValue6 = null;
                                    decimal? newValue6 = null;
                                    decimal? oldValue7 = null;
                                    decimal? newValue7 = null;
                                    decimal? oldValue8 = null;
                                    decimal? newValue8 = null;
                                    decimal? oldValue9 = null;
                                    decimal? newValue9 = null;
                                    decimal? oldValue10 = null;
                                    decimal? newValue10 = null;
                                    decimal? oldValue11 = null;
                                    decimal? newValue11 = null;
                                    decimal? oldValue12 = null;
                                    decimal? newValue12 = null;
                                    decimal? oldValue13 = null;
                                    decimal? newValue13 = null;
                                    decimal? oldValue14 = null;
                                    decimal? newValue14 = null;
                                    decimal? oldValue15 = null;
                                    decimal? newValue15 = null;

                                    string newType = priceEntry.NewPriceType;
                                    string typeReferenceId = "";
                                    string orderNumber = oldString;
                                    // The saved price id is logged twice, as itemNumber and
                                    // itemTypeId, the same as in the other price-list paths.
                                    string itemNumber = savedId.ToString();
                                    string itemTypeId = savedId.ToString();

                                    // One run log row per saved price, written after IncreasePrice
                                    // has saved it.
                                    SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                        oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                        oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                        oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                        newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                                }
                            }

                        }

                        break;
                    // For Trade entries, the "order" path edits a trade contract item in place:
                    // its unit price, product price, optional max price and optional override.
                    case "Trade":
                        if (priceEntry.TargetType.ToLower() == "order")
                        {
                            // itemId names a trade contract item here. A missing item fails the
                            // guard below and nothing is changed.
                            TradeContractItem contractItem = dc.TradeContractItems.FirstOrDefault(a => a.Id == itemId);
                            // Applied only when a positive unit change value is given.
                            if (contractItem != null && priceEntry.NewPriceValue != null && priceEntry.NewPriceValue > 0)
                            {
                                // A null unit price is treated as 0, then changed and written
                                // back, so it no longer stays null.
                                var prodPrice = contractItem.PricePerUnit ?? 0;
                                // The current max is kept before any change, because it is needed
                                // both to decide whether the max changes and for the audit entry
                                // and slot 4.
                                var oldMaxPrice = contractItem.MaxPrice;
                                // The new unit price is worked out from the old PricePerUnit, or
                                // from 0 when that is null, using the unit change value
                                // NewPriceValue.
                                var prodPriceNew = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, prodPrice, priceEntry.NewPriceValue.Value);
                                decimal? maxPriceNew = default(decimal?);
                                // The max price changes only when a max change value
                                // (NewPriceValue3) is given and the current max is non-zero.
                                // Negative maxima are included.
                                bool doMaxPrice = priceEntry.NewPriceValue3 != null && oldMaxPrice.GetValueOrDefault() != 0;
                                // When doMaxPrice is false, maxPriceNew stays null, and the later
                                // audit entry and slot 4 both depend on that.
                                if (doMaxPrice)
                                {
                                    // doMaxPrice guarantees a non-zero stored max here, so
                                    // GetValueOrDefault returns the real value. The max uses its
                                    // own change value, NewPriceValue3.
                                    maxPriceNew = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldMaxPrice.GetValueOrDefault(), priceEntry.NewPriceValue3.Value);
                                }
                                
                                // ProdPrice and PricePerUnit get the same new value, both computed
                                // from the old PricePerUnit. The audit entries below log both
                                // against that old value.
                                contractItem.ProdPrice = prodPriceNew;
                                // ProdPrice is overwritten with the new unit price, not with a
                                // value worked out from its own old value, so after the run the
                                // two fields are equal.
                                contractItem.PricePerUnit = prodPriceNew;
                                // Without a max change value, or with a zero or null max, the
                                // MaxPrice column keeps whatever it held.
                                if (doMaxPrice)
                                    contractItem.MaxPrice = maxPriceNew;

                                // An override, when present, is scaled by the same change value as
                                // the unit price.
                                if (contractItem.OverridePricePerUnit != null)
                                {
                                    // The null test above means the ?? 0 fallback never applies
                                    // here, so overRide is always the stored override.
                                    var overRide = contractItem.OverridePricePerUnit ?? 0;
                                    var overRideNew = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, overRide,
                                                                    priceEntry.NewPriceValue.Value);
                                    contractItem.OverridePricePerUnit = overRideNew;
                                    // This audit entry is logged before the save below, while the
                                    // ProdPrice, UnitPrice and MaxPrice entries are logged after
                                    // it.
                                    LoggedDataHelper.LogValue(LogTableType.TradeContract, contractItem.Id.ToString(), "OverridePricePerUnit Update", overRide.ToString(), overRideNew.ToString(), user, dc);
                                }
                                contractItem.ModifiedDate = DateTime.Now;
                                contractItem.ModifiedBy = user;
                                // One save covers the unit price, product price, max, override and
                                // modified stamp together.
                                dc.SubmitChanges();
                                LoggedDataHelper.LogValue(LogTableType.TradeContract, contractItem.Id.ToString(), "ProdPrice Update", prodPrice.ToString(), prodPriceNew.ToString(), user, dc);
                                LoggedDataHelper.LogValue(LogTableType.TradeContract, contractItem.Id.ToString(), "UnitPrice Update", prodPrice.ToString(), prodPriceNew.ToString(), user, dc);
                                // The max audit entry is written only when the max was actually
                                // changed, matching slot 4 of the run log.
                                if (doMaxPrice) LoggedDataHelper.LogValue(LogTableType.TradeContract, contractItem.Id.ToString(), "MaxPrice Update", oldMaxPrice.ToString(), maxPriceNew.ToString(), user, dc);
                                
                                // Account and address come from the parent contract, not the item.
                                var oldString = string.Format("{0}, {1}", contractItem.TradeContract.Account != null ? contractItem.TradeContract.Account.AccountNo : "", contractItem.TradeContract.Address != null ? contractItem.TradeContract.Address.AddressNo : "");
                                // Slot 1 holds the unit price change. The override change appears
                                // only in the audit trail, not in the run log.
                                int runItemId = priceEntry.Id;
                                string runStamp2 = runStamp;
                                decimal? oldValue1 = prodPrice;
                                decimal? newValue1 = prodPriceNew;
                                decimal? oldValue2 = null;
                                decimal? newValue2 = null;
                                decimal? oldValue3 = null;
                                decimal? newValue3 = null;
                                // Slot 4 carries the max price only when it was changed. Otherwise
                                // both sides stay null.
                                decimal? oldValue4 = maxPriceNew.HasValue ? oldMaxPrice : null;
                                decimal? newValue4 = maxPriceNew.HasValue ? maxPriceNew : null;
                                decimal? oldValue5 = null;
                                decimal? newValue5 = null;
                                decimal? oldValue6 = null;
                                decimal? newValue6 = null;
                                decimal? oldValue7 = null;
                                decimal? newValue7 = null;
                                decimal? oldValue8 = null;
                                decimal? newValue8 = null;
                                decimal? oldValue9 = null;
                                decimal? newValue9 = null;
                                decimal? oldValue10 = null;
                                decimal? newValue10 = null;
                                decimal? oldValue11 = null;
                                decimal? newValue11 = null;
                                decimal? oldValue12 = null;
                                decimal? newValue12 = null;
                                decimal? oldValue13 = null;
                                decimal? newValue13 = null;
                                decimal? oldValue14 = null;
                                decimal? newValue14 = null;
                                decimal? oldValue15 = null;
                                decimal? newValue15 = null;

                                string newType = priceEntry.NewPriceType;
                                string typeReferenceId = "";
                                string orderNumber = oldString;
                                // itemNumber is the contract item id, while the contract number
                                // goes in itemTypeId.
                                string itemNumber = contractItem.Id.ToString();
                                // For contract items, itemTypeId holds the contract number and
                                // itemNumber holds the item id.
                                string itemTypeId = contractItem.TradeContract.ContractNo;

                                // One run log row per contract item, written after the save and
                                // the audit entries.
                                SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                    oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                    oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                    oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                    newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                            }
                        }
                        else
                        {
                            // Same price-list update as in the Skip branch.
                            var price = dc.Prices.FirstOrDefault(a => a.Id == itemId);
                            // Trade price-list path: a missing row changes nothing.
                            if (price != null)
                            {
                                decimal? newPriceCash = price.PriceCash;
                                if (price.PriceCash != null && price.PriceCash > 0)
                                {
                                    // The cash price uses NewPriceValue, as in the other
                                    // price-list paths.
                                    newPriceCash = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceCash.Value, priceEntry.NewPriceValue.Value);
                                }

                                decimal? newPriceAccount = price.PriceAccount;
                                if (price.PriceAccount != null && price.PriceAccount > 0)
                                {
                                    // The account price uses NewPriceValue2.
                                    newPriceAccount = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceAccount.Value, priceEntry.NewPriceValue2.Value);
                                }

                                // Saves the new price through PriceHelper with this entry's start
                                // and end dates and the exclusion lists loaded at the top.
                                int? savedId = PriceHelper.IncreasePrice(Convert.ToInt32(itemId), priceEntry.StartDate.Value,
                                    priceEntry.PriceEndate, newPriceCash, newPriceAccount,
                                    accountExclusions, addressExclusions,
                                    price.HaulageSellBand1, price.HaulageSellBand2, price.HaulageSellBand3, price.HaulageCostBand1, price.HaulageCostBand2, price.HaulageCostBand3,
                                    false, price.BuyOrSell, price.MinPrice, price.MaxPrice, user, dc);
                                if (savedId != null)
                                {
                                    var oldString = "";
                                    // Looked up by the saved id to record its account and address.
                                    // If the row is not found, the order column stays empty.
                                    var savedPrice = dc.Prices.FirstOrDefault(a => a.Id == savedId);
                                    if (savedPrice != null)
                                    {
                                        oldString = string.Format("{0}, {1}", savedPrice.Account != null ? savedPrice.Account.AccountNo : "", savedPrice.Address != null ? savedPrice.Address.AddressNo : "");
                                    }
                                    int runItemId = priceEntry.Id;
                                    string runStamp2 = runStamp;
                                    // Old values are the source row's prices, and new values are
                                    // the computed ones passed to IncreasePrice.
                                    decimal? oldValue1 = price.PriceCash;
                                    decimal? newValue1 = newPriceCash;
                                    decimal? oldValue2 = price.PriceAccount;
                                    decimal? newValue2 = newPriceAccount;
                                    decimal? oldValue3 = null;
                                    decimal? newValue3 = null;
                                    decimal? oldValue4 = null;
                                    decimal? newValue4 = null;
                                    decimal? oldValue5 = null;
                                    decimal? newValue5 = null;
                                    decimal? oldValue6 = null;
                                    decimal? newValue6 = null;
                                    decimal? oldValue7 = null;
                                    decimal? newValue7 = null;
                                    decimal? oldValue8 = null;
                                    decimal? newValue8 = null;
                                    decimal? oldValue9 = null;
                                    decimal? newValue9 = null;
                                    decimal? oldValue10 = null;
                                    decimal? newValue10 = null;
                                    decimal? oldValue11 = null;
                                    decimal? newValue11 = null;
                                    decimal? oldValue12 = null;
                                    decimal? newValue12 = null;
                                    decimal? oldValue13 = null;
                                    decimal? newValue13 = null;
                                    decimal? oldValue14 = null;
                                    decimal? newValue14 = null;
                                    decimal? oldValue15 = null;
                                    decimal? newValue15 = null;

                                    string newType = priceEntry.NewPriceType;
                                    string typeReferenceId = "";
                                    string orderNumber = oldString;
                                    string itemNumber = savedId.ToString();
                                    string itemTypeId = savedId.ToString();

                                    // One run log row per saved Trade price-list row.
                                    SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                        oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                        oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                        oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                        newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                                }
                            }

                        }
                        break;
                    // For Trade Pay By Weights, the "order" path changes a contract item's
                    // pay-by-weight rate and its PBW-above rate, and can also increase its price
                    // bands.
                    case "Trade Pay By Weights":
                        if (priceEntry.TargetType.ToLower() == "order")
                        {
                            // itemId names a trade contract item, as in the Trade branch.
                            TradeContractItem contractItem = dc.TradeContractItems.FirstOrDefault(a => a.Id == itemId);
                            // Enters when either the rate change or the PBW-above change is
                            // positive. Inside, each field is changed whenever its own value is
                            // non-null. So a zero or negative value for one field is still applied
                            // when the other is positive.
                            if (contractItem != null && ((priceEntry.NewPriceValue != null && priceEntry.NewPriceValue > 0)
                                                            || (priceEntry.PBWAboveKGChange != null && priceEntry.PBWAboveKGChange > 0)))
                            {
                                // These stay null when NewPriceValue is null, so slot 1 of the run
                                // log is empty when only the PBW-above rate changes.
                                decimal? oldPrice = null;
                                decimal? newPrice = null;
                                // Whether the rate changes depends only on NewPriceValue being
                                // non-null, not on it being positive, as the guard's comment
                                // explains.
                                if (priceEntry.NewPriceValue != null)
                                {
                                    // A null rate is treated as 0 and written back as the changed
                                    // value.
                                    oldPrice = contractItem.PBWRate ?? 0;
                                    newPrice = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldPrice.GetValueOrDefault(),
                                                                    priceEntry.NewPriceValue.Value);
                                    // The new rate goes onto the entity at once, and the audit
                                    // entry is logged before the save below.
                                    contractItem.PBWRate = newPrice;
                                    // The audit entry is keyed by the contract item id and written
                                    // before the save, like the override entry in the Trade
                                    // branch.
                                    LoggedDataHelper.LogValue(LogTableType.TradeContract, contractItem.Id.ToString(), "Pay By Weight Price Update", oldPrice.ToString(), newPrice.ToString(), user, dc);
                                }

                                // These stay null when PBWAboveKGChange is null, leaving slot 12
                                // empty.
                                decimal? oldAbovePriceValue = null;
                                decimal? newAbovePriceValue = null;
                                // The PBW-above rate uses its own change value (PBWAboveKGChange),
                                // not NewPriceValue.
                                if (priceEntry.PBWAboveKGChange != null)
                                {
                                    // A null PBW-above value is treated as 0, and the changed
                                    // value is written back in its place.
                                    oldAbovePriceValue = contractItem.PBWAbove ?? 0;
                                    newAbovePriceValue = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldAbovePriceValue.GetValueOrDefault(),
                                                                    priceEntry.PBWAboveKGChange.Value);
                                    contractItem.PBWAbove = newAbovePriceValue;
                                    LoggedDataHelper.LogValue(LogTableType.TradeContract, contractItem.Id.ToString(), "Pay By Weight PBW Above Update", oldAbovePriceValue.ToString(), newAbovePriceValue.ToString(), user, dc);
                                }

                                // The modified date and user are set whichever of the two fields
                                // changed.
                                contractItem.ModifiedDate = DateTime.Now;
                                contractItem.ModifiedBy = user;
                                // Both field changes and the modified stamp go out in one save.
                                dc.SubmitChanges();

                                // Builds the same "AccountNo, AddressNo" text as the other
                                // branches, by concatenation rather than string.Format. The
                                // account and address come from the parent contract.
                                var oldString = (contractItem.TradeContract.Account != null ? contractItem.TradeContract.Account.AccountNo : "") + ", " + (contractItem.TradeContract.Address != null ? contractItem.TradeContract.Address.AddressNo : "");
                                int runItemId = priceEntry.Id;
                                string runStamp2 = runStamp;
                                // Slot 1 holds the pay-by-weight rate change, or stays null on
                                // both sides when the rate was not changed.
                                decimal? oldValue1 = oldPrice;
                                decimal? newValue1 = newPrice;
                                decimal? oldValue2 = null;
                                decimal? newValue2 = null;
                                decimal? oldValue3 = null;
                                decimal? newValue3 = null;
                                decimal? oldValue4 = null;
                                decimal? newValue4 = null;
                                decimal? oldValue5 = null;
                                decimal? newValue5 = null;
                                decimal? oldValue6 = null;
                                decimal? newValue6 = null;
                                decimal? oldValue7 = null;
                                decimal? newValue7 = null;
                                decimal? oldValue8 = null;
                                decimal? newValue8 = null;
                                decimal? oldValue9 = null;
                                decimal? newValue9 = null;
                                decimal? oldValue10 = null;
                                decimal? newValue10 = null;
                                decimal? oldValue11 = null;
                                decimal? newValue11 = null;
                                // Slot 1 carries the pay-by-weight rate and slot 12 the PBW-above
                                // rate. A field that was not changed leaves its slots null.
                                decimal? oldValue12 = oldAbovePriceValue;
                                decimal? newValue12 = newAbovePriceValue;
                                decimal? oldValue13 = null;
                                decimal? newValue13 = null;
                                decimal? oldValue14 = null;
                                decimal? newValue14 = null;
                                decimal? oldValue15 = null;
                                decimal? newValue15 = null;

                                string newType = priceEntry.NewPriceType;
                                string typeReferenceId = "";
                                string orderNumber = oldString;
                                // itemNumber is the contract item id and itemTypeId below is the
                                // contract number, as in the Trade branch.
                                string itemNumber = contractItem.Id.ToString();
                                string itemTypeId = contractItem.TradeContract.ContractNo;

                                // The item's own run log row is written before any price bands are
                                // processed.
                                SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                    oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                    oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                    oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                    newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);

                                // contractItem is known to be non-null inside the guard above, so
                                // only IncludePriceBands decides whether bands are processed.
                                if (contractItem != null && priceEntry.IncludePriceBands)
                                {
                                    // Every non-deleted band on the item is increased with the
                                    // same entry and tagged with the contract number.
                                    foreach (int bandId in contractItem.PriceBandings.Where(b => !b.Deleted).Select(b => b.Id))
                                    {
                                        // Each band id is passed with the band type, the account
                                        // and address text and the contract number, together with
                                        // the same entry, run stamp, user and context.
                                        IncreasePriceBand(priceEntry, PriceBandingType.TradeContractItem, bandId, oldString, contractItem.TradeContract.ContractNo, runStamp, user, dc);
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Same price-list update as in the Skip branch.
                            var price = dc.Prices.FirstOrDefault(a => a.Id == itemId);
                            // Pay-by-weight price-list path. It follows the Skip branch without
                            // min/max scaling.
                            if (price != null)
                            {
                                decimal? newPriceCash = price.PriceCash;
                                if (price.PriceCash != null && price.PriceCash > 0)
                                {
                                    newPriceCash = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceCash.Value, priceEntry.NewPriceValue.Value);
                                }

                                decimal? newPriceAccount = price.PriceAccount;
                                if (price.PriceAccount != null && price.PriceAccount > 0)
                                {
                                    newPriceAccount = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceAccount.Value, priceEntry.NewPriceValue2.Value);
                                }

                                // The saved price keeps the source row's haulage bands, buy/sell
                                // flag and min/max.
                                int? savedId = PriceHelper.IncreasePrice(Convert.ToInt32(itemId), priceEntry.StartDate.Value,
                                    priceEntry.PriceEndate, newPriceCash, newPriceAccount,
                                    accountExclusions, addressExclusions,
                                    price.HaulageSellBand1, price.HaulageSellBand2, price.HaulageSellBand3, price.HaulageCostBand1, price.HaulageCostBand2, price.HaulageCostBand3,
                                    false, price.BuyOrSell, price.MinPrice, price.MaxPrice, user, dc);
                                if (savedId != null)
                                {
                                    var oldString = "";
                                    // Used only to record the saved row's account and address.
                                    var savedPrice = dc.Prices.FirstOrDefault(a => a.Id == savedId);
                                    if (savedPrice != null)
                                    {
                                        oldString = string.Format("{0}, {1}", savedPrice.Account != null ? savedPrice.Account.AccountNo : "", savedPrice.Address != null ? savedPrice.Address.AddressNo : "");
                                    }
                                    int runItemId = priceEntry.Id;
                                    string runStamp2 = runStamp;
                                    // Slots 1 and 2 hold the cash and account prices, old then
                                    // new.
                                    decimal? oldValue1 = price.PriceCash;
                                    decimal? newValue1 = newPriceCash;
                                    decimal? oldValue2 = price.PriceAccount;
                                    decimal? newValue2 = newPriceAccount;
                                    decimal? oldValue3 = null;
                                    decimal? newValue3 = null;
                                    decimal? oldValue4 = null;
                                    decimal? newValue4 = null;
                                    decimal? oldValue5 = null;
                                    decimal? newValue5 = null;
                                    decimal? oldValue6 = null;
                                    decimal? newValue6 = null;
                                    decimal? oldValue7 = null;
                                    decimal? newValue7 = null;
                                    decimal? oldValue8 = null;
                                    decimal? newValue8 = null;
                                    decimal? oldValue9 = null;
                                    decimal? newValue9 = null;
                                    decimal? oldValue10 = null;
                                    decimal? newValue10 = null;
                                    decimal? oldValue11 = null;
                                    decimal? newValue11 = null;
                                    decimal? oldValue12 = null;
                                    decimal? newValue12 = null;
                                    decimal? oldValue13 = null;
                                    decimal? newValue13 = null;
                                    decimal? oldValue14 = null;
                                    decimal? newValue14 = null;
                                    decimal? oldValue15 = null;
                                    decimal? newValue15 = null;

                                    string newType = priceEntry.NewPriceType;
                                    string typeReferenceId = "";
                                    string orderNumber = oldString;
                                    string itemNumber = savedId.ToString();
                                    string itemTypeId = savedId.ToString();

                                    // One run log row per saved row.
                                    SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                        oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                        oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                        oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                        newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                                }
                            }

                        }
                        break;
                    // For Price entries, TargetType is not checked here. Every target goes to the
                    // shared IncreasePrice routine with the same itemId.
                    case "Price":
                        // Price-list entries go through the shared routine, which receives the
                        // exclusion lists.
                        IncreasePrice(priceEntry, itemId, accountExclusions, addressExclusions, runStamp, user, dc);
                        // No run log row is written in this case; any logging is left to
                        // IncreasePrice.
                        break;
                    // Zone Rate entries ignore TargetType. itemId always names a zone rate, and
                    // the change is applied to a copy of it.
                    case "Zone Rate":
                        // A missing zone rate fails the guard below, so no copy is made.
                        var rate = dc.ZoneRates.FirstOrDefault(a => a.Id == itemId);
                        // A null change value makes its comparison false. So the rate is copied
                        // only when the sell change (NewPriceValue) or the cost change
                        // (NewPriceValue2) is positive.
                        if (rate != null && (priceEntry.NewPriceValue > 0 || priceEntry.NewPriceValue2 > 0))
                        {
                            // The rate is copied, and only the copy is changed and given FromDate
                            // = StartDate, so the existing rate row is not edited. A null id ends
                            // this item with nothing logged.
                            long? newZoneRateId = ZoneRateHelper.CopyZoneRate(itemId, user, dc);
                            // newZoneRateId is the id of the copy. The rest of this case works on
                            // the copy only.
                            if (newZoneRateId != null)
                            {
                                // The copy is reloaded through dc so its bands can be edited and
                                // saved.
                                var newRate = dc.ZoneRates.FirstOrDefault(a => a.Id == newZoneRateId);
                                if (newRate != null)
                                {
                                    // All six old values start null. A band that is not changed
                                    // leaves its old value null, which later tells the run log to
                                    // leave that slot's new value null as well.
                                    decimal? oldSell1 = null;
                                    decimal? oldSell2 = null;
                                    decimal? oldSell3 = null;
                                    decimal? oldCost1 = null;
                                    decimal? oldCost2 = null;
                                    decimal? oldCost3 = null;

                                    // Sell bands 1 to 3 take NewPriceValue and cost bands take
                                    // NewPriceValue2. A null band stays null, and so does its old
                                    // value. Unlike other branches, a zero band is still passed
                                    // through the change.
                                    if (priceEntry.NewPriceValue > 0)
                                    {
                                        // Each sell band is tested on its own, so a rate with only
                                        // Sell1 set changes only Sell1.
                                        if (newRate.Sell1 != null)
                                        {
                                            // GetValueOrDefault returns the stored band here,
                                            // because the null test just passed.
                                            oldSell1 = newRate.Sell1.GetValueOrDefault();
                                            newRate.Sell1 = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldSell1.Value, priceEntry.NewPriceValue.Value);
                                        }

                                        if (newRate.Sell2 != null)
                                        {
                                            oldSell2 = newRate.Sell2.GetValueOrDefault();
                                            newRate.Sell2 = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldSell2.Value, priceEntry.NewPriceValue.Value);
                                        }

                                        if (newRate.Sell3 != null)
                                        {
                                            oldSell3 = newRate.Sell3.GetValueOrDefault();
                                            newRate.Sell3 = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldSell3.Value, priceEntry.NewPriceValue.Value);
                                        }
                                    }

                                    // Cost bands change only when the cost change value
                                    // NewPriceValue2 is positive, independent of the sell side.
                                    if (priceEntry.NewPriceValue2 > 0)
                                    {
                                        // Each cost band is handled like the sell bands, but with
                                        // NewPriceValue2 as the change value.
                                        if (newRate.Cost1 != null)
                                        {
                                            oldCost1 = newRate.Cost1.GetValueOrDefault();
                                            newRate.Cost1 = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldCost1.Value, priceEntry.NewPriceValue2.Value);
                                        }

                                        if (newRate.Cost2 != null)
                                        {
                                            oldCost2 = newRate.Cost2.GetValueOrDefault();
                                            newRate.Cost2 = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldCost2.Value, priceEntry.NewPriceValue2.Value);
                                        }

                                        if (newRate.Cost3 != null)
                                        {
                                            oldCost3 = newRate.Cost3.GetValueOrDefault();
                                            newRate.Cost3 = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, oldCost3.Value, priceEntry.NewPriceValue2.Value);
                                        }
                                    }

                                    // FromDate is set from StartDate whichever bands changed. A
                                    // null StartDate gives the copy a null FromDate.
                                    newRate.FromDate = priceEntry.StartDate;
                                    // The prefix marks the row as changed by the price run rather
                                    // than by hand.
                                    newRate.LastModifiedUser = "Price Sys 2 Update " + user;
                                    newRate.LastModified = DateTime.Now;
                                    // One save covers all six bands, the new FromDate and the
                                    // modified stamp of the copy.
                                    dc.SubmitChanges();

                                    // Recorded as "outlet code, zone code", with an empty side
                                    // when either is missing.
                                    var combo = string.Format("{0}, {1}", newRate.Outlet != null ? newRate.Outlet.Code : "", newRate.Zone != null ? newRate.Zone.Code : "");

                                    // Zone rate slots: slot 1 is unused, slots 2 to 4 hold Sell1
                                    // to Sell3 and slots 5 to 7 hold Cost1 to Cost3.
                                    int runItemId = priceEntry.Id;
                                    string runStamp2 = runStamp;
                                    decimal? oldValue1 = null;
                                    decimal? newValue1 = null;
                                    decimal? oldValue2 = oldSell1;
                                    // The new value is logged only for bands that were changed.
                                    // For example, if Sell1 was 12 and Sell2 null, slot 2 holds 12
                                    // and the new Sell1, and slot 3 stays null on both sides.
                                    decimal? newValue2 = oldSell1 != null ? newRate.Sell1 : null;
                                    decimal? oldValue3 = oldSell2;
                                    decimal? newValue3 = oldSell2 != null ? newRate.Sell2 : null;
                                    decimal? oldValue4 = oldSell3;
                                    decimal? newValue4 = oldSell3 != null ? newRate.Sell3 : null;
                                    decimal? oldValue5 = oldCost1;
                                    // Cost1 follows the same rule: logged only if it was changed
                                    // on this run.
                                    decimal? newValue5 = oldCost1 != null ? newRate.Cost1 : null;
                                    decimal? oldValue6 = oldCost2;
                                    decimal? newValue6 = oldCost2 != null ? newRate.Cost2 : null;
                                    decimal? oldValue7 = oldCost3;
                                    decimal? newValue7 = oldCost3 != null ? newRate.Cost3 : null;
                                    decimal? oldValue8 = null;
                                    decimal? newValue8 = null;
                                    decimal? oldValue9 = null;
                                    decimal? newValue9 = null;
                                    decimal? oldValue10 = null;
                                    decimal? newValue10 = null;
                                    decimal? oldValue11 = null;
                                    decimal? newValue11 = null;
                                    decimal? oldValue12 = null;
                                    decimal? newValue12 = null;
                                    decimal? oldValue13 = null;
                                    decimal? newValue13 = null;
                                    decimal? oldValue14 = null;
                                    decimal? newValue14 = null;
                                    decimal? oldValue15 = null;
                                    decimal? newValue15 = null;

                                    string newType = priceEntry.NewPriceType;
                                    string typeReferenceId = "";
                                    // The order column carries the "outlet, zone" text here
                                    // instead of an account and address.
                                    string orderNumber = combo;
                                    // Both itemNumber and itemTypeId carry the new rate's id, not
                                    // the source's.
                                    string itemNumber = newRate.Id.ToString();
                                    string itemTypeId = newRate.Id.ToString();

                                    SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                        oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                        oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                        oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                        newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                                }
                            }
                        }

                        break;
                    // For Material entries, the "order" path copies a material order line and
                    // re-prices the copy. Other targets take the price-list path.
                    case "Material":
                        if (priceEntry.TargetType.ToLower() == "order")
                        {
                            // Material order lines need a product change value; without one,
                            // nothing is copied.
                            if (priceEntry.NewPriceValue != null)
                            {
                                // Order lines are not edited in place. The line is copied, and
                                // only the copy gets the new prices and the entry's StartDate, so
                                // the source line keeps its old prices. If the copy returns no id,
                                // this item ends with nothing changed or logged.
                                long? materialOrderItemId = MaterialOrderHelper.CopyMaterialOrderItem(Convert.ToInt32(itemId), user, null, dc);
                                if (materialOrderItemId != null)
                                {
                                    // The copy is loaded through dc, so all changes below are
                                    // tracked and saved together.
                                    var moi = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == materialOrderItemId);
                                    if (moi != null)
                                    {
                                        // The copy takes the entry's StartDate.
                                        moi.StartDate = priceEntry.StartDate;
                                        // Old values are captured before any change, so the audit
                                        // entries and run log can show before and after.
                                        var unitPrice = moi.ProductPrice;
                                        var haulUnitSell = moi.HaulierUnitSell;
                                        var haulUnitCost = moi.HaulierUnitCost;
                                        var productValue = moi.UnitPrice;

                                        //update unit price

                                        if (moi.ProductPrice != null && moi.ProductPrice > 0)
                                        {
                                            // Only a positive existing price is changed. Product
                                            // price takes NewPriceValue, haulage sell takes
                                            // NewPriceValue2 and haulage cost takes
                                            // NewPriceValue3, with a null change value passed as
                                            // 0.
                                            moi.ProductPrice = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, moi.ProductPrice.Value,
                                                                                      priceEntry.NewPriceValue ?? 0);
                                        }

                                        // Haulage sell changes only when it is positive, using
                                        // NewPriceValue2 or 0 when that is null.
                                        if (moi.HaulierUnitSell != null && moi.HaulierUnitSell > 0)
                                        {
                                            moi.HaulierUnitSell = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, moi.HaulierUnitSell.Value,
                                                                                         priceEntry.NewPriceValue2 ?? 0);
                                        }

                                        // Haulage cost changes only when it is positive, using
                                        // NewPriceValue3 or 0 when that is null.
                                        if (moi.HaulierUnitCost != null && moi.HaulierUnitCost > 0)
                                        {
                                            moi.HaulierUnitCost = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, moi.HaulierUnitCost.Value,
                                                                                           priceEntry.NewPriceValue3 ?? 0);
                                        }


                                        // Haulage line totals are rebuilt from the new unit rates.
                                        // If either the unit rate or QtyReqd is null, the total
                                        // becomes null, and the 'L' path below then adds nothing
                                        // for haulage.
                                        moi.HaulierCost = moi.HaulierUnitCost * moi.QtyReqd;
                                        // The sell line total follows the same rule as the cost
                                        // total above, with null if either factor is null.
                                        moi.HaulierSell = moi.HaulierUnitSell * moi.QtyReqd;
                                        // recalculate vat

                                        if (moi.HaulierSellCode == 'L')
                                        {
                                            // Code 'L' keeps haulage as a separate charge.
                                            // UnitPrice is the product price alone, and the
                                            // haulage line total is added once on top. Any other
                                            // code folds haulage into UnitPrice. With ProductPrice
                                            // 30, HaulierUnitSell 5 and QtyReqd 10, 'L' gives
                                            // UnitPrice 30 and SubTotal 300 + 50 = 350. Any other
                                            // code gives UnitPrice 35 and SubTotal 350. The total
                                            // matches, but UnitPrice differs.
                                            moi.UnitPrice = moi.ProductPrice;
                                            // With the 'L' code, a null QtyReqd makes this product
                                            // total null. Adding haulage then gives a null
                                            // SubTotal, which Nett counts as 0.
                                            decimal? linePriceTotal = moi.QtyReqd * (moi.UnitPrice ?? 0);
                                            // Haulage is added as a line total, so it is not
                                            // multiplied by quantity again.
                                            moi.SubTotal = linePriceTotal + (moi.HaulierSell ?? 0);
                                        }
                                        else
                                        {
                                            // Both parts fall back to 0, so UnitPrice is never
                                            // null on this path, even if the product price or
                                            // haulage sell is missing.
                                            moi.UnitPrice = (moi.ProductPrice ??0) + (moi.HaulierUnitSell ?? 0);
                                            // A null QtyReqd still makes SubTotal null here, and
                                            // Nett then treats it as 0.
                                            moi.SubTotal = moi.QtyReqd * (moi.UnitPrice ?? 0);
                                        }

                                        // Nett is built from the SubTotal worked out just above,
                                        // so it must come after that branch. A null TaxAmount or
                                        // DiscountAmount counts as zero.
                                        moi.Nett = (moi.SubTotal ?? 0) + (moi.TaxAmount ?? 0) - (moi.DiscountAmount ?? 0);

                                        // VAT starts at 0 and is only set when a positive rate is
                                        // found.
                                        decimal vatAmount = default(decimal);
                                        // The exempt code comes from the parent order's address
                                        // and the line's product, and it is the only line-specific
                                        // input to the VAT rate lookup.
                                        string exemptCode = VATCodeHelper.VatCodeExemptChecker(moi.MaterialOrder.Address, moi.Product);

                                        // The rate is looked up for the moment the run executes,
                                        // not for the entry's StartDate, and with no account
                                        // banding.
                                        decimal? vatRate = FinanceHelper.GetVatRate(null, exemptCode, DateTime.Now, dc);

                                        // A null rate makes this lifted comparison false, so VAT
                                        // stays at zero, the same as for a zero rate.
                                        if (vatRate > 0)
                                        {
                                            // The VAT rate is held as a percentage, so Nett is
                                            // divided by rateMultiplier (100) before the rate is
                                            // applied. For example, Nett 250.00 at rate 20 gives
                                            // 250.00 / 100 * 20 = 50.00. Math.Round to two places
                                            // uses banker's rounding, so an exact half such as
                                            // 12.345 becomes 12.34, not 12.35.
                                            vatAmount =
                                                System.Math.Round(
                                                    Convert.ToDecimal(((moi.Nett / rateMultiplier) * (decimal)vatRate)), 2);


                                        }

                                        // Vat is set on every run, so a line that had VAT before
                                        // gets 0 if no positive rate is found now.
                                        moi.Vat = vatAmount;

                                        // Total adds the rounded VAT to Nett. For example, Nett
                                        // 250.00 and Vat 50.00 give Total 300.00.
                                        moi.Total = moi.Nett + moi.Vat;
                                        // The prefix marks the copy as written by the order price
                                        // update.
                                        moi.LastModifiedBy = "Price Sys Order Update " + user;
                                        moi.LastModified = DateTime.Now;

                                        // The copy replaces the source line, so the source
                                        // (itemId, not the copy) is marked complete. Its changes
                                        // go out in the same SubmitChanges as the copy's.
                                        if (priceEntry.MarkReplacedAsComplete)
                                        {
                                            // Looks up the source line by itemId, not the copy's
                                            // id. If it is missing, the copy is still saved and
                                            // only the status change is skipped.
                                            MaterialOrderItem orderItem = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == itemId);
                                            if (orderItem != null)
                                            {
                                                // The status comes from the material module's
                                                // order-item enum, which is different from the RMC
                                                // one used in the RMC branch.
                                                orderItem.Status = (int)Zalronia.Core.Modules.Material.OrderItemStatusType.Complete;
                                                orderItem.LastModifiedBy = "Price Sys Order Update Complete " + user;
                                                orderItem.LastModified = DateTime.Now;
                                            }
                                        }

                                        // One save covers the copy's new prices, totals and VAT
                                        // and any status change to the source.
                                        dc.SubmitChanges();

                                        // These audit entries are keyed by the material order id,
                                        // not the line id.
                                        LoggedDataHelper.LogValue(LogTableType.MaterialOrderItems, moi.MaterialOrderId.ToString(),
                                                                  "Product Price Update", unitPrice.ToString(),
                                                                  moi.ProductPrice.ToString(), user, dc);
                                        // Haulage sell before and after, keyed by the material
                                        // order id.
                                        LoggedDataHelper.LogValue(LogTableType.MaterialOrderItems, moi.MaterialOrderId.ToString(),
                                                                  "Haul Unit Sell Update", haulUnitSell.ToString(),
                                                                  moi.HaulierUnitSell.ToString(), user, dc);
                                        // Haulage cost before and after. Its entry is named "Haul
                                        // Unit Buy Update".
                                        LoggedDataHelper.LogValue(LogTableType.MaterialOrderItems, moi.MaterialOrderId.ToString(),
                                                                  "Haul Unit Buy Update", haulUnitCost.ToString(),
                                                                  moi.HaulierUnitCost.ToString(), user, dc);
                                        // productValue is the old UnitPrice, so this entry shows
                                        // the effect of the 'L' rule and the new unit rates
                                        // together.
                                        LoggedDataHelper.LogValue(LogTableType.MaterialOrderItems, moi.MaterialOrderId.ToString(),
                                                                  "Unit Price Update", productValue.ToString(),
                                                                  moi.UnitPrice.ToString(), user, dc);


                                        // Recorded as "AccountNo, AddressNo" of the parent order.
                                        var oldString = string.Format("{0}, {1}", moi.MaterialOrder.Account != null ? moi.MaterialOrder.Account.AccountNo : "", moi.MaterialOrder.Address != null ? moi.MaterialOrder.Address.AddressNo : "");

                                        // Material slots: 1 product price, 2 haulage sell, 3
                                        // haulage cost, 4 unit price. The new values are read from
                                        // the saved copy.
                                        int runItemId = priceEntry.Id;
                                        string runStamp2 = runStamp;
                                        decimal? oldValue1 = unitPrice;
                                        decimal? newValue1 = moi.ProductPrice;
                                        decimal? oldValue2 = haulUnitSell;
                                        decimal? newValue2 = moi.HaulierUnitSell;
                                        decimal? oldValue3 = haulUnitCost;
                                        decimal? newValue3 = moi.HaulierUnitCost;
                                        decimal? oldValue4 = productValue;
                                        decimal? newValue4 = moi.UnitPrice;
                                        decimal? oldValue5 = null;
                                        decimal? newValue5 = null;
                                        decimal? oldValue6 = null;
                                        decimal? newValue6 = null;
                                        decimal? oldValue7 = null;
                                        decimal? newValue7 = null;
                                        decimal? oldValue8 = null;
                                        decimal? newValue8 = null;
                                        decimal? oldValue9 = null;
                                        decimal? newValue9 = null;
                                        decimal? oldValue10 = null;
                                        decimal? newValue10 = null;
                                        decimal? oldValue11 = null;
                                        decimal? newValue11 = null;
                                        decimal? oldValue12 = null;
                                        decimal? newValue12 = null;
                                        decimal? oldValue13 = null;
                                        decimal? newValue13 = null;
                                        decimal? oldValue14 = null;
                                        decimal? newValue14 = null;
                                        decimal? oldValue15 = null;
                                        decimal? newValue15 = null;

                                        string newType = priceEntry.NewPriceType;
                                        // Points the run log at the source line, while itemNumber
                                        // names the new copy.
                                        string typeReferenceId = itemId.ToString();
                                        string orderNumber = oldString;
                                        // itemNumber names the copy's id, and typeReferenceId
                                        // above holds the source line id.
                                        string itemNumber = moi.Id.ToString();
                                        // itemTypeId holds the parent order number.
                                        string itemTypeId = moi.MaterialOrder.OrderNo.ToString();

                                        // Written after the save and the audit entries, and before
                                        // any price bands are recreated.
                                        SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                            oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                            oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                            oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                            newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);

                                        //price banding

                                        if (moi != null && priceEntry.IncludePriceBands)
                                        {
                                            // Bands are read from the source line, because the
                                            // copy has none yet. Each non-deleted band is
                                            // recreated on the copy with the same prices, quantity
                                            // range and period. The recreated band is then
                                            // increased, so the source line's own bands keep their
                                            // values.
                                            var moi2 = dc.MaterialOrderItems.FirstOrDefault(a => a.Id == itemId);
                                            // A missing source line means no bands are copied,
                                            // while the re-priced copy is kept.
                                            if (moi2 != null)
                                            {
                                                // Deleted bands are left out, so the copy only gets
                                                // the source's live bands.
                                                foreach (var band in moi2.PriceBandings.Where(b => !b.Deleted))
                                                {
                                                    // BandingPeriodId becomes the enum by parsing its
                                                    // number as text. Enum.Parse accepts any numeric
                                                    // string, so a number with no named member still
                                                    // parses.
                                                    PriceHelper.CreatePriceBandingArguments createArguments = new PriceHelper.CreatePriceBandingArguments
                                                                                                               {
                                                                                                                   AccountPrice = band.AccountPrice,
                                                                                                                   CashPrice = band.CashPrice,
                                                                                                                   BandingPeriod = (PriceBandingPeriod)Enum.Parse(typeof(PriceBandingPeriod), band.BandingPeriodId.ToString()),
                                                                                                                   FromQuantity = band.FromQuantity,
                                                                                                                   ToQuantity = band.ToQuantity,
                                                                                                                   MaterialOrderItemId = moi.Id
                                                                                                               };
                                                    // Creates the band on the copy with the source
                                                    // band's cash and account prices, period and
                                                    // quantity range. Its id is then passed on to
                                                    // IncreasePriceBand.
                                                    int? newBandingId = PriceHelper.CreateUpdatePriceBanding(createArguments, user, dc);

                                                    // The increased band is tagged with the parent order
                                                    // number.
                                                    IncreasePriceBand(priceEntry, PriceBandingType.MaterialOrderItem, newBandingId.Value, oldString, Convert.ToString(moi.MaterialOrder.OrderNo), runStamp2, user, dc);
                                                }
                                            }
                                        }



                                    }
                                }
                            }
                        }
                        else
                        {
                            // Same price-list update as in the Skip branch.
                            var price = dc.Prices.FirstOrDefault(a => a.Id == itemId);
                            // Material price-list path. It follows the Skip branch without min/max
                            // scaling.
                            if (price != null)
                            {
                                decimal? newPriceCash = price.PriceCash;
                                if (price.PriceCash != null && price.PriceCash > 0)
                                {
                                    // The cash price uses NewPriceValue.
                                    newPriceCash = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceCash.Value, priceEntry.NewPriceValue.Value);
                                }

                                decimal? newPriceAccount = price.PriceAccount;
                                if (price.PriceAccount != null && price.PriceAccount > 0)
                                {
                                    // The account price uses NewPriceValue2.
                                    newPriceAccount = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceAccount.Value, priceEntry.NewPriceValue2.Value);
                                }

                                // Saves the new price with the source row's other settings and
                                // this entry's dates and exclusion lists.
                                int? savedId = PriceHelper.IncreasePrice(Convert.ToInt32(itemId), priceEntry.StartDate.Value,
                                    priceEntry.PriceEndate, newPriceCash, newPriceAccount,
                                    accountExclusions, addressExclusions,
                                    price.HaulageSellBand1, price.HaulageSellBand2, price.HaulageSellBand3, price.HaulageCostBand1, price.HaulageCostBand2, price.HaulageCostBand3,
                                    false, price.BuyOrSell, price.MinPrice, price.MaxPrice, user, dc);
                                if (savedId != null)
                                {
                                    var oldString = "";
                                    // Looked up only to record the saved row's account and
                                    // address.
                                    var savedPrice = dc.Prices.FirstOrDefault(a => a.Id == savedId);
                                    if (savedPrice != null)
                                    {
                                        oldString = string.Format("{0}, {1}", savedPrice.Account != null ? savedPrice.Account.AccountNo : "", savedPrice.Address != null ? savedPrice.Address.AddressNo : "");
                                    }
                                    int runItemId = priceEntry.Id;
                                    string runStamp2 = runStamp;
                                    // Slots 1 and 2 hold cash then account, old then new.
                                    decimal? oldValue1 = price.PriceCash;
                                    decimal? newValue1 = newPriceCash;
                                    decimal? oldValue2 = price.PriceAccount;
                                    decimal? newValue2 = newPriceAccount;
                                    decimal? oldValue3 = null;
                                    decimal? newValue3 = null;
                                    decimal? oldValue4 = null;
                                    decimal? newValue4 = null;
                                    decimal? oldValue5 = null;
                                    decimal? newValue5 = null;
                                    decimal? oldValue6 = null;
                                    decimal? newValue6 = null;
                                    decimal? oldValue7 = null;
                                    decimal? newValue7 = null;
                                    decimal? oldValue8 = null;
                                    decimal? newValue8 = null;
                                    decimal? oldValue9 = null;
                                    decimal? newValue9 = null;
                                    decimal? oldValue10 = null;
                                    decimal? newValue10 = null;
                                    decimal? oldValue11 = null;
                                    decimal? newValue11 = null;
                                    decimal? oldValue12 = null;
                                    decimal? newValue12 = null;
                                    decimal? oldValue13 = null;
                                    decimal? newValue13 = null;
                                    decimal? oldValue14 = null;
                                    decimal? newValue14 = null;
                                    decimal? oldValue15 = null;
                                    decimal? newValue15 = null;

                                    string newType = priceEntry.NewPriceType;
                                    string typeReferenceId = "";
                                    string orderNumber = oldString;
                                    string itemNumber = savedId.ToString();
                                    string itemTypeId = savedId.ToString();

                                    // One run log row per saved row.
                                    SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                        oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                        oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                        oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                        newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                                }
                            }

                        }

                        break;
                    // For RMC entries, the "order" path copies an RMC order line and re-prices the
                    // copy. Other targets take a price-list path that skips null change values.
                    case "RMC":
                        if (priceEntry.TargetType.ToLower() == "order")
                        {
                            // Without a product change value nothing is copied, even if the
                            // haulage change values are set.
                            if (priceEntry.NewPriceValue != null)
                            {
                                // As with material lines, the line is copied and only the copy is
                                // re-priced and given the entry's StartDate.
                                long? rmcOrderItemId = RMCOrderHelper.CopyRMCOrderItem(Convert.ToInt32(itemId), user, null, dc);
                                if (rmcOrderItemId != null)
                                {
                                    // The copy is loaded through dc so its edits are saved
                                    // together below.
                                    var roi = dc.RMCOrderItems.FirstOrDefault(a => a.Id == rmcOrderItemId);
                                    if (roi != null)
                                    {
                                        roi.StartDate = priceEntry.StartDate;
                                        // The RMC product price field is ProductUnitSell. It is
                                        // captured here with the two haulage rates and the old
                                        // UnitPrice, for the audit entries and slots 1 to 4.
                                        var productPrice = roi.ProductUnitSell;
                                        var haulUnitSell = roi.HaulierUnitSell;
                                        var haulUnitCost = roi.HaulierUnitCost;
                                        var productValue = roi.UnitPrice;

                                        //update unit price
                                        if (roi.ProductUnitSell != null && roi.ProductUnitSell > 0 && priceEntry.NewPriceValue != null)
                                        {
                                            // Unlike material lines, a null change value leaves
                                            // that field unchanged here.
                                            roi.ProductUnitSell = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, roi.ProductUnitSell.Value,
                                                                                       priceEntry.NewPriceValue ?? 0);
                                        }
                                        // Haulage sell changes only when it is positive and
                                        // NewPriceValue2 is given. The ?? 0 is never used, because
                                        // of the null test.
                                        if (roi.HaulierUnitSell != null && roi.HaulierUnitSell > 0 && priceEntry.NewPriceValue2 != null)
                                        {
                                            roi.HaulierUnitSell = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, roi.HaulierUnitSell.Value,
                                                                                       priceEntry.NewPriceValue2 ?? 0);
                                        }
                                        // Haulage cost changes only when it is positive and
                                        // NewPriceValue3 is given.
                                        if (roi.HaulierUnitCost != null && roi.HaulierUnitCost > 0 && priceEntry.NewPriceValue3 != null)
                                        {
                                            roi.HaulierUnitCost = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, roi.HaulierUnitCost.Value,
                                                                                       priceEntry.NewPriceValue3 ?? 0);
                                        }

                                        // A null unit rate or quantity makes the line total null,
                                        // which the 'L' path below counts as zero.
                                        roi.HaulierCost = roi.HaulierUnitCost * roi.QtyReqd;
                                        // The haulage sell line total is rebuilt from the new unit
                                        // rate and quantity.
                                        roi.HaulierSell = roi.HaulierUnitSell * roi.QtyReqd;
                                        // recalculate vat

                                        decimal? totalPrice;

                                        // Same 'L' rule as for material lines, but the line total
                                        // is kept in a local instead of SubTotal.
                                        if (roi.HaulierSellCode == 'L')
                                        {
                                            // With the 'L' code, UnitPrice is the product price
                                            // alone, and haulage is added as a line total.
                                            roi.UnitPrice = roi.ProductUnitSell;
                                            var linePricetotal = roi.QtyReqd * (roi.UnitPrice ?? 0);
                                            // For example, ProductUnitSell 40, HaulierUnitSell 5
                                            // and QtyReqd 10 give 400 + 50 = 450 with 'L'. Any
                                            // other code gives UnitPrice 45 and the same 450.
                                            totalPrice = linePricetotal + (roi.HaulierSell ?? 0);
                                        }
                                        else
                                        {
                                            // Both parts fall back to 0, so UnitPrice is never
                                            // null on this path.
                                            roi.UnitPrice = (roi.ProductUnitSell ??0) + (roi.HaulierUnitSell ??0);
                                            // A null QtyReqd makes totalPrice null, and Nett then
                                            // counts it as 0.
                                            totalPrice = (roi.QtyReqd * (roi.UnitPrice ?? 0));
                                        }

                                        // RMC Nett has no discount term, unlike material lines.
                                        roi.Nett = (totalPrice ?? 0) + (roi.TaxAmount ?? 0);

                                        // VAT starts at 0 and is replaced only when a positive
                                        // rate is found.
                                        decimal vatAmount = default(decimal);
                                        // The exempt code comes from the parent RMC order's
                                        // address and the line's product.
                                        string exemptCode = VATCodeHelper.VatCodeExemptChecker(roi.RMCOrder.Address, roi.Product);

                                        // accountbanding stays null, so the VAT lookup never
                                        // receives account banding.
                                        int? accountbanding = null;
                                        // The rate is looked up for the run time, not for
                                        // StartDate, with no account banding.
                                        decimal? vatRate = FinanceHelper.GetVatRate(accountbanding, exemptCode, DateTime.Now, dc);
                                       
                                        // A null rate fails this comparison, so VAT stays zero.
                                        if (vatRate > 0)
                                        {
                                            // Same formula as on material lines. For example, Nett
                                            // 80.00 at rate 20 gives 80.00 / 100 * 20 = 16.00,
                                            // rounded to two places with banker's rounding.
                                            vatAmount =
                                                System.Math.Round(
                                                    Convert.ToDecimal(((roi.Nett / rateMultiplier) * (decimal)vatRate)), 2);

                                        }
                                        // Vat is always set, so a line with no positive rate now
                                        // carries 0.
                                        roi.Vat = vatAmount;

                                        // Total is Nett plus the rounded VAT.
                                        roi.Total = roi.Nett + roi.Vat;



                                        // The prefix marks the copy as written by the order price
                                        // update.
                                        roi.LastModifiedBy = "Price Sys Order Update " + user;
                                        roi.LastModified = DateTime.Now;

                                        // The source line (itemId) is marked complete and saved in
                                        // the same SubmitChanges as the copy.
                                        if (priceEntry.MarkReplacedAsComplete)
                                        {
                                            // The source line is found by itemId. If it is
                                            // missing, only the status change is skipped.
                                            var rmco = dc.RMCOrderItems.FirstOrDefault(a => a.Id == itemId);
                                            if (rmco != null)
                                            {
                                                // Uses the RMC module's order-item status enum.
                                                rmco.Status = (int)Zalronia.Core.Modules.RMC.OrderItemStatusType.Complete;
                                                rmco.LastModifiedBy = "Price Sys Order Update Complete " + user;
                                                rmco.LastModified = DateTime.Now;
                                            }
                                        }

                                        // One save covers the copy's prices, totals and VAT and
                                        // any status change to the source.
                                        dc.SubmitChanges();
                                        // Audit entries are keyed by the RMC order id.
                                        LoggedDataHelper.LogValue(LogTableType.RMCOrderItem, roi.OrderId.ToString(), "Product Price Update", productPrice.ToString(),
                                                                  roi.ProductUnitSell.ToString(), user, dc);
                                        // Haulage sell before and after, keyed by the RMC order
                                        // id.
                                        LoggedDataHelper.LogValue(LogTableType.RMCOrderItem, roi.OrderId.ToString(), "Haul Unit Sell Update", haulUnitSell.ToString(),
                                                                  roi.HaulierUnitSell.ToString(), user, dc);
                                        // Haulage cost before and after. Its entry is named
                                        // "HaulUnit Cost Update".
                                        LoggedDataHelper.LogValue(LogTableType.RMCOrderItem, roi.OrderId.ToString(), "HaulUnit Cost Update", haulUnitCost.ToString(),
                                                                  roi.HaulierUnitCost.ToString(), user, dc);
                                        // The old UnitPrice against the new one, which includes
                                        // the 'L' rule.
                                        LoggedDataHelper.LogValue(LogTableType.RMCOrderItem, roi.OrderId.ToString(), "Unit Price Update", productValue.ToString(),
                                                                  roi.UnitPrice.ToString(), user, dc);

                                        // Account and address come from the parent RMC order.
                                        var oldString = string.Format("{0}, {1}", roi.RMCOrder.Account != null ? roi.RMCOrder.Account.AccountNo : "", roi.RMCOrder.Address != null ? roi.RMCOrder.Address.AddressNo : "");

                                        // RMC slots: 1 product unit sell, 2 haulage sell, 3
                                        // haulage cost, 4 unit price. The new values are read from
                                        // the saved copy.
                                        int runItemId = priceEntry.Id;
                                        string runStamp2 = runStamp;
                                        decimal? oldValue1 = productPrice;
                                        decimal? newValue1 = roi.ProductUnitSell;
                                        decimal? oldValue2 = haulUnitSell;
                                        decimal? newValue2 = roi.HaulierUnitSell;
                                        decimal? oldValue3 = haulUnitCost;
                                        decimal? newValue3 = roi.HaulierUnitCost;
                                        decimal? oldValue4 = productValue;
                                        decimal? newValue4 = roi.UnitPrice;
                                        decimal? oldValue5 = null;
                                        decimal? newValue5 = null;
                                        decimal? oldValue6 = null;
                                        decimal? newValue6 = null;
                                        decimal? oldValue7 = null;
                                        decimal? newValue7 = null;
                                        decimal? oldValue8 = null;
                                        decimal? newValue8 = null;
                                        decimal? oldValue9 = null;
                                        decimal? newValue9 = null;
                                        decimal? oldValue10 = null;
                                        decimal? newValue10 = null;
                                        decimal? oldValue11 = null;
                                        decimal? newValue11 = null;
                                        decimal? oldValue12 = null;
                                        decimal? newValue12 = null;
                                        decimal? oldValue13 = null;
                                        decimal? newValue13 = null;
                                        decimal? oldValue14 = null;
                                        decimal? newValue14 = null;
                                        decimal? oldValue15 = null;
                                        decimal? newValue15 = null;

                                        string newType = priceEntry.NewPriceType;
                                        // Links the run log to the source line, while itemNumber
                                        // names the copy.
                                        string typeReferenceId = itemId.ToString();
                                        string orderNumber = oldString;
                                        // itemNumber names the copy's id.
                                        string itemNumber = roi.Id.ToString();
                                        // itemTypeId holds the parent RMC order number as text.
                                        string itemTypeId = roi.RMCOrder.OrderNo.ToString();

                                        // The run log row for the copy is the last step of the RMC
                                        // order path. Price bands are not copied here.
                                        SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                            oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                            oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                            oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                            newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // RMC price-list path. A missing row ends this item with nothing
                            // saved.
                            var price = dc.Prices.FirstOrDefault(a => a.Id == itemId);
                            if (price != null)
                            {
                                decimal? newPriceCash = price.PriceCash;
                                // Here a null change value also leaves the cash or account price
                                // unchanged.
                                if (price.PriceCash != null && price.PriceCash > 0 && priceEntry.NewPriceValue != null)
                                {
                                    // Runs only when a cash change value is given and the price is
                                    // positive.
                                    newPriceCash = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceCash.Value, priceEntry.NewPriceValue.Value);
                                }

                                decimal? newPriceAccount = price.PriceAccount;
                                if (price.PriceAccount != null && price.PriceAccount > 0 && priceEntry.NewPriceValue2 != null)
                                {
                                    // Runs only when an account change value is given and the
                                    // price is positive.
                                    newPriceAccount = CalculatePriceChange(priceEntry.Type, priceEntry.NewPriceType, price.PriceAccount.Value, priceEntry.NewPriceValue2.Value);
                                }

                                // Saves the new price with the source row's haulage bands,
                                // buy/sell flag and min/max.
                                int? savedId = PriceHelper.IncreasePrice(Convert.ToInt32(itemId), priceEntry.StartDate.Value,
                                    priceEntry.PriceEndate, newPriceCash, newPriceAccount,
                                    accountExclusions, addressExclusions,
                                    price.HaulageSellBand1, price.HaulageSellBand2, price.HaulageSellBand3, price.HaulageCostBand1, price.HaulageCostBand2, price.HaulageCostBand3,
                                    false, price.BuyOrSell, price.MinPrice, price.MaxPrice, user, dc);
                                if (savedId != null)
                                {
                                    var oldString = "";
                                    // Looked up only to record the saved row's account and
                                    // address.
                                    var savedPrice = dc.Prices.FirstOrDefault(a => a.Id == savedId);
                                    if (savedPrice != null)
                                    {
                                        oldString = string.Format("{0}, {1}", savedPrice.Account != null ? savedPrice.Account.AccountNo : "", savedPrice.Address != null ? savedPrice.Address.AddressNo : "");
                                    }
                                    int runItemId = priceEntry.Id;
                                    string runStamp2 = runStamp;
                                    // Slots 1 and 2 hold cash then account. A price skipped for a
                                    // null change value shows the same old and new value.
                                    decimal? oldValue1 = price.PriceCash;
                                    decimal? newValue1 = newPriceCash;
                                    decimal? oldValue2 = price.PriceAccount;
                                    decimal? newValue2 = newPriceAccount;
                                    decimal? oldValue3 = null;
                                    decimal? newValue3 = null;
                                    decimal? oldValue4 = null;
                                    decimal? newValue4 = null;
                                    decimal? oldValue5 = null;
                                    decimal? newValue5 = null;
                                    decimal? oldValue6 = null;
                                    decimal? newValue6 = null;
                                    decimal? oldValue7 = null;
                                    decimal? newValue7 = null;
                                    decimal? oldValue8 = null;
                                    decimal? newValue8 = null;
                                    decimal? oldValue9 = null;
                                    decimal? newValue9 = null;
                                    decimal? oldValue10 = null;
                                    decimal? newValue10 = null;
                                    decimal? oldValue11 = null;
                                    decimal? newValue11 = null;
                                    decimal? oldValue12 = null;
                                    decimal? newValue12 = null;
                                    decimal? oldValue13 = null;
                                    decimal? newValue13 = null;
                                    decimal? oldValue14 = null;
                                    decimal? newValue14 = null;
                                    decimal? oldValue15 = null;
                                    decimal? newValue15 = null;

                                    string newType = priceEntry.NewPriceType;
                                    string typeReferenceId = "";
                                    string orderNumber = oldString;
                                    string itemNumber = savedId.ToString();
                                    string itemTypeId = savedId.ToString();

                                    // One run log row per saved row.
                                    SaveRunItemLog(runItemId, runStamp2, oldValue1, newValue1, oldValue2, newValue2, oldValue3, newValue3,
                                        oldValue4, newValue4, oldValue5, newValue5, oldValue6, newValue6, oldValue7, newValue7,
                                        oldValue8, newValue8, oldValue9, newValue9, oldValue10, newValue10, oldValue11, newValue11,
                                        oldValue12, newValue12, oldValue13, newValue13, oldValue14, newValue14, oldValue15, newValue15, null,
                                        newType, typeReferenceId, orderNumber, itemNumber, itemTypeId, false, user, dc);
                                }
                            }

                        }
                        break;
                    // Skip Order Charges ignore TargetType and write no run log row here; each
                    // charge update gets the run stamp.
                    case "Skip Order Charges":
                        // itemId is passed to the helper that lists charge ids. Each returned
                        // charge is updated in turn, and an empty list changes nothing.
                        var skipOrderChargeIds = SkipOrderHelper.GetSkipOrderChargeIdList(itemId, dc);
                        // Charges are updated one after another in the order the helper returns
                        // them.
                        foreach (var skipOrderChargeId in skipOrderChargeIds)
                        {
                            // Each call gets the same entry, run stamp, user and context, and only
                            // the charge id differs.
                            UpdateSkipOrderChargePriceValue(priceEntry, skipOrderChargeId, runStamp, user, dc);
                        }
                        // An unrecognised Type matches no case, so the switch ends with nothing
                        // changed or logged.
                        break;
                }
            }
        }
    }
}
