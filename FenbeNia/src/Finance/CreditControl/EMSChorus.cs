/*
 * Turns invoices into a CSV posting file and imports customer accounts from a spreadsheet.
 * BuildInvoiceData is called once per invoice: on the first call it starts a fresh CsvBuilder with
 * a control header, and every call appends one row per invoice item, plus optional tax and haulage
 * rows. WriteInvoiceData then saves the accumulated builder under a file name built from a
 * template, but only if some item row was written. The static invoiceIndex and the inherited
 * FirstRecord, CsvCreator, CsvCreatorHasData and invoiceIds carry state between these calls.
 * GetAccountViaXls separately reads account rows from the first worksheet of an Excel file, sends
 * new or changed accounts to AccountHelper, and moves the file into a processed folder.
 */
using LumenWorks.Framework.IO.Csv;
using Newtonsoft.Json;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenbeNia.Finance.Posting;
using Zalronia.DataBase;

namespace FenbeNia.Finance.CreditControl
{
    public partial class EMSChorus : PostingBase
    {
        /// <summary>
        /// Running invoice number written into the ITEM column of every row. ApplyHeader sets it to
        /// zero, and each invoice that has at least one item adds one, so all rows of one invoice
        /// share a number. It is static, so every caller in the process shares it.
        /// </summary>
        static int invoiceIndex = 0;

        static string PostingFileName = "chorus_invoices_@date_@time.csv";

        /// <summary>
        /// Appends the rows for one invoice to the shared CsvCreator. It must be called with
        /// FirstRecord true for the first invoice of a run so the header is written, then again for
        /// each further invoice before WriteInvoiceData.
        /// </summary>
        public static void BuildInvoiceData(long invoiceId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // AccountNo uses the account's AccountNoAlternative when it is not empty, otherwise
            // AccountNoLedger when that is not empty, otherwise AccountNo, and "" when the invoice
            // has no AccountId. For example, alternative "" and ledger "L100" give "L100".
            // FirstOrDefault gives null when no invoice has this id.
            var inv = (from Zalronia.DataBase.Invoice i in dc.Invoices
                       where i.Id == invoiceId
                       select new
                       {
                           InvoiceTermsId = i.Account.InvoiceTermsId,
                           AccountId = i.AccountId,
                           AccountNo = i.AccountId != null ? i.AccountId != null && i.Account.AccountNoAlternative != null && i.Account.AccountNoAlternative != "" ? i.Account.AccountNoAlternative : i.Account.AccountNoLedger != null && i.Account.AccountNoLedger != "" ? i.Account.AccountNoLedger : i.Account.AccountNo : "",
                           InvoiceDate = i.InvoiceDate,
                           DocumentId = i.DocumentId,
                           RunType = i.RunType,
                           TotalGross = i.TotalGross
                       }).FirstOrDefault();

            // ApplyHeader replaces CsvCreator with a new builder, so anything appended before this
            // point in a run is dropped.
            if (FirstRecord)
            {
                ApplyHeader(inv.TotalGross);
            }

            // These three switches are read from settings on every call, with false passed as the
            // default. Split tax and haulage rows happen only when useGridNominals is also on.
            var useGridNominals = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("postingusegridnominals", dc), false);
            var splitHaulageNominalOpera = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccsplithaulagenominalopera", dc), false);
            var splitTaxNominal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccsplittaxnominal", dc), false);

            var items = GetInvoiceItemData(invoiceId, dc);

            // An invoice with no undeleted items does not advance the counter, so item numbers
            // stay consecutive across invoices that have rows. The first invoice after the header
            // gets 1.
            if (items.Count() > 0)
                invoiceIndex++;

