/*
 * Prepares, records and closes invoice runs. GetArrearsPreRunInfo and GetArrearsPreRunCSV turn the
 * filter values of a run into arguments for InvoiceHelper.FilterPreInvoiceData. The first reduces
 * the matching transaction items to an ordered account list and a count, and the second projects
 * every item into a report row. A run starts with CreateNewInvoiceTracker, which saves a tracker;
 * SaveInvoiceRunParamaters then stores the run's filters against that tracker id. CompleteRun
 * marks the tracker finished, may build the mail entries first, and clears the
 * "invoiceruninprogress" setting. GetNewDate works out the end date of a billing period from a
 * start date, and GetLookups supplies outlet and category choices.
 */
namespace FenbeNia.Finance.Invoice
{
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Web.Configuration;
    using System.Web.Hosting;
    using FenbeNia.Finance.Invoice;
    using FenbeNia.Finance.Payment;
    using FenbeNia.Invoice;
    using FenbeNia.Lookups;
    using FenbeNia.Lookups.Customers.Account;
    using FenbeNia.Lookups.Customers.Address;
    using FenbeNia.Transactions;
    using Zalronia.DataBase;
    using Core = Zalronia.Core;

    /// <summary>
    /// Invoice helper.
    /// </summary>
    public class InvoiceRunHelper
    {
        #region Arrears

