/*
 * Checks that the next invoice document number follows the stored counter without a gap. With the
 * InvoiceDocId setting at 100 and an invoice already carrying 100, the call returns 101 and writes
 * "101" back to the setting.
 */
using System;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Invoicing
{
    public class InvoiceDocIdTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public InvoiceDocIdTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void TheNextInvoiceNumberFollowsTheLastIssuedOneWithoutAGap()
        {
            string connection = standIn.ConnectionString("InvoiceDocIdNoGap");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var tracker = new InvoiceRunTracker();
                dc.InvoiceRunTrackers.InsertOnSubmit(tracker);
                // The tracker is saved first so that its generated Id exists before the invoice
                // points at it.
                dc.SubmitChanges();
                dc.Invoices.InsertOnSubmit(new Invoice { TrackerId = tracker.Id, DocumentId = 100, LastModified = DateTime.Now });
                SettingsHelper.SaveSetting("InvoiceDocId", "100", dc);
                dc.SubmitChanges();

                // The call both hands out the next number and advances the stored setting, so the
                // two assertions check the same step.
                Assert.Equal(101L, SettingsHelper.GetNewInvoiceDocId(null, dc));
                Assert.Equal("101", SettingsHelper.LoadSetting("InvoiceDocId", dc));
            }
        }
    }
}
