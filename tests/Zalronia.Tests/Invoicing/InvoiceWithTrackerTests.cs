/*
 * Raises an invoice from two saved transaction items through the tracker-based invoice call and
 * checks the totals and the tracker. Setup, the call and the checks each use their own data
 * context, so the assertions read what was committed rather than objects cached by the call.
 */
using System;
using System.Linq;
using FenbeNia.Invoice;
using Xunit;
using Zalronia.Core.Invoice;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Invoicing
{
    public class InvoiceWithTrackerTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public InvoiceWithTrackerTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AnInvoiceIsRaisedFromTwoTransactionItemsOnANewTracker()
        {
            string main = standIn.ConnectionString("InvoiceWithTracker");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime day = new DateTime(2026, 3, 2);
            long[] itemIds;
            using (var dc = new ZalroniaDataContext(main))
            {
                var transaction = new Transaction { EventTimestamp = day, AccountName = "Acme" };
                transaction.TransactionItems.Add(new TransactionItem { TotalPrice = 100m, VatRate = 20m, Created = day, CreatedBy = "tester", ProductPriceBuyOrSell = 'S' });
                transaction.TransactionItems.Add(new TransactionItem { TotalPrice = 50m, VatRate = 20m, Created = day, CreatedBy = "tester", ProductPriceBuyOrSell = 'S' });
                dc.Transactions.InsertOnSubmit(transaction);
                dc.SubmitChanges();
                // The item ids are known only after SubmitChanges, and they are what the invoice
                // call takes.
                itemIds = transaction.TransactionItems.Select(i => i.Id).ToArray();
            }

            long? invoiceId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // Only the item ids, the three dates, the payment type, the user and the run
                // settings carry values. The same context is passed twice.
                invoiceId = InvoiceHelper.CreateInvoiceWithTracker(itemIds, null, null, day, day, day, PaymentEventType.SKIP, null, GroupingLevel1.Undefined, null,
                    false, false, (OutputGrouping)0, "", null, "tester", InvoiceHelper.GetInvoiceRunSettings(false, dc), dc, dc, null);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                var invoice = dc.Invoices.Single(i => i.Id == invoiceId);
                Assert.Equal(2, invoice.InvoiceItems.Count);
                // Nett is 100 + 50 = 150; the VAT rate of 20 does not enter it.
                Assert.Equal(150m, invoice.TotalNett);
                // Single also shows that the call created exactly one tracker, and that tracker is
                // left not completed.
                Assert.False(dc.InvoiceRunTrackers.Single().Completed);
            }
        }
    }
}