            foreach (var item in items)
            {

                // Set inside the loop, so WriteInvoiceData writes a file only when at least one
                // invoice produced an item row.
                CsvCreatorHasData = true;

                // Only RunType "C" gives ARCRE. Any other value, including null, gives ARINV.
                var transType = inv.RunType == "C" ? "ARCRE" : "ARINV";
                // Starts with the product's nominal code, trimmed. The grid analysis codes below
                // can override it, and it is "" when the product has none.
                var nominalCode = !string.IsNullOrEmpty(item.NominalAccountCode) ? item.NominalAccountCode.Trim() : "";
                var dept = "";
                // Product cost centre first, then the outlet's, then "". For example, product ""
                // and outlet "CC7" give "CC7".
                var costCentreCode = !string.IsNullOrEmpty(item.ProductNomCostCode) ? item.ProductNomCostCode : !string.IsNullOrEmpty(item.OutletNomCostCode) ? item.OutletNomCostCode : "";


                // Each item's grid analysis codes are looked up by invoice item Id. Of each code
                // group, only the first entry is used.
                if (useGridNominals)
                {
                    var nominals = PostingHelper.GetInvoiceAnalysisCodes(item.Id, dc);

                    if (nominals.ProductSales.Codes.Count > 0)
                    {
                        // A non-empty nominal, department or cost centre on the first product code
                        // replaces the value found earlier; empty ones leave it as it was.
                        var product = nominals.ProductSales.Codes[0];

                        if (product != null)
                        {
                            if (!string.IsNullOrEmpty(product.NominalCode))
                            {
                                nominalCode = product.NominalCode.Trim();
                            }

                            if (!string.IsNullOrEmpty(product.DepartmentCode))
                            {
                                dept = product.DepartmentCode.Trim();
                            }

                            if (!string.IsNullOrEmpty(product.CostCentreCode))
                            {
                                costCentreCode = product.CostCentreCode.Trim();
                            }
                        }
                    }

                    //split haulage codes on a separate line
                    if (splitHaulageNominalOpera)
                    {
                        if (nominals.HaulageSales.Codes.Count > 0)
                        {
                            if (nominals.HaulageSales.Codes.Count > 0)
                            {
                                // The haulage row is written before the item's own row, with the
                                // haulage amount, VAT code and nominal code in place of the
                                // item's. It is skipped when the amount is zero or negative.
                                var haulageAmount = nominals.HaulageSales.Codes[0];

                                if (haulageAmount.Amount > 0)
                                {
                                    CsvCreator.AppendRecord(inv.AccountNo, transType, String.Format("{0:dd/MM/yyyy}", inv.InvoiceDate),
                                    string.Format("{0:0.00}", haulageAmount.Amount), string.Format("{0}{1}", OutletHelper.GetOutletPrefix(item.OutletId, dc), inv.DocumentId),
                                    haulageAmount.VatCode, haulageAmount.NominalCode, string.Format("{0}", invoiceIndex));
                                }
                            }
                        }
                    }

                    if (splitTaxNominal)
                    {
                        if (nominals.TaxSales.Codes.Count > 0)
                        {
                            // Same pattern as haulage: one extra row per item for the first tax
                            // code, and only for a positive amount. With both splits on, one item
                            // can give three rows.
                            var taxAmount = nominals.TaxSales.Codes[0];

                            if (taxAmount.Amount > 0)
                            {
                                CsvCreator.AppendRecord(inv.AccountNo, transType, String.Format("{0:dd/MM/yyyy}", inv.InvoiceDate),
                                string.Format("{0:0.00}", taxAmount.Amount), string.Format("{0}{1}", OutletHelper.GetOutletPrefix(item.OutletId, dc), inv.DocumentId),
                                taxAmount.VatCode, taxAmount.NominalCode, string.Format("{0}", invoiceIndex));
                            }
                        }
                    }
                }

                // The item's own row. The columns follow the A–H order declared in ApplyHeader:
                // account, type, date as dd/MM/yyyy, value to two decimals (12.5 becomes "12.50"),
                // outlet prefix joined to the document id, VAT code, nominal and item number. A
                // null TotalPrice formats as "".
                CsvCreator.AppendRecord(inv.AccountNo, transType, String.Format("{0:dd/MM/yyyy}", inv.InvoiceDate),
                string.Format("{0:0.00}", item.TotalPrice), string.Format("{0}{1}", OutletHelper.GetOutletPrefix(item.OutletId, dc), inv.DocumentId),
                item.VatCode, nominalCode, string.Format("{0}", invoiceIndex));

            }

            // Each invoice id is added with a leading comma, even when the invoice had no items,
            // so after ids 5 and 9 the text ends in ",5,9".
            invoiceIds += string.Format(",{0}", invoiceId);
            // Later calls in the run append to the same builder instead of starting a new one.
            FirstRecord = false;
        }