        /// <summary>
        /// Gets the arrears pre run info.
        /// </summary>
        /// <param name="reportTitle">Report title.</param>
        /// <param name="categoryId">Category identifier.</param>
        /// <param name="_startdate">Startdate.</param>
        /// <param name="_enddate">Enddate.</param>
        /// <param name="creditcontrollers">Creditcontrollers.</param>
        /// <param name="_outletIds">Outlet identifiers.</param>
        /// <param name="_addressTypeIds">Address type identifiers.</param>
        /// <param name="eventTypeId">Event type identifier.</param>
        /// <param name="locationId">Location identifier.</param>
        /// <param name="activityId">Activity identifier.</param>
        /// <param name="accountType">Account type.</param>
        /// <param name="limitItems">Limit items.</param>
        /// <param name="type">Type.</param>
        /// <param name="accNo">Acc no.</param>
        /// <param name="addNo">Add no.</param>
        /// <param name="companyCode">Company code.</param>
        /// <param name="letterRanges">Letter ranges.</param>
        /// <param name="dc">Dc.</param>
        public static ArrearsPreInfo GetArrearsPreRunInfo(
               string reportTitle,
               int? categoryId,
               string _startdate,
               string _enddate,
               string creditcontrollers,
               string _outletIds,
               string _addressTypeIds,
               string eventTypeId,
               int? locationId,
               int? activityId,
               string accountType,
               int limitItems,
               int type,
               string accNo,
               string addNo,
               string companyCode,
               string letterRanges, ZalroniaDataContext dc)
        {
            // Event type ids arrive as comma text such as "3,7". Null or empty text leaves the
            // list empty. An empty or non-numeric part, such as the one after a trailing comma,
            // makes Convert.ToInt32 throw and fails the whole call.
            var eventTypeIds = new List<int>();

            if (!string.IsNullOrEmpty(eventTypeId))
            {
                string[] split = eventTypeId.Split(',');

                foreach (var split1 in split)
                {
                    eventTypeIds.Add(Convert.ToInt32(split1));
                }
            }

            // Outlet and address type text is resolved by helpers here, so the filter receives
            // looked-up values rather than the raw text.
            var outlets = OutletHelper.GetOutletListFromStringList(_outletIds, dc);
            var addressTypeIds = FenbeNia.Lookups.Customers.Address.AddressTypeHelper.GetAddressTypeIdsFromCodeCommaString(_addressTypeIds, dc);

            var creditControllers = "";
            var excludeTeams = "";

            var excludeAccountManager = "";
            var creditControllerIds = "";

            // Each credit controller name is looked up to its account manager id and appended with
            // a comma. Names "A,B" whose ids are 5 and 9 give "5,9,". The trailing comma stays,
            // because the later Trim strips only white space. This string goes to the filter and
            // is returned in CreditControllers.
            if (!string.IsNullOrEmpty(creditcontrollers))
            {
                string[] splitcreditcontrollers = creditcontrollers.Split(',');

                foreach (var s in splitcreditcontrollers)
                {
                    creditControllerIds += AccountManagerHelper.GetAccountManagerIdFromName(s, dc) + ",";

                    // The id is looked up again from the name so the manager's code can be
                    // fetched; the codes are collected in excludeTeams.
                    excludeTeams += AccountManagerHelper.GetAccountManagerCodeFromId(Convert.ToInt32(AccountManagerHelper.GetAccountManagerIdFromName(s, dc)), dc) + ",";

                    if(s != splitcreditcontrollers[splitcreditcontrollers.Length-1]) excludeAccountManager += ",";
                }
            }

            // The account, address and company numbers are resolved to ids here.
            // GetArrearsPreRunCSV takes these ids directly instead.
            int? accountId = AccountHelper.GetAccountIdFromAccountNo(accNo, dc);

            int? addressId = AddressHelper.GetAddressIdFromAddressNo(addNo, dc);

            int? companyId = CompanyHelper.GetCompanyIdFromCode(companyCode, dc);


            // The numeric type becomes the frequency type value the filter uses.
            // SaveInvoiceRunParamaters stores the same value under "Type".
            var invoiceFrequency = InvoiceBase.GetInvoiceFrequencyType(type);

            // The arguments are positional, so their order must match FilterPreInvoiceData. The
            // fixed false, empty strings and nulls fill parameters that this call does not set.
            // Ordering by account code here carries into the account list built below.
            var invoiceTransItems = InvoiceHelper.FilterPreInvoiceData(_startdate, _enddate, eventTypeIds, accountId, addressId, null, invoiceFrequency, accountType, activityId, locationId, outlets, addressTypeIds, categoryId, false, "", "", "", null, companyId, null, letterRanges, null, null, creditControllerIds, dc).OrderBy(c => c.Transaction.AccountCode);

            // Each row keeps the item id beside its account, so Distinct removes only repeated
            // items. The count taken below is therefore a count of items, not of accounts.
            var transactions = invoiceTransItems.Select(c => new
            {
              c.Id,
              c.Transaction.AccountCode,
              c.Transaction.AccountId
            }).Distinct().ToList();

            // Accounts are de-duplicated on id and code together, then sorted by code, so
            // AccountIds lists each account once in account-code order. .Value throws if any
            // matching item's transaction has no AccountId.
            var arrearsObject = new ArrearsPreInfo
            {
                AccountIds = transactions.Select(a => new {a.AccountId, a.AccountCode}).Distinct().OrderBy(a=>a.AccountCode).Select(a=>a.AccountId.Value).ToArray(),
                TransactionCount = transactions.Count(),
                CreditControllers = creditControllerIds.Trim()
            };

            return arrearsObject;
        }

