/*
 * Runs the document importer against a main database and a store database with no tables, so
 * storing the dropped file fails, then reads the failure mail the importer records in the Emails
 * table. The helper seeds the settings the importer reads and an order whose job has ticket T900.
 * It then writes one file into a fresh temp folder and runs ProcessDataIn. Each test passes its
 * own database name, so the two runs do not share rows.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using ZalroniaStoreDatabase;

namespace Zalronia.Tests.Imports
{
    public class DocumentImporterFailureTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// Supplies connection strings by database name.
        /// </summary>
        private readonly StandInFixture standIn;

        public DocumentImporterFailureTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AnImageTheStoreCannotTakeIsListedInTheFailedFilesMail()
        {
            Assert.Contains("T900-1.png", ImportIntoAStoreWithoutTables("ImporterImageFailure", folder =>
            {
                using (var bitmap = new Bitmap(2, 2))
                {
                    // A real 2 by 2 PNG rather than arbitrary bytes, so the image file is
                    // readable.
                    bitmap.Save(Path.Combine(folder, "T900-1.png"), ImageFormat.Png);
                }
            }));
        }

        [Fact]
        public void ADocumentTheStoreCannotTakeIsListedInTheFailedFilesMail()
        {
            Assert.Contains("T900-2.txt", ImportIntoAStoreWithoutTables("ImporterDocumentFailure", folder => File.WriteAllText(Path.Combine(folder, "T900-2.txt"), "site notes")));
        }

        // Runs the importer on one file for ticket T900 and returns the failed files mail's body.
        private string ImportIntoAStoreWithoutTables(string database, Action<string> writeFile)
        {
            string main = standIn.ConnectionString(database);
            // The store database is left without its tables, so storing the file fails.
            string store = standIn.ConnectionString(database + "Store");
            // Only the main database gets the schema script.
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            // A GUID in the folder name keeps each run's folder apart.
            string folder = Path.Combine(Path.GetTempPath(), "zalronia-importer-" + Guid.NewGuid().ToString("N"));
            using (var dc = new ZalroniaDataContext(main))
            {
                // The folder and mail settings are stored before the folder exists; the folder is
                // created inside the try, so the finally always removes it.
                dc.Settings.InsertOnSubmit(new Setting { Key = "appservicedocumentimporterfilepath", Value = folder, Created = DateTime.Now });
                dc.Settings.InsertOnSubmit(new Setting { Key = "appservicedocumentimporteremailto", Value = "office@example.com", Created = DateTime.Now });
                dc.Settings.InsertOnSubmit(new Setting { Key = "smtpserver", Value = "127.0.0.1:1", Created = DateTime.Now });
                dc.Settings.InsertOnSubmit(new Setting { Key = "fromaddress", Value = "service@example.com", Created = DateTime.Now });
                var order = new SkipOrder { OrderNo = "9001" };
                // Ticket T900 is the prefix of each test file's name.
                order.SkipJobs.Add(new SkipJob { TicketNo = "T900", Date = DateTime.Today });
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
            }

            try
            {
                Directory.CreateDirectory(folder);
                writeFile(folder);

                using (var dc = new ZalroniaDataContext(main))
                using (var dcStore = new ZalroniaStoreDataContext(store))
                {
                    DocumentImporterToWS5Helper.ProcessDataIn("tester", dc, dcStore);
                }
            }
            finally
            {
                // The recursive delete removes the written file along with the folder.
                Directory.Delete(folder, true);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // Single requires exactly one mail with this subject, and its body must name the
                // failed file.
                return dc.Emails.Single(e => e.Subject == "Upload files failed").Message;
            }
        }
    }
}
