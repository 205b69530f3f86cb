/*
 * Generates rental charges for skip orders. It works out each order's chargeable period from its
 * last delivery or exchange, its LastRentalChargeDate, its day allowance and any earlier
 * collection, then prices that period by the order's rental unit of sale. Each charge is raised
 * through TransactionHelper and logged as a SkipRentalChargeItem under a SkipRentalRunTracker;
 * CreateTracker opens the run before charging and CompleteRun closes it afterwards. Charging moves
 * the order's LastRentalChargeDate to the day after the charged-to date. Deleting an uninvoiced
 * item restores the stored OrderUptoDate, and DeleteRun marks a run deleted only when none of its
 * items were blocked.
 */
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using FenbeNia.Transactions;
using ZalroniaStoreDatabase;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace FenbeNia
{
    public class SkipRentalHelper
    {
        /// <summary>
        /// Returns how many orders were charged. A tracker is created only when at least one order
        /// matches, so a run with no matching orders leaves no tracker record.
        /// </summary>
        public static int GenerateRentalCharges(DateTime generateUpToDate, bool UseJobCompletionForRentd, bool includeExcAsStart, long? orderId, bool excludeClosedOrders, string user, int? userCompanyId, bool retrieveCompanyViaOutletForSkip, string accountCode, bool rentalIncludeWandLandServiceAsStart, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            int runCount = 0;
            // An order must be undeleted, have an active account, and have at least one job that
            // is neither deleted nor cancelled. It must also already have a LastRentalChargeDate;
            // orders without one are never charged here. excludeClosedOrders limits the run to
            // Active status, and orderId limits it to one order.
            var orders = dc.SkipOrders.Where(a => a.Deleted == false && a.Account != null && a.Account.Active == true
                && (excludeClosedOrders ? a.Status == (int)OrderStatusType.Active : true)
                && (orderId != null ? (a.Id == orderId) : true)
                && (a.SkipJobs.Any(b => b.Deleted == false && b.Cancelled == false)) && (a.LastRentalChargeDate.HasValue)); //Wait for the user to do the initianl rental calc

            if (userCompanyId.HasValue)
            {
                if (retrieveCompanyViaOutletForSkip)
                {
                    // Outlets with no company pass for every user company, so company filtering
                    // only drops orders whose outlet belongs to a different company.
                    orders = orders.Where(o => o.Outlet.CompanyId == null ? true : (o.Outlet.CompanyId == userCompanyId));
                }
                else {
                    orders = orders.Where(o => o.Account.CompanyId == userCompanyId);
                }
            }
            // An empty account code applies no account filter.
            if (accountCode != "")
            {
                orders = orders.Where(o => o.Account.AccountNo == accountCode);
            }
            if (orders.Any())
            {
               
                // Every charge item created in the loop below is linked to this tracker id, so the
                // whole run can later be removed with DeleteRun.
                int trackerId = CreateTracker(generateUpToDate, excludeClosedOrders,  user , dc);
                foreach (var o in orders)
                    
                {
                    // dt starts at the run date for each order and may be pulled back to a
                    // collection date further down.
                    DateTime dt = generateUpToDate;
                    var lastJob = SkipJobHelper.GetLastColJobForOrder(o.Id, dt, dc);
                    SkipJob lastDelJob = null;
                    
                    // The flags decide whether exchange jobs and wait-and-load services count as
                    // the start of a rental period.
                    lastDelJob = SkipJobHelper.GetLastDelorExcJobForOrder(o.Id, includeExcAsStart, rentalIncludeWandLandServiceAsStart, dt, dc);
                    // When UseJobCompletionForRentd is set, RENTD charges are skipped here, so
                    // only weekly, monthly and yearly rates are charged by this run. Only the
                    // first live rental charge with a positive PPU is used.
                    var rentPpu = o.SkipOrderCharges.FirstOrDefault(c => !c.Deleted && c.UnitOfSale != null
                        && (UseJobCompletionForRentd ? (c.UnitOfSale.Code == "RENTW" || c.UnitOfSale.Code == "RENTM" || c.UnitOfSale.Code == "RENTY") : (c.UnitOfSale.Code == "RENTD" || c.UnitOfSale.Code == "RENTW" || c.UnitOfSale.Code == "RENTM" || c.UnitOfSale.Code == "RENTY")) 
                        && c.PPU != null && c.PPU > 0);
                    if (rentPpu != null && rentPpu.PPU != null )
                    {
                        DateTime? lastDelivery = null;

                        if (lastDelJob != null)
                        {
                            // For a completed job, the start date is the date part of one of its
                            // undeleted XAxisChange transaction timestamps, if any exist.
                            if (lastDelJob.Status == (int)JobStatusType.Complete) //Use transaction timestamp for changes in dates after completion
                            {
                                var ts = dc.Transactions.Where(x => x.SkipTicketId == lastDelJob.Id && x.Deleted == false && x.EventTypeId == (int)EventType.XAxisChange).Select(x => x.EventTimestamp).FirstOrDefault();
                                if (ts.HasValue)
                                {
                                    var tstimestamp = ts.Value;
                                    lastDelivery = tstimestamp.Date;
                                }
                            }
                            // Without a transaction timestamp, or if the job isn't complete, the
                            // vehicle schedule date is used, falling back to the job's own date.
                            if ((!lastDelivery.HasValue) || (lastDelJob.Status != (int)JobStatusType.Complete)) //If we do not have the timestamp use the vehicle schedule
                            {
                                lastDelivery = lastDelJob.VehicleSchedule?.Date ?? lastDelJob.Date;
                            }
                        }

                        //Check if there is an different last order rental days value and if so use that 
                        //if thre is no value then we use the already set rental computation
                        //other wise initialize the last uptoDate instead

                        bool hasSetLastRentalChargeDate = false;
                        // The later of the delivery date and LastRentalChargeDate is used as the
                        // start. For example, delivery 1 March and LastRentalChargeDate 10 March
                        // give a start of 10 March, with the flag set. With no delivery job,
                        // LastRentalChargeDate is used on its own.
                        if (o.LastRentalChargeDate.HasValue && lastDelivery.HasValue && o.LastRentalChargeDate > lastDelivery)
                        {
                            hasSetLastRentalChargeDate = true;
                            lastDelivery = o.LastRentalChargeDate;
                        }
                        else if (o.LastRentalChargeDate != null && lastDelivery == null) //We have a value
                        {
                            hasSetLastRentalChargeDate = true;
                            lastDelivery = o.LastRentalChargeDate;
                        }

                        if (lastDelivery.HasValue && o.RentalDayAllowance.HasValue)
                        {
                            // The allowance pushes the start forward: a start of 10 March with an
                            // allowance of 3 becomes 13 March.
                            lastDelivery = lastDelivery.Value.AddDays((double)o.RentalDayAllowance.Value);
                        }

                        //Set the dt to the collection if there is one pending completion
                        //and rentPpu is more than 0

                        if (lastJob != null && lastJob.Type == (int)JobType.Collection)
                        {
                            DateTime? lastCollection = null;

                            if (lastJob.Status == (int)JobStatusType.Complete) //Use transaction timestamp for changes in dates after completion
                            {
                                var ts = dc.Transactions.Where(x => x.SkipTicketId == lastJob.Id && x.Deleted == false && x.EventTypeId == (int)EventType.XAxisChange).Select(x => x.EventTimestamp).FirstOrDefault();
                                if (ts.HasValue)
                                {

                                    var tstimestamp = ts.Value;
                                    lastCollection = tstimestamp.Date;
                                }
                            }
                            if ((!lastCollection.HasValue) || (lastJob.Status != (int)JobStatusType.Complete)) //If we do not have the timestamp use the vehicle schedule
                            {
                                lastCollection = lastJob.VehicleSchedule?.Date ?? lastJob.Date;
                            }

                            // A collection before the run date may end the period on the
                            // collection date, but only when a start date exists.
                            if ((lastCollection < dt) && lastDelivery != null)
                            {
                                //If the lastDelivery is less than or equal to the yestarday then we use jobdate because otherwise already would have collected the rental qty
                                if (!hasSetLastRentalChargeDate)
                                {
                                    // When the start came from the delivery, a collection one day
                                    // before the adjusted start still sets dt. For example, start
                                    // 13 March with collection 12 March gives dt of 12 March,
                                    // which then fails the dt >= start test, so no charge is
                                    // raised. A collection on 20 March gives dt of 20 March.
                                    if (lastDelivery.Value.AddDays(-1) <= lastCollection)
                                    {
                                        dt = lastCollection.Value;
                                    }
                                }
                                else
                                {
                                    //We use the last order rental day allowance value
                                    //since it is more recent
                                    if (lastDelivery.Value <= lastCollection)
                                    {
                                        // When the start came from LastRentalChargeDate, the
                                        // collection must be on or after the start.
                                        dt = lastCollection.Value;
                                    }
                                }
                            }
                        }

                        if (lastDelivery != null)
                        {
                            // Charging needs an end on or after the start; CalculateRental counts
                            // both ends, so equal dates charge one day.
                            if (dt >= lastDelivery)
                            {
                                // No ticket id is passed, so the transaction is created against
                                // the order charge as a covered rental charge. Qty defaults to 1
                                // when the charge has none.
                                long? transId = CalculateRental(trackerId, o.Id, o.LastRentalChargeDate, lastDelivery.Value, dt, rentPpu.PPU.Value, rentPpu.Qty.HasValue ? rentPpu.Qty.Value : 1, rentPpu.UnitOfSale.Code, null, rentPpu.Id, o.CustOrderNo, user, dc, dcImage);
                                // The next period starts the day after dt, and the time of day is
                                // dropped by round-tripping through a short date string in the
                                // current culture. For example, dt of 20 March 14:00 gives 21
                                // March 00:00.
                                string mydate = dt.AddDays(1).ToShortDateString();
                                o.LastRentalChargeDate = Convert.ToDateTime(mydate);
                                // Changes are submitted per order, so orders already charged stay
                                // charged if a later order fails.
                                dc.SubmitChanges();
                                runCount++;
                            }
                        }
                    }
                }

                // If the loop throws, this call is never reached and the tracker stays not
                // completed.
                CompleteRun(trackerId, user, dc);

            }

            return runCount;
        }


        //NEW  for use when the last skip job is completed and the job item qty is changed
        public static void GenerateRentalCharge(int trackerId, long ticketId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
         
            // Charges one job's order up to that job's date. Unlike GenerateRentalCharges, it
            // leaves LastRentalChargeDate unchanged, so the same period can be charged again after
            // the items change.
            var skipJob = dc.SkipJobs.FirstOrDefault(a => a.Id == ticketId);
            if (skipJob != null)
            {
                // The most recent delivery on or before this job's date gives the start, using the
                // vehicle schedule date before the job date.
                var lastDelJob = SkipJobHelper.GetLastDelJobForOrder(skipJob.OrderId.Value, skipJob.VehicleSchedule != null ? skipJob.VehicleSchedule.Date : skipJob.Date, dc);
                DateTime lastDelivery = lastDelJob.VehicleSchedule != null ? lastDelJob.VehicleSchedule.Date.Value : lastDelJob.Date.Value;
                DateTime dt = skipJob.VehicleSchedule != null ? skipJob.VehicleSchedule.Date.Value : skipJob.Date.Value;

                //Check if there is an different last order rental days value and if so use that 
                //if thre is no value then we use the already set rental computation
                //other wise initialize the last uptoDate instead

                if (skipJob.SkipOrder.LastRentalChargeDate != null && skipJob.SkipOrder.LastRentalChargeDate > lastDelivery)
                {
                    // A later LastRentalChargeDate replaces the delivery date, as in
                    // GenerateRentalCharges, but there is no flag and no collection handling here.
                    lastDelivery = skipJob.SkipOrder.LastRentalChargeDate.Value;
                }

                if (skipJob.SkipOrder.RentalDayAllowance.HasValue)
                {
                    lastDelivery = lastDelivery.AddDays((double)skipJob.SkipOrder.RentalDayAllowance.Value);
                }

                // RENTD is always included here, whatever the job-completion setting used by
                // GenerateRentalCharges.
                var rentPpu = skipJob.SkipOrder.SkipOrderCharges.FirstOrDefault(c => !c.Deleted && c.UnitOfSale != null
                && (c.UnitOfSale.Code == "RENTD" || c.UnitOfSale.Code == "RENTW" || c.UnitOfSale.Code == "RENTM" || c.UnitOfSale.Code == "RENTY") && c.PPU != null && c.PPU > 0);
                if (rentPpu != null)
                {
                    // Passing the ticket id makes the transaction a RentalCharge against this job,
                    // and adds the job's ticket number to the notes.
                    long? transId = CalculateRental(trackerId, skipJob.OrderId.Value, skipJob.SkipOrder.LastRentalChargeDate, lastDelivery, dt, rentPpu.PPU.Value, rentPpu.Qty.HasValue ? rentPpu.Qty.Value : 1, rentPpu.UnitOfSale.Code, ticketId, null, skipJob.SkipOrder.CustOrderNo, user, dc, dcImage);

                    //We dont set the lastrental date to allow you to change the items 
                }

            }
        }


        static long? CalculateRental(int trackerId, long orderId, DateTime? previousOrderUpto, DateTime startRentalFrom, DateTime generateUpToDate, decimal ppu, decimal qty, string unit, long? ticketId, long? extraChargeId, string customerOrderNo, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            TimeSpan timeSpanDiff = generateUpToDate.Subtract(startRentalFrom);
            // Both ends of the range count: 13 March to 20 March is 7 days apart, giving 8 days.
            var days = timeSpanDiff.Days + 1;

            var total = decimal.Zero;
            var unitPrice = decimal.Zero;
            var freq = "";
            var strQty = ", qty " + qty.ToString();
            var strDays = "";
            var startEndDates = startRentalFrom.ToShortDateString() + " - " + generateUpToDate.ToShortDateString();

            // Matching is case-insensitive. A unit outside these four leaves the total and unit
            // price at zero.
            switch (unit.ToLower())
            {
                case "rentd":
                    freq = "daily";
                    strDays = ", days " + days.ToString();
                    // With the skiprentalqtybreakdown setting on, quantity becomes item-days and
                    // the unit price is the daily rate. For qty 2, ppu 10 and 8 days this gives
                    // qty 16, unit price 10 and total 160. With it off, the total is also 160, but
                    // qty stays 2 and the unit price stays 0.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalqtybreakdown", dc) , false))
                    {
                        qty = qty * days;
                        unitPrice =  ppu;
                        total = unitPrice * qty;
                    }
                    else
                    {
                        total = qty * ppu * days;
                    }
                    
                    break;
                case "rentw":
                    freq = "weekly";
                    strDays = ", days " + days.ToString();
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalqtybreakdown", dc), false))
                    {
                        qty = qty * days;
                        // The weekly rate is turned into a daily price rounded to 2 places. For
                        // ppu 50, qty 1 and 8 days this gives a unit price of 7.14, qty 8 and a
                        // total of 57.12. Without the breakdown the total is 50/7*8, about
                        // 57.142857, unrounded.
                        unitPrice = Math.Round(ppu/7,2, MidpointRounding.AwayFromZero);
                        total = unitPrice * qty;
                    }
                    else
                    {
                        total = qty * ppu / 7 * days;
                    }
                    
                    break;
                case "rentm":
                // Monthly and yearly rates are both labelled monthly and charge one PPU per item,
                // whatever the number of days.
                case "renty":
                    freq = "monthly";
                    unitPrice = ppu;
                    total = unitPrice * qty;
                    break;
            }

            var ticketNo = "";
            var assTicketNo = "";

            // When a charge id is given, only the order number is added to the notes; the ticket
            // number is added only on the job path.
            if (extraChargeId.HasValue)
            {
                var skipOrderCharge = dc.SkipOrderCharges.FirstOrDefault(a => a.Id == extraChargeId);
                if (skipOrderCharge != null && skipOrderCharge.SkipOrder != null)
                {
                    ticketNo = skipOrderCharge.SkipOrder.OrderNo;
                }
            }
            else if (ticketId.HasValue)
            {
                var skipJob = dc.SkipJobs.FirstOrDefault(a => a.Id== ticketId);
                if (skipJob != null && skipJob.SkipOrder != null)
                {
                    assTicketNo = ", ass ticket no " + skipJob.TicketNo;
                    ticketNo = skipJob.SkipOrder.OrderNo;
                }
            }

            var notes = $"Rental charge, freq {freq}, date {startEndDates}{strDays}{strQty}, order {ticketNo}{assTicketNo}";

            // The transaction is keyed on the job when a ticket id is given, otherwise on the
            // order charge. The computed total, unit price, quantity, end date and notes override
            // the transaction's own values.
            long? transId = Transactions.TransactionHelper.CreateTransaction(
                 ticketId.HasValue ? ticketId.Value : (long)extraChargeId,
                 EventType.XAxisChange,
                 ticketId.HasValue ? SingleChargeType.RentalCharge : SingleChargeType.CoveredRentalCharge,
                 new TransactionHelper.TransactionParamaters() { OverridePrice = total, OverrideEventTimestamp = generateUpToDate, OverrideNotes = notes, OverrideUnitPrice = unitPrice, OverrideQty = qty, CustomerOrderNo = customerOrderNo },
                 user, dc, dcImage);

            if (transId.HasValue)
            {
                // Only the first item of the new transaction is linked to the tracker.
                var transItem = dc.TransactionItems.FirstOrDefault(a => a.TransactionId == transId);
                if (transItem != null)
                {
                    SaveRentalChargeItem(trackerId, orderId, transItem.Id, previousOrderUpto, startRentalFrom, generateUpToDate, qty, ppu, total, unit, user, dc);
                }

            }

            return transId;
        }


        /// <summary>
        /// Raises a daily (RENTD) rental charge for the period since the previous job of an order,
        /// ending at _generateUpToDate.
        /// </summary>
        public static void GenerateJobCompletionRentalRentD(int trackerId, long skipOrderId, long skipJobId, int? orderRentDAllowance, DateTime _generateUpToDate, string rentdDayAllowance, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var skipOrderCharge = dc.SkipOrderCharges
                .Where(a => a.Deleted == false && a.SkipOrder != null && a.OrderId == skipOrderId && a.UnitOfSale != null && a.UnitOfSale.Code == "RENTD"
                && a.PPU != null && a.PPU > 0
                )
                .FirstOrDefault();

            
            if (skipOrderCharge != null)
            {
                // The order's own allowance takes precedence. Otherwise the string setting is
                // used, with an empty or null value meaning 0; a non-numeric value makes
                // Convert.ToInt32 throw.
                int rentDayAllowance = orderRentDAllowance.HasValue ? orderRentDAllowance.Value : (String.IsNullOrEmpty(rentdDayAllowance) ? 0 : Convert.ToInt32(rentdDayAllowance));
                // The previous job is the one found before skipJobId on the same order; its date
                // is the start of the charged period.
                Zalronia.DataBase.SkipJob lastJob = FenbeNia.SkipJobHelper.GetLastJobForOrderLessThan(skipOrderId, skipJobId,dc);
                if (lastJob != null) {
                    DateTime lastJobDate = lastJob.VehicleSchedule != null ? lastJob.VehicleSchedule.Date.Value : lastJob.Date.Value;
                    // Add days allowance
                    lastJobDate = lastJobDate.AddDays(rentDayAllowance);
                    // The run date must be strictly after the adjusted start, so charging on the
                    // start date itself raises nothing.
                    if (_generateUpToDate > lastJobDate)
                    {
                        // The run date itself is stored as the prior up-to date, so deleting this
                        // item sets LastRentalChargeDate to that date.
                        long? transId = CalculateRental(trackerId, skipOrderId, _generateUpToDate, lastJobDate, _generateUpToDate, skipOrderCharge.PPU.Value, skipOrderCharge.Qty.HasValue ? skipOrderCharge.Qty.Value : 1, skipOrderCharge.UnitOfSale.Code, null, skipOrderCharge.Id, skipOrderCharge.SkipOrder.CustOrderNo, user, dc, dcImage);
                        string mydate = _generateUpToDate.AddDays(1).ToShortDateString();
                        skipOrderCharge.SkipOrder.LastRentalChargeDate = Convert.ToDateTime(mydate);
                        dc.SubmitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Records one charge for its tracker run and submits it at once. The transId argument is
        /// stored as TransactionItemId, and callers pass the transaction item id. OrderUptoDate
        /// holds the order's previous LastRentalChargeDate so DeleteRentalChargeItem can restore
        /// it.
        /// </summary>
        public static void SaveRentalChargeItem(int rentalTrackerId, long orderId, long transId, DateTime? previousUpTo, DateTime fromDate, DateTime toDate, decimal qty, decimal? ppu, decimal? total, string unit, string user, ZalroniaDataContext dc)
        {

            var newRentalUpToDateTrackerItem = new SkipRentalChargeItem();
            newRentalUpToDateTrackerItem.Created = DateTime.Now;
            newRentalUpToDateTrackerItem.CreatedBy = user;
            newRentalUpToDateTrackerItem.TrackerId = rentalTrackerId;
            newRentalUpToDateTrackerItem.OrderId = orderId;
            newRentalUpToDateTrackerItem.TransactionItemId = transId;
            newRentalUpToDateTrackerItem.OrderUptoDate = previousUpTo;
            newRentalUpToDateTrackerItem.FromDate = fromDate;
            newRentalUpToDateTrackerItem.ToDate = toDate;
            newRentalUpToDateTrackerItem.Qty = qty;
            newRentalUpToDateTrackerItem.PPU = ppu;
            newRentalUpToDateTrackerItem.Total = total;
            newRentalUpToDateTrackerItem.Type = unit;
            dc.SkipRentalChargeItems.InsertOnSubmit(newRentalUpToDateTrackerItem);
            dc.SubmitChanges();

        }

        /// <summary>
        /// Returns false without changes when the item is missing, already deleted, has no
        /// transaction item, or its transaction item is already invoiced.
        /// </summary>
        public static bool DeleteRentalChargeItem(long id, string user, ZalroniaDataContext dc)
        {

            var rentalChargesTrackerItem = dc.SkipRentalChargeItems.FirstOrDefault(a => a.Id == id && a.Deleted ==false);

            if (rentalChargesTrackerItem != null && rentalChargesTrackerItem.TransactionItem != null && rentalChargesTrackerItem.TransactionItem.Invoice == null)
            {

                // The transaction item, its transaction and the tracker item are all marked
                // deleted in one submit.
                rentalChargesTrackerItem.TransactionItem.Deleted = true;
                rentalChargesTrackerItem.TransactionItem.LastModified = DateTime.Now;
                rentalChargesTrackerItem.TransactionItem.LastModifiedBy = user;

                rentalChargesTrackerItem.TransactionItem.Transaction.Deleted = true;
                rentalChargesTrackerItem.TransactionItem.Transaction.LastModified = DateTime.Now;
                rentalChargesTrackerItem.TransactionItem.Transaction.LastModifiedBy = user;


                // This rewinds the order to the date saved when the charge was made, which may be
                // null.
                rentalChargesTrackerItem.SkipOrder.LastRentalChargeDate = rentalChargesTrackerItem.OrderUptoDate;

                rentalChargesTrackerItem.Deleted = true;    
                rentalChargesTrackerItem.LastModified = DateTime.Now;
                rentalChargesTrackerItem.LastModifiedBy = user;              

                dc.SubmitChanges();

                return true;

            }

            return false;
        }

        /// <summary>
        /// The tracker's Id is read only after SubmitChanges has inserted the row.
        /// </summary>
        public static int CreateTracker(DateTime uptoDate, bool excludeClosedOrders, string username, ZalroniaDataContext dc)
        {
            var trackerRun = new SkipRentalRunTracker();

            trackerRun.Created = DateTime.Now;
            trackerRun.CreatedBy = username;
            trackerRun.UpToDate = Convert.ToDateTime(uptoDate);
            trackerRun.ExlcudeClosedOrders = excludeClosedOrders;

            dc.SkipRentalRunTrackers.InsertOnSubmit(trackerRun);
            dc.SubmitChanges();

            return trackerRun.Id;
        }

        public static void CompleteRun(int trackerId, string user, ZalroniaDataContext dc)
        {
            // Does nothing when no tracker has this id.
            var tracker = dc.SkipRentalRunTrackers.SingleOrDefault(a => a.Id == trackerId);
            if (tracker != null)
            {
                tracker.Completed = true;
                tracker.LastModifiedBy = user;
                tracker.LastModified = DateTime.Now;
                dc.SubmitChanges();
            }
        }

        public static void DeleteRun(int trackerId, string user, ZalroniaDataContext dc)
        {
            // Each item delete submits on its own, so items that can be deleted are removed even
            // when others are invoiced.
            var tracker = dc.SkipRentalRunTrackers.SingleOrDefault(a => a.Id == trackerId);
            if (tracker != null)
            {
                bool hasInvoiceBlock = false;
                foreach (var item in tracker.SkipRentalChargeItems.Where(a => a.Deleted == false))
                {
                    if (!DeleteRentalChargeItem(item.Id, user, dc))
                    {
                        hasInvoiceBlock = true;
                    }
                }
                // The tracker is marked deleted only when every live item was removed; its
                // modified fields are updated either way.
                if (!hasInvoiceBlock)
                {
                    tracker.Deleted = true; //We delete only if we can delete all
                }
                tracker.LastModifiedBy = user;
                tracker.LastModified = DateTime.Now;
                dc.SubmitChanges();
            }
        }


        /// <summary>
        /// Only delivery and collection jobs raise a charge, for the period from the previous job's
        /// date to this job's date, in a run of its own.
        /// </summary>
        public static void GenerateRentalChargeForTrackOrderQty(SkipJob skipJob, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (skipJob.Type == (int)JobType.Delivery || skipJob.Type == (int)JobType.Collection) // Del and Col
            {
                var skipOrderCharge = skipJob.SkipOrder.SkipOrderCharges
                    .FirstOrDefault(c => !c.Deleted && c.UnitOfSale != null
                    && (c.UnitOfSale.Code == "RENTD" || c.UnitOfSale.Code == "RENTW" || c.UnitOfSale.Code == "RENTM" || c.UnitOfSale.Code == "RENTY")
                    && c.PPU != null && c.PPU > 0);
                if (skipOrderCharge != null && skipOrderCharge.PPU.HasValue)
                {
                    // This job's date, from its vehicle schedule or its own date, is the end of
                    // the charged period.
                    DateTime dt = skipJob.VehicleSchedule != null ? skipJob.VehicleSchedule.Date.Value : skipJob.Date.Value;
                    var lastJob = SkipJobHelper.GetLastJobForOrderLessThan((long)skipJob.OrderId, skipJob.Id, dc);
                    var rentPpu = skipOrderCharge.PPU;
                    // The quantity charged is the order's active quantity rather than the charge's
                    // Qty, and a zero or missing quantity raises nothing.
                    var numItems = skipJob.SkipOrder.ActiveQty != null ? (decimal?)((int)skipJob.SkipOrder.ActiveQty) : null;
                    if (lastJob != null && rentPpu != null && numItems.HasValue && numItems > 0)
                    {
                        DateTime lastDelivery = lastJob.VehicleSchedule != null ? lastJob.VehicleSchedule.Date.Value : lastJob.Date.Value;
                        // The job must fall strictly after the previous job's date.
                        if (dt > lastDelivery)
                        {
                            int newTrackerId = CreateTracker(dt, false, user, dc);
                            // The job date is stored as the prior up-to date, so deleting this
                            // item sets LastRentalChargeDate to the job date.
                            long? transId = CalculateRental(newTrackerId, (long)skipJob.OrderId, dt, lastDelivery, dt, rentPpu.Value, numItems.Value, skipOrderCharge.UnitOfSale.Code, null, skipOrderCharge.Id, skipJob.SkipOrder.CustOrderNo, user, dc, dcImage);
                            string mydate = dt.AddDays(1).ToShortDateString();
                            skipJob.SkipOrder.LastRentalChargeDate = Convert.ToDateTime(mydate);
                            dc.SubmitChanges();
                            // The run is completed only after the order's new LastRentalChargeDate
                            // has been submitted.
                            CompleteRun(newTrackerId, user, dc);
                        }
                    }
                }
            }
        }


    }




}