        /// <summary>
        /// Gets the arrears pre run CS.
        /// </summary>
        /// <param name="categoryId">Category identifier.</param>
        /// <param name="_startdate">Startdate.</param>
        /// <param name="_enddate">Enddate.</param>
        /// <param name="creditcontrollers">Creditcontrollers.</param>
        /// <param name="_outletIds">Outlet identifiers.</param>
        /// <param name="_addressTypeIds">Address type identifiers.</param>
        /// <param name="eventTypeId">Event type identifier.</param>
        /// <param name="locationId">Location identifier.</param>
        /// <param name="activityId">Activity identifier.</param>
        /// <param name="accountType">Account type.</param>
        /// <param name="limitItems">Limit items.</param>
        /// <param name="type">Type.</param>
        /// <param name="accountId">Account identifier.</param>
        /// <param name="addressId">Address identifier.</param>
        /// <param name="companyId">Company identifier.</param>
        /// <param name="letterRanges">Letter ranges.</param>
        /// <param name="dc">Dc.</param>
        public static List<TransactionReportHelper.TransactionItemOut> GetArrearsPreRunCSV(
  int? categoryId,
  string _startdate,
  string _enddate,
  string creditcontrollers,
  string _outletIds,
  string _addressTypeIds,
  string eventTypeId,
  int? locationId,
  int? activityId,
  string accountType,
  int limitItems,
  int type,
  int? accountId,
  int? addressId,
  int? companyId,
  string letterRanges, ZalroniaDataContext dc)
        {
            // Same parsing as in GetArrearsPreRunInfo: null or empty text gives no event types,
            // and an empty or non-numeric part throws.
            var eventTypeIds = new List<int>();

            if (!string.IsNullOrEmpty(eventTypeId))
            {
                string[] split = eventTypeId.Split(',');

                foreach (var split1 in split)
                {
                    eventTypeIds.Add(Convert.ToInt32(split1));
                }
            }


            var outlets = OutletHelper.GetOutletListFromStringList(_outletIds, dc);
            // Address types are converted by a different helper from the one GetArrearsPreRunInfo
            // uses.
            var addressTypeIds = FenbeNia.Lookups.Customers.Address.AddressTypeHelper.GetAddressTypeListFromStringList(_addressTypeIds, dc);

            var invoiceFrequency = InvoiceBase.GetInvoiceFrequencyType(type);

            // ToList runs the filter query once, so the projection below runs in memory, where its
            // per-item helper calls can be made. Credit controllers are passed on exactly as
            // given, with no name-to-id lookup.
            var invoiceTransItems = InvoiceHelper.FilterPreInvoiceData(_startdate, _enddate, eventTypeIds, accountId, addressId, null, invoiceFrequency, accountType, activityId, locationId, outlets, addressTypeIds, categoryId, false, "", "", "", null, companyId, null, letterRanges, null, null, creditcontrollers, dc).ToList();

            // z is the divisor that turns VatRate into a fraction for GrossValue, so VatRate is
            // read as a percentage of the net TotalPrice.
            int z = 100;

            // Builds one report row per item. PaymentType, CurrencySymbol and CreditController
            // each call a helper with dc for every item, so n items cost about 3n extra lookups.
            // PPUValue prefers the override price over the unit price. Invoiced is true once the
            // item has an InvoiceId.
            List<TransactionReportHelper.TransactionItemOut> output = invoiceTransItems.Select(c => new TransactionReportHelper.TransactionItemOut
            {
                TicketId = c.Id,
                TicketNo = c.Transaction.TicketNo,
                TicketType = TransactionReportHelper.GetTextTransactionItemType((Core.Transaction.ItemType)c.EventItemTypeId),
                TransactionType = ((Core.Transaction.EventType)c.Transaction.EventTypeId).ToString(),
                DateIn = c.Transaction.EventTimestamp,
                AccountNo = c.Transaction.AccountCode,
                AccountName = c.Transaction.AccountName,
                AddressNo = c.Transaction.CollectionAddressNo,
                AddressName = c.Transaction.CollectionAddressName,
                AddressLine1 = c.Transaction.CollectionAddress1,
                AddressPostcode = c.Transaction.CollectionPostcode,
                AccountId = c.Transaction.AccountId,
                AddressId = c.Transaction.AddressId,
                Invoiced = c.InvoiceId != null,
                ContractOrderNo = c.Transaction.ContractOrderNo,
                Quantity = c.Quantity,
                NetWeight = c.Netweight,
                Outlet = c.Outlet,
                UnitofSale = c.UnitOfSaleCode,
                Product = c.ProductCode,
              PPUValue = c.UnitPriceOverride ?? c.UnitPrice,
                NettValue = c.TotalPrice,
                GrossValue = c.TotalPrice + ((c.TotalPrice * (c.VatRate / z))),
                ZoneCode = c.ZoneCode,
                WasteType = c.WasteType,
              OrderNo = c.Transaction.ContractOrderNo,
              CustomerOrderNo = c.Transaction.CustomerOrderNo,
              ItemCustomerOrderNo = c.CustomerOrderNo,
              PaymentType = PaymentHelper.GetJobPaymentType(c.Transaction.SkipTicketId, c.Transaction.MaterialTicketId, c.Transaction.WeighbridgeTicketId, dc),
              InvoiceNotes = c.InvoiceNotes,
              CurrencySymbol = GetAccountCurrencySymbol(c.Transaction.Account, dc),
              CreditController = AccountManagerHelper.GetAccountManagerNameFromId(c.Transaction.Account.CreditControlId, dc),
              ThirdPartyContractNo = c.Transaction.ThirdPartyContractNo
            }).ToList();

            return output;
        }

