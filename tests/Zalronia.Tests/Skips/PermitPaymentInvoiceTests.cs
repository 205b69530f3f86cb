/*
 * Checks that paying for a billed permit invoices the transaction item the permit points to. The
 * setup gives the permit's item an Id that is also the Id of another transaction, so a lookup
 * reading the item id as a transaction id would invoice the wrong sale. After the payment call, a
 * fresh context checks which item received an InvoiceId.
 */
using System;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Skips
{
    public class PermitPaymentInvoiceTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public PermitPaymentInvoiceTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void PayingABilledPermitInvoicesTheTransactionOfItsItem()
        {
            string connection = standIn.ConnectionString("PermitPaymentBilledItem");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime day = new DateTime(2026, 3, 2);
            int permitId;
            long paymentId;
            TransactionItem permitItem, otherItem;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The account is saved first so that its Id can go on both transactions, the
                // permit and the payment.
                var account = new Account { AccountNo = "P100", Active = true, Created = day, LastModified = day, ByPassCreditLimitCheckExtention = day };
                dc.Accounts.InsertOnSubmit(account);
                dc.SubmitChanges();

                // The permit's item is the second item of the first transaction, so its id (2) is
                // also the id of the other transaction.
                var permitTransaction = new Transaction { EventTimestamp = day, AccountId = account.Id, AccountName = "Acme" };
                permitTransaction.TransactionItems.Add(new TransactionItem { TotalPrice = 10m, VatRate = 20m, Created = day, CreatedBy = "tester", ProductPriceBuyOrSell = 'S' });
                permitItem = new TransactionItem { TotalPrice = 50m, VatRate = 20m, Created = day, CreatedBy = "tester", ProductPriceBuyOrSell = 'S' };
                permitTransaction.TransactionItems.Add(permitItem);
                dc.Transactions.InsertOnSubmit(permitTransaction);
                // Saving this transaction before the other means that, on a fresh database, its
                // items take ids 1 and 2 and it takes id 1. The other transaction then gets id 2,
                // the same as the permit item.
                dc.SubmitChanges();
                var otherTransaction = new Transaction { EventTimestamp = day, AccountId = account.Id, AccountName = "Acme" };
                otherItem = new TransactionItem { TotalPrice = 900m, VatRate = 20m, Created = day, CreatedBy = "tester", ProductPriceBuyOrSell = 'S' };
                otherTransaction.TransactionItems.Add(otherItem);
                dc.Transactions.InsertOnSubmit(otherTransaction);
                dc.SubmitChanges();
                // Guards the setup: if ids were assigned otherwise, the test could not tell item
                // ids and transaction ids apart.
                Assert.Equal(permitItem.Id, otherTransaction.Id);

                var order = new SkipOrder { Date = day, Created = day };
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                var permit = new Permit { SkipOrderId = order.Id, AccountId = account.Id, BilledTransactionItemId = permitItem.Id, Created = day, CreatedBy = "tester", LastModified = day, LastModifiedBy = "tester" };
                dc.Permits.InsertOnSubmit(permit);
                // 72 equals the permit transaction's gross amount: (10 + 50) × 1.2 at the 20% VAT
                // rate.
                var payment = new Payment { AccountId = account.Id, Date = day, Created = day, Success = true, Value = 72m, Description = "Card payment" };
                dc.Payments.InsertOnSubmit(payment);
                dc.SubmitChanges();
                permitId = permit.Id;
                paymentId = payment.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The payment id is held as a long but passed as an int.
                PermitHelper.TransactionWithPayment(permitId, "tester", (int)paymentId, dc, null);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Only the permit's item is invoiced. The 900 item, on the transaction whose id
                // equals that item's id, stays without an invoice.
                Assert.NotNull(dc.TransactionItems.Single(i => i.Id == permitItem.Id).InvoiceId);
                Assert.Null(dc.TransactionItems.Single(i => i.Id == otherItem.Id).InvoiceId);
            }
        }
    }
}