        /// <summary>
        /// Starts a new builder with a BEGIN…END control block followed by a heading row. The
        /// COLUMN records map each field name to a column letter A to H, and every AppendRecord in
        /// BuildInvoiceData must pass its values in that same order.
        /// </summary>
        private static void ApplyHeader(decimal? invoiceTotal)
        {
            CsvCreator = new CsvBuilder();
            CsvCreator.AppendRecord("BEGIN");
            CsvCreator.AppendRecord("SET", "OPERATION", "8827");
            CsvCreator.AppendRecord("SET", "LEDGER", "SALES");
            // The YEAR value comes from the clock when the header is built, not from any invoice
            // date.
            CsvCreator.AppendRecord("SET", "YEAR", Convert.ToString(System.DateTime.Now.Year));
            CsvCreator.AppendRecord("SET", "HEADINGS", "IGNORE");
            CsvCreator.AppendRecord("SET", "PROCESS", "CHECKLIST");
            CsvCreator.AppendRecord("COLUMN", "ACCOUNT", "A");
            CsvCreator.AppendRecord("COLUMN", "TRANSACTIONTYPE", "B");
            CsvCreator.AppendRecord("COLUMN", "DATE", "C");
            CsvCreator.AppendRecord("COLUMN", "VALUENET", "D");
            CsvCreator.AppendRecord("COLUMN", "REFERENCE", "E");
            CsvCreator.AppendRecord("COLUMN", "VAT", "F");
            CsvCreator.AppendRecord("COLUMN", "ELEMENT1", "G"); //nominal
            CsvCreator.AppendRecord("COLUMN", "ITEM", "H");
            CsvCreator.AppendRecord("END");
            CsvCreator.AppendRecord("ACCOUNT", "TRANS TYPE", "TRANS DATE", "VALUE", "REFERENCE", "VAT CODE", "Nominal Code", "Item"); //header

            // Reset here so item numbering restarts at 1 for each new file.
            invoiceIndex = 0;
        }

