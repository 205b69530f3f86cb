/*
 * Checks against a freshly scripted SQL Server database that deleting an invoice flags the mail
 * item queued for it on a purchasing mail run as deleted. One data context inserts the invoice,
 * creates the tracker, queues the mail and runs DeleteInvoice. A second context then reads the
 * result, so the assertion sees stored rows rather than cached entities.
 */
using System;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class MailRunTrackerTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public MailRunTrackerTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void DeletingAnInvoiceTakesItsQueuedMailOffTheRun()
        {
            string connection = standIn.ConnectionString("MailRunDeleteInvoice");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var invoice = new Invoice { DocumentId = 900, RunType = "P", LastModified = DateTime.Now };
                dc.Invoices.InsertOnSubmit(invoice);
                // Submitted before the tracker calls so that invoice.Id holds the
                // database-assigned key that AddMailItem links the queued mail to.
                dc.SubmitChanges();
                long trackerId = MailRunTrackerHelper.CreateRunTracker(1, null, null, "tester", MailTrackerRunType.Purchasing, null, null, dc);
                MailRunTrackerHelper.AddMailItem(trackerId, invoice.Id, null, null, null, null, null, "a@b.c", "", "", "", dc);

                MailRunTrackerHelper.DeleteInvoice(invoice.Id, "tester", MailTrackerRunType.Purchasing, dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.True(dc.MailQues.Single().Deleted);
            }
        }
    }
}