    /// <summary>
    /// Gets the account currency symbol.
    /// </summary>
    /// <param name="acc">Acc.</param>
    /// <param name="dc">Dc.</param>
    private static string GetAccountCurrencySymbol(Account acc, ZalroniaDataContext dc)
    {
        // Returns the symbol of the account's currency. It falls back to the local currency when
        // the account is null, when the lookup throws (the empty catch swallows any exception), or
        // when the lookup returns null. In each of these cases the caller gets the local symbol
        // instead of an exception. The variable starts as null so that a failed lookup reaches the
        // fallback below.
        string currency = null;

        try
        {
            if (acc == null)
            {
                currency = CurrencyHelper.GetLocalCurrency();
            }
            else
            {
                currency = CurrencyHelper.GetCurrencySymbol(acc.CurrencyId, dc);
            }
        }
        catch { }

        // This one check covers both a swallowed exception and a null lookup result.
        if (currency == null)
        {
            currency = CurrencyHelper.GetLocalCurrency();
        }

        return currency;
    }

        /// <summary>
        /// Result of GetArrearsPreRunInfo: the accounts in account-code order, the count of
        /// distinct matching items, and the credit controller ids string with its trailing comma.
        /// </summary>
        public class ArrearsPreInfo
        {
            public int[] AccountIds { get; set; }

          public int TransactionCount { get; set; }

          public string CreditControllers { get; set; }
        }

        #endregion

        #region Frequency

        /// <summary>
        /// Completes the run.
        /// </summary>
        /// <param name="invoiceTracker">Invoice tracker.</param>
        /// <param name="runStopped">If set to <c>true</c> run stopped.</param>
        /// <param name="countGood">Count good.</param>
        /// <param name="buildEmailRun">If set to <c>true</c> build email run.</param>
        /// <param name="user">User.</param>
        public static InvoiceCompleteOut CompleteRun(int invoiceTracker, bool runStopped, int countGood, bool buildEmailRun, string user, ZalroniaDataContext dc)
        {
            // SingleOrDefault throws if more than one tracker has this id. A missing tracker skips
            // mail generation and the tracker update, but not the setting reset below.
            var invoiceTrackerObj = dc.InvoiceRunTrackers.SingleOrDefault(a => a.Id == invoiceTracker);

            string emailGenerationMessage = "";

            // Mail entries are built only for a run that was not stopped, and before the tracker
            // is marked completed. The result's Message becomes the start of the InvoiceCount
            // text.
            if (buildEmailRun && !runStopped && invoiceTrackerObj != null)
            {
                var res = InvoiceHelper.GenerateInvoiceEntriesForMail(invoiceTracker, invoiceTrackerObj.RunType, user, dc);
                if (res != null)
                {
                    emailGenerationMessage = res.Message;
                }
            }

            // The in-progress flag is cleared before the tracker check, so even an unknown tracker
            // id clears it.
            SettingsHelper.SaveSetting("invoiceruninprogress", "0", dc);
            if (invoiceTrackerObj != null)
            {
                invoiceTrackerObj.Completed = true;
                invoiceTrackerObj.CompletedDateTime = DateTime.Now;

                // Sums the transaction items of every invoice linked to the tracker; the items are
                // loaded through the data context.
                var transactionCount = invoiceTrackerObj.Invoices.Select(a => a.TransactionItems.Count).Sum(a => a);
                
                // One SubmitChanges saves the completion flag and time together, along with any
                // other changes pending on dc.
                dc.SubmitChanges();

                // FromId and ToId are the document number range that
                // InvoiceHelper.UpdateInvoiceTracker widens, or 0 when no document was recorded.
                // InvoiceCount is text: the mail message, then, for example, "120 transactions,
                // 15" for 120 items on 15 invoices.
                return new InvoiceCompleteOut()
                {
                  TrackerId = invoiceTracker,
                  FromId = invoiceTrackerObj.InvoiceStartId ?? 0,
                  ToId = invoiceTrackerObj.InvoiceEndId ?? 0,
                  FinishedDate = DateTime.Now,
                  RunStopped = runStopped,
                  InvoiceCount = emailGenerationMessage + transactionCount.ToString() + " transactions, " + invoiceTrackerObj.Invoices.Count.ToString()
                };
            }

            // A null result means the tracker id was not found.
            return null;
        }

