/*
 * Builds filtered, sorted and paged searches over transaction items for a grid, and runs the
 * actions taken from that grid: creating invoices and changing the hold state.
 * GetTransactionsQuery turns a TransactionsSearchParams into a deferred LINQ query over
 * TransactionItems, adding one Where for each criterion that is supplied, and projects the result
 * into TransactionsItemRowBaseVM. GetTransactionsForGrid extends that query with a user-outlet
 * filter, counts the matches, sorts and pages, and only then runs it and maps each row into
 * display values, with GetInvoicedStatus supplying the invoiced flag. CreateInvoices works one
 * account at a time, drops items found by IsInvoiceInQuery and gathers links from
 * SetInvoiceCreatedLink into one response. ChangeHoldState sets one item's TBC and CreateInvoice
 * flags, saves the change and logs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq.SqlClient;
using System.ServiceModel.Security;
using System.Data.Entity;
using LinqKit;
using FenbeNia.Models.Transactions;
using Zalronia.DataBase;
using Zalronia.Core;
using Zalronia.Core.Invoice;
using FenbeNia.Invoice;
using System.Net.NetworkInformation;
using System.Web.UI.WebControls;
using ZalroniaStoreDatabase;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Stateless helper: every member is static and gets its data context from the caller, so the
    /// caller controls the lifetime of the context and when changes are saved.
    /// </summary>
    public class TransactionsPageHelper
    {
        /// <summary>
        /// Nothing runs against the database here. Each supplied criterion adds a Where, and
        /// successive Where calls combine with AND. Null, empty or false criteria add nothing, so a
        /// parameter object with nothing set returns every item, deleted ones included unless
        /// ShowDeleted says otherwise.
        /// </summary>
        public static IQueryable<TransactionsItemRowBaseVM> GetTransactionsQuery(TransactionsSearchParams param, ZalroniaDataContext dc)
        {
            var qry = from t in dc.TransactionItems select t;

            // Any value other than "0" or "2", null included, adds no filter, so deleted and
            // non-deleted items both come back.
            switch (param.ShowDeleted)
            {
                case "0":       //Non Deleted
                    qry = from t in qry where t.Deleted == false select t;
                    break;
                case "2":       //Deleted Only
                    qry = from t in qry where t.Deleted == true select t;
                    break;
            }

            // EventTypeIds must not be null, because Count is read directly; an empty list means
            // no event-type restriction.
            if (param.EventTypeIds.Count > 0)
            {
                qry = qry.Where(t => param.EventTypeIds.Contains(t.Transaction.EventTypeId.Value));
            }
            if (param.EventItemTypeId != null)
            {
                qry = qry.Where(t => t.EventItemTypeId == param.EventItemTypeId);
            }

            if (param.FromDate != null)
            {
                qry = qry.Where(t => t.Transaction.EventTimestamp >= param.FromDate);
            }
            if (param.ToDate != null)
            {
                // Upper bound is exclusive at the start of the following day, so the whole ToDate
                // day is included when ToDate holds a midnight time. For example, ToDate of 10
                // March gives EventTimestamp < 11 March 00:00, which keeps an event at 10 March
                // 23:59.
                qry = qry.Where(t => t.Transaction.EventTimestamp < param.ToDate.Value.AddDays(1));
            }

            if (param.DocumentId != null)
            {
                qry = qry.Where(t => t.Invoice.DocumentId == param.DocumentId);
            }
            if (param.ProductId != null)
            {
                qry = qry.Where(t => t.ProductId == param.ProductId);
            }
            if (!String.IsNullOrWhiteSpace(param.WasteTypeCode))
            {
                qry = qry.Where(t => t.WasteType == param.WasteTypeCode);
            }
            if (!String.IsNullOrWhiteSpace(param.UnitOfSaleCode))
            {
                qry = qry.Where(t => t.UnitOfSaleCode == param.UnitOfSaleCode);
            }

            //only restrict by outlet if there are outlets
            if (param.OutletIds.Any())
            {
                // Once any outlet ids are given, items with no OutletId are excluded along with
                // items whose outlet is not in the list.
                qry = qry.Where(t => t.OutletId != null && param.OutletIds.Contains(t.OutletId.Value) == true);
            }

            if (param.AddressId != null)
            {
                qry = qry.Where(t => t.Transaction.AddressId == param.AddressId);
            }

            if (param.AccountId != null)
            {
                qry = qry.Where(t => t.Transaction.AccountId == param.AccountId);
            }
            if (param.TransactionTBC)
            {
                qry = qry.Where(t => t.TBC == true);
            }
            if (param.TransactionInQuery)
            {
                qry = qry.Where(t => t.InQueryTypeId != null);
            }
            if (param.ExcludeInternalItems)
            {
                // A null Internal flag on the account counts as not internal, so those items stay
                // in.
                qry = qry.Where(t => t.Transaction.Account.Internal == null || t.Transaction.Account.Internal == false);
            }

            // Numeric mode compares ticket numbers as Int64, so "99" < "100" holds, which a string
            // comparison would not give. Alphanumeric mode can only do a substring match, because
            // its values may not convert to a number.
            if (!param.TicketNoIsAlphanumeric)
            {
                if (param.TicketNoStart != null)
                {
                    // The value compared is OriginalTicketNo when IgnoreOriginalTicketNo is false
                    // and OriginalTicketNo is non-empty; otherwise it is TicketNo. An exact string
                    // match on OriginalTicketNo also passes. Example: TicketNoStart 100 with
                    // OriginalTicketNo "120" and TicketNo "5" is kept, because 120 >= 100.
                    qry = qry.Where(t => (param.IgnoreOriginalTicketNo == false && t.Transaction.OriginalTicketNo != "" && t.Transaction.OriginalTicketNo != null ? Convert.ToInt64(t.Transaction.OriginalTicketNo) : Convert.ToInt64(t.Transaction.TicketNo)) >= param.TicketNoStart
                                       || t.Transaction.OriginalTicketNo == param.TicketNoStart.ToString()
                    );
                }
                // Mirrors the start bound and uses the same choice of ticket field; with start 100
                // and end 200, the effective ticket number must fall within 100..200 inclusive.
                if (param.TicketNoEnd != null)
                {
                    qry = qry.Where(t => (param.IgnoreOriginalTicketNo == false && t.Transaction.OriginalTicketNo != "" && t.Transaction.OriginalTicketNo != null ? Convert.ToInt64(t.Transaction.OriginalTicketNo) : Convert.ToInt64(t.Transaction.TicketNo)) <= param.TicketNoEnd
                                      || t.Transaction.OriginalTicketNo == param.TicketNoEnd.ToString()
                                );
                }
            }
            else   //if the ticket no is alphanumeric we only search on the TicketNoStart Field passed in
            {
                if (!string.IsNullOrEmpty(param.TicketNoStartString))
                {
                    // With an original ticket number in use, a match on either OriginalTicketNo or
                    // TicketNo passes; otherwise only TicketNo is searched. The match is on a
                    // substring, so "12" finds "A123".
                    qry = qry.Where(t => param.IgnoreOriginalTicketNo == false && t.Transaction.OriginalTicketNo != null && t.Transaction.OriginalTicketNo != "" ? t.Transaction.OriginalTicketNo.Contains(param.TicketNoStartString) || t.Transaction.TicketNo.Contains(param.TicketNoStartString) : t.Transaction.TicketNo.Contains(param.TicketNoStartString));
                }
            }

            if (!String.IsNullOrWhiteSpace(param.BuyOrSell))
            {
                // BuyOrSell is turned into a single char once, outside the expression, with 'S'
                // passed to ToDefaultedChar, so the query compares against a char constant.
                var buyOrSellChar = param.BuyOrSell.ToDefaultedChar('S');
                qry = qry.Where(t => t.ProductPriceBuyOrSell == buyOrSellChar);
            }

            // This exact-match filter is added on top of any earlier ticket filter. In
            // alphanumeric mode it is ANDed with the substring filter, so only exact matches on
            // TicketNo, OriginalTicketNo or WeighbridgeBatchTicketNo survive.
            if (!string.IsNullOrWhiteSpace(param.TicketNoStartString) && param.TicketNoStart == null)
            {
                qry = qry.Where(t => t.Transaction.TicketNo == param.TicketNoStartString ||
                                     t.Transaction.OriginalTicketNo == param.TicketNoStartString ||
                                     t.Transaction.WeighbridgeBatchTicketNo == param.TicketNoStartString);
            }

            if (!String.IsNullOrWhiteSpace(param.VehicleReg))
            {
                var reg = param.VehicleReg.ToLower();
                // Both sides are lower-cased, so "AB12CDE" matches a stored "ab12cde".
                qry = qry.Where(t => t.Transaction.VehicleReg.ToLower() == reg);
            }

            if (param.IgnoreTicketNos.Any())
            {
                // Besides dropping the listed ticket numbers, this also drops every item whose
                // TicketNo is empty.
                qry = qry.Where(t => t.Transaction.TicketNo != "" && param.IgnoreTicketNos.Contains(t.Transaction.TicketNo) == false);
            }
            if (param.ShowInvoiced != null)
            {
                // True keeps only items that have an InvoiceId; false keeps only items that have
                // none.
                qry = qry.Where(t => t.InvoiceId.HasValue == param.ShowInvoiced);
            }
            if (param.CanInvoice != null)
            {
                qry = qry.Where(t => t.CreateInvoice == param.CanInvoice);
            }

            if (param.FromPortal != null)
            {
                if (param.FromPortal == true)
                {
                    qry = qry.Where(t => t.PortalCreated == true);
                }
                else
                {
                    qry = qry.Where(t => t.PortalCreated == false || t.PortalCreated == null);
                }
            }

            // UserCompanyId takes precedence; CompanyId is used only when UserCompanyId is null.
            if (param.UserCompanyId != null)
            {
                qry = qry.Where(t => t.CompanyId == param.UserCompanyId);
            }
            else if (param.CompanyId != null)
            {
                qry = qry.Where(t => t.CompanyId == param.CompanyId);
            }

            if (param.SelfContainedChargeRunTrackerId != null)
            {
                // Filters through a subquery on SelfContainedChargeItems, counting only
                // non-deleted charge items of the given tracker.
                qry = qry.Where(t => dc.SelfContainedChargeItems.Where(a => a.Deleted == false && a.TrackerId == param.SelfContainedChargeRunTrackerId).Select(a => a.TransactionItemId).Contains(t.Id));
            }

            if (param.BatchId != null)
            {
                qry = qry.Where(t => t.Transaction.BatchId == param.BatchId);
            }

            if (!(String.IsNullOrWhiteSpace(param.FreeText)))
            {

                // The predicate starts as always-false and each enabled field is ORed onto it. If
                // FreeText is given but no FreeText_Search flag is true, the predicate stays false
                // and the query returns no rows.
                Expression<Func<TransactionItem, bool>> predicateFilter = PredicateBuilder.False<TransactionItem>();

                if (param.FreeText_SearchAccountName == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.AccountName.Contains(param.FreeText));
                }

                if (param.FreeText_SearchAccountNo == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.AccountCode.Contains(param.FreeText));
                }

                if (param.FreeText_SearchCollectionAddressName == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.CollectionAddressName.Contains(param.FreeText));
                }

                if (param.FreeText_SearchCollectionAddressNo == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.CollectionAddressNo.Contains(param.FreeText));
                }

                if (param.FreeText_SearchCollectionAddress1 == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.CollectionAddress1.Contains(param.FreeText));
                }

                if (param.FreeText_SearchCollectionAddress2 == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.CollectionAddress2.Contains(param.FreeText));
                }

                if (param.FreeText_SearchCollectionPostcode == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.CollectionPostcode.Contains(param.FreeText));
                }

                if (param.FreeText_SearchCustomerOrderNo == true)
                {
                    // One flag covers three order-number fields: transaction customer order,
                    // contract order and contract item order.
                    predicateFilter = predicateFilter.Or(t => t.Transaction.CustomerOrderNo.Contains(param.FreeText) || t.Transaction.ContractOrderNo.Contains(param.FreeText) || t.Transaction.ContractItemOrderNo.Contains(param.FreeText));
                }

                if (param.FreeText_SearchTicketNo == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.TicketNo.Contains(param.FreeText));
                }

                if (param.FreeText_SearchOriginalTicketNo == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.OriginalTicketNo.Contains(param.FreeText));
                }

                if (param.FreeText_SearchHaulierRef == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.HaulierRef.Contains(param.FreeText));
                }

                if (param.FreeText_SearchBatchTicketNo == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.WeighbridgeBatchTicketNo.Contains(param.FreeText));
                }

                if (param.FreeText_SearchSupplierFromTicketNo == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.SupplierFromTicketNo.Contains(param.FreeText));
                }

                if (param.FreeText_SearchTransactionAssociatedTicketNos == true)
                {
                    // Matches when any associated ticket number of the transaction contains the
                    // text.
                    predicateFilter = predicateFilter.Or(t => t.Transaction.TransactionAssociatedTicketNos.Any(a => a.Value.Contains(param.FreeText)));
                }

                if (param.FreeText_SearchTipTicketNo == true)
                {
                    predicateFilter = predicateFilter.Or(t => t.Transaction.TippTicketNo.Contains(param.FreeText));
                }

                // The whole OR group is applied as one Where, so it is ANDed with all the earlier
                // filters.
                qry = qry.Where(predicateFilter);
            }

            // The projection stays part of the query and becomes the SELECT. UnitPriceOverride
            // wins over UnitPrice when set. Address, order and exception text fields default to ""
            // here, so the grid mapping can concatenate them and test != "" without null checks.
            var trans =
                from t in qry
                select new TransactionsItemRowBaseVM()
                {
                    IsNonFerrous = t.IsNonFerrous,
                    TicketNo = t.Transaction.TicketNo,
                    OriginalTicketNo = t.Transaction.OriginalTicketNo,
                    WeighbridgeBatchTicketNo = t.Transaction.WeighbridgeBatchTicketNo,
                    TippTicketNo = t.Transaction.TippTicketNo,
                    TransactionId = t.TransactionId, Id = t.Id,
                    AddressId = t.Transaction.AddressId, EventTimestamp = t.Transaction.EventTimestamp,
                    OutletCode = t.OutletCode, OutletId = t.OutletId,
                    ProductId = t.ProductId, ProductCode = t.ProductCode, ProductDescription = t.ProductDescription,
                    UnitOfSaleCode = t.UnitOfSaleCode, Quantity = t.Quantity,
                    Netweight = t.Netweight, Grossweight = t.Grossweight, Tareweight = t.Tareweight,
                    CreateInvoice = t.CreateInvoice,
                    CreateInvoiceSelfBill = t.CreateInvoiceSelfBill,
                    CreateInvoicePurchase = t.CreateInvoicePurchase,
                    CreateSpreaderSelfBill = t.CreateSpreaderSelfBill,
                    HaulierSelfBilledDocId = t.HaulierSelfBilledDocId,
                    InvoiceId = t.InvoiceId,
                    PurchaseDocId = t.PurchaseDocId,
                    DocumentId = t.Invoice.DocumentId,
                    UnitPrice = t.UnitPriceOverride ?? t.UnitPrice,
                    VatRate = t.VatRate,
                    HaulSellUnitPrice = t.HaulSellUnitPrice, Tax = t.Tax, TotalPrice = t.TotalPrice,
                    EventTypeId = t.Transaction.EventTypeId,
                    EventItemTypeId = t.EventItemTypeId,
                    WasteType = t.WasteType,
                    CreditTransactionItemId = t.CreditTransactionItemId,
                    TBC = t.TBC,
                    TotalProductPrice = t.TotalProductPrice,
                    ProductPrice = t.ProductPrice,
                    ProductPriceBuyOrSell = t.ProductPriceBuyOrSell,
                    SpreadingSelfBilledDocId = t.SpreadingSelfBilledDocId,
                    Deleted = t.Deleted,
                    AccountId = t.Transaction.AccountId,
                    AccountCode = t.Transaction.AccountCode,
                    AccountName = t.Transaction.AccountName,
                    CollectionAddressNo = t.Transaction.CollectionAddressNo,
                    CollectionAddressName = t.Transaction.CollectionAddressName ?? "",
                    CollectionAddress1 = t.Transaction.CollectionAddress1 ?? "",
                    CollectionAddress2 = t.Transaction.CollectionAddress2 ?? "",
                    CollectionAddress3 = t.Transaction.CollectionAddress3 ?? "",
                    CollectionPostcode = t.Transaction.CollectionPostcode ?? "",
                    TransCustomerOrderNo = t.Transaction.CustomerOrderNo ?? "",
                    TransItemCustomerOrderNo = t.CustomerOrderNo ?? "",
                    ExceptionText = t.Transaction.ExceptionText ?? "",
                    SurchargeBuyOrSell = t.SurchargeBuyOrSell,
                    PortalCreated = t.PortalCreated,
                    CHUnitPrice = t.CHUnitPrice,
                    ZoneCode = t.ZoneCode,
                    VatCode = t.VatCode,
                    HaulSellPrice = t.HaulSellPrice,
                    CHBuyPrice = t.CHBuyPrice, 
                    VehicleReg = t.Transaction.VehicleReg,
                    VehicleDriver = t.Transaction.VehicleDriver, 
                    PermitRequired =t.Transaction.PermitRequired,
                    ExtraRef1 = t.Transaction.ExtraRef1,
                    EWCCode = t.EWCCode,
                    InQuery = t.InQueryTypeId
                };
            // Returned unexecuted, so callers can add filters, counting, sorting and paging that
            // still run in the database.
            return trans;
        }

        /// <summary>
        /// The order matters: filter, then count, then sort, then page, then execute. The count
        /// therefore covers every matching row, not just one page.
        /// </summary>
        public static TransactionsGridVM GetTransactionsForGrid(TransactionsSearchParams param, GridParams gridParams, ZalroniaDataContext dc)
        {
            var vm = new TransactionsGridVM();

            //Build a query that is open to filtering.
            var qry = GetTransactionsQuery(param, dc);

            //Filter as required
            if (gridParams.HasUserOutlets)
            {
                // The user-outlet filter is applied before the count, so TotalRowsCount reflects
                // only outlets the user may see; rows with no outlet are excluded when this
                // applies.
                qry = qry.Where(a => a.OutletId != null && gridParams.UserOutlets.Contains(a.OutletId.Value));
            }

            //Then calculate the total number of records that match.
            vm.TotalRowsCount = qry.Count();

            //Sort the qry
            if (String.IsNullOrWhiteSpace(gridParams.SortExpression))
            {
                // Used only when the grid sends no sort expression. A DefaultSortBy value not
                // listed here leaves the query unordered.
                switch (param.DefaultSortBy)
                {
                    case "TicketNo":
                        if (param.TicketNoIsAlphanumeric)
                        {
                            // ThenBy(Id) gives rows that share a ticket number a fixed order, so
                            // paging does not shuffle them between pages.
                            qry = qry.OrderByDescending(x => x.TicketNo).ThenBy(x => x.Id);
                        }
                        else
                        {
                            // Numeric ticket numbers are sorted as Int64, so "100" comes before
                            // "99" in this descending order, the reverse of what string order
                            // would give.
                            qry = qry.OrderByDescending(x => Convert.ToInt64(x.TicketNo)).ThenBy(x => x.Id);
                        }

                        break;
                    case "Date":
                        qry = qry.OrderByDescending(x => x.EventTimestamp);
                        break;
                    case "Id":
                        qry = qry.OrderByDescending(x => x.Id);
                        break;
                    case "OriginalTicketNo":
                        // Sorts on OriginalTicketNo when it is non-empty, otherwise on TicketNo,
                        // both converted to Int64.
                        qry = qry.OrderByDescending(x =>(x.OriginalTicketNo != null && x.OriginalTicketNo != "") ? Convert.ToInt64(x.OriginalTicketNo) : Convert.ToInt64(x.TicketNo));
                        break;
                    case "DateTicketNo":
                        if (param.TicketNoIsAlphanumeric)
                        {
                            qry = qry.OrderByDescending(x => x.EventTimestamp).ThenByDescending(x => x.TicketNo).ThenByDescending(x => x.Id);
                        }
                        else
                        {
                            qry = qry.OrderByDescending(x => x.EventTimestamp).ThenByDescending(x => Convert.ToInt64(x.TicketNo)).ThenByDescending(x => x.Id);
                        }

                        break;
                }
            }
            else
            {
                // A sort expression such as "TotalPrice DESC" gives orderBy "TotalPrice" and
                // orderByDesc true; "TotalPrice" alone sorts ascending.
                var orderBy = gridParams.SortExpression.Replace("DESC", "").Trim();
                bool orderByDesc = gridParams.SortExpression.Contains("DESC");

                // Grid columns are mapped to projected fields, for example "Outlet" to OutletCode
                // and "InvId" to InvoiceId. A name not listed leaves the query unordered.
                switch (orderBy)
                {
                    case "Date":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.EventTimestamp);
                        else qry = qry.OrderBy(t => t.EventTimestamp);
                        break;
                    case "Outlet":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.OutletCode);
                        else qry = qry.OrderBy(t => t.OutletCode);
                        break;
                    case "ProductDescription":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.ProductDescription);
                        else qry = qry.OrderBy(t => t.ProductDescription);
                        break;
                    case "WasteType":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.WasteType);
                        else qry = qry.OrderBy(t => t.WasteType);
                        break;
                    case "Unit":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.UnitOfSaleCode);
                        else qry = qry.OrderBy(t => t.UnitOfSaleCode);
                        break;
                    case "InvId":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.InvoiceId);
                        else qry = qry.OrderBy(t => t.InvoiceId);
                        break;
                    case "HaulSell":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.HaulSellUnitPrice);
                        else qry = qry.OrderBy(t => t.HaulSellUnitPrice);
                        break;
                    case "Tax":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.Tax);
                        else qry = qry.OrderBy(t => t.Tax);
                        break;
                    case "NetWeight":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.Netweight);
                        else qry = qry.OrderBy(t => t.Netweight);
                        break;
                    case "TotalPrice":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.TotalPrice);
                        else qry = qry.OrderBy(t => t.TotalPrice);
                        break;
                    case "TotalProductPrice":
                        if (orderByDesc) qry = qry.OrderByDescending(t => t.TotalProductPrice);
                        else qry = qry.OrderBy(t => t.TotalProductPrice);
                        break;

                }

            }

            // A start index past the total goes back to the first page. For example, with 40 rows
            // and StartIndex 50 the page starts at 0. This changes the caller's gridParams object.
            if (vm.TotalRowsCount < gridParams.StartIndex)
            {
                gridParams.StartIndex = 0;
            }
            //Then retrive a pages amount of results
            qry = qry.Skip(gridParams.StartIndex).Take(gridParams.MaxRows);

            // The query runs here. Everything below works in memory, which is why plain C# such as
            // GetInvoicedStatus and string formatting can be used.
            var fqry = qry.ToList();

            //Map into the VM.
            vm.Rows = fqry.Select(t =>
            {
                // ShowEdit and PurchasingEnabled are passed to each row's constructor.
                var transRow = new TransactionsItemRowVM(param.ShowEdit, param.PurchasingEnabled);

                // Non-ferrous items show the weighbridge batch ticket number in place of their own
                // ticket number.
                transRow.TicketNo = t.IsNonFerrous ? t.WeighbridgeBatchTicketNo : t.TicketNo;
                // TicketNoNumeric is 0 in alphanumeric mode or when TicketNo is empty; otherwise
                // TicketNo is converted to Int64.
                transRow.TicketNoNumeric = !param.TicketNoIsAlphanumeric && t.TicketNo != "" ? Convert.ToInt64(t.TicketNo) : 0;
                transRow.WeighbridgeBatchTicketNo = t.WeighbridgeBatchTicketNo;
                transRow.TippTicketNo = t.TippTicketNo;;

                transRow.TransactionId = t.TransactionId;
                transRow.Id = t.Id;
                transRow.AddId = t.AddressId;
                transRow.Date = t.EventTimestamp;
                transRow.Outlet = t.OutletCode;
                transRow.ProductCode = t.ProductCode;
                transRow.ProductDescription = t.ProductDescription;
                transRow.Unit = t.UnitOfSaleCode;
                transRow.Qty = t.Quantity;
                transRow.NetWeight = t.Netweight;
                transRow.InvId = t.InvoiceId.HasValue ? t.InvoiceId.Value.ToString() : "";
                // Yields "false", "true" or "Both" from the three kinds of billing flags paired
                // with whether each document exists.
                transRow.Invoiced = (GetInvoicedStatus(t.CreateInvoice, t.InvoiceId.HasValue, t.CreateInvoiceSelfBill, t.HaulierSelfBilledDocId.HasValue, t.CreateInvoicePurchase, t.PurchaseDocId.HasValue));
                // Invoiceable when either a sales invoice or a purchase document is required.
                transRow.Invoiceable = t.CreateInvoice || (t.CreateInvoicePurchase);
                // The spreader self-bill flag counts only when lime spreading is enabled.
                transRow.InvoiceableSelfBill = (t.CreateInvoiceSelfBill || (param.EnableLimeSpreading && t.CreateSpreaderSelfBill));
                // The document id is shown only for invoiced items; an invoiced item with no
                // DocumentId shows "".
                transRow.DocumentId = t.InvoiceId.HasValue ? (t.DocumentId.HasValue ? t.DocumentId.Value.ToString() : "") : "";
                transRow.UnitPrice = t.UnitPrice;
                // Formatted with two decimals, so a rate of 20 becomes "20.00".
                transRow.VatRate = $"{t.VatRate:F2}";
                transRow.HaulSell = t.HaulSellUnitPrice;
                transRow.Tax = t.Tax;
                transRow.TotalPrice = t.TotalPrice;
                transRow.Type = (Zalronia.Core.Transaction.EventType?)t.EventTypeId;
                transRow.ItemType = (Zalronia.Core.Transaction.ItemType?)t.EventItemTypeId;
                transRow.WasteType = t.WasteType;
                transRow.HasBeenCredited = t.HasBeenCredited;
                // An item is on hold when it is marked TBC and is not set to create an invoice;
                // OnHoldStatus carries the same test as the text "true" or "false".
                transRow.OnHold = (!t.CreateInvoice && t.TBC) ? true : false;
                transRow.OnHoldStatus = (!t.CreateInvoice && t.TBC) ? "true" : "false";
                // These fields hold CSS display values: the hold control is hidden once the item
                // is invoiced, and the net weight is hidden when there is none.
                transRow.ShowOnHold = t.InvoiceId.HasValue ? "none" : "block";
                transRow.ShowNetWeight = t.Netweight.HasValue ? "block" : "none";
                // Delete is offered only for a non-deleted item with neither an invoice nor a
                // haulier self-billed document.
                transRow.EnableDelete = (!t.Deleted ? ((!t.InvoiceId.HasValue && !t.HaulierSelfBilledDocId.HasValue) ? "block" : "none") : "none");
                transRow.Deleted = t.Deleted ? "True" : "False";
                // Builds a multi-line tooltip: name, first address line and postcode, then a "CON"
                // line only when either order number is non-empty. For example, a transaction
                // order number "PO1" with an empty item order number adds "\nCON PO1 ".
                transRow.ExtraInfo = t.CollectionAddressName + "\n" + t.CollectionAddress1 + "\n" + t.CollectionPostcode +
                                     ((t.TransCustomerOrderNo != "" || t.TransItemCustomerOrderNo != "") ? ("\nCON " + t.TransCustomerOrderNo + " " + t.TransItemCustomerOrderNo) : "");
                // Relies on ExceptionText having been defaulted to "" in the projection, so a
                // missing text shows the plain icon.
                transRow.ExtraInfoIcon = t.ExceptionText != "" ? "icon_info_Red.png" : "icon_info.gif";
                // SurchargeBuyOrSell takes priority; otherwise ProductPriceBuyOrSell is used
                // unless its string form is empty, in which case 'S' is used.
                transRow.BuyOrSell = t.SurchargeBuyOrSell ?? (t.ProductPriceBuyOrSell.ToString() != "" ? t.ProductPriceBuyOrSell : 'S');
                // A null PortalCreated is treated the same as false for both the label and the
                // icon.
                transRow.FromPortal = t.PortalCreated != null ? t.PortalCreated.Value == true ? "From Portal" : "" : "";
                transRow.PortalIcon = t.PortalCreated != null ? t.PortalCreated.Value == true ? "Portal.png" : "Clear.png" : "Clear.png";
                // ProductPrice is shown only for buy ('B') items that have a ProductPrice; every
                // other case shows CHUnitPrice.
                transRow.BPPU = (t.ProductPriceBuyOrSell != 'B' || t.ProductPrice == null) ? t.CHUnitPrice : t.ProductPrice;
                transRow.TotalProductPrice = t.TotalProductPrice;
                transRow.InvoiceId = t.InvoiceId;
                transRow.HaulierSelfBilledDocId = t.HaulierSelfBilledDocId;
                transRow.PurchaseDocId = t.PurchaseDocId;
                transRow.SpreadingSelfBilledDocId = t.SpreadingSelfBilledDocId;
                return transRow;
            }).ToList();

            return vm;
        }

        /// <summary>
        /// Each check that applies overwrites the result of the ones before it, so the purchase
        /// check has the last word. "Both" means one kind of document exists while another required
        /// kind is still missing. Example: invoice true, invoiced false, selfbill true, selfbilled
        /// true gives "Both". With invoice and invoiced both true and nothing else set, the result
        /// is "true".
        /// </summary>
        private static string GetInvoicedStatus(bool invoice, bool invoiced, bool selfbill, bool selfbilled, bool purchase, bool purchased)
        {
            var retVal = "false";

            if (invoice && invoiced)
            {
                retVal = "true";
            }

            if (selfbill && selfbilled)
            {
                if (invoice && !invoiced)
                {
                    retVal = "Both";
                }
                else
                {
                    retVal = "true";
                }
            }

            if (purchase && purchased)
            {
                // && binds tighter than ||, so this reads as (invoice && !invoiced) || (selfbill
                // && !selfbilled).
                if (invoice && !invoiced || selfbill && !selfbilled)
                {
                    retVal = "Both";
                }
                else
                {
                    retVal = "true";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Creates one invoice per distinct account among the given items. Success and Message
        /// collect results across accounts. Message gathers HTML with a line break after each
        /// entry. Success ends up as whatever the last account that set it wrote, so an account
        /// whose items are in query can set false and a later account that is invoiced can set it
        /// back to true.
        /// </summary>
        public static GenericResponse CreateInvoices(long[] transactionItemIds, DateTime? invoiceDate, bool allowCutOffTime, string username, ZalroniaDataContext dc,
                                                    ZalroniaStoreDataContext dcStore)
        {
            GenericResponse retVal = new GenericResponse();
            var allAccountIds = TransactionBase.GetAccountIdsByTransactionItemIds(transactionItemIds, dc);
            // Items can share an account, so the ids are made distinct so that each account is
            // invoiced once.
            var accountIds = allAccountIds.Distinct().ToList();

            if (invoiceDate == null)
            {
                // Without an explicit invoice date, today's date is used, with no time part.
                invoiceDate = DateTime.Today;
            }



            // Run settings are read once and shared by every account's invoice.
            var settings = InvoiceHelper.GetInvoiceRunSettings(allowCutOffTime, dc);


            List<string> errorList = new List<string>();

            foreach (int? id in accountIds)
            {
                var stringsLevel1 = new AddressHelper.GroupingLevel1SubStrings();
                var transItemIds = TransactionHelper.GetTransItemIdsForAccountFromList(id, transactionItemIds, dc);
                // The company code comes from the account's first item.
                var companyCode = TransactionHelper.GetCompanyCodeFromTransItemId(transItemIds.FirstOrDefault(), dc);
                // The earliest and latest event dates of the account's items are passed to the
                // invoice creation call.
                DateTime earliestTimeStampDate = TransactionHelper.GetEarliestEventTimeStampDate(transItemIds, dc);
                DateTime latestTimeStampDate = TransactionHelper.GetLatestEventTimeStampDate(transItemIds, dc);
                var excludedIds = IsInvoiceInQuery(transItemIds, dc);
                long? invoiceId = null;
                // In-query items are removed from this account's list and reported by ticket
                // number, and Success is set to false. The remaining items can still be invoiced.
                if (excludedIds != null && excludedIds.Count > 0)
                {
                    transItemIds = transItemIds.Except(excludedIds).ToList();
                    retVal.Message += $"Transaction no {String.Join(", ", dc.TransactionItems.Where(a => excludedIds.Contains(a.Id) && a.Transaction.Account.Id == id).Select(a => a.Transaction.TicketNo).ToList())} is In Query <br>";
                    retVal.Success = false;
                }
                // When every item was in query, no invoice is created and invoiceId stays null, so
                // no link is added for this account.
                if (transItemIds != null && transItemIds.Count() > 0)
                {
                    // Grouping and output options are fixed here: individual payment, site-level
                    // grouping and invoice output. The same dc is passed in both data context
                    // positions.
                    invoiceId = InvoiceHelper.CreateInvoiceWithTracker(transItemIds.ToArray(), null, id, earliestTimeStampDate, latestTimeStampDate, invoiceDate.Value,
                        PaymentEventType.Individual, null,
                        GroupingLevel1.Site, stringsLevel1, false, false, OutputGrouping.Invoice, companyCode, "", username, settings, dc, dc, dcStore);


                }

                // A created invoice adds a link labelled with the ticket numbers, and Success
                // becomes true.
                if (invoiceId != null)
                {
                    var tickets = TransactionHelper.GetTicketNoFromAccountAndItems(id, transactionItemIds, dc);
                    retVal.Message += SetInvoiceCreatedLink(invoiceId, tickets);
                    retVal.Success = true;
                }

            }
            return retVal;
        }

        /// <summary>
        /// Returns the ids from itemIds whose items have an InQueryTypeId set, in one query; the
        /// list is empty when none are in query.
        /// </summary>
        public static List<long> IsInvoiceInQuery(List<long> itemIds, ZalroniaDataContext dc)
        {
            return dc.TransactionItems.Where(ti => itemIds.Contains(ti.Id) && ti.InQueryTypeId != null).Select(ti => ti.Id).ToList();
        }

        /// <summary>
        /// Returns an HTML anchor to the invoice view page with the invoice id in the query string,
        /// followed by a line break, so the entries can be joined into Message.
        /// </summary>
        private static string SetInvoiceCreatedLink(long? invoiceId, string ticketNo)
        {
            return $"<a href='/Finance/Invoicing/ViewInvoice.aspx?id={invoiceId.ToString()}'>{ticketNo}</a><br/>";
        }

        /// <summary>
        /// True clears TBC and, unless the override flag is set, makes sure CreateInvoice is true.
        /// False sets TBC and, unless overridden, clears CreateInvoice. The override leaves
        /// CreateInvoice as it is. Returns onholdstatus when the item exists; a missing id also
        /// returns false, so the two cases cannot be told apart from the result.
        /// </summary>
        public static bool ChangeHoldState(long transactionItemId, bool onholdstatus, bool transactionSearchCanInvoiceOverride, string user, ZalroniaDataContext dc)
        {
            TransactionItem transItem = dc.TransactionItems.FirstOrDefault(a => a.Id == transactionItemId);
            if (transItem != null)
            {
                if (onholdstatus == true)
                {
                    if (!transactionSearchCanInvoiceOverride)
                    {
                        if (!transItem.CreateInvoice)
                        {
                            transItem.CreateInvoice = true;
                            // The change of CreateInvoice is logged only when the value actually
                            // changes.
                            LoggedDataHelper.LogValue(LogTableType.TransactionItem, transItem.Id.ToString(), "Can Invoice State Set", " - ", onholdstatus.ToString(), dc, true);
                        }
                    }
                    transItem.TBC = false;
                }
                else
                {
                    if (!transactionSearchCanInvoiceOverride)
                    {
                        if (transItem.CreateInvoice)
                        {
                            transItem.CreateInvoice = false;
                            LoggedDataHelper.LogValue(LogTableType.TransactionItem, transItem.Id.ToString(), "Can Invoice State Set", " - ", onholdstatus.ToString(), dc, true);
                        }
                    }
                    transItem.TBC = true;
                }
                // The modification stamp is set on every call, even when no flag value changes.
                transItem.LastModified = DateTime.Now;
                transItem.LastModifiedBy = user;
                dc.SubmitChanges();
                // This log entry is written after SubmitChanges and records the inverse of
                // onholdstatus, which is the new TBC value.
                LoggedDataHelper.LogValue(LogTableType.TransactionItem, transItem.Id.ToString(), "Hold State Set", " - ", (!onholdstatus).ToString(), dc, true);
                return onholdstatus;
            }
            return false;
        }
    }
}
