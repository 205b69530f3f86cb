/*
 * Turns invoices into ledger CSV records and writes them out as one file per posting run.
 * BuildInvoiceData is called once per invoice and appends records to the CsvCreator buffer
 * inherited from the base class. Each invoice gives a header record and then grouped product, VAT
 * and tax nominal lines; the method also records the invoice id and counts it.
 * BuildInvoiceNominalData resolves each item's analysis codes, saves them onto the item and merges
 * the items into per-code totals through the grouping classes. WriteInvoiceData runs after all
 * invoices are built and writes the buffer only if something was appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Data;
using System.Drawing.Imaging;

using System.Xml.Serialization;

using Zalronia.DataBase;
using FenbeNia;
using System.Net.Mail;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;

using log4net;

using System.Transactions;
using FenbeNia;


namespace FenbeNia.Finance.CreditControl
{
    /// <summary>
    /// Every member is static, so the buffer, flag, id list and record count it updates live on the
    /// class, not on an instance, and carry over between calls.
    /// </summary>
    public class GreatPlains : FenbeNia.Finance.Posting.PostingBase
    {

        /// <summary>
        /// Holds the three merged line lists for one invoice, as returned by
        /// BuildInvoiceNominalData and read by BuildInvoiceData.
        /// </summary>
        public class Groupings
        {
            public List<GreatPlains.ProductNominalGrouping> ProductGrouping { get; set; }
            public List<GreatPlains.VatNominalGrouping> VatGrouping { get; set; }
            public List<GreatPlains.TaxNominalGrouping> TaxGrouping { get; set; }
        }

        /// <summary>
        /// One product-sales nominal line: either a single invoice item's values, or the merged
        /// total for one nominal account code.
        /// </summary>
        public class ProductNominalGrouping
        {
            
            public string NomAccountCode { get; set; }
            public string NomCostCode { get; set; }
            public decimal NominalPrice { get; set; }
            public string DocumentId { get; set; }
            public string InvoiceType { get; set; }

            public ProductNominalGrouping(string NomAccountCode, string NomCostCode, decimal NominalPrice, string DocumentId, string InvoiceType)
            {
                this.NomAccountCode = NomAccountCode;
                this.NomCostCode = NomCostCode;
                this.NominalPrice = NominalPrice;
                this.DocumentId = DocumentId;
                this.InvoiceType = InvoiceType;
            }

            // Default Constructor
            public ProductNominalGrouping() { }

            /// <summary>
            /// Merges every entry sharing a nominal account code, which is the group key. Prices
            /// are summed; cost code, invoice type and document id come from the first entry only,
            /// with null or empty becoming "". For example, entries for code 4000 priced 10.00 and
            /// 5.50 become one 15.50 line, and a second entry's cost centre is dropped.
            /// </summary>
            public ProductNominalGrouping(IGrouping<string, ProductNominalGrouping> Group)
            {
                this.NomAccountCode = Group.Key;
                this.NomCostCode = Group.Select(g => g.NomCostCode).FirstOrDefault() != "" && Group.Select(g => g.NomCostCode).FirstOrDefault() != null ? Group.FirstOrDefault().NomCostCode.ToString() : "";
                // A decimal compared with null is always unequal, so this always takes the sum.
                this.NominalPrice = Group.Select(g => g.NominalPrice).FirstOrDefault() != null ? Group.Sum(g => g.NominalPrice) : 0;
                this.InvoiceType = Group.Select(g => g.InvoiceType).FirstOrDefault() != "" && Group.Select(g => g.InvoiceType).FirstOrDefault() != null ? Group.FirstOrDefault().InvoiceType.ToString() : "";
                this.DocumentId = Group.Select(g => g.DocumentId).FirstOrDefault() != "" && Group.Select(g => g.DocumentId).FirstOrDefault() != null ? Group.FirstOrDefault().DocumentId.ToString() : "";
            }
        }

        /// <summary>
        /// One VAT nominal line, keyed by VAT code once merged; VatType is never filled by the code
        /// in this class.
        /// </summary>
        public class VatNominalGrouping
        {
            public string DocumentId { get; set; }
            public string VatType { get; set; }
            public string VatCode { get; set; }
            public decimal Vat { get; set; }
            public string InvoiceType { get; set; }
            public string VatNominal { get; set; }

            public bool TaxInclusive { get; set; }

            public VatNominalGrouping(string DocumentId, string VatType, string VatCode, decimal Vat, string InvoiceType, string VatNominal, bool TaxInclusive)
            {
                this.DocumentId = DocumentId;
                this.VatType = VatType;
                this.VatCode = VatCode;
                this.Vat = Vat;
                this.InvoiceType = InvoiceType;
                this.VatNominal = VatNominal;
                this.TaxInclusive = TaxInclusive;
            }

            public VatNominalGrouping() { }

            /// <summary>
            /// Merges the entries for one VAT code: VAT amounts are summed and the string fields
            /// come from the first entry. VatType and TaxInclusive stay at their defaults.
            /// </summary>
            public VatNominalGrouping(IGrouping<string, VatNominalGrouping> Group)
            {
                this.VatCode = Group.Key;
                this.Vat = Group.Select(g => g.Vat).FirstOrDefault() != null ? Group.Sum(g => g.Vat) : 0;
                this.DocumentId = Group.Select(g => g.DocumentId).FirstOrDefault() != "" && Group.Select(g => g.DocumentId).FirstOrDefault() != null ? Group.FirstOrDefault().DocumentId.ToString() : "";
                this.InvoiceType = Group.Select(g => g.InvoiceType).FirstOrDefault() != "" && Group.Select(g => g.InvoiceType).FirstOrDefault() != null ? Group.FirstOrDefault().InvoiceType.ToString() : "";
                this.VatNominal = Group.Select(g => g.VatNominal).FirstOrDefault() != "" && Group.Select(g => g.VatNominal).FirstOrDefault() != null ? Group.FirstOrDefault().VatNominal.ToString() : "";
            }
        }

        /// <summary>
        /// One tax nominal line, keyed by the tax nominal code once merged.
        /// </summary>
        public class TaxNominalGrouping
        {
            public string DocumentId { get; set; }
            public string NomTaxCode { get; set; }
            public string NomTaxCostCentreCode { get; set; }
            public decimal Tax { get; set; }
            public string InvoiceType { get; set; }
            public bool TaxInclusive { get; set; }

            public TaxNominalGrouping(string DocumentId, string NomTaxCode, string NomTaxCostCentreCode, decimal Tax, string InvoiceType, bool TaxInclusive)
            {
                this.DocumentId = DocumentId;
                this.NomTaxCode = NomTaxCode;
                this.NomTaxCostCentreCode = NomTaxCostCentreCode;
                this.Tax = Tax;
                this.InvoiceType = InvoiceType;
                this.TaxInclusive = TaxInclusive;
            }

            // Default Constructor
            public TaxNominalGrouping() { }

            /// <summary>
            /// Sums Tax across entries with the same tax nominal code and takes the other strings
            /// from the first entry. TaxInclusive is left false.
            /// </summary>
            public TaxNominalGrouping(IGrouping<string, TaxNominalGrouping> Group)
            {
                this.NomTaxCode = Group.Key;
                this.Tax = Group.Select(g => g.Tax).FirstOrDefault() != null ? Group.Sum(g => g.Tax) : 0;
                this.DocumentId = Group.Select(g => g.DocumentId).FirstOrDefault() != "" && Group.Select(g => g.DocumentId).FirstOrDefault() != null ? Group.FirstOrDefault().DocumentId.ToString() : "";
                this.InvoiceType = Group.Select(g => g.InvoiceType).FirstOrDefault() != "" && Group.Select(g => g.InvoiceType).FirstOrDefault() != null ? Group.FirstOrDefault().InvoiceType.ToString() : "";
                this.NomTaxCostCentreCode = Group.Select(g => g.NomTaxCostCentreCode).FirstOrDefault() != "" && Group.Select(g => g.NomTaxCostCentreCode).FirstOrDefault() != null ? Group.FirstOrDefault().NomTaxCostCentreCode.ToString() : "";
            }
        }

        /// <summary>
        /// Appends one invoice to the CSV buffer in this order: the header record, then product
        /// lines, then VAT lines above zero, then tax lines above zero.
        /// </summary>
        public static void BuildInvoiceData(long invoiceId, int postingRunId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            bool UseCustomerOrderInTransactionRef = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postusecustomerordernofortranscustref", dc), false);
            // Account number rule: with an AccountId, use the non-empty alternative number,
            // otherwise AccountNo. Without one, use the non-empty ledger number, then AccountNo,
            // or "" when the ledger number is null. RunType "D" maps to "I"; any other value maps
            // to "C".
            var q1 = from inv in dc.Invoices where inv.Id == invoiceId select new { inv.Id, inv.Account.InvoiceTermsId, inv.AccountId, AccountNo = inv.AccountId != null ? (inv.Account.AccountNoAlternative != null ? (inv.Account.AccountNoAlternative != "" ? inv.Account.AccountNoAlternative : inv.Account.AccountNo) : inv.Account.AccountNo) : (inv.Account.AccountNoLedger != null ? (inv.Account.AccountNoLedger != "" ? inv.Account.AccountNoLedger : inv.Account.AccountNo) : ""), inv.InvoiceDate, inv.DocumentId, InvType = inv.RunType != null ? (inv.RunType.ToString() == "D" ? "I" : "C") : "", inv.TotalGross, inv.TotalVat };

            var Invoice = q1.FirstOrDefault();

            // An unknown invoice id writes nothing, but it still reaches the id list and the
            // record count below.
            if (Invoice != null)
            {

                string AccountNo = Invoice.AccountNo;
                // When linked accounts are enabled, the number is swapped for the one linked to
                // this company.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccounts", dc), false))
                {
                    AccountNo = AccountHelper.GetLinkedAccountNo(AccountNo, Invoice.AccountId, fSetting.CompanyId, dc);
                }

                Zalronia.DataBase.Posting Posting = dc.Postings.Where(a => a.Id == postingRunId).FirstOrDefault();
                // The posting run's own notes win; the finance setting's notes are used when the
                // run's notes are null or empty.
                string Notes = (Posting.Notes != "" && Posting.Notes != null) ? Posting.Notes : fSetting.PostingNotes;

                GreatPlains.Groupings invoiceItemsGroupings = BuildInvoiceNominalData(invoiceId, fSetting, dc);

                // Header record: document id, "T" plus type (for example "TI" for a RunType "D"
                // invoice), account, short date, gross to two places, and notes.
                CsvCreator.AppendRecord(new object[]{ 
                    Invoice.DocumentId.ToString(),
                    string.Format("T{0}", Invoice.InvType),
                    AccountNo,
                    Invoice.InvoiceDate.HasValue ? Invoice.InvoiceDate.Value.ToShortDateString() : "",
                    string.Format("{0:0.00}", Invoice.TotalGross),
                    Notes
                    });

                // Product lines are prefixed "A" plus type and carry account code, cost code and a
                // price rounded to two places.
                foreach (ProductNominalGrouping productNominalGrouping in invoiceItemsGroupings.ProductGrouping)
                {
                    CsvCreator.AppendRecord(new object[]{ 
                            productNominalGrouping.DocumentId,
                            string.Format("A{0}", productNominalGrouping.InvoiceType),
                            productNominalGrouping.NomAccountCode,
                            productNominalGrouping.NomCostCode, 
                            string.Format("{0:0.00}", Math.Round(productNominalGrouping.NominalPrice, 2))             
                        });
                    CsvCreatorHasData = true;
                }

                foreach (VatNominalGrouping vatNominalGrouping in invoiceItemsGroupings.VatGrouping)
                {
                    // Zero and negative VAT totals are skipped, so credits with negative VAT
                    // produce no VAT line.
                    if (vatNominalGrouping.Vat > 0)
                    {
                        CsvCreator.AppendRecord(new object[]{ 
                            vatNominalGrouping.DocumentId,
                            string.Format("V{0}", vatNominalGrouping.InvoiceType),
                            vatNominalGrouping.VatNominal, 
                            vatNominalGrouping.VatCode,
                            string.Format("{0:0.00}", Math.Round(vatNominalGrouping.Vat, 2))             
                        });
                        CsvCreatorHasData = true;
                    }
                }

                foreach (TaxNominalGrouping taxNominalGrouping in invoiceItemsGroupings.TaxGrouping)
                {
                    // Tax lines share the "A" prefix with product lines and are told apart only by
                    // their codes; non-positive totals are skipped.
                    if (taxNominalGrouping.Tax > 0)
                    {
                        CsvCreator.AppendRecord(new object[]{ 
                            taxNominalGrouping.DocumentId,
                            string.Format("A{0}", taxNominalGrouping.InvoiceType),
                            taxNominalGrouping.NomTaxCode,
                            taxNominalGrouping.NomTaxCostCentreCode,
                            string.Format("{0:0.00}", Math.Round(taxNominalGrouping.Tax, 2))
                        });
                        CsvCreatorHasData = true;
                    }
                }

                // Set even when no nominal lines were written, because the header record alone
                // counts as data for WriteInvoiceData.
                CsvCreatorHasData = true;
            }

            // Builds a comma-led list such as ",12,15" that grows with every call.
            invoiceIds = invoiceIds + "," + invoiceId.ToString();
            SIRecords += 1;
        }

        /// <summary>
        /// Fallback file name prefix when the finance setting gives no ledger output file name.
        /// </summary>
        static string InvoicesFilename = "Invoices";

        /// <summary>
        /// Writes the buffer only when a record was appended; otherwise no empty file is created.
        /// </summary>
        public static void WriteInvoiceData(string localPath, int PostingRunId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Make sure we have lines to write.
            // If not, we will end up creating an empty file.
            if (CsvCreatorHasData)
            {
                // Every ".csv" is stripped from the configured name, so "Ledger.csv" becomes the
                // prefix "Ledger".
                string FilenamePrefix = !string.IsNullOrEmpty(fSetting.LedgerOutputFilename) ? fSetting.LedgerOutputFilename.Replace(".csv", "") : InvoicesFilename;
                if (!string.IsNullOrEmpty(FilenamePrefix)) FilenamePrefix = ReplaceFilenamePlaceholder(FilenamePrefix);

                // The run id is added to the name, for example "Ledger-42.csv" for run 42.
                WriteFile(localPath, CsvCreator, (FilenamePrefix + "-" + PostingRunId.ToString() + ".csv"), true, dc);
            }
        }

        /// <summary>
        /// Resolves nominal codes for each non-deleted item of one invoice, saves them as the
        /// item's posted codes, and returns totals merged per code.
        /// </summary>
        private static GreatPlains.Groupings BuildInvoiceNominalData(long invoiceId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            bool UseSpaceInNominalCodeJoin = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccincludespacebetweensalesanalysisnominalcodes", dc), true);
            bool UsePostingGridNominals = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingusegridnominals", dc), false);

            Table<Zalronia.DataBase.Invoice> db_Invoice = dc.Invoices;
            Table<Zalronia.DataBase.InvoiceItem> db_InvoiceItem = dc.InvoiceItems;
            // The document id is the self-bill id when present, otherwise the invoice's own id.
            // Item prices are null-coalesced to zero and rounded to two places in the query.
            var QueryForInvoiceItemsNominalCodes = db_Invoice
                     .Join(db_InvoiceItem,
                         inv => inv.Id,
                         invItems => invItems.InvoiceId,
                         (inv, invItems) => new { inv, invItems })
                     .Where(a => a.inv.Id == invoiceId && a.invItems.Deleted == false)
                     .Select(b => new
                     {
                         b.inv.Id, b.inv.AccountId, b.inv.Account.AccountNo, b.inv.InvoiceDate, DocumentId = b.inv.SelfBillDocId.HasValue ? b.inv.SelfBillDocId : b.inv.DocumentId,
                         InvType = (b.inv.RunType != null ? (b.inv.RunType.ToString() == "D" ? "I" : "C") : ""),
                         InvoiceItemId = b.invItems.Id,
                         TotalPrice = Math.Round(b.invItems.TotalPrice ?? 0, 2),
                         b.invItems.OutletId,
                         CompanyCode = b.inv.InvoiceRunTracker.Company != null ? b.inv.InvoiceRunTracker.Company.CompanyCode.ToString() : "",
                         b.invItems.Vat,
                         b.invItems.VatCode,
                         b.invItems.TransactionItem.Tax,
                         b.invItems.TransactionItem.TaxLiable,
                         b.invItems.TransactionItem.TaxInclusive,
                         b.invItems.TransactionItem.TaxCode
                     }).ToList();

            // Product Groupings
            List<GreatPlains.ProductNominalGrouping> ListOfProductGroupings = new List<ProductNominalGrouping>();
            List<GreatPlains.VatNominalGrouping> ListOfVatGroupings = new List<VatNominalGrouping>();
            List<GreatPlains.TaxNominalGrouping> ListOfTaxGroupings = new List<TaxNominalGrouping>();

            // Each item starts with empty codes, so anything not resolved below is saved as "" on
            // the item.
            foreach (var i in QueryForInvoiceItemsNominalCodes)
            {
                string InvNominalCode = "";
                string InvDepartmentCode = "";
                string InvCostCentreCode = "";
                string InvVatCode = "";
                string InvVatDepartmentCode = "";
                string InvVatCostCentreCode = "";
                string InvTaxCode = "";
                string InvTaxDepartmentCode = "";
                string InvTaxCostCentreCode = "";

                ProductNominalGrouping thisProductNominalGrouping = new ProductNominalGrouping();
                VatNominalGrouping thisVatNominalGrouping = new VatNominalGrouping();
                TaxNominalGrouping thisTaxNominalGrouping = new TaxNominalGrouping();

                // With the grid-nominals setting off, no lines are collected at all, and the
                // returned groupings are empty.
                if (UsePostingGridNominals)
                {
                    AnalysisAdvancedCodes AdvCodes = Posting.PostingHelper.GetInvoiceAnalysisCodes(i.InvoiceItemId, dc);
                    // Only the first product sales code is used. Tax codes are read only inside
                    // this branch, so an item with no product code gets no tax code either.
                    if (AdvCodes.ProductSales.Codes.Count > 0)
                    {
                        AnalysisCode AdvCodeProdLine1 = AdvCodes.ProductSales.Codes[0];
                        if (AdvCodeProdLine1 != null)
                        {
                            // Product codes are trimmed; the tax codes below are stored untrimmed.
                            if (!string.IsNullOrEmpty(AdvCodeProdLine1.NominalCode)) { InvNominalCode = AdvCodeProdLine1.NominalCode.Trim(); }
                            if (!string.IsNullOrEmpty(AdvCodeProdLine1.DepartmentCode)) { InvDepartmentCode = AdvCodeProdLine1.DepartmentCode.Trim(); }
                            if (!string.IsNullOrEmpty(AdvCodeProdLine1.CostCentreCode)) { InvCostCentreCode = AdvCodeProdLine1.CostCentreCode.Trim(); }
                        }

                        if (AdvCodes.TaxSales.Codes.Count() > 0)
                        {
                            AnalysisCode AdvCodeTaxLine1 = AdvCodes.TaxSales.Codes[0];
                            if (AdvCodeTaxLine1 != null)
                            {
                                if (!string.IsNullOrEmpty(AdvCodeTaxLine1.NominalCode)) { InvTaxCode = AdvCodeTaxLine1.NominalCode; }
                                if (!string.IsNullOrEmpty(AdvCodeTaxLine1.DepartmentCode)) { InvTaxDepartmentCode = AdvCodeTaxLine1.DepartmentCode; }
                                if (!string.IsNullOrEmpty(AdvCodeTaxLine1.CostCentreCode)) { InvTaxCostCentreCode = AdvCodeTaxLine1.CostCentreCode; }
                            }
                        }

                        // The three lines are filled only when a product code exists. Otherwise
                        // the default-constructed lines are still added, with null codes and zero
                        // amounts.
                        string documentId = i.DocumentId.HasValue ? i.DocumentId.ToString() : "";
                        string InvoiceType = i.InvType;

                        thisProductNominalGrouping.DocumentId = documentId;
                        thisProductNominalGrouping.InvoiceType = InvoiceType;
                        // The net product amount is the rounded price less the tax-liable amount,
                        // for example 120.456 rounds to 120.46, and less 20.00 gives 100.46.
                        thisProductNominalGrouping.NominalPrice = Math.Round(i.TotalPrice, 2) - (i.TaxLiable ?? 0);
                        thisProductNominalGrouping.NomAccountCode = InvNominalCode;
                        thisProductNominalGrouping.NomCostCode = InvCostCentreCode;
                        thisVatNominalGrouping.DocumentId = documentId;
                        thisVatNominalGrouping.InvoiceType = InvoiceType;
                        // The VAT nominal is looked up from the VAT code table for each item.
                        thisVatNominalGrouping.VatNominal = GetVatNomimalCode(i.VatCode, dc);
                        thisVatNominalGrouping.VatCode = i.VatCode;
                        thisVatNominalGrouping.Vat = i.Vat ?? 0;
                        thisTaxNominalGrouping.DocumentId = documentId;
                        thisTaxNominalGrouping.InvoiceType = InvoiceType;
                        thisTaxNominalGrouping.NomTaxCode = InvTaxCode;
                        thisTaxNominalGrouping.Tax = i.Tax ?? 0;
                        // The tax line's cost centre is always blank here, even when one was read;
                        // the read value is only saved to the item.
                        thisTaxNominalGrouping.NomTaxCostCentreCode = "";
                        thisTaxNominalGrouping.TaxInclusive = i.TaxInclusive != null ? Convert.ToBoolean(i.TaxInclusive.Value) : false;
                    }

                    // Adding one line per item to each list keeps the three lists aligned with the
                    // item list before grouping.
                    ListOfProductGroupings.Add(thisProductNominalGrouping);
                    ListOfVatGroupings.Add(thisVatNominalGrouping);
                    ListOfTaxGroupings.Add(thisTaxNominalGrouping);
                }

                Table<Zalronia.DataBase.InvoiceItem> db_Invoiceitem = dc.InvoiceItems;
                // The item is reloaded through the data context so its posted codes can be saved.
                // SubmitChanges runs once per item, so earlier items stay saved if a later one
                // fails.
                Zalronia.DataBase.InvoiceItem invoiceItem = db_Invoiceitem.Where(a => a.Id == i.InvoiceItemId).FirstOrDefault();
                if (invoiceItem != null)
                {
                    invoiceItem.PostedNominalCode = InvNominalCode;
                    invoiceItem.PostedDepartmentCode = InvDepartmentCode;
                    invoiceItem.PostedCostCentreCode = InvCostCentreCode;
                    invoiceItem.PostedTaxSaleNominalCode = InvTaxCode;
                    invoiceItem.PostedTaxSaleDepartmentCode = InvTaxDepartmentCode;
                    invoiceItem.PostedTaxSaleCostCentreCode = InvTaxCostCentreCode;
                    dc.SubmitChanges();
                }

            } // End foreach      

            // Merges product lines by nominal account code, so items with the same code but
            // different cost centres are combined under the first item's cost centre.
            var StoredProductNominalGrouping = ListOfProductGroupings.GroupBy(o => o.NomAccountCode).Select(g => new ProductNominalGrouping(g)).ToList();

            // VAT lines are merged by VAT code, and tax lines below by tax nominal code.
            var StoredVatNominalGrouping = ListOfVatGroupings
             .GroupBy(o => o.VatCode).Select(g => new VatNominalGrouping(g)).ToList();

            var StoredTaxNominalGrouping = ListOfTaxGroupings
             .GroupBy(o => o.NomTaxCode).Select(g => new TaxNominalGrouping(g)).ToList();


            Groupings groupings = new Groupings() { ProductGrouping = StoredProductNominalGrouping, VatGrouping = StoredVatNominalGrouping, TaxGrouping = StoredTaxNominalGrouping };
            return groupings;

        }

        /// <summary>
        /// Returns the nominal code of the first non-deleted VAT code row matching vatCode. It
        /// returns "" when no row matches or when that row's nominal code is null.
        /// </summary>
        private static string GetVatNomimalCode(string vatCode, ZalroniaDataContext dc)
        {
            string Rtn = dc.VATCodes.Where(v => v.Code == vatCode && !v.Deleted).Select(v => v.NominalCode).FirstOrDefault();
            return (Rtn == null ? "" : Rtn);
        }

    }
}
