/*
 * Checks that posting transactions to an export file leaves items unposted when the file cannot be
 * written. Database makes a temporary folder and a catalog from the main schema. InvoicedItem then
 * saves an invoiced sale item, plus a posting config setting that sends the export to that folder.
 * A directory created with the export file's name makes the write fail, and the finally block
 * removes both folders.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Transactions;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Transactions
{
    public class TransactionPostingExportTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;
        /// <summary>
        /// Set by Database and read by InvoicedItem, so Database must run first in each test.
        /// </summary>
        private string folder;

        public TransactionPostingExportTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        private long InvoicedItem(ZalroniaDataContext dc)
        {
            DateTime day = new DateTime(2026, 3, 2);
            // The invoice is saved first, so its generated Id can be set on the item.
            var invoice = new Invoice { DocumentId = 7001, InvoiceDate = day, LastModified = day };
            dc.Invoices.InsertOnSubmit(invoice);
            dc.SubmitChanges();

            var transaction = new Transaction { EventTimestamp = day, Created = day, CreatedBy = "tester" };
            var item = new TransactionItem { InvoiceId = invoice.Id, Notes = "Skip lift", TotalPrice = 100m, Created = day, CreatedBy = "tester", ProductPriceBuyOrSell = 'S' };
            transaction.TransactionItems.Add(item);
            dc.Transactions.InsertOnSubmit(transaction);
            // Backslashes in the folder path are doubled to stay valid inside the JSON string. The
            // config names the file "posting" and selects one column, Notes, from table code ti.
            // The test expects that file to be posting.csv.
            dc.Settings.InsertOnSubmit(new Setting { Key = "transactionposting-config", Value = "{\"NetworkPath\":\"" + folder.Replace("\\", "\\\\") + "\",\"FileName\":\"posting\",\"SelectedColumns\":[{\"Name\":\"Notes\",\"DBName\":\"Notes\",\"TableCode\":\"ti\"}]}", Created = DateTime.Now });
            dc.SubmitChanges();
            return item.Id;
        }

        private string Database(string name)
        {
            folder = Path.Combine(Path.GetTempPath(), "zalronia-posting-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string connection = standIn.ConnectionString(name);
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            return connection;
        }

        [Fact]
        public void ItemsStayUnpostedWhenTheFileCannotBeWritten()
        {
            string connection = Database("PostingFileNotWritten");
            try
            {
                long itemId;
                using (var dc = new ZalroniaDataContext(connection))
                {
                    itemId = InvoicedItem(dc);
                }
                // A folder where the export file should go makes the write fail.
                Directory.CreateDirectory(folder + "\\posting.csv");

                using (var dc = new ZalroniaDataContext(connection))
                {
                    // Posting reports failure. A fresh context then shows that ExternalPostedDate
                    // was not set on the item.
                    var result = TransactionPostingHelper.PostTransactions(dc);
                    Assert.False(result.Success);
                }

                using (var dc = new ZalroniaDataContext(connection))
                {
                    Assert.Null(dc.TransactionItems.Single(a => a.Id == itemId).ExternalPostedDate);
                }
            }
            finally
            {
                Directory.Delete(folder + "\\posting.csv", true);
                Directory.Delete(folder, true);
            }
        }
    }
}
