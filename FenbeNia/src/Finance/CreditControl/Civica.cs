/*
 * Builds a CSV posting file of invoices and credit notes from shared static state held in
 * PostingBase. Each call to BuildInvoiceData handles one invoice. On the first call of a run,
 * while FirstRecord is still set, it writes a column-name row. It then appends one row per invoice
 * item, followed by optional haulage and tax split rows, to the shared CsvCreator.
 * WriteInvoiceData is called last: it appends an EOF trailer row and writes the file only once
 * CsvCreatorHasData has been set. GetItemLine and ApplyHeader each list the columns, and both
 * lists must stay in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Finance.Posting;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl
{
    public partial class Civica : PostingBase
    {
        static string PostingFileName = "civica_invoices_@date_@time.csv";
        /// <summary>
        /// Values for one output row, passed to GetItemLine; the header fields are written only
        /// when FirstItem is true, and a null RecordType makes the row HDR or CHG.
        /// </summary>
        class ItemLineParams
        {
            /// <summary>
            /// Split rows copy this from their item, so the haulage and tax rows of an invoice's
            /// first item also carry the header fields.
            /// </summary>
            public bool FirstItem { get; set; }
            public string CompanyCode { get; set; }
            /// <summary>
            /// Null on ordinary item rows, "SPT" on haulage and tax split rows and "EOF" on the
            /// trailer row; GetItemLine picks the amount column and the trailing flags from it.
            /// </summary>
            public string RecordType { get; set; }
            public string RecordAction { get; set; }
            public string CompleteFlag { get; set; }
            public string HeaderTransactionCode { get; set; }
            public string HeaderTransactionType { get; set; }
            public string HeaderDepartment { get; set; }
            public string HeaderSection { get; set; }
            public string AccountNo { get; set; }
            public long? DocumentId { get; set; }
            public DateTime? InvoiceDate { get; set; }
            public decimal? InvoiceTotal { get; set; }
            public string Contact { get; set; }
            public string HeaderForwardBookingDeposit { get; set; }
            public string HeaderStopPayment { get; set; }
            public string HeaderRecoverSuspendedFlag { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public decimal? Quantity { get; set; }
            public string VatCode { get; set; }
            public decimal? Vat { get; set; }
            public decimal? ItemTotal { get; set; }
            public decimal? UnitPrice { get; set; }
            /// <summary>
            /// The item's 1-based position within its invoice; split rows reuse their item's
            /// number, so an item and its splits share one line number.
            /// </summary>
            public int LineNumber { get; set; }
            public string NominalCode { get; set; }
        }

        /// <summary>
        /// Appends the rows for one invoice to the shared CsvCreator. Settings and items are loaded
        /// first; then each item gives a main row, then an optional haulage split row, then an
        /// optional tax split row, in that order. The invoice id is then recorded and FirstRecord
        /// is cleared, so the column-name row appears only once per run.
        /// </summary>
        public static void BuildInvoiceData(long invoiceId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Quantity written on a haulage split row when haulage is charged per load: one load,
            // whatever the item quantity.
            var ps = 1;

            //on the first invoice run we need to add the file header
            if (PostingBase.FirstRecord)
            {
                // Writes the column-name row and sets CsvCreatorHasData, which WriteInvoiceData
                // checks before writing anything.
                ApplyHeader();
            }

            // The debtor account number is the account's alternative number if it is non-empty,
            // else its ledger number if non-empty, else AccountNo; an invoice with no account
            // gives "". For example, an empty alternative number and a ledger number "L100" give
            // "L100".
            var invoice = dc.Invoices.Where(i => i.Id == invoiceId).Select(i => new
            {
                InvoiceTermsId = i.Account.InvoiceTermsId,
                AccountId = i.AccountId,
                AccountNo = i.AccountId != null 
                ? (i.Account.AccountNoAlternative != null && i.Account.AccountNoAlternative != "") ? i.Account.AccountNoAlternative : (i.Account.AccountNoLedger != null && i.Account.AccountNoLedger != "") ? i.Account.AccountNoLedger : i.Account.AccountNo 
                : "",
                InvoiceDate = i.InvoiceDate,
                DocumentId = i.DocumentId,
                RunType = i.RunType,
                Prefix = i.Prefix,
            }).FirstOrDefault();


            // Each flag is read with false passed as the fallback. The first lets the posting
            // grid's analysis codes override the item's nominal code; the other two move haulage
            // and tax into split rows of their own.
            bool usepostinggridnominals = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingusegridnominals", dc), false);
            bool ccsplithaulagenominalopera = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccsplithaulagenominalopera", dc), false);
            bool ccsplittaxnominal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccsplittaxnominal", dc), false);

            // Items come back ordered by Id as a list, so line numbers follow id order and the
            // list can be enumerated and summed repeatedly without querying again.
            var invoiceItems = GetInvoiceItemData(invoiceId, dc);

            var itemCount = 0;
            foreach (var invoiceItem in invoiceItems)
            {
                itemCount++;
                // Only the first item's row (and its split rows) gets the header fields and the
                // HDR record type.
                bool isFirstRecord = itemCount == 1;

                decimal? invoiceTotal = null;
                // The gross amount is the sum of every item's TotalPrice before any split is taken
                // off, with null prices skipped by Sum. Items of 100 and 50 give 150 on each row,
                // though only first-item rows print it.
                invoiceTotal = invoiceItems.Sum(s => s.TotalPrice);

                // The product's nominal code, trimmed, is the default GL code; "" when the product
                // is missing or has none.
                var invoiceItemCode = !string.IsNullOrEmpty(invoiceItem.NominalAccountCode) ? invoiceItem.NominalAccountCode.Trim() : "";
                var departmentCode = "";
                var costCentreCode = !string.IsNullOrEmpty(invoiceItem.ProductNomCostCode) ? invoiceItem.ProductNomCostCode : !string.IsNullOrEmpty(invoiceItem.OutletNomCostCode) ? invoiceItem.OutletNomCostCode : "";

                // These stay "" unless grid nominals supply them, in which case a split row is
                // written with an empty GL code.
                var invoiceItemHaulNominalCode = "";
                var departmentCodeHaul = "";
                var costCentreCodeHaul = "";

                var invoiceItemTaxNominalCode = "";
                var departmentCodeTax = "";
                var costCentreCodeTax = "";

                if (usepostinggridnominals)
                {
                    // Analysis codes are looked up per item, and only the first entry of each code
                    // list is used.
                    var invoiceItemAnalysisCodes = PostingHelper.GetInvoiceAnalysisCodes(invoiceItem.Id, dc);

                    // The haulage and tax lookups sit inside this check, so they are read only
                    // when the item has at least one product sales code.
                    if(invoiceItemAnalysisCodes.ProductSales.Codes.Count > 0)
                    {
                        // A null first entry leaves the product nominal code as it was.
                        var productCode = invoiceItemAnalysisCodes.ProductSales.Codes[0];
                        if(productCode != null)
                        {
                            if (!string.IsNullOrEmpty(productCode.NominalCode))
                            {
                                invoiceItemCode = productCode.NominalCode.Trim();
                            }
                            if (!string.IsNullOrEmpty(productCode.DepartmentCode))
                            {
                                departmentCode = productCode.DepartmentCode.Trim();
                            }
                            if (!string.IsNullOrEmpty(productCode.CostCentreCode))
                            {
                                costCentreCode = productCode.CostCentreCode.Trim();
                            }
                        }

                        // Haulage codes are not trimmed here; GetItemLine trims NominalCode when
                        // it writes the row.
                        if (invoiceItemAnalysisCodes.HaulageSales.Codes.Count() > 0)
                        {
                            var haulCode = invoiceItemAnalysisCodes.HaulageSales.Codes[0];
                            if (haulCode != null)
                            {
                                if (!string.IsNullOrEmpty(haulCode.NominalCode))
                                {
                                    invoiceItemHaulNominalCode = haulCode.NominalCode;
                                }
                                if (!string.IsNullOrEmpty(haulCode.NominalCode))
                                {
                                    departmentCodeHaul = haulCode.DepartmentCode;
                                }
                                if (!string.IsNullOrEmpty(haulCode.CostCentreCode))
                                {
                                    costCentreCodeHaul = haulCode.CostCentreCode;
                                }
                            }
                        }

                        // Tax codes follow the same first-entry, non-empty rule as haulage.
                        if (invoiceItemAnalysisCodes.TaxSales.Codes.Count() > 0)
                        {
                            var taxCode = invoiceItemAnalysisCodes.TaxSales.Codes[0];
                            if (taxCode != null)
                            {
                                if (!string.IsNullOrEmpty(taxCode.NominalCode))
                                {
                                    invoiceItemTaxNominalCode = taxCode.NominalCode;
                                }
                                if (!string.IsNullOrEmpty(taxCode.NominalCode))
                                {
                                    departmentCodeTax = taxCode.DepartmentCode;
                                }
                                if (!string.IsNullOrEmpty(taxCode.CostCentreCode))
                                {
                                    costCentreCodeTax = taxCode.CostCentreCode;
                                }
                            }
                        }
                    }
                }

                // Main item row. A RunType of "C" selects the credit-note codes "adcrn"/"DBCRN",
                // and any other value gives "adigh"/"DBINV". RecordType stays null, so the row
                // becomes HDR for the first item and CHG otherwise. Contact is never set, so
                // HDR_CONTACT is written empty.
                var itemData = new ItemLineParams()
                {
                    FirstItem = isFirstRecord,
                    CompanyCode = invoiceItem.CompanyCode,
                    RecordAction = "Add",
                    CompleteFlag = "Y",
                    HeaderTransactionCode = invoice.RunType == "C" ? "adcrn" : "adigh",
                    HeaderTransactionType = invoice.RunType == "C" ? "DBCRN" : "DBINV",
                    HeaderDepartment = "am",
                    HeaderSection = "am00",
                    HeaderForwardBookingDeposit = "0",
                    HeaderStopPayment = "0",
                    HeaderRecoverSuspendedFlag = "0",
                    AccountNo = invoice.AccountNo,
                    DocumentId = invoice.DocumentId,
                    InvoiceDate = invoice.InvoiceDate,
                    NominalCode = invoiceItemCode,
                    VatCode = invoiceItem.VatCode,
                    ProductCode = invoiceItem.ProductCode,
                    ProductDescription = invoiceItem.ProductDescription,
                    InvoiceTotal = invoiceTotal,
                    Quantity = invoiceItem.Quantity,
                };

                //split haul from operator
                if (ccsplithaulagenominalopera && (invoiceItem.HaulPriceTotal ?? 0) != 0)
                {
                    // With haulage split out, the haul unit price comes off the item's unit price,
                    // except when haulage is charged per load, where the unit price is left whole.
                    // Per tonne, 30 minus 5 gives 25; per load it stays 30. The item total
                    // likewise loses the haul total: 500 - 80 = 420.
                    itemData.UnitPrice = invoiceItem.UnitPrice - (invoiceItem.HaulUnitCode == (char)Zalronia.Core.External.HaulageUnit.Load ? 0 : invoiceItem.HaulUnitPrice);
                    // A null HaulPriceTotal counts as 0, so it takes the else branch instead and
                    // no haulage line is added.
                    itemData.ItemTotal = invoiceItem.TotalPrice - invoiceItem.HaulPriceTotal;
                }
                else
                {
                    // Without a haulage split, the row carries the item's full unit price and
                    // total.
                    itemData.UnitPrice = invoiceItem.UnitPrice;
                    itemData.ItemTotal = invoiceItem.TotalPrice;
                }

                //split the tax
                if(ccsplittaxnominal && (invoiceItem.TaxLiable ?? 0) != 0)
                {
                    // The tax amount also comes off the row's total; the unit price is not
                    // changed. Continuing the example, 420 - 40 = 380, so the main, haulage and
                    // tax rows add back to 380 + 80 + 40 = 500.
                    itemData.ItemTotal = itemData.ItemTotal - invoiceItem.TaxLiable;
                }

                itemData.LineNumber = itemCount;
                // The main row is appended before its split rows, so splits follow the item they
                // belong to.
                CsvCreator.AppendRecord(GetItemLine(itemData).ToArray());
                
                //create a new split record if we have separate haulage to add
                if (ccsplithaulagenominalopera && (invoiceItem.HaulPriceTotal ?? 0) != 0)
                {
                    // Haulage split row. RecordType "SPT" puts its amount in SPT_SPLIT_VALUE
                    // rather than SPT_NET_AMOUNT, and no product code is written. Quantity is 1
                    // per load, otherwise the item quantity, and the price comes from the
                    // transaction item's haul unit price.
                    itemData = new ItemLineParams()
                    {
                        FirstItem = isFirstRecord,
                        CompanyCode = invoiceItem.CompanyCode,
                        RecordType = "SPT",
                        RecordAction = "Add",
                        CompleteFlag = "Y",
                        HeaderTransactionCode = invoice.RunType == "C" ? "adcrn" : "adigh",
                        HeaderTransactionType = invoice.RunType == "C" ? "DBCRN" : "DBINV",
                        HeaderDepartment = "am",
                        HeaderSection = "am00",
                        HeaderForwardBookingDeposit = "0",
                        HeaderStopPayment = "0",
                        HeaderRecoverSuspendedFlag = "0",
                        AccountNo = invoice.AccountNo,
                        DocumentId = invoice.DocumentId,
                        InvoiceDate = invoice.InvoiceDate,
                        NominalCode = invoiceItemHaulNominalCode,
                        VatCode = invoiceItem.VatCode,
                        ProductDescription = "Haulage",
                        InvoiceTotal = invoiceTotal,
                        Quantity = invoiceItem.HaulUnitCode == (char)Zalronia.Core.External.HaulageUnit.Load ? ps : invoiceItem.Quantity,
                        UnitPrice = invoiceItem.HaulUnitPrice,
                        ItemTotal = invoiceItem.HaulPriceTotal,
                        LineNumber = itemCount,
                    };
                    CsvCreator.AppendRecord(GetItemLine(itemData).ToArray());
                }

                // Same test as the tax deduction above, so a tax row exists exactly when the main
                // row's total was reduced by it.
                if (ccsplittaxnominal && (invoiceItem.TaxLiable ?? 0) != 0)
                {
                    // Tax split row. The description comes from the tax code when the transaction
                    // item has one, otherwise "Landfill Tax". The tax rate is written as the unit
                    // price and the tax liable amount as the split value.
                    itemData = new ItemLineParams()
                    {
                        FirstItem = isFirstRecord,
                        CompanyCode = invoiceItem.CompanyCode,
                        RecordType = "SPT",
                        RecordAction = "Add",
                        CompleteFlag = "Y",
                        HeaderTransactionCode = invoice.RunType == "C" ? "adcrn" : "adigh",
                        HeaderTransactionType = invoice.RunType == "C" ? "DBCRN" : "DBINV",
                        HeaderDepartment = "am",
                        HeaderSection = "am00",
                        HeaderForwardBookingDeposit = "0",
                        HeaderStopPayment = "0",
                        HeaderRecoverSuspendedFlag = "0",
                        AccountNo = invoice.AccountNo,
                        DocumentId = invoice.DocumentId,
                        InvoiceDate = invoice.InvoiceDate,
                        NominalCode = invoiceItemTaxNominalCode,
                        VatCode = invoiceItem.VatCode,
                        ProductDescription = (invoiceItem.TaxCodeId != null ? TaxCodeHelper.GetTaxDescriptionFromId(invoiceItem.TaxCodeId.Value, dc) : "Landfill Tax"),
                        InvoiceTotal = invoiceTotal,
                        Quantity = invoiceItem.Quantity,
                        UnitPrice = invoiceItem.TaxRate,
                        ItemTotal = invoiceItem.TaxLiable,
                        LineNumber = itemCount,
                    };
                    CsvCreator.AppendRecord(GetItemLine(itemData).ToArray());
                }
            }

            // Adds each invoice id with a leading comma; after invoices 12 and 15 the string has
            // gained ",12,15".
            PostingBase.invoiceIds += string.Format(",{0}", invoiceId);
            // Cleared only after all rows are appended, so every later invoice in the run skips
            // ApplyHeader.
            PostingBase.FirstRecord = false;
        }


        /// <summary>
        /// Turns one ItemLineParams into a row whose column order matches ApplyHeader one for one,
        /// so adding a column here needs the same column name at the same place there. The HDR_
        /// fields are filled only when FirstItem is true; many columns are always empty.
        /// </summary>
        private static List<object> GetItemLine(ItemLineParams lineParams)
        {
            var itemLine = new List<object>();

            itemLine.Add(!string.IsNullOrEmpty(lineParams.CompanyCode) ? lineParams.CompanyCode.Trim() : ""); //COMPANY
            // An explicit RecordType (SPT or EOF) wins; otherwise the first item's row is HDR and
            // the rest are CHG.
            itemLine.Add(lineParams.RecordType ?? (lineParams.FirstItem ? "HDR" : "CHG")); //RECORD_TYPE
            itemLine.Add(lineParams.FirstItem ? lineParams.RecordAction : ""); //RECORD_ACTION
            itemLine.Add(lineParams.FirstItem ? lineParams.CompleteFlag : ""); //COMPLETE_FLAG
            itemLine.Add(lineParams.FirstItem ? lineParams.HeaderTransactionCode : ""); //HDR_TRANSACTION_CODE
            itemLine.Add(lineParams.FirstItem ? lineParams.HeaderTransactionType : ""); //HDR_TRANSACTION_TYPE
            itemLine.Add(lineParams.FirstItem ? lineParams.HeaderDepartment : ""); //HDR_DEPARTMENT
            itemLine.Add(lineParams.FirstItem ? lineParams.HeaderSection : ""); //HDR_SECTION 
            itemLine.Add(lineParams.FirstItem && !string.IsNullOrEmpty(lineParams.AccountNo) ? lineParams.AccountNo.Trim() : ""); //HDR_DEBTOR_ACCOUNT
            // string.Format writes a null DocumentId as "".
            itemLine.Add(lineParams.FirstItem ? string.Format("{0}", lineParams.DocumentId) : ""); //HDR_REFERENCE_NUMBER_1 
            itemLine.Add(""); //HDR_ORDER_NUMBER 
            itemLine.Add(""); //HDR_ORDER_NUMBER_2 
            itemLine.Add(""); //HDR_REFERENCE_NUMBER_2 
            itemLine.Add(""); //HDR_DEBTOR_ADDRESS_CODE 
            // The "/" in the custom format is the current culture's date separator, and a null
            // date gives "".
            itemLine.Add(lineParams.FirstItem ? string.Format("{0:dd/MM/yyyy}", lineParams.InvoiceDate) : ""); //HDR_TAX_POINT_DATE 
            itemLine.Add(lineParams.FirstItem ? string.Format("{0:dd/MM/yyyy}", lineParams.InvoiceDate) : ""); //HDR_GL_DATE 
            itemLine.Add(lineParams.FirstItem ? string.Format("{0:yyyy}", lineParams.InvoiceDate) : ""); //HDR_GL_YEAR
            itemLine.Add(""); //HDR_INVOICE_CURRENCY 
            // The #,##0.00 format gives two decimals and group separators, so 1234.5 becomes
            // "1,234.50" under a culture that groups with commas.
            itemLine.Add(lineParams.FirstItem ? string.Format("{0:#,##0.00}", lineParams.InvoiceTotal) : ""); //HDR_GROSS_AMOUNT 
            itemLine.Add(""); //HDR_PAYMENT_TERMS_TYPE 
            itemLine.Add(""); //HDR_SUPPLY_TYPE 
            itemLine.Add(lineParams.FirstItem && lineParams.Contact != null ? lineParams.Contact : ""); //HDR_CONTACT 
            itemLine.Add(""); //HDR_CHARGE_GROUP 
            itemLine.Add(""); //HDR_COMMENTS 
            itemLine.Add(""); //HDR_FORWARD_BOOKING_DATE 
            itemLine.Add(lineParams.FirstItem ? lineParams.HeaderForwardBookingDeposit : ""); //HDR_FORWARD_BOOKING_DEPOSIT
            itemLine.Add(""); //HDR_RECOVERY_ROUTE 
            itemLine.Add(lineParams.FirstItem ? lineParams.HeaderStopPayment : ""); //HDR_RECOVERY_STOP_PAYMENT_FLAG
            itemLine.Add(lineParams.FirstItem ? lineParams.HeaderRecoverSuspendedFlag : ""); //HDR_RECOVERY_SUSPENDED_FLAG
            itemLine.Add(""); //HDR_RECOVERY_SUSPENDED_REASON 
            itemLine.Add(""); //HDR_PAYMENT_METHOD 
            itemLine.Add(""); // CHG_LINE_CHARGE_CODE 
            itemLine.Add(!string.IsNullOrEmpty(lineParams.ProductDescription) ? lineParams.ProductDescription.Trim() : ""); //CHG_CHARGE_CODE_DESC
            // Quantity uses default formatting with no rounding; null gives "".
            itemLine.Add(string.Format("{0}", lineParams.Quantity)); //CHG_QUANTITY
            itemLine.Add(""); //CHG_UNIT_OF_CHARGE 
            // VatCode is added as it is, including null.
            itemLine.Add(lineParams.VatCode); //CHG_VAT_CODE 
            itemLine.Add(""); // CHG_VAT_AMOUNT 
            itemLine.Add(""); //CHG_PRICE_VAT_INCLUSIVE_FLAG 
            // Null on the EOF row, giving "".
            itemLine.Add(string.Format("{0:#,##0.00}", lineParams.UnitPrice)); //CHG_UNIT_PRICE
            // Every row except EOF gets "0" in these three flags; the trailer leaves them empty.
            itemLine.Add(lineParams.RecordType != "EOF" ? "0" : ""); // CHG_PERCENTAGE_FLAG 
            itemLine.Add(lineParams.RecordType != "EOF" ? "0" : ""); // CHG_PRO_RATA_FLAG 
            itemLine.Add(lineParams.RecordType != "EOF" ? "0" : ""); //CHG_PRO_RATA_AMOUNT 
            // Split rows repeat their item's number; the EOF row leaves it blank.
            itemLine.Add(lineParams.RecordType != "EOF" ? string.Format("{0}", lineParams.LineNumber) : ""); //SPT_LINE_NUMBER
            itemLine.Add(!string.IsNullOrEmpty(lineParams.NominalCode) ? lineParams.NominalCode.Trim(): ""); //SPT_GL_CODE
            itemLine.Add(""); //SPT_ANLYSIS_CODE 
            // Net amount on HDR and CHG rows only; on the EOF row ItemTotal is null, so this
            // formats to "".
            itemLine.Add(lineParams.RecordType != "SPT" ? string.Format("{0:#,##0.00}", lineParams.ItemTotal) : ""); //SPT_NET_AMOUNT
            // Split rows carry their amount here instead: an 80 haulage split gives "80.00" here
            // and "" in the net column.
            itemLine.Add(lineParams.RecordType == "SPT" ? string.Format("{0:#,##0.00}", lineParams.ItemTotal) : ""); //SPT_SPLIT_VALUE
            itemLine.Add(""); // INH_FREQUENCY 
            itemLine.Add(""); // INH_FIRST_DATE 
            itemLine.Add(""); // INH_LAST_DATE 
            itemLine.Add("");  //INH_NO_OF_INSTALLMENTS 
            itemLine.Add(""); //INH_INITIAL_PAYMENT 
            itemLine.Add(""); // INH_NORMAL_AMOUNT 
            itemLine.Add(""); // INH_ROUNDING_VALUE 
            itemLine.Add(""); // INH_PAYMENT_METHOD 
            itemLine.Add(""); //INH_SCHEDULE_NUMBER 
            itemLine.Add(""); //INH_PRINT_STATUS 
            itemLine.Add(""); // INH_COMMENTS 
            itemLine.Add(""); //INH_USE_DEBTOR_LEVEL_MANDATE 
            itemLine.Add(""); //INH_PERFORM_ENTRY_ACTION 
            itemLine.Add(""); //INH_RECOVERY_ROUTE 
            itemLine.Add(""); //INH_RECOVERY_STAGE_FK 
            itemLine.Add(""); //INH_RECOVERY_STOP_PAYMENT_FLAG 
            itemLine.Add(""); //INH_RECOVERY_SUSPENDED_FLAG 
            itemLine.Add(""); //INH_RECOVERY_SUSPENDED_REASON 
            itemLine.Add(""); //INH_STAGE_ACTIONED_DATE 
            itemLine.Add(""); //INH_STAGE_ENTERED_DATE 

            return itemLine;
        }

        /// <summary>
        /// The undeleted items of an invoice with the codes they are posted under: the product's
        /// nominal and cost centre codes, the outlet's cost centre code, and the tax and haulage
        /// of the transaction item invoiced.
        /// </summary>
        static List<InvoiceItemData> GetInvoiceItemData(long invoiceId, ZalroniaDataContext dc)
        {
            // Deleted items are left out, and product and outlet are matched by id, each possibly
            // missing. Every field taken from product, outlet or transaction item falls back to
            // null when that row is absent. The query is materialised with ToList.
            return (from ii in dc.InvoiceItems
                    where ii.InvoiceId == invoiceId && !ii.Deleted
                    let p = dc.Products.FirstOrDefault(a => a.Id == ii.ProductId)
                    let o = dc.Outlets.FirstOrDefault(a => a.Id == ii.OutletId)
                    let ti = ii.TransactionItem
                    orderby ii.Id
                    select new InvoiceItemData
                    {
                        Id = ii.Id,
                        NominalAccountCode = p == null ? null : p.NominalAccountCode,
                        ProductCode = ii.ProductCode,
                        UnitPrice = ii.UnitPrice,
                        TotalPrice = ii.TotalPrice,
                        VatCode = ii.VatCode,
                        VatRate = ii.VatRate,
                        Vat = ii.Vat,
                        Quantity = ii.Quantity,
                        ProductDescription = ii.ProductDescription,
                        NetWeight = ii.Netweight,
                        ProductNomCostCode = p == null ? null : p.NominalCostCentreCode,
                        OutletNomCostCode = o == null ? null : o.NominalCostCentreCode,
                        TaxCodeId = ti == null ? null : ti.TaxCodeId,
                        TaxLiable = ti == null ? null : ti.TaxLiable,
                        TaxRate = ti == null ? null : ti.TaxRate,
                        TaxInclusive = ti == null ? null : ti.TaxInclusive,
                        HaulUnitCode = ti == null ? null : ti.HaulSellUnit,
                        HaulUnitPrice = ti == null ? null : ti.HaulSellUnitPrice,
                        HaulPriceTotal = ii.HaulPriceTotal,
                        OutletId = ii.OutletId,
                        CompanyCode = ii.CompanyCode,
                        AddressId = ii.AddressId,
                    }).ToList();
        }

        /// <summary>
        /// Flat, nullable view of one invoice item with the product, outlet and transaction-item
        /// values used to build its rows.
        /// </summary>
        public class InvoiceItemData
        {
            public long Id { get; set; }
            public string NominalAccountCode { get; set; }
            public string ProductCode { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? TotalPrice { get; set; }
            public string VatCode { get; set; }
            public decimal? VatRate { get; set; }
            public decimal? Vat { get; set; }
            public decimal? Quantity { get; set; }
            public string ProductDescription { get; set; }
            public decimal? NetWeight { get; set; }
            public string ProductNomCostCode { get; set; }
            public string OutletNomCostCode { get; set; }
            public int? TaxCodeId { get; set; }
            public decimal? TaxLiable { get; set; }
            public decimal? TaxRate { get; set; }
            public bool? TaxInclusive { get; set; }
            /// <summary>
            /// Compared with the char value of HaulageUnit.Load to decide per-load haulage pricing.
            /// </summary>
            public char? HaulUnitCode { get; set; }
            public decimal? HaulUnitPrice { get; set; }
            /// <summary>
            /// Taken from the invoice item itself, while the haul unit and unit price come from the
            /// transaction item.
            /// </summary>
            public decimal? HaulPriceTotal { get; set; }
            public int? OutletId { get; set; }
            public string CompanyCode { get; set; }
            public int? AddressId { get; set; }

        }

        /// <summary>
        /// Appends the column-name row in the same order as GetItemLine, then sets
        /// CsvCreatorHasData so that WriteInvoiceData will write a file.
        /// </summary>
        private static void ApplyHeader()
        {
            var headerRecord = new List<string>();
            
            headerRecord.Add("COMPANY"); //COMPANY
            headerRecord.Add("RECORD_TYPE"); //RECORD_TYPE
            headerRecord.Add("RECORD_ACTION"); //RECORD_ACTION
            headerRecord.Add("COMPLETE_FLAG"); //COMPLETE_FLAG
            headerRecord.Add("HDR_TRANSACTION_CODE"); //HDR_TRANSACTION_CODE
            headerRecord.Add("HDR_TRANSACTION_TYPE"); //HDR_TRANSACTION_TYPE
            headerRecord.Add("HDR_DEPARTMENT"); //HDR_DEPARTMENT
            headerRecord.Add("HDR_SECTION"); //HDR_SECTION 
            headerRecord.Add("HDR_DEBTOR_ACCOUNT"); //HDR_DEBTOR_ACCOUNT
            headerRecord.Add("HDR_REFERENCE_NUMBER_1"); //HDR_REFERENCE_NUMBER_1 
            headerRecord.Add("HDR_ORDER_NUMBER"); //HDR_ORDER_NUMBER 
            headerRecord.Add("HDR_ORDER_NUMBER_2"); //HDR_ORDER_NUMBER_2 
            headerRecord.Add("HDR_REFERENCE_NUMBER_2"); //HDR_REFERENCE_NUMBER_2 
            headerRecord.Add("HDR_DEBTOR_ADDRESS_CODE"); //HDR_DEBTOR_ADDRESS_CODE 
            headerRecord.Add("HDR_TAX_POINT_DATE"); //HDR_TAX_POINT_DATE 
            headerRecord.Add("HDR_GL_DATE"); //HDR_GL_DATE 
            headerRecord.Add("HDR_GL_YEAR"); //HDR_GL_YEAR
            headerRecord.Add("HDR_INVOICE_CURRENCY"); //HDR_INVOICE_CURRENCY 
            headerRecord.Add("HDR_GROSS_AMOUNT"); //HDR_GROSS_AMOUNT 
            headerRecord.Add("HDR_PAYMENT_TERMS_TYPE"); //HDR_PAYMENT_TERMS_TYPE 
            headerRecord.Add("HDR_SUPPLY_TYPE"); //HDR_SUPPLY_TYPE 
            headerRecord.Add("HDR_CONTACT"); //HDR_CONTACT 
            headerRecord.Add("HDR_CHARGE_GROUP"); //HDR_CHARGE_GROUP 
            headerRecord.Add("HDR_COMMENTS"); //HDR_COMMENTS 
            headerRecord.Add("HDR_FORWARD_BOOKING_DATE"); //HDR_FORWARD_BOOKING_DATE 
            headerRecord.Add("HDR_FORWARD_BOOKING_DEPOSIT"); //HDR_FORWARD_BOOKING_DEPOSIT
            headerRecord.Add("HDR_RECOVERY_ROUTE"); //HDR_RECOVERY_ROUTE 
            headerRecord.Add("HDR_RECOVERY_STOP_PAYMENT_FLAG"); //HDR_RECOVERY_STOP_PAYMENT_FLAG
            headerRecord.Add("HDR_RECOVERY_SUSPENDED_FLAG"); //HDR_RECOVERY_SUSPENDED_FLAG
            headerRecord.Add("HDR_RECOVERY_SUSPENDED_REASON"); //HDR_RECOVERY_SUSPENDED_REASON 
            headerRecord.Add("HDR_PAYMENT_METHOD"); //HDR_PAYMENT_METHOD 
            headerRecord.Add("CHG_LINE_CHARGE_CODE"); // CHG_LINE_CHARGE_CODE 
            headerRecord.Add("CHG_CHARGE_CODE_DESC"); //CHG_CHARGE_CODE_DESC
            headerRecord.Add("CHG_QUANTITY"); //CHG_QUANTITY
            headerRecord.Add("CHG_UNIT_OF_CHARGE"); //CHG_UNIT_OF_CHARGE 
            headerRecord.Add("CHG_VAT_CODE"); //CHG_VAT_CODE 
            headerRecord.Add("CHG_VAT_AMOUNT"); // CHG_VAT_AMOUNT 
            headerRecord.Add("CHG_PRICE_VAT_INCLUSIVE_FLAG"); //CHG_PRICE_VAT_INCLUSIVE_FLAG 
            headerRecord.Add("CHG_UNIT_PRICE"); //CHG_UNIT_PRICE
            headerRecord.Add("CHG_PERCENTAGE_FLAG"); // CHG_PERCENTAGE_FLAG 
            headerRecord.Add("CHG_PRO_RATA_FLAG"); // CHG_PRO_RATA_FLAG 
            headerRecord.Add("CHG_PRO_RATA_AMOUNT"); //CHG_PRO_RATA_AMOUNT 
            headerRecord.Add("SPT_LINE_NUMBER"); //SPT_LINE_NUMBER
            headerRecord.Add("SPT_GL_CODE"); //SPT_GL_CODE
            headerRecord.Add("SPT_ANLYSIS_CODE"); //SPT_ANLYSIS_CODE 
            headerRecord.Add("SPT_NET_AMOUNT"); //SPT_NET_AMOUNT
            headerRecord.Add("SPT_SPLIT_VALUE"); //SPT_SPLIT_VALUE
            headerRecord.Add("INH_FREQUENCY"); // INH_FREQUENCY 
            headerRecord.Add("INH_FIRST_DATE"); // INH_FIRST_DATE 
            headerRecord.Add("INH_LAST_DATE"); // INH_LAST_DATE 
            headerRecord.Add("INH_NO_OF_INSTALLMENTS");  //INH_NO_OF_INSTALLMENTS 
            headerRecord.Add("INH_INITIAL_PAYMENT"); //INH_INITIAL_PAYMENT 
            headerRecord.Add("INH_NORMAL_AMOUNT"); // INH_NORMAL_AMOUNT 
            headerRecord.Add("INH_ROUNDING_VALUE"); // INH_ROUNDING_VALUE 
            headerRecord.Add("INH_PAYMENT_METHOD"); // INH_PAYMENT_METHOD 
            headerRecord.Add("INH_SCHEDULE_NUMBER"); //INH_SCHEDULE_NUMBER 
            headerRecord.Add("INH_PRINT_STATUS"); //INH_PRINT_STATUS 
            headerRecord.Add("INH_COMMENTS"); // INH_COMMENTS 
            headerRecord.Add("INH_USE_DEBTOR_LEVEL_MANDATE"); //INH_USE_DEBTOR_LEVEL_MANDATE 
            headerRecord.Add("INH_PERFORM_ENTRY_ACTION"); //INH_PERFORM_ENTRY_ACTION 
            headerRecord.Add("INH_RECOVERY_ROUTE"); //INH_RECOVERY_ROUTE 
            headerRecord.Add("INH_RECOVERY_STAGE_FK"); //INH_RECOVERY_STAGE_FK 
            headerRecord.Add("INH_RECOVERY_STOP_PAYMENT_FLAG"); //INH_RECOVERY_STOP_PAYMENT_FLAG 
            headerRecord.Add("INH_RECOVERY_SUSPENDED_FLAG"); //INH_RECOVERY_SUSPENDED_FLAG 
            headerRecord.Add("INH_RECOVERY_SUSPENDED_REASON"); //INH_RECOVERY_SUSPENDED_REASON 
            headerRecord.Add("INH_STAGE_ACTIONED_DATE"); //INH_STAGE_ACTIONED_DATE 
            headerRecord.Add("INH_STAGE_ENTERED_DATE"); //INH_STAGE_ENTERED_DATE 

            CsvCreator.AppendRecord(headerRecord.ToArray());

            PostingBase.CsvCreatorHasData = true;
        }

        /// <summary>
        /// Appends the EOF trailer and writes the file if a column-name row was added during the
        /// run. The trailer is appended even when nothing is written.
        /// </summary>
        internal static void WriteInvoiceData(string localPath, int postingRunId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            //Add EOF
            ApplyEOF(CompanyHelper.GetCompanyCodeFromId(fSetting.CompanyId, dc));

            if (CsvCreatorHasData)
            {
                // A configured name has ".csv" removed, since the extension is added again when
                // writing. @date becomes day, abbreviated month name and four-digit year, and
                // @time uses "hh", which is a 12-hour clock hour.
                string fileName = !string.IsNullOrEmpty(fSetting.LedgerOutputFilename) 
                    ? fSetting.LedgerOutputFilename.Replace(".csv", "").Replace("@date", string.Format("{0:ddMMMyyyy}", DateTime.Now)).Replace("@time", string.Format("{0:hhmmss}", DateTime.Now))
                    : PostingFileName.Replace("@date", string.Format("{0:ddMMMyyyy}", DateTime.Now)).Replace("@time", string.Format("{0:hhmmss}", DateTime.Now));
                if (!string.IsNullOrEmpty(fileName))
                    fileName = ReplaceFilenamePlaceholder(fileName);
                // The posting run id is appended before the extension, so a resolved name "ledger"
                // in run 42 is written as "ledger-42.csv".
                WriteFile(localPath, CsvCreator, fileName + "-" + postingRunId.ToString() + ".csv", true, dc);
            }

        }

        /// <summary>
        /// Builds the trailer row from only a company code and RecordType "EOF". FirstItem is false
        /// and every value is null, so all header, quantity, price, flag, line-number and amount
        /// columns come out empty.
        /// </summary>
        public static void ApplyEOF(string companyCode)
        {
            var itemLine = GetItemLine(new ItemLineParams() { CompanyCode = companyCode, RecordType = "EOF" });
            CsvCreator.AppendRecord(itemLine.ToArray());
        }
    }
}
