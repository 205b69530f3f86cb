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
        public class InvoiceSorter
        {
            public long? DocumentId { get; set; }
            public long InvoiceId { get; set; }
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
        /// printing order: header totals, account and address, and a product line per invoice
        /// item and per transaction item invoiced on it.
        /// </summary>
        public static List<PDFInvoiceBase.PDFInvoiceItem> GenerateInvoiceData(List<long> invoiceIds, bool showEmailedInvoices, bool includeAccountNoPrint, PDFBase.FormatType formatType, bool setInvoiceAsPrintedOnView, GenerateInvoiceDataSettings settings, string user, DataBase.ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var items = new List<PDFInvoiceBase.PDFInvoiceItem>();
            var sortedIds = SortInvoiceIdsByLargeRange(invoiceIds, false, settings.InvoicePrintingOrder, dc);
            foreach (var id in PreInvoiceShowFilter(sortedIds, showEmailedInvoices, includeAccountNoPrint, setInvoiceAsPrintedOnView, dc))
            {
                var invoice = dc.Invoices.FirstOrDefault(a => a.Id == id);
                if (invoice == null)
                {
                    continue;
                }

                var item = new PDFInvoiceBase.PDFInvoiceItem
                {
                    Id = invoice.Id,
                    InvoiceId = invoice.Id,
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
                    InvoiceRunMessage = invoice.UserMessage,
                    Nett = invoice.TotalNett ?? 0,
                    Vat = invoice.TotalVat ?? 0,
                    Total = invoice.TotalGross ?? 0,
                    VatRate = invoice.VatRate ?? settings.DefaultVATRate ?? 0,
                    VatCode = invoice.VatCode,
                    Products = new List<PDFInvoiceBase.PDFInvoiceItem.Product>()
                };

                var account = invoice.Account;
                if (account != null)
                {
                    item.AccountNo = account.AccountNo;
                    item.AccountName = account.Name;
                    item.DirectDebit = account.DirectDebit;
                    item.CashAccount = account.CashSalesAc;
                    item.AddressName = account.Address != null ? account.Address.Name : account.Name;
                    if (account.Address != null)
                    {
                        item.InvoiceAddress.Code = account.Address.AddressNo;
                        item.InvoiceAddress.Name = account.Address.Name;
                        item.InvoiceAddress.Address1 = account.Address.Address1;
                        item.InvoiceAddress.Address2 = account.Address.Town;
                        item.InvoiceAddress.Address3 = account.Address.County;
                        item.InvoiceAddress.Postcode = account.Address.Postcode;
                    }
                }

                foreach (var line in invoice.InvoiceItems)
                {
                    item.Products.Add(new PDFInvoiceBase.PDFInvoiceItem.Product
                    {
                        Id = line.Id.ToString(),
                        Date = line.EventTimestamp ?? item.InvoiceDate,
                        OrderNo = line.ContractOrderNo ?? "",
                        ProductName = line.ProductDescription,
                        WasteType = line.WasteType,
                        Unit = line.UnitOfSaleCode,
                        UnitDesc = line.UnitOfSaleDescription,
                        Qty = line.Quantity ?? 0,
                        UnitPrice = line.UnitPriceOverride ?? line.UnitPrice ?? 0,
                        Net = line.TotalPrice ?? 0,
                        Tax = line.Vat ?? 0,
                        Vehicle = line.VehicleReg,
                        CollectionAddressName = line.CollectionAddressName
                    });
                }

                foreach (var line in invoice.TransactionItems.Where(a => !a.Deleted))
                {
                    var transaction = line.Transaction;
                    item.Products.Add(new PDFInvoiceBase.PDFInvoiceItem.Product
                    {
                        Id = line.Id.ToString(),
                        TicketNo = transaction != null ? transaction.TicketNo : "",
                        TippTicketNo = transaction != null ? transaction.TippTicketNo : null,
                        TipOutletCode = transaction != null ? transaction.TipOutletCode : null,
                        TransactionId = line.TransactionId.ToString(),
                        EventTypeId = transaction != null ? transaction.EventTypeId : null,
                        Date = transaction != null && transaction.EventTimestamp.HasValue ? transaction.EventTimestamp.Value : item.InvoiceDate,
                        OrderNo = transaction != null ? transaction.ContractOrderNo ?? "" : "",
                        CustomerOrderNo = transaction != null ? transaction.CustomerOrderNo : null,
                        Vehicle = transaction != null ? transaction.VehicleReg : null,
                        ProductName = line.ProductDescription,
                        ProductCode = line.ProductCode,
                        WasteType = line.WasteType,
                        WasteTypeDesc = line.WasteTypeDescription,
                        Unit = line.UnitOfSaleCode,
                        UnitDesc = line.UnitOfSaleDescription,
                        Qty = line.Quantity ?? 0,
                        NetWeight = line.Netweight,
                        UnitPrice = line.UnitPriceOverride ?? line.UnitPrice ?? 0,
                        Net = line.TotalPrice ?? 0,
                        VatRate = line.VatRate ?? item.VatRate,
                        CollectionAddressName = transaction != null && transaction.Address != null ? transaction.Address.Name : null
                    });
                }

                items.Add(item);
            }

            return items;
        }

        public class GenerateInvoiceDataSettings
        {
            public ClientCode ClientCode { get; set; }
            public decimal? DefaultVATRate { get; set; }
            public bool OrderNoIsSystemOrderNo { get; set; }
            public string InvoicePrintingOrder { get; set; }
            public int? PreFixZeroCount { get; set; }
            public bool AttachTicketsToPrintInvoice { get; set; }
            public bool AttachTicketsToEmailInvoice { get; set; }
            public bool GenerateInvoiceTicketsAsOneItem { get; set; }
        }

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
                    var updateSelection = dc.Invoices.Where(a => subSetIds.Contains(a.Id) && !a.IsSetForEmail);
                    foreach (var item in updateSelection)
                    {
                        item.IsPrinted = true;
                    }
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

        public static PDFInvoiceBase.ExtraSettings GenerateExtraSettings(string url, ZalroniaDataContext dc)
        {
            var es = new PDFInvoiceBase.ExtraSettings();
            // The sub-footer image is always requested over plain http from the given host.
            es.FooterSubImgUrl = "http://" + url + "/Icons/SiteStyleIcon.ashx?image=InvoiceSubFooterImage";
            es.ContractServicesHeaderMessage = SettingsHelper.LoadSetting("invoiceadvancemessage", dc);
            es.FooterMessage = SettingsHelper.LoadSetting("invoicefootermessage", dc);
            es.ProductDescriptionTradePayByWeight = SettingsHelper.LoadSetting("invoicetradeoverweightdescription", dc);
            var ap = SettingsHelper.LoadSetting("invoicedefaultaddressposition", dc);
            var ip = SettingsHelper.LoadSetting("invoicedefaulttitleposition", dc);
            // An unknown or empty setting gives Right, the same as "Right".
            switch (ap)
            {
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
            var clientCode = ClientCode.StockAbbey;
            Enum.TryParse(SettingsHelper.LoadSetting("companycode", dc), out clientCode);
            settings.ClientCode = clientCode;
            return settings;
        }
        #endregion
    }
}
