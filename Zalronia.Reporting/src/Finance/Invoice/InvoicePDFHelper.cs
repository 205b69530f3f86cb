/*
 * Turns a list of invoice ids into PDFInvoiceBase.PDFInvoiceItem records for printing or
 * e-mailing. It reads invoices, accounts, lines and transaction tickets through a
 * ZalroniaDataContext, and ticket images through a ZalroniaStoreDataContext. GenerateInvoiceData
 * first sorts the ids with SortInvoiceIdsByLargeRange, then passes them through
 * PreInvoiceShowFilter, which can also mark invoices as printed and save that, and builds one
 * record per id that survives. The ticket-attachment choice is written to static flags on PDFBase
 * rather than returned, so it is shared state that each call overwrites. Options come from a
 * GenerateInvoiceDataSettings, which Get_GenerateInvoiceDataSettingsFromDatabase can fill from
 * stored settings, while GenerateExtraSettings separately loads the page-layout texts and
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using FenbeNia.Finance.Invoice;
using static FenbeNia.Modules.Trade.TradeHelper;
using FenbeNia.Settings;
using FenbeNia.Transactions;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace Zalronia.Reporting.Finance.Invoice
{
    public partial class InvoicePDFHelper
    {
        /// <summary>
        /// Carries only the columns the sort needs, projected inside the query so that ordering the
        /// ids does not load whole invoice rows.
        /// </summary>
        public class InvoiceSorter
        {
            public long? DocumentId { get; set; }
            public long InvoiceId { get; set; }
            /// <summary>
            /// Read through the Account relation inside the query, so an invoice without an account
            /// gives null here and sorts first by account code.
            /// </summary>
            public string AccountCode { get; set; }
            public string SelfBillCode { get; set; }
        }

        public static List<PDFInvoiceBase.PDFInvoiceItem> GenerateInvoiceData(List<long> invoiceIds, bool showEmailedInvoices, bool includeAccountNoPrint, PDFBase.FormatType formatType, GenerateInvoiceDataSettings settings, string user, DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // This overload never marks invoices as printed.
            return GenerateInvoiceData(invoiceIds, showEmailedInvoices, includeAccountNoPrint, formatType, false, settings, user, dc, dcImage);
        }

        /// <summary>
        /// One printable item per invoice that passes PreInvoiceShowFilter, in the configured
        /// printing order: header totals, account and address, a product line per invoice item
        /// and per transaction item invoiced on it, and the tickets of its transactions. As the
        /// setting of the format says, the tickets are attached one by one (PDFBase.AttachTickets)
        /// or, with GenerateInvoiceTicketsAsOneItem, as one summary (PDFBase.AttachTicketsGlobal).
        /// </summary>
        public static List<PDFInvoiceBase.PDFInvoiceItem> GenerateInvoiceData(List<long> invoiceIds, bool showEmailedInvoices, bool includeAccountNoPrint, PDFBase.FormatType formatType, bool setInvoiceAsPrintedOnView, GenerateInvoiceDataSettings settings, string user, DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var items = new List<PDFInvoiceBase.PDFInvoiceItem>();
            // Print and every format other than Email take the print setting.
            var attachTickets = formatType == PDFBase.FormatType.Email ? settings.AttachTicketsToEmailInvoice : settings.AttachTicketsToPrintInvoice;
            // Both flags are rewritten on every call, so whichever call ran last decides. At most
            // one can be true, and both are false when the attach setting for the format is off.
            PDFBase.AttachTickets = attachTickets && !settings.GenerateInvoiceTicketsAsOneItem;
            PDFBase.AttachTicketsGlobal = attachTickets && settings.GenerateInvoiceTicketsAsOneItem;
            // The false argument selects the printing-order sort rather than the self-bill one.
            // Ids with no invoice row come back absent, since the sort returns only the rows its
            // queries found.
            var sortedIds = SortInvoiceIdsByLargeRange(invoiceIds, false, settings.InvoicePrintingOrder, dc);
            // Filtering runs after sorting and keeps the sorted order. With
            // setInvoiceAsPrintedOnView it also writes IsPrinted to the database before any record
            // is built.
            foreach (var id in PreInvoiceShowFilter(sortedIds, showEmailedInvoices, includeAccountNoPrint, setInvoiceAsPrintedOnView, dc))
            {
                var invoice = dc.Invoices.FirstOrDefault(a => a.Id == id);
                // A missing invoice yields no record rather than an error.
                if (invoice == null)
                {
                    continue;
                }

                // InvoiceId falls back to 0 when there is no document number, while InvoiceNo
                // keeps the null. Missing dates become today's date. VatRate tries the invoice,
                // then the settings default, then 0, so with settings from the database an invoice
                // without a rate gets 20.0. CreditNote is true only for run type "C". For InvType,
                // a frequency id with no named FrequencyType member becomes its digits through
                // ToString, which never contain "Advance", so it counts as arrears.
                var item = new PDFInvoiceBase.PDFInvoiceItem
                {
                    Id = invoice.Id,
                    InvoiceId = invoice.DocumentId ?? 0,
                    InvoiceNo = invoice.DocumentId,
                    OriginalInvoiceDocumentId = invoice.OriginalDocumentId,
                    InvoiceDate = invoice.InvoiceDate ?? DateTime.Today,
                    FromDate = invoice.FromDate ?? DateTime.Today,
                    ToDate = invoice.ToDate ?? DateTime.Today,
                    GroupingLevel1 = invoice.GroupingLevel1,
                    GroupingLevel2 = invoice.GroupingLevel2,
                    OutputGrouping = invoice.OutputGrouping ?? 0,
                    OutputGroupingTrade = invoice.OutputGroupingTrade,
                    ContractNo = invoice.ThirdPartyContractNo,
                    CreditNote = invoice.RunType == "C",
                    CreditReason = invoice.CreditReason,
                    CreditReasonLookup = dc.CreditReasons.Where(a => a.Id == invoice.CreditReasonId).Select(a => a.Description).FirstOrDefault(),
                    InvoiceRunMessage = invoice.UserMessage,
                    Nett = invoice.TotalNett ?? 0,
                    Vat = invoice.TotalVat ?? 0,
                    Total = invoice.TotalGross ?? 0,
                    VatRate = invoice.VatRate ?? settings.DefaultVATRate ?? 0,
                    VatCode = invoice.VatCode,
                    InvoiceFrequency = invoice.InvoiceFrequencyId,
                    // Only the advance kinds of frequency bill ahead; every other kind is in arrears.
                    InvType = invoice.InvoiceFrequencyId.HasValue && ((Zalronia.Core.Invoice.FrequencyType)invoice.InvoiceFrequencyId.Value).ToString().Contains("Advance") ? PDFBase.InvoiceType.ContractAdvance : PDFBase.InvoiceType.Arrears,
                    Products = new List<PDFInvoiceBase.PDFInvoiceItem.Product>(),
                    TicketDetails = new List<TransactionSkipReportHelper.TransactionOut>(),
                    TicketsItems = new List<TransactionSkipReportHelper.TransactionItemOut>()
                };

                // The credited invoice is found by its row id, but only its document number is
                // shown. With no crediting invoice, or one without a document number,
                // CreditingDocumentId is left unset. For example, document 1234 with
                // PreFixZeroCount 6 shows as "001234", and without that setting as "1234".
                var creditedDocumentId = dc.Invoices.Where(a => a.Id == invoice.CreditingInvoiceId).Select(a => a.DocumentId).FirstOrDefault();
                if (creditedDocumentId.HasValue)
                {
                    item.CreditingDocumentId = settings.PreFixZeroCount.HasValue ? PrefixZeroc(creditedDocumentId.ToString(), settings.PreFixZeroCount.Value) : creditedDocumentId.ToString();
                }

                // Every field taken from the account keeps its default when the invoice has no
                // account.
                var account = invoice.Account;
                if (account != null)
                {
                    item.AccountNo = account.AccountNo;
                    item.AccountName = account.Name;
                    item.DirectDebit = account.DirectDebit;
                    item.CashAccount = account.CashSalesAc;
                    // Terms come from two helper lookups: a description found by the terms id, and
                    // a day count found by the account id that becomes 0 when the helper gives
                    // none.
                    item.AccountInvoiceTerms = AccountHelper.GetAccountTermDescFromId(account.InvoiceTermsId, dc);
                    item.AccountInvoiceTermsDays = AccountHelper.GetAccountTerms(account.Id, dc) ?? 0;
                    // Null when the account has no supplier.
                    item.VatRegNo = account.Supplier != null ? account.Supplier.VatRegNo : null;
                    // Falls back to the account name when there is no address; in that case the
                    // InvoiceAddress fields below are left untouched.
                    item.AddressName = account.Address != null ? account.Address.Name : account.Name;
                    if (account.Address != null)
                    {
                        item.InvoiceAddress.Code = account.Address.AddressNo;
                        item.InvoiceAddress.Name = account.Address.Name;
                        item.InvoiceAddress.Address1 = account.Address.Address1;
                        // Town and county fill the second and third address lines of the invoice
                        // address.
                        item.InvoiceAddress.Address2 = account.Address.Town;
                        item.InvoiceAddress.Address3 = account.Address.County;
                        item.InvoiceAddress.Postcode = account.Address.Postcode;
                    }
                }

                // An invoice item made from a transaction item of this invoice is listed once,
                // from its transaction item, which carries the ticket.
                foreach (var line in invoice.InvoiceItems.Where(a => a.TransactionItem == null || a.TransactionItem.InvoiceId != invoice.Id))
                {
                    // Date falls back to the invoice date, which is itself today when missing.
                    // OrderNo is never null because it becomes an empty string, whereas
                    // CustomerOrderNo keeps null; the order-number choice at the end reads one or
                    // the other. The unit price prefers the override, and VatRate falls back to
                    // the invoice's rate.
                    item.Products.Add(new PDFInvoiceBase.PDFInvoiceItem.Product
                    {
                        Id = line.Id.ToString(),
                        Date = line.EventTimestamp ?? item.InvoiceDate,
                        OrderNo = line.ContractOrderNo ?? "",
                        // An invoice line keeps the customer's order number in ContractOrderNo.
                        CustomerOrderNo = line.ContractOrderNo,
                        ContractItemOrderNo = line.ContractItemOrderNo,
                        ProductName = line.ProductDescription,
                        ProductCode = line.ProductCode,
                        WasteType = line.WasteType,
                        WasteTypeDesc = line.WasteTypeDescription,
                        Unit = line.UnitOfSaleCode,
                        UnitDesc = line.UnitOfSaleDescription,
                        Qty = line.Quantity ?? 0,
                        NetWeight = line.Netweight,
                        GrossWeight = line.Grossweight,
                        UnitPrice = line.UnitPriceOverride ?? line.UnitPrice ?? 0,
                        Net = line.TotalPrice ?? 0,
                        Vat = line.Vat ?? 0,
                        VatRate = line.VatRate ?? item.VatRate,
                        VatCode = line.VatCode,
                        Vehicle = line.VehicleReg,
                        OutletName = line.Outlet,
                        CollectionAddressName = line.CollectionAddressName,
                        CollectionAddress1 = line.CollectionAddress1,
                        CollectionAddress2 = line.CollectionAddress2,
                        CollectionAddress3 = line.CollectionAddress3,
                        CollectionAddress4 = line.CollectionAddress4,
                        CollectionTown = line.CollectionTown,
                        CollectionPostcode = line.CollectionPostcode,
                        BinsOnSite = line.BinsOnSite,
                        CollectionsPerFreq = line.CollectionsPerFreq,
                        InvoiceNotes = line.InvoiceNotes,
                        Notes = line.Notes
                    });
                }

                // Deleted transaction items are left out both as product lines and as tickets.
                // These lines are added after the invoice-item lines, so the order-number choice
                // below looks at invoice-item lines first.
                foreach (var line in invoice.TransactionItems.Where(a => !a.Deleted))
                {
                    var transaction = line.Transaction;
                    // A transaction item may have no transaction; its ticket fields are then empty
                    // or null and its date is the invoice date. Net is the item's own total, but
                    // Vat comes from the invoice item that links this transaction item to this
                    // invoice, and is 0 when no such invoice item exists.
                    item.Products.Add(new PDFInvoiceBase.PDFInvoiceItem.Product
                    {
                        Id = line.Id.ToString(),
                        TicketNo = transaction != null ? transaction.TicketNo : "",
                        TippTicketNo = transaction != null ? transaction.TippTicketNo : null,
                        TipOutletCode = transaction != null ? transaction.TipOutletCode : null,
                        WeighbridgeBatchTicketNo = transaction != null ? transaction.WeighbridgeBatchTicketNo : null,
                        TransactionId = line.TransactionId.ToString(),
                        EventTypeId = transaction != null ? transaction.EventTypeId : null,
                        EventItemTypeId = line.EventItemTypeId,
                        Date = transaction != null && transaction.EventTimestamp.HasValue ? transaction.EventTimestamp.Value : item.InvoiceDate,
                        OrderNo = transaction != null ? transaction.ContractOrderNo ?? "" : "",
                        CustomerOrderNo = transaction != null ? transaction.CustomerOrderNo : null,
                        ItemCustomerOrderNo = line.CustomerOrderNo,
                        ContractItemOrderNo = transaction != null ? transaction.ContractItemOrderNo : null,
                        Vehicle = transaction != null ? transaction.VehicleReg : null,
                        ProductName = line.ProductDescription,
                        ProductCode = line.ProductCode,
                        IsProductExchange = line.IsProductExchange,
                        IsProductNonFerrous = line.IsNonFerrous,
                        WasteType = line.WasteType,
                        WasteTypeDesc = line.WasteTypeDescription,
                        WasteTypeConfirmed = transaction != null ? transaction.WasteTypeConfCode : null,
                        WasteTypeConfirmedDesc = transaction != null ? transaction.WasteTypeConfDesc : null,
                        Unit = line.UnitOfSaleCode,
                        UnitDesc = line.UnitOfSaleDescription,
                        Qty = line.Quantity ?? 0,
                        NetWeight = line.Netweight,
                        GrossWeight = line.Grossweight,
                        UnitPrice = line.UnitPriceOverride ?? line.UnitPrice ?? 0,
                        OriginalUnitPrice = line.OriginalUnitPrice,
                        PricePerUnitModifiedAtWeighbridge = line.PricePerUnitModifiedAtWeighbridge,
                        TonnageOverTNS = line.TonnageOverTNS,
                        Net = line.TotalPrice ?? 0,
                        Tax = line.Tax ?? 0,
                        Vat = line.InvoiceItems.Where(a => a.InvoiceId == invoice.Id).Select(a => a.Vat).FirstOrDefault() ?? 0,
                        VatRate = line.VatRate ?? item.VatRate,
                        VatCode = line.VatCode,
                        CashSale = transaction != null ? transaction.CashSale : null,
                        HaulierRef = transaction != null ? transaction.HaulierRef : null,
                        HaulierCode = transaction != null ? transaction.HaulierCode : null,
                        OutletCode = line.OutletCode,
                        OutletName = line.Outlet,
                        ZoneCode = line.ZoneCode,
                        LocationCode = line.LocationCode,
                        CollectionAddressName = transaction != null && transaction.Address != null ? transaction.Address.Name : null,
                        CollectionAddress1 = transaction != null ? transaction.CollectionAddress1 : null,
                        CollectionAddress2 = transaction != null ? transaction.CollectionAddress2 : null,
                        CollectionAddress3 = transaction != null ? transaction.CollectionAddress3 : null,
                        CollectionAddress4 = transaction != null ? transaction.CollectionAddress4 : null,
                        CollectionTown = transaction != null ? transaction.CollectionTown : null,
                        CollectionPostcode = transaction != null ? transaction.CollectionPostcode : null,
                        InvoiceNotes = line.InvoiceNotes,
                        Notes = line.Notes
                    });
                    // One ticket item is added for each product line made from a transaction item,
                    // including lines whose transaction is missing.
                    item.TicketsItems.Add(TransactionSkipReportHelper.GetTicketItem(line.Id, dc, dcImage));
                }

                // One ticket per transaction, with its items on this invoice. A skip job's ticket
                // is looked up by its job, which also brings the job's payment; a trade
                // collection's by its collection, which brings its jobs, times and signatures.
                foreach (var transaction in invoice.TransactionItems.Where(a => !a.Deleted && a.Transaction != null).Select(a => a.Transaction).Distinct())
                {
                    // Distinct above means a transaction with several items on this invoice adds
                    // one ticket. Only a skip-ticket event passes its skip ticket id, and only the
                    // three collection event types pass a collection id. Any other event type
                    // passes both as null, leaving the invoice and transaction ids as the only
                    // keys given.
                    var skipTicketId = transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SkipTicket ? transaction.SkipTicketId : null;
                    var collectionId = transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.TradeCollection || transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.SingleCollectionCompletion || transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.BinCompletion ? transaction.CollectionId : null;
                    item.TicketDetails.Add(TransactionSkipReportHelper.GetTransactionDetailsComplete(skipTicketId, null, null, null, collectionId, invoice.Id, transaction.Id, dc, dcImage));
                }

                // The order number of the first line that has one: the system's order number or
                // the customer's, as the setting says.
                item.OrderNo = item.Products.Select(a => settings.OrderNoIsSystemOrderNo ? a.OrderNo : a.CustomerOrderNo).FirstOrDefault(a => !string.IsNullOrEmpty(a)) ?? "";

                // OrderNo has been chosen by this point; for example, lines with order numbers "",
                // null and "PO7" give "PO7", and no line with one gives "". Records are appended
                // in the filtered, sorted order.
                items.Add(item);
            }

            // An empty list comes back when the input is empty or every id is filtered out.
            return items;
        }

        /// <summary>
        /// Holds the options that GenerateInvoiceData reads. A caller can fill it directly or take
        /// it from Get_GenerateInvoiceDataSettingsFromDatabase.
        /// </summary>
        public class GenerateInvoiceDataSettings
        {
            public ClientCode ClientCode { get; set; }
            public decimal? DefaultVATRate { get; set; }
            public bool OrderNoIsSystemOrderNo { get; set; }
            /// <summary>
            /// The sort compares this case-sensitively with "DocumentIdDesc"; any other text sorts
            /// by account code.
            /// </summary>
            public string InvoicePrintingOrder { get; set; }
            /// <summary>
            /// When null, crediting document numbers are shown without padding.
            /// </summary>
            public int? PreFixZeroCount { get; set; }
            public bool AttachTicketsToPrintInvoice { get; set; }
            public bool AttachTicketsToEmailInvoice { get; set; }
            /// <summary>
            /// Takes effect only when the attach setting for the format is on. It then picks the
            /// one-summary flag instead of per-ticket attachment.
            /// </summary>
            public bool GenerateInvoiceTicketsAsOneItem { get; set; }
        }

        /// <summary>
        /// Loads the sort keys for the ids in batches and returns the invoice ids reordered. Ids
        /// with no invoice row drop out, and an id repeated within one batch comes back once. The
        /// LINQ sorts are stable, so invoices with equal keys keep the order in which the queries
        /// returned them.
        /// </summary>
        private static List<long> SortInvoiceIdsByLargeRange(List<long> invoiceIds, bool selfBill, string printingOrder, DataBase.ZalroniaDataContext dc)
        {
            var invoices = new List<InvoiceSorter>();
            var count = 0;
            // The loop runs while count <= Count, so 4500 ids give passes at 0, 2000 and 4000. An
            // empty list still makes one query, which returns nothing.
            while (count <= invoiceIds.Count)
            {
                // Ids are fetched in batches of 2000 because LINQ to SQL turns Contains into an IN
                // list with one SQL parameter per id, and SQL Server accepts only about 2100
                // parameters per command.
                var subSetIds = invoiceIds.Skip(count).Take(2000).ToList();
                invoices.AddRange(dc.Invoices.Where(t => subSetIds.Contains(t.Id)).Select(t =>
                    new InvoiceSorter
                    {
                        DocumentId = t.DocumentId,
                        InvoiceId = t.Id,
                        AccountCode = t.Account.AccountNo,
                        SelfBillCode = t.SelfBillCode
                    }).ToList());
                // When the count is an exact multiple of 2000, such as 4000, the last pass at 4000
                // takes no ids and its query returns nothing.
                count += 2000;
            }
            // Self-bill sorting overrides printingOrder completely. OrderBy places null self-bill
            // codes first.
            if (selfBill)
            {
                return invoices.OrderBy(a => a.SelfBillCode).Select(a => a.InvoiceId).ToList();
            }
            // Only "DocumentIdDesc" changes the order. Any other value, including null, sorts by
            // account code. In the descending sort, null DocumentIds come last.
            switch (printingOrder)
            {
                case "DocumentIdDesc":
                    return invoices.OrderByDescending(a => a.DocumentId).Select(a => a.InvoiceId).ToList();
                default:
                    return invoices.OrderBy(a => a.AccountCode).Select(a => a.InvoiceId).ToList();
            }
        }

        #region Private Methods

        #region Static Methods
        /// <summary>
        /// Pads value on the left with zeros up to prefixCount characters. For example, "42" with 5
        /// gives "00042". A value already at or over prefixCount is returned unchanged.
        /// </summary>
        private static string PrefixZeroc(string value, int prefixCount)
        {
            // The loop adds one zero per missing character: "7" with 3 runs twice and gives "007".
            if (value.Length < prefixCount)
            {
                var totalCount = prefixCount - value.Length;
                var count = 0;
                var appendString = "";
                while (count != totalCount)
                {
                    appendString += "0";
                    count++;
                }
                return appendString + value;
            }
            return value;
        }
        /// <summary>
        /// Returns the ids that may be shown, in input order. An invoice set for e-mail is kept
        /// only when showEmailedInvoices is true, and one whose account has PrintInvoices off only
        /// when includeAccountNoPrint is true. Since the join starts from the list, each occurrence
        /// of a repeated id gives its own entry.
        /// </summary>
        public static List<long> PreInvoiceShowFilter(List<long> invoiceIds, bool showEmailedInvoices, bool includeAccountNoPrint, bool setInvoiceAsPrintedOnView, DataBase.ZalroniaDataContext dc)
        {
            // The printed flag is set before filtering and only on invoices not set for e-mail. It
            // ignores showEmailedInvoices and the account's PrintInvoices flag.
            if (setInvoiceAsPrintedOnView)
            {
                var count = 0;
                // Batches of 2000 keep the IN list under SQL Server's parameter limit.
                // SubmitChanges runs after each batch, so batches already processed stay saved if
                // a later one fails.
                while (count <= invoiceIds.Count)
                {
                    var subSetIds = invoiceIds.Skip(count).Take(2000).ToList();
                    // Only invoices not set for e-mail are loaded and changed; the query runs when
                    // the foreach enumerates it.
                    var updateSelection = dc.Invoices.Where(a => subSetIds.Contains(a.Id) && !a.IsSetForEmail);
                    foreach (var item in updateSelection)
                    {
                        item.IsPrinted = true;
                    }
                    // Runs even when the batch matched nothing, as on a final empty pass.
                    dc.SubmitChanges();
                    count += 2000;
                }
            }

            // The join starts from invoiceIds, so the returned ids keep the caller's order, for
            // example an order already sorted by SortInvoiceIdsByLargeRange.
            var invoices = invoiceIds.GroupJoin(dc.Invoices, b => b, a => a.Id,
                    (a, c) => new { a, c }).SelectMany(a => a.c.DefaultIfEmpty(), (a, d) => new { a, d })
                .Where(a => (showEmailedInvoices || !a.d.IsSetForEmail) && (includeAccountNoPrint || a.d.Account.PrintInvoices))
                .Select(a => a.d.Id).ToList();
            return invoices;
        }

        /// <summary>
        /// Builds the layout options for the invoice PDF from stored settings. The url argument is
        /// placed straight after the scheme, so it serves as host and optional port.
        /// </summary>
        public static PDFInvoiceBase.ExtraSettings GenerateExtraSettings(string url, ZalroniaDataContext dc)
        {
            var es = new PDFInvoiceBase.ExtraSettings();
            // The sub-footer image is always requested over plain http from the given host.
            es.FooterSubImgUrl = "http://" + url + "/Icons/SiteStyleIcon.ashx?image=InvoiceSubFooterImage";
            // These three texts are copied exactly as loaded, with no default applied.
            es.ContractServicesHeaderMessage = SettingsHelper.LoadSetting("invoiceadvancemessage", dc);
            es.FooterMessage = SettingsHelper.LoadSetting("invoicefootermessage", dc);
            es.ProductDescriptionTradePayByWeight = SettingsHelper.LoadSetting("invoicetradeoverweightdescription", dc);
            var ap = SettingsHelper.LoadSetting("invoicedefaultaddressposition", dc);
            var ip = SettingsHelper.LoadSetting("invoicedefaulttitleposition", dc);
            // An unknown or empty setting gives Right, the same as "Right".
            switch (ap)
            {
                // Matching is case-sensitive, so "left" takes the default branch and gives Right.
                case "Left": es.AddressPosition = PDFBase.AddressPosition.Left;
                    break;
                case "Right": es.AddressPosition = PDFBase.AddressPosition.Right;
                    break;
                default:
                    es.AddressPosition = PDFBase.AddressPosition.Right;
                    break;
            }
            // An unknown or empty setting gives Top, the same as "Top".
            switch (ip)
            {
                // Also case-sensitive: only an exact "Left" or "Right" moves the title away from
                // the top.
                case "Top": es.InvoiceTitlePosition = PDFBase.InvoiceTitlePosition.Top;
                    break;

                case "Left": es.InvoiceTitlePosition = PDFBase.InvoiceTitlePosition.Left;
                    break;

                case "Right": es.InvoiceTitlePosition = PDFBase.InvoiceTitlePosition.Right;
                    break;
                default:
                    es.InvoiceTitlePosition = PDFBase.InvoiceTitlePosition.Top;
                    break;
            }
            return es;
        } 
        #endregion

        /// <summary>
        /// Each option is read from a named stored setting. The prefix-zero count is read from the
        /// key "invoiceprefixzerocout" exactly as spelt, so a setting stored under another spelling
        /// is not found.
        /// </summary>
        public static GenerateInvoiceDataSettings Get_GenerateInvoiceDataSettingsFromDatabase(DataBase.ZalroniaDataContext dc)
        {
            // Absent boolean settings read as false. An absent VAT rate becomes 20.0, and an
            // absent printing order becomes "AccountCode".
            var settings = new GenerateInvoiceDataSettings
            {
                AttachTicketsToEmailInvoice = SettingsHelper.LoadSetting("attachticketstoemailinvoice", dc).CastAsBool(false),
                AttachTicketsToPrintInvoice = SettingsHelper.LoadSetting("attachticketstoinvoice", dc).CastAsBool(false),
                DefaultVATRate = SettingsHelper.LoadSetting("invoicedefaultvatrate", dc).ToDefaultedDecimal(20.0M),
                GenerateInvoiceTicketsAsOneItem = SettingsHelper.LoadSetting("generateinvoiceticketsasoneitem", dc).CastAsBool(false),
                InvoicePrintingOrder = SettingsHelper.LoadSettingWithDefault("invoiceprintingorder", "AccountCode", dc),
                OrderNoIsSystemOrderNo = SettingsHelper.LoadSetting("ordernoissystemorderno", dc).CastAsBool(false),
                PreFixZeroCount = SettingsHelper.LoadSetting("invoiceprefixzerocout", dc).ToNullInt32()
            };
            // The companycode setting is parsed case-sensitively, by name, into the ClientCode
            // enum.
            var clientCode = ClientCode.StockAbbey;
            Enum.TryParse(SettingsHelper.LoadSetting("companycode", dc), out clientCode);
            settings.ClientCode = clientCode;
            return settings;
        }
        #endregion
    }
}
