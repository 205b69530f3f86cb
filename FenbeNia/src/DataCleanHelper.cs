/*
 * Manages data-clean runs: stored tracker rows that hold search criteria and per-category clear
 * flags, the result rows a search produced for each tracker, and the soft deletion of matched
 * business records. GetTrackerData filters and pages the non-deleted trackers into Tracker view
 * models, and CreateUpdateTracker writes such a model back, inserting a new row when the id is 0
 * or unknown. DeleteTracker and DeleteRecords mark rows Deleted instead of removing them.
 * DeleteRecords works on one account and address pair, logs every row it flags, pushes changed
 * records through WebPortalHelper when webEnabled, and does not call SubmitChanges itself.
 * GetDailyCustomerTransactionCSV exports one tracker's result rows as CSV text.
 */
using Newtonsoft.Json;
using PagedList;
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Security;
using FenbeNia.External;
using FenbeNia.External.WebPortal;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public class DataCleanHelper
    {
        /// <summary>
        /// View model for a DataCleanRunTracker row, with every date held as a string. Each run
        /// date is kept three ways: a combined "date time" string plus separate date and time
        /// parts, and the combined setter fills the parts.
        /// </summary>
        public class Tracker
        {
            public int Id { get; set; }
            public string Description { get; set; }
            public string SearchAccounts { get; set; }
            public bool? SearchLiveAccounts { get; set; }
            public bool ExcludeTransactionsAndInvoices { get; set; }
            public bool? ResetPreviousResults { get; set; }
            public bool SearchComplete { get; set; }
            public bool ClearAccounts { get; set; }
            public bool ClearAddresses { get; set; }
            public bool ClearContacts { get; set; }
            public bool ClearQuotes { get; set; }
            public bool ClearBatches { get; set; }
            public bool ClearSkipOrders { get; set; }
            public bool ClearSkipJobs { get; set; }
            public bool ClearMaterialOrders { get; set; }
            public bool ClearMaterialJobs { get; set; }
            public bool ClearWeighbridgeJobs { get; set; }
            public bool ClearRMCOrders { get; set; }
            public bool ClearRMCJobs { get; set; }
            public bool ClearContracts { get; set; }
            public bool ClearCollections { get; set; }
            public bool ClearTransactions { get; set; }
            public bool ClearInvoices { get; set; }
            public bool ClearPayments { get; set; }
            public bool ClearCreditCardTransactions { get; set; }
            public bool ClearDownComplete { get; set; }
            public string Created { get; set; }
            public string CreatedBy { get; set; }
            public bool Deleted { get; set; }
            public string LastModified { get; set; }
            public string LastModifiedBy { get; set; }
            public int ResultCount { get; set; }
            public string KeepAccounts { get; set; }
            /// <summary>
            /// Combined "dd/MM/yyyy HH:mm" text for the search start. It is rebuilt by the setter
            /// from the date and time part fields, never stored straight from the incoming value.
            /// </summary>
            private string _startSearchRun = "";
            public string StartSearchRun
            {
                get
                {
                    return _startSearchRun;
                }
                // Each part is filled from the value only while that part is still empty, so a
                // part already set through StartSearchRunDate or StartSearchRunTime wins over the
                // value, and a second call with a different value changes nothing. The value must
                // parse with Convert.ToDateTime or this throws. If both parts are empty and the
                // value is blank, the result is a single space, which CreateUpdateTracker's Trim
                // check treats as no date.
                set
                {
                    if (string.IsNullOrEmpty(_startSearchRunDate) && !string.IsNullOrEmpty(value) && value.Trim() != "")
                        _startSearchRunDate = string.Format("{0:dd/MM/yyyy}", Convert.ToDateTime(value));
                    if (string.IsNullOrEmpty(_startSearchRunTime) && !string.IsNullOrEmpty(value) && value.Trim() != "")
                        _startSearchRunTime = string.Format("{0:HH:mm}", Convert.ToDateTime(value));

                    _startSearchRun = string.Format("{0} {1}", _startSearchRunDate, _startSearchRunTime);
                }
            }
            /// <summary>
            /// Date part of the search start, "dd/MM/yyyy" when filled by the combined setter;
            /// setting it directly does not rebuild StartSearchRun.
            /// </summary>
            private string _startSearchRunDate = "";
            public string StartSearchRunDate
            {
                get
                {
                    return _startSearchRunDate;
                }
                set
                {
                    _startSearchRunDate = value;
                }
            }
            /// <summary>
            /// Time part of the search start, "HH:mm" when filled by the combined setter; set it
            /// before StartSearchRun for it to take effect there.
            /// </summary>
            private string _startSearchRunTime = "";
            public string StartSearchRunTime
            {
                get
                {
                    return _startSearchRunTime;
                }
                set
                {
                    _startSearchRunTime = value;
                }
            }

            /// <summary>
            /// Combined cutoff text for the activity search, built from the two part fields in the
            /// same way as StartSearchRun.
            /// </summary>
            private string _searchActivityOlderThan = "";
            public string SearchActivityOlderThan
            {
                get
                {
                    return _searchActivityOlderThan;
                }
                // Same fill-only-if-empty rule as StartSearchRun: a date part of D and a time part
                // of 14:30 yield "D 14:30" whatever value is passed, and a blank value with empty
                // parts yields a single space.
                set
                {
                    if (string.IsNullOrEmpty(_searchActivityOlderThanDate) && !string.IsNullOrEmpty(value) && value.Trim() != "")
                        _searchActivityOlderThanDate = string.Format("{0:dd/MM/yyyy}", Convert.ToDateTime(value));
                    if (string.IsNullOrEmpty(_searchActivityOlderThanTime) && !string.IsNullOrEmpty(value) && value.Trim() != "")
                        _searchActivityOlderThanTime = string.Format("{0:HH:mm}", Convert.ToDateTime(value));

                    _searchActivityOlderThan = string.Format("{0} {1}", SearchActivityOlderThanDate, _searchActivityOlderThanTime);
                }
            }
            /// <summary>
            /// Date part of the activity cutoff; writing it directly leaves SearchActivityOlderThan
            /// as it was until that setter runs again.
            /// </summary>
            private string _searchActivityOlderThanDate = "";
            public string SearchActivityOlderThanDate
            {
                get
                {
                    return _searchActivityOlderThanDate;
                }
                set
                {
                    _searchActivityOlderThanDate = value;
                }
            }
            /// <summary>
            /// Time part of the activity cutoff, filled by the combined setter only when still
            /// empty.
            /// </summary>
            private string _searchActivityOlderThanTime = "";
            public string SearchActivityOlderThanTime
            {
                get
                {
                    return _searchActivityOlderThanTime;
                }
                set
                {
                    _searchActivityOlderThanTime = value;
                }
            }


            /// <summary>
            /// Combined "date time" text for the clear-down start, composed from its part fields by
            /// the setter below.
            /// </summary>
            private string _startClearDownRun = "";
            public string StartClearDownRun
            {
                get
                {
                    return _startClearDownRun;
                }
                // Follows the same rule as the other combined setters: parts already set are kept,
                // and an unparsable non-blank value throws from Convert.ToDateTime.
                set
                {
                    if (string.IsNullOrEmpty(_startClearDownRunDate) && !string.IsNullOrEmpty(value) && value.Trim() != "")
                        _startClearDownRunDate = string.Format("{0:dd/MM/yyyy}", Convert.ToDateTime(value));
                    if (string.IsNullOrEmpty(_startClearDownRunTime) && !string.IsNullOrEmpty(value) && value.Trim() != "")
                        _startClearDownRunTime = string.Format("{0:HH:mm}", Convert.ToDateTime(value));

                    _startClearDownRun = string.Format("{0} {1}", _startClearDownRunDate, _startClearDownRunTime);
                }
            }
            /// <summary>
            /// Date part of the clear-down start; the combined string only picks up a change here
            /// the next time StartClearDownRun is set.
            /// </summary>
            private string _startClearDownRunDate = "";
            public string StartClearDownRunDate
            {
                get
                {
                    return _startClearDownRunDate;
                }
                set
                {
                    _startClearDownRunDate = value;
                }
            }
            /// <summary>
            /// Time part of the clear-down start, used by the combined setter in place of the
            /// value's time when already present.
            /// </summary>
            private string _startClearDownRunTime = "";
            public string StartClearDownRunTime
            {
                get
                {
                    return _startClearDownRunTime;
                }
                set
                {
                    _startClearDownRunTime = value;
                }
            }

        }
        /// <summary>
        /// One result row of a search run: the account and optional address plus the latest date
        /// found for each record category, used to build the CSV export.
        /// </summary>
        public class SearchResult
        {
            public int? Id { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public DateTime? LastQuoteDate { get; set; }
            public DateTime? LastBatchDate { get; set; }
            public DateTime? LastSkipOrderDate { get; set; }
            public DateTime? LastSkipJobDate { get; set; }
            public DateTime? LastMaterialOrderDate { get; set; }
            public DateTime? LastMaterialJobDate { get; set; }
            public DateTime? LastWeighbridgeJobDate { get; set; }
            public DateTime? LastContractDate { get; set; }
            public DateTime? LastCollectionDate { get; set; }
            public DateTime? LastTransactionDate { get; set; }
            public DateTime? LastInvoiceDate { get; set; }
            public DateTime? LastPaymentDate { get; set; }
            /// <summary>
            /// Credit card activity date; the spelling matches the DataCleanRun column it is copied
            /// from.
            /// </summary>
            public DateTime? LastCeditCardTransactionDate { get; set; }
            /// <summary>
            /// Most recent of the category dates, as stored on the run row.
            /// </summary>
            public DateTime? OverallLastActivityDate { get; set; }
            /// <summary>
            /// When the run row was last changed; exported under the "Captured" header.
            /// </summary>
            public DateTime? LastModified { get; set; }
        }
        /// <summary>
        /// Optional filters for GetTrackerData; a null or empty member applies no condition.
        /// </summary>
        public class TrackerFilter
        {
            /// <summary>
            /// Inclusive lower bound on the search start time.
            /// </summary>
            public DateTime? SearchStartedAfter { get; set; }
            /// <summary>
            /// Upper bound on the search start day; GetTrackerData adds one day so the whole named
            /// day is included.
            /// </summary>
            public DateTime? SearchStartedBefore { get; set; }
            public DateTime? CleardownStartedAfter { get; set; }
            public DateTime? CleardownStartedBefore { get; set; }
            /// <summary>
            /// Only "NotYetRun" and "Completed" filter on SearchComplete; any other non-empty text
            /// leaves the list unfiltered.
            /// </summary>
            public string ShowSearches { get; set; }
            /// <summary>
            /// Same values as ShowSearches, applied to ClearDownComplete.
            /// </summary>
            public string ShowClearDowns { get; set; }
        }
        /// <summary>
        /// One page of trackers together with the total count of trackers that matched the filter
        /// before paging.
        /// </summary>
        public class TrackerData
        {
            public int Count { get; set; }
            public IEnumerable<Tracker> Trackers { get; set; }
        }

        /// <summary>
        /// Builds the tracker list step by step: start from non-deleted rows, add a Where for each
        /// filter member that is set, count, then page and project. Both paging arguments must be
        /// given for paging to apply; with either null every matching row is returned. The filter
        /// must not be null.
        /// </summary>
        public static TrackerData GetTrackerData(TrackerFilter filter, int? currentPage, int? itemsPerPage, ZalroniaDataContext dc)
        {
            var td = new TrackerData();
            // Soft-deleted trackers are always excluded, whatever the filter asks for.
            var trackers = dc.DataCleanRunTrackers.Where(x => x.Deleted == false);

            // Rows with no search start do not pass a start-date condition, so setting any date
            // bound also hides trackers that were never scheduled.
            if (filter.SearchStartedAfter.HasValue)
                trackers = trackers.Where(x => x.StartSearchRun >= filter.SearchStartedAfter);
            // Adding a day turns a date-only bound into "before the next midnight": a bound of day
            // D at 00:00 keeps searches up to D 23:59 and drops those at D+1 00:00.
            if (filter.SearchStartedBefore.HasValue)
                trackers = trackers.Where(x => x.StartSearchRun < filter.SearchStartedBefore.Value.AddDays(1));
            if (filter.CleardownStartedAfter.HasValue)
                trackers = trackers.Where(x => x.StartClearDownRun >= filter.CleardownStartedAfter);
            if (filter.CleardownStartedBefore.HasValue)
                trackers = trackers.Where(x => x.StartClearDownRun < filter.CleardownStartedBefore.Value.AddDays(1));
            // The two status filters combine with the date filters, so "Completed" searches within
            // a date range need both members set.
            if (!string.IsNullOrEmpty(filter.ShowSearches))
            {
                if (filter.ShowSearches == "NotYetRun")
                    trackers = trackers.Where(x => x.SearchComplete == false);
                else if (filter.ShowSearches == "Completed")
                    trackers = trackers.Where(x => x.SearchComplete == true);
            }
            if (!string.IsNullOrEmpty(filter.ShowClearDowns))
            {
                if (filter.ShowClearDowns == "NotYetRun")
                    trackers = trackers.Where(x => x.ClearDownComplete == false);
                else if (filter.ShowClearDowns == "Completed")
                    trackers = trackers.Where(x => x.ClearDownComplete == true);
            }

            // Counted before Skip and Take so Count reports all matching trackers, not just the
            // page shown.
            td.Count = trackers.Select(x => x.Id).Count();

            // Pages are zero-based: currentPage 2 with itemsPerPage 10 skips 20 rows and returns
            // rows 21 to 30, while currentPage 0 returns the first 10.
            if (currentPage.HasValue && itemsPerPage.HasValue)
            {
                trackers = trackers.Skip(currentPage.Value * itemsPerPage.Value).Take(itemsPerPage.Value);
            }

            // The projection is deferred, so it runs when the caller enumerates Trackers and needs
            // dc still open then. The date strings go through the Tracker setters, which split
            // them into date and time parts. ResultCount counts non-deleted run rows only for
            // trackers whose search is complete; others report 0.
            td.Trackers = trackers.Select(t => new Tracker
            {
                Id = t.Id,
                Description = t.Description,
                ClearAccounts = t.ClearAccounts,
                ClearAddresses = t.ClearAddresses,
                ClearContacts = t.ClearContacts,
                ClearBatches = t.ClearBatches,
                ClearCollections = t.ClearCollections,
                ClearContracts = t.ClearContracts,
                ClearCreditCardTransactions = t.ClearCreditCardTransactions,
                ClearDownComplete = t.ClearDownComplete,
                ClearInvoices = t.ClearInvoices,
                ClearMaterialJobs = t.ClearMaterialJobs,
                ClearMaterialOrders = t.ClearMaterialOrders,
                ClearPayments = t.ClearPayments,
                ClearQuotes = t.ClearQuotes,
                ClearSkipJobs = t.ClearSkipJobs,
                ClearSkipOrders = t.ClearSkipOrders,
                ClearTransactions = t.ClearTransactions,
                ClearWeighbridgeJobs = t.ClearWeighbridgeJobs,
                ClearRMCOrders = t.ClearRMCOrders,
                ClearRMCJobs = t.ClearRMCJobs,
                Created = t.Created.ToString(),
                CreatedBy = t.CreatedBy,
                Deleted = t.Deleted,
                ExcludeTransactionsAndInvoices = t.ExcludeTransactionsAndInvoices,
                LastModified = t.LastModified.ToString(),
                LastModifiedBy = t.LastModifiedBy,
                ResetPreviousResults = t.ResetPreviousResults,
                SearchAccounts = t.SearchAccounts,
                SearchActivityOlderThan = t.SearchActivityOlderThan.HasValue ? t.SearchActivityOlderThan.Value.ToString() : "",
                SearchComplete = t.SearchComplete,
                SearchLiveAccounts = t.SearchLiveAccounts,
                KeepAccounts = t.KeepAccounts,
                StartClearDownRun = t.StartClearDownRun.HasValue ? t.StartClearDownRun.ToString() : "",
                StartSearchRun = t.StartSearchRun.HasValue ? t.StartSearchRun.ToString() : "",
                ResultCount = t.SearchComplete ? t.DataCleanRuns.Where(x => x.Deleted == false).Select(x => x.Id).Count() : 0
            });

            return td;
        }

        /// <summary>
        /// Saves a Tracker view model and returns an empty string on success or the exception
        /// message on failure, so callers must check the return value instead of catching. Id 0, or
        /// an id with no matching row, inserts a new tracker stamped with the creating user and
        /// time.
        /// </summary>
        public static string CreateUpdateTracker(Tracker tracker, string user, ZalroniaDataContext dc)
        {
            var err = "";
            try
            {
                DataCleanRunTracker dataCleanRunTracker = null;
                // Any non-zero id is looked up, deleted rows included, so this can also restore or
                // edit a soft-deleted tracker through the Deleted flag copied below.
                if (tracker.Id != 0)
                    dataCleanRunTracker = dc.DataCleanRunTrackers.Where(x => x.Id == tracker.Id).FirstOrDefault();
                if (dataCleanRunTracker == null)
                {
                    // Created and CreatedBy are set only here, so later updates keep the original
                    // creator.
                    dataCleanRunTracker = new DataCleanRunTracker { Created = DateTime.Now, CreatedBy = user };
                    dc.DataCleanRunTrackers.InsertOnSubmit(dataCleanRunTracker);
                }
                dataCleanRunTracker.Description = tracker.Description;
                dataCleanRunTracker.ExcludeTransactionsAndInvoices = tracker.ExcludeTransactionsAndInvoices;
                dataCleanRunTracker.LastModified = DateTime.Now;
                dataCleanRunTracker.LastModifiedBy = user;
                dataCleanRunTracker.SearchAccounts = tracker.SearchAccounts;
                // SearchComplete is not copied from the model; it is only ever cleared, and only
                // when the reset option is true, so a saved tracker is queued to search again.
                dataCleanRunTracker.ResetPreviousResults = tracker.ResetPreviousResults;
                if (dataCleanRunTracker.ResetPreviousResults == true)
                    dataCleanRunTracker.SearchComplete = false;
                dataCleanRunTracker.ClearAccounts = tracker.ClearAccounts;
                dataCleanRunTracker.ClearAddresses = tracker.ClearAddresses;
                dataCleanRunTracker.ClearContacts = tracker.ClearContacts;
                dataCleanRunTracker.ClearBatches = tracker.ClearBatches;
                dataCleanRunTracker.ClearCollections = tracker.ClearCollections;
                dataCleanRunTracker.ClearContracts = tracker.ClearContracts;
                dataCleanRunTracker.ClearCreditCardTransactions = tracker.ClearCreditCardTransactions;
                // ClearDownComplete is taken from the model as sent, so the caller decides whether
                // the clear-down is marked done.
                dataCleanRunTracker.ClearDownComplete = tracker.ClearDownComplete;
                dataCleanRunTracker.ClearInvoices = tracker.ClearInvoices;
                dataCleanRunTracker.ClearMaterialJobs = tracker.ClearMaterialJobs;
                dataCleanRunTracker.ClearMaterialOrders = tracker.ClearMaterialOrders;
                dataCleanRunTracker.ClearPayments = tracker.ClearPayments;
                dataCleanRunTracker.ClearQuotes = tracker.ClearQuotes;
                dataCleanRunTracker.ClearSkipJobs = tracker.ClearSkipJobs;
                dataCleanRunTracker.ClearSkipOrders = tracker.ClearSkipOrders;
                dataCleanRunTracker.ClearTransactions = tracker.ClearTransactions;
                dataCleanRunTracker.ClearWeighbridgeJobs = tracker.ClearWeighbridgeJobs;
                dataCleanRunTracker.ClearRMCOrders = tracker.ClearRMCOrders;
                dataCleanRunTracker.ClearRMCJobs = tracker.ClearRMCJobs;
                dataCleanRunTracker.KeepAccounts = tracker.KeepAccounts;
                // Deleted is copied too, so saving with Deleted true hides the tracker without
                // touching its run rows, unlike DeleteTracker.
                dataCleanRunTracker.Deleted = tracker.Deleted;

                // Blank or whitespace date strings leave the stored value as it was, so a date
                // cannot be cleared through this method. A combined string of a single space,
                // produced by the Tracker setters for an empty value, counts as blank here.
                if (!string.IsNullOrEmpty(tracker.SearchActivityOlderThan) && tracker.SearchActivityOlderThan.Trim() != "")
                    dataCleanRunTracker.SearchActivityOlderThan = Convert.ToDateTime(tracker.SearchActivityOlderThan);
                // SearchLiveAccounts is nullable and copied as is, so a null from the model
                // overwrites a stored value.
                dataCleanRunTracker.SearchLiveAccounts = tracker.SearchLiveAccounts;
                if (!string.IsNullOrEmpty(tracker.StartClearDownRun) && tracker.StartClearDownRun.Trim() != "")
                    dataCleanRunTracker.StartClearDownRun = Convert.ToDateTime(tracker.StartClearDownRun);
                if (!string.IsNullOrEmpty(tracker.StartSearchRun) && tracker.StartSearchRun.Trim() != "")
                    dataCleanRunTracker.StartSearchRun = Convert.ToDateTime(tracker.StartSearchRun);

                // All changes, including a pending insert, are written in this one call; any date
                // string that Convert.ToDateTime cannot parse throws before this point.
                dc.SubmitChanges();
            }
            catch (Exception e)
            {
                // Only the message is kept; the stack and exception type are discarded.
                err = e.Message;
            }
            return err;
        }

        /// <summary>
        /// Soft-deletes a tracker and all its still-active run rows, stamping each with the user
        /// and time. An unknown id does nothing, and the result is always an empty string.
        /// </summary>
        public static string DeleteTracker(int id, string user, ZalroniaDataContext dc)
        {
            var tracker = dc.DataCleanRunTrackers.Where(x => x.Id == id).FirstOrDefault();
            if (tracker != null)
            {
                tracker.Deleted = true;
                tracker.LastModified = DateTime.Now;
                tracker.LastModifiedBy = user;
                // Only rows not yet deleted are touched, so earlier deletion stamps on old rows
                // are kept.
                foreach (var d in tracker.DataCleanRuns.Where(x => !x.Deleted))
                {
                    d.Deleted = true;
                    d.LastModified = DateTime.Now;
                    d.LastModifiedBy = user;
                }
                // Tracker and run rows are saved together in one SubmitChanges.
                dc.SubmitChanges();
            }
            return "";
        }

        /// <summary>
        /// Exports the non-deleted result rows of one tracker as CSV text, one row per account and
        /// address found by its search.
        /// </summary>
        public static string GetDailyCustomerTransactionCSV(int? trackerId, ZalroniaDataContext dc)
        {
            // Address columns become empty strings when the run row has no address, which avoids
            // following a null Address reference.
            var r = dc.DataCleanRuns.Where(x => x.TrackerId == trackerId && x.Deleted == false).Select(x => new SearchResult
            {
                AccountNo = x.Account.AccountNo,
                AccountName = x.Account.Name,
                AddressNo = x.AddressId.HasValue ? x.Address.AddressNo : "",
                AddressName = x.AddressId.HasValue ? x.Address.Name : "",
                LastBatchDate = x.LastBatchDate,
                LastCeditCardTransactionDate = x.LastCeditCardTransactionDate,
                LastCollectionDate = x.LastCollectionDate,
                LastContractDate = x.LastContractDate,
                LastInvoiceDate = x.LastInvoiceDate,
                LastMaterialJobDate = x.LastMaterialJobDate,
                LastMaterialOrderDate = x.LastMaterialOrderDate,
                LastModified = x.LastModified,
                LastPaymentDate = x.LastPaymentDate,
                LastQuoteDate = x.LastQuoteDate,
                LastSkipJobDate = x.LastSkipJobDate,
                LastSkipOrderDate = x.LastSkipOrderDate,
                LastTransactionDate = x.LastTransactionDate,
                LastWeighbridgeJobDate = x.LastWeighbridgeJobDate,
                OverallLastActivityDate = x.OverallLastActivityDate
            });

            // The header row is appended first, so the output always has at least one line even
            // when the tracker has no results.
            CsvBuilder csvBuilder = new CsvBuilder();


            // Header order must match the value order in the loop below: 19 columns, the last
            // ("Captured") holding the run row's LastModified.
            csvBuilder.AppendRecord(new List<string>() {"Account No",
                            "Account Name",
                            "Address No",
                            "Address Name",
                            "LastQuoteDate",
                            "LastBatchDate",
                            "LastSkipOrderDate",
                            "LastSkipJobDate",
                            "LastMaterialOrderDate",
                            "LastMaterialJobDate",
                            "LastWeighbridgeJobDate",
                            "LastContractDate",
                            "LastCollectionDate",
                            "LastTransactionDate",
                            "LastInvoiceDate",
                            "LastPaymentDate",
                            "LastCeditCardTransactionDate",
                            "OverallLastActivityDate",
                            "Captured"}.ToArray());

            // Enumerating r runs the query at this point.
            foreach (var i in r)
            {
                // Convert.ToString turns a null date into an empty field and formats the others
                // with the current culture.
                csvBuilder.AppendRecord(new List<string>() {i.AccountNo,
                                    i.AccountName,
                                    i.AddressNo,
                                    i.AddressName,
                                    Convert.ToString(i.LastQuoteDate),
                                    Convert.ToString(i.LastBatchDate),
                                    Convert.ToString(i.LastSkipOrderDate),
                                    Convert.ToString(i.LastSkipJobDate),
                                    Convert.ToString(i.LastMaterialOrderDate),
                                    Convert.ToString(i.LastMaterialJobDate),
                                    Convert.ToString(i.LastWeighbridgeJobDate),
                                    Convert.ToString(i.LastContractDate),
                                    Convert.ToString(i.LastCollectionDate),
                                    Convert.ToString(i.LastTransactionDate),
                                    Convert.ToString(i.LastInvoiceDate),
                                    Convert.ToString(i.LastPaymentDate),
                                    Convert.ToString(i.LastCeditCardTransactionDate),
                                    Convert.ToString(i.OverallLastActivityDate),
                                    Convert.ToString(i.LastModified)}.ToArray());
            }

            // Quoting and separators are left to CsvBuilder.
            return csvBuilder.ToString();
        }

        /// <summary>
        /// Soft-deletes every category of record flagged on the tracker for one account and
        /// address, along with child rows, logging each row and pushing changes to the web portal
        /// when webEnabled. Nothing is submitted here, so the caller must call SubmitChanges on dc.
        /// keepAccounts is only consulted for payments and must not be null when payments are
        /// cleared.
        /// </summary>
        private static void DeleteRecords(Tracker tracker, int? accountId, int? addressId, bool webEnabled, string[] keepAccounts, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext sdc)
        {
            // Log text template: the category name and its reference, such as "Data Clean Up -
            // Delete Quote, Ref 42".
            var m1 = "Data Clean Up - Delete {0}, Ref {1}";

            // Contacts are matched on both account and address ids.
            if (tracker.ClearContacts)
            {
                // Each flagged category queries only rows not yet deleted, so already deleted rows
                // are neither re-stamped nor logged again.
                foreach (var c in dc.Contacts.Where(x => x.Deleted == false && x.AccountId == accountId && x.AddressId == addressId))
                {
                    c.Deleted = true;
                    c.LastModified = DateTime.Now;
                    c.LastModifiedUser = user;
                    // The portal send happens before the log entry here; for most other categories
                    // it comes after all children are flagged.
                    if (webEnabled) WebPortalHelper.SendContact(c.Id, user, dc);
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Contact", c.Id), c.AccountId, c.AddressId, Convert.ToString(c.Id), LogType.CONTACT, dc);
                }
            }

            // Quotes match on DeliveryAddressId rather than AddressId.
            if (tracker.ClearQuotes)
            {
                foreach (var q in dc.Quotes.Where(x => x.Deleted == false && (x.AccountId == accountId && x.DeliveryAddressId == addressId)))
                {
                    q.Deleted = true;
                    q.LastModified = DateTime.Now;
                    q.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Quote", q.QuoteNumber), q.AccountId, q.DeliveryAddressId, Convert.ToString(q.Id), LogType.QUOTE, dc);
                    // Quote items are logged with the parent quote number as reference and their
                    // own id as the record id.
                    foreach (var i in q.QuoteItems.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Quote Item", q.QuoteNumber), q.AccountId, q.DeliveryAddressId, Convert.ToString(i.Id), LogType.QUOTE, dc);
                    }

                    // Sent once per quote, after the quote and all of its items are flagged.
                    if (webEnabled) WebPortalHelper.SendQuote(q.Id, user, dc);
                }
            }

            // Each batch ticket also flags its parent Batch, so a batch is deleted when any one of
            // its tickets matches.
            if (tracker.ClearBatches)
            {
                foreach (var b in dc.BatchTickets.Where(x => x.Deleted == false && (x.AccountId == accountId && x.AddressId == addressId)))
                {
                    b.Deleted = true;
                    b.LastModified = DateTime.Now;
                    b.LastModifiedUser = user;
                    // No null check is made on Batch, so every matched ticket needs a parent
                    // batch.
                    b.Batch.Deleted = true;
                    b.Batch.LastModified = DateTime.Now;
                    b.Batch.LastModifiedUser = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Batch Ticket", b.TicketNo), b.AccountId, b.AddressId, Convert.ToString(b.Id), LogType.BATCH, dc);
                }
            }

            // Skip orders and their active charges are flagged together; skip jobs are a separate
            // flag.
            if (tracker.ClearSkipOrders)
            {
                foreach (var o in dc.SkipOrders.Where(x => x.Deleted == false && (x.AccountId == accountId && x.AddressId == addressId)))
                {
                    o.Deleted = true;
                    o.LastModified = DateTime.Now;
                    o.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Skip Order", o.OrderNo), o.AccountId, o.AddressId, Convert.ToString(o.Id), LogType.SKIPORDER, dc);
                    foreach(var i in o.SkipOrderCharges.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Skip Order Charge", o.OrderNo), o.AccountId, o.AddressId, Convert.ToString(i.Id), LogType.SKIPORDER, dc);

                    }
                    if (webEnabled) WebPortalHelper.SendSkipOrder(o.Id, user, dc);
                }
            }

            // Skip jobs have no account or address of their own and are matched through their
            // parent skip order.
            if (tracker.ClearSkipJobs)
            {
                foreach (var j in dc.SkipJobs.Where(x => x.Deleted == false && (x.SkipOrder.AccountId == accountId && x.SkipOrder.AddressId == addressId)))
                {
                    j.Deleted = true;
                    j.LastModified = DateTime.Now;
                    j.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Skip Job", j.TicketNo), j.SkipOrder.AccountId, j.SkipOrder.AddressId, Convert.ToString(j.Id), LogType.SKIPJOB, dc);
                    foreach (var i in j.SkipJobCharges.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Skip Job Charge", j.TicketNo), j.SkipOrder.AccountId, j.SkipOrder.AddressId, Convert.ToString(i.Id), LogType.SKIPJOB, dc);
                        // A charge's permit is flagged only when PermitId is set, and is logged
                        // under the parent job's ticket number.
                        if (i.PermitId.HasValue)
                        {
                            i.Permit.Deleted = true;
                            i.Permit.LastModified = DateTime.Now;
                            i.Permit.LastModifiedBy = user;
                            LogHelper.Log(LogAction.DELETE, string.Format(m1, "Skip Job Permit", j.TicketNo), j.SkipOrder.AccountId, j.SkipOrder.AddressId, Convert.ToString(i.Permit.Id), LogType.SKIPJOB, dc);
                        }
                    }
                    // Sent after the job, its charges and their permits are flagged.
                    if (webEnabled) WebPortalHelper.SendSkipJob(j.Id, user, true, dc);
                }
            }

            // Material orders and their active items; material jobs are handled under their own
            // flag.
            if (tracker.ClearMaterialOrders)
            {
                foreach (var mo in dc.MaterialOrders.Where(x => x.Deleted == false && (x.AccountId == accountId && x.AddressId == addressId)))
                {
                    mo.Deleted = true;
                    mo.LastModified = DateTime.Now;
                    mo.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Material Order", mo.OrderNo), mo.AccountId, mo.AddressId, Convert.ToString(mo.Id), LogType.MATERIALORDER, dc);
                    foreach(var i in mo.MaterialOrderItems.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Material Order Item", mo.OrderNo), mo.AccountId, mo.AddressId, Convert.ToString(i.Id), LogType.MATERIALORDER, dc);
                    }
                    if (webEnabled) WebPortalHelper.SendMaterialOrder(mo.Id, user, true, dc);
                }
            }

            // Material jobs are matched through their parent material order's account and address.
            if (tracker.ClearMaterialJobs)
            {
                foreach (var mj in dc.MaterialJobs.Where(x => x.Deleted == false && (x.MaterialOrder.AccountId == accountId && x.MaterialOrder.AddressId == addressId)))
                {
                    mj.Deleted = true;
                    mj.LastModified = DateTime.Now;
                    mj.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Material Job", mj.TicketNo), mj.MaterialOrder.AccountId, mj.MaterialOrder.AddressId, Convert.ToString(mj.Id), LogType.MATERIALJOB, dc);
                    foreach(var i in mj.MaterialJobItems.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        // Material job items record the change in LastUpdated and LastUpdatedBy
                        // instead of LastModified fields.
                        i.LastUpdated = DateTime.Now;
                        i.LastUpdatedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Material Job Item", mj.TicketNo), mj.MaterialOrder.AccountId, mj.MaterialOrder.AddressId, Convert.ToString(i.Id), LogType.MATERIALJOB, dc);
                    }
                    if (webEnabled) WebPortalHelper.SendMaterialJob(mj.Id, user, true, true, dc);
                }
            }

            // Weighbridge jobs and their items are flagged and logged with no web portal send.
            if (tracker.ClearWeighbridgeJobs)
            {
                foreach (var wj in dc.WeighbridgeJobs.Where(x => x.Deleted == false && (x.AccountId == accountId && x.AddressId == addressId)))
                {
                    wj.Deleted = true;
                    wj.LastModified = DateTime.Now;
                    wj.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Weighbridge Job", wj.TicketNo), wj.AccountId, wj.AddressId, Convert.ToString(wj.Id), LogType.WEIGHBRIDGEJOB, dc);
                    foreach(var i in wj.WeighbridgeJobItems.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Weighbridge Job Item", wj.TicketNo), wj.AccountId, wj.AddressId, Convert.ToString(i.Id), LogType.WEIGHBRIDGEJOB, dc);
                    }
                }
            }

            // RMC orders are cleared three levels deep: order, its items, and each item's
            // sub-items, with no web portal send.
            if (tracker.ClearRMCOrders)
            {
                foreach (var rmco in dc.RMCOrders.Where(x => x.Deleted == false && (x.AccountId == accountId && x.AddressId == addressId)))
                {
                    rmco.Deleted = true;
                    rmco.LastModified = DateTime.Now;
                    rmco.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "RMC Order", rmco.OrderNo), rmco.AccountId, rmco.AddressId, Convert.ToString(rmco.Id), LogType.RMCORDER, dc);
                    foreach (var i in rmco.RMCOrderItems.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "RMC Order Item", rmco.OrderNo), rmco.AccountId, rmco.AddressId, Convert.ToString(i.Id), LogType.RMCORDER, dc);
                        // Sub-items are logged with the order number as reference and their own id
                        // as the record id.
                        foreach(var ii in i.RMCOrderItemItems.Where(x => !x.Deleted))
                        {
                            ii.Deleted = true;
                            ii.LastModified = DateTime.Now;
                            ii.LastModifiedBy = user;
                            LogHelper.Log(LogAction.DELETE, string.Format(m1, "RMC Order Item Item", rmco.OrderNo), rmco.AccountId, rmco.AddressId, Convert.ToString(ii.Id), LogType.RMCORDER, dc);
                        }
                    }
                }
            }

            // RMC jobs are matched through their parent RMC order, then cleared three levels deep
            // like orders.
            if (tracker.ClearRMCJobs)
            {
                foreach (var rmcj in dc.RMCJobs.Where(x => x.Deleted == false && (x.RMCOrder.AccountId == accountId && x.RMCOrder.AddressId == addressId)))
                {
                    rmcj.Deleted = true;
                    rmcj.LastModified = DateTime.Now;
                    rmcj.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "RMC Job", rmcj.TicketNo), rmcj.RMCOrder.AccountId, rmcj.RMCOrder.AddressId, Convert.ToString(rmcj.Id), LogType.RMCJOB, dc);
                    foreach (var i in rmcj.RMCJobItems.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        // Like material job items, RMC job items use the LastUpdated fields.
                        i.LastUpdated = DateTime.Now;
                        i.LastUpdatedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "RMC Job Item", rmcj.TicketNo), rmcj.RMCOrder.AccountId, rmcj.RMCOrder.AddressId, Convert.ToString(i.Id), LogType.RMCJOBITEM, dc);
                        foreach(var ii in i.RMCJobItemItems.Where(x => !x.Deleted))
                        {
                            ii.Deleted = true;
                            ii.LastModified = DateTime.Now;
                            ii.LastModifiedBy = user;
                            LogHelper.Log(LogAction.DELETE, string.Format(m1, "RMC Job Item Item", rmcj.TicketNo), rmcj.RMCOrder.AccountId, rmcj.RMCOrder.AddressId, Convert.ToString(ii.Id), LogType.RMCJOBITEM, dc);
                        }
                    }
                    // Sent once per RMC job after all its item levels are flagged.
                    if (webEnabled) WebPortalHelper.SendRMCJob(rmcj.Id, user, true, true, dc);
                }
            }

            // Clearing a contract cascades to its items and, under each item, to action events,
            // product contracts with their bins, and collections, regardless of the
            // ClearCollections flag.
            if (tracker.ClearContracts)
            {
                foreach (var c in dc.TradeContracts.Where(x => x.Deleted == false && (x.AccountId == accountId && x.AddressId == addressId)))
                {
                    c.Deleted = true;
                    c.LastModified = DateTime.Now;
                    c.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Trade Contract", c.ContractNo), c.AccountId, c.AddressId, Convert.ToString(c.Id), LogType.TRADECONTRACT, dc);
                    foreach (var ci in c.TradeContractItems.Where(x => !x.Deleted))
                    {
                        // Contract items only have Deleted set; no modified stamp is written for
                        // them.
                        ci.Deleted = true;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Trade Contract Item", c.ContractNo), c.AccountId, c.AddressId, Convert.ToString(ci.Id), LogType.TRADECONTRACTITEM, dc);
                        foreach (var ae in ci.ActionEvents.Where(x => !x.Deleted))
                        {
                            ae.Deleted = true;
                            ae.LastModified = DateTime.Now;
                            ae.LastModifiedBy = user;
                            LogHelper.Log(LogAction.DELETE, string.Format(m1, "Action Event", c.ContractNo), c.AccountId, c.AddressId, Convert.ToString(ae.Id), LogType.ACTIONEVENT, dc);
                        }
                        foreach (var pc in ci.ProductContracts.Where(x => !x.Deleted))
                        {
                            pc.Deleted = true;
                            pc.LastModified = DateTime.Now;
                            pc.LastModifiedBy = user;
                            LogHelper.Log(LogAction.DELETE, string.Format(m1, "Product Contract", c.ContractNo), c.AccountId, c.AddressId, Convert.ToString(pc.Id), LogType.TRADECONTRACTITEM, dc);
                            // The product contract is sent before its bin is flagged, and the bin
                            // is sent separately afterwards.
                            if (webEnabled) WebPortalHelper.SendProductContract(pc.Id, user, dc);
                            // A bin is flagged only when the product contract has a BinId.
                            if (pc.BinId.HasValue)
                            {
                                pc.Bin.Deleted = true;
                                pc.Bin.LastModified = DateTime.Now;
                                pc.Bin.LastModifiedUser = user;
                                LogHelper.Log(LogAction.DELETE, string.Format(m1, "Product Contract Bin", c.ContractNo), c.AccountId, c.AddressId, Convert.ToString(pc.Bin.Id), LogType.TRADECONTRACTITEM, dc);
                                if (webEnabled) WebPortalHelper.SendBin(pc.Bin.Id, user, dc);
                            }
                        }   
                        // Collections under the contract item are flagged here whatever their own
                        // account and address are.
                        foreach (var cl in ci.Collections.Where(x => !x.Deleted))
                        {
                            cl.Deleted = true;
                            cl.LastModified = DateTime.Now;
                            cl.LastModifiedBy = user;
                            LogHelper.Log(LogAction.DELETE, string.Format(m1, "Collection", cl.Id), cl.AccountId, cl.AddressId, Convert.ToString(cl.Id), LogType.COLLECTION, dc);
                            // The collection send is keyed by the collection's bin id, so every
                            // collection reached here needs a Bin.
                            if (webEnabled) WebPortalHelper.SendCollection(cl.Bin.Id, user, dc);
                        }
                    }
                }
            }

            // Collections matched directly on account and address; this runs after contracts, so
            // collections linked to cleared contracts were already reached above.
            if (tracker.ClearCollections)
            {
                foreach (var c in dc.Collections.Where(x => x.Deleted == false && (x.AccountId == accountId && x.AddressId == addressId)))
                {
                    c.Deleted = true;
                    c.LastModified = DateTime.Now;
                    c.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Collection", c.Id), c.AccountId, c.AddressId, Convert.ToString(c.Id), LogType.COLLECTION, dc);
                    // As above, the send uses the bin id and needs a Bin on each collection.
                    if (webEnabled) WebPortalHelper.SendCollection(c.Bin.Id, user, dc);
                }
            }

            // ExcludeTransactionsAndInvoices overrides this flag; transactions are cleared only
            // when it is false.
            if (tracker.ClearTransactions && !tracker.ExcludeTransactionsAndInvoices)
            {
                foreach (var t in dc.Transactions.Where(x => x.Deleted == false && (x.AccountId == accountId && x.AddressId == addressId)))
                {
                    t.Deleted = true;
                    t.LastModified = DateTime.Now;
                    t.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Transaction", t.TicketNo), t.AccountId, t.AddressId, Convert.ToString(t.Id), LogType.TRANSACTION, dc);
                    foreach (var i in t.TransactionItems.Where(x => !x.Deleted))
                    {
                        i.Deleted = true;
                        i.LastModified = DateTime.Now;
                        i.LastModifiedBy = user;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Transaction Item", t.TicketNo), t.AccountId, t.AddressId, Convert.ToString(i.Id), LogType.TRANSACTIONITEM, dc);
                        foreach(var ci in i.TransactionItemComponents.Where(x => !x.Deleted))
                        {
                            ci.Deleted = true;
                            ci.LastModified = DateTime.Now;
                            ci.LastModifiedBy = user;
                            LogHelper.Log(LogAction.DELETE, string.Format(m1, "Transaction Item Component", t.TicketNo), t.AccountId, t.AddressId, Convert.ToString(ci.Id), LogType.TRANSACTIONITEM, dc);
                        }
                    }
                    // The transaction send takes both the main and the store data context.
                    if (webEnabled) WebPortalHelper.SendTransaction(t.Id, false, user, dc, sdc);
                }
            }

            // Invoices are likewise skipped whenever ExcludeTransactionsAndInvoices is true.
            if (tracker.ClearInvoices && !tracker.ExcludeTransactionsAndInvoices)
            {
                // Invoices have no address of their own: one matches when it belongs to the
                // account and has at least one active item at the address.
                foreach (var i in dc.Invoices.Where(x => x.Deleted == false && (x.AccountId == accountId && x.InvoiceItems.Any(y => y.Deleted == false && y.AddressId == addressId))))
                {
                    i.Deleted = true;
                    i.LastModified = DateTime.Now;
                    i.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Invoice", i.DocumentId), i.AccountId, addressId, Convert.ToString(i.Id), LogType.INVOICE, dc);
                    // Once an invoice matches, all of its active items are flagged, including
                    // items at other addresses, each logged with its own address.
                    foreach (var ii in i.InvoiceItems.Where(x => !x.Deleted))
                    {
                        ii.Deleted = true;
                        LogHelper.Log(LogAction.DELETE, string.Format(m1, "Invoice Item", i.DocumentId), i.AccountId, ii.AddressId, Convert.ToString(ii.Id), LogType.INVOICE, dc);
                    }
                    if (webEnabled) WebPortalHelper.SendInvoice(i.Id, user, dc, sdc);
                }
            }

            // Payments are matched on account only and logged against the address passed in, so
            // every payment of the account is cleared on the first address processed.
            if (tracker.ClearPayments)
            {
                // An empty keepAccounts array applies no exclusion; otherwise payments whose
                // account number is listed are kept.
                foreach (var p in dc.Payments.Where(x => x.Deleted == false && 
                x.AccountId == accountId &&
                (keepAccounts.Length > 0 ? !keepAccounts.Contains(x.Account.AccountNo) : true)
                ))
                {
                    p.Deleted = true;
                    p.LastModified = DateTime.Now;
                    p.LastModifiedBy = user;
                    LogHelper.Log(LogAction.DELETE, string.Format(m1, "Payment", p.Id), p.AccountId, addressId, Convert.ToString(p.Id), LogType.PAYMENT, dc);
                    // Credit card transactions are only reached through cleared payments;
                    // ClearCreditCardTransactions has no effect without ClearPayments.
                    if (tracker.ClearCreditCardTransactions)
                    {
                        foreach (var c in p.CreditCardTransactions.Where(x => !x.Deleted))
                        {
                            c.Deleted = true;
                            c.LastModified = DateTime.Now;
                            c.LastModifiedBy = user;
                            LogHelper.Log(LogAction.DELETE, string.Format(m1, "Credit Card Transaction", c.Id), p.AccountId, addressId, Convert.ToString(c.Id), LogType.PAYMENT, dc);
                        }
                    }
                    // Sent after the payment and any credit card transactions are flagged.
                    if (webEnabled) WebPortalHelper.SendPayment(p.Id, user, dc);
                }
            }
        }
    }
}
