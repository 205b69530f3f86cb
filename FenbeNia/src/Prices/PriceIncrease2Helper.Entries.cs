/*
 * Manages price update 2 entries and applies their effects to skip jobs and price bands, using the
 * ZalroniaDataContext passed into each method for every read and write. The entry methods look up
 * a PriceUpdate2 row by Id, change flags or copy fields, call SubmitChanges and then write an
 * audit record through LoggedDataHelper. UpdateSkipJob copies the order-level price for a job's
 * type onto the job and recalculates its nett, VAT and total. IncreasePriceBand raises band cash
 * and account prices and records the change through SaveRunItemLog, while
 * RollbackPriceBandPriceChange restores band prices from a run item found by entry id, run stamp
 * and band id. Filter strings use "$$" between groups and "&&" between the parts of a group, and
 * CombineFilterGroups and AlterFiltersForDoubleTags work on that format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;

using Zalronia.Core.Modules.Skip;


using FenbeNia.Messaging;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Soft delete: the row stays in the table with Deleted set. An unknown id is ignored and
        /// nothing is logged.
        /// </summary>
        public static void DeletePriceEntry(int id, string user, ZalroniaDataContext dc)
        {

            var run = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == id);

            if (run != null)
            {
                run.Deleted = true;

                run.LastModified = DateTime.Now;
                run.LastModifiedBy = user;

                // Changes are saved before the audit entry is written, so the log describes a
                // delete that has already been stored.
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Delete, string.Format("Price update 2 row {0} deleted", id), null, null, id.ToString(), LogType.PriceUpdate2, dc);
            }
        }

        /// <summary>
        /// Returns the new row's Id, or null when no row has the given id. Only the fields set
        /// below are carried over, so the copy starts with its own Created stamp and leaves
        /// scheduling, deletion and last-modified fields at their defaults.
        /// </summary>
        public static int? CopyPriceEntry(int id, string user, ZalroniaDataContext dc)
        {
            var entry = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == id);

            if (entry != null)
            {
                var newEntry = new PriceUpdate2
                {
                    Created = DateTime.Now,
                    CreatedBy = user
                };

                newEntry.StartDate = entry.StartDate;
                newEntry.PriceEndate = entry.PriceEndate;
                // Marks the copy in its description, e.g. "Spring rise" becomes "Spring rise *".
                newEntry.Description = entry.Description + " *";
                newEntry.Type = entry.Type;
                newEntry.TargetType = entry.TargetType;
                newEntry.NewPriceType = entry.NewPriceType;
                newEntry.NewPriceValue = entry.NewPriceValue;
                newEntry.NewPriceType2 = entry.NewPriceType2;
                newEntry.NewPriceValue2 = entry.NewPriceValue2;
                newEntry.OrderMustHaveJob = entry.OrderMustHaveJob;
                newEntry.OrderMustHaveValue = entry.OrderMustHaveValue;
                newEntry.OrdersGreaterThanDate = entry.OrdersGreaterThanDate;
                newEntry.PriceChangeMinMax = entry.PriceChangeMinMax;
                newEntry.Filters = entry.Filters;
                newEntry.NewPriceValue3 = entry.NewPriceValue3;
                newEntry.NewPriceValue4 = entry.NewPriceValue4;
                newEntry.NewPriceValue5 = entry.NewPriceValue5;
                newEntry.NewPriceValue6 = entry.NewPriceValue6;
                newEntry.NewPriceValue7 = entry.NewPriceValue7;
                newEntry.NewPriceValue8 = entry.NewPriceValue8;
                newEntry.PBWAboveKGChange = entry.PBWAboveKGChange;
                newEntry.NewPriceValue9 = entry.NewPriceValue9;
                newEntry.NewPriceValue10 = entry.NewPriceValue10;
                newEntry.IncludePriceBands = entry.IncludePriceBands;
                dc.PriceUpdate2s.InsertOnSubmit(newEntry);

                // newEntry.Id is never set here; it is read only after SubmitChanges, once the
                // insert has assigned it.
                dc.SubmitChanges();


                // The log is keyed on the source id; the new id appears only in the message text.
                LoggedDataHelper.Log(LogAction.Insert, string.Format("Price update 2 row copied old id: {0}, new id {1}", id, newEntry.Id), null, null, id.ToString(), LogType.PriceUpdate2, dc);

                return newEntry.Id;
            }

            return null;
        }

        /// <summary>
        /// Sets the status to Scheduled with the current time and user whatever the current status
        /// is, so a Completed or Failed run can be scheduled again. An unknown id is ignored.
        /// </summary>
        public static void ScheduleEntry(int id, string user, ZalroniaDataContext dc)
        {
            var entry = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == id);
            if (entry != null)
            {
                entry.ScheduledDate = DateTime.Now;
                entry.ScheduledBy = user;
                entry.ScheduledStatus = (int)PriceRunScheduleStatusType.Scheduled;
                dc.SubmitChanges();

                LoggedDataHelper.Log(LogAction.Update, string.Format("Price update 2 run {0} scheduled", id), null, null, id.ToString(), LogType.PriceUpdate2, dc);
            }
        }
        /// <summary>
        /// Reverses ScheduleEntry by clearing the date and user and setting NotScheduled. An
        /// unknown id returns without logging.
        /// </summary>
        public static void DeleteSchedule(int id, string user, ZalroniaDataContext dc)
        {
            var entry = dc.PriceUpdate2s.FirstOrDefault(a => a.Id == id);
            if (entry == null) return;

            entry.ScheduledDate = null;
            entry.ScheduledBy = null;
            entry.ScheduledStatus = (int)PriceRunScheduleStatusType.NotScheduled;
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Update, string.Format("Price update 2 run {0} removed its schedule", id), null, null, id.ToString(), LogType.PriceUpdate2, dc);
        }

        /// <summary>
        /// Ids come from non-deleted exclusion rows that hold an address. A row that holds both an
        /// address and an account appears in both lists, and duplicate ids are kept.
        /// </summary>
        public static List<int> GetAddressExclusionList(ZalroniaDataContext dc)
        {
            return dc.PriceUpdateExclusionLists.Where(a => a.Deleted == false && a.AddressId != null).Select(a => a.AddressId.Value).ToList();
        }

        public static List<int> GetAccountExclusionList(ZalroniaDataContext dc)
        {
            return dc.PriceUpdateExclusionLists.Where(a => a.Deleted == false && a.AccountId != null).Select(a => a.AccountId.Value).ToList();

        }

        /// <summary>
        /// Same filter as GetAddressExclusionList, but it returns the related address's AddressNo
        /// instead of the numeric id.
        /// </summary>
        public static List<string> GetAddressExclusionListString(ZalroniaDataContext dc)
        {
            return dc.PriceUpdateExclusionLists.Where(a => a.Deleted == false && a.AddressId != null).Select(a => a.Address.AddressNo).ToList();
        }

        public static List<string> GetAccountExclusionListString(ZalroniaDataContext dc)
        {
            return dc.PriceUpdateExclusionLists.Where(a => a.Deleted == false && a.AccountId != null).Select(a => a.Account.AccountNo).ToList();

        }

        /// <summary>
        /// Returns true only when the job's price for its type differed from the order's price and
        /// was replaced. In that case the payment figures are rebuilt, an ops screen update may be
        /// sent, and everything is saved in one SubmitChanges.
        /// </summary>
        public static bool UpdateSkipJob(long jobId, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Used as the percentage divisor for charge VAT, e.g. a 50 charge at a rate of 20
            // gives 50 / 100 * 20 = 10.00.
            var roundTo = 100;
            var updated = false;
            var skipJob = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId);

            // A missing job or a job without a product returns false with nothing changed.
            if (skipJob != null && skipJob.Product != null)
            {
                decimal? oldPrice = null;
                decimal? newPrice = null;

                // Only these five job types are handled. Any other type leaves updated false, so
                // nothing is recalculated or saved. Each case compares the order price with the
                // job price and copies the order price across when they differ, including when the
                // order price is null.
                switch ((JobType)skipJob.Type)
                {
                    case JobType.Delivery:
                        if (skipJob.SkipOrder.DeliveryPrice != skipJob.DeliveryPrice)
                        {
                            oldPrice = skipJob.DeliveryPrice;
                            newPrice = skipJob.SkipOrder.DeliveryPrice;
                            skipJob.DeliveryPrice = newPrice;
                            updated = true;
                        }
                        break;

                    case JobType.Exchange:
                        if (skipJob.SkipOrder.ExchangePrice != skipJob.ExchangePrice)
                        {
                            oldPrice = skipJob.ExchangePrice;
                            newPrice = skipJob.SkipOrder.ExchangePrice;
                            skipJob.ExchangePrice = newPrice;
                            updated = true;
                        }
                        break;

                    case JobType.Collection:
                        if (skipJob.SkipOrder.CollectionPrice != skipJob.CollectionPrice)
                        {
                            oldPrice = skipJob.CollectionPrice;
                            newPrice = skipJob.SkipOrder.CollectionPrice;
                            skipJob.CollectionPrice = newPrice;
                            updated = true;
                        }
                        break;
                    case JobType.Reposition:
                        if (skipJob.SkipOrder.RepositionPrice != skipJob.RepositionPrice)
                        {
                            oldPrice = skipJob.RepositionPrice;
                            newPrice = skipJob.SkipOrder.RepositionPrice;
                            skipJob.RepositionPrice = newPrice;
                            updated = true;
                        }
                        break;
                    case JobType.WaitNLoad:
                        if (skipJob.SkipOrder.WaitandLoadPrice != skipJob.WaitandLoadPrice)
                        {
                            oldPrice = skipJob.WaitandLoadPrice;
                            newPrice = skipJob.SkipOrder.WaitandLoadPrice;
                            skipJob.WaitandLoadPrice = newPrice;
                            updated = true;
                        }
                        break;
                }

                if (updated)
                {
                    skipJob.IsUsingSystemTablePrice = true;

                    // VAT on the job price is added only when the new price and the rate are both
                    // above zero. Otherwise the total starts at zero and holds only charge VAT.
                    decimal? vatAmount = decimal.Zero;
                    decimal? vatTotal = decimal.Zero;

                    if (newPrice.GetValueOrDefault() > 0)
                    {
                        var vatCode = VATCodeHelper.VatCodeExemptChecker(skipJob.SkipOrder.Address, skipJob.Product);

                        // The VAT date is the vehicle schedule's date when the job is scheduled
                        // and the job's own date when it is not. Because .Value is taken, the
                        // chosen date must be present.
                        decimal? vatRate = FinanceHelper.GetVatRate(null, vatCode, (skipJob.VehicleSchedule != null ? skipJob.VehicleSchedule.Date : skipJob.Date).Value.Date, dc);

                        if (vatRate > 0)
                        {
                            // Example: a new price of 120 at a rate of 20 gives 120 / 100 * 20 =
                            // 24.00.
                            vatAmount = Math.Round(Convert.ToDecimal(newPrice.Value / 100 * vatRate), 2);

                            vatTotal = vatTotal + vatAmount;
                        }
                    }

                    // Records the ticket, the job type and the old and new price against the
                    // order's account and address.
                    LoggedDataHelper.Log(LogAction.Update, "SS Price Update: " + skipJob.TicketNo + " " + skipJob.Type + " Was: " + oldPrice + ", New: " + newPrice, skipJob.SkipOrder.AccountId, skipJob.SkipOrder.AddressId, skipJob.Id.ToString(), LogType.SkipJob, dc);

                    // Only non-deleted charges count. Each charge uses the same address, product
                    // and date as the job, so it gets the same VAT rate as the job price.
                    var jobCharges = skipJob.SkipJobCharges.Where(a => !a.Deleted);

                    decimal? chargesNett = decimal.Zero;

                    foreach (var skipJobCharge in jobCharges)
                    {
                        chargesNett = chargesNett + skipJobCharge.SkipOrderCharge.Total;

                        var vatCode = VATCodeHelper.VatCodeExemptChecker(skipJob.SkipOrder.Address, skipJob.Product);

                        decimal? vatRate = FinanceHelper.GetVatRate(null, vatCode, (skipJob.VehicleSchedule != null ? skipJob.VehicleSchedule.Date : skipJob.Date).Value.Date, dc);
                        decimal? chargeVatAmount = decimal.Zero;

                        if (vatRate > 0)
                        {
                            chargeVatAmount = Math.Round(Convert.ToDecimal(skipJobCharge.SkipOrderCharge.Total / roundTo * vatRate), 2);

                            vatTotal = vatTotal + chargeVatAmount;
                        }
                    }

                    // Example: a price of 120, one charge of 30 and a rate of 20 give a nett of
                    // 150, VAT of 24 + 6 = 30 and a total of 180.
                    skipJob.PaymentNett = chargesNett + newPrice.GetValueOrDefault();
                    skipJob.PaymentVatt = vatTotal;

                    skipJob.PaymentTotal = skipJob.PaymentNett + skipJob.PaymentVatt;
                }


                if (updated)
                {
                    skipJob.LastModified = DateTime.Now;
                    skipJob.LastModifiedBy = "Price Update " + user;

                    // Ops screen updates go only to jobs on a vehicle schedule whose vehicle is
                    // mobile and whose status is not Delivered, Collected or OnSite. They are sent
                    // before the changes below are submitted.
                    if (skipJob.VehicleSchedule != null && skipJob.Status != (int)StatusType.Delivered && skipJob.Status != (int)StatusType.Collected && skipJob.Status != (int)StatusType.OnSite)
                    {
                        if (skipJob.VehicleSchedule.Vehicle != null)
                        {
                            if (skipJob.VehicleSchedule.Vehicle.IsMobile)
                            {
                                External.ExternalSkipHelper.SendOpsScreenUpdates(skipJob.Id, user, dc, mc);
                            }
                        }
                    }

                    dc.SubmitChanges();
                }
            }


            return updated;
        }

        /// <summary>
        /// Merges groups that share a Type into one group, joins their Fields with commas and keeps
        /// the first Value. Example:
        /// "A&amp;&amp;x&amp;&amp;1$$B&amp;&amp;y&amp;&amp;2$$A&amp;&amp;z&amp;&amp;3" becomes
        /// "A&amp;&amp;x,z&amp;&amp;1$$B&amp;&amp;y&amp;&amp;2".
        /// </summary>
        public static string CombineFilterGroups(string data)
        {
            if (!string.IsNullOrEmpty(data))
            {
                var filterItems = new List<FilterGroup>();
                String[] items = data.Split(new[] { "$$" }, StringSplitOptions.None);

                foreach (var item in items)
                {
                    // Groups with fewer than three parts are dropped, and parts after the third
                    // are ignored.
                    string[] subItems = item.Split(new[] { "&&" }, StringSplitOptions.None);

                    if (subItems.Length > 2)
                    {
                        // Types match by exact, case-sensitive string equality. The Value of a
                        // later group with the same Type is discarded.
                        var existField = filterItems.FirstOrDefault(a => a.Type == subItems[0]);

                        if (existField == null)
                        {
                            filterItems.Add(new FilterGroup()
                            {
                                Type = subItems[0],
                                Fields = subItems[1],
                                Value = subItems[2]
                            });
                        }
                        else
                        {
                            existField.Fields = existField.Fields + "," + subItems[1];
                        }
                    }
                }

                if (filterItems.Any())
                {
                    var sb = new System.Text.StringBuilder();

                    foreach (var item in filterItems)
                    {
                        sb.Append(string.Format("$${0}&&{1}&&{2}", item.Type, item.Fields, item.Value));
                    }

                    // Every group was written with a leading "$$", so removing the first two
                    // characters leaves the separators only between groups.
                    return sb.ToString().Substring(2);
                }
            }

            // Null or empty input comes back unchanged, and so does input that has no group with
            // three parts.
            return data;
        }

        /// <summary>
        /// Converts filters with single "$" and "&amp;" separators to the doubled form, e.g.
        /// "A&amp;x&amp;1$B&amp;y&amp;2" becomes
        /// "A&amp;&amp;x&amp;&amp;1$$B&amp;&amp;y&amp;&amp;2". All changed rows are saved in one
        /// SubmitChanges.
        /// </summary>
        public static void AlterFiltersForDoubleTags(string user, ZalroniaDataContext dc)
        {
            var records = dc.PriceUpdate2s.Where(a => !a.Deleted && a.Filters != "");

            foreach (var record in records)
            {
                // Filters that already contain "&&" are skipped, so running this again does not
                // double the separators a second time.
                if (!string.IsNullOrEmpty(record.Filters) && !record.Filters.Contains("&&"))
                {
                    record.Filters = record.Filters.Replace("$", "$$").Replace("&", "&&");
                }
            }

            dc.SubmitChanges();
        }

        /// <summary>
        /// Returns the display label for a schedule status, or an empty string for any value not
        /// listed.
        /// </summary>
        public static string ConvertScheduleStatus(PriceRunScheduleStatusType type)
        {
            switch (type)
            {
                case PriceRunScheduleStatusType.NotScheduled:
                    return "Not Scheduled";
                case PriceRunScheduleStatusType.Scheduled:
                    return "Scheduled";
                case PriceRunScheduleStatusType.InProgress:
                    return "In Progress";
                case PriceRunScheduleStatusType.Completed:
                    return "Completed";
                case PriceRunScheduleStatusType.Failed:
                    return "Failed";
            }

            return "";
        }

        /// <summary>
        /// Restores a band's prices from the first non-deleted band run item that matches the entry
        /// id, the run stamp and the band id stored as OrderId. OldPrice9 restores the cash price
        /// and OldPrice10 the account price, and a missing value leaves that price as it is. The
        /// band's modified stamp is saved even when no run item or stored value is found.
        /// </summary>
        public static void RollbackPriceBandPriceChange(PriceBanding pb, long priceUpdate2Id, string runStamp, string description, string user, ZalroniaDataContext dc)
        {
            if (pb == null) return;

            var log = dc.PriceUpdate2RunItems.Where(a => a.Deleted == false && a.PriceUpdate2Id == priceUpdate2Id && a.RunStamp == runStamp
                && a.OrderId == pb.Id.ToString() && a.IsPriceBandItem == true).FirstOrDefault();

            decimal? oldAccountPrice, rollbackAccountPrice, oldCashPrice, rollbackCashPrice;
            oldAccountPrice = null;
            rollbackAccountPrice = null;
            oldCashPrice = null;
            rollbackCashPrice = null;

            if (log != null && log.OldPrice9.HasValue)
            {
                rollbackCashPrice = log.OldPrice9.Value;
            }

            if (log != null && log.OldPrice10.HasValue)
            {
                rollbackAccountPrice = log.OldPrice10.Value;
            }

            if (pb != null)
            {
                if (rollbackAccountPrice.HasValue)
                {
                    oldAccountPrice = pb.AccountPrice;
                    pb.AccountPrice = rollbackAccountPrice;

                    // The log stores the price being replaced and the restored price, labelled
                    // with the caller's description.
                    LoggedDataHelper.LogValue(LogTableType.PriceBandings, pb.Id.ToString(), string.Format("{0} Account Price Band Rollback", description), oldAccountPrice.ToString(), rollbackAccountPrice.ToString(), dc);
                }

                if (rollbackCashPrice.HasValue)
                {
                    oldCashPrice = pb.CashPrice;
                    pb.CashPrice = rollbackCashPrice;

                    LoggedDataHelper.LogValue(LogTableType.PriceBandings, pb.Id.ToString(), string.Format("{0} Cash Price Band Rollback", description), oldCashPrice.ToString(), rollbackCashPrice.ToString(), dc);
                }

                pb.LastModified = DateTime.Now;
                pb.LastModifiedBy = user;

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Does nothing unless the entry has IncludePriceBands set. NewPriceType2 is the change
        /// type, NewPriceValue9 the cash change and NewPriceValue10 the account change, each
        /// applied only when above zero through CalculatePriceChange with the entry's Type.
        /// </summary>
        public static void IncreasePriceBand(PriceUpdate2 priceEntry, PriceBandingType pbType, int pbId, string reference, string orderNo, string runStamp, string user, ZalroniaDataContext dc)
        {
            if (!priceEntry.IncludePriceBands)
                return;

            var pb = dc.PriceBandings.Where(b => b.Id == pbId).FirstOrDefault();

            var changed = false;


            // Band types other than the two named below keep this default label in the log text.
            string PriceBandingTypeName = "Price";


            decimal? oldAccountPriceBand, newAccountPriceBand, oldCashPriceBand, newCashPriceBand;
            oldAccountPriceBand = null;
            newAccountPriceBand = null;
            oldCashPriceBand = null;
            newCashPriceBand = null;


            switch (pbType)
            {
                case PriceBandingType.TradeContractItem:
                    PriceBandingTypeName = "Trade Pay By Weight";
                    break;
                case PriceBandingType.MaterialOrderItem:
                    PriceBandingTypeName = "Material order";
                    break;

            }



            string changeType = null;
            decimal? cashPriceBandChange = null;
            decimal? accountPriceBandChange = null;

            changeType = priceEntry.NewPriceType2;
            cashPriceBandChange = priceEntry.NewPriceValue9;
            accountPriceBandChange = priceEntry.NewPriceValue10;


            if (cashPriceBandChange.HasValue && cashPriceBandChange.Value > 0)
            {
                // A band with no cash price is treated as 0 before the change is applied.
                oldCashPriceBand = pb.CashPrice.GetValueOrDefault();
                newCashPriceBand = CalculatePriceChange(priceEntry.Type, changeType, oldCashPriceBand.GetValueOrDefault(), cashPriceBandChange.Value);

                pb.CashPrice = newCashPriceBand;

                LoggedDataHelper.LogValue(LogTableType.PriceBandings, pb.Id.ToString(), string.Format("{0} Cash Price Banding Update", PriceBandingTypeName), oldCashPriceBand.ToString(), newCashPriceBand.ToString(), user, dc);

                changed = true;
            }

            if (accountPriceBandChange.HasValue && accountPriceBandChange.Value > 0)
            {
                // A band with no account price is also treated as 0 before the change is applied.
                oldAccountPriceBand = pb.AccountPrice.GetValueOrDefault();
                newAccountPriceBand = CalculatePriceChange(priceEntry.Type, changeType, oldAccountPriceBand.GetValueOrDefault(), accountPriceBandChange.Value);

                pb.AccountPrice = newAccountPriceBand;

                LoggedDataHelper.LogValue(LogTableType.PriceBandings, pb.Id.ToString(), string.Format("{0} Account Price Banding Update", PriceBandingTypeName), oldAccountPriceBand.ToString(), newAccountPriceBand.ToString(), user, dc);

                changed = true;
            }


            // The band is saved and a run item recorded only when at least one price changed. The
            // run item carries the old and new cash and account band values, with null for a price
            // that was not touched, plus the band id and a true band-item flag.
            if (changed)
            {
                pb.LastModified = DateTime.Now;
                pb.LastModifiedBy = user;

                dc.SubmitChanges();

                SaveRunItemLog(priceEntry.Id, runStamp,
                        null, null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null,
                        oldCashPriceBand, newCashPriceBand, oldAccountPriceBand, newAccountPriceBand,
                        null, null, null, null, null, null, null, null,
                        null, changeType, "", reference, pb.Id.ToString(), orderNo, true, user, dc);
            }
        }
    }
}