        /// <summary>
        /// Creates the new invoice tracker.
        /// </summary>
        /// <param name="ids">Ids.</param>
        /// <param name="invoiceType">Invoice type.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="user">User.</param>
        /// <param name="userMessage">User message.</param>
        /// <param name="isSchedule">If set to <c>true</c> is schedule.</param>
        /// <param name="scheduleDate">Schedule date.</param>
        /// <param name="invoiceDate">Invoice date.</param>
        /// <param name="companyCode">Company code.</param>
        /// <param name="dc">Dc.</param>
        public static InvoiceRunTrackerOut CreateNewInvoiceTracker(int[] ids, string invoiceType, string fromDate, string toDate, string user, string userMessage, bool isSchedule, string scheduleDate, string invoiceDate, string companyCode, ZalroniaDataContext dc)
        {
            // invoiceType must be numeric text or Convert.ToInt32 throws before anything is saved;
            // null gives 0. CreateInoviceTracker saves the tracker, so its Id is already set when
            // it is read below.
            var invoiceTracker = InvoiceHelper.CreateInoviceTracker(Convert.ToInt32(invoiceType), user,
                fromDate,
                toDate, userMessage, isSchedule, scheduleDate, invoiceDate, companyCode, dc);

            // The ids are returned unchanged next to the new tracker id.
            return new InvoiceRunTrackerOut()
            {
              InvoiceTrackerId = invoiceTracker.Id,
              Ids = ids
            };
        }

        /// <summary>
        /// Summary returned by CompleteRun. InvoiceCount holds text built there, not a number.
        /// </summary>
        public class InvoiceCompleteOut
        {
          public int TrackerId { get; set; }

          public long FromId { get; set; }

          public long ToId { get; set; }

          public DateTime FinishedDate { get; set; }

          public bool RunStopped { get; set; }

          public string InvoiceCount { get; set; }
        }

        /// <summary>
        /// Result of CreateNewInvoiceTracker: the new tracker id and the ids that were passed in.
        /// </summary>
        public class InvoiceRunTrackerOut
        {
          public int InvoiceTrackerId { get; set; }

          public int[] Ids { get; set; }
        }