        /// <summary>
        /// Reads account rows from the first worksheet, from row 2 onwards, until column 2 of a row
        /// is empty. Each row is compared with the matching undeleted account, and the row is
        /// passed to AccountHelper.CreateAcccountBase only when the account is missing or differs.
        /// Afterwards the file is moved into a processed folder next to it.
        /// </summary>
        public static void GetAccountViaXls(string filePath, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // A missing file is only logged; nothing is read or moved.
            if (File.Exists(filePath))
            {
                using (ExcelPackage package = new ExcelPackage())
                {
                    // The file is opened read-only with FileShare.Read, so other readers can still
                    // open it. The stream is closed before the move below, which needs the file
                    // free.
                    using (System.IO.FileStream xlsxStream = new System.IO.FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        package.Load(xlsxStream);
                        var worksheet = package.Workbook.Worksheets.FirstOrDefault();

                        // Excel cells are 1-based, so starting at row 2 skips one heading row.
                        int row = 2;
                        do
                        {
                            try
                            {
                                // Trim returns null for empty cells, and formatting null with
                                // "{0}" gives "", so every value read here is a string and never
                                // null.
                                string accCode = string.Format("{0}", Trim(worksheet.Cells[row, 2].Value));
                                if (!string.IsNullOrEmpty(accCode))
                                {

                                    string name = string.Format("{0}", Trim(worksheet.Cells[row, 3].Value));

                                    string addr1 = string.Format("{0}", Trim(worksheet.Cells[row, 8].Value));
                                    string addr2 = string.Format("{0}", Trim(worksheet.Cells[row, 9].Value));
                                    string addr3 = string.Format("{0}", Trim(worksheet.Cells[row, 10].Value));
                                    string town = string.Format("{0}", Trim(worksheet.Cells[row, 11].Value));
                                    string postcode = string.Format("{0}", Trim(worksheet.Cells[row, 12].Value));


                                    string telephone = string.Format("{0}", Trim(worksheet.Cells[row, 14].Value));
                                    string notes = string.Format("{0}", Trim(worksheet.Cells[row, 15].Value));
                                    // First and last name from columns 16 and 17, joined by a
                                    // space. When both cells are empty this is a single space,
                                    // which the no-contact check below counts as data.
                                    string contact1 = string.Format("{0} {1}", Trim(worksheet.Cells[row, 16].Value), Trim(worksheet.Cells[row, 17].Value));
                                    string email = string.Format("{0}", Trim(worksheet.Cells[row, 18].Value));
                                    // The account is passed as active ("1") only when the sheet
                                    // gives an email address.
                                    string active = "0";
                                    if (!string.IsNullOrEmpty(email))
                                    {
                                        active = "1";
                                    }


                                    string creditLimit = string.Format("{0}", Trim(worksheet.Cells[row, 13].Value));
                                    string stat = string.Format("{0}", Trim(worksheet.Cells[row, 5].Value));
                                    string onStop = "0";
                                    // Only the text "true", in any case, becomes "1"; every other
                                    // value, including "1", becomes "0".
                                    onStop = string.Format("{0}", Trim(worksheet.Cells[row, 29].Value));

                                    if (!string.IsNullOrEmpty(onStop) && onStop.ToLower() == "true")
                                    {
                                        onStop = "1";
                                    } else
                                    {
                                        onStop = "0";
                                    }

                                    //1	High Risk
                                    //2	Active
                                    //3	Closed
                                    //4	Suspended
                                    //5 New
                                    switch (stat)
                                    {
                                        // Codes 1 to 5 become status names. Any other value is
                                        // passed on unchanged.
                                        case "1":
                                            stat = "High Risk";
                                            break;

                                        case "2":
                                            stat = "Active";
                                            break;

                                        case "3":
                                            stat = "Closed";
                                            break;

                                        case "4":
                                            stat = "Suspended";
                                            break;

                                        case "5":
                                            stat = "New";
                                            break;
                                    }

                                    string balance = string.Format("{0}", Trim(worksheet.Cells[row, 25].Value));
                                    string accountingGroup = string.Format("{0}", Trim(worksheet.Cells[row, 7].Value));

                                    string payTerm = "";

                                    LogHelper.LogEventTo4Net("EMSChorus.GetAccountsVia.Xls() " + accCode + " " + payTerm);

                                    var cc = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc));

                                    // The account is matched by code within fSetting's company
                                    // when a CompanyId is set: AccountNoLedger must equal the
                                    // code, or AccountNoLedger is blank and AccountNo equals it.
                                    // Without a company, AccountNo alone must equal the code.
                                    var hasChanged = false;
                                    

                                    //does the acc exist?
                                    var acc = (from Account a in dc.Accounts
                                               where a.Deleted == false
                                                && (fSetting.CompanyId != null ? a.CompanyId == fSetting.CompanyId && (a.AccountNoLedger == accCode || ((a.AccountNoLedger == "" || a.AccountNoLedger == null) && a.AccountNo == accCode)) : a.AccountNo == accCode)
                                               select new
                                               {
                                                   // Nulls are turned into "" here. ToLower below also
                                                   // maps "" and null to null, so a blank cell never
                                                   // counts as a difference from a missing value.
                                                   Name = a.Name != null ? a.Name : "",
                                                   Address1 = a.Address != null ? a.Address.Line1 : "",
                                                   Address2 = a.Address != null ? a.Address.Line2 : "",
                                                   Address3 = a.Address != null ? a.Address.Line3 : "",
                                                   Town = a.Address != null ? a.Address.Town : "",
                                                   Postcode = a.Address != null ? a.Address.Postcode : "",
                                                   Contact = a.Contacts.Where(c => c.Deleted == false && c.SyncSharedName == contact1).FirstOrDefault(),
                                                   CreditLimit = a.CreditControl != null ? a.CreditControl.CreditLimit : 0,
                                                   Balance = a.CreditControl != null ? a.CreditControl.SalesLedgerBalance : 0,
                                                   Status = a.CreditControl != null ? a.CreditControl.Status : "",
                                                   OnHold = a.OnStop,
                                                   Active = a.Active
                                               }).FirstOrDefault();

                                    // An account that is not found is treated as changed, so the
                                    // sheet row creates it.
                                    if (acc == null)
                                    {
                                        hasChanged = true;
                                    }

                                    if (!hasChanged)
                                    {
                                        // Name and address are compared ignoring case and
                                        // surrounding spaces. For example, " High St" and "high
                                        // st" are equal. The numbers in the "version check" log
                                        // lines tell which comparison found the difference.
                                        if (
                                           ToLower(acc.Name) != ToLower(name) ||
                                           ToLower(acc.Address1) != ToLower(addr1) ||
                                           ToLower(acc.Address2) != ToLower(addr2) ||
                                           ToLower(acc.Address3) != ToLower(addr3) ||
                                           ToLower(acc.Town) != ToLower(town) ||
                                           ToLower(acc.Postcode) != ToLower(postcode)
                                           )
                                        {
                                            hasChanged = true;

                                            LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 1));
                                            LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", acc.Name, name));
                                            LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", acc.Address1, addr1));
                                            LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", acc.Address2, addr2));
                                            LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", acc.Address3, addr3));
                                            LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", acc.Town, town));
                                            LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", acc.Postcode, postcode));

                                        }
                                    }

                                    if (!hasChanged)
                                    {
                                        // Unlike name and address, contact name, telephone and
                                        // email are compared exactly, including case. The contact
                                        // was found by SyncSharedName equal to contact1, so a
                                        // sheet name that matches no contact falls to the branch
                                        // below.
                                        if (acc.Contact != null)
                                        {
                                            if (acc.Contact.SyncSharedName != contact1 ||
                                                acc.Contact.OfficeTel != telephone || acc.Contact.Email != email)
                                            {
                                                hasChanged = true;

                                                LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 2));
                                            }
                                        }
                                        else
                                        {
                                            // With no matching contact, any contact data in the
                                            // sheet counts as a change.
                                            if (!string.IsNullOrEmpty(contact1) || !string.IsNullOrEmpty(telephone) || !string.IsNullOrEmpty(email))
                                            {
                                                hasChanged = true;

                                                LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 3));
                                                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", contact1));
                                                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", telephone));
                                                LogHelper.LogEventTo4Net(string.Format("{0} diff {1}", "", email));

                                            }
                                        }

                                       

