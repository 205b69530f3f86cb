/*
 * Records ledger activity rows (debits, payments, credit notes, refunds, bad debts and partial
 * allocations between them) through a LINQ to SQL data context, and reads balances and display
 * rows back out of them. InsertActivity writes a row and, for the partial types, takes the
 * allocated amount off both the parent payment or credit note row and the invoice's debit row
 * through the Oustanding column. DeleteActivity soft-deletes rows and adds those amounts back. The
 * balance and listing queries only count rows that are not deleted and have a positive Oustanding,
 * so they depend on the insert and delete paths keeping that column current. Every change goes
 * through the caller's data context, and log entries are written after each save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Web;
using System.Data.Linq;
using FenbeNia.Finance.CreditControl;

namespace FenbeNia
{
    /// <summary>
    /// Stateless static helpers; every method works on the data context it is given, so callers
    /// control its lifetime.
    /// </summary>
    public class LedgerHelper
    {
        /// <summary>
        /// Saves the new row first so it has an Id, then, for the partial types, links it to the
        /// invoice's debit row and clamps the amount. It then sets Debit or Credit and Oustanding
        /// by type, updates the parent and invoice rows, and saves again. Example: the invoice
        /// debit has 100 outstanding, the payment has 150, and a PaymentPartial asks for 120. The
        /// amount becomes 100, the payment drops to 50 and the invoice drops to 0.
        /// </summary>
        public static void InsertActivity(LedgerActType type, DateTime? activityDate, long? invoiceId, long? paymentId, int? accountId, decimal? value, string notes, string reference, long? paritalCreditInvoiceId, string user, ZalroniaDataContext dc)
        {
            LedgerActivity newActivity = new LedgerActivity();
            newActivity.LastModified = DateTime.Now;
            newActivity.LastModifiedBy = user;
            newActivity.LedgerActivityTypeId = (int)type;
            newActivity.Date = activityDate;
            newActivity.PaymentId = paymentId;
            newActivity.Notes = notes;
            newActivity.Reference = reference;
            newActivity.InvoiceId = invoiceId;
            newActivity.AccountId = accountId;
            // This first save inserts the row so newActivity.Id exists for the log entries below;
            // Debit, Credit, Oustanding and Value stay null until the second save.
            dc.LedgerActivities.InsertOnSubmit(newActivity);  
            dc.SubmitChanges();

            LedgerActivity associatedLedgerActivity = null;
            // Only the two partial types allocate against an invoice; every other type leaves
            // associatedLedgerActivity null.
            if (type == LedgerActType.PaymentPartial || type == LedgerActType.CreditNotePartial)
            {
                // Takes the first non-deleted Debit row for the invoice; if none exists, the
                // partial row gets no association and no invoice balance is reduced.
                associatedLedgerActivity = dc.LedgerActivities.FirstOrDefault(a => a.InvoiceId == invoiceId && a.LedgerActivityTypeId == (int)LedgerActType.Debit && a.Deleted == false);
                if (associatedLedgerActivity != null)
                {
                    newActivity.AssociatedLedgerActivityId = associatedLedgerActivity.Id;
                    // Caps the allocation at what the invoice still owes, so its Oustanding cannot
                    // go below zero; a null on either side makes the comparison false and leaves
                    // value unchanged.
                    if (value > associatedLedgerActivity.Oustanding)
                        value = associatedLedgerActivity.Oustanding;
                }
            }
            // Full types (Debit, Payment, CreditNote, Refund, BadDebts) start with their whole
            // value outstanding so it can be allocated later; partial types carry 0 and move money
            // between other rows instead.
            switch (type)
            {
                case LedgerActType.Debit:
                    newActivity.Debit = value;
                    newActivity.Oustanding = value;
                    break;
                case LedgerActType.Payment:
                    newActivity.Credit = value;
                    newActivity.Oustanding = value;
                    break;
                case LedgerActType.PaymentPartial:
                    // The parent payment is the non-deleted Payment-type row with the same
                    // PaymentId; if none is found, the partial row keeps a null Credit and
                    // Oustanding but still gets Value below.
                    var parentPayments = dc.LedgerActivities.FirstOrDefault(a => a.PaymentId == paymentId && a.LedgerActivityTypeId == (int)LedgerActType.Payment && a.Deleted == false);
                    if (parentPayments != null)
                    {
                        // Second cap: the amount is now the smaller of the invoice remainder and
                        // the payment remainder.
                        if (value > parentPayments.Oustanding)
                            value = parentPayments.Oustanding;

                        newActivity.Credit = value;
                        // A partial row's own Oustanding is 0, so the outstanding credit sums skip
                        // it and count the money only once, through the reduced parent.
                        newActivity.Oustanding = 0;
                        // Reference and account come from the parent payment, replacing whatever
                        // the caller passed.
                        newActivity.Reference = parentPayments.Reference;
                        newActivity.AccountId = parentPayments.AccountId;

                        parentPayments.Oustanding = parentPayments.Oustanding - value;
                        parentPayments.LastModified = DateTime.Now;
                        parentPayments.LastModifiedBy = user;
                        // Saves the parent payment's reduced remainder before the log entry is
                        // written.
                        dc.SubmitChanges();

                        if (associatedLedgerActivity != null)
                        {
                            LoggedDataHelper.Log(LogAction.InsertAuto, "PaymentPartial - Recieving Invoice: " + associatedLedgerActivity.Invoice.DocumentId.ToString() + " got: " + value.ToString() + ", Payment ID: " + newActivity.PaymentId.ToString(), associatedLedgerActivity.AccountId, null, newActivity.Id.ToString(), LogType.Accounts, dc, true);
                        }
                    }
                    break;
                case LedgerActType.CreditNote:
                    newActivity.Credit = value;
                    newActivity.Oustanding = value;
                    break;
                case LedgerActType.CreditNotePartial:
                    // The parent credit note is found by paritalCreditInvoiceId, the credit note's
                    // own invoice, not by the invoice receiving the credit.
                    var parentCreditNotes = dc.LedgerActivities.FirstOrDefault(a => a.InvoiceId == paritalCreditInvoiceId && a.LedgerActivityTypeId == (int)LedgerActType.CreditNote && a.Deleted == false);
                    if (parentCreditNotes != null)
                    {
                        if (value > parentCreditNotes.Oustanding)
                            value = parentCreditNotes.Oustanding;

                        newActivity.Credit = value;
                        newActivity.Oustanding = 0;
                        newActivity.Reference = parentCreditNotes.Reference;
                        newActivity.AccountId = parentCreditNotes.AccountId;
                        // The partial row's InvoiceId becomes the credit note's invoice, while
                        // AssociatedLedgerActivityId still points at the receiving invoice's debit
                        // row; DeleteActivity relies on this pair to find these rows.
                        newActivity.InvoiceId = paritalCreditInvoiceId;

                        // This parent change is saved by the SubmitChanges after the switch rather
                        // than here.
                        parentCreditNotes.Oustanding = parentCreditNotes.Oustanding - value;
                        parentCreditNotes.LastModified = DateTime.Now;
                        parentCreditNotes.LastModifiedBy = user;

                        if (associatedLedgerActivity != null)
                        {
                            LoggedDataHelper.Log(LogAction.InsertAuto, "CreditNotePartial - Recieving Invoice: " + associatedLedgerActivity.Invoice.DocumentId.ToString() + " got: " + value.ToString(), associatedLedgerActivity.AccountId, null, newActivity.Id.ToString(), LogType.Accounts, dc, true);
                        }
                    }
                    break;

                case LedgerActType.Refund:
                    newActivity.Credit = value;
                    newActivity.Oustanding = value;
                    break;
                case LedgerActType.BadDebts:
                    newActivity.Credit = value;
                    newActivity.Oustanding = value;
                    break;
            }

            // Runs after the switch because the parent lookup may have lowered value a second
            // time; the invoice must lose exactly the amount the parent lost.
            if ((type == LedgerActType.PaymentPartial || type == LedgerActType.CreditNotePartial) && associatedLedgerActivity != null)
            {
                if (associatedLedgerActivity != null)
                {
                    associatedLedgerActivity.Oustanding = associatedLedgerActivity.Oustanding - value;
                    associatedLedgerActivity.LastModified = DateTime.Now;
                    associatedLedgerActivity.LastModifiedBy = user;
                }
            }
            // Value stores the final amount after every cap, for every type.
            newActivity.Value = value;
            dc.SubmitChanges();

            // Payment-style types add the payment id to the log text; all others log only type and
            // value.
            if (type == LedgerActType.Payment || type == LedgerActType.PaymentPartial || type == LedgerActType.Refund)
                LoggedDataHelper.Log(LogAction.InsertAuto, type.ToString() + " added, value: " + value.ToString() + ", Payment ID: " + newActivity.PaymentId.ToString(), newActivity.AccountId, null, newActivity.Id.ToString(), LogType.Accounts, dc, true);
            else
                LoggedDataHelper.Log(LogAction.InsertAuto, type.ToString() + " added, value: " + value.ToString(), newActivity.AccountId, null, newActivity.Id.ToString(), LogType.Accounts, dc, true);
            

            // Keyed on the accountId argument, so nothing is called when it was null, even if the
            // row took its account from a parent.
            if (accountId != null)
                CreditControlHelper.UpdateNotAllocated((int)accountId, dc);
        }

        /// <summary>
        /// With an invoice id, reverses that invoice's rows plus any credit note partials allocated
        /// to its debit row; otherwise reverses every row carrying the payment id. Each row has its
        /// remainders given back, is marked deleted, saved and logged one at a time.
        /// </summary>
        public static void DeleteActivity(long? invoiceId, long? paymentId, string user,  ZalroniaDataContext dc)
        {
            if (invoiceId != null)
            {
                // The second half of the condition picks up CreditNotePartial rows whose InvoiceId
                // is the credit note's invoice but whose associated debit row belongs to this
                // invoice.
                var items = dc.LedgerActivities.Where(l => l.Deleted == false && (l.InvoiceId == invoiceId || (l.LedgerActivityTypeId == (int)LedgerActType.CreditNotePartial && dc.LedgerActivities.Any(d => d.Id == l.AssociatedLedgerActivityId && d.InvoiceId == invoiceId && d.LedgerActivityTypeId == (int)LedgerActType.Debit))));           
                foreach (LedgerActivity item in items)
                {
                    switch ((LedgerActType)item.LedgerActivityTypeId)
                    {
                        case LedgerActType.Debit:
                            // An invoice debit row gets its full original amount back as
                            // outstanding before it is marked deleted.
                            item.Oustanding = item.Debit;
                            break;
                        case LedgerActType.PaymentPartial:
                            // Gives the parent payment back the partial's credit, so that amount
                            // can be allocated again.
                            var parentPaymentActivity = dc.LedgerActivities.Where(l => l.Deleted == false && l.PaymentId == item.PaymentId && l.LedgerActivityTypeId == (int)LedgerActType.Payment).FirstOrDefault();
                            if (parentPaymentActivity != null)
                            {
                                parentPaymentActivity.Oustanding = parentPaymentActivity.Oustanding + item.Credit;
                                // The deleted partial shows its credit as outstanding; it is
                                // excluded from every query by Deleted, so this does not count
                                // twice.
                                item.Oustanding = item.Credit;
                            }
                            break;
                        case LedgerActType.CreditNote:
                            //do nothing
                            break;
                        case LedgerActType.CreditNotePartial:
                            // item.InvoiceId on a credit note partial is the credit note's invoice
                            // (set in InsertActivity), which is what matches the parent CreditNote
                            // row.
                            var parentCreditActivity = dc.LedgerActivities.Where(l => l.Deleted == false && l.InvoiceId == item.InvoiceId && l.LedgerActivityTypeId == (int)LedgerActType.CreditNote).FirstOrDefault();
                            if (parentCreditActivity != null)
                            {
                                parentCreditActivity.Oustanding = parentCreditActivity.Oustanding + item.Credit;
                                item.Oustanding = item.Credit;
                            }
                            // Besides refunding the credit note, the invoice that received the
                            // credit gets the amount back on its debit row.
                            if (item.AssociatedLedgerActivityId != null)
                            {
                                var associatedInvoiceLedger = dc.LedgerActivities.Where(l => l.Deleted == false && l.Id == item.AssociatedLedgerActivityId && l.LedgerActivityTypeId == (int)LedgerActType.Debit).FirstOrDefault();
                                if (associatedInvoiceLedger != null)
                                {
                                    associatedInvoiceLedger.Oustanding = associatedInvoiceLedger.Oustanding + item.Credit;
                                }
                            }
                            break;
                    }
                    // Each item is saved as soon as it is handled, so a failure part way leaves
                    // the earlier rows already reversed.
                    item.Deleted = true;
                    dc.SubmitChanges();

                    if (item.LedgerActivityTypeId == (int)LedgerActType.Payment || item.LedgerActivityTypeId == (int)LedgerActType.PaymentPartial || item.LedgerActivityTypeId == (int)LedgerActType.Refund)
                        LoggedDataHelper.Log(LogAction.Delete, (item.LedgerActivityTypeId != null ? ((LedgerActType)item.LedgerActivityTypeId).ToString() : "") + ", value: " + item.Credit.ToString() + ", Payment ID: " + item.PaymentId.ToString(), item.AccountId, null, item.Id.ToString(), LogType.Accounts, dc, true);
                    else
                        LoggedDataHelper.Log(LogAction.Delete, (item.LedgerActivityTypeId != null ? ((LedgerActType)item.LedgerActivityTypeId).ToString() : "") + ", value: " + item.Credit.ToString(), item.AccountId, null, item.Id.ToString(), LogType.Accounts, dc, true);

                }
            }
            else
            {
                // Matches the Payment row itself and all of its partial allocations, since they
                // share the PaymentId.
                var items = dc.LedgerActivities.Where(l => l.Deleted == false && l.PaymentId == paymentId);
                foreach (LedgerActivity litem in items)
                {                     
                    if (litem.LedgerActivityTypeId == (int)LedgerActType.PaymentPartial)
                    {
                        // The partial's InvoiceId is the invoice it paid, so this finds that
                        // invoice's debit row to give the money back to.
                        var associatedInvoiceLedger = dc.LedgerActivities.Where(i => i.Deleted == false && i.InvoiceId == litem.InvoiceId && i.LedgerActivityTypeId == (int)LedgerActType.Debit).FirstOrDefault();
                        if (associatedInvoiceLedger != null)
                        {
                            associatedInvoiceLedger.Oustanding = associatedInvoiceLedger.Oustanding + litem.Credit;
                            litem.Oustanding = litem.Credit;
                            // A partial row is marked deleted only when its invoice's debit row is
                            // found.
                            litem.Deleted = true;
                            dc.SubmitChanges();
                        }
                    }
                    else
                    {
                        // The Payment row and any other non-partial rows are deleted with their
                        // credit reset as outstanding.
                        litem.Deleted = true;
                        litem.Oustanding = litem.Credit;
                    }
                   
                    dc.SubmitChanges();

                    if (litem.LedgerActivityTypeId == (int)LedgerActType.Payment || litem.LedgerActivityTypeId == (int)LedgerActType.PaymentPartial || litem.LedgerActivityTypeId == (int)LedgerActType.Refund)
                        LoggedDataHelper.Log(LogAction.Delete, (litem.LedgerActivityTypeId != null ? ((LedgerActType)litem.LedgerActivityTypeId).ToString() : "") + ", value: " + litem.Credit.ToString() + ", Payment ID: " + litem.PaymentId.ToString(), litem.AccountId, null, litem.Id.ToString(), LogType.Accounts, dc, true);
                    else
                        LoggedDataHelper.Log(LogAction.Delete, (litem.LedgerActivityTypeId != null ? ((LedgerActType)litem.LedgerActivityTypeId).ToString() : "") + ", value: " + litem.Credit.ToString(), litem.AccountId, null, litem.Id.ToString(), LogType.Accounts, dc, true);

                }
            }
        }

        /// <summary>
        /// Returns currency text for the account's net outstanding balance. Zero gets no wrapper, a
        /// negative value (credits exceed debits) is wrapped in ledgerPositive, and a positive
        /// value in ledgerNegative. Example: 200 debit and 50 credit outstanding give 150, shown
        /// inside ledgerNegative.
        /// </summary>
        public static string GetOustandingBalance(int accountId, ZalroniaDataContext dc)
        {
            var val = GetOustandingBalanceValue(accountId, dc);
            if (val == decimal.Zero)
            {
                return string.Format("{0:C}", 0);
            }
            else if(val <= decimal.Zero)
            {
                return "<span class=\"ledgerPositive\">" + string.Format("{0:C}", val) + "</span>";
            }
            else
            {
                return "<span class=\"ledgerNegative\">" + string.Format("{0:C}", val) + "</span>";
            }
        }

        /// <summary>
        /// Outstanding debit, including the not-invoiced amount, minus outstanding credit, with
        /// each missing total read as 0; positive means the account owes.
        /// </summary>
        public static decimal GetOustandingBalanceValue(int accountId, ZalroniaDataContext dc)
        {
            var totalDebit = GetOustandingDebit(accountId, null, null, dc);
            var totalCredit = GetOustandingCredit(accountId, null, null, dc);

            return (totalDebit ?? 0) - (totalCredit ?? 0);
        }

        /// <summary>
        /// Sums the remaining Oustanding of rows with a positive Debit, within inclusive date
        /// bounds. A SQL SUM over no rows gives null, so the account branch treats that as 0 before
        /// adding the amount from CreditControlHelper.GetNotInvoiced.
        /// </summary>
        public static decimal? GetOustandingDebit(int? accountId, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            var totalDebit = dc.LedgerActivities.Where(a => a.Deleted == false && a.Oustanding > 0 && a.Debit > 0 &&
                (fromDate != null ? a.Date >= fromDate : true) && (toDate != null? a.Date <= toDate : true) && a.AccountId == accountId).Select(a => a.Oustanding).Sum();

            if (accountId != null)
            {
                var val = CreditControlHelper.GetNotInvoiced(accountId.Value, dc);
                return (totalDebit ?? 0) + val;
            }
            else
            {
                return totalDebit;
            }
        }

        /// <summary>
        /// Returns the earliest-dated debit row that still has money outstanding, or null when
        /// there is none.
        /// </summary>
        public static LedgerActivity GetFirstOustandingDebitItem(int? accountId, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            return dc.LedgerActivities.Where(a => a.Deleted == false && a.Oustanding > 0 && a.Debit > 0 &&
                (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date <= toDate : true) && a.AccountId == accountId).OrderBy(a => a.Date).FirstOrDefault();
        }
        /// <summary>
        /// Same filter as GetOustandingDebit but on Credit rows, with nothing added; partial rows
        /// drop out because their Oustanding is 0.
        /// </summary>
        public static decimal? GetOustandingCredit(int? accountId, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            return dc.LedgerActivities.Where(a => a.Deleted == false && a.Oustanding > 0 && a.Credit > 0 &&
                (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date <= toDate : true) && a.AccountId == accountId).Select(a => a.Oustanding).Sum();
        }

        /// <summary>
        /// Returns the rows behind GetOustandingCredit's sum rather than the total.
        /// </summary>
        public static List<LedgerActivity> GetOustandingCreditItems(int? accountId, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            return dc.LedgerActivities.Where(a => a.Deleted == false && a.Oustanding > 0 && a.Credit > 0 &&
                (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date <= toDate : true) && a.AccountId == accountId).ToList();
        }

        /// <summary>
        /// Sums the original amount, not what remains, of rows of this type that still have
        /// something outstanding. Debit reads the Debit column, and every other type
        /// reads Credit.
        /// </summary>
        public static decimal? GetActivityTypeBalance(LedgerActType type, int? accountId, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            if (type == LedgerActType.Debit)
            {
                return dc.LedgerActivities.Where(a => a.Deleted == false && a.LedgerActivityTypeId == (int)type && a.Oustanding > 0 && (a.Credit > 0 || a.Debit > 0)  &&
                     (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date <= toDate : true) && a.AccountId == accountId).Select(a => a.Debit).Sum();
            }
            else
            {
                return dc.LedgerActivities.Where(a => a.Deleted == false && a.LedgerActivityTypeId == (int)type && a.Oustanding > 0 && (a.Credit > 0 || a.Debit > 0) &&
                    (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date <= toDate : true) && a.AccountId == accountId).Select(a => a.Credit).Sum();
            }
        }

        /// <summary>
        /// Same filter as GetActivityTypeBalance, but sums what remains outstanding rather than the
        /// original amount.
        /// </summary>
        public static decimal? GetActivityTypeOustanding(LedgerActType type, int? accountId, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            return dc.LedgerActivities.Where(a => a.Deleted == false && a.LedgerActivityTypeId == (int)type && a.Oustanding > 0 && (a.Credit > 0 || a.Debit > 0) &&
                    (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date <= toDate : true) && a.AccountId == accountId).Select(a => a.Oustanding).Sum();
        }

        /// <summary>
        /// Date-bounded balance with the opposite sign to GetOustandingBalanceValue: credit minus
        /// debit. When one total is null the other is used alone, so debit 120 with no credit gives
        /// -120, and both null format a null value.
        /// </summary>
        public static string GetOustandingBalance(int accountId, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            var totalDebit = GetOustandingDebit(accountId, fromDate, toDate, dc);
            var totalCredit = GetOustandingCredit(accountId, fromDate, toDate, dc);
            decimal? val = null;
            if (totalDebit != null && totalCredit != null)
            {
                val = totalCredit - totalDebit;
            }
            else
            {
                if (totalDebit != null)
                {
                    val = -totalDebit;
                }
                else
                {
                    val = totalCredit;
                }
            }
            return string.Format("{0:C}", val);
        }

        /// <summary>
        /// ledgerRangeType 1 to 4 replaces fromDate with a computed start and puts an
        /// opening-balance row first; 0, negative or null passes the given dates straight through.
        /// </summary>
        public static List<LedgerActivityOut> GetLedgerActivities(int? accountId, bool? onlyOustanding, LedgerActType? type, DateTime? fromDate, DateTime? toDate, int? ledgerRangeType, string financialYearStart, ZalroniaDataContext dc)
        {
            if (ledgerRangeType != null)
            {
                if (ledgerRangeType > 0)
                {
                    switch (ledgerRangeType)
                    {
                        case 1: //financial year
                            // financialYearStart is joined with the current year and parsed with
                            // the current culture. If that date is still ahead, the previous year
                            // is used. For example, in a day/month culture, "01/04" read in March
                            // resolves to 1 April of the year before.
                            fromDate = Convert.ToDateTime(financialYearStart + "/" + DateTime.Now.Year.ToString() + " 00:00:00"); ;
                            if(fromDate > DateTime.Now)
                                fromDate = fromDate.Value.AddYears(-1);
                            break;
                        case 2: //3 months
                            // Cases 2 to 4 count back from the current time, so fromDate keeps
                            // today's time of day.
                            fromDate = DateTime.Now.AddMonths(-3);
                            break;
                        case 3: //6 months
                            fromDate = DateTime.Now.AddMonths(-6);
                            break;
                        case 4: //9 months
                            fromDate = DateTime.Now.AddMonths(-9);
                            break;
                    }
                    var activityList = GetLedgerActivities(accountId, onlyOustanding, type, fromDate, toDate, dc);

                    // Totals everything before the range: the upper bound is one day before
                    // fromDate, inclusive.
                    var totalDebit = GetOustandingDebit(accountId, null,fromDate.Value.AddDays(-1), dc);
                    var totalCredit = GetOustandingCredit(accountId, null, fromDate.Value.AddDays(-1), dc);
                    if (totalDebit != null || totalCredit != null)
                    {
                        // The opening row has Id 0 and IconType "LedgerSumValue". Outstanding is
                        // null if either total is null, while OustandingUrl treats nulls as 0; for
                        // example, debit 300 and credit 100 give -200 formatted as currency.
                        activityList.Insert(0, new LedgerActivityOut
                        {
                            Id = 0,
                            Debit = totalDebit, DebitString = string.Format("{0:C}", totalDebit), 
                            Credit = totalCredit, CreditString = string.Format("{0:C}", totalCredit), 
                            ActivityDate = "< " + fromDate.Value.ToShortDateString(),
                            Outstanding = totalCredit - totalDebit, OustandingUrl = string.Format("{0:C}", (totalCredit ?? 0) - (totalDebit ?? 0)), IconType = "LedgerSumValue"
                        });
                    }
                    return activityList;
                }
                else
                {
                    return GetLedgerActivities(accountId, onlyOustanding, type, fromDate, toDate, dc);
                }
            }
            else
            {
                return GetLedgerActivities(accountId, onlyOustanding, type, fromDate, toDate, dc);
            }
        }

        /// <summary>
        /// Partial rows are always left out, so each allocation appears only through its parent.
        /// Any non-null onlyOustanding, even false, limits rows to those with money outstanding.
        /// Rows come newest date first.
        /// </summary>
        public static List<LedgerActivityOut> GetLedgerActivities(int? accountId, bool? onlyOustanding, LedgerActType? type, DateTime? fromDate, DateTime? toDate, ZalroniaDataContext dc)
        {
            int? ledgerType = null;
            if (type != null)
                ledgerType = (int)type;

            // The projection calls BuildUrl and string formatting, which LINQ to SQL runs on the
            // client after fetching the rows.
            return dc.LedgerActivities.Where(l => l.Deleted == false && (onlyOustanding != null ? l.Oustanding > 0 : true) && (accountId != null ? l.AccountId == accountId : true) &&
                l.LedgerActivityTypeId != (int)LedgerActType.PaymentPartial && l.LedgerActivityTypeId != (int)LedgerActType.CreditNotePartial &&
                (ledgerType != null ? l.LedgerActivityTypeId == ledgerType : true) &&
                (fromDate != null ? l.Date >= fromDate : true) && (toDate != null ? l.Date <= toDate : true)).OrderByDescending(l => l.Date).Select(l => new LedgerActivityOut
                {
                    Id = l.Id,
                    CreatedDate = l.LastModified.ToShortDateString(),
                    LedgerTypeId = l.LedgerActivityTypeId,
                    ActivityDate = l.Date.Value.ToShortDateString(),
                    ActivityDateRaw = l.Date,
                    InvoiceId = l.InvoiceId,
                    InvoiceDocumentNo = l.InvoiceId != null ? l.Invoice.DocumentId.ToString() : "",
                    Payment = l.PaymentId.ToString(),
                    PaymentId = l.PaymentId,
                    Debit = l.Debit, DebitString = string.Format("{0:C}", l.Debit),
                    Credit = l.Credit, CreditString = string.Format("{0:C}", l.Credit),
                    Value = l.Value, ValueString = string.Format("{0:C}", l.Value),
                    Outstanding = l.Oustanding, OutstandingString = string.Format("{0:C}", l.Oustanding),
                    Highlight = l.Highlight,
                    Reference = l.Reference,
                    AccountNo = l.AccountId != null ? l.Account.AccountNo : "", AccountName = l.AccountId != null ? l.Account.Name : "",
                    IconType = l.LedgerActivityTypeId.ToString(),
                    OustandingUrl = BuildUrl(l.LedgerActivityTypeId, l.Oustanding, l.InvoiceId, l.PaymentId)
                }).ToList();
        }

        /// <summary>
        /// Gives an outstanding amount as a clickable link that opens fund allocation, or as plain
        /// currency text. Any row with a payment id and money outstanding links by payment, for
        /// example AllocateFunds(42,null). A credit note without one links by its invoice id, and
        /// everything else, including zero or null amounts, is plain text.
        /// </summary>
        private static string BuildUrl(int? type, decimal? outstanding, long? invoiceId, long? paymentId)
        {
            if (outstanding != null && type != null )
            {
                if (paymentId != null && outstanding > 0)
                {
                    return "<a href=\"#\" onclick=\"javascript:Payment.AllocateFunds(" + paymentId + ",null);return false;\">" + string.Format("{0:C}", outstanding) + "</a>";
                }
                else if (type == (int)LedgerActType.CreditNote && outstanding > 0)
                {
                    return "<a href=\"#\" onclick=\"javascript:Payment.AllocateFunds(null," + invoiceId + ");return false;\">" + string.Format("{0:C}", outstanding) + "</a>";
                }
            }

            return string.Format("{0:C}", outstanding);
        }

        /// <summary>
        /// Lists invoice debit rows that still have money owing, newest first, with Id breaking
        /// date ties; amounts and dates come back as formatted strings.
        /// </summary>
        public static List<InvoiceOustandingOut> GetInvoicesWithOustandingBalances(int accountId, ZalroniaDataContext dc)
        {
            return dc.LedgerActivities.Where(l => l.Deleted == false && l.Oustanding > 0 && l.AccountId == accountId && l.InvoiceId.HasValue && l.LedgerActivityTypeId == (int)LedgerActType.Debit).OrderByDescending(l => l.Date).ThenByDescending(l => l.Id).Select(l => new InvoiceOustandingOut
                {
                    InvoiceId = l.InvoiceId.Value,
                    Account = l.AccountId != null ? l.Account.AccountNo + " " + l.Account.Name : "",
                    InvoiceDate = l.Invoice.InvoiceDate.Value.ToShortDateString(),
                    Gross = string.Format("{0:C}", l.Invoice.TotalGross),
                    Outstanding = string.Format("{0:C}", l.Oustanding),
                    InvoiceItems = l.Invoice.InvoiceItems.Count()
                }).ToList();
        }

        /// <summary>
        /// One display row of the ledger; LedgerType is computed from LedgerTypeId through
        /// GetLedgerCode, so only the id needs to be set.
        /// </summary>
        public class LedgerActivityOut
        {
            public long Id { get; set; }
            public string CreatedDate { get; set; }
            public string LedgerType
            {
                get
                {
                    return LedgerTypeId != null ? GetLedgerCode((int)LedgerTypeId) : "";
                }
            }
            public int? LedgerTypeId { get; set; }
            public string ActivityDate { get; set; }
            public DateTime? ActivityDateRaw { get; set; }
            public long? InvoiceId { get; set; }
            public string InvoiceDocumentNo { get; set; }
            /// <summary>
            /// Holds the payment id as text in GetLedgerActivities, but "view" or empty in
            /// GetAssociatedLedgerItems.
            /// </summary>
            public string Payment { get; set; }
            public long? PaymentId { get; set; }
            public decimal? Debit { get; set; }
            public decimal? Credit { get; set; }
            public decimal? Value { get; set; }
            public decimal? Outstanding { get; set; }
            public string DebitString { get; set; }
            public string CreditString { get; set; }
            public string ValueString { get; set; }
            public string OutstandingString { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public bool Highlight { get; set; }
            public string Reference { get; set; }
            public string IconType { get; set; }
            /// <summary>
            /// Holds either an HTML link from BuildUrl or plain currency text, so it must be
            /// rendered as markup.
            /// </summary>
            public string OustandingUrl { get; set; }
            public bool Deleted { get; set; }
        }

        /// <summary>
        /// One display row per invoice with money outstanding; every value except the ids and item
        /// count is preformatted text.
        /// </summary>
        public class InvoiceOustandingOut
        {
            public long InvoiceId { get; set; }
            public string Account { get; set; }
            public string InvoiceDate { get; set; }
            public string Gross { get; set; }
            public string Outstanding { get; set; }
            public int InvoiceItems { get; set; }
        }

        /// <summary>
        /// For a Debit row, returns the rows allocated to it through AssociatedLedgerActivityId.
        /// For any other row, returns rows sharing its invoice or payment id, or the row it is
        /// associated with, leaving out CreditNote and Payment parents. IconType is the enum name
        /// with spaces removed.
        /// </summary>
        public static List<LedgerActivityOut> GetAssociatedLedgerItems(long ledgerId, ZalroniaDataContext dc)
        {
            var activity = dc.LedgerActivities.FirstOrDefault(a => a.Id == ledgerId);
            if (activity.LedgerActivityTypeId == (int)LedgerActType.Debit)
            {
                var paymentQuery = dc.LedgerActivities.Where(l => l.Deleted == false && l.AssociatedLedgerActivityId == ledgerId).OrderByDescending(l => l.Date).ThenByDescending(l => l.Id).Select(l => new LedgerActivityOut
                    {
                        Id = l.Id,
                        CreatedDate = l.LastModified.ToShortDateString(),
                        LedgerTypeId = l.LedgerActivityTypeId,
                        ActivityDate = l.Date.Value.ToShortDateString(),
                        InvoiceId = l.InvoiceId,
                        InvoiceDocumentNo = l.InvoiceId != null ? l.Invoice.DocumentId.ToString() : "",
                        Payment = l.PaymentId != null ? "view" : "",
                        PaymentId = l.PaymentId,
                        DebitString = string.Format("{0:C}", l.Debit),
                        CreditString = string.Format("{0:C}", l.Credit),
                        ValueString = string.Format("{0:C}", l.Value),
                        Highlight = l.Highlight,
                        OutstandingString = string.Format("{0:C}", l.Oustanding),
                        Reference = l.Reference,
                        IconType = ((LedgerActType)l.LedgerActivityTypeId).ToString().Replace(" ", "")

                    }).ToList();
                return paymentQuery;
            }
            else
            {
                var paymentQuery = dc.LedgerActivities.Where(l => l.Deleted == false && (l.InvoiceId == activity.InvoiceId || l.PaymentId == activity.PaymentId || l.Id == activity.AssociatedLedgerActivityId) && l.LedgerActivityTypeId != (int)LedgerActType.CreditNote && l.LedgerActivityTypeId != (int)LedgerActType.Payment).OrderByDescending(l => l.Date).ThenByDescending(l => l.Id).Select(l => new LedgerActivityOut
                {
                    Id = l.Id,
                    CreatedDate = l.LastModified.ToShortDateString(),
                    LedgerTypeId = l.LedgerActivityTypeId,
                    ActivityDate = l.Date.Value.ToShortDateString(),
                    InvoiceId = l.InvoiceId,
                    InvoiceDocumentNo = l.InvoiceId != null ? l.Invoice.DocumentId.ToString() : "",
                    Payment = l.PaymentId != null ? "view" : "",
                    PaymentId = l.PaymentId,
                    DebitString = string.Format("{0:C}", l.Debit),
                    CreditString = string.Format("{0:C}", l.Credit),
                    ValueString = string.Format("{0:C}", l.Value),
                    Highlight = l.Highlight,
                    OutstandingString = string.Format("{0:C}", l.Oustanding),
                    Reference = l.Reference,
                    IconType = ((LedgerActType)l.LedgerActivityTypeId).ToString().Replace(" ","")
                }).ToList();
                return paymentQuery;
            }
        }

        /// <summary>
        /// Marks every ledger row dated in the range deleted, then every payment created in the
        /// range; both bounds are inclusive, and both null covers all rows. Unlike DeleteActivity,
        /// no Oustanding value is restored and nothing is logged.
        /// </summary>
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc)
        {
            var items = dc.LedgerActivities.Where(a => a.Deleted == false && (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date <= toDate : true));
            foreach (var item in items)
            {
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
            }
            dc.SubmitChanges();

            var payments = dc.Payments.Where(a => a.Deleted == false && (fromDate != null ? a.Created >= fromDate : true) && (toDate != null ? a.Created <= toDate : true));
            foreach (var payment in payments)
            {
                payment.Deleted = true;
                payment.LastModified = DateTime.Now;
                payment.LastModifiedBy = user;
            }
            dc.SubmitChanges();
        }


        /// <summary>
        /// Maps a ledger type id to its display label; a Debit shows as "Invoice" and an unknown id
        /// gives an empty string.
        /// </summary>
        public static string GetLedgerCode(int id)
        {
            switch ((LedgerActType)id)
            {
                case LedgerActType.Debit:
                    return "Invoice";
                case LedgerActType.Payment:
                    return "Payment";
                case LedgerActType.PaymentPartial:
                    return "Payment Partial";
                case LedgerActType.CreditNote:
                    return "Credit Note";
                case LedgerActType.CreditNotePartial:
                    return "Credit Note Partial";
                case LedgerActType.Refund:
                    return "Refund";
                case LedgerActType.BadDebts:
                    return "Bad Debt";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Nullable and string criteria let a caller leave any filter except RunType unset.
        /// </summary>
        public class LedgerFilters
        {
            public Zalronia.Core.Invoice.RunType RunType { get; set; }
            public long? TrackerId { get; set; }
            public DateTime? FromDate { get; set; }
            public DateTime? ToDate { get; set; }
            public int? AccountId { get; set; }
            public long? FromDocumentId { get; set; }
            public long? ToDocumentId { get; set; }
            public long? DocumentId { get; set; }
            public string TicketNo { get; set; }
            public string AddressName { get; set; }
            public string SupplierCode { get; set; }
            public string SupplierRef { get; set; }
        }
    }
}