        /// <summary>
        /// Gets the new date for end of month account.
        /// </summary>
        /// <returns>The new date.</returns>
        /// <param name="startDate">Start date.</param>
        /// <param name="months">Months.</param>
        /// <param name="weeks">Weeks.</param>
        /// <param name="days">Days.</param>
        public static string GetNewDate(string startDate, int months, int weeks, int days, int invFreq, int cycle)
        {
            // For invFreq 2 or 6 the period is three months, and months, weeks and days are
            // ignored. Cycles 1 to 3 each pick a set of four day/month ranges, and any other cycle
            // counts three months from the start. Cycle 1 uses the calendar quarters. Cycles 2 and
            // 3 shift the quarters one and two months later, so their last range runs past the
            // year end.
            if (invFreq == 2 || invFreq == 6)
            {
                string[,] currentInv = { { "01/01", "31/03" }, { "01/04", "30/06" }, { "01/07", "30/09" }, { "01/10", "31/12" } };
                string[,] nextInv = { { "01/02", "30/04" }, { "01/05", "31/07" }, { "01/08", "31/10" }, { "01/11", "31/01" } };
                string[,] inv3 = { { "01/03", "31/05" }, { "01/06", "31/08" }, { "01/09", "30/11" }, { "01/12", "31/02" } };

                // Only cycle 1 passes extendYear as false, since calendar quarters never cross a
                // year.
                switch (cycle)
                {
                    case 1:
                        return ExtractDateFromRange(startDate, false, currentInv);
                    case 2:
                        return ExtractDateFromRange(startDate, true, nextInv);
                    case 3:
                        return ExtractDateFromRange(startDate, true, inv3);
                    default:
                        // Adding three months and taking off one day turns a start on the 15th
                        // into an end on the 14th three months later. The result is day/month/year
                        // without leading zeros, unlike the zero-padded text ExtractDateFromRange
                        // returns.
                        DateTime endDate1 = Convert.ToDateTime(startDate).AddMonths(3);
                        endDate1 = endDate1.AddDays(-1);
                        return string.Format("{0}/{1}/{2}", endDate1.Day, endDate1.Month, endDate1.Year);
                }

            }
            // daily
            if (days > 0)
            {
                // Days are checked before weeks and weeks before months, so a non-zero days value
                // wins. Seven days from the 1st end on the 7th. Convert.ToDateTime parses with the
                // current culture, so the start text must match its day and month order.
                DateTime endDate = Convert.ToDateTime(startDate).AddDays(days);
                endDate = endDate.AddDays(-1);
                return string.Format("{0}/{1}/{2}", endDate.Day, endDate.Month, endDate.Year);
            }

            // weekly
            if (weeks > 0)
            {
                // Weeks become weeks*7 days less one, so two weeks from the 1st end on the 14th.
                DateTime endDate = Convert.ToDateTime(startDate).AddDays(weeks * 7);
                endDate = endDate.AddDays(-1);
                return string.Format("{0}/{1}/{2}", endDate.Day, endDate.Month, endDate.Year);
            }

            // monthly
            {
                // Months is the fallback, and 0 months gives the day before the start. AddMonths
                // clamps to the end of the month, so one month from the 31st, ahead of a 30-day
                // month, gives the 30th, and taking off a day gives the 29th.
                DateTime endDate = Convert.ToDateTime(startDate).AddMonths(months);
                endDate = endDate.AddDays(-1);
                return string.Format("{0}/{1}/{2}", endDate.Day, endDate.Month, endDate.Year);
            }
        }

