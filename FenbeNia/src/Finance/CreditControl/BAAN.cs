/*
 * Exchanges credit-control data with a ledger system through flat text files. SyncAccountBalances
 * reads each B*.txt CSV file in an inbound folder, writes each row's balance into the matching
 * account's CreditControl record, saves, then moves the file to an outbound folder with a PRC-
 * prefix and records a service status. BuildInvoiceData is called once per invoice and adds one
 * semicolon-separated line to a static list. WriteInvoiceData is called afterwards to write every
 * collected line to one time-stamped file.
 */
using System;
using System.Linq;
using Zalronia.DataBase;
using System.IO;
using System.Net.Security;
using Zalronia.Core;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using LumenWorks.Framework.IO.Csv;
using System.Data;
using System.Data.SqlTypes;
using FenbeNia.Finance.Posting;
using DataBase = Zalronia.DataBase;


namespace FenbeNia.Finance.CreditControl
{
    public class BAAN : PostingBase
    {
        /// <summary>
        /// Shared by every caller in the process; BuildInvoiceData appends to it and
        /// WriteInvoiceData joins its contents with newlines.
        /// </summary>
        static System.Collections.Generic.List<string> TXTOutput = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Writes the text into the folder under the file name, creating the folder when missing.
        /// </summary>
        static void WriteTXTFile(string path, string text, string fileName)
        {
            CheckDirectoryExists(path);
            // File.WriteAllText replaces any existing file with the same name.
            File.WriteAllText(Path.Combine(path, fileName), text);
        }

        public static void SyncAccountBalances(string fromPath, string toPath, FinanceSetting fSetting, ZalroniaDataContext dc)
        {
            int iTotal = 0;
            string[] arrFiles;
            var w = new Stopwatch();
            w.Start();
            try
            {

                // A trailing backslash is needed because file paths are later built by plain
                // concatenation, and the file name is found by removing fromPath from the full
                // path.
                if (!fromPath.EndsWith("\\"))
                {
                    fromPath += "\\";
                }

                if (!toPath.EndsWith("\\"))
                {
                    toPath += "\\";
                }

                PostingBase.CheckDirectoryExists(fromPath);
                PostingBase.CheckDirectoryExists(toPath);

                arrFiles = Directory.GetFiles(fromPath, "B*.txt");
                if (arrFiles != null && arrFiles.Count() > 0)
                {
                    foreach (string file in arrFiles)
                    {
                        if (File.Exists(file))
                        {
                            using (CsvReader csv = new CsvReader(new StreamReader(file), false))
                            {
                                // The CSV has no header row. Column 0 holds the account's
                                // alternative number and column 1 holds the balance; rows with no
                                // undeleted matching account are skipped.
                                while (csv.ReadNextRecord())
                                {
                                    Account a = dc.Accounts.FirstOrDefault(a1 =>
                                        a1.AccountNoAlternative == csv[0] &&
                                        a1.Deleted == false);

                                    if (a != null)
                                    {
                                        if (a.CreditControl == null)
                                        {
                                            // An account with no credit-control record gets one
                                            // here, so the balance below can always be set.
                                            a.CreditControl = new DataBase.CreditControl { Created = DateTime.Now, CreatedBy = string.Format("BAAN.SyncAccountBalances by {0}", fSetting.Username) };
                                        }

                                        a.CreditControl.SalesLedgerBalance = Convert.ToDecimal(csv[1]);
                                        a.CreditControl.LastUpdated = DateTime.Now;
                                        a.CreditControl.LastUpdatedBy = "BAAN";
                                        // Counts updated rows across all files, so each status
                                        // message reports a running total.
                                        iTotal++;
                                    }

                                }

                                // Changes are saved once per file, before that file is moved.
                                dc.SubmitChanges();
                            }

                            // Directory.GetFiles returns fromPath plus the name. For example,
                            // C:\in\B01.txt becomes B01.txt and is moved to toPath as PRC-B01.txt.
                            MoveAccountBalanceFile(fromPath, toPath, file.Replace(fromPath, ""));
                        }
                        else
                        {
                            Navision.SaveServiceStatus(BackendServiceStatusType.Request, "Failed", string.Concat(fromPath, file, " not found. "), Navision.CalcTime(w), dc);
                        }

                        w.Stop();

                        Navision.SaveServiceStatus(BackendServiceStatusType.Request, string.Format("{0} {1}", iTotal, "Complete"), "", Navision.CalcTime(w), dc);
                    }


                }
            }
            catch (Exception ex)
            {
                w.Stop();
                // An exception stops the processing of all remaining files and is recorded as a
                // Failed status.
                Navision.SaveServiceStatus(BackendServiceStatusType.Request, "Failed", ex.Message, Navision.CalcTime(w), dc);
            }

        }


