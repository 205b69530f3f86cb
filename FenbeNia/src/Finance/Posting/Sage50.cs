/*
 * Turns one stored invoice at a time into Sage 50 ledger lines, appending each line to the shared
 * CSV builder and, when external integration is on, also sending it to Sage 50 directly. Process
 * and ProcessSIEntryOnly are the two entry points: both load a flattened invoice and build its
 * notes text. They then split its items by VAT code, give each item nominal and department codes,
 * group the items by those codes and emit lines per group. Process books the full net to the
 * unanalyzed nominal and moves it out with journal pairs, whereas ProcessSIEntryOnly books each
 * group directly on the invoice lines. Static state from PostingBase (CsvCreator,
 * CsvCreatorHasData, record counters and the comma-led invoiceIds string) is shared between calls,
 * so WriteInvoiceData writes only after invoices were appended, and IsClearToPostFiles checks no
 * earlier output file is still waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Sql;
using System.IO;
using System.Data.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Finance.CreditControl;
using FenbeNia.Finance.CreditControl.Sage50;
using FenbeNia.Invoice;
using EventType = Zalronia.Core.Transaction.EventType;

namespace FenbeNia.Finance.Posting
{
    /// <summary>
    /// Sage 50 poster built on PostingBase; its posting methods and its file name are static, so
    /// every caller in the process shares one CSV builder, one set of counters and one output file
    /// name.
    /// </summary>
    public class Sage50 : PostingBase
    {
         /// <summary>
         /// Output file name used by WriteInvoiceData and IsClearToPostFiles; either method
         /// replaces it with any non-empty name it is given, and the replacement stays in effect
         /// for later calls because the field is static.
         /// </summary>
         private static string InvoicesFilename = "transactions.csv";

        public Sage50()
            : base()
        {
        }

        /// <summary>
        /// Loads one invoice as an InvoicePostOut in a single database query, with the fields that
        /// depend on items (ticket, product, collection address, trade contract, cash sale) all
        /// taken from the first invoice item, and empty strings or nulls when the invoice has no
        /// items.
        /// </summary>
        private static InvoicePostOut GetInvoice(long invoiceId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // AccountCode falls back in order: AccountNoAlternative if non-empty, else
            // AccountNoLedger if non-empty, else AccountNo, and "" with no account; for example
            // alternative "" and ledger "L100" give "L100". VatCode is always "T0" here, and
            // InvoiceGroupingLevel3 prefers the account address flag over the account's own.
            var invoiceItems = dc.Invoices.Where(inv => inv.Id == invoiceId)
                .Select(inv => new PostingBase.InvoicePostOut()
                {
                    Id = inv.Id,
                    DocumentId = inv.DocumentId,
                    AccountId = inv.AccountId,
                    AccountCode = inv.Account != null ? (inv.Account.AccountNoAlternative != null && inv.Account.AccountNoAlternative != "" ? inv.Account.AccountNoAlternative : (inv.Account.AccountNoLedger != null && inv.Account.AccountNoLedger != "" ? inv.Account.AccountNoLedger : inv.Account.AccountNo)) : "",
                    Nett = inv.TotalNett,
                    VatCode = "T0",
                    VatRate = inv.VatRate,
                    Vat = inv.TotalVat,
                    InvoiceDate = inv.InvoiceDate,
                    RunType = inv.RunType,
                    InvoiceFrequency = inv.InvoiceFrequencyId,
                    TradeContractId = inv.InvoiceItems != null && inv.InvoiceItems.Count() > 0 ? inv.InvoiceItems.FirstOrDefault().TradeContractId : null,
                    TicketNo = inv.InvoiceItems != null && inv.InvoiceItems.Count() > 0 ? inv.InvoiceItems.FirstOrDefault().TransactionItem.Transaction.TicketNo : null,
                    ProductCode = inv.InvoiceItems != null && inv.InvoiceItems.Count() > 0 ? inv.InvoiceItems.FirstOrDefault().ProductCode : null,
                    ProductDescription = inv.InvoiceItems != null && inv.InvoiceItems.Count() > 0 ? inv.InvoiceItems.FirstOrDefault().ProductDescription : null,
                    AddressName = inv.InvoiceItems != null && inv.InvoiceItems.Count() > 0 ? inv.InvoiceItems.FirstOrDefault().TransactionItem.Transaction.CollectionAddressName : "",
                    AddressLine1 = inv.InvoiceItems != null && inv.InvoiceItems.Count() > 0 ? inv.InvoiceItems.FirstOrDefault().TransactionItem.Transaction.CollectionAddress1 : "",
                    CompanyCode = inv.InvoiceRunTracker.Company != null ? inv.InvoiceRunTracker.Company.CompanyCode : "",
                    PurchaseDocumentId = inv.PurchaseDocId,
                    SupplierId = inv.PurchaseSupplierId,
                    SupplierCode = inv.PurchaseSupplierCode,
                    CashSale = inv.InvoiceItems != null && inv.InvoiceItems.Count() > 0 ? (inv.InvoiceItems.FirstOrDefault().TransactionItem.Transaction.CashSale != null ? inv.InvoiceItems.FirstOrDefault().TransactionItem.Transaction.CashSale.Value : false) : false,
                    InvoiceGroupingLevel3 = inv.Account != null && inv.Account.Address != null ? inv.Account.Address.InvoiceGroupLevel3 : (inv.Account != null ? inv.Account.InvoiceGroupLevel3 : false),
                }).FirstOrDefault();
            // The linked-accounts setting defaults to false; when it is on, the account code found
            // above is swapped for the linked account number of the finance setting's company, so
            // all later lines use the linked code.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccounts", dc), false))
            {
                invoiceItems.AccountCode = AccountHelper.GetLinkedAccountNo(invoiceItems.AccountCode, invoiceItems.AccountId, fSetting.CompanyId, dc);
            }
            return invoiceItems;
        }

        /// <summary>
        /// Builds the Details/notes text shared by every line of the invoice. It starts from the
        /// posting run's own notes, or the finance setting's notes when those are empty. Five
        /// optional settings are then checked in a fixed order, and each enabled one overwrites
        /// what came before, so the last enabled rule that finds a value wins.
        /// </summary>
        private static string GetNotesColumn(InvoicePostOut item, FinanceSetting fSetting, int postingRunId, ZalroniaDataContext dc)
        {
            // The posting run row supplies the run-level notes; an explicit note on the run takes
            // priority over the default notes in the finance setting.
            var posting = dc.Postings.FirstOrDefault(a => a.Id == postingRunId);
            string notesColumn = !string.IsNullOrEmpty(posting.Notes) ? posting.Notes : fSetting.PostingNotes;

            LogHelper.LogEventTo4Net("Sage 50 Process() - SetSalesInvoiceNotesField: " + fSetting.PostingSetSalesInvoiceNotesField.ToString());
            if (fSetting.PostingSetSalesInvoiceNotesField)
            {
                notesColumn = item.TicketNo;
                if (!string.IsNullOrEmpty(notesColumn))
                {
                    notesColumn += " - " + item.AddressLine1;
                }
                else
                {
                    notesColumn += item.AddressLine1;
                }
            }

            LogHelper.LogEventTo4Net("Sage 50 Process() - SetSalesInvoiceNotesFieldAsAddressName: " + fSetting.PostingSetSalesInvoiceNotesFieldAsAddress.ToString());
            if (fSetting.PostingSetSalesInvoiceNotesFieldAsAddress)
            {
                LogHelper.LogEventTo4Net("Sage 50 Process() - TransAddressName: " + item.AddressName);
                LogHelper.LogEventTo4Net("Sage 50 Process() - TransAddressLine1: " + item.AddressLine1);
                notesColumn = !string.IsNullOrEmpty(item.AddressName) ? item.AddressName : !string.IsNullOrEmpty(item.AddressLine1) ? item.AddressLine1 : notesColumn;
                // Any text over 60 characters is cut to its first 59, so a 75-character name
                // becomes 59 characters.
                if (notesColumn.Length > 60)
                {
                    notesColumn = notesColumn.Substring(0, 59);
                }
                if (InvoiceBase.IsContractInvoice(item.InvoiceFrequency) && item.TradeContractId.HasValue)
                {
                    var tradeContract = dc.TradeContracts.Where(a => !a.Deleted && a.Id == item.TradeContractId.Value).FirstOrDefault();
                    if (tradeContract != null)
                    {
                        if (tradeContract.AddressId.HasValue)
                        {
                            LogHelper.LogEventTo4Net("Sage 50 Process() - ContractAddressName: " + tradeContract.Address.Name);
                            LogHelper.LogEventTo4Net("Sage 50 Process() - ContractAddressLine1: " + tradeContract.Address.Line1);
                            notesColumn = !string.IsNullOrEmpty(tradeContract.Address.Name) ? tradeContract.Address.Name : !string.IsNullOrEmpty(tradeContract.Address.Line1) ? tradeContract.Address.Line1 : notesColumn;
                        }
                    }
                }
            }

            LogHelper.LogEventTo4Net("Sage 50 Process() - SetSalesInvoiceNotesFieldAsAddressLine1Cash: " + fSetting.PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash.ToString());
            if (fSetting.PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash && item.CashSale)
            {
                notesColumn = !string.IsNullOrEmpty(item.AddressLine1) ? item.AddressLine1 : !string.IsNullOrEmpty(item.AddressName) ? item.AddressName : notesColumn;
                if (notesColumn.Length > 60)
                {
                    notesColumn = notesColumn.Substring(0, 59);
                }

                if (InvoiceBase.IsContractInvoice(item.InvoiceFrequency) && item.TradeContractId.HasValue)
                {
                    var tradeContract = dc.TradeContracts.Where(a => !a.Deleted && a.Id == item.TradeContractId.Value).FirstOrDefault();
                    if (tradeContract != null)
                    {
                        if (tradeContract.AddressId.HasValue)
                        {
                            LogHelper.LogEventTo4Net("Sage 50 Process() - ContractAddressName: " + tradeContract.Address.Name);
                            LogHelper.LogEventTo4Net("Sage 50 Process() - ContractAddressLine1: " + tradeContract.Address.Line1);
                            notesColumn = !string.IsNullOrEmpty(tradeContract.Address.Line1) ? tradeContract.Address.Line1 : !string.IsNullOrEmpty(tradeContract.Address.Name) ? tradeContract.Address.Name : notesColumn;
                        }
                    }
                }
            }

            // Only for accounts grouped at level 3: ticket number, else address name, else the
            // current text, then cut to 19 characters when longer than 20.
            if (fSetting.PostingSetSalesInvoiceNotesFieldAsTicketNumber && item.InvoiceGroupingLevel3)
            {
                LogHelper.LogEventTo4Net("Sage 50 Process() - PostingSetSalesInvoiceNotesFieldAsTicketNumber: " + fSetting.PostingSetSalesInvoiceNotesFieldAsTicketNumber.ToString());
                notesColumn = !string.IsNullOrEmpty(item.TicketNo) ? item.TicketNo : !string.IsNullOrEmpty(item.AddressName) ? item.AddressName : notesColumn;
                if (notesColumn.Length > 20) notesColumn = notesColumn.Substring(0, 19);
            }

            // Last rule, so it overrides all the others when enabled: product description, else
            // product code, else the current text, with no length cut.
            if (fSetting.PostingSetSalesInvoiceNotesFieldAsProductDescription)
            {
                LogHelper.LogEventTo4Net("Sage 50 Process() - PostingSetSalesInvoiceNotesFieldAsProductDescription: " + fSetting.PostingSetSalesInvoiceNotesFieldAsProductDescription.ToString());
                notesColumn = !string.IsNullOrEmpty(item.ProductDescription) ? item.ProductDescription : !string.IsNullOrEmpty(item.ProductCode) ? item.ProductCode : notesColumn;
            }
            LogHelper.LogEventTo4Net("Sage 50 Process() - SettingsNotesField: " + fSetting.PostingNotes);
            LogHelper.LogEventTo4Net("Sage 50 Process() - Used: " + notesColumn);

            // Every path leaves notesColumn set to a string built from these sources; the log
            // lines above record each setting and the final choice.
            return notesColumn;
        }

        /// <summary>
        /// Returns the distinct VAT codes used by the invoice's items, each of which drives one
        /// pass of the posting loops. A null code is read as "1", so items coded "1", null and "2"
        /// give {"1","2"}. Zero-priced items are skipped unless PostZeroValInvoicesSage is set, so
        /// an invoice with only zero items gives an empty array and posts nothing.
        /// </summary>
        private static string[] GetVatCodes(InvoicePostOut item, ZalroniaDataContext dc)
        {
            var AllowZeroValuePosting = AppConfig.Value.Finance.CreditControl.PostZeroValInvoicesSage;

            return dc.InvoiceItems.Where(r => r.InvoiceId == item.Id && (AllowZeroValuePosting == true || r.TotalPrice != 0))
            .Select(v => v.VatCode == null ? "1" : v.VatCode)
            .Distinct().ToArray();
        }

        /// <summary>
        /// Grouping key made of sales nominal, sales department, haulage nominal and haulage
        /// department; it implements IEquatable and overrides GetHashCode so LINQ Distinct removes
        /// items that share all four values.
        /// </summary>
        public class SalesCode : IEquatable<SalesCode>
        {
            public string SalesNominalCode { get; set; }
            public string SalesDepartmentCode { get; set; }
            public string HaulageNominalCode { get; set; }
            public string HaulageDepartmentCode { get; set; }

            /// <summary>
            /// Two keys are equal only when all four strings match by ordinal string equality; two
            /// null fields count as equal, but a null and "" do not.
            /// </summary>
            public bool Equals(SalesCode salesCode)
            {
                if (SalesNominalCode == salesCode.SalesNominalCode &&
                    SalesDepartmentCode == salesCode.SalesDepartmentCode &&
                    HaulageNominalCode == salesCode.HaulageNominalCode &&
                    HaulageDepartmentCode == salesCode.HaulageDepartmentCode)
                    return true;
                else
                    return false;
            }

            /// <summary>
            /// Hash is the XOR of the four string hashes with null fields counting as 0, so keys
            /// that are equal under Equals always hash equal, as Distinct needs.
            /// </summary>
            public override int GetHashCode()
            {
                int hashSalesNominalCode = SalesNominalCode == null ? 0 : SalesNominalCode.GetHashCode();
                int hashSalesDepartmentCode = SalesDepartmentCode == null ? 0 : SalesDepartmentCode.GetHashCode();
                int hashHaulageNominalCode = HaulageNominalCode == null ? 0 : HaulageNominalCode.GetHashCode();
                int hashHaulageDepartmentCode = HaulageDepartmentCode == null ? 0 : HaulageDepartmentCode.GetHashCode();
                return hashSalesNominalCode ^ hashSalesDepartmentCode ^ hashHaulageNominalCode ^ hashHaulageDepartmentCode;
            }
        }

        /// <summary>
        /// Loads the invoice's items for one VAT code as InvoiceItem rows, multiplying Nett, Vat
        /// and haulage by creditNoteMultiplier so credit notes come out negative. The code and
        /// zero-price filters match GetVatCodes exactly, so each code found there selects at least
        /// one item. For example TotalPrice 100, Vat 20, haulage 15 with multiplier -1 give Nett
        /// -100, Vat -20, HaulagePriceTotal -15.
        /// </summary>
        private static List<InvoiceItem> GetInvoiceItems(InvoicePostOut item, string vatCode, int creditNoteMultiplier, ZalroniaDataContext dc)
        {
            var AllowZeroValuePosting = AppConfig.Value.Finance.CreditControl.PostZeroValInvoicesSage;

            // A null VAT code is matched as "1" just as in GetVatCodes; InvoiceId carries the
            // invoice's document id or 0, and a missing haulage total counts as 0 before the
            // multiplier.
            return dc.InvoiceItems.Where(r => r.InvoiceId == item.Id && (r.VatCode == null ? "1" : r.VatCode) == vatCode && (AllowZeroValuePosting == true || r.TotalPrice != 0))
            .Select(r => new InvoiceItem
            {
                InvoiceId = item.DocumentId.HasValue ? item.DocumentId.Value : 0,
                InvoicePurchaseId = item.PurchaseDocumentId,
                ItemId = r.Id,
                InvoiceDate = item.InvoiceDate,
                Nett = r.TotalPrice * creditNoteMultiplier,
                Vat = r.Vat * creditNoteMultiplier,
                ProductId = r.ProductId,
                OutletId = r.OutletId,
                AccountId = item.AccountId,
                VehicleId = r.TransactionItem == null ? (int?)null : r.TransactionItem.Transaction.VehicleId,
                HaulagePriceTotal = (r.HaulPriceTotal.HasValue ? r.HaulPriceTotal.Value : 0) * creditNoteMultiplier,
                CashSale =  r.TransactionItem != null && r.TransactionItem.Transaction != null && r.TransactionItem.Transaction.CashSale != null ? r.TransactionItem.Transaction.CashSale.Value : false
                               //For non cash sale on a cash account ignore the cash only nominals 
                               && (r.Invoice.Account == null ? false : r.Invoice.Account.CashSalesAc == false),
            })
            .ToList();        
        }

        /// <summary>
        /// Fills in nominal and department codes on each item in place, so it must run before
        /// GetSalesCodes or GetPurchasesCodes read them. With UseGridNominals off, one analysis
        /// code per item is looked up from product, outlet, account, vehicle and cash sale. With it
        /// on, the first code of each grid list sets the sales, haulage and cost codes.
        /// </summary>
        private static void SetNominalDetails(List<InvoiceItem> invoiceItems, ZalroniaDataContext dc)
        {
            var useGridNominals = AppConfig.Value.Finance.Posting.UseGridNominals;
            foreach (var item in invoiceItems)
            {
                if (!useGridNominals)
                {
                    // Lets start off using the legacy analysis codes which just populates the NominalCode and DepartmentCode lists off invoice item records
                    var analysisCode = PostingHelper.GetInvoiceAnalysisCode(item.ProductId, item.OutletId, item.AccountId, item.VehicleId, item.CashSale, dc);
                    // With no analysis code found the item keeps null nominal and department
                    // codes, and it is then grouped and posted under a null key.
                    if (analysisCode != null && analysisCode != null)
                    { 
                        // Codes are trimmed so padded values from the analysis table group
                        // together with unpadded ones of the same text.
                        item.NominalCode = analysisCode.NominalCode.Trim();
                        item.DepartmentCode = analysisCode.DepartmentCode.Trim();
                    }
                }
                else
                {
                    //Alternatively, we can use an analysis code which determines from the grid, the correct nominal/dept code combinations for each item
                    var analysisCode = PostingHelper.GetInvoiceAnalysisCodes(item.ItemId, dc);
                    //Codes[0] ie the first one is the standard product code
                    if (analysisCode.ProductSales.Codes.Count > 0)
                    {
                        item.NominalCode = analysisCode.ProductSales.Codes[0].NominalCode;
                        item.DepartmentCode = analysisCode.ProductSales.Codes[0].DepartmentCode;
                    }
                    // Haulage codes are set only in grid mode; in legacy mode they stay null, so
                    // haulage-on-separate-line grouping then keys on null haulage codes.
                    if (analysisCode.HaulageSales.Codes.Count > 0)
                    {
                        item.HaulageNominalCode = analysisCode.HaulageSales.Codes[0].NominalCode;
                        item.HaulageDepartmentCode = analysisCode.HaulageSales.Codes[0].DepartmentCode;
                    }
                    // Cost codes are used only for purchase invoices, through GetPurchasesCodes
                    // and the purchase filters in the posting loops.
                    if (analysisCode.ProductCosts.Codes.Count > 0)
                    {
                        item.NominalCostCode = analysisCode.ProductCosts.Codes[0].NominalCode;
                        item.DepartmentCostCode = analysisCode.ProductCosts.Codes[0].DepartmentCode;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the distinct list of ledger keys for sales lines according to the two settings.
        /// Fields a setting ignores are set to "", so items that differ only there fall into one
        /// key. The four branches cover every combination of the two flags, so a list is always
        /// returned, empty when there are no items.
        /// </summary>
        private static List<SalesCode> GetSalesCodes(bool IncludeDeptNo, bool HaulageOnSeperateLine, List<InvoiceItem> invoiceItems)
        {
            #region Sage behaviour - AccountSchedule setting on the invoice item baked in
            //                                 IncDep       ! IncDep      !   NoDep       !   NoDep
            //                               HaulOnSepLine  !HaulOnOneLine!  HaulOnSepLine!HaulOnOneLine
            // SalesNominal  500             500 100 400     500 200 300     500  50 450    500 150 350     T9
            // SalesNominal  500 DeptId 200     n/a             500 200 300     n/a             500 150 350     T9
            // SalesNominal  500 DeptId 100     500 100 400     n/a             500  50 450     n/a             T9
            // SalesNominal  500 DeptId 50      n/a             n/a             500 150 350     n/a             T9
            // SalesNominal  500 DeptId 150     n/a             n/a             n/a             n/a
            #endregion

            List<SalesCode> ledgerCodes = null;
            // Example: items (500, dept 100, haulage 400) and (500, dept 200, haulage 300) give
            // one key (500,"","","") here, but two keys when both flags are on.
            if (!IncludeDeptNo && !HaulageOnSeperateLine)
            {
                //Ignore department numbers and the haulage posted to another nominal
                ledgerCodes = invoiceItems.Select(a => new SalesCode
                {
                    SalesNominalCode = a.NominalCode,
                    SalesDepartmentCode = "",
                    HaulageNominalCode = "",
                    HaulageDepartmentCode = ""
                })
                    .Distinct().ToList();
            }
            else if (IncludeDeptNo && !HaulageOnSeperateLine)
            {
                //Ignore the haulage posted to another nominal
                ledgerCodes = invoiceItems.Select(a => new SalesCode
                {
                    SalesNominalCode = a.NominalCode,
                    SalesDepartmentCode = a.DepartmentCode,
                    HaulageNominalCode = "",
                    HaulageDepartmentCode = ""
                })
                    .Distinct().ToList();
            }
            else if (IncludeDeptNo & HaulageOnSeperateLine)
            {
                //Calculate keys for each nominal, dept and haulage nominal, dept combination (normal sage behaviour)
                ledgerCodes = invoiceItems.Select(a => new SalesCode
                {
                    SalesNominalCode = a.NominalCode,
                    SalesDepartmentCode = a.DepartmentCode,
                    HaulageNominalCode = a.HaulageNominalCode,
                    HaulageDepartmentCode = a.HaulageDepartmentCode
                })
                    .Distinct().ToList();
            }
            else if (!IncludeDeptNo & HaulageOnSeperateLine)
            {
                //Ignore department numbers at the sales level but seperate haulage posting
                ledgerCodes = invoiceItems.Select(a => new SalesCode
                {
                    SalesNominalCode = a.NominalCode,
                    SalesDepartmentCode = "",
                    HaulageNominalCode = a.HaulageNominalCode,
                    HaulageDepartmentCode = a.HaulageDepartmentCode
                })
                    .Distinct().ToList();
            }
            // Callers filter items against these keys again, comparing departments only when
            // IncludeDeptNo is set, so a key with "" departments still matches items whose
            // department is filled.
            return ledgerCodes;
        }

        /// <summary>
        /// Purchase keys use the cost nominal and cost department, with haulage fields left null.
        /// The department is kept even when IncludeDeptNo is off, so items on one cost nominal with
        /// two cost departments give two keys. The posting loops then sum by nominal alone, so each
        /// of those keys receives the same nominal total.
        /// </summary>
        private static List<SalesCode> GetPurchasesCodes(List<InvoiceItem> invoiceItems)
        {
            //Sage only allows the same AccountSchedule on a purchase transaction
            //Calculate keys for each nominal,dept combination (normal sage behaviour applied to purchases)
            List<SalesCode> ledgerCodes =
                invoiceItems.Select(a => new SalesCode
                {
                    SalesNominalCode = a.NominalCostCode,
                    SalesDepartmentCode = a.DepartmentCostCode
                })
                .Distinct().ToList();
            return ledgerCodes;
        }

        /// <summary>
        /// Posts one invoice as SI, SC, PI or PC lines placed straight onto each nominal group,
        /// with no journal lines. For each VAT code it loads and codes the items and groups them.
        /// It writes a CSV row per group, plus a haulage row where needed. It gathers direct-post
        /// items and sends them once per VAT code to the poster for the configured Sage 50 version.
        /// A failed direct post marks the invoices already collected as posted and throws; a
        /// success records the invoice.
        /// </summary>
        public static void ProcessSIEntryOnly(int postingRunId, long invoiceId, int? postId, string user, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            var documentNumber = "";
            var customerCode = "";
            // Defaults to true; when on, the VAT on the last nominal line of a VAT code is
            // corrected so the lines add up to the items' stored VAT.
            var adjustGroupVat = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("adjustsage50groupvat", dc), true);//Group vat adjust the last nominal record vat figure so it adds up

            // The notes text is built once and reused on every line and every VAT code of this
            // invoice.
            var item = GetInvoice(invoiceId, fSetting, dc);
            var notesColumn = GetNotesColumn(item, fSetting, postingRunId, dc);

            var unanalyzedNominalCode = fSetting.UnanalyzedCode;

            var vatCodes = GetVatCodes(item, dc);

            #region Initialisation parameters
            var IncludeDeptNo = AppConfig.Value.Finance.CreditControl.IncludeDeptNoSage;
            var disableJournalPost = AppConfig.Value.Finance.Posting.DisableJournalPost;
            var haulageOnSeperateLineSage = AppConfig.Value.Finance.CreditControl.HaulageOnSeperateLineSage;
            #endregion

            #region Default posting type
            string postingType = "SI";
            var multiple = 1;
            var isPurchase = false;
            #endregion

            #region Posting type
            // RunType "C" gives SC with negative amounts, "P" gives PI for a supplier, "PC" gives
            // PC both negative and for a supplier, and any other value, or none, stays SI.
            if (!string.IsNullOrEmpty(item.RunType))
            {
                switch (item.RunType)
                {
                    case "C":
                        {
                            postingType = "SC";
                            multiple = -1;
                            break;
                        }
                    case "P":
                        {
                            postingType = "PI";
                            isPurchase = true;
                            break;
                        }
                    case "PC":
                        {
                            postingType = "PC";
                            multiple = -1;
                            isPurchase = true;
                            break;
                        }
                }
            }
            #endregion

            // Purchases use the purchase document id and supplier code; sales use the invoice
            // document id and account code, each converted to text.
            if (isPurchase)
            {
                documentNumber = Convert.ToString(item.PurchaseDocumentId);
                customerCode = item.SupplierCode;
            }
            else
            {
                documentNumber = Convert.ToString(item.DocumentId);
                customerCode = item.AccountCode;
            }

            #region Nominal posting lines
            // Loop through the distinct tax codes 
            foreach (var vatCode in vatCodes)
            {
                // Per VAT code: lineNumber counts ledger groups from 1 so the last one can be
                // found, totalNett adds up the rounded VAT of each group, and sageSIItems collects
                // the direct-post lines for this code only.
                int? lineNumber = 1;
                decimal? totalNett = 0;
                var sageSIItems = new List<SageDirectPostItem>();

                var invoiceItems = GetInvoiceItems(item, vatCode, multiple, dc);
                
                // SIRecords counts one per VAT code, not one per line written.
                PostingBase.SIRecords++;

                // Codes must be set before grouping, because GetSalesCodes and GetPurchasesCodes
                // read them from the items.
                SetNominalDetails(invoiceItems, dc);

                List<SalesCode> ledgerCodes = null;
                if (isPurchase)
                {
                    ledgerCodes = GetPurchasesCodes(invoiceItems);
                }
                else
                {
                    ledgerCodes = GetSalesCodes(IncludeDeptNo, haulageOnSeperateLineSage, invoiceItems);
                }

                decimal calculatedVatValue = 0;
                foreach (var ledgerCode in ledgerCodes)
                {
                    // A VAT code with no rate yields 0, so the VAT worked out on the
                    // haulage-separate path is then 0.
                    var vatRate = VATCodeHelper.GetVatRateFromCode(vatCode, dc);
                    double vatRateFromCode = Convert.ToDouble(vatRate.GetValueOrDefault());

                    bool useHaulageInsteadOfNominal = haulageOnSeperateLineSage;

                    #region Calculate vat on group of PI/SI nominal records as per normal sage 50 procedures
                    // Haulage-separate path: the VAT is worked out from the rate rather than taken
                    // from the items. The main line carries net minus haulage and the VAT of both
                    // less the haulage VAT, and the haulage goes on its own line. For example Nett
                    // 120 with haulage 20 at rate 20 gives 24.00 VAT and 4.00 haulage VAT, so the
                    // main line is 100 with "20" and the haulage line is 20 with "4".
                    if (useHaulageInsteadOfNominal)
                    {
                        #region calculate net and haulage total for all invoice items with the unique nominal codes and dept codes and VAT code
                        // The group is a deferred query over the in-memory list, so each Sum below
                        // filters the items again; an empty group sums to 0 because Sum over
                        // nullable decimals skips nulls.
                        var invoiceNominalGroup =
                            invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode &&
                        (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode :
                        true) && p.HaulageNominalCode == ledgerCode.HaulageNominalCode &&
                        p.HaulageDepartmentCode == ledgerCode.HaulageDepartmentCode)
                            .Select(p => new { p.Nett, p.HaulagePriceTotal });

                        // Rounded to 2 places with midpoint away from zero, so 10.125 becomes
                        // 10.13 and -10.125 becomes -10.13.
                        calculatedVatValue = Math.Round((invoiceNominalGroup.Sum(x => x.Nett.GetValueOrDefault()) *

                           (Convert.ToDecimal(vatRateFromCode) / 100)), 2, MidpointRounding.AwayFromZero);
                        var calculatedVatValueHaulage = Math.Round(((vatRateFromCode / 100) * Convert.ToDouble(invoiceNominalGroup.Sum(x => x.HaulagePriceTotal))), 2, MidpointRounding.AwayFromZero);
                        #endregion

                        #region direct posting
                        // Direct posting happens only when external integration is on, no postId
                        // was given and the ledger is not Sage200_Oracle; the same test guards
                        // every direct-post step in this file.
                        if (fSetting.EnableExternalIntegration && !postId.HasValue && fSetting.CreditControlSystem != LedgerSystem.Sage200_Oracle)
                        {
                            sageSIItems.Add(new SageDirectPostItem(ledgerCode.SalesNominalCode, ledgerCode.SalesDepartmentCode, vatCode, Convert.ToDecimal(invoiceNominalGroup.Sum(x => x.Nett) - invoiceNominalGroup.Sum(x => x.HaulagePriceTotal)), Convert.ToString(Convert.ToDouble(calculatedVatValue) - calculatedVatValueHaulage), item.InvoiceDate.Value));
                        }
                        #endregion

                        #region local csv file
                        // Here the tax code is written as an integer, so vatCode must be numeric
                        // text or Convert.ToInt32 throws a FormatException; the VAT column is text
                        // made from a double.
                        PostingBase.CsvCreator.AppendRecord(postingType,//"SI" or "PI"
                        customerCode,
                        ledgerCode.SalesNominalCode,
                        ledgerCode.SalesDepartmentCode,
                        item.InvoiceDate,
                        documentNumber,
                        notesColumn,//Invoice narrative/Notes
                        Convert.ToDouble(invoiceNominalGroup.Sum(x => x.Nett) - invoiceNominalGroup.Sum(x => x.HaulagePriceTotal)),//Bank/Cash amount, minus our haulage delivery charge
                        Convert.ToInt32(vatCode),//account tax rate as integer
                        Convert.ToString(Convert.ToDouble(calculatedVatValue) - calculatedVatValueHaulage)//Vat amount to update with vat
                        );
                        #endregion
                        //Now add haulage posting if its on a seperate line
                        if (invoiceNominalGroup.Sum(x => x.HaulagePriceTotal) != 0)
                        {
                            #region direct posting
                            // A haulage line is added only when the group's haulage total is not
                            // zero, going to the key's haulage nominal and department.
                            if (fSetting.EnableExternalIntegration && !postId.HasValue && fSetting.CreditControlSystem != LedgerSystem.Sage200_Oracle)
                            {
                                sageSIItems.Add(new SageDirectPostItem(ledgerCode.HaulageNominalCode, ledgerCode.HaulageDepartmentCode, vatCode, invoiceNominalGroup.Sum(x => x.HaulagePriceTotal), Convert.ToString(calculatedVatValueHaulage), item.InvoiceDate.Value));
                            }
                            #endregion

                            #region local csv file
                            PostingBase.CsvCreator.AppendRecord(
                                postingType,//"SI" or "PI"
                                customerCode,//"Account Code"
                                ledgerCode.HaulageNominalCode,//"Nominal A/c Ref"
                                ledgerCode.HaulageDepartmentCode,//"Department Code"
                                item.InvoiceDate,//"Date (date time)"
                                documentNumber,//"Reference (string)"
                                notesColumn,//"Details (string)"
                                Convert.ToDouble(invoiceNominalGroup.Sum(x => x.HaulagePriceTotal)),//"Net amount"
                                Convert.ToInt32(vatCode),//"Tax Code (tax rate integer)"
                                Convert.ToString(calculatedVatValueHaulage)//"Tax Amount (vat rate as decimal)"
                            );
                            #endregion
                        }
                    }
                    else
                    {
                        #region calculate total for all invoice items with the unique nominal codes and dept codes and VAT code
                        // Standard path: the VAT is the sum of the items' stored VAT, not a rate
                        // calculation. Purchases match on cost codes and sales on sales codes,
                        // with departments compared only when IncludeDeptNo is on.
                        var invoiceNominalGroup = invoiceItems.Where(p => (isPurchase ? p.NominalCostCode : p.NominalCode) == ledgerCode.SalesNominalCode &&
                        (IncludeDeptNo ? (isPurchase ? p.DepartmentCostCode : p.DepartmentCode) == ledgerCode.SalesDepartmentCode :
                        true))//if IncludeDeptNo = false then return true, bypassing the dept check (we only check nominal code)
                            .Select(p => new { Net = p.Nett.GetValueOrDefault(), Vat = p.Vat });//Grid nominals can be null for purpose of haulage only posting

                        double invoiceNominalGroupTotalNett = Convert.ToDouble(invoiceNominalGroup.Sum(a => a.Net));
                        calculatedVatValue = Math.Round(Convert.ToDecimal(invoiceNominalGroup.Sum(a => a.Vat)), 2, MidpointRounding.AwayFromZero);
                        // totalNett adds up the rounded VAT of each group so far, which the
                        // last-group check below compares with the items' total VAT.
                        totalNett += calculatedVatValue;

                        //VAT check before writing out nominal records
                        //get sum of SI line item vat figures
                        bool groupVatAdjusted1 = (!adjustGroupVat ? false : (lineNumber == ledgerCodes.Count));
                        // On the last group the gap between the VAT of all items for this code and
                        // the sum of the rounded group VATs goes onto this line. Example: two
                        // groups of 1.005 VAT each round to 1.01, total 2.02 against 2.010, so the
                        // last line becomes 1.00 and the lines sum to 2.01.
                        if (groupVatAdjusted1)
                        {
                            // The total is taken over every item of this VAT code, including items
                            // that matched no group key.
                            decimal? invoiceGroupedItemVatTotal = invoiceItems.Sum(x => x.Vat);
                            if (totalNett != invoiceGroupedItemVatTotal)
                            {
                                var tmpVatDiff = invoiceGroupedItemVatTotal - totalNett;
                                calculatedVatValue = Math.Round(calculatedVatValue + (tmpVatDiff ?? 0), 2, MidpointRounding.AwayFromZero);                                
                            }
                        }
                        #endregion

                        #region direct posting
                        // Direct item for the standard path uses the rounded, possibly corrected
                        // VAT, the same figure written to the CSV row below.
                        if (fSetting.EnableExternalIntegration && !postId.HasValue && fSetting.CreditControlSystem != LedgerSystem.Sage200_Oracle)
                        {
                            sageSIItems.Add(new SageDirectPostItem(ledgerCode.SalesNominalCode, ledgerCode.SalesDepartmentCode, vatCode, Convert.ToDecimal(invoiceNominalGroupTotalNett), Convert.ToString(calculatedVatValue), item.InvoiceDate.Value));
                        }
                        #endregion

                        #region local csv file
                        // Unlike the haulage-separate path, this row passes the VAT code as text
                        // rather than as an integer.
                        PostingBase.CsvCreator.AppendRecord(postingType,//"SI" or "PI"
                        customerCode,
                        ledgerCode.SalesNominalCode,
                        ledgerCode.SalesDepartmentCode,
                        item.InvoiceDate,
                        documentNumber,
                        notesColumn,//Invoice narrative/Notes
                        invoiceNominalGroupTotalNett,//Bank/Cash amount
                        vatCode,//account tax code
                        Convert.ToString(calculatedVatValue)//Vat amount to update with vat
                        );
                        #endregion
                    }
                    #endregion
                    // Counting lines lets the last-group check fire exactly once, when lineNumber
                    // equals the number of keys; CsvCreatorHasData tells WriteInvoiceData there is
                    // output.
                    lineNumber = lineNumber + 1;
                    CsvCreatorHasData = true;
                }

                // Stays true when direct posting is off, so a CSV-only run always counts as a
                // success.
                var postToSage = true;
                #region direct posting
                // One direct post per VAT code, so an invoice with two VAT codes is sent as two
                // postings with the same document number.
                if (fSetting.EnableExternalIntegration && !postId.HasValue && fSetting.CreditControlSystem != LedgerSystem.Sage200_Oracle)
                {
                    // Picks the poster for the configured Sage 50 version; any version not listed
                    // uses the 2.0 poster.
                    switch (fSetting.CreditControlSystemVersion)
                    {
                        case LedgerSystemVersion.Sage50_1_5:
                            postToSage = Sage50Version150Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_1_8:
                            postToSage = Sage50Version180Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_1_9:
                            postToSage = Sage50Version190Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_2_0:
                            postToSage = Sage50Version200Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_2_1:
                            postToSage = Sage50Version210Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_2_2:
                            postToSage = Sage50Version220Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_2_3:
                            postToSage = Sage50Version230Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_2_4:
                            postToSage = Sage50Version240Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_2_5:
                            postToSage = Sage50Version250Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_2_6:
                            postToSage = Sage50Version260Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        case LedgerSystemVersion.Sage50_2_7:
                            postToSage = Sage50Version270Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                        default:
                            postToSage = Sage50Version200Direct.PostInvoice(isPurchase, customerCode, item.InvoiceDate.Value, DateTime.Now, notesColumn, documentNumber, postingType, sageSIItems, fSetting, dc);
                            break;
                    }
                }
                else
                {
                    postToSage = true;
                }
                #endregion

                //false = failed, true = success, dontcare = sucess since not turned on
                if (postToSage == false)
                {
                    //mark all the invoices sent for posting prior to the failure as posted
                    if (!String.IsNullOrEmpty(invoiceIds))
                    {
                        // Failure path: invoiceIds is held as ",12,15", so Substring(1) drops the
                        // leading comma, the split gives "12" and "15", and only entries that
                        // parse as long reach the UPDATE. Those earlier invoices are marked posted
                        // before the exception stops the run.
                        var postedIds = invoiceIds.Substring(1).Split(',').Select(id => { long parsedId; return long.TryParse(id, out parsedId) ? parsedId.ToString() : null; }).Where(id => id != null);
                        int resultsQueryIds = dc.ExecuteCommand("UPDATE Invoice SET IsPosted = 1 WHERE Id IN (" + string.Join(",", postedIds) + ")");
                    }
                    // The run's item count is set from the posting items linked to it so far.
                    Zalronia.DataBase.Posting postingToUpdate = dc.Postings.FirstOrDefault(a => a.Id == postingRunId);
                    if (postingToUpdate != null)
                    {
                        postingToUpdate.ItemCount = postingToUpdate.PostingItems.Count();
                    }

                    //throw an exception to stop posting
                    throw new Exception() { HelpLink = "failed sage 50 process" };

                }
                else
                {
                    // On success, with Sage_50 as the ledger system the invoice gets a PostingItem
                    // and IsPosted is set at once; any other system only adds the id to invoiceIds
                    // for marking later.
                    if (fSetting.CreditControlSystem == LedgerSystem.Sage_50)
                    {
                        //Local, sucesss so just mark as posted
                            dc.PostingItems.InsertOnSubmit(new PostingItem()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            PostingId = postingRunId,
                            InvoiceId = item.Id,
                        });
                        // IsPosted is set by a parameterised SQL command, then SubmitChanges saves
                        // the new PostingItem; because this sits inside the VAT loop, an invoice
                        // with several VAT codes gets one PostingItem for each.
                        int resultIsPosted = dc.ExecuteCommand("UPDATE Invoice SET IsPosted = 1 WHERE Id = {0}", item.Id);
                        dc.SubmitChanges();

                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(invoiceIds))
                        {
                            // invoiceIds always keeps a leading comma before every id, the layout
                            // the failure path relies on when it calls Substring(1).
                            invoiceIds = ((invoiceIds) + ("," + item.Id.ToString()));
                        }
                        else
                        {
                            invoiceIds = ("," + item.Id.ToString());
                        }
                    }
                }


            }//END foreach VatCode loop
            #endregion

        }

        /// <summary>
        /// Posts an invoice to Sage 50
        /// </summary>
        public static void Process(int postingRunId, long invoiceId, int? postId, string user, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // Posts one invoice the journal way: load it, build notes, choose the document number,
            // then hand the VAT-code split to PostInvoiceItemsByVAT, which does all CSV writing
            // and direct posting.
            LogHelper.LogEventTo4Net(string.Format("Sage50.Process()"));
            var documentNumber = "";
            
            var item = GetInvoice(invoiceId, fSetting, dc);
            var notesColumn = GetNotesColumn(item, fSetting, postingRunId, dc);
                        
            // Purchase and purchase credit run types post against the supplier and use the
            // purchase document id as the reference.
            var sendAsPurchase = (item.RunType == "P" || item.RunType == "PC");

            documentNumber = Convert.ToString(item.DocumentId);
            if (sendAsPurchase)
            {
                documentNumber = Convert.ToString(item.PurchaseDocumentId);
            }

            // Only when the configured company code maps to this client code does the reference
            // get a letter prefix: "C" for contract invoices or any non-deleted item from an
            // AdditionalTransactionItem event, otherwise "T" unless an item comes from one of the
            // excluded event types. Document 1234 from a plain ticket invoice becomes "T1234".
            if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == ClientCode.Zennevan)
            {
                // AdditionalTransactionItem is in both lists, but the "C" test is checked first,
                // so such invoices get "C" rather than no prefix.
                var hasExcludedEventType = dc.InvoiceItems.Any(b => b.InvoiceId == item.Id && !b.Deleted && b.TransactionItem != null && b.TransactionItem.Transaction != null && (b.TransactionItem.Transaction.EventTypeId == (int)EventType.BinCompletion || b.TransactionItem.Transaction.EventTypeId == (int)EventType.BinCompletionOverweight || b.TransactionItem.Transaction.EventTypeId == (int)EventType.BinCompletionCharge || b.TransactionItem.Transaction.EventTypeId == (int)EventType.AdditionalTransactionItem || b.TransactionItem.Transaction.EventTypeId == (int)EventType.DutyOfCareCharge));

                //Prefix contract and carry away invoices with "C", other invoices with "T" unless they hold one of the excluded event types
                if (InvoiceBase.IsContractInvoice(item.InvoiceFrequency) || dc.InvoiceItems.Any(b => b.InvoiceId == item.Id && !b.Deleted && b.TransactionItem != null && b.TransactionItem.Transaction != null && b.TransactionItem.Transaction.EventTypeId == (int)EventType.AdditionalTransactionItem))
                {
                    documentNumber = "C" + documentNumber;
                }
                else if (!hasExcludedEventType)
                {
                    documentNumber = "T" + documentNumber;
                }
            }

            //Group by the VATCodeID, collating the figures for each nominal ledger code
            var vatCodes = GetVatCodes(item, dc);
            // The unanalyzed code from the finance setting is the nominal that takes the full
            // invoice line and is later cleared by the reversing journals.
            PostInvoiceItemsByVAT(postingRunId, vatCodes, item, invoiceId, postId, documentNumber, notesColumn, fSetting.UnanalyzedCode, sendAsPurchase, user, fSetting, dc);
            // Set even when the invoice has no VAT codes and so added no rows.
            PostingBase.CsvCreatorHasData = true;       
        }

        /// <summary>
        /// For each VAT code, posts one SI, SC, PI or PC line carrying the whole net and VAT to the
        /// unanalyzed code, then, unless journals are disabled, a JC/JD pair per ledger group. The
        /// pair credits the group's real nominal and debits the unanalyzed code, moving the net
        /// out. Direct posts are sent one line at a time and any failure logs and throws, leaving
        /// earlier lines posted; the CSV gets matching rows.
        /// </summary>
        private static void PostInvoiceItemsByVAT(int postingRunId, string[] vatCodes, InvoicePostOut item, long invoiceId, int? postId, string invoiceNo, string notesColumn, string unanalyzedCode, bool isPurchase, string user, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            #region Initialisation parameters
            var useGridNominals = AppConfig.Value.Finance.Posting.UseGridNominals;
            var disableJournalPost = AppConfig.Value.Finance.Posting.DisableJournalPost;
            var haulageOnSeperateLineSage = AppConfig.Value.Finance.CreditControl.HaulageOnSeperateLineSage;
            var IncludeDeptNo = AppConfig.Value.Finance.CreditControl.IncludeDeptNoSage;
            #endregion

            #region Default posting type
            // Invoices use SC/SI with JC then JD, while credits swap to JD then JC and use
            // multiplier -1 so every amount is negated; purchases switch the account to the
            // supplier code.
            string postingType = "SI";
            string postingJournalType = "JC";
            string postingJournalTypeReverse = "JD";
            string accountCode = item.AccountCode;
            var multiplier = 1;
            #endregion

            #region Posting type
            if (!string.IsNullOrEmpty(item.RunType))
            {
                switch (item.RunType)
                {
                    case "C":
                        {
                            postingType = "SC";
                            postingJournalType = "JD";
                            postingJournalTypeReverse = "JC";
                            multiplier = -1;
                            break;
                        }
                    case "P":
                        {
                            postingType = "PI";
                            accountCode = item.SupplierCode;
                            break;
                        }
                    case "PC":
                        {
                            postingType = "PC";
                            accountCode = item.SupplierCode;
                            postingJournalType = "JD";
                            postingJournalTypeReverse = "JC";
                            multiplier = -1;
                            break;
                        }
                }
            }
            #endregion

            // Loop through the distinct VAT codes 
            foreach (var vatCode in vatCodes)
            {
                // Amounts arrive already signed, so the sums below are negative for credit notes.
                var invoiceItems = GetInvoiceItems(item, vatCode, multiplier, dc);
                // VAT total is formatted as currency in the current culture and then stripped of
                // the pound sign and commas, so 1234.5 under en-GB becomes "1234.50"; under other
                // cultures other symbols are left in place.
                var vatTotal = string.Format("{0:C}", invoiceItems.Sum(a => a.Vat));
                vatTotal = vatTotal.Replace(@"£", "");
                vatTotal = vatTotal.Replace(@",", ""); 
                LogHelper.LogEventTo4Net(string.Format("Sage50.PostInvoiceItemsByVAT() {0} {1} {2}", accountCode, fSetting.EnableExternalIntegration, fSetting.CreditControlSystem));
                #region direct posting SI
                if (fSetting.EnableExternalIntegration && !postId.HasValue && fSetting.CreditControlSystem != LedgerSystem.Sage200_Oracle)
                {         
                    // Invoice line to the unanalyzed code with no department; the tax code is
                    // vatCode as a 16-bit integer, so a non-numeric code throws before posting.
                    if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingType, Convert.ToDouble(invoiceItems.Sum(a => a.Nett)), vatTotal, Convert.ToInt16(vatCode), unanalyzedCode, "", isPurchase, fSetting, dc))
                    {
                        LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post " + postingType + " Item Failed, Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                        throw new Exception() { HelpLink = "failed sage 50 process" };
                    }
                }
                #endregion
                #region local csv file SI
                // CSV invoice row with the date as day, month and two-digit year without
                // separators, and the tax code written as "T" plus the VAT code, so "1" becomes
                // "T1".
                PostingBase.CsvCreator.AppendRecord(postingType,//"SI" or "PI"
                    accountCode,
                    unanalyzedCode,
                    "",
                    string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                    invoiceNo,
                    notesColumn,//Invoice narrative/Notes
                    invoiceItems.Sum(a => a.Nett),
                    "T" + vatCode,//account tax code
                    vatTotal,//Vat amount to update with vat
                    "",
                    "",
                    ""
                    );
                #endregion
                // One invoice row per VAT code is counted in SIRecords.
                PostingBase.SIRecords++;

                #region journal posting lines per nominal code
                // With DisableJournalPost on, the whole net stays on the unanalyzed code and no
                // codes are looked up.
                if (!disableJournalPost)
                {
                    SetNominalDetails(invoiceItems, dc);

                    List<SalesCode> ledgerCodes = null;
                    if (isPurchase)
                    {
                        ledgerCodes = GetPurchasesCodes(invoiceItems);
                    }
                    else
                    {
                        ledgerCodes = GetSalesCodes(IncludeDeptNo, haulageOnSeperateLineSage, invoiceItems);
                    }

                    //Now loop the nominal codes grouping the invoices by nominal code and VAT code
                    foreach (var ledgerCode in ledgerCodes)
                    {
                        #region direct posting JC
                        // Journal lines are always sent with VAT "0" and tax code 9, because the
                        // VAT was already carried by the invoice line.
                        if (fSetting.EnableExternalIntegration && !postId.HasValue && fSetting.CreditControlSystem != LedgerSystem.Sage200_Oracle)
                        {
                            // Haulage-separate: the sales nominal gets net minus haulage and the
                            // haulage nominal gets the haulage, so Nett 120 with haulage 20 moves
                            // 100 and 20.
                            if (haulageOnSeperateLineSage)
                            {
                                var invoiceNominalGroup =
                                invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode &&
                                (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode :
                                true) && p.HaulageNominalCode == ledgerCode.HaulageNominalCode &&
                                p.HaulageDepartmentCode == ledgerCode.HaulageDepartmentCode)
                                .Select(p => new { p.Nett, p.HaulagePriceTotal });

                                if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingJournalType, Convert.ToDouble(invoiceNominalGroup.Sum(x => x.Nett) - invoiceNominalGroup.Sum(x => x.HaulagePriceTotal)), "0", 9, ledgerCode.SalesNominalCode, ledgerCode.SalesDepartmentCode, isPurchase, fSetting, dc))
                                {
                                    LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post JC Item Failed (nett - haulage), Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                                    throw new Exception() { HelpLink = "failed sage 50 process" };
                                }

                                //post haulage seperately on a seperate nominal code if haulage exists
                                if (invoiceNominalGroup.Sum(x => x.HaulagePriceTotal) != 0)
                                {
                                    // Sent only when the group has haulage, matching the CSV rows
                                    // and the JD lines below so each pair balances.
                                    if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingJournalType, Convert.ToDouble(invoiceNominalGroup.Sum(x => x.HaulagePriceTotal)), "0", 9, ledgerCode.HaulageNominalCode, ledgerCode.HaulageDepartmentCode, isPurchase, fSetting, dc))
                                    {
                                        LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post JC Item Failed (haulage), Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                                        throw new Exception() { HelpLink = "failed sage 50 process" };
                                    }
                                }
                            }
                            else
                            {
                                //Normal nominal behaviour
                                if (isPurchase)
                                {
                                    // Purchases sum items by cost nominal, and by cost department
                                    // only when IncludeDeptNo is on.
                                    if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingJournalType, Convert.ToDouble(invoiceItems.Where(p => p.NominalCostCode == ledgerCode.SalesNominalCode && (IncludeDeptNo ? p.DepartmentCostCode == ledgerCode.SalesDepartmentCode : true)).Select(p => p.Nett).Sum()), "0", 9, ledgerCode.SalesNominalCode, ledgerCode.SalesDepartmentCode, isPurchase, fSetting, dc))
                                    {
                                        LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post JC Item Failed, Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                                        throw new Exception() { HelpLink = "failed sage 50 process" };
                                    }
                                }
                                else
                                {
        
                                    //Haulage on same nominal line behaviour
                                    if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingJournalType, Convert.ToDouble(invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode && (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode : true)).Select(p => p.Nett).Sum()), "0", 9, ledgerCode.SalesNominalCode, ledgerCode.SalesDepartmentCode, isPurchase, fSetting, dc))
                                    {
                                        LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post JC Item Failed, Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                                        throw new Exception() { HelpLink = "failed sage 50 process" };
                                    }
                                }
                            }
                        }
                        #endregion
                        #region local csv file JC
                        // CSV journal rows put the nominal code in the account column as well as
                        // the nominal column, use "T9" and "0" VAT, and include the department
                        // only when IncludeDeptNo is on.
                        if (haulageOnSeperateLineSage)
                        {
                            var invoiceNominalGroup =
                            invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode &&
                            (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode :
                            true) && p.HaulageNominalCode == ledgerCode.HaulageNominalCode &&
                            p.HaulageDepartmentCode == ledgerCode.HaulageDepartmentCode)
                            .Select(p => new { p.Nett, p.HaulagePriceTotal });

                            //post main nominal
                            PostingBase.CsvCreator.AppendRecord(
                            postingJournalType,
                            ledgerCode.SalesNominalCode,
                            ledgerCode.SalesNominalCode,
                            IncludeDeptNo ? ledgerCode.SalesDepartmentCode : "",
                            string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                            invoiceNo,
                            notesColumn,
                            invoiceNominalGroup.Sum(x => x.Nett) - invoiceNominalGroup.Sum(x => x.HaulagePriceTotal),
                            "T9",
                            "0",
                            "",
                            "",
                            ""
                            );
                            // JCRecords counts each journal row written, including the separate
                            // haulage row.
                            PostingBase.JCRecords++;

                            if (invoiceNominalGroup.Sum(x => x.HaulagePriceTotal) != 0)
                            {
                                //post haulage seperately on a seperate nominal code if haulage exists
                                PostingBase.CsvCreator.AppendRecord(
                                postingJournalType,
                                ledgerCode.HaulageNominalCode,
                                ledgerCode.HaulageNominalCode,
                                IncludeDeptNo ? ledgerCode.HaulageDepartmentCode : "",
                                string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                                invoiceNo,
                                notesColumn,
                                invoiceNominalGroup.Sum(x => x.HaulagePriceTotal),
                                "T9",
                                "0",
                                "",
                                "",
                                ""
                                );
                                PostingBase.JCRecords++;
                            }
                        }
                        else
                        {
                            //Normal nominal behaviour
                            if (isPurchase)
                            {
                                // Purchase rows group by cost codes with the same department rule
                                // as the direct purchase post above.
                                PostingBase.CsvCreator.AppendRecord(
                                postingJournalType,
                                ledgerCode.SalesNominalCode,
                                ledgerCode.SalesNominalCode,
                                IncludeDeptNo ? ledgerCode.SalesDepartmentCode : "",
                                string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                                invoiceNo,
                                notesColumn,
                                invoiceItems.Where(p => p.NominalCostCode == ledgerCode.SalesNominalCode &&
                                    (IncludeDeptNo ? p.DepartmentCostCode == ledgerCode.SalesDepartmentCode :
                                    true)).Select(p => p.Nett).Sum(),
                                "T9",
                                "0",
                                "",
                                "",
                                ""
                                );
                            }
                            else
                            {
                                //Sales on income ledger                    
                                PostingBase.CsvCreator.AppendRecord(
                                postingJournalType,
                                ledgerCode.SalesNominalCode,
                                ledgerCode.SalesNominalCode,
                                IncludeDeptNo ? ledgerCode.SalesDepartmentCode : "",
                                string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                                invoiceNo,
                                notesColumn,
                                invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode &&
                                    (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode :
                                    true)).Select(p => p.Nett).Sum(),
                                "T9",
                                "0",
                                "",
                                "",
                                ""
                                );
                            }
                            // One row per ledger key is counted in this branch, whether purchase
                            // or sale.
                            PostingBase.JCRecords++;
                        }
                        #endregion

                        #region direct posting JD
                        // Reversing journal entries to the unanalyzed code with no department,
                        // using the same amounts as the JC lines, so the unanalyzed code ends at
                        // zero for each group.
                        if (fSetting.EnableExternalIntegration && !postId.HasValue && fSetting.CreditControlSystem != LedgerSystem.Sage200_Oracle)
                        {
                            //reverse journal against the unanalyzed code
                            if (haulageOnSeperateLineSage)
                            {
                                var invoiceNominalGroup =
                                invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode &&
                                    (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode :
                                    true) && p.HaulageNominalCode == ledgerCode.HaulageNominalCode &&
                                    p.HaulageDepartmentCode == ledgerCode.HaulageDepartmentCode)
                                .Select(p => new { p.Nett, p.HaulagePriceTotal });

                                if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingJournalTypeReverse, Convert.ToDouble(invoiceNominalGroup.Sum(x => x.Nett) - invoiceNominalGroup.Sum(x => x.HaulagePriceTotal)), "0", 9, unanalyzedCode, "", isPurchase, fSetting, dc))
                                {
                                    LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post JD Item Failed (nett - haulage), Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                                    throw new Exception() { HelpLink = "failed sage 50 process" };
                                }

                                //post haulage seperately if haulage exists
                                if (invoiceNominalGroup.Sum(x => x.HaulagePriceTotal) != 0)
                                {
                                    // Haulage reversal is sent only when haulage exists, mirroring
                                    // the haulage JC line.
                                    if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingJournalTypeReverse, Convert.ToDouble(invoiceNominalGroup.Sum(x => x.HaulagePriceTotal)), "0", 9, unanalyzedCode, "", isPurchase, fSetting, dc))
                                    {
                                        LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post JD Item Failed (haulage), Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                                        throw new Exception() { HelpLink = "failed sage 50 process" };
                                    }
                                }
                            }
                            else
                            {
                                //Normal nominal behaviour
                                if (isPurchase)
                                {
                                    if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingJournalTypeReverse, Convert.ToDouble(invoiceItems.Where(p => p.NominalCostCode == ledgerCode.SalesNominalCode && (IncludeDeptNo ? p.DepartmentCostCode == ledgerCode.SalesDepartmentCode : true)).Select(p => p.Nett).Sum()), "0", 9, unanalyzedCode, "", isPurchase, fSetting, dc))
                                    {
                                        LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post JD Item Failed, Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                                        throw new Exception() { HelpLink = "failed sage 50 process" };
                                    }
                                }
                                else
                                {
                                    if (!FenbeNia.Finance.CreditControl.Sage50.Sage50.PostInvoiceItem(accountCode, invoiceNo, notesColumn, item.InvoiceDate.Value, postingJournalTypeReverse, Convert.ToDouble(invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode && (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode : true)).Select(p => p.Nett).Sum()), "0", 9, unanalyzedCode, "", isPurchase, fSetting, dc))
                                    {
                                        LoggedDataHelper.Log(LogAction.Sage_Post, "Sage 50 Process() Post JD Item Failed, Invoice DocId: " + invoiceNo, item.AccountId, null, invoiceId.ToString(), LogType.Sage_Post_Failed, dc, true);
                                        throw new Exception() { HelpLink = "failed sage 50 process" };
                                    }
                                }
                            }
                        }
                        #endregion
                        #region local csv file JD                    
                        // CSV reversing rows mirror the direct JD posts: unanalyzed code in the
                        // account and nominal columns, empty department, "T9" and "0".
                        if (haulageOnSeperateLineSage)
                        {
                            var invoiceNominalGroup =
                            invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode &&
                            (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode :
                            true) && p.HaulageNominalCode == ledgerCode.HaulageNominalCode &&
                            p.HaulageDepartmentCode == ledgerCode.HaulageDepartmentCode)
                            .Select(p => new { p.Nett, p.HaulagePriceTotal });

                            PostingBase.CsvCreator.AppendRecord(
                                postingJournalTypeReverse,
                                unanalyzedCode,
                                unanalyzedCode,
                                "",
                                string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                                invoiceNo,
                                notesColumn,
                                invoiceNominalGroup.Sum(x => x.Nett) - invoiceNominalGroup.Sum(x => x.HaulagePriceTotal),
                                "T9",
                                "0",
                                "",
                                "",
                                ""
                                );
                            // JDRecords counts each reversing row, so it matches JCRecords when
                            // every JC row has its pair.
                            PostingBase.JDRecords++;

                            if (invoiceNominalGroup.Sum(x => x.HaulagePriceTotal) != 0)
                            {
                                PostingBase.CsvCreator.AppendRecord(
                                postingJournalTypeReverse,
                                unanalyzedCode,
                                unanalyzedCode,
                                "",
                                string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                                invoiceNo,
                                notesColumn,
                                invoiceNominalGroup.Sum(x => x.HaulagePriceTotal),
                                "T9",
                                "0",
                                "",
                                "",
                                ""
                                );
                                PostingBase.JDRecords++;
                            }
                        }
                        else
                        {
                            if (isPurchase)
                            {
                                PostingBase.CsvCreator.AppendRecord(
                                postingJournalTypeReverse,
                                unanalyzedCode,
                                unanalyzedCode,
                                "",
                                string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                                invoiceNo,
                                notesColumn,
                                invoiceItems.Where(p => p.NominalCostCode == ledgerCode.SalesNominalCode &&
                                        (IncludeDeptNo ? p.DepartmentCostCode == ledgerCode.SalesDepartmentCode :
                                        true)).Select(p => p.Nett).Sum(),
                                "T9",
                                "0",
                                "",
                                "",
                                ""
                                );
                            }
                            else
                            {
                                PostingBase.CsvCreator.AppendRecord(
                                postingJournalTypeReverse,
                                unanalyzedCode,
                                unanalyzedCode,
                                "",
                                string.Format("{0:ddMMyy}", item.InvoiceDate.Value),
                                invoiceNo,
                                notesColumn,
                                invoiceItems.Where(p => p.NominalCode == ledgerCode.SalesNominalCode &&
                                    (IncludeDeptNo ? p.DepartmentCode == ledgerCode.SalesDepartmentCode :
                                    true)).Select(p => p.Nett).Sum(),
                                "T9",
                                "0",
                                "",
                                "",
                                ""
                                );
                            }
                            // Like the JC branch, one reversing row per ledger key is counted
                            // here.
                            PostingBase.JDRecords++;
                        }
                        #endregion
                    }
                }
                #endregion

                // Posting is recorded only when no postId was given; the Sage_50 branch records a
                // PostingItem for every VAT code processed, and other systems gather ids for later
                // marking.
                if (!postId.HasValue)
                {
                    if (fSetting.CreditControlSystem == LedgerSystem.Sage_50)
                    {
                        dc.PostingItems.InsertOnSubmit(new PostingItem()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            PostingId = postingRunId,
                            InvoiceId = item.Id,
                        });
                        // IsPosted is set by a parameterised command, then SubmitChanges saves the
                        // PostingItem added above.
                        int resultIsPosted = dc.ExecuteCommand("UPDATE Invoice SET IsPosted = 1 WHERE Id = {0}", item.Id);
                        dc.SubmitChanges();
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(invoiceIds))
                        {
                            // Ids are added with a leading comma, giving ",12,15", the layout
                            // ProcessSIEntryOnly strips with Substring(1).
                            invoiceIds = ((invoiceIds) + ("," + item.Id.ToString()));
                        }
                        else
                        {
                            invoiceIds = ("," + item.Id.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the invoice items type SI and JC to a CSV File
        /// </summary>
        public static void WriteInvoiceData(string localPath, string fileName, ZalroniaDataContext dc)
        {
            // Writes only when some call has set CsvCreatorHasData; a non-empty file name replaces
            // the static name, and WriteFile from PostingBase writes the shared CsvCreator.
            if (CsvCreatorHasData)
            {
                if (!string.IsNullOrEmpty(fileName)) InvoicesFilename = fileName;
                WriteFile(localPath, CsvCreator, InvoicesFilename, true, dc);            
            }
        }
        
        /// <summary>
        /// Tests whether ok to commence a posting run
        /// </summary>
        public static bool IsClearToPostFiles(string localPath, string fileName)
        {
            // A non-empty file name replaces the static name here too, so the check and the later
            // write use the same file as long as the names passed match.
            if (!string.IsNullOrEmpty(fileName)) InvoicesFilename = fileName;

            LogHelper.LogErrorTo4Net("Calling IsClearToPostFiles()" + localPath + "\\" + InvoicesFilename);
            // The path is built with a backslash; if the file already exists a previous output has
            // not been taken away yet, so the run is not cleared and false is returned.
            if (File.Exists(localPath + "\\" + InvoicesFilename))
            {
                LogHelper.LogErrorTo4Net("Invoices exist not clear");
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