        /// <summary>
        /// Gets the end date of the range that holds the start date.
        /// </summary>
        /// <returns>The end date of the matching range.</returns>
        /// <param name="startDate">Start date.</param>
        /// <param name="extendYear">If set to <c>true</c> the last range uses the next year.</param>
        /// <param name="cycle">Ranges.</param>
        private static string ExtractDateFromRange(string startDate, bool extendYear, string[,] cycle)
        {
            // The start date and the range strings built below are all parsed with the current
            // culture, so the "dd/MM" text is read as day then month only under a day-first
            // culture.
            DateTime origDate = Convert.ToDateTime(startDate);

            // invYear counts the ranges tried and always equals i. Only the fourth range (invYear
            // 3) can move the years, and only when extendYear is set.
            int invYear = 0;
            int year = origDate.Year;
            for (int i = 0; i <= 3; i++)
            {
                // When extendYear is set, the fourth range starts in the start date's year (or the
                // year before, for a start early in the year) and ends in the following year. The
                // first three ranges always use the start date's year.
                int fromYear = year;
                if (invYear == 3 && extendYear)
                {
                    // Example, cycle 2 with a start in January: the fourth range is 01/11 to
                    // 31/01. January comes before month 11, so fromYear is the previous year and
                    // year is the start's year. The range then runs from November of last year to
                    // the end of January, which holds the start.
                    fromYear = origDate.Month >= Convert.ToInt32(cycle[i, 0].Substring(3, 2)) ? origDate.Year : origDate.Year - 1;
                    year = fromYear + 1;
                }

                // A day past the end of its month, such as 31/02, is taken as that month's last day.
                int toMonth = Convert.ToInt32(cycle[i, 1].Substring(3, 2));
                // toMonth is checked against year, which for the fourth range may already be the
                // following year. So 31/02 becomes 29/02 only when that year is a leap year, and
                // 28/02 otherwise.
                string toDayMonth = Math.Min(Convert.ToInt32(cycle[i, 1].Substring(0, 2)), DateTime.DaysInMonth(year, toMonth)).ToString("00") + "/" + cycle[i, 1].Substring(3, 2);

                string from = cycle[i, 0] + "/" + fromYear.ToString();
                string to = toDayMonth + "/" + year.ToString();
                // Both ends of the range are inclusive. The returned text is zero-padded day/month
                // followed by the year.
                if (origDate >= Convert.ToDateTime(from) && origDate <= Convert.ToDateTime(to))
                {
                    return toDayMonth + "/" + year.ToString();
                }
                invYear += 1;
            }

            // An empty string means no range held the start date.
            return "";
        }

        /// <summary>
        /// Outlet and category choices returned by GetLookups.
        /// </summary>
        public class InvoiceLookup
        {
            public List<LookupItem> Outlets { get; set; }

            public List<LookupItem> Categories { get; set; }
        }

        public class LookupItem
        {
            public int Id { get; set; }

            public string Name { get; set; }
        }

        public static InvoiceLookup GetLookups(ZalroniaDataContext dc)
        {
            // Outlets marked deleted are left out, while every invoice category is listed. Each
            // ToList runs its own query.
            var lookups = new InvoiceLookup
            {
                Outlets = dc.Outlets.Where(o => o.Deleted == false)
                    .Select(o => new LookupItem { Id = o.Id, Name = o.Name }).ToList(),

                Categories = dc.InvoiceCategories.Select(o => new LookupItem { Id = o.Id, Name = o.Name }).ToList()
            };

            return lookups;
            
        }

        #endregion

        #region Save Invoice Parameters
        /// <summary>
        /// Saves the invoice run paramaters.
        /// </summary>
        /// <param name="invoiceTrackerId">Invoice tracker identifier.</param>
        /// <param name="usermessage">Usermessage.</param>
        /// <param name="categoryId">Category identifier.</param>
        /// <param name="_fromdate">Fromdate.</param>
        /// <param name="_enddate">Enddate.</param>
        /// <param name="outletCodes">Outlet codes.</param>
        /// <param name="addressTypeIds">Address type identifiers.</param>
        /// <param name="eventTypeId">Event type identifier.</param>
        /// <param name="locationId">Location identifier.</param>
        /// <param name="activityId">Activity identifier.</param>
        /// <param name="accountType">Account type.</param>
        /// <param name="limitItems">Limit items.</param>
        /// <param name="invoiceTypeId">Invoice type identifier.</param>
        /// <param name="accNo">Acc no.</param>
        /// <param name="user">User.</param>
        /// <param name="itemLimit">Item limit.</param>
        /// <param name="cycle">Cycle.</param>
        /// <param name="companyCode">Company code.</param>
        /// <param name="letterRanges">Letter ranges.</param>
        /// <param name="creditControllers">Credit controllers.</param>
        /// <param name="dc">Dc.</param>
        public static void SaveInvoiceRunParamaters(int invoiceTrackerId, string usermessage, int? categoryId,
                                                                string _fromdate,
                                                                string _enddate,
                                                                string outletCodes,
                                                                string addressTypeIds,
                                                                string eventTypeId,
                                                                int? locationId,
                                                                int? activityId,
                                                                string accountType,
                                                                int limitItems,
                                                                int invoiceTypeId,
                                                                string accNo, string user, string itemLimit, int cycle, string companyCode, string letterRanges, string creditControllers, ZalroniaDataContext dc)
        {
            // Nothing is stored when the tracker id is not found. Each filter that was given is
            // added below as a key/value row on the tracker, stamped with the time and user.
            // Filters that are empty or null add no row.
            var invoiceTracker =
                dc.InvoiceRunTrackers.FirstOrDefault(a => a.Id == invoiceTrackerId);

            if (invoiceTracker != null)
            {
                // The category is stored by name. An id that matches no category adds nothing.
                if (categoryId != null)
                {
                    var category = dc.InvoiceCategories.FirstOrDefault(a => a.Id == categoryId);

                    if (category != null)
                    {
                        invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            Key = "Category",
                            Value = category.Name
                        });
                    }
                }

