/*
 * Runs periodic charges for skip orders and reports on them. CreateTracker stores a run header,
 * and GetPeriodicSkipOrderCharges picks the ids of eligible charges up to a date. GenerateCharge
 * takes one such id plus a tracker id, prices the elapsed period by frequency and creates a
 * transaction through TransactionHelper. It then links an item of that transaction to the tracker
 * with a PeriodicChargeItem and moves the charge's AssociatedDate forward, so the next run starts
 * where this one ended. GetRunItemsByTracker and GetRunItemsByOrder read those links back, and
 * ExportRunItemsToCSV builds on them; DeleteRun reverses a run and rewinds AssociatedDate. All
 * reads and writes go through the data context passed in, and each writing method submits its own
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using FenbeNia.Transactions;
using System.Transactions;
using FenbeNia.Messaging;
using LanbeZo;
using PagedList;

namespace FenbeNia
{
    /// <summary>
    /// Holds only static methods and nested output types, so it keeps no state between calls.
    /// </summary>
    public class PeriodicChargeHelper
    {
        /// <summary>
        /// Method to create a periodicChargeRunTracker header record
        /// </summary>
        /// <param name="username"></param>
        /// <param name="uptoDate"></param>
        /// <param name="periodicChargeType"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static PeriodicChargeRunTracker CreateTracker(string username, string uptoDate, short? periodicChargeType, ZalroniaDataContext dc)
            {
                // Created and LastModified both take the current time and the same user, so a new
                // tracker starts out unmodified.
                PeriodicChargeRunTracker tracker = new PeriodicChargeRunTracker();
                tracker.Created = DateTime.Now;
                tracker.CreatedBy = username;
                tracker.LastModified = DateTime.Now;
                tracker.LastModifiedBy = username;
                // set up date parameter for use by the SP that calculates the charge
                tracker.UpToDate = Convert.ToDateTime(uptoDate);

                // A null type leaves PeriodicChargeType unset, so the tracker is not tied to one
                // charge frequency.
                if (periodicChargeType.HasValue) tracker.PeriodicChargeType = periodicChargeType;

                
                // Submitting here saves the tracker before any charge is generated against it;
                // Convert.ToDateTime above throws FormatException on an unparsable uptoDate, and a
                // null string becomes DateTime.MinValue.
                dc.PeriodicChargeRunTrackers.InsertOnSubmit(tracker);
                dc.SubmitChanges();

                return tracker;
            }

        /// <summary>
        /// Method to get an array of ids of the skip order charges that need to have period charges run
        /// </summary>
        /// <param name="uptoDate"></param>
        /// <param name="periodicChargeType"></param>
        /// <param name="userCompanyId"></param>
        /// <param name="retrieveCompanyViaOutletForSkip"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static long[] GetPeriodicSkipOrderCharges(string uptoDate, int? periodicChargeType, int? userCompanyId, bool retrieveCompanyViaOutletForSkip, ZalroniaDataContext dc)
        {

            // A null or empty date returns an empty array instead of running the query with no
            // cut-off.
            if (!String.IsNullOrEmpty(uptoDate))
            {
                DateTime upto = Convert.ToDateTime(uptoDate);

                // Keeps charges whose charge and order are both not deleted and whose type
                // matches, and which were either never charged (AssociatedDate null) or last
                // charged up to a point strictly before upto.
                var orderChargesQuery = dc.SkipOrderCharges
                .Where(c => c.Deleted == false && c.SkipOrder.Deleted == false && c.PeriodicChargeType == periodicChargeType && (c.AssociatedDate == null || c.AssociatedDate.Value < upto));

                if (userCompanyId.HasValue)
                {
                    // The two branches treat missing data differently: the outlet path keeps
                    // orders with no outlet or no outlet company, while the account path drops
                    // orders with no account.
                    if (retrieveCompanyViaOutletForSkip)
                    {
                        // When the outlet has a company it must equal userCompanyId; otherwise the
                        // condition yields true and the charge passes.
                        orderChargesQuery = orderChargesQuery.Where(c => c.SkipOrder.Outlet != null && c.SkipOrder.Outlet.CompanyId.HasValue ? c.SkipOrder.Outlet.CompanyId == userCompanyId : true);
                    }
                    else
                    {
                        orderChargesQuery = orderChargesQuery.Where(c => c.SkipOrder.Account != null && c.SkipOrder.Account.CompanyId == userCompanyId);
                    }
                }

                // The query runs here, in one database round trip, and only ids come back so each
                // charge can be generated on its own.
                long[] orderChargeIds = orderChargesQuery.Select(c => c.Id).ToArray();

                return orderChargeIds;
            }
            else
            {
                return new long[0];
            }
        }

        /// <summary>
        /// Method to generate a charge transaction based on a skip order charge and parameters for the period monthly, yearly etc.
        /// </summary>
        /// <param name="skipOrderChargeId"></param>
        /// <param name="uptoDate"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcStore"></param>
        /// <returns></returns>
        public static long GenerateCharge(int skipOrderChargeId, string uptoDate, int trackerId, bool createFullYear, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // An empty date produces no charge and returns 0.
            if (!String.IsNullOrEmpty(uptoDate))
            {
                // add a day for the comparison, then check that orderDate is less than this
                DateTime upto = Convert.ToDateTime(uptoDate).AddDays(1);

                // SingleOrDefault throws if more than one row has this id; a missing charge falls
                // through to return 0.
                SkipOrderCharge charge = dc.SkipOrderCharges.SingleOrDefault(a => a.Id == skipOrderChargeId);

                if (charge != null)
                {
                    PeriodicChargeType? chargeType = null;
                    // A type value that matches no case in the switch below leaves amt at 0, so no
                    // transaction is created and AssociatedDate is not moved.
                    if (charge.PeriodicChargeType.HasValue) chargeType = (PeriodicChargeType)charge.PeriodicChargeType.Value;

                    // The period start is the last charged-up-to point if there is one, else the
                    // order date, else the current time.
                    DateTime orderDate = DateTime.Now;
                    // default to orderDate from date or ET date
                    if (charge.AssociatedDate.HasValue)
                    {
                        orderDate = charge.AssociatedDate.Value;
                    }
                    else if (charge.SkipOrder.Date.HasValue)
                    {
                        orderDate = charge.SkipOrder.Date.Value;
                    }

                    // Because upto is the day after uptoDate, the end day is counted in full. For
                    // example, a start at midnight on day 1 and uptoDate day 10 give upto day 11
                    // and days = 10.
                    if (orderDate < upto)
                    {

                        TimeSpan ts = upto.Subtract(orderDate);

                        // ts.Days keeps whole days only, so any time of day on orderDate shortens
                        // the count by the part day.
                        int days = ts.Days;

                        decimal amt = 0;
                        decimal ppu = 0;
                        decimal quantity = 0;
                        string frequency = "";
                        string daysReport = "";
                        // The range text shows the caller's uptoDate string, not the shifted upto.
                        string dateRange = $", {orderDate.ToShortDateString()} - {uptoDate}";

                        ppu = charge.PPU.GetValueOrDefault();


                        switch (chargeType)
                        {
                            //DAILY
                            case PeriodicChargeType.Day:
                                frequency = "daily";
                                daysReport = $", days: {days.ToString()}";

                                // Daily is Qty times days, e.g. Qty 2 over 10 days gives quantity
                                // 20 and amt 20 × PPU.
                                quantity = (charge.Qty.GetValueOrDefault() * days);
                                amt = quantity * charge.PPU.GetValueOrDefault();

                                break;
                            //WEEKLY
                            case PeriodicChargeType.Week:
                                frequency = "weekly";
                                daysReport = $", days: {days.ToString()}";

                                // Weekly spreads Qty over sevenths of the days, rounded to two
                                // places before pricing. For example, Qty 1 over 10 days gives
                                // 10/7 = 1.428…, so quantity 1.43 and amt 1.43 × PPU.
                                quantity = Math.Round((charge.Qty.GetValueOrDefault() * days) / 7, 2, MidpointRounding.AwayFromZero);
                                amt = quantity * charge.PPU.GetValueOrDefault();

                                break;
                            //MONTHLY
                            case PeriodicChargeType.Month:
                                frequency = "monthly";
                                // Monthly and quarterly charge a flat Qty × PPU on every run,
                                // whatever the number of days elapsed, so the amount depends on
                                // how often runs happen rather than on the span.
                                quantity = charge.Qty.GetValueOrDefault() * 1;
                                amt = quantity * charge.PPU.GetValueOrDefault();

                                break;
                            //QUARTERLY
                            case PeriodicChargeType.Quarterly:
                                frequency = "quarterly";
                                quantity = charge.Qty.GetValueOrDefault() * 1;
                                amt = quantity * charge.PPU.GetValueOrDefault();
                                break;

                            //YEARLY
                            case PeriodicChargeType.Year:
                                frequency = "yearly";
                                // With createFullYear the span becomes a whole year from
                                // orderDate, ignoring uptoDate for the day count. The
                                // AssociatedDate stored later is that anniversary minus one day.
                                if (createFullYear)
                                {
                                    // amend upto to be the end of the year anniversary
                                    upto = orderDate.AddYears(1).AddDays(-1);
                                    // this is necessary to reset both the date range and the days used in the quantity and total
                                    dateRange = $", {orderDate.ToShortDateString()} - {uptoDate}";
                                    ts = upto.Subtract(orderDate);
                                    // Adding 1 makes the count inclusive of both ends, so a span
                                    // of 365 days gives 365/365.2425 = 0.99934…, which rounds to
                                    // quantity 1.00.
                                    days = ts.Days + 1;

                                }
                                // Yearly prorates by the mean Gregorian year length; for example,
                                // Qty 1 over 10 days gives 0.0273…, so quantity 0.03.
                                quantity = Math.Round((charge.Qty.GetValueOrDefault() * days) / 365.2425M, 2, MidpointRounding.AwayFromZero);
                                amt = quantity * charge.PPU.GetValueOrDefault();
                                break;
                        }

                        // A zero amount, from zero Qty or PPU, an unhandled type or rounding down
                        // to 0, creates nothing and returns 0 without saving.
                        if (amt != 0M)
                        {
                            TransactionHelper.TransactionParamaters transactionParameters = new TransactionHelper.TransactionParamaters();

                            // The computed amount, unit price and rounded quantity override
                            // whatever TransactionHelper would otherwise price, and the notes
                            // record frequency, range and day count.
                            transactionParameters.OverridePrice = amt;
                            transactionParameters.OverrideNotes = $"Periodic charge, frequency: {frequency}{dateRange}{daysReport}";
                            // The event is stamped at the parsed uptoDate, not at the shifted
                            // upto.
                            transactionParameters.OverrideEventTimestamp = Convert.ToDateTime(uptoDate);
                            transactionParameters.OverrideUnitPrice = ppu;
                            transactionParameters.OverrideQty = quantity;

                            long? transactionId = TransactionHelper.CreateTransaction(charge.Id, Zalronia.Core.Transaction.EventType.SkipPeriodic, SingleChargeType.PeriodicCharge, transactionParameters, user, dc, dcStore);

                            if (transactionId.HasValue)
                            {
                                // The id of a non-deleted item of the new transaction becomes the
                                // link that GetRunItemsByTracker and DeleteRun later read through.
                                long? periodicTransItemId = dc.TransactionItems.Where(a => a.TransactionId == transactionId && a.Deleted == false).Select(a => a.Id).FirstOrDefault();
                                if (periodicTransItemId.HasValue)
                                {
                                    dc.PeriodicChargeItems.InsertOnSubmit(new PeriodicChargeItem()
                                    {
                                        Created = DateTime.Now,
                                        CreatedBy = user,
                                        TransactionItemId = periodicTransItemId.Value,
                                        TrackerId = trackerId,
                                        SkipOrderChargeId = skipOrderChargeId,
                                        LastModified = DateTime.Now,
                                        LastModifiedBy = user
                                    });
                                }
                            }

                            // periodic: update the charge's associatedDate to be the uptoDate parameter
                            charge.AssociatedDate = Convert.ToDateTime(upto);

                            // One SubmitChanges saves the link row together with the new
                            // AssociatedDate. In the prorated cases that date is the day after
                            // uptoDate, so the next run's filter and day count start there and no
                            // day is charged twice.
                            dc.SubmitChanges();

                            // Returns 1 or 0 rather than the id, so a caller can add up the
                            // results to count the charges created.
                            return transactionId.HasValue ? 1 : 0;
                        }

                        return 0;

                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// One row of a run report, filled by the two GetRunItems methods and used as the source of
        /// the CSV export.
        /// </summary>
        public class PeriodicSkipOrderChargeItemOut
        {
            public long Id { get; set; }
            public string AccountNo { get; set; }
            public string TicketNo { get; set; }
            public long TransItemId { get; set; }
            public long? SkipOrderId { get; set; }
            public long? SkipOrderChargeId { get; set; }
            public string OrderNo { get; set; }
            public string AccountName { get; set; }
            public string AddressName { get; set; }
            public string Line1 { get; set; }
            public string Product { get; set; }
            public string WasteType { get; set; }
            public string Unit { get; set; }
            public decimal? TotalPrice { get; set; }
            /// <summary>
            /// Formatted with the current culture's currency pattern, next to the raw TotalPrice
            /// that the CSV export uses.
            /// </summary>
            public string TotalPriceString { get; set; }
            /// <summary>
            /// Kept so the outlet restriction can be applied after the query has run.
            /// </summary>
            public int? SkipOrderOutlet { get; set; }

        }

        /// <summary>
        /// Helper method to return a list of periodic charge items for a given periodic run tracker
        /// </summary>
        /// <param name="trackerId"></param>
        /// <param name="hasUserOutlets"></param>
        /// <param name="userOutlets"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static List<PeriodicSkipOrderChargeItemOut> GetRunItemsByTracker(int? trackerId, bool hasUserOutlets, List<int> userOutlets, ZalroniaDataContext dc)
        {
            // Lists the non-deleted link rows of one tracker in insertion order. The transaction
            // fields fall back to empty strings when the item has no transaction.
            List<PeriodicChargeHelper.PeriodicSkipOrderChargeItemOut> chargeItems = dc.PeriodicChargeItems
                .Where(a => a.Deleted == false && a.TrackerId == trackerId)
                .OrderBy(a => a.Id)
                .Select(a => new PeriodicChargeHelper.PeriodicSkipOrderChargeItemOut
                {
                    Id = a.Id,
                    AccountNo = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.Account.AccountNo : "",
                    TicketNo = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.TicketNo : "",
                    TransItemId = a.TransactionItemId,
                    SkipOrderChargeId = a.SkipOrderChargeId,
                    SkipOrderId = a.SkipOrderCharge.SkipOrder.Id,
                    SkipOrderOutlet = a.SkipOrderCharge.SkipOrder.OutletId,
                    OrderNo = a.SkipOrderCharge.SkipOrder.OrderNo,
                    AccountName = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.AccountName : "",
                    AddressName = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.CollectionAddressName : "",
                    Line1 = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.CollectionAddress1 : "",
                    Product = a.TransactionItem.ProductCode,
                    WasteType = a.TransactionItem.WasteType != null ? a.TransactionItem.WasteType : "",
                    Unit = a.TransactionItem.UnitOfSaleCode,
                    TotalPrice = a.TransactionItem.TotalPrice,
                    TotalPriceString = String.Format("{0:C}", a.TransactionItem.TotalPrice)
                }).ToList();

            // check for and filter/restrict by userOutlets if necessary
            if (hasUserOutlets && userOutlets != null)
            {
                // The filter runs in memory after the query. Rows whose order has no outlet are
                // dropped, and when hasUserOutlets is true but the list is null, nothing is
                // filtered.
                chargeItems = chargeItems.Where(a => a.SkipOrderOutlet.HasValue ? userOutlets.Contains(a.SkipOrderOutlet.Value) : false).ToList();
            }

            return chargeItems;
        }

        /// <summary>
        /// Same projection as GetRunItemsByTracker but keyed by one skip order charge, so it lists
        /// that charge's items from every run.
        /// </summary>
        public static List<PeriodicSkipOrderChargeItemOut> GetRunItemsByOrder(int? orderChargeId, bool hasUserOutlets, List<int> userOutlets, ZalroniaDataContext dc)
        {
            List<PeriodicChargeHelper.PeriodicSkipOrderChargeItemOut> chargeItems = dc.PeriodicChargeItems
                .Where(a => a.Deleted == false && a.SkipOrderChargeId == orderChargeId)
                .OrderBy(a => a.Id)
                    .Select(a => new PeriodicChargeHelper.PeriodicSkipOrderChargeItemOut
                    {
                        Id = a.Id,
                        AccountNo = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.Account.AccountNo : "",
                        TicketNo = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.TicketNo : "",
                        TransItemId = a.TransactionItemId,
                        SkipOrderChargeId = a.SkipOrderChargeId,
                        SkipOrderId = a.SkipOrderCharge.SkipOrder.Id,
                        SkipOrderOutlet = a.SkipOrderCharge.SkipOrder.OutletId,
                        OrderNo = a.SkipOrderCharge.SkipOrder.OrderNo,
                        AccountName = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.AccountName : "",
                        AddressName = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.CollectionAddressName : "",
                        Line1 = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.CollectionAddress1 : "",
                        Product = a.TransactionItem.ProductCode,
                        WasteType = a.TransactionItem.WasteType != null ? a.TransactionItem.WasteType : "",
                        Unit = a.TransactionItem.UnitOfSaleCode,
                        TotalPrice = a.TransactionItem.TotalPrice,
                        TotalPriceString = String.Format("{0:C}", a.TransactionItem.TotalPrice)
                    }).ToList();

            // check for and filter/restrict by userOutlets if necessary
            if (hasUserOutlets && userOutlets != null)
            {
                chargeItems = chargeItems.Where(a => a.SkipOrderOutlet.HasValue ? userOutlets.Contains(a.SkipOrderOutlet.Value) : false).ToList();
            }

            return chargeItems;
        }

        public static CsvBuilder ExportRunItemsToCSV(int? trackerId, int? orderChargeId, string[] headers, bool hasUserOutlets, List<int> userOutlets, ZalroniaDataContext dc)
        {
            CsvBuilder csv = new CsvBuilder();
            List<PeriodicChargeHelper.PeriodicSkipOrderChargeItemOut> chargeItems = null;
            // A tracker id takes precedence; the order charge id is used only when no tracker id
            // is given.
            if (trackerId.HasValue)
            {
                chargeItems = GetRunItemsByTracker(trackerId, hasUserOutlets, userOutlets, dc);
            }
            else if (orderChargeId.HasValue)
            {
                chargeItems = GetRunItemsByOrder(orderChargeId, hasUserOutlets, userOutlets, dc);
            }
            csv.AppendRecord(headers);

            foreach (var item in chargeItems)
            {

                // WasteType and the ids are not exported, and the price is written as the raw
                // decimal rather than the formatted string.
                csv.AppendRecord(new object[] { item.TicketNo, item.OrderNo, item.AccountNo,
                        item.AccountName, item.AddressName, item.Line1, item.Product,
                        item.Unit, item.TotalPrice});
            }

            return csv;
        }

        /// <summary>
        /// Delete a previously run period charge run and related transactions
        /// </summary>
        /// <param name="trackerId"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void DeleteRun(int trackerId, string user, ZalroniaDataContext dc)
        {
            PeriodicChargeRunTracker tracker = dc.PeriodicChargeRunTrackers
                .Where(i => i.Id == trackerId)
                .FirstOrDefault();

            // Invoiced items are left as they are, including their charge's AssociatedDate, so
            // only uninvoiced work is undone.
            foreach (var item in tracker.PeriodicChargeItems)
            {
                if (!item.TransactionItem.InvoiceId.HasValue)
                {
                    // Only the transaction item is flagged as deleted; the PeriodicChargeItem link
                    // row stays.
                    item.TransactionItem.Deleted = true;

                    // need to check for any previous runs for this order charge
                    // but it can't be any previous run that currently has the deleted flag set!!
                    PeriodicChargeItem previousItem = dc.PeriodicChargeItems
                        .Where(i => i.TrackerId < trackerId && i.SkipOrderChargeId == item.SkipOrderChargeId && i.TransactionItem.Deleted == false)
                        .OrderByDescending(i => i.PeriodicChargeRunTracker.Created)
                        .FirstOrDefault();
                    // now, if there was an earlier run, get upToDate etc.
                    if (previousItem != null)
                    {
                        if(previousItem.PeriodicChargeRunTracker.UpToDate.HasValue)
                        {
                            // Rewinds to the day after the earlier run's UpToDate, the same point
                            // GenerateCharge stores in the prorated cases. The string round trip
                            // drops any time of day.
                            string reTicked = previousItem.PeriodicChargeRunTracker.UpToDate.Value.AddDays(1).ToShortDateString();
                            item.SkipOrderCharge.AssociatedDate = Convert.ToDateTime(reTicked);
                        }
                        else
                        {
                            // Clearing the date makes the next run start again from the order
                            // date.
                            item.SkipOrderCharge.AssociatedDate = null;
                        }
                    }
                    else
                    {
                        item.SkipOrderCharge.AssociatedDate = null;
                    }
                }
            }

            // The tracker is flagged as deleted rather than removed. The single SubmitChanges
            // below saves the tracker together with every item and charge change made in the loop.
            tracker.Deleted = true;
            tracker.LastModifiedBy = user;
            tracker.LastModified = DateTime.Now;

            dc.SubmitChanges();
        }

        public class SelfChargeCompleteOut
        {
            public int TrackerId { get; set; }
            public DateTime FinishedDate { get; set; }
            public bool RunStopped { get; set; }
            public int CountGood { get; set; }
        }

        /// <summary>
        /// Works on the self-contained charge run tracker, not the periodic one, and returns null
        /// when the id is unknown.
        /// </summary>
        public static SelfChargeCompleteOut CompleteRun(int trackerId, bool runStopped, int countGood, string user, ZalroniaDataContext dc)
        {
            SelfContainedChargeRunTracker tracker = dc.SelfContainedChargeRunTrackers
                .SingleOrDefault(a => a.Id == trackerId);

            if (tracker != null)
            {
                tracker.Completed = true;
                tracker.LastModifiedBy = user;
                tracker.LastModified = DateTime.Now;

                dc.SubmitChanges();

                // runStopped and countGood are only passed back to the caller, not stored.
                // FinishedDate comes from a second clock read, so it can differ slightly from
                // LastModified.
                return new SelfChargeCompleteOut()
                {
                    TrackerId = trackerId,
                    RunStopped = runStopped,
                    CountGood = countGood,
                    FinishedDate = DateTime.Now
                };
            }

            return null;
        }
    }
}
