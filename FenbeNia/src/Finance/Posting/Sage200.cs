/*
 * Turns invoices into rows for a Sage 200 sales invoice import file, and reads one customer's
 * balance back from the Sage 200 database. Process runs once per invoice of a posting run. It
 * builds a 21-field header, nominal analysis blocks of six fields, tax analysis blocks of five
 * fields, and optional haulage and tax nominal blocks, then keeps the row and its column headings
 * in static lists. WritePostingItemsToFile then writes the widest heading set and pads each row so
 * its tax columns sit under the tax headings. DeletePostFiles and IsClearToPostFiles remove or
 * check invoices.csv in a folder. GetAccounts copies the balance, and where configured the credit
 * limit and on-hold flag, from SLCustomerAccount onto the local account.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Linq.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using LumenWorks.Framework.IO.Csv;
using FenbeNia.Finance.CreditControl;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Invoice;

namespace FenbeNia.Finance.Posting
{
    /// <summary>
    /// All state is static: Process fills the lists below for each invoice of a run and
    /// WritePostingItemsToFile reads them, so the lists hold whatever run is currently being built
    /// in this process.
    /// </summary>
    public class Sage200 : PostingBase
    {
        /// <summary>
        /// Nominal column headings for the invoice being processed. Process gives it a new list per
        /// invoice and AddNominalHeaderFields appends six names per nominal block, so it must exist
        /// before that helper runs.
        /// </summary>
        private static List<string> TempNomFileHeadings;
        private static List<string> TempTaxFileHeadings;
        /// <summary>
        /// Widest set of nominal headings seen so far in the run. After each invoice it takes that
        /// invoice's list if the list has more entries, and WritePostingItemsToFile turns it into
        /// the file's heading row.
        /// </summary>
        private static List<string> NomFileHeadings = new List<string>();
        /// <summary>
        /// Tax analysis headings from the invoice with the most tax blocks; they are appended after
        /// the nominal headings when the file is written.
        /// </summary>
        private static List<string> TaxFileHeadings = new List<string>();
        /// <summary>
        /// One entry per invoice that got through Process with a non-zero gross, kept in processing
        /// order until WritePostingItemsToFile writes them.
        /// </summary>
        private static List<PostItem> PostItems = new List<PostItem>();

        /// <summary>
        /// One invoice's row of the posting file, with the number of nominal and tax blocks it holds.
        /// </summary>
        private class PostItem
        {
            /// <summary>
            /// Header values, then nominal blocks, then tax blocks, in file column order; the
            /// padding at write time depends on the tax blocks coming last.
            /// </summary>
            public List<string> Item { get; set; }
            /// <summary>
            /// Number of six-field nominal blocks in Item, used with TaxCount to work out how many
            /// blank columns the row needs.
            /// </summary>
            public int NomCount { get; set; }
            /// <summary>
            /// Number of five-field tax blocks at the end of Item; padding inserts empty nominal
            /// columns just before them.
            /// </summary>
            public int TaxCount { get; set; }

            public PostItem(List<string> item, int nomCount, int taxCount)
            {
                Item = item;
                NomCount = nomCount;
                TaxCount = taxCount;
            }
        }

        public Sage200()
        {
        }


        /// <summary>
        /// Reads one customer account from the Sage 200 database (the connection string in
        /// LocalPath1) into the account's credit control values: the balance always, the credit
        /// limit and on-hold only where the ledger owns them. Returns a message when the account
        /// is not in Sage 200 or the read fails, otherwise an empty string.
        /// </summary>
        public static string GetAccounts(string accountCode, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            // The local account is matched on its ledger number, or on its own account number only
            // where no ledger number is set. An account whose ledger number differs from the code
            // is therefore not found by its account number. Deleted accounts are skipped.
            var account = dc.Accounts.FirstOrDefault(a => a.Deleted == false && (a.AccountNoLedger == accountCode || ((a.AccountNoLedger == null || a.AccountNoLedger == "") && a.AccountNo == accountCode)));
            if (account == null)
            {
                return "Account " + accountCode + " not found";
            }

            try
            {
                // LocalPath1 holds the connection string for the ledger database here. The account
                // code goes in as a SQL parameter, not as text in the query.
                using (SqlConnection connection = new SqlConnection(fSetting.LocalPath1))
                using (SqlCommand command = new SqlCommand("select CustomerAccountNumber, CreditLimit, AccountBalance, AccountIsOnHold from dbo.SLCustomerAccount where CustomerAccountNumber = @accountCode", connection))
                {
                    command.Parameters.AddWithValue("@accountCode", accountCode);
                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // No ledger row means nothing is changed locally and nothing is submitted.
                        if (!reader.Read())
                        {
                            return "Account " + accountCode + " not found in Sage 200";
                        }

                        // A credit control record is created on first read so the ledger values
                        // have somewhere to be stored.
                        if (account.CreditControl == null)
                        {
                            account.CreditControl = new Zalronia.DataBase.CreditControl() { AccountId = account.Id, Created = DateTime.Now, CreatedBy = "Sage200.GetAccounts" };
                        }

                        // Credit limit and on-hold are copied only when the finance settings say
                        // the ledger owns them and the column is not null; otherwise the local
                        // values stay as they are.
                        if (fSetting.CreditLimitExternal && reader["CreditLimit"] != DBNull.Value)
                        {
                            account.CreditControl.CreditLimit = Convert.ToDecimal(reader["CreditLimit"]);
                        }
                        // The balance is copied whenever the ledger holds one, whatever the
                        // settings.
                        if (reader["AccountBalance"] != DBNull.Value)
                        {
                            account.CreditControl.SalesLedgerBalance = Convert.ToDecimal(reader["AccountBalance"]);
                        }
                        if (fSetting.OnStopExternal && reader["AccountIsOnHold"] != DBNull.Value)
                        {
                            account.OnStop = Convert.ToBoolean(reader["AccountIsOnHold"]);
                        }
                        account.CreditControl.LastUpdated = DateTime.Now;
                        account.CreditControl.LastUpdatedBy = "Sage200";
                    }
                }
                // Changes are saved only after the reader and connection are closed. A failure
                // while saving is caught below and reported the same way as a read failure.
                dc.SubmitChanges();
            }
            catch (Exception ex)
            {
                // Errors are logged and returned as text rather than thrown, so callers must treat
                // any non-empty result as a failure.
                LogHelper.LogEventTo4Net("Sage200 GetAccounts() failed message: " + ex.Message);
                return "Sage 200 read failed: " + ex.Message;
            }

            // An empty string signals success.
            return "";
        }

        /// <summary>
        /// Builds one import row for a single invoice and adds it to PostItems. An invoice that is
        /// missing, deleted, or has a null or zero gross adds nothing. Called once per invoice of a
        /// posting run, before WritePostingItemsToFile.
        /// </summary>
        public static void Process(long invoiceId, FinanceSetting fSetting, int postingRunId, ZalroniaDataContext dc)
        {
            // Used below for both exchange-rate columns, so account and base currency values are
            // always posted at a rate of 1.
            var invoiceCount = 1;
            var postingRunVariables = new
            {
                postingRunId = postingRunId,
                invoiceId = invoiceId
            };

            // Company code, compared further down to switch narratives, references and tax fields
            // for particular clients.
            var _companyCode = SettingsHelper.LoadSetting("companycode", dc);

            // Setup headers
            if (FirstRecord)
            {
                FirstRecord = false;
            }

            // load posting
            Zalronia.DataBase.Posting posting = dc.Postings.FirstOrDefault(p => p.Id == postingRunVariables.postingRunId);

            // check posting run notes first, if none use the finance settings notes as default
            string _postingNotes = !string.IsNullOrEmpty(posting.Notes) ? posting.Notes : fSetting.PostingNotes;

            // load invoice, ignoring previously deleted ones, and also any with 0 price
            var item = dc.Invoices.FirstOrDefault(inv => inv.Id == postingRunVariables.invoiceId && inv.Deleted == false && (inv.TotalGross != null && inv.TotalGross != 0));
            if (item != null)
            {

                // Several of these are never assigned again and go out as empty or blank header
                // columns.
                string invoiceAccountReference = "";
                string ccReference = "";
                string departmentReference = "";
                string consignmentRef = "";
                string user1 = "";
                string user2 = "";
                string reference3 = "";
                string invoiceNumber = "";
                string reference4 = "";
                string taxAnalysisTaxRate = "";
                string taxAnalysisCurrencyTaxCode = "";
                string salesTaxCodeSet = "";
                DateTime? invoiceDate = null;
                DateTime? dateOnly = null;
                DateTime? dateInput = null;
                decimal? netValue = null;
                decimal? netValueBaseCurrency = null;
                decimal? currencyConvRate = null;
                decimal? ourExchangeRate = null;
                decimal? taxValue = null;
                decimal? taxValueBaseCurrency = null;

                // Set to -1 for credit notes (RunType C). Every posted amount is multiplied by it,
                // so credit notes go out as negatives.
                var creditNoteMultiplier = 1;
                taxAnalysisTaxRate = "4"; // Invoice

                if (!string.IsNullOrEmpty(item.RunType))
                {
                    if (item.RunType == "C")
                    {
                        taxAnalysisTaxRate = "5"; // Credit note
                        creditNoteMultiplier = -1;
                    }
                }

                // Precedence for the account reference is the alternative number, then the ledger
                // number, then the account number. An invoice with no account gets an empty
                // reference.
                invoiceAccountReference = item.AccountId == null ? "" : (!string.IsNullOrEmpty(item.Account.AccountNoAlternative) ? item.Account.AccountNoAlternative : (!string.IsNullOrEmpty(item.Account.AccountNoLedger) ? item.Account.AccountNoLedger : item.Account.AccountNo));

                // For sage200 customers with multiple accounts sharing the same Sage nominal ledger account, use the nominal ledger account number specified at multicompaniesnominalledgeraccounts under companyid/accountid
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccounts", dc), false))
                {
                    // With linked accounts enabled, the helper may replace the reference with a
                    // ledger account number shared by several accounts.
                    invoiceAccountReference = AccountHelper.GetLinkedAccountNo(invoiceAccountReference, item.AccountId, fSetting.CompanyId, dc);
                }

                // Use due after x days instead of one month ahead if required in settings
                bool usePaymentTermQty = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostingsage200usetermsqty", dc), false);                

                // End-of-month terms make the due date the last day of the month after the invoice
                // month. For an invoice dated 15 March, the built date is 1 March; two months on
                // is 1 May, and one day back gives 30 April.
                if (item.InvoiceDate != null && item.Account != null && item.Account.AccountTerm != null && item.Account.AccountTerm.EndOfMonthExtend)
                {
                    // The first of the invoice month is built as text in day-month-year order and
                    // parsed back with Convert.ToDateTime.
                    DateTime years = Convert.ToDateTime(string.Format("{0}-{1}-{2} 00:00:00", "1", item.InvoiceDate.Value.Month, item.InvoiceDate.Value.Year));
                    dateInput = years.AddMonths(2).AddDays(-1);
                }
                else
                {
                    // Otherwise the due date is the invoice date plus the term's day count when
                    // that setting is on and the term has days, so 10 June plus 30 gives 10 July.
                    // In every other case the due date is one month after the invoice date.
                    if (usePaymentTermQty && item.InvoiceDate != null && item.Account != null && item.Account.AccountTerm != null && item.Account.AccountTerm.Days != null)
                    {
                        dateInput = item.InvoiceDate?.AddDays(item.Account.AccountTerm.Days.Value);
                    }
                    else
                    {
                        dateInput = item.InvoiceDate?.AddMonths(1);
                    }
                }

                //Check for a transaction number, if found draw the fields from the transaction
                string _postingAccountNotes = _postingNotes;
                // The transaction comes from the first non-deleted invoice line linked to a
                // transaction item. Invoices with no such line keep the default posting notes as
                // their second reference.
                var transaction = item.InvoiceItems.Where(a => !a.Deleted && a.TransactionItem != null).Count() > 0 ? item.InvoiceItems.Where(a => !a.Deleted && a.TransactionItem != null).FirstOrDefault().TransactionItem.Transaction : null;
                if (transaction != null)
                {
                    // The note options below run in order, and each enabled option overwrites the
                    // result of the earlier ones, so the last enabled option wins.
                    if (fSetting.PostingSetSalesInvoiceNotesField)
                    {
                        // Ticket number and the first collection address line joined with " - ",
                        // or just the address line when there is no ticket number.
                        _postingAccountNotes = transaction.TicketNo;
                        if (!string.IsNullOrEmpty(_postingAccountNotes))
                            _postingAccountNotes = _postingAccountNotes + " - " + transaction.CollectionAddress1;
                        else
                            _postingAccountNotes += transaction.CollectionAddress1;
                    }

                    if (fSetting.PostingSetSalesInvoiceNotesFieldAsAddress)
                    {
                        _postingAccountNotes = !string.IsNullOrEmpty(transaction.CollectionAddressName) ? transaction.CollectionAddressName : (!string.IsNullOrEmpty(transaction.CollectionAddress1) ? transaction.CollectionAddress1 : _postingNotes);

                        // Override notes field with contract address if required
                        if ((FenbeNia.Invoice.InvoiceBase.IsContractInvoice(item.InvoiceFrequencyId)) && transaction.TradeContractId != null)
                        {
                            var tradeContract = dc.TradeContracts.Where(a => !a.Deleted && a.Id == transaction.TradeContractId.Value).FirstOrDefault();
                            if (tradeContract != null && tradeContract.AddressId != null)
                                _postingAccountNotes = !string.IsNullOrEmpty(tradeContract.Address.Name) ? tradeContract.Address.Name : (!string.IsNullOrEmpty(tradeContract.Address.Line1) ? tradeContract.Address.Line1 : _postingNotes);
                        }

                        // Check text length does not exceed max permitted length of 20
                        if (_postingAccountNotes.Length > 20)
                            _postingAccountNotes = _postingAccountNotes.Substring(0, 19);
                    }

                    if (fSetting.PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash && transaction.CashSale == true)
                    {
                        _postingAccountNotes = !string.IsNullOrEmpty(transaction.CollectionAddress1) ? transaction.CollectionAddress1 : (!string.IsNullOrEmpty(transaction.CollectionAddressName) ? transaction.CollectionAddressName : _postingNotes);

                        // Override notes field with contract address line 1 if required
                        if ((FenbeNia.Invoice.InvoiceBase.IsContractInvoice(item.InvoiceFrequencyId)) && transaction.TradeContractId != null)
                        {
                            var tradeContract = dc.TradeContracts.Where(a => !a.Deleted && a.Id == transaction.TradeContractId.Value).FirstOrDefault();
                            if (tradeContract != null && tradeContract.AddressId != null)
                                _postingAccountNotes = !string.IsNullOrEmpty(tradeContract.Address.Line1) ? tradeContract.Address.Line1 : (!string.IsNullOrEmpty(tradeContract.Address.Name) ? tradeContract.Address.Name : _postingNotes);
                        }

                        // Check text length does not exceed max permitted length of 20
                        if (_postingAccountNotes.Length > 20)
                            _postingAccountNotes = _postingAccountNotes.Substring(0, 19);
                    }

                    // Takes the short name of the address found by the first collection line,
                    // replaced by the contract address's short name for contract invoices. If
                    // neither gives one, the notes become empty and the second reference falls
                    // back to the value built further down.
                    if (fSetting.PostingSetSalesInvoiceNotesFieldAsSiteShortAddressName)
                    {
                        string siteActualShortName = "";
                        if (!string.IsNullOrEmpty(transaction.CollectionAddress1))
                        {
                            var address = AddressHelper.GetAddressFromAddressName(transaction.CollectionAddress1, dc);
                            if (address != null && !string.IsNullOrEmpty(address.ShortName))
                            {
                                siteActualShortName = address.ShortName;
                            }
                        }

                        // Override notes field with contract short address name if required
                        if ((FenbeNia.Invoice.InvoiceBase.IsContractInvoice(item.InvoiceFrequencyId)) && transaction.TradeContractId != null)
                        {
                            var tradeContract = dc.TradeContracts.Where(a => !a.Deleted && a.Id == transaction.TradeContractId.Value).FirstOrDefault();
                            if (tradeContract != null && tradeContract.AddressId != null)
                                siteActualShortName = tradeContract.Address.ShortName ?? "";
                        }

                        _postingAccountNotes = siteActualShortName;

                        // Check text length does not exceed max permitted length of 20
                        if (_postingAccountNotes.Length > 20)
                            _postingAccountNotes = _postingAccountNotes.Substring(0, 19);
                    }

                    // The declaration flag comes from the account address's InvoiceGroupLevel3,
                    // from the account's own flag when there is no address, and is false when
                    // there is no account.
                    bool isDeclarationInvoice = item.Account == null || item.Account.Address == null
                        ? item.Account != null && item.Account.InvoiceGroupLevel3
                        : item.Account.Address.InvoiceGroupLevel3;

                    // Ticket number, else collection address name, else default notes, and only
                    // for accounts flagged as above.
                    if (fSetting.PostingSetSalesInvoiceNotesFieldAsTicketNumber && isDeclarationInvoice)
                    {
                        _postingAccountNotes = !string.IsNullOrEmpty(transaction.TicketNo) ? transaction.TicketNo : (!string.IsNullOrEmpty(transaction.CollectionAddressName) ? transaction.CollectionAddressName : _postingNotes);

                        // Check text length does not exceed max permitted length of 20
                        if (_postingAccountNotes.Length > 20)
                            _postingAccountNotes = _postingAccountNotes.Substring(0, 19);
                    }

                    // Uses the first invoice line's product description, else its product code,
                    // else keeps the notes as they are. Unlike the options above, this result is
                    // not shortened here.
                    if (fSetting.PostingSetSalesInvoiceNotesFieldAsProductDescription)
                    {
                        // Override notes field with product description if required
                        LogHelper.LogEventTo4Net("Sage 200 Process() - PostingSetSalesInvoiceNotesFieldAsProductDescription: " + fSetting.PostingSetSalesInvoiceNotesFieldAsProductDescription.ToString());
                        
                        _postingAccountNotes = (item.InvoiceItems != null && item.InvoiceItems.Count() > 0 && !string.IsNullOrEmpty(item.InvoiceItems.FirstOrDefault().ProductDescription))
                                               ? item.InvoiceItems.FirstOrDefault().ProductDescription
                                               : (!string.IsNullOrEmpty(item.InvoiceItems.FirstOrDefault().ProductCode) ? item.InvoiceItems.FirstOrDefault().ProductCode : _postingAccountNotes);
                    }
                }

                // The header goods value takes TotalGross, negated for credit notes. The currency
                // format rounds to the culture's currency digits and adds symbol and separators,
                // which are stripped so the text parses back: 1234.567 becomes "£1,234.57" and
                // then 1234.57.
                string netValueString = string.Format("{0:C}", (item.TotalGross * creditNoteMultiplier)); // Total Net
                netValueString = netValueString.Replace("£", "");
                netValueString = netValueString.Replace(",", "");
                decimal netValueParsed = Convert.ToDecimal(netValueString);
                netValue = netValueParsed;
                netValueBaseCurrency = netValueParsed;
                currencyConvRate = invoiceCount;
                ourExchangeRate = invoiceCount;
                // The posted date is the moment of processing, not the invoice date.
                dateOnly = DateTime.Now;
                // The transaction reference is the configured prefix followed by the invoice's
                // document number.
                invoiceNumber = AppConfig.Value.Finance.Posting.InvoiceNoPrefix + item.DocumentId.ToString();
                invoiceDate = item.InvoiceDate;

                // Tax Settings
                int sage200positingtotaltaxvalueoption = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("sage200positingtotaltaxvalueoption", dc), 0); // 0- Use total on invoice (default)   1- Total using rounded invoice items
                // Default 1 makes GenerateVatFields round each block's VAT once after summing; 0
                // makes it round each line first.
                int sage200postinganalysisroundlevel = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("sage200postinganalysisroundlevel", dc), 1);
                // Number of decimal places for posted amounts, default 2.
                int sage200postingdecimalround = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("sage200postingdecimalround", dc), 2);
                switch (sage200positingtotaltaxvalueoption)
                {
                    case 0:
                        string taxValueString = string.Format("{0:C}", (item.TotalVat * creditNoteMultiplier)); // Total Vat
                        taxValueString = taxValueString.Replace("£", "");
                        taxValueString = taxValueString.Replace(",", "");
                        taxValue = Convert.ToDecimal(taxValueString);
                        break;
                    case 1:
                        // Two lines with VAT 0.335 round to 0.34 each and give 0.68, where
                        // rounding the sum once would give 0.67.
                        taxValue = Math.Round(item.InvoiceItems.Where(p => !p.Deleted).Select(p => Math.Round(p.Vat ?? 0m, sage200postingdecimalround, MidpointRounding.AwayFromZero)).Sum() * creditNoteMultiplier, sage200postingdecimalround, MidpointRounding.AwayFromZero);
                        break;
                    case 2:
                        taxValue = Math.Round((item.TotalVat ?? 0) * creditNoteMultiplier, sage200postingdecimalround, MidpointRounding.AwayFromZero);
                        break;
                }

                string ccOrderno, ccReffValue;
                if (!string.IsNullOrEmpty(_companyCode) && _companyCode.ToLower() == "fentevio")
                {
                    var itemDetailsA = item.InvoiceItems.Where(x => !x.Deleted).FirstOrDefault();
                    if (itemDetailsA != null && itemDetailsA.TransactionItemId != null && (itemDetailsA.TransactionItem.Transaction.CashSale.GetValueOrDefault() && itemDetailsA.Address != null))
                    {
                        ccOrderno = itemDetailsA.Address.Name != null && itemDetailsA.Address.Name != string.Empty ? itemDetailsA.Address.Name : itemDetailsA.Address.Line1;
                        ccReffValue = ShortenString(RemoveSpecialCharacters(ccOrderno));
                        ccReference = ccReffValue;
                    }
                }

                string ordrno, secondRef;
                ordrno = ccReference;
                secondRef = "SecondReference";

                // Non-empty notes take the second reference over that fallback, stripped of
                // everything but letters, digits and spaces.
                if (!string.IsNullOrEmpty(_postingAccountNotes))
                {
                    ordrno = RemoveSpecialCharacters(_postingAccountNotes);
                    secondRef = "Notes";
                }

                // The Source column comes from the sage200source setting.
                reference4 = SettingsHelper.LoadSetting("sage200source", dc);
                salesTaxCodeSet = "0";

                // The 21 entries line up by position with GetHeaderFields, and positions 6, 7 and
                // 19 may be rewritten at the end. dateInput and invoiceDate are read with .Value,
                // so the invoice must have a date.
                var nomHeaderFields = new List<string>() {
                    // Main Header
                    invoiceAccountReference,
                    departmentReference,
                    consignmentRef,
                    user1,
                    user2,
                    dateInput.Value.ToShortDateString(),
                    Convert.ToString(netValue),
                    Convert.ToString(netValueBaseCurrency),
                    Convert.ToString(currencyConvRate),
                    Convert.ToString(ourExchangeRate),
                    dateOnly.Value.ToShortDateString(),
                    reference3,
                    invoiceNumber,
                    ordrno,
                    reference4,
                    taxAnalysisTaxRate,
                    invoiceDate.Value.ToShortDateString(),
                    taxAnalysisCurrencyTaxCode,
                    Convert.ToString(taxValueBaseCurrency),
                    Convert.ToString(taxValue),
                    salesTaxCodeSet
                };

                // Invoice Line Items
                var invoiceItems = dc.InvoiceItems
                    .Where(r => r.InvoiceId == postingRunVariables.invoiceId && r.TotalPrice != null && r.TotalPrice != 0 && r.Deleted == false)
                    .Select(r => new InvoiceItem
                    {
                        InvoiceId = item.DocumentId.Value,
                        ItemId = r.Id,
                        InvoiceDate = item.InvoiceDate,
                        Nett = r.TotalPrice,
                        Vat = r.Vat,
                        VatRate = r.VatRate ?? 0,
                        VatCode = r.VatCode,
                        HaulagePriceTotal = r.HaulPriceTotal ?? 0,
                        ProductId = r.ProductId,
                        OutletId = r.OutletId,
                        AccountId = item.AccountId,
                        VehicleId = r.TransactionItem == null ? null : r.TransactionItem.Transaction.VehicleId,
                        Tax = r.TransactionItem.TaxLiable ?? 0
                    })
                    .ToList();

                // itemCount numbers every nominal block (product, tax and haulage) within this
                // invoice, so heading suffixes stay unique. taxItemCount counts the tax blocks.
                int itemCount = 0, taxItemCount = 0;
                // Fresh heading list per invoice; it replaces NomFileHeadings only if it ends up
                // longer than the current one.
                TempNomFileHeadings = new List<string>();
                TempTaxFileHeadings = new List<string>();

                // Invoices merged by address, product, unit of sale and unit price have each line
                // rounded to 2 places before summing. Two lines of 10.004 then post 20.00 instead
                // of 20.01.
                bool RoundMergedSubTotals = (item.OutputGrouping == (int)Zalronia.Core.Invoice.OutputGrouping.MergedByAddressProductUnitOfSaleUnitPrice);
                // When on, a line with a tax nominal code posts its net minus its tax to the
                // product nominal. The tax then goes to tax nominal blocks through
                // GenerateTaxFields.
                bool subtractTaxFromNet = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccpostingsage200subtracttaxfromnet", dc), false);

                // get the nominals before using them in the data groupings
                foreach (var i in invoiceItems)
                {
                    // Each projected line gets its codes here. Only non-deleted lines with a
                    // non-zero TotalPrice were projected, their InvoiceId holds the document
                    // number, and Tax comes from the transaction item's TaxLiable, defaulting to
                    // 0.
                    AnalysisCode productCodes = new AnalysisCode();
                    AnalysisCode taxCodes = new AnalysisCode();
                    string haulageNominalCode = "";
                    string haulageCostCentreCode = "";
                    string haulageDepartmentCode = "";


                    // Without grid nominals only product codes are looked up, so haulage and tax
                    // codes stay empty; tax nominal blocks and the tax subtraction then never
                    // apply. With the grid, the first code of each collection is used.
                    if (!AppConfig.Value.Finance.Posting.UseGridNominals)
                    {
                        productCodes = PostingHelper.GetInvoiceAnalysisCode(i.ProductId, i.OutletId, i.AccountId, i.VehicleId, i.CashSale, dc);
                    }
                    else
                    {
                        var codesCollection = PostingHelper.GetInvoiceAnalysisCodes(i.ItemId, dc);
                        if (codesCollection.ProductSales.Codes.Count > 0)
                        {
                            productCodes = codesCollection.ProductSales.Codes[0];
                        }

                        if (codesCollection.HaulageSales.Codes.Count > 0)
                        {
                            haulageNominalCode = codesCollection.HaulageSales.Codes[0].NominalCode;
                            haulageCostCentreCode = codesCollection.HaulageSales.Codes[0].CostCentreCode;
                            haulageDepartmentCode = codesCollection.HaulageSales.Codes[0].DepartmentCode;
                        }

                        if (codesCollection.TaxSales.Codes.Count > 0)
                        {
                            taxCodes = codesCollection.TaxSales.Codes[0];
                        }
                    }

                    // Codes are trimmed and null becomes empty, so the grouping and matching below
                    // treat missing codes alike.
                    i.NominalCode = (productCodes.NominalCode ?? "").Trim();
                    i.CostCentreCode = (productCodes.CostCentreCode ?? "").Trim();
                    i.DepartmentCode = (productCodes.DepartmentCode ?? "").Trim();
                    i.HaulageNominalCode = (haulageNominalCode ?? "").Trim();
                    i.HaulageCostCentreCode = (haulageCostCentreCode ?? "").Trim();
                    i.HaulageDepartmentCode = (haulageDepartmentCode ?? "").Trim();
                    i.TaxNominalCode = (taxCodes.NominalCode ?? "").Trim();
                    i.TaxCostCentreCode = (taxCodes.CostCentreCode ?? "").Trim();
                    i.TaxDepartmentCode = (taxCodes.DepartmentCode ?? "").Trim();
                }

                // Invoice Lines
                List<string> invoiceLines = new List<string>();
                var taxItems = new List<string>();
                var taxFields = new List<string>();

                var nominalLines = new List<NominalData>();
                var haulageLines = new List<NominalData>();
                decimal taxTotal = 0m;
                decimal interimNominalNet = 0m;

                bool postSage200HaulageNominals = AppConfig.Value.Finance.CreditControl.Sage200PostHaulageNominals;
                bool postSage200ByProdDepCc = AppConfig.Value.Finance.CreditControl.Sage200GroupPostingByProductDepCostCentres;
                bool useGridNominals = AppConfig.Value.Finance.Posting.UseGridNominals;
                bool blankAnalysisTransactionAnalysisCode = AppConfig.Value.Finance.Posting.Sage200LeaveNominalAnalysisTransactionAnalysisCodeBlank;
                // The block key is the nominal code alone, or nominal code, cost centre and
                // department when grouping by all three. In the first mode cost centre and
                // department are left unset on NominalData.
                if (!postSage200ByProdDepCc) // Create field data lines
                {
                    // product nominal codes and nominal code net values
                    nominalLines = invoiceItems.Select(a => new { a.NominalCode }).Distinct().Select(x => new NominalData() { Product = x.NominalCode }).ToList();
                    haulageLines = invoiceItems.Select(a => new { a.HaulageNominalCode }).Distinct().Select(a => new NominalData() { Product = a.HaulageNominalCode }).Distinct().ToList();
                }
                else
                {
                    nominalLines = invoiceItems.Select(a => new { a.NominalCode, a.CostCentreCode, a.DepartmentCode }).Distinct().Select(a => new NominalData() { Product = a.NominalCode, CostCentre = a.CostCentreCode, Department = a.DepartmentCode }).ToList();
                    haulageLines = invoiceItems.Select(a => new { a.HaulageNominalCode, a.HaulageCostCentreCode, a.HaulageDepartmentCode }).Distinct().Select(a => new NominalData() { Product = a.HaulageNominalCode, CostCentre = a.HaulageCostCentreCode, Department = a.HaulageDepartmentCode }).Distinct().ToList();
                }

                // Running sum of the tax each block returns, compared with the header tax after
                // the loop.
                decimal vatTotal = 0;
                // generate nominals here
                foreach (NominalData nominalCode in nominalLines)
                {
                    itemCount++;
                    // For this client code the narrative becomes account reference / invoice
                    // number for every nominal block, and for the tax blocks built later.
                    if (ClientCodeHelper.GetClientCode(_companyCode) == ClientCode.fentevio)
                    {
                        _postingNotes = invoiceAccountReference + "/" + invoiceNumber;
                    }

                    // add nominal headers
                    AddNominalHeaderFields(ref itemCount);

                    // With grid nominals, and either haulage posting on or the client code checked
                    // here, product value is posted net of haulage, because haulage gets its own
                    // blocks below. The tax subtraction does not apply in this branch.
                    if (useGridNominals && (AppConfig.Value.ClientCode == ClientCode.TORRATIA || postSage200HaulageNominals))
                    {
                        decimal nm2;
                        if (!postSage200ByProdDepCc)
                            nm2 = invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? ""))
                                                .Select(p => RoundMergedSubTotals ? Math.Round(p.Nett.GetValueOrDefault() - p.HaulagePriceTotal, 2, MidpointRounding.AwayFromZero) : (p.Nett.GetValueOrDefault() - p.HaulagePriceTotal)).Sum() * creditNoteMultiplier;
                        else
                            nm2 = invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? "")
                                                            && (p.DepartmentCode ?? "") == (nominalCode.Department ?? "")
                                                            && (p.CostCentreCode ?? "") == (nominalCode.CostCentre ?? ""))
                                                .Select(p => RoundMergedSubTotals ? Math.Round(p.Nett.GetValueOrDefault() - p.HaulagePriceTotal, 2, MidpointRounding.AwayFromZero) : (p.Nett.GetValueOrDefault() - p.HaulagePriceTotal)).Sum() * creditNoteMultiplier;

                        // Unrounded totals are accumulated so tax option 1 can rebuild the header
                        // goods value at the end.
                        interimNominalNet += nm2;

                        // Each block is six values in the same order as its six headings: value,
                        // nominal, cost centre, department, narrative and analysis code.
                        invoiceLines.Add(Convert.ToString(Math.Round(nm2, sage200postingdecimalround, MidpointRounding.AwayFromZero)));
                        invoiceLines.Add(nominalCode.Product);
                        invoiceLines.Add(nominalCode.CostCentre);
                        invoiceLines.Add(nominalCode.Department);
                        invoiceLines.Add(_postingNotes);

                        // The analysis code is blank when configured, otherwise the three codes
                        // joined with no separator.
                        if (blankAnalysisTransactionAnalysisCode)
                        {
                            invoiceLines.Add("");
                        }
                        else
                        {
                            invoiceLines.Add(nominalCode.Product + nominalCode.CostCentre + nominalCode.Department);
                        }
                    }
                    else
                    {
                        // Haulage stays in the product value here. A line's tax is taken off only
                        // when tax subtraction is on and the line has a tax nominal code, so net
                        // 120 with tax 20 posts 100.
                        decimal nomTotal;
                        if (!postSage200ByProdDepCc)
                        {
                            nomTotal = invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? ""))
                                        .Select(p => (!subtractTaxFromNet || p.TaxNominalCode == null || p.TaxNominalCode == "") ?
                                                        (RoundMergedSubTotals ? Math.Round(p.Nett.GetValueOrDefault(), 2, MidpointRounding.AwayFromZero) : p.Nett.GetValueOrDefault()) :
                                                        ((RoundMergedSubTotals ? Math.Round(p.Nett.GetValueOrDefault(), 2, MidpointRounding.AwayFromZero) : p.Nett.GetValueOrDefault()) - p.Tax)).Sum() * creditNoteMultiplier;
                        }
                        else
                        {
                            nomTotal = invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? "")
                                                            && (p.DepartmentCode ?? "") == (nominalCode.Department ?? "")
                                                            && (p.CostCentreCode ?? "") == (nominalCode.CostCentre ?? ""))
                                        .Select(p => (!subtractTaxFromNet || p.TaxNominalCode == null || p.TaxNominalCode == "") ?
                                                        (RoundMergedSubTotals ? Math.Round(p.Nett.GetValueOrDefault(), 2, MidpointRounding.AwayFromZero) : p.Nett.GetValueOrDefault()) :
                                                        ((RoundMergedSubTotals ? Math.Round(p.Nett.GetValueOrDefault(), 2, MidpointRounding.AwayFromZero) : p.Nett.GetValueOrDefault()) - p.Tax)).Sum() * creditNoteMultiplier;
                        }
 
                        interimNominalNet += nomTotal;

                        invoiceLines.Add(Convert.ToString(Math.Round(nomTotal, sage200postingdecimalround, MidpointRounding.AwayFromZero)));
                        invoiceLines.Add(nominalCode.Product);
                        invoiceLines.Add(nominalCode.CostCentre);
                        invoiceLines.Add(nominalCode.Department);
                        invoiceLines.Add(_postingNotes);

                        if (blankAnalysisTransactionAnalysisCode)
                        {
                            invoiceLines.Add("");
                        }
                        else
                        {
                            invoiceLines.Add(nominalCode.Product + nominalCode.CostCentre + nominalCode.Department);
                        }
                    }

                    // Add tax fields for the nominal line
                    vatTotal += GenerateVatFields(item, nominalCode, ref taxItemCount, ref itemCount, taxFields, taxItems, invoiceItems, RoundMergedSubTotals, postSage200ByProdDepCc, sage200postingdecimalround, sage200postinganalysisroundlevel, creditNoteMultiplier, _companyCode, ref taxTotal, dc);
                }

                // if the tax analysis values don't add up to the tax value, there may be a rounding difference.
                // adjust the last positive tax analysis value to compensate
                if (vatTotal != taxValue && taxItems.Count > 0)
                {
                    // Tax blocks are five values with the tax last, so index Count-1 holds the
                    // last block's tax. The loop steps back five at a time until it finds a
                    // positive tax or reaches the first block, and the whole difference is added
                    // there. A header tax of 20.00 with block taxes 6.67, 6.67 and 6.67 turns the
                    // last one into 6.66.
                    decimal test = 0;
                    int record = taxItems.Count - 1;
                    decimal.TryParse(taxItems[record], out test);

                    while (test <= 0 && record >= 5)
                    {
                        record = record - 5;
                        decimal.TryParse(taxItems[record], out test);
                    }

                    taxItems[record] = Convert.ToString(test + (taxValue - vatTotal));
                }

                // Tax nominal blocks come after the product blocks and before any haulage blocks.
                if (subtractTaxFromNet)
                {
                    GenerateTaxFields(item, invoiceLines, invoiceItems, ref itemCount, RoundMergedSubTotals, postSage200ByProdDepCc, sage200postingdecimalround, sage200postinganalysisroundlevel, subtractTaxFromNet, creditNoteMultiplier, ref interimNominalNet, _postingNotes);
                }

                // Same condition as the product-value branch, so haulage is posted separately
                // exactly when it was taken out of the product values.
                if (useGridNominals && (AppConfig.Value.ClientCode == ClientCode.TORRATIA || postSage200HaulageNominals))
                {
                    // haulage nominals
                    foreach (NominalData haulNominal in haulageLines)
                    {
                        decimal? haulageTotal = null;
                        if (!postSage200ByProdDepCc)
                        {
                            // Haulage totals are not reduced by tax, and a group summing to zero
                            // adds no block.
                            haulageTotal = invoiceItems.Where(p => p.HaulageNominalCode == haulNominal.Product)
                                            .Select(p => RoundMergedSubTotals ? Math.Round(p.HaulagePriceTotal, 2, MidpointRounding.AwayFromZero) : p.HaulagePriceTotal).Sum();
                        }
                        else
                        {
                            haulageTotal = invoiceItems.Where(p => (p.HaulageNominalCode ?? "") == (haulNominal.Product ?? "")
                                                            && (p.HaulageDepartmentCode ?? "") == (haulNominal.Department ?? "")
                                                            && (p.HaulageCostCentreCode ?? "") == (haulNominal.CostCentre ?? ""))
                                            .Select(p => RoundMergedSubTotals ? Math.Round(p.HaulagePriceTotal, 2, MidpointRounding.AwayFromZero) : p.HaulagePriceTotal).Sum();
                        }

                        if (haulageTotal != 0) //only push if we have values
                        {
                            itemCount++;

                            // add nominal headers
                            AddNominalHeaderFields(ref itemCount);

                            // The credit note sign is applied after summing the group.
                            var nm2 = (haulageTotal ?? 0) * creditNoteMultiplier;

                            interimNominalNet += nm2;

                            invoiceLines.Add(Convert.ToString(Math.Round(nm2, sage200postingdecimalround, MidpointRounding.AwayFromZero)));
                            invoiceLines.Add(haulNominal.Product);
                            invoiceLines.Add(haulNominal.CostCentre);
                            invoiceLines.Add(haulNominal.Department);
                            // The narrative is "haulage", followed by account reference and
                            // invoice number for this client code.
                            if (ClientCodeHelper.GetClientCode(_companyCode) == ClientCode.fentevio)
                            {
                                invoiceLines.Add("haulage/" + invoiceAccountReference + "/" + invoiceNumber);
                            }
                            else
                            {
                                invoiceLines.Add("haulage");
                            }

                            if (blankAnalysisTransactionAnalysisCode)
                            {
                                invoiceLines.Add("");
                            }
                            else
                            {
                                invoiceLines.Add(haulNominal.Product + haulNominal.CostCentre + haulNominal.Department); // 5. SYSTraderNominalAnalysisTransactionAnalysisCode
                            }
                        }
                    }
                }

                // Option 1 replaces the header tax with the sum of block taxes. It also sets the
                // goods value at positions 6 and 7 to the posted nominal totals plus that tax.
                // Nominal totals of 100 and 50 with taxes 20 and 10 give a tax of 30 and a goods
                // value of 180.
                if (sage200positingtotaltaxvalueoption == 1)
                {
                    nomHeaderFields[19] = Convert.ToString(Math.Round(taxTotal, sage200postingdecimalround, MidpointRounding.AwayFromZero));
                    nomHeaderFields[6] = Convert.ToString(Math.Round(interimNominalNet + taxTotal, sage200postingdecimalround, MidpointRounding.AwayFromZero));
                    nomHeaderFields[7] = nomHeaderFields[6];
                }

                // Row order is header, nominal blocks, then tax blocks, which the padding in
                // WritePostingItemsToFile depends on.
                var siHeader = new List<string>();
                siHeader.AddRange(nomHeaderFields);
                siHeader.AddRange(invoiceLines);
                siHeader.AddRange(taxItems);

                // The invoice with the most tax entries supplies the tax headings, numbered by
                // that invoice's block numbers.
                if (taxFields.Count > TaxFileHeadings.Count)
                    TaxFileHeadings = taxFields;

                if (TempNomFileHeadings.Count > NomFileHeadings.Count)
                    NomFileHeadings = TempNomFileHeadings;

                // nominal lines have 6 fields each, tax lines have 5 fields each
                PostItems.Add(new PostItem(siHeader, invoiceLines.Count / 6, taxItems.Count / 5));
                // invoiceIds and SIRecords are updated only for invoices that produced a row.
                invoiceIds += "," + item.Id;
                SIRecords++;
            }
        }

        /// <summary>
        /// Appends one six-value nominal block per tax nominal code to nomItems, posting each
        /// line's Tax there, and adds the totals to totalNomNet. Called only when tax is subtracted
        /// from net, so these blocks carry the tax taken off the product blocks. Lines without a
        /// tax nominal code are skipped.
        /// </summary>
        public static void GenerateTaxFields(Zalronia.DataBase.Invoice item, List<string> nomItems, List<InvoiceItem> invoiceItems, ref int itemCount, bool RoundMergedSubTotals, bool Sage200GroupPostingByProductDepCostCentres, int sage200postingdecimalround, int postingAnalysisRoundLevel, bool subtractTaxFromNet, decimal creditNoteMultiplier, ref decimal totalNomNet, string postingNoteColumn)
        {
            // output tax lines fields
            var uniqueTaxNominalCodes = invoiceItems.Where(a => a.TaxNominalCode != "" && a.TaxNominalCode != null).Select(x => new { TaxNominalCode = x.TaxNominalCode, TaxCostCentreCode = x.TaxCostCentreCode, TaxDepartmentCode = x.TaxDepartmentCode }).GroupBy(a => Sage200GroupPostingByProductDepCostCentres ? new { TaxNominalCode = a.TaxNominalCode, TaxCostCentreCode = a.TaxCostCentreCode, TaxDepartmentCode = a.TaxDepartmentCode } : new { TaxNominalCode = a.TaxNominalCode, TaxCostCentreCode = "", TaxDepartmentCode = "" }).Select(a => new NominalData() { Product = a.Key.TaxNominalCode, CostCentre = a.First().TaxCostCentreCode, Department = a.First().TaxDepartmentCode }).ToList();

            // Groups by tax nominal code alone, or by code, cost centre and department when
            // grouping by all three. In the first case the cost centre and department come from
            // the first line of the group.
            foreach (NominalData nominalCode in uniqueTaxNominalCodes)
            {
                itemCount++;

                // add nominal headers
                AddNominalHeaderFields(ref itemCount);

                decimal nomTotal = 0;
                // Lines are matched by the same key as the grouping. With per-line rounding each
                // Tax is rounded to 2 places before summing, and the sign is applied after.
                if (!Sage200GroupPostingByProductDepCostCentres)
                    nomTotal = (invoiceItems.Where(p => (p.TaxNominalCode ?? "") == (nominalCode.Product ?? ""))
                                .Select(p => RoundMergedSubTotals ? Math.Round(p.Tax, 2, MidpointRounding.AwayFromZero) : p.Tax).Sum() * creditNoteMultiplier);
                else
                    nomTotal = (invoiceItems.Where(p => (p.TaxNominalCode ?? "") == (nominalCode.Product ?? "")
                                                    && (p.TaxDepartmentCode ?? "") == (nominalCode.Department ?? "")
                                                    && (p.TaxCostCentreCode ?? "") == (nominalCode.CostCentre ?? ""))
                                .Select(p => RoundMergedSubTotals ? Math.Round(p.Tax, 2, MidpointRounding.AwayFromZero) : p.Tax).Sum() * creditNoteMultiplier);

                // Tax posted here counts toward the nominal net that tax option 1 uses for the
                // header goods value.
                totalNomNet += nomTotal;
                nomItems.Add(Convert.ToString(Math.Round(nomTotal, sage200postingdecimalround, MidpointRounding.AwayFromZero)));
                nomItems.Add(nominalCode.Product);
                nomItems.Add(nominalCode.CostCentre);
                nomItems.Add(nominalCode.Department);
                nomItems.Add(postingNoteColumn);
                // The analysis code here is always the joined codes, whatever the blank-analysis
                // setting.
                nomItems.Add(nominalCode.Product + nominalCode.CostCentre + nominalCode.Department);
            }
        }

        /// <summary>
        /// Appends five tax headings and five values for one nominal block, and returns the block's
        /// tax after adding it to totalNomTax. Lines are selected by the block's nominal code, plus
        /// cost centre and department when grouping by all three. The values are tax code, goods
        /// value, discount value, discount percentage and tax on goods.
        /// </summary>
        public static decimal GenerateVatFields(Zalronia.DataBase.Invoice item, NominalData nominalCode, ref int taxItemCount, ref int itemCount, List<string> taxItemsHeaders, List<string> taxItems, List<InvoiceItem> invoiceItems, bool RoundMergedSubTotals, bool Sage200GroupPostingByProductDepCostCentres, int sage200postingdecimalround, int postingAnalysisRoundLevel, int creditNoteMultiplier, string _companyCode, ref decimal totalNomTax, ZalroniaDataContext dc)
        {
            // Add tax field headers for this nominal line
            taxItemCount++;
            // Headings take the current itemCount, the number of the nominal block they belong to.
            taxItemsHeaders.AddRange(
                (new int[] { itemCount }).Select(a => string.Format("TaxAnalysisTaxRate/{0}", a)).ToList().Concat(
                (new int[] { itemCount }).Select(a => string.Format("TaxAnalysisGoodsValueBeforeDiscount/{0}", a)).ToList().Concat(
                (new int[] { itemCount }).Select(a => string.Format("TaxAnalysisDiscountValue/{0}", a)).ToList().Concat(
                (new int[] { itemCount }).Select(a => string.Format("TaxAnalysisDiscountPercentage/{0}", a)).ToList().Concat(
                (new int[] { itemCount }).Select(a => string.Format("TaxAnalysisTaxOnGoodsValue/{0}", a)).ToList())))));
            // For this client code, the invoice's VAT code is used. Without one, the value is "0"
            // when every line's VAT code is "0" and "1" otherwise.
            if (AppConfig.Value.ClientCode == ClientCode.AlsaniaFruitMarketing)
            {
                var finalTaxInvoiceRecord = invoiceItems.All(a => a.VatCode == "0") ? "0" : "1";
                taxItems.Add(item.VatCode ?? finalTaxInvoiceRecord);
            }
            else if (AppConfig.Value.Invoice.UseVatCode)
            {
                // Takes the VAT code of the first matching line, then prefers its linked VAT
                // nominal code, then the code itself, and finally "1".
                string vatCode;
                //NOTE - gets the vat code from the invoice items and uses its linked vat nominal code if there is one
                if (!Sage200GroupPostingByProductDepCostCentres)
                    vatCode = invoiceItems.Where(p => p.NominalCode == nominalCode.Product)
                        .Select(p => p.VatCode).FirstOrDefault();
                else
                    vatCode = invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? "")
                                                    && (p.DepartmentCode ?? "") == (nominalCode.Department ?? "")
                                                    && (p.CostCentreCode ?? "") == (nominalCode.CostCentre ?? ""))
                        .Select(p => p.VatCode).FirstOrDefault();
                string linkedNominalCode;
                linkedNominalCode = PostingHelper.GetVatNominalCode(vatCode, dc);
                taxItems.Add((linkedNominalCode != null && linkedNominalCode != "") ? linkedNominalCode : ((vatCode != null && vatCode != "") ? vatCode : "1"));
            }
            else
            {
                // Without VAT codes every block uses "1".
                taxItems.Add("1");
            }

            // The goods value is the full line net, with haulage included and no tax subtracted.
            // It is rounded per line to the posting decimals only for merged invoices.
            if (!Sage200GroupPostingByProductDepCostCentres)
                taxItems.Add(Convert.ToString(invoiceItems.Where(p => p.NominalCode == nominalCode.Product)
                                                    .Select(p => RoundMergedSubTotals ? Math.Round(p.Nett ?? 0, sage200postingdecimalround, MidpointRounding.AwayFromZero) : (p.Nett ?? 0)).Sum() * creditNoteMultiplier));
            else
                taxItems.Add(Convert.ToString(invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? "")
                                                                && (p.DepartmentCode ?? "") == (nominalCode.Department ?? "")
                                                                && (p.CostCentreCode ?? "") == (nominalCode.CostCentre ?? ""))
                                                    .Select(p => RoundMergedSubTotals ? Math.Round(p.Nett ?? 0, sage200postingdecimalround, MidpointRounding.AwayFromZero) : (p.Nett ?? 0)).Sum() * creditNoteMultiplier));
            

            // Discount value and percentage are "0" for the company code shorts and blank
            // otherwise.
            if (!string.IsNullOrEmpty(_companyCode) && _companyCode.ToLower() == "shorts")
            {
                taxItems.Add("0");
                taxItems.Add("0");
            }
            else
            {
                taxItems.Add("");
                taxItems.Add("");
            }

            decimal taxGoods = 0;
            // Level 0 rounds each line's VAT and then the sum, so 0.335 plus 0.335 gives 0.68. Any
            // other level rounds once after summing, giving 0.67.
            if (postingAnalysisRoundLevel == 0) // Tax Rounding
            {
                // ** line item rounding **
                if (!Sage200GroupPostingByProductDepCostCentres)
                    taxGoods = Math.Round(
                        invoiceItems.Where(p => p.NominalCode == nominalCode.Product)
                            .Select(p => Math.Round(p.Vat ?? 0, sage200postingdecimalround, MidpointRounding.AwayFromZero))
                            .Sum()
                            * creditNoteMultiplier
                        , sage200postingdecimalround, MidpointRounding.AwayFromZero);
                else
                    taxGoods = Math.Round(
                        invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? "")
                                            && (p.DepartmentCode ?? "") == (nominalCode.Department ?? "")
                                            && (p.CostCentreCode ?? "") == (nominalCode.CostCentre ?? ""))
                            .Select(p => Math.Round(p.Vat ?? 0, sage200postingdecimalround, MidpointRounding.AwayFromZero))
                            .Sum()
                            * creditNoteMultiplier
                        , sage200postingdecimalround, MidpointRounding.AwayFromZero);
            }
            else
            {
                // ** Interim tax rounding **
                if (!Sage200GroupPostingByProductDepCostCentres)
                    taxGoods = Math.Round(
                        invoiceItems.Where(p => p.NominalCode == nominalCode.Product)
                            .Select(p => p.Vat ?? 0)
                            .Sum()
                            * creditNoteMultiplier
                        , sage200postingdecimalround, MidpointRounding.AwayFromZero);
                else 
                {
                    // For this client code in grouped mode, the tax is recomputed from each line's
                    // rate and net instead of the stored VAT. For one line, 20% of 33.33 is 6.666,
                    // which rounds to 6.67. A null rate or net contributes 0.
                    if (ClientCodeHelper.GetClientCode(_companyCode) == ClientCode.fentevio)
                    {
                        taxGoods = Math.Round(invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? "")
                                                                && (p.DepartmentCode ?? "") == (nominalCode.Department ?? "")
                                                                && (p.CostCentreCode ?? "") == (nominalCode.CostCentre ?? ""))
                                                        .Select(p => {
                                                            decimal tax = ((p.VatRate / 100) * p.Nett) ?? 0;
                                                            return tax;
                                                        })
                                                        .Sum()
                                                        * creditNoteMultiplier
                                                    , sage200postingdecimalround, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        taxGoods = Math.Round(invoiceItems.Where(p => (p.NominalCode ?? "") == (nominalCode.Product ?? "")
                                                                && (p.DepartmentCode ?? "") == (nominalCode.Department ?? "")
                                                                && (p.CostCentreCode ?? "") == (nominalCode.CostCentre ?? ""))
                                                        .Select(p => p.Vat ?? 0)
                                                        .Sum()
                                                        * creditNoteMultiplier
                                                    , sage200postingdecimalround, MidpointRounding.AwayFromZero);
                    }
                    
                }
               
            }

            // The caller keeps this running total, and tax option 1 uses it for the header tax.
            totalNomTax += taxGoods;

            // Insert calc fields into tax section
            taxItems.Add(Convert.ToString(taxGoods));

            return taxGoods;
        }

        /// <summary>
        /// The 21 header names in column order. The header values Process builds must keep the same
        /// positions, and WritePostingItemsToFile puts these names ahead of the nominal headings.
        /// </summary>
        public static string[] GetHeaderFields()
        {
            return new string[]{
                    "AccountNumber",
                    "CBAccountNumber",
                    "DaysDiscountValid",
                    "DiscountValue",
                    "DiscountPercentage",
                    "DueDate",
                    "GoodsValueInAccountCurrency",
                    "SaleControlInValueInBaseCurrency",
                    "DocumentToBaseCurrencyRate",
                    "DocumentToAccountCurrencyRate",
                    "PostedDate",
                    "QueryCode",
                    "TransactionReference",
                    "SecondReference",
                    "Source",
                    "SYSTraderTranType",
                    "TransactionDate",
                    "UniqueReferenceNumber",
                    "UserNumber",
                    "TaxValue",
                    "SYSTraderGenerationReasonType"
            };
        }

        /// <summary>
        /// Six headings for one nominal block, suffixed with its number, so block 2 gives
        /// NominalAnalysisTransactionValue/2. The six values added after this call must follow the
        /// same order.
        /// </summary>
        private static void AddNominalHeaderFields(ref int itemCount)
        {
            AddHeaderFields(new List<string>
            {
                string.Format("NominalAnalysisTransactionValue/{0}", itemCount),
                string.Format("NominalAnalysisNominalAccountNumber/{0}", itemCount),
                string.Format("NominalAnalysisNominalCostCentre/{0}", itemCount),
                string.Format("NominalAnalysisNominalDepartment/{0}", itemCount),
                string.Format("NominalAnalysisNominalAnalysisNarrative/{0}", itemCount),
                string.Format("NominalAnalysisTransactionAnalysisCode/{0}", itemCount)
            });
        }

        /// <summary>
        /// Needs TempNomFileHeadings to have been created by Process for the current invoice.
        /// </summary>
        private static void AddHeaderFields(List<string> fields)
        {
            TempNomFileHeadings.AddRange(fields);
        }

        /// <summary>
        /// Deletes invoices.csv from the folder if present, adding a trailing backslash to the path
        /// first when it lacks one.
        /// </summary>
        public static void DeletePostFiles(string localPath)
        {
            string inputFile = "invoices.csv";

            if (!localPath.EndsWith(@"\"))
                localPath = localPath + @"\";

            if (File.Exists(localPath + inputFile))
                File.Delete(localPath + inputFile);
        }

        /// <summary>
        /// Returns false while invoices.csv still exists in the folder, true otherwise. A backslash
        /// is always added between folder and file name.
        /// </summary>
        public static bool IsClearToPostFiles(string localPath)
        {
            string inputFile = "invoices.csv";
            LogHelper.LogErrorTo4Net("Calling IsClearToPostFiles()" + localPath + @"\" + inputFile);
            if (File.Exists(localPath + @"\" + inputFile))
            {
                LogHelper.LogErrorTo4Net("Invoices exist not clear");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps only ASCII digits, letters and spaces, so "Unit 4, Mill-Lane" becomes "Unit 4
        /// MillLane"; accented letters are dropped too.
        /// </summary>
        public static string RemoveSpecialCharacters(string value)
        {
            var sb = new StringBuilder();
            foreach (char c in value)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == ' ')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Cuts a value to its first 20 characters; null, empty and shorter values come back
        /// unchanged.
        /// </summary>
        public static string ShortenString(string value)
        {
            if (!string.IsNullOrEmpty(value) && value.Length > 20)
                return value.Substring(0, 20);
            return value;
        }

        /// <summary>
        /// Writes the headings and all posting items to the csv. Entries in PostItems can have different column counts,
        /// so the nominal fields are padded out to keep the tax fields aligned.
        /// </summary>
        public static void WritePostingItemsToFile()
        {
            // TaxFileHeaderMax, the most tax blocks on any invoice, sets how far the padding below
            // goes.
            int NomFileHeaderMax = NomFileHeadings.Count / 6;
            int TaxFileHeaderMax = TaxFileHeadings.Count / 5;
            // The heading row becomes header names, then nominal headings, then tax headings. This
            // edits NomFileHeadings itself, so call it once, after every Process call of the run.
            NomFileHeadings.InsertRange(0, GetHeaderFields());
            NomFileHeadings.InsertRange(NomFileHeadings.Count, TaxFileHeadings);
            // Each short row then gets empty values inserted just before its tax blocks until its
            // nominal part is as wide as the nominal headings. With 3 nominal and 2 tax blocks the
            // headings have 21+18+10=49 columns. A row with 1 nominal and 1 tax block has 32
            // values and gets 12 blanks at positions 27 to 38. Its tax block then lands at 39,
            // under the first tax headings, and the row ends 5 values short.
            CsvCreator.AppendRecord(NomFileHeadings.ToArray());

            // Align columns in PostItems that do not have correct count of all tax fields
            foreach (PostItem pItem in PostItems.Where(x => x.Item.Count < NomFileHeadings.Count))
            {
                // pad out the itemCount list (nom fields) to allow all nominal fields to take the same space
                for (int i = pItem.Item.Count; i < (NomFileHeadings.Count - 5 * (TaxFileHeaderMax - pItem.TaxCount)); i++)
                    pItem.Item.Insert(i - 5 * pItem.TaxCount, "");
            }

            // Rows are written in the order Process added them.
            PostItems.ForEach(x => { CsvCreator.AppendRecord(x.Item.ToArray()); });
        }

        /// <summary>
        /// Key of one nominal or tax block: the nominal code, with cost centre and department
        /// filled in when grouping by all three.
        /// </summary>
        public class NominalData
        {
            public string Product { get; set; }
            public string CostCentre { get; set; }
            public string Department { get; set; }
        }
    }
}