                if (!string.IsNullOrEmpty(usermessage))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "User Msg",
                        Value = usermessage
                    });
                }

                if (!string.IsNullOrEmpty(_fromdate))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "From Date",
                        Value = _fromdate
                    });
                }

                if (!string.IsNullOrEmpty(_enddate))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "End Date",
                        Value = _enddate
                    });
                }

                if (!string.IsNullOrEmpty(outletCodes))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Outlets",
                        Value = outletCodes
                    });
                }

                if (!string.IsNullOrEmpty(addressTypeIds))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Excluded Address Types",
                        Value = addressTypeIds
                    });
                }

                if (!string.IsNullOrEmpty(companyCode))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Company",
                        Value = companyCode
                    });
                }

                if (!string.IsNullOrEmpty(letterRanges))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Letters",
                        Value = letterRanges
                    });
                }

                if (!string.IsNullOrEmpty(eventTypeId))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Event Type",
                        Value = eventTypeId
                    });
                }

                // Location and activity are stored as codes looked up from their ids, not as the
                // ids themselves.
                if (locationId != null)
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Location",
                        Value = LocationHelper.GetLocationCodeFromId((int)locationId, dc)
                    });
                }

                if (activityId != null)
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Activity",
                        Value = ActivityCodeHelper.GetActivityCodeFromId((int) activityId, dc)
                    });
                }

                if (!string.IsNullOrEmpty(accountType))
                {
                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Acc Type",
                        Value = accountType
                    });
                }
               

                // TryParse overwrites the 10000 default, with 0 on failure, so the default never
                // reaches a row. Only a valid whole number is stored as "Batch Size".
                int itemLimitInt = 10000;

                if (!string.IsNullOrEmpty(itemLimit))
                {
                    if (int.TryParse(itemLimit, out itemLimitInt))
                    {
                        invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            Key = "Batch Size",
                            Value = itemLimitInt.ToString()
                        });
                    }
                }

                // Type and Cycle are stored whenever the tracker exists. Type holds the frequency
                // type value, not the number passed in.
                invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Key = "Type",
                    Value = InvoiceBase.GetInvoiceFrequencyType(invoiceTypeId)
                });

                invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Key = "Cycle",
                    Value = cycle.ToString()
                });

                // The names are turned into account manager ids joined without a trailing comma.
                // "A,B" with ids 5 and 9 stores "5,9", while GetArrearsPreRunInfo builds "5,9,"
                // from the same names.
                if (!string.IsNullOrEmpty(creditControllers))
                {
                    string cc = "";
                    foreach (var s in creditControllers.Split(','))
                    {
                        if (cc == "")
                        {
                            cc = Convert.ToString(AccountManagerHelper.GetAccountManagerIdFromName(s, dc));
                        }
                        else
                        {
                            cc = cc +","+Convert.ToString(AccountManagerHelper.GetAccountManagerIdFromName(s, dc));
                        }
                    }

                    invoiceTracker.InvoiceRunParams.Add(new InvoiceRunParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Key = "Credit Controller Ids",
                        Value = cc
                    });
                }

                // One SubmitChanges saves every row added above together.
                dc.SubmitChanges();
            }
        }

        #endregion
    }
}