                                        if (!string.IsNullOrEmpty(creditLimit))
                                        {
                                            // Convert.ToDecimal throws on text that is not a
                                            // number. The catch below then logs the error and
                                            // skips the row, which is not passed on.
                                            if (acc.CreditLimit != System.Convert.ToDecimal(creditLimit))
                                            {
                                                hasChanged = true;

                                                LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 4));
                                            }
                                        }

                                        var dec = new decimal();
                                        if (!string.IsNullOrEmpty(balance))
                                        {
                                            // Unlike the credit limit, a balance that does not
                                            // parse is simply not compared.
                                            if (Decimal.TryParse(balance, out dec))
                                            {
                                                if (acc.Balance != System.Convert.ToDecimal(balance))
                                                {
                                                    hasChanged = true;
                                                    LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 5));
                                                }
                                            }
                                        }

                                        if (! string.IsNullOrEmpty(onStop))
                                        {
                                            // onStop is always "0" or "1" by this point, so the
                                            // Int16 and Boolean conversions do not fail.
                                            if (acc.OnHold != System.Convert.ToBoolean(System.Convert.ToInt16(onStop)))
                                            {
                                                hasChanged = true;

                                                LogHelper.LogEventTo4Net(string.Format("{0} version check no {1}", accCode, 6));
                                            }
                                        }

                                    }

                                    if (hasChanged)
                                    {
                                        // New and changed accounts both go through this call with
                                        // every value from the row. The closed flag is "1" only
                                        // when the status code was 3.
                                        AccountHelper.CreateAcccountBase(SettingsHelper.LoadDefaultNewAccountSettings(dc), accCode,
                                        name, postcode, contact1, email, telephone, notes, addr1, addr2, addr3, town,
                                        null, active, balance, stat, creditLimit, onStop, stat == "Closed" ? "1" : "0", 
                                        "EMSChorus", null, fSetting, dc);
                                    } else
                                    {
                                        LogHelper.LogEventTo4Net(string.Format("{0} no diff", accCode));
                                    }

                                    // The row advances only when the account code is present. When
                                    // it is empty, the loop condition reads the same empty cell
                                    // and stops.
                                    row++;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A row that throws is skipped and the loop carries on. The
                                // exception is logged with the row number, so a bad cell in one
                                // row can be traced to the account that was not updated.
                                LogHelper.LogErrorTo4Net(string.Format("EMSChorus.GetAccountViaXls() {0} row {1} failed: {2}", filePath, row, ex));
                                row++;
                            } 
                        }
                        while (!string.IsNullOrEmpty(string.Format("{0}", Trim(worksheet.Cells[row, 2].Value))));
                        
                    }

                    //renmove file after processing
                    int pos1 = filePath.LastIndexOf("\\");
                    // The processed folder sits beside the file, found from the last backslash.
                    // For example, C:\in\acc.xlsx gives C:\in\processed.
                    string folder = string.Format("{0}\\processed", filePath.Substring(0, pos1));
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);

                    int pos = filePath.LastIndexOf(".") + 1;
                    string ext = filePath.Substring(pos, filePath.Length - pos);

                    // The moved file is renamed to accounts_ plus a
                    // day-month-year-hour-minute-second stamp, keeping the original extension. For
                    // example, xlsx stays xlsx.
                    File.Move(filePath, string.Format("{0}\\accounts_{1}.{2}", folder, System.DateTime.Now.ToString("ddMMyyyyhhmmss"), ext));


                }
            }
            else
            {
                LogHelper.LogErrorTo4Net(string.Format("File {0} does not exist", filePath));
            }
        }

        /// <summary>
        /// Used only for comparing, never stored. It returns null for null or "", so those two
        /// compare equal, and "  x " becomes "x".
        /// </summary>
        private static string ToLower(object value)
        {
            string val = Convert.ToString(value);
            if (!string.IsNullOrEmpty(val))
            {
                return val.Trim().ToLower(); 
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null for a null or empty value; otherwise it returns the text trimmed, so
        /// all-space text becomes "".
        /// </summary>
        private static string Trim(object value)
        {
            string val = Convert.ToString(value);
            if (!string.IsNullOrEmpty(val))
            {
                return val.Trim();
            }

            return null;
        }

        internal static void WriteInvoiceData(string localPath, int postingRunId, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            if (CsvCreatorHasData)
            {
                string fName = !string.IsNullOrEmpty(fSetting.LedgerOutputFilename) ? fSetting.LedgerOutputFilename.Replace(".csv", "").Replace("@date", string.Format("{0:ddMMMyyyy}", DateTime.Now))
                                                                                        .Replace("@time", string.Format("{0:hhmmss}", DateTime.Now))
                                                                                  : PostingFileName.Replace("@date", string.Format("{0:ddMMMyyyy}", DateTime.Now))
                                                                                        .Replace("@time", string.Format("{0:hhmmss}", DateTime.Now));

                if (!string.IsNullOrEmpty(fName))
                    fName = ReplaceFilenamePlaceholder(fName);

                WriteFile(localPath, CsvCreator, fName + "-" + postingRunId.ToString() + ".csv", true, dc);
            }
        }

        /// <summary>
        /// The undeleted items of an invoice with the codes they are posted under: the product's
        /// nominal and cost centre codes, the outlet's cost centre code, and the tax and haulage
        /// of the transaction item invoiced.
        /// </summary>
        static List<InvoiceItemData> GetInvoiceItemData(long invoiceId, ZalroniaDataContext dc)
        {
            // Items are returned in Id order, which sets the row order in the CSV. The product and
            // outlet are looked up by id, and the code fields are null when either lookup, or the
            // transaction item, is missing.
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
        /// Flat row for one invoice item. BuildInvoiceData reads Id for the grid code lookup,
        /// NominalAccountCode, the two cost centre codes, TotalPrice, VatCode and OutletId.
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
            public char? HaulUnitCode { get; set; }
            public decimal? HaulUnitPrice { get; set; }
            public decimal? HaulPriceTotal { get; set; }
            public int? OutletId { get; set; }
            public string CompanyCode { get; set; }
            public int? AddressId { get; set; }
        }
    }
}
