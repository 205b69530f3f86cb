/*
 * Builds a paged, sorted list of transaction rows from the filter and sort settings held in
 * Config. GetPagedData calls GetPData, which calls GetInnerData. That method calls getParamaters
 * to turn the text filters into a TransactionsSearchParams object, resolving codes to ids through
 * the data context. It then asks TransactionsPageHelper for a query, applies the sort, and lets
 * ToPagedList cut out one page of 50. Items and OutstandingTicketCount are filled as side effects,
 * and the search also writes defaults back into Config.Filters.FreeText and Config.SortWay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using PagedList;
using FenbeNia;
using FenbeNia.Transactions;
using FenbeNia.Models.Transactions;

namespace FenbeNia.Models.Transactions {
    public class Transactionsv2VM {
        /// <summary>
        /// Starts on the list command with a new display config, so Config is not null when the
        /// search reads it.
        /// </summary>
        public Transactionsv2VM() {
            EventCommand = "list";
            Config = new TransactionsDisplayConfig();
        }
        public String EventCommand {
            get;
            set;
        }

        public bool TicketNoIsAlphanumeric {
            get;
            set;
        }

        public bool AllowTicketNoChange {
            get;
            set;
        }

        public IPagedList<TransactionsItemRowBaseVM> Items {
            get;
            set;
        }

        /// <summary>
        /// Set by GetPData to the number of matches across all pages, not the number on the current
        /// page.
        /// </summary>
        public int OutstandingTicketCount {
            get;
            set;
        }

        public TransactionsDisplayConfig Config {
            get;
            set;
        }

        public String InvoiceDate {
            get;
            set;
        }

        /// <summary>
        /// Stores one page of results in Items; pageNo is the one-based page number that PagedList
        /// expects.
        /// </summary>
        public void GetPagedData(ZalroniaDataContext dc, int pageNo) {

            Items = GetPData(dc, pageNo);

        }

        public IPagedList<TransactionsItemRowBaseVM> GetPData(ZalroniaDataContext dc, int pageNo) {

            // The query stays deferred until ToPagedList counts the matches and takes one page of
            // 50. With 120 matches and pageNo 2, the page holds matches 51 to 100 and
            // TotalItemCount is 120.
            IPagedList<TransactionsItemRowBaseVM> ret = GetInnerData(dc).ToPagedList<TransactionsItemRowBaseVM>(pageNo, 50);

            OutstandingTicketCount = ret.TotalItemCount;

            return ret;
        }

        /// <summary>
        /// Each filter left null or empty is skipped, so its parameter keeps its default. Address,
        /// account, product and outlet codes are resolved to ids through dc, while waste type, unit
        /// and vehicle pass through as text.
        /// </summary>
        public TransactionsSearchParams getParamaters(ZalroniaDataContext dc) {
            DateTime? fromDate = null;
            DateTime? toDate = null;
            if (!string.IsNullOrEmpty(Config.Filters.FromDate)) {
                // Convert.ToDateTime parses with the current culture and throws FormatException on
                // text it cannot read, so an unreadable date stops the whole search.
                fromDate = Convert.ToDateTime(Config.Filters.FromDate);
            }
            if (!string.IsNullOrEmpty(Config.Filters.ToDate)) {
                toDate = Convert.ToDateTime(Config.Filters.ToDate);
            }

            int? addressId = null;
            int? accountId = null;
            if (!string.IsNullOrEmpty(Config.Filters.Address)) {
                addressId = AddressHelper.GetAddressIdFromAddressNo(Config.Filters.Address, dc);
            }

            if (!string.IsNullOrEmpty(Config.Filters.Account)) {
                accountId = AccountHelper.GetAccountIdFromAccountNo(Config.Filters.Account, dc, false);
            }

            // Replaces a null FreeText with an empty string in Config itself, so both the stored
            // filter and the parameter stay non-null.
            if (Config.Filters.FreeText == null) {
                Config.Filters.FreeText = "";
            }
            // initialise a parameter object with the data
            TransactionsSearchParams tse = new TransactionsSearchParams {
                FromDate = fromDate,
                ToDate = toDate,
                FreeText = Config.Filters.FreeText,
                AccountId = accountId,
                AddressId = addressId,
                TransactionTBC = Config.Filters.TBC,
                ExcludeInternalItems = Config.Filters.ExcludeInternalItems,
                FreeText_SearchAccountNo = Config.Filters.SearchAccountNo,
                FreeText_SearchAccountName = Config.Filters.SearchAccountName,
                FreeText_SearchCollectionAddressNo = Config.Filters.SearchAddressNo,
                FreeText_SearchCollectionAddressName = Config.Filters.SearchAddressName,
                FreeText_SearchCollectionAddress1 = Config.Filters.SearchAddress1,
                FreeText_SearchCollectionAddress2 = Config.Filters.SearchAddress2,
                FreeText_SearchCollectionPostcode = Config.Filters.SearchPostcode,
                FreeText_SearchTransactionAssociatedTicketNos = Config.Filters.SearchAssociatedTicketNos,
                FreeText_SearchCustomerOrderNo = Config.Filters.SearchCustomerOrderNo,
                FreeText_SearchTicketNo = Config.Filters.SearchTicketNo,
                FreeText_SearchOriginalTicketNo = Config.Filters.SearchOriginalTicketNo,
                FreeText_SearchHaulierRef = Config.Filters.SearchHaulierRef,
                FreeText_SearchBatchTicketNo = Config.Filters.SearchBatchTicketNo,
                FreeText_SearchSupplierFromTicketNo = Config.Filters.SearchSupplierFromTicketNo,
                TransactionInQuery = Config.Filters.InQuery,
                FreeText_SearchTipTicketNo = Config.Filters.SearchTipTicketNo
            };
            // Either flag makes ticket numbers be treated as alphanumeric.
            tse.TicketNoIsAlphanumeric = TicketNoIsAlphanumeric || AllowTicketNoChange;

            if (!string.IsNullOrEmpty(Config.Filters.Product)) {
                tse.ProductId = ProductHelper.GetProductIdFromCode(Config.Filters.Product, dc);
            }
            if (!string.IsNullOrEmpty(Config.Filters.WasteType)) {
                tse.WasteTypeCode = Config.Filters.WasteType;
            }

            if (!string.IsNullOrEmpty(Config.Filters.Unit)) {
                tse.UnitOfSaleCode = Config.Filters.Unit;
            }

            if (!string.IsNullOrEmpty(Config.Filters.Vehicle)) {
                tse.VehicleReg = Config.Filters.Vehicle;
            }

            if (!string.IsNullOrEmpty(Config.Filters.Outlet)) {
                tse.OutletIds = new List<int>();
                tse.OutletIds.Add(OutletHelper.GetOutletIdFromCode(Config.Filters.Outlet, dc).Value);
            }

            if (!string.IsNullOrEmpty(Config.Filters.CanInvoice)) {
                // Both and Yes give true; any other non-empty text, such as No, gives false.
                tse.CanInvoice = (Config.Filters.CanInvoice == "Both" || Config.Filters.CanInvoice == "Yes");
            }

            if (!string.IsNullOrEmpty(Config.Filters.Invoiced)) {
                // Same mapping as CanInvoice.
                tse.ShowInvoiced = (Config.Filters.Invoiced == "Both" || Config.Filters.Invoiced == "Yes");
            }

            tse.TicketNoStartString = Config.Filters.TicketNoStart;
            tse.TicketNoEndString = Config.Filters.TicketNoEnd;

            if (!string.IsNullOrEmpty(Config.Filters.IgnoreRange)) {
                // Splits on commas without trimming, so "A1, A2" adds "A1" and " A2", and a
                // trailing comma adds an empty entry.
                string[] parsed = Config.Filters.IgnoreRange.Split(',');
                foreach (String value in parsed) {
                    tse.IgnoreTicketNos.Add(value);
                }
            }

            if (!string.IsNullOrEmpty(Config.Filters.FromPortal)) {
                // Same Both-or-Yes mapping as CanInvoice.
                tse.FromPortal = (Config.Filters.FromPortal == "Both" || Config.Filters.FromPortal == "Yes");
            }

            if (!string.IsNullOrEmpty(Config.Filters.Deleted)) {
                // Maps the choice to a code string: No to 0, Both to 1, Yes to 2. Any other
                // non-empty text leaves ShowDeleted unchanged.
                switch (Config.Filters.Deleted) {
                    case "No":
                        tse.ShowDeleted = "0";
                        break;
                    case "Both":
                        tse.ShowDeleted = "1";
                        break;
                    case "Yes":
                        tse.ShowDeleted = "2";
                        break;

                }
            } else {
                // An empty filter behaves like No.
                tse.ShowDeleted = "0";
            }

            if (!string.IsNullOrEmpty(Config.Filters.TransactionType)) {
                tse.EventTypeIds = new List<int>();
                // This filter selects one event type, so the list holds a single id.
                tse.EventTypeIds.Add((int)TransactionHelper.GetEventTypeAsType(Config.Filters.TransactionType));
            }

            if (!string.IsNullOrEmpty(Config.Filters.TransactionItemType)) {
                tse.EventItemTypeId = (int)TransactionHelper.GetItemTypeAsType(Config.Filters.TransactionItemType);
            }


            return tse;
        }

        // run the search
        private IQueryable<TransactionsItemRowBaseVM> GetInnerData(ZalroniaDataContext dc) {

            // Add the Search parameters
            TransactionsSearchParams tse = getParamaters(dc);

            var queryResults = TransactionsPageHelper.GetTransactionsQuery(tse, dc);

            // An empty SortWay is saved back into Config as desc, so descending is the default and
            // the config shows it afterwards.
            if (string.IsNullOrEmpty(Config.SortWay))
                Config.SortWay = "desc";

            // Any SortWay other than asc sorts descending, and a SortBy that matches no case, null
            // included, sorts by EventTimestamp. For example, SortBy "Quantity" with SortWay ""
            // sorts by Quantity descending.
            switch (Config.SortBy) {
                case "Ticket No":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.TicketNo) : queryResults.OrderByDescending(a => a.TicketNo));
                    break;
                case "Outlet":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.OutletCode) : queryResults.OrderByDescending(a => a.OutletCode));
                    break;
                case "Product":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.ProductCode) : queryResults.OrderByDescending(a => a.ProductCode));
                    break;
                case "Waste Type":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.WasteType) : queryResults.OrderByDescending(a => a.WasteType));
                    break;
                case "Unit":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.UnitOfSaleCode) : queryResults.OrderByDescending(a => a.UnitOfSaleCode));
                    break;
                case "Account Code":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.AccountCode) : queryResults.OrderByDescending(a => a.AccountCode));
                    break;
                case "Address Name":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.CollectionAddressName) : queryResults.OrderByDescending(a => a.CollectionAddressName));
                    break;
                case "Net Weight":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.Netweight) : queryResults.OrderByDescending(a => a.Netweight));
                    break;
                case "Quantity":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.Quantity) : queryResults.OrderByDescending(a => a.Quantity));
                    break;
                case "Unit Price":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.UnitPrice) : queryResults.OrderByDescending(a => a.UnitPrice));
                    break;
                case "Total Price":
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.TotalPrice) : queryResults.OrderByDescending(a => a.TotalPrice));
                    break;
                default:
                    queryResults = (Config.SortWay == "asc" ? queryResults.OrderBy(a => a.EventTimestamp) : queryResults.OrderByDescending(a => a.EventTimestamp));
                    break;
            }

            return queryResults;
        }

    }
}
