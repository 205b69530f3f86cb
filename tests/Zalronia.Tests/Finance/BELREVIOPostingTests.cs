/*
 * Checks one row of the BELREVIO invoice posting output built from a single invoiced transaction
 * line. An account, invoice, transaction and transaction item are saved in dependency order. The
 * generated text is then split into rows and columns to test the date and time fields.
 */
using System;
using System.Linq;
using FenbeNia.ClientSpecificCode.BELREVIO;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Finance
{
    public class BELREVIOPostingTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public BELREVIOPostingTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void TimeColumnHoldsTheTimeOfTheTransaction()
        {
            string connection = standIn.ConnectionString("BELREVIOPostingTime");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime day = new DateTime(2024, 3, 4, 14, 35, 0);
            using (var dc = new ZalroniaDataContext(connection))
            {
                var account = new Account { AccountNo = "LCCTRADE", Name = "Council", Active = true, Created = day, LastModified = day, ByPassCreditLimitCheckExtention = day };
                dc.Accounts.InsertOnSubmit(account);
                // Submitted first so that account.Id exists for the invoice and the transaction
                // that reference it.
                dc.SubmitChanges();
                var invoice = new Invoice { AccountId = account.Id, TrackerId = 1, DocumentId = 9001, RunType = "C", InvoiceDate = day.Date, InvoiceFrequencyId = (int)Zalronia.Core.Invoice.FrequencyType.Monthly, GroupingCategory = "Consolidated Monthly" };
                dc.Invoices.InsertOnSubmit(invoice);
                var transaction = new Transaction { EventTimestamp = day, AccountId = account.Id, CollectionAddressName = "Depot", Created = day, CreatedBy = "tester" };
                dc.Transactions.InsertOnSubmit(transaction);
                // The second submit gives invoice.Id, which the transaction item needs before the
                // third submit.
                dc.SubmitChanges();
                transaction.TransactionItems.Add(new TransactionItem { InvoiceId = invoice.Id, ProductDescription = "Bin lift", Quantity = 1m, UnitPrice = 10m, TotalPrice = 10m, Created = day, CreatedBy = "tester" });
                dc.SubmitChanges();

                // Rows are separated by CRLF. The first row is skipped as a header, exactly one
                // data row must remain, and that row is split on commas.
                string[] row = BELREVIOHelper.GenerateInvoicePostingOutput("2024-03-31", dc).ToString()
                    .Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Single().Split(',');

                Assert.Equal("04-3-2024", row[7]);
                // Column 19 holds the hours and minutes of the transaction timestamp. Column 7
                // holds the day as day-month-year with an unpadded month.
                Assert.Equal("14:35", row[19]);
            }
        }
    }
}
