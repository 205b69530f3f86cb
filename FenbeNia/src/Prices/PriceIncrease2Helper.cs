/*
 * Builds the data behind a price-update screen and runs scheduled price updates, all through the
 * ZalroniaDataContext each method receives. SetupPage gathers exclusion lists and the
 * price-banding setting. GetPriceEntries turns stored PriceUpdate2 rows into PriceEntry objects,
 * unpacking their filter strings and grouping their run items into runs. GetRunItems lists one
 * run's items. RunScheduleItems claims each due scheduled update, runs every price run for it
 * under one shared run stamp, records success or failure, saves the status at each step and sends
 * an email.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.UI;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Zalronia.DataBase;
using System.Data.Linq;
using Zalronia.Core;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web;
using System.Data.SqlClient;
using FenbeNia.Messaging;
using System.Data;

namespace FenbeNia.Prices
{
    public partial class PriceIncrease2Helper
    {
        /// <summary>
        /// Fills a new PriceIncrease from stored data; the banding flag falls back to false through
        /// the second argument of CastAsBool.
        /// </summary>
        public static PriceIncrease SetupPage(ZalroniaDataContext dc)
        {
            var p = new PriceIncrease();
            p.AccountExclusionList = GetAccountExclusionListString(dc);
            p.AddressExclusionList = GetAddressExclusionListString(dc);
            p.EnablePriceBanding = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("priceenenablepricebanding", dc), false);

            return p;
        }
        /// <summary>
        /// Dates arrive as strings and are parsed with Convert.ToDateTime, so text it cannot parse
        /// throws rather than being ignored; an empty or null string turns that bound off.
        /// </summary>
        public static List<PriceEntry> GetPriceEntries(string fromDate, string toDate, string type, string targetType, bool excludeRunItems, bool onlyCompletedRuns, string user, ZalroniaDataContext dc)
        {
            var priceEntries = new List<PriceEntry>();

            DateTime? fromDateParsed = null;
            DateTime? toDateParsed = null;

            if (!string.IsNullOrEmpty(fromDate))
                fromDateParsed = Convert.ToDateTime(fromDate);

            // Adding a day makes the upper bound exclusive at the next midnight: a toDate of day D
            // becomes D+1 00:00, so entries starting at any time on D still pass the "<
            // toDateParsed" test.
            if (!string.IsNullOrEmpty(toDate))
                toDateParsed = Convert.ToDateTime(toDate).AddDays(1);

            bool searchType = !string.IsNullOrEmpty(type);
            bool searchTargetType = !string.IsNullOrEmpty(targetType);

            // The list always starts with this invisible entry, so it is never empty and real
            // entries begin at index 1.
            priceEntries.Add(new PriceEntry()
            {
                Visible = false
            });

            // Each ternary turns its condition into "true" when that search input is absent, so
            // unset filters match everything. If both excludeRunItems and onlyCompletedRuns are
            // set, the two conditions contradict and no rows come back. Results are ordered by
            // StartDate ascending, then Id descending within a date.
            var p = from a in dc.PriceUpdate2s
                     where a.Deleted == false
                    && (fromDateParsed != null ? a.StartDate >= fromDateParsed : true)
                    && (toDateParsed != null ? a.StartDate < toDateParsed : true)
                    && (searchType ? a.Type == type : true)
                    && (searchTargetType ? a.TargetType == targetType : true)
                    && (excludeRunItems ? a.PriceUpdate2RunItems.Any(b=>b.Deleted == false) == false : true)
                    && (onlyCompletedRuns ? a.PriceUpdate2RunItems.Any(b => b.Deleted == false) == true : true)
                     orderby a.StartDate, a.Id descending
                     select a;
            foreach (var ad in p)
            {
                var pe = new PriceEntry();
                pe.Id = ad.Id;
                pe.Created = ad.Created.ToString();
                pe.CreatedBy = ad.CreatedBy;
                pe.LastModified = ad.LastModified.ToString();
                pe.LastModifiedBy = ad.LastModifiedBy;
                pe.Visible = true;
                pe.CurrentPanel = "grid";
                pe.StartDate = ad.StartDate == null ? "" : ad.StartDate.Value.ToString("yyyy-MM-dd");
                pe.StartDateWording = ad.StartDate == null ? "" : ad.StartDate.Value.ToString("dd MMM yyyy");
                pe.Description = ad.Description;
                // Counts all run items, deleted ones included, while PriceRun below only looks at
                // non-deleted items.
                pe.GeneratedRunCount = ad.PriceUpdate2RunItems.Count();
                pe.OrdersGreaterThanDate = ad.OrdersGreaterThanDate == null ? "" : ad.OrdersGreaterThanDate.Value.ToString("yyyy-MM-dd");
                pe.OrderMustHaveJob = ad.OrderMustHaveJob;
                pe.OrderMustHaveValue = ad.OrderMustHaveValue;
                pe.PriceChangeMinMax = ad.PriceChangeMinMax;
                pe.OrderAddTonnage = ad.OrderAddTonnage;
                pe.MarkReplacedAsComplete = ad.MarkReplacedAsComplete;
                pe.IncreaseJobsAfterRun = ad.IncreaseJobsAfterRun;
                pe.ScheduledDate = ad.ScheduledDate == null ? "" : ad.ScheduledDate.Value.ToString("yyyy-MM-dd");
                pe.ScheduledBy = ad.ScheduledBy;
                // The stored integer is cast straight to PriceRunScheduleStatusType before being
                // turned into display text.
                pe.ScheduledStatus = ConvertScheduleStatus((PriceRunScheduleStatusType)ad.ScheduledStatus);
                pe.ScheduledStarted = ad.ScheduledStarted.ToString();
                pe.ScheduledFinished = ad.ScheduledFinished.ToString();
                pe.PriceRun = ad.PriceUpdate2RunItems.Any(b => b.Deleted == false);
                pe.Type = ad.Type;
                pe.TargetType = ad.TargetType;
                pe.PriceModificationType = ad.NewPriceType;
                pe.PriceModificationType2 = ad.NewPriceType2;
                pe.Price = ad.NewPriceValue.ToString();
                pe.Price2 = ad.NewPriceValue2.ToString();
                pe.Price3 = ad.NewPriceValue3.ToString();
                pe.Price4 = ad.NewPriceValue4.ToString();
                pe.Price5 = ad.NewPriceValue5.ToString();
                pe.Price6 = ad.NewPriceValue6.ToString();
                pe.Price7 = ad.NewPriceValue7.ToString();
                pe.Price8 = ad.NewPriceValue8.ToString();
                pe.Price9 = ad.NewPriceValue9.ToString();
                pe.Price10 = ad.NewPriceValue10.ToString();
                pe.IncludePriceBands = ad.IncludePriceBands;
                pe.PBWAboveKGChange = ad.PBWAboveKGChange.ToString();
                pe.SkipOrderChargesPPU = ad.SkipOrderChargesPPU.ToString();
                pe.SkipOrderChargesQty = ad.SkipOrderChargesQty.ToString();
                pe.PriceEndate = ad.PriceEndate == null ? "" : ad.PriceEndate.Value.ToString("yyyy-MM-dd");
                // An empty or null EmailTo falls back to the Membership email of the user passed
                // in.
                pe.EmailTo = (ad.EmailTo != null && ad.EmailTo != "") ? ad.EmailTo : Membership.GetUser(user).Email;

                //Filters list
                if (!string.IsNullOrEmpty(ad.Filters))
                {
                    // Filters are stored as entries separated by "$$", each being "type&&values"
                    // or "type&&values&&include". For example, "A&&1,2$$B&&3&&false" yields an A
                    // filter with Include true and a B filter with Include false. Entries with any
                    // other number of parts are skipped.
                    string[] filters = ad.Filters.Split(new string[] { "$$" }, StringSplitOptions.None);
                    foreach(string filter in filters)
                    {
                        string[] filterDescription = filter.Split(new string[] { "&&" }, StringSplitOptions.None);

                        if(filterDescription.Length == 2)
                        {
                            pe.Filters.Add(new Filter()
                            {
                                Type = filterDescription[0],
                                Values = filterDescription[1],
                                Include = true
                            });
                        }
                        else if(filterDescription.Length == 3)
                        {
                            // Convert.ToBoolean throws on anything other than "true" or "false"
                            // text, ignoring case, so a malformed third part stops the whole call.
                            pe.Filters.Add(new Filter()
                            {
                                Type = filterDescription[0],
                                Values = filterDescription[1],
                                Include = Convert.ToBoolean(filterDescription[2])
                            });
                        }
                    }
                }

                //Runs
                pe.Runs = ad.PriceUpdate2RunItems.Where(a => a.Deleted == false).OrderByDescending(a => a.Created).GroupBy(a => new { a.RunStamp, HasBeenRolledBack = a.RolledBackPriceDate != null }).Select(g => new Run
                {
                    Id = g.Key.RunStamp,
                    Count = g.Count(),
                    HasBeenRolledBack = g.Key.HasBeenRolledBack
                }).ToList();

                // The Runs list built above groups non-deleted items by RunStamp and rollback
                // state, so a partly rolled-back run appears twice: once with HasBeenRolledBack
                // true and once with it false.
                priceEntries.Add(pe);
            }

            return priceEntries;
        }

        /// <summary>
        /// Returns null when the id does not exist or the row is marked deleted.
        /// </summary>
        public static PriceUpdate2 GetPriceUpdateFromId(int id, ZalroniaDataContext dc)
        {
            return dc.PriceUpdate2s.Where(a => a.Deleted == false && a.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// Returns the non-band items of one run, found by price update id and RunStamp; items
        /// whose parent update is deleted are left out. RolledBack is an empty string until a
        /// rollback date is set.
        /// </summary>
        public static List<RunItem> GetRunItems(int priceUpdateId, string runStamp, string user, ZalroniaDataContext dc)
        {
            var runItems = from a in dc.PriceUpdate2RunItems
                            where a.Deleted == false
                            && a.PriceUpdate2.Deleted == false
                            && a.PriceUpdate2Id == priceUpdateId
                            && a.RunStamp == runStamp
                            && a.IsPriceBandItem == false
                            orderby a.Created
                            select new RunItem()
                            {
                                Id = a.Id,
                                OrderId = a.OrderId,
                                OrderNo = a.OrderNo,
                                OldPrice = a.OldPrice,
                                NewPrice = a.NewPrice,
                                Applied = a.Created.ToString(),
                                Reference = a.Reference,
                                Reference2 = a.Reference2,
                                RolledBack = a.RolledBackPriceDate != null ? a.RolledBackPriceDate.Value.ToString() : "",
                                RolledBackBy = a.RolledBackPriceBy
                            };

            return runItems.ToList();
        }

        /// <summary>
        /// Meant to be called repeatedly. The status changes keep an update from being picked up
        /// twice: Scheduled, then CheckQueued, then Completed or Failed.
        /// </summary>
        public static void RunScheduleItems(string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Hour greater than 21 means work happens only between 22:00 and 23:59 local time;
            // calls at other hours do nothing.
            if (DateTime.Now.Hour > 21)
            {
                // An update is due from 22:00 on the day before its StartDate. For a start of day
                // D, D minus 1 day plus 22 hours is 22:00 on D-1, which a call at 22:30 that
                // evening passes. Overdue updates that are still Scheduled are picked up as well.
                var PU = from a in dc.PriceUpdate2s
                         where a.Deleted == false
                         && a.ScheduledStatus == (int)PriceRunScheduleStatusType.Scheduled
                         && a.StartDate.HasValue
                         && a.StartDate.Value.AddDays(-1).AddHours(22) < DateTime.Now
                         select a;

                foreach (PriceUpdate2 pu in PU)
                {
                    // Mark price update as 'check queued' so that it is not picked up as an additional price run to do
                    pu.ScheduledStatus = (int)PriceRunScheduleStatusType.CheckQueued;
                    pu.ScheduledStarted = DateTime.Now;
                    // Saving here stores the claim before the long price work starts, rather than
                    // only at the end.
                    dc.SubmitChanges();

                    try
                    {
                        // Get all price updates having been run for this price update entry
                        var runIds = GetPriceRunIds(pu.Id, user, dc);
                        // One stamp is shared by every run in this pass, so GetPriceEntries groups
                        // their items as a single run; it holds the current time, so each pass
                        // gets a different stamp.
                        var runstamp = "AP" + DateTime.Now.ToString();
                        foreach (var runId in runIds)
                        {
                            RunPriceEntryRun(pu.Id, runId, runstamp, user, dc, mc);
                        }

                        // Price run is complete - mark schedule as being complete so that the schedule does not run again on our next check
                        pu.ScheduledStatus = (int)PriceRunScheduleStatusType.Completed;
                        pu.ScheduledFinished = DateTime.Now;
                        pu.LastModified = DateTime.Now;
                        pu.LastModifiedBy = user;
                        // The Completed status is saved before the email is sent, so a failure
                        // while emailing ends up in the catch below, which overwrites it with
                        // Failed.
                        dc.SubmitChanges();

                        // The row is loaded again by id, and that copy is what the email receives.
                        var p = GetPriceUpdateFromId(pu.Id, dc);
                        SendPriceIncreaseCompleteEmail(p, true, user, dc, "");
                    }
                    catch (Exception ex)
                    {
                        // Mark price update as a failure so that it is not picked up as an additional price run to do
                        pu.ScheduledStatus = (int)PriceRunScheduleStatusType.Failed;
                        pu.ScheduledFinished = DateTime.Now;
                        pu.LastModified = DateTime.Now;
                        pu.LastModifiedBy = user;
                        dc.SubmitChanges();

                        // The log holds both the message and the stack trace, keyed by the price
                        // update id as a string.
                        LoggedDataHelper.Log(LogAction.Error, string.Format("Schedule price run failed: {0}", (ex.Message + ex.StackTrace)), (int?)null, (int?)null, pu.Id.ToString(), LogType.PriceModification, dc, true);

                        var p = GetPriceUpdateFromId(pu.Id, dc);
                        // Sends the same completion email, flagged as failed, with the exception
                        // message as the detail.
                        SendPriceIncreaseCompleteEmail(p, false, user, dc, ex.Message);
                    }
                }
            }
        }
    }
}