        private static void MoveAccountBalanceFile(string fromPath, string toPath, string fileName)
        {
            if (!Directory.Exists(toPath))
            {
                Directory.CreateDirectory(toPath);
            }

            // File.Move fails if the target name already exists, and that error is caught in the
            // caller.
            File.Move(fromPath + fileName, toPath + "PRC-" + fileName);
        }

        public static void BuildInvoiceData(int? runId, long invoiceId, ZalroniaDataContext dc)
        {
            int iDecimalPlaces = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("invoicevatdecimalplaces", dc), 3);

            // Only an invoice with a non-empty alternative account number gives a row. The order
            // number and outlet come from its first undeleted item.
            var invoice = dc.Invoices.Select(inv => new { inv, items = inv.InvoiceItems.Where(ii => !ii.Deleted) })
                .Where(row => row.inv.Id == invoiceId && row.inv.Account != null && row.inv.Account.AccountNoAlternative != null && row.inv.Account.AccountNoAlternative != "")
                .Select(row => new
                {
                    Id = row.inv.Id, 
                    DocumentId = row.inv.DocumentId, 
                    InvoiceDate = row.inv.InvoiceDate, 
                    Reference = row.inv.Account.AccountNoAlternative, 
                    TotalGross = ((decimal?)row.inv.TotalGross) ?? 0, 
                    Nett = ((decimal?)row.inv.TotalNett) ?? 0, 
                    RunType = (row.inv.RunType != null) ? row.inv.RunType : "D", 
                    CustomerOrderNo = row.items.Select(ii => ii.ContractItemOrderNo).FirstOrDefault(), 
                    OutletId = row.items.Select(ii => ii.OutletId).FirstOrDefault()
                })
                .FirstOrDefault();

            if (invoice != null)
            {
                string sInvoiceDate = invoice.InvoiceDate.HasValue ? invoice.InvoiceDate.Value.ToString("ddMMyyyy") : "";
                // The default revenue account. It is switched to LLA_REVM only when the outlet's
                // activity code, once trimmed, is exactly C.
                string account = "LLA_REV";

                if (invoice.OutletId.HasValue)
                {
                    Outlet o = OutletHelper.GetOutletFromId(invoice.OutletId.Value, dc);
                    
                    if(o != null)
                    {
                        if(o.ActivityCode != null  &&  o.ActivityCode.Code.Trim() == "C")
                        {
                            account = "LLA_REVM";
                        }
                    }
                }

                // Amounts are written as absolute values to two decimals, so a gross of -120.5
                // becomes 120.50. The currency is fixed to GBP, and a missing run type is written
                // as D.
                TXTOutput.Add(string.Format("{0};{1};{2};{3};{4:F2};{5:F2};{6};{7};{8}", invoice.CustomerOrderNo, invoice.DocumentId, sInvoiceDate, invoice.Reference,
                    Math.Abs(invoice.TotalGross), Math.Abs(invoice.Nett), "GBP", invoice.RunType, account));

                // The id is prefixed with a comma, so the resulting string starts with a comma.
                invoiceIds += "," + invoice.Id.ToString();
                SIRecords++;
            }
        }

        public static void WriteInvoiceData(string localPath)
        {
            // The name is W followed by the current time to the second, for example
            // W240315143005.txt. Two calls in the same second produce the same name.
            string fileName = string.Format("W{0:yyMMddHHmmss}.txt", DateTime.Now);

            WriteTXTFile(localPath, string.Join(Environment.NewLine, TXTOutput.ToArray()), fileName);
        }

    }
}
