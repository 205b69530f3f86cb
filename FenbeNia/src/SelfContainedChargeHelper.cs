/*
 * Runs self-contained charging for trade contract items in batches, each batch recorded by a run
 * tracker row. A caller creates a tracker with CreateTracker and fetches candidate item ids with
 * GetContractItems. It then calls GenerateCharge for each id with the tracker's Id, and finishes
 * with CompleteRun. GenerateCharge prices the period from an item's last charged day to the run
 * date, creates a transaction, links it to the tracker through a SelfContainedChargeItem, and
 * moves the item's SelfChargeUptoDate forward. GetRunItems and ExportRunItemsToCSV read those
 * links back, and DeleteRun removes a run's uninvoiced charges and rewinds each item's
 * SelfChargeUptoDate.
 */
namespace FenbeNia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FenbeNia.Transactions;
    using Zalronia.Core;
    using Zalronia.DataBase;
    using ZalroniaStoreDatabase;
    using Core = Zalronia.Core;

    public class SelfContainedChargeHelper
    {
        /// <summary>
        /// Records a new charge run. SubmitChanges runs at once so the row is stored before later
        /// charge links refer to its Id. uptoDate must parse with Convert.ToDateTime under the
        /// current culture, or the call throws before anything is inserted.
        /// </summary>
        public static SelfContainedChargeRunTracker CreateTracker(string username, string uptoDate, string frequencyType, ZalroniaDataContext dc)
        {
            SelfContainedChargeRunTracker rtn = new SelfContainedChargeRunTracker();
            rtn.Created = DateTime.Now;
            rtn.CreatedBy = username;
            rtn.UpToDate = Convert.ToDateTime(uptoDate);
            rtn.FrequencyType = frequencyType;
            dc.SelfContainedChargeRunTrackers.InsertOnSubmit(rtn);
            dc.SubmitChanges();

            return rtn;
        }

        /// <summary>
        /// Returns the ids of contract items due for a self-contained charge on uptoDate; an empty
        /// or null uptoDate gives an empty array. An item qualifies when it and its contract are
        /// not deleted, the contract is live, and the contract's start and end dates enclose
        /// uptoDate. It must also never have been charged, or have been charged only up to a day
        /// before uptoDate. Frequency, invoice type and account number filter only when supplied.
        /// </summary>
        public static int[] GetContractItems(string uptoDate, string frequencyType, int? invFreqType, string accountNo, int? userCompanyId, bool retrieveCompanyViaOutletForTrade, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(uptoDate))
            {
                DateTime upto = Convert.ToDateTime(uptoDate);
                bool searchFrequency = !string.IsNullOrEmpty(frequencyType);
                bool searchInvFrequency = invFreqType.HasValue;
                bool searchAccountNo = !string.IsNullOrEmpty(accountNo);

                // Each optional filter folds to true when its value is absent, so the query shape
                // stays fixed. GenerateCharge stores the day after the last charged day, so an
                // item charged through day 10 holds day 11: it is skipped by runs up to day 11 and
                // picked up from day 12.
                var dq = dc.TradeContractItems.Where(
                    i =>
                        i.Deleted == false &&
                        i.TradeContract.Deleted == false &&
                        i.SelfContainedCharge == true &&
                        (i.SelfChargeUptoDate.HasValue == false || i.SelfChargeUptoDate.Value < upto) &&
                        i.TradeContract.Live == true &&
                        (i.TradeContract.StartDate <= upto && i.TradeContract.EndDate >= upto) &&
                        (searchFrequency ? i.Frequency == frequencyType : true) &&
                        (searchInvFrequency ? i.TradeContract.InvoiceTypeId == invFreqType : true) &&
                        (searchAccountNo ? i.TradeContract.Account.AccountNo == accountNo : true)
                    );

                // Company scoping keeps rows that lack the linked company instead of excluding
                // them. Via outlet, items with no outlet or with an outlet that has no company
                // pass. Otherwise, items whose contract has no account pass.
                if (userCompanyId != null)
                {
                    if (retrieveCompanyViaOutletForTrade)
                    {
                        dq = dq.Where(i => i.Outlet != null && i.Outlet.CompanyId != null ? i.Outlet.CompanyId == userCompanyId : true);
                    }
                    else
                    {
                        dq = dq.Where(i => i.TradeContract.Account != null ? i.TradeContract.Account.CompanyId == userCompanyId : true);
                    }
                }

                return dq.Select(i => i.Id).ToArray();
            }

            return new int[0];
        }

        /// <summary>
        /// Charges one contract item up to uptoDate. It returns 1 when a transaction id came back
        /// and 0 in every other case, including every skipped case. trackerId ties the created
        /// charge to the run so GetRunItems and DeleteRun can find it.
        /// </summary>
        public static long GenerateCharge(int contractItemId, string uptoDate, int trackerId, bool createFullYear, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            if (!string.IsNullOrEmpty(uptoDate))
            {
                // Appending 23:59:59 makes the run date inclusive. With the +1 below, a start of
                // day 1 at midnight and an end of day 10 span 9 days 23:59:59, so ts.Days is 9 and
                // days is 10.
                DateTime uptoDateTime = Convert.ToDateTime(uptoDate + " 23:59:59");

                // An unknown id falls through to the final return 0.
                var dq = dc.TradeContractItems.SingleOrDefault(a => a.Id == contractItemId);

                if (dq != null)
                {
                    // The effective frequency is the override price frequency when an override
                    // price is set, otherwise the item's own frequency. Only the daily, weekly,
                    // monthly and yearly codes (0, 1, 5, 7) are charged; any other code returns 0
                    // without a log entry.
                    if (TradeContractHelper.WorkOutFreqInt(dq.OverridePricePerUnit == null ? dq.Frequency : dq.OverridePricePerUnitFrequency.ToString()) == 0 ||
                        TradeContractHelper.WorkOutFreqInt(dq.OverridePricePerUnit == null ? dq.Frequency : dq.OverridePricePerUnitFrequency.ToString()) == 1 ||
                        TradeContractHelper.WorkOutFreqInt(dq.OverridePricePerUnit == null ? dq.Frequency : dq.OverridePricePerUnitFrequency.ToString()) == 5 ||
                        TradeContractHelper.WorkOutFreqInt(dq.OverridePricePerUnit == null ? dq.Frequency : dq.OverridePricePerUnitFrequency.ToString()) == 7)
                    {
                        // The period starts at ScheduledFor, otherwise at the contract start. It
                        // moves to SelfChargeUptoDate when that is later, so each run begins on
                        // the day after the last charged day.
                        DateTime startDate = dq.ScheduledFor ?? dq.TradeContract.StartDate.Value;

                        if (dq.SelfChargeUptoDate != null
                            && dq.SelfChargeUptoDate != null && dq.SelfChargeUptoDate > startDate)
                        {
                            startDate = dq.SelfChargeUptoDate.Value;
                        }

                        // At least one end bound is required; without InvoiceTo, LastRentalDate or
                        // the contract EndDate the item is logged and skipped.
                        if (dq.TradeContract.InvoiceTo != null || dq.TradeContract.EndDate != null || dq.LastRentalDate != null)
                        {
                            // nextDate is the earliest of the bounds that are set. When it falls
                            // before the run date, the period is cut short there and
                            // endDateSupercedes is set. That flag stops the yearly branch from
                            // extending to a full year, and it lets a short final year pass the
                            // full-year-only check.
                            DateTime nextDate = new[] { dq.TradeContract.InvoiceTo, dq.LastRentalDate, dq.TradeContract.EndDate }.Where(a => a.HasValue).OrderBy(a => a).First().Value;
                            bool goAhead = true;

                            List<string> noChargeChecks = new List<string>();

                            bool endDateSupercedes = false;

                            if(nextDate < uptoDateTime)
                            {
                                uptoDateTime = nextDate;
                                endDateSupercedes = true;
                            }

                            // A period whose start is on or after its end charges nothing and
                            // returns 0 without logging.
                            if (startDate < uptoDateTime)
                            {
                                // The override price wins over PricePerUnit; a missing price is
                                // charged as 0 rather than skipped.
                                decimal pricePerUnit = dq.OverridePricePerUnit.HasValue ? dq.OverridePricePerUnit.Value : (dq.PricePerUnit.HasValue ? dq.PricePerUnit.Value : 0);

                                TimeSpan ts = uptoDateTime.Subtract(startDate);
                                int days = ts.Days + 1;

                                decimal totalCost = 0;
                                decimal unitPrice = 0;
                                decimal qty = 0;

                                string rngText = "";
                                string remrkNote = "";
                                // rngText, dateRange and remrkNote build the transaction notes;
                                // the yearly branch may rewrite dateRange after moving the end
                                // date.
                                string dateRange = ", " + startDate.ToShortDateString() + " - " + uptoDateTime.ToShortDateString();

                                switch(TradeContractHelper.WorkOutFreqInt(dq.OverridePricePerUnit == null ? dq.Frequency : dq.OverridePricePerUnitFrequency.ToString()))
                                {
                                    case 0://Day, Days, Daily
                                        #region daily freq.
                                        rngText = "daily";
                                        remrkNote = ", days: " + days;

                                        // With tradeselfcontainedchargesqtybreakdown on, unit
                                        // price and quantity are passed separately. With it off,
                                        // only the total is set and unitPrice and qty stay 0.
                                        // Example: 2 bins at 1.50 over 10 days gives qty 20 and a
                                        // total of 30 either way.
                                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesqtybreakdown", dc), false))
                                        {
                                            unitPrice = pricePerUnit;
                                            qty = (dq.QtyOfBins ?? 0) * days;
                                            totalCost = unitPrice * qty;
                                        }
                                        else
                                        {
                                            totalCost = (dq.QtyOfBins ?? 0) * (pricePerUnit) * days;
                                        }
                                        #endregion
                                        break;
                                    case 1://Week, Week, Weekly
                                        #region Weekly
                                        rngText = "weekly";
                                        remrkNote = ", days: " + days;

                                        // With tradeselfcontainedchargesweekly on, each run
                                        // charges one whole week's price per bin whatever the day
                                        // count; otherwise the weekly price is spread per day.
                                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesweekly", dc), false))
                                        {
                                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesqtybreakdown", dc), false))
                                            {
                                                unitPrice = pricePerUnit;
                                                qty = dq.QtyOfBins ?? 0;
                                                totalCost = unitPrice * qty;
                                            }
                                            else
                                            {
                                                totalCost = (dq.QtyOfBins ?? 0) * (pricePerUnit);
                                            }
                                        }
                                        else
                                        {
                                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesqtybreakdown", dc), false))
                                            {
                                                // The per-day price is rounded to 2 places before
                                                // multiplying, so results differ from the unrounded
                                                // path. Price 10, 1 bin and 10 days give 1.43 × 10 =
                                                // 14.30 here, against 10 / 7 × 10 ≈ 14.29 below.
                                                unitPrice = Math.Round(pricePerUnit / 7, 2, MidpointRounding.AwayFromZero);
                                                qty = (dq.QtyOfBins ?? 0) * days;
                                                totalCost = unitPrice * qty;
                                            }
                                            else
                                            {
                                                totalCost = ((dq.QtyOfBins ?? 0) * (pricePerUnit)) / 7 * days;
                                            }
                                        }
                                        #endregion
                                        break;
                                    case 5://Month, Months, Monthly
                                        #region monthly

                                        rngText =
                                            (
                                                TradeContractHelper.WorkOutFreqInt(dq.OverridePricePerUnit == null ? dq.Frequency : dq.OverridePricePerUnitFrequency.ToString()) == 7 ?
                                                "yearly" :
                                                "monthly"
                                            );

                                        // The monthly charge is one month's price per bin per run,
                                        // whatever the day count.
                                        unitPrice = pricePerUnit;
                                        qty = dq.QtyOfBins ?? 0;
                                        totalCost = unitPrice * qty;
                                        #endregion
                                        break;
                                    case 7://Year, Years, Yearly
                                        #region yearly
                                        rngText = "yearly";

                                        // With createFullYear and no earlier end bound, the end
                                        // moves to the day before the anniversary of startDate.
                                        // That day can lie past the run date, so a whole year is
                                        // billed at once.
                                        if (createFullYear)
                                        {
                                            if (!endDateSupercedes)
                                            {
                                                uptoDateTime = startDate.AddYears(1).AddDays(-1);//end of contract anni.
                                                dateRange = ", " + startDate.ToShortDateString() + " - " + uptoDateTime.ToShortDateString();
                                            }
                                        }

                                        // tradeselfcontainedchargesfullyearonly blocks a partial
                                        // year unless an end bound cut the period short.
                                        bool fullYearOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesfullyearonly", dc), false);

                                        if (!fullYearOnly || endDateSupercedes || uptoDateTime >= startDate.AddYears(1).AddDays(-1))
                                        {
                                            // Beyond one year, the charge is prorated by day over
                                            // an average year of 365.2425 days; up to one year,
                                            // the full annual price applies. Example: price 1000,
                                            // 1 bin and 400 days give 1095.16 unrounded, or 2.74 ×
                                            // 400 = 1096 with the rounded unit price.
                                            if (startDate.AddYears(1) < uptoDateTime)
                                            {
                                                ts = uptoDateTime - startDate;
                                                days = ts.Days + 1;

                                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesqtybreakdown", dc), false))
                                                {
                                                    unitPrice = Math.Round(pricePerUnit / 365.2425M, 2, MidpointRounding.AwayFromZero);
                                                    qty = dq.QtyOfBins ?? 0;
                                                    totalCost = unitPrice * qty * days;
                                                }
                                                else
                                                {
                                                    totalCost = (dq.QtyOfBins ?? 0) * (pricePerUnit) / 365.2425M * days;
                                                }
                                            }
                                            else
                                            {
                                                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("tradeselfcontainedchargesqtybreakdown", dc), false))
                                                {
                                                    unitPrice = pricePerUnit;
                                                    qty = dq.QtyOfBins ?? 0;
                                                    totalCost = unitPrice * qty;
                                                }
                                                else
                                                {
                                                    totalCost = (dq.QtyOfBins ?? 0) * (pricePerUnit);
                                                }
                                            }
                                        }
                                        else if (fullYearOnly && uptoDateTime < startDate.AddYears(1).AddDays(-1))
                                        {
                                            // The reason is logged below and SelfChargeUptoDate is
                                            // left unchanged, so a later run retries the same
                                            // period.
                                            goAhead = false;
                                            noChargeChecks.Add("no full year was found within the range");
                                        }
                                        #endregion
                                        break;
                                }

                                // The transaction is timestamped at the period end unless the
                                // advance-charge setting below moves it to the start.
                                DateTime useDateTime = uptoDateTime;

                                // With sccusestartdateforadvancecharges on, contracts whose
                                // invoice frequency name contains "advance" are timestamped at the
                                // period start. A contract with no invoice frequency is not
                                // charged at all.
                                if(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("sccusestartdateforadvancecharges", dc), false) && dq.ContractId != null)
                                {
                                    if(dq.TradeContract.InvoiceTypeId != null)
                                    {
                                        // Enum.GetName returns null for an InvoiceTypeId that is
                                        // not a defined FrequencyType value, which keeps the
                                        // end-date timestamp.
                                        string val = Enum.GetName(typeof(Zalronia.Core.Invoice.FrequencyType), dq.TradeContract.InvoiceTypeId);
                                        if (val != null && val.ToLower().Contains("advance"))
                                            useDateTime = startDate;
                                    }
                                    else
                                    {
                                        goAhead = false;
                                        noChargeChecks.Add("the Contract does not have an Invoice Frequency selected");
                                    }
                                }

                                if(goAhead)
                                {
                                    // The computed values are passed as overrides in the
                                    // transaction parameters; the notes read, for example, "Self
                                    // contained charge, frequency: daily, <start> - <end>, days:
                                    // 10".
                                    long? transactionId = TransactionHelper.CreateTransaction(
                                        dq.Id,
                                        Core.Transaction.EventType.TradeCollection,
                                        Core.SingleChargeType.SelfContainedCharge,
                                        new TransactionHelper.TransactionParamaters()
                                        {
                                            OverridePrice = totalCost,
                                            OverrideNotes = "Self contained charge, frequency: " + rngText + dateRange + remrkNote,
                                            OverrideEventTimestamp = useDateTime,
                                            OverrideUnitPrice = unitPrice,
                                            OverrideQty = qty
                                        },
                                        user,
                                        dc,
                                        dcStore
                                    );

                                    if(transactionId.HasValue)
                                    {
                                        // Links the first non-deleted item of the new transaction
                                        // to this run and contract item. GetRunItems reads these
                                        // links, and DeleteRun follows them to undo the charge.
                                        long? transItemId = dc.TransactionItems.Where(a => a.TransactionId == transactionId && a.Deleted == false).Select(a => a.Id).FirstOrDefault();

                                        if(transItemId.HasValue)
                                        {
                                            dc.SelfContainedChargeItems.InsertOnSubmit(new SelfContainedChargeItem()
                                            {
                                                Created = DateTime.Now,
                                                CreatedBy = user,
                                                TransactionItemId = transItemId.Value,
                                                TrackerId = trackerId,
                                                ContractItemId = contractItemId
                                            });
                                        }
                                    }

                                    // Advances SelfChargeUptoDate to the day after the charged
                                    // period's end, with the time dropped by the short-date round
                                    // trip, so the next run starts there. This runs whether or not
                                    // a transaction id was returned, and this SubmitChanges also
                                    // saves the link inserted above.
                                    string nextUptoDate = uptoDateTime.AddDays(1).ToShortDateString();
                                    dq.SelfChargeUptoDate = Convert.ToDateTime(nextUptoDate);
                                    dc.SubmitChanges();

                                    return transactionId != null ? 1 : 0;
                                }
                                else
                                {
                                    // Logs why the item was skipped, joining every reason
                                    // collected in noChargeChecks; missing products appear as
                                    // empty codes.
                                    string log = "Self Contained Charge for {0}, {1} on Contract {2} didn't run because {3}";

                                    LoggedDataHelper.Log(
                                        Core.LogAction.ChangedTransaction, 
                                        string.Format(
                                            log,
                                            dq.Product != null ? dq.Product.Code : "",
                                            dq.Product1 != null ? dq.Product1.Code : "",
                                            dq.TradeContract.ContractNo,
                                            string.Join(", ", noChargeChecks)
                                        ), 
                                        null,
                                        null,
                                        dq.ContractId.ToString(), 
                                        Core.LogType.Error, 
                                        dc, 
                                        true
                                    );
                                }
                            }
                        }
                        else
                        {
                            string log = "Self Contained Charge for {0}, {1} didn't run because there was no Item 'End Date' or Contract 'End Date' or 'Invoice To' set against the contract";
                            
                            LoggedDataHelper.Log(
                                Core.LogAction.ChangedTransaction,
                                string.Format(
                                    log,
                                    dq.Product?.Code,
                                    dq.Product1?.Code
                                ),
                                null,
                                null,
                                dq.ContractId.ToString(),
                                Core.LogType.Error,
                                dc,
                                true
                            );
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds a deferred query of the run's charge links in creation order, flattened with
        /// transaction details for display. When a linked item has no transaction, the header
        /// fields come back empty or null. Nothing runs until the caller enumerates the query.
        /// </summary>
        public static IQueryable<SelfContainedChargeItemOut> GetRunItems(int trackerId, ZalroniaDataContext dc)
        {
            return dc.SelfContainedChargeItems
                .Where(a => a.Deleted == false && a.TrackerId == trackerId)
                .OrderBy(a => a.Id)
                .Select(a => new SelfContainedChargeItemOut()
                {
                    Id = a.Id,
                    Date = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.EventTimestamp : null,
                    Company = a.TransactionItem.CompanyCode,
                    AccountNo = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.Account.AccountNo : "",
                    TicketNo = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.TicketNo : "",
                    TransItemId = a.TransactionItemId,
                    ContractItemId = a.ContractItemId,
                    AccountName = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.AccountName : "",
                    AddressName = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.CollectionAddressName : "",
                    Line1 = a.TransactionItem.Transaction != null ? a.TransactionItem.Transaction.CollectionAddress1 : "",
                    Product = a.TransactionItem.ProductCode,
                    WasteType = a.TransactionItem.WasteType != null ? a.TransactionItem.WasteType : "",
                    Unit = a.TransactionItem.UnitOfSaleCode,
                    TotalPrice = a.TransactionItem.TotalPrice,
                    TotalPriceString = String.Format("{0:C}", a.TransactionItem.TotalPrice),
                    Qty = a.TransactionItem.Quantity,
                    UnitPrice = a.TransactionItem.UnitPrice,
                    UnitPriceString = String.Format("{0:C}", a.TransactionItem.UnitPrice)
                });
        }

        /// <summary>
        /// A flat row for one charged item; the two String price fields hold the same amounts
        /// formatted with the "C" currency format.
        /// </summary>
        public class SelfContainedChargeItemOut {
          public long Id { get; set; }
          public DateTime? Date { get; set; }
          public string Company { get; set; }
          public string AccountNo { get; set; }
          public string TicketNo { get; set; }
          public long TransItemId { get; set; }
          public int? ContractItemId { get; set; }
          public string AccountName { get; set; }
          public string AddressName { get; set; }
          public string Line1 { get; set; }
          public string Product { get; set; }
          public string WasteType { get; set; }
          public string Unit { get; set; }
          public decimal? TotalPrice { get; set; }
          public string TotalPriceString { get; set; }
          public decimal? UnitPrice { get; set; }
          public string UnitPriceString { get; set; }
          public decimal? Qty { get; set; }
        }

        /// <summary>
        /// Writes the caller's header row, then one record per run item in GetRunItems order. The
        /// Company column is written only when multi-company finance is enabled, so headers must
        /// include or omit it to match. Qty, UnitPrice and TotalPrice are written as raw values,
        /// not the formatted strings.
        /// </summary>
        public static CsvBuilder ExportRunItemsToCSV(int trackerId, string[] headers, ZalroniaDataContext dc)
        {
            var csv = new CsvBuilder();

            var runItems = GetRunItems(trackerId, dc);

            csv.AppendRecord(headers);

            foreach(var item in runItems)
            {
                List<object> fields = new List<object>();

                if (AppConfig.Value.Finance.MultiCompany.Enabled)
                {
                    fields.Add(item.Company);
                }

                fields.Add(item.TicketNo);
                fields.Add(item.Date);
                fields.Add(item.AccountNo);
                fields.Add(item.AccountName);
                fields.Add(item.AddressName);
                fields.Add(item.Line1);
                fields.Add(item.Product);
                fields.Add(item.WasteType);
                fields.Add(item.Unit);
                fields.Add(item.Qty);
                fields.Add(item.UnitPrice);
                fields.Add(item.TotalPrice);

                csv.AppendRecord(fields.ToArray());
            }

            return csv;
        }

        /// <summary>
        /// Undoes a run. Each charge not yet invoiced has its transaction item flagged deleted and
        /// its contract item's SelfChargeUptoDate rewound; invoiced charges stay in place. The
        /// tracker is then flagged deleted. Expects trackerId to name an existing tracker.
        /// </summary>
        public static void DeleteRun(int trackerId, string user, ZalroniaDataContext dc)
        {
            var run = dc.SelfContainedChargeRunTrackers.Where(i => i.Id == trackerId).FirstOrDefault();

            foreach(var item in run.SelfContainedChargeItems)
            {
                if(item.TransactionItem.InvoiceId == null)
                {
                    item.TransactionItem.Deleted = true;

                    // Finds the most recently created earlier run, among lower tracker ids, that
                    // still holds a live charge for the same contract item.
                    var prevRun = dc.SelfContainedChargeItems
                        .Where(i => i.TrackerId < trackerId && i.ContractItemId == item.ContractItemId && i.TransactionItem.Deleted == false)
                        .OrderByDescending(i => i.SelfContainedChargeRunTracker.Created)
                        .FirstOrDefault();

                    if (prevRun != null)
                    {
                        if (prevRun.SelfContainedChargeRunTracker.UpToDate != null)
                        {
                            // Rewinds to the day after that run's requested date: a previous run
                            // up to day 10 sets day 11. This uses the tracker's UpToDate, not any
                            // end bound the charge was clamped to.
                            string nextDate = prevRun.SelfContainedChargeRunTracker.UpToDate.Value.AddDays(1).ToShortDateString();
                            item.TradeContractItem.SelfChargeUptoDate = Convert.ToDateTime(nextDate);
                        }
                        else
                        {
                            item.TradeContractItem.SelfChargeUptoDate = null;
                        }
                    }
                    else
                    {
                        // With no earlier live charge, the item is reset, so its next charge
                        // starts again from ScheduledFor or the contract start.
                        item.TradeContractItem.SelfChargeUptoDate = null;
                    }
                }
            }

            run.Deleted = true;
            run.LastModifiedBy = user;
            run.LastModified = DateTime.Now;
            // One SubmitChanges saves the deletions, the rewinds and the tracker flags together.
            dc.SubmitChanges();
        }

        /// <summary>
        /// Marks the tracker completed and returns a summary that echoes runStopped and countGood
        /// as given. Returns null when no tracker has that id.
        /// </summary>
        public static SelfChargeCompleteOut CompleteRun(int trackerId, bool runStopped, int countGood, string user, ZalroniaDataContext dc)
        {
            var run = dc.SelfContainedChargeRunTrackers.SingleOrDefault(a => a.Id == trackerId);

            if(run != null)
            {
                run.Completed = true;
                run.LastModifiedBy = user;
                run.LastModified = DateTime.Now;
                dc.SubmitChanges();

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

        public class SelfChargeCompleteOut
        {
            public int TrackerId { get; set; }
            public DateTime FinishedDate { get; set; }
            public bool RunStopped { get; set; }
            public int CountGood { get; set; }
        }
    }
}
