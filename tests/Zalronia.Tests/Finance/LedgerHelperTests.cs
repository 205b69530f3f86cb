/*
 * Exercises LedgerHelper against a scripted database. The tests cover giving back a credit note's
 * applied amount when the invoice it was applied to is deleted, summing open bad debts, and
 * formatting the outstanding balance of an account that only owes. Every test builds one account
 * through NewAccount and writes ledger rows through InsertActivity in one data context. It then
 * deletes or reads in fresh contexts, so each check sees what reached the database.
 */
using System;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Finance
{
    public class LedgerHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public LedgerHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Loads the schema and adds a bare account. SubmitChanges fills in the identity Id, which
        /// is returned for the ledger rows.
        /// </summary>
        private static int NewAccount(string connection)
        {
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var account = new Account { Name = "Hill Farm", Created = DateTime.Now, LastModified = DateTime.Now };
                dc.Accounts.InsertOnSubmit(account);
                dc.SubmitChanges();
                return account.Id;
            }
        }

        [Fact]
        public void DeletingAnInvoiceGivesBackToTheCreditNoteThePartAppliedToIt()
        {
            string main = standIn.ConnectionString("LedgerDeleteCredited");
            int accountId = NewAccount(main);
            DateTime day = new DateTime(2026, 3, 2);
            long invoiceId;
            long creditNoteId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // Invoice and credit note are both Invoice rows; only the ledger activity types
                // given to them below tell them apart.
                var invoice = new Invoice { AccountId = accountId, DocumentId = 5001, InvoiceDate = day, LastModified = day };
                var creditNote = new Invoice { AccountId = accountId, DocumentId = 5002, InvoiceDate = day, LastModified = day };
                dc.Invoices.InsertOnSubmit(invoice);
                dc.Invoices.InsertOnSubmit(creditNote);
                dc.SubmitChanges();
                invoiceId = invoice.Id;
                creditNoteId = creditNote.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // The invoice owes 100 and the credit note 60. The partial row applies 40 of the
                // note to the invoice, tied to both through invoiceId and through the creditNoteId
                // in the ninth argument.
                LedgerHelper.InsertActivity(LedgerActType.Debit, day, invoiceId, null, accountId, 100m, "", "", null, "tester", dc);
                LedgerHelper.InsertActivity(LedgerActType.CreditNote, day, creditNoteId, null, accountId, 60m, "", "", null, "tester", dc);
                LedgerHelper.InsertActivity(LedgerActType.CreditNotePartial, day, invoiceId, null, null, 40m, "", "", creditNoteId, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // Deleting the invoice's activity must undo the 40 it took from the note.
                LedgerHelper.DeleteActivity(invoiceId, null, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                var creditNoteRow = dc.LedgerActivities.Single(l => l.InvoiceId == creditNoteId && l.LedgerActivityTypeId == (int)LedgerActType.CreditNote);
                // The note's Oustanding is back to its full 60 once the 40 applied to the invoice
                // is returned.
                Assert.Equal(60m, creditNoteRow.Oustanding);
                // The partial row stays in the table, flagged Deleted rather than removed.
                Assert.True(dc.LedgerActivities.Single(l => l.LedgerActivityTypeId == (int)LedgerActType.CreditNotePartial).Deleted);
            }
        }

        [Fact]
        public void TheBadDebtBalanceIsTheAmountOfTheOpenBadDebts()
        {
            string main = standIn.ConnectionString("LedgerBadDebts");
            int accountId = NewAccount(main);
            using (var dc = new ZalroniaDataContext(main))
            {
                // No invoice is linked; the bad debt is booked against the account alone.
                LedgerHelper.InsertActivity(LedgerActType.BadDebts, new DateTime(2026, 3, 2), null, null, accountId, 75m, "", "", null, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // With no range given the balance is 75, the single open bad debt.
                Assert.Equal(75m, LedgerHelper.GetActivityTypeBalance(LedgerActType.BadDebts, accountId, null, null, dc));
            }
        }

        [Fact]
        public void AnAccountThatOnlyOwesHasANegativeBalanceOverARange()
        {
            string main = standIn.ConnectionString("LedgerOnlyDebit");
            int accountId = NewAccount(main);
            DateTime day = new DateTime(2026, 3, 2);
            using (var dc = new ZalroniaDataContext(main))
            {
                LedgerHelper.InsertActivity(LedgerActType.Debit, day, null, null, accountId, 100m, "", "", null, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // The range from the day before to the day after brackets the debit. The expected
                // text is -100 formatted with C in the current culture, so a debit with nothing
                // paid shows as a negative currency amount.
                Assert.Equal(string.Format("{0:C}", -100m), LedgerHelper.GetOustandingBalance(accountId, day.AddDays(-1), day.AddDays(1), dc));
            }
        }
    }
}
