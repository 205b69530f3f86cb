/*
 * Checks that the Civica posting export keeps the amounts of an invoice item that has no haulage
 * or tax when both the haulage and the tax nominal splits are turned on. The test saves an
 * account, a completed invoice run tracker, the two split settings, an invoice and one item. It
 * then builds the invoice's data and reads the CSV collected in PostingBase's static state. That
 * state is shared across the process, so it is reset before and after the run.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia;
using FenbeNia.Finance.CreditControl;
using FenbeNia.Finance.Posting;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Finance
{
    public class CreditControlInvoiceExportTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public CreditControlInvoiceExportTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        private static void RunMainScript(string connection)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, "Zalronia.DataBase/Schema/Zalronia.sql"));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    if (batch.Trim().Length > 0)
                    {
                        using (var cmd = new System.Data.SqlClient.SqlCommand(batch, cn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PostingBase keeps its CSV builder, its data and first-record flags, and its invoice id
        /// list in static members. A fresh builder and the starting values make sure this test's
        /// output is not mixed with any other posting run in the same process.
        /// </summary>
        private static void ClearPostingRun()
        {
            PostingBase.CsvCreator = new CsvBuilder();
            PostingBase.CsvCreatorHasData = false;
            PostingBase.FirstRecord = true;
            PostingBase.invoiceIds = string.Empty;
        }

        [Fact]
        public void CivicaItemWithoutHaulageOrTaxKeepsItsAmountsWhenBothSplitsAreOn()
        {
            string connection = standIn.ConnectionString("CreditControlCivicaSplits");
            RunMainScript(connection);
            long invoiceId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                DateTime now = DateTime.Now;
                var account = new Account { AccountNo = "C100", Active = true, Created = now, LastModified = now, ByPassCreditLimitCheckExtention = now };
                var tracker = new InvoiceRunTracker { Completed = true };
                dc.Accounts.InsertOnSubmit(account);
                dc.InvoiceRunTrackers.InsertOnSubmit(tracker);
                dc.Settings.InsertOnSubmit(new Setting { Key = "ccsplithaulagenominalopera", Value = "1" });
                dc.Settings.InsertOnSubmit(new Setting { Key = "ccsplittaxnominal", Value = "1" });
                // The account and tracker are saved first so that their generated ids can be set
                // on the invoice.
                dc.SubmitChanges();
                var invoice = new Invoice { AccountId = account.Id, TrackerId = tracker.Id, DocumentId = 8001, RunType = "D", InvoiceDate = now.Date };
                dc.Invoices.InsertOnSubmit(invoice);
                dc.SubmitChanges();
                // No transaction item and no haulage: HaulPriceTotal and TaxLiable are null.
                dc.InvoiceItems.InsertOnSubmit(new InvoiceItem { InvoiceId = invoice.Id, ProductCode = "BIN", ProductDescription = "Bin hire", VatCode = "S", Quantity = 2m, UnitPrice = 40m, TotalPrice = 80m });
                dc.SubmitChanges();
                invoiceId = invoice.Id;
            }

            // The reset comes before the try, so the export starts from a clean builder. The reset
            // in finally clears it again whatever the outcome.
            ClearPostingRun();
            try
            {
                using (var dc = new ZalroniaDataContext(connection))
                {
                    Civica.BuildInvoiceData(invoiceId, new FinanceSetting(null, dc), dc);
                }

                // Splitting on CRLF, dropping empty entries and skipping the first row leaves only
                // the data rows, and exactly one is expected.
                string[] rows = PostingBase.CsvCreator.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
                string[] fields = Assert.Single(rows).Split(',');
                // The second field of the row must be HDR.
                Assert.Equal("HDR", fields[1]);
                // The unit price and the net amount of the main line.
                Assert.Contains("40.00", fields);
                // 80.00 is expected in two fields. It is the 2 × 40 total, left whole because
                // there is no haulage or tax to split off.
                Assert.Equal(2, fields.Count(f => f == "80.00"));
            }
            finally
            {
                ClearPostingRun();
            }
        }
    }
}
