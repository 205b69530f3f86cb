/*
 * Builds a sales ledger CSV from invoice lines and compares ledger accounts, read over ODBC, with
 * local accounts. BuildInvoiceData is called once per invoice. On the first call, while
 * FirstRecord is true, ApplyHeader creates a new CsvBuilder with a control block and a heading row
 * and resets the invoice counter. Each call then appends one row per undeleted invoice item and
 * clears FirstRecord, so that call must come first because only ApplyHeader creates the builder
 * here. WriteInvoiceData afterwards writes the builder to a named file, but only once at least one
 * row was appended. GetAccountsViaODBC walks every ledger account row, finds the matching local
 * account and logs which groups of fields differ.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;
using Zalronia.DataBase;
using RenbeTix;
using Newtonsoft.Json;
using FenbeNia.Finance.Posting;
using LanbeZo;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using FenbeNia.Messaging;
using log4net;

namespace FenbeNia.Finance.CreditControl
{
    public partial class Chorus : PostingBase
    {
        /// <summary>
        /// Counts the invoices that produced at least one row since the last header and is written
        /// as the Item column, so all lines of one invoice share a number; it is static, so it is
        /// shared by every call until ApplyHeader sets it back to 0.
        /// </summary>
        static int invoiceIndex = 0;

        static string PostingFileName = "chorus_invoices_@date_@time.csv";

        public static void BuildInvoiceData(long invoiceId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // AccountNo prefers a non-empty AccountNoLedger, then a non-empty
            // AccountNoAlternative, then AccountNo, and is "" for an invoice without an account;
            // for example, ledger "" with alternative "ALT9" and number "100" gives "ALT9".
            var invData = dc.Invoices.Where(i => i.Id == invoiceId).Select(i => new
            {
                InvoiceTermsId = i.Account.InvoiceTermsId,
                AccountId = i.AccountId,
                AccountNo = (i.AccountId == null ? "" : (i.Account.AccountNoLedger == null || i.Account.AccountNoLedger == "" ? (i.Account.AccountNoAlternative == null || i.Account.AccountNoAlternative == "") ? i.Account.AccountNo : i.Account.AccountNoAlternative : i.Account.AccountNoLedger)),
                InvoiceDate = i.InvoiceDate,
                DocumentId = i.DocumentId,
                RunType = i.RunType,
                TotalGross = i.TotalGross
            }).FirstOrDefault();

            // invData is null when no invoice has invoiceId, and the first read of its members
            // then throws a NullReferenceException.
            if (FirstRecord)
            {
                ApplyHeader(invData.TotalGross);
            }

            // Each setting goes through CastAsBool with false as the fallback; usenominal decides
            // whether the analysis code's nominal code replaces the product's.
            var usenominal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingusegridnominals", dc), false);
            var splitHaulageNominalOperator = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccsplithaulagenominalopera", dc), false);
            var splitTaxNominal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccsplittaxnominal", dc), false);

            // Items come back ordered by Id and without deleted lines, so rows appear in item
            // order.
            var invoiceItems = GetInvoiceItemData(invoiceId, dc);
            // The counter rises once per invoice, before the loop, so every row of the invoice
            // carries the same Item value; for example, invoices with 3, 0 and 2 items give three
            // rows marked "1", nothing, then two rows marked "2".
            if (invoiceItems.Count() > 0)
            {
                invoiceIndex++;
            }

            foreach (var item in invoiceItems)
            {
                // Set on each row so that WriteInvoiceData writes a file only when a row really
                // exists.
                CsvCreatorHasData = true;

                // A RunType of "C" posts as ARCRE; every other value, null included, posts as
                // ARINV.
                var invtype = invData.RunType == "C" ? "ARCRE" : "ARINV";
                // The nominal code starts as the product's own nominal code, trimmed, or "" when
                // the item has no product.
                var invnomc = !string.IsNullOrEmpty(item.NominalAccountCode) ? item.NominalAccountCode.Trim() : "";
            var productaccnomcode = !string.IsNullOrEmpty(item.ProductNomCostCode) ? item.ProductNomCostCode.Trim() : "";
            var outletaccnomcode = !string.IsNullOrEmpty(item.OutletNomCostCode) ? item.OutletNomCostCode.Trim() : "";

            // With grid nominals on, the first product sales analysis code overrides the nominal
            // code, but only when that code has a non-empty NominalCode; otherwise the product's
            // code stays.
            if (usenominal)
            {
                var analysiscodes = PostingHelper.GetInvoiceAnalysisCodes(item.Id, dc);

                if (analysiscodes.ProductSales.Codes.Count > 0)
                {
                    var rootanalysiscode = analysiscodes.ProductSales.Codes[0];
                    if (rootanalysiscode != null)
                    {
                        if (!string.IsNullOrEmpty(rootanalysiscode.NominalCode))
                        {
                            invnomc = rootanalysiscode.NominalCode.Trim();
                        }

                        var acccode1 = !string.IsNullOrEmpty(rootanalysiscode.DepartmentCode) ? rootanalysiscode.DepartmentCode.Trim() : "";
                        var acccode2 = !string.IsNullOrEmpty(rootanalysiscode.CostCentreCode) ? rootanalysiscode.CostCentreCode.Trim() : "";
                    }
                }
            }

            var invlineindex = string.Format("{0}", invoiceIndex);
            // Fields follow columns A to H as set in the header: account, type, date as
            // dd/MM/yyyy, net value with two decimals, reference made of the outlet prefix plus
            // the document id, VAT code, nominal code and item number; a TotalPrice of 12.5
            // becomes "12.50", and a null value or date formats as "".
            CsvCreator.AppendRecord(new string[] { invData.AccountNo, invtype, string.Format("{0:dd/MM/yyyy}", invData.InvoiceDate), string.Format("{0:0.00}", item.TotalPrice), string.Format("{0}{1}", OutletHelper.GetOutletPrefix(item.OutletId, dc), invData.DocumentId), item.VatCode, invnomc, invlineindex });
            }

            // Each call adds a comma and the id, so calls for invoices 5 and 7 append ",5,7" to
            // whatever the field already held.
            invoiceIds = invoiceIds + "," + invoiceId;

            // Cleared so that later invoices append to the same builder without a second header.
            FirstRecord = false;
        }

        /// <summary>
        /// Replaces CsvCreator with a fresh builder, so rows held from before are no longer
        /// referenced here, then writes a BEGIN/END block of SET records that map field names to
        /// column letters A to H, followed by a heading row.
        /// </summary>
        private static void ApplyHeader(decimal? invoiceTotal)
        {
            // new CSV to write to Chorus
            CsvCreator = new CsvBuilder();

            CsvCreator.AppendRecord(new string[] { "BEGIN" });
            CsvCreator.AppendRecord(new string[] { "SET", "OPERATION", "8827" });
            CsvCreator.AppendRecord(new string[] { "SET", "LEDGER", "SALES" });
            // The year comes from the server clock when the header is written, not from any
            // invoice date.
            CsvCreator.AppendRecord(new string[] { "SET", "YEAR", Convert.ToString(DateTime.Now.Year) });
            CsvCreator.AppendRecord(new string[] { "SET", "HEADINGS", "IGNORE" });
            CsvCreator.AppendRecord(new string[] { "SET", "PROCESS", "CHECKLIST" });
            CsvCreator.AppendRecord(new string[] { "SET", "ACCOUNT", "A" });
            CsvCreator.AppendRecord(new string[] { "SET", "TRANSACTIONTYPE", "B" });
            CsvCreator.AppendRecord(new string[] { "SET", "DATE", "C" });
            CsvCreator.AppendRecord(new string[] { "SET", "VALUENET", "D" });
            CsvCreator.AppendRecord(new string[] { "SET", "REFERENCE", "E" });
            CsvCreator.AppendRecord(new string[] { "SET", "VAT", "F" });
            CsvCreator.AppendRecord(new string[] { "SET", "ELEMENT1", "G" });
            CsvCreator.AppendRecord(new string[] { "SET", "ITEM", "H" });
            CsvCreator.AppendRecord(new string[] { "END" });
            // Heading order must stay aligned with the column letters above and with the field
            // order of the row appended in BuildInvoiceData.
            CsvCreator.AppendRecord(new string[] { "ACCOUNT", "TRANS TYPE", "TRANS DATE", "VALUE", "REFERENCE", "VAT CODE", "Nominal Code", "Item" });

            // Resetting here makes numbering start at 1 again in each new file.
            invoiceIndex = 0;
        }

        internal static void WriteInvoiceData(string localPath, int postingRunId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            if (CsvCreatorHasData)
            {
                var fileName = !string.IsNullOrEmpty(fSetting.LedgerOutputFilename) ? fSetting.LedgerOutputFilename.Replace(".csv", "").Replace("@date", string.Format("{0:ddMMMyyyy}", DateTime.Now)).Replace("@time", string.Format("{0:hhmmss}", DateTime.Now)) : PostingFileName.Replace("@date", string.Format("{0:ddMMMyyyy}", DateTime.Now)).Replace("@time", string.Format("{0:hhmmss}", DateTime.Now));

                if (!string.IsNullOrEmpty(fileName))
                {
                    fileName = ReplaceFilenamePlaceholder(fileName);
                }

                // The posting run id and the extension are added last, so the name above becomes
                // "sales_<date>-42.csv" for run 42.
                WriteFile(localPath, CsvCreator, fileName + "-" + postingRunId + ".csv", true, dc);
            }
        }

        /// <summary>
        /// Reads every ledger account through the ODBC connection of the company-less finance
        /// setting and, for each one, logs whether the local account matches.
        /// </summary>
        public static void GetAccountsViaODBC(string chorusBaseUrl, string username, string password, ZalroniaDataContext dc)
        {
            var fSettings = new FinanceSetting(null, dc);

            // The connection string is LocalPath2 of a FinanceSetting built without a company.
            using (OdbcConnection conn2 = new OdbcConnection(fSettings.LocalPath2))
            {

                using (OdbcCommand command2 = conn2.CreateCommand())
                {
                    conn2.Open();

                    command2.CommandText = "SLSA_FETCHALL";

                    SettingsHelper.LoadDefaultNewAccountSettings(dc);

                    // Holds the previous row's company so that FinanceSetting is rebuilt only when
                    // the company code changes; rows with an empty company keep the last setting,
                    // so rows for A, A, B build the setting for A once and then for B.
                    string oldCompCode = "";

                    OdbcDataReader R2 = command2.ExecuteReader();
                    while (R2.Read())
                    {
                        // A null column comes back as DBNull, whose ToString is "", so rows with a
                        // null or blank account code are skipped.
                        string accCode = (R2["ACCOUNT"] != null ? R2["ACCOUNT"].ToString().Trim() : "");

                        if (!string.IsNullOrEmpty(accCode))
                        {

                            string compCode = (R2["COMPANY"] != null ? R2["COMPANY"].ToString().Trim() : "");

                            if (oldCompCode != compCode && !string.IsNullOrEmpty(compCode))
                            {
                                fSettings = new FinanceSetting(CompanyHelper.GetCompanyFromCode(compCode, dc), dc);
                                oldCompCode = compCode;
                            }

                            string name = R2["ACCOUNT_NAME"].ToString().Trim();
                            string address1 = (R2["ADDRESS_1"] != null ? R2["ADDRESS_1"].ToString().Trim() : "");
                            string address2 = (R2["ADDRESS_2"] != null ? R2["ADDRESS_2"].ToString().Trim() : "");
                            string address3 = (R2["ADDRESS_3"] != null ? R2["ADDRESS_3"].ToString().Trim() : "");
                            string town = (R2["ADDRESS_4"] != null ? R2["ADDRESS_4"].ToString().Trim() : "");
                            string postcode = (R2["POSTCODE"] != null ? R2["POSTCODE"].ToString().Trim() : "");
                            string telephone = (R2["TELEPHONE"] != null ? R2["TELEPHONE"].ToString().Trim() : "");
                            string fax = (R2["FAX"] != null ? R2["FAX"].ToString().Trim() : "");
                            // The two name columns are joined with a space, so when both are null
                            // the result is " ", which counts as non-empty in the contact check
                            // below.
                            string contact1 = string.Format("{0} {1}", R2["CONTACT_FORENAME"], R2["CONTACT_SURNAME"]); ;
                            string email = (R2["EMAIL"] != null ? R2["EMAIL"].ToString().Trim() : "");
                            string creditLimit = (R2["CREDIT_LIMIT"] != null ? R2["CREDIT_LIMIT"].ToString().Trim() : "");
                            string status = (R2["STATUS"] != null ? R2["STATUS"].ToString().Trim() : "");
                            // Ledger statuses "3" and "4" become "1", meaning on hold, and every
                            // other value, empty included, becomes "0"; status is therefore never
                            // empty when the on-hold check runs.
                            string[] statusArr = new string[] { "3", "4" };
                            if (!string.IsNullOrEmpty(status) && statusArr.Contains(status))
                            {
                                status = "1";
                            }
                            else
                            {
                                status = "0";
                            }
                            string balance = (R2["ACCOUNT_BALANCE"] != null ? R2["ACCOUNT_BALANCE"].ToString().Trim() : "");
                            string taxCode = (R2["VAT_CODE"] != null ? R2["VAT_CODE"].ToString().Trim() : "");
                            string terms = "";

                            LogHelper.LogEventTo4Net("Chorus.SyncAccountsViaODBC() " + accCode + " " + terms);

                            var clientCode = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc));

                            bool differenceFound = false;

                            // With a company set, an account matches when its AccountNoLedger
                            // equals the code, or when that field is empty or null and AccountNo
                            // equals the code; without a company, only AccountNo is compared;
                            // deleted accounts are excluded and the first match is taken.
                            var result = dc.Accounts.Where(a => a.Deleted == false && (fSettings.CompanyId != null ? a.CompanyId == fSettings.CompanyId && ((a.AccountNoLedger == accCode) || (a.AccountNoLedger == "" || a.AccountNoLedger == null) && a.AccountNo == accCode) : (a.AccountNo == accCode))).Select(a => new
                            {
                                Name = (a.Name == null ? "" : a.Name),
                                Address1 = (a.Address == null ? "" : (a.Address.Line1 == null ? "" : a.Address.Line1)),
                                Address2 = (a.Address == null ? "" : (a.Address.Line2 == null ? "" : a.Address.Line2)),
                                Address3 = (a.Address == null ? "" : (a.Address.Line3 == null ? "" : a.Address.Line3)),
                                Town = (a.Address == null ? "" : (a.Address.Town == null ? "" : a.Address.Town)),
                                Postcode = (a.Address == null ? "" : (a.Address.Postcode == null ? "" : a.Address.Postcode)),
                                Contact = a.Contacts.Where(c => c.Deleted == false && c.SyncSharedName == contact1).FirstOrDefault(),
                                CreditLimit = (a.CreditControl == null ? 0 : (a.CreditControl.CreditLimit == null ? 0 : a.CreditControl.CreditLimit)),
                                Balance = (a.CreditControl == null ? 0 : (a.CreditControl.SalesLedgerBalance == null ? 0 : a.CreditControl.SalesLedgerBalance)),
                                Status = (a.CreditControl == null ? "" : (a.CreditControl.Status == null ? "" : a.CreditControl.Status)),
                                OnHold = a.OnStop,
                                Active = a.Active,
                            }).FirstOrDefault();

                            // A ledger account with no local match counts as a difference, which
                            // skips every check below and also the "no diff" log line.
                            if (result == null)
                            {
                                differenceFound = true;
                            }

                            if (!differenceFound)
                            {
                                // Name and address lines are compared case-insensitively through
                                // ToLower; check 1 logs each pair as local value, then ledger
                                // value.
                                if (result.Name.ToLower() != name.ToLower() || result.Address1.ToLower() != address1.ToLower() || result.Address2.ToLower() != address2.ToLower() || result.Address3.ToLower() != address3.ToLower() || result.Town.ToLower() != town.ToLower() || result.Postcode.ToLower() != postcode.ToLower())
                                {
                                    differenceFound = true;
                                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 1));
                                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", result.Name, name));
                                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", result.Address1, address1));
                                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", result.Address2, address2));
                                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", result.Address3, address3));
                                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", result.Town, town));
                                    LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", result.Postcode, postcode));
                                }
                            }

                            // These checks run only when the name and address matched; each sets
                            // the flag and logs its number: 2 for contact fields, 3 for ledger
                            // contact data with no matching local contact, 4 for credit limit, 5
                            // for balance, 6 for on-hold.
                            if (!differenceFound)
                            {
                                if (result.Contact != null)
                                {
                                    // The contact was chosen by SyncSharedName, and phone and
                                    // email are compared exactly as strings.
                                    if (result.Contact.SyncSharedName != contact1 || result.Contact.OfficeTel != telephone || result.Contact.Email != email)
                                    {
                                        differenceFound = true;
                                        LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 2));
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(contact1) || !string.IsNullOrEmpty(telephone) || !string.IsNullOrEmpty(email))
                                    {
                                        differenceFound = true;
                                        LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 3));
                                        LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", contact1));
                                        LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", telephone));
                                        LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", email));
                                    }
                                }
                                // The ledger text is parsed with Convert.ToDecimal in the current
                                // culture, and a non-numeric value throws a FormatException that
                                // ends the whole loop.
                                if (!string.IsNullOrEmpty(creditLimit) && result.CreditLimit != Convert.ToDecimal(creditLimit))
                                {
                                    differenceFound = true;
                                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 4));
                                }
                                if (!string.IsNullOrEmpty(balance) && result.Balance != Convert.ToDecimal(balance))
                                {
                                    differenceFound = true;
                                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 5));
                                }
                                // Status "1" converts to true and "0" to false, which is then
                                // compared with the local OnStop flag.
                                if (!string.IsNullOrEmpty(status) && result.OnHold != Convert.ToBoolean(Convert.ToInt16(status)))
                                {
                                    differenceFound = true;
                                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 6));
                                }
                            }

                            // Only an account that passes every check logs "no diff".
                            if (!differenceFound)
                            {
                                LogHelper.LogEventTo4Net(string.Format("{0} no diff", accCode));
                            }                  
                        }
                    }
                    conn2.Close();
                }
            }
        }

        /// <summary>
        /// The undeleted items of an invoice with the codes they are posted under: the product's
        /// nominal and cost centre codes, the outlet's cost centre code, and the tax and haulage
        /// of the transaction item invoiced.
        /// </summary>
        static List<InvoiceItemData> GetInvoiceItemData(long invoiceId, ZalroniaDataContext dc)
        {
            // Product and outlet are looked up with FirstOrDefault, so an item whose product or
            // outlet is missing still appears with null codes, and an item without a transaction
            // item gets null tax and haulage fields.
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
        /// Flat, nullable carrier for one invoice line, so database nulls reach BuildInvoiceData
        /// unchanged, where only some of these fields are read.
        /// </summary>
        public class InvoiceItemData
        {
            public long Id { get; set; }
            public string NominalAccountCode { get; set; }
            public string ProductCode { get; set; }
            public decimal? UnitPrice { get; set; }
            /// <summary>
            /// Becomes the VALUE column, and a null total is written as an empty field.
            /// </summary>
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
            public char? HaulUnitCode { get; set; }
            public decimal? HaulUnitPrice { get; set; }
            public decimal? HaulPriceTotal { get; set; }
            public int? OutletId { get; set; }
            public string CompanyCode { get; set; }
            public int? AddressId { get; set; }
        }
    }
}
