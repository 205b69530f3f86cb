/*
 * Reassigns invoice items, prices, weighbridge templates and jobs, contacts and batches to a
 * target address, a target account, or both. Each method loads each requested id from the data
 * context and skips ids that are not found, applies a side only when its target is non-null and
 * differs from the current one, logs and edit-stamps every change, and calls SubmitChanges once
 * per record. Records whose old or new account is web enabled are pushed to the web portal when
 * the portal flag is set. MoveInvoices gathers related transaction and trade contract ids and
 * passes them on once its loop ends, and MoveBatches calls MoveTransactions for each batch ticket
 * that is moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.External.WebPortal;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class MoveRecordsHelper
    {
        /// <summary>
        /// The list holds invoice item ids, not invoice ids, so several items can belong to one
        /// invoice. A null toAddress or toAccount leaves that side unchanged. fromDate is used only
        /// when the collected trade contracts are passed to MoveTradeContracts.
        /// </summary>
        public static void MoveInvoices(Address toAddress, Account toAccount, List<long> invoiceItems, DateTime? fromDate, bool webPortalEnabled, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // These three lists are filled across the whole loop and checked with Contains before
            // each add. Each transaction, trade contract and invoice is therefore handled once,
            // even when several selected items point to it.
            List<long> transactionIds = new List<long>();
            List<long> tradeContractIds = new List<long>();
            List<long> webInvoiceIds = new List<long>();

            foreach (var id in invoiceItems)
            {
                // An id with no matching item, or an item with no invoice, is skipped without any
                // log entry.
                var invoiceItem = (from t in dc.InvoiceItems
                                   where t.Id == id
                                   select t).FirstOrDefault();

                if (invoiceItem != null && invoiceItem.Invoice != null)
                {
                    var invoice = invoiceItem.Invoice;
                    // This is read before any account change, so it reflects the old account.
                    // Combined with the later check on toAccount, the invoice is sent if either
                    // account is web enabled. For example, with the old account enabled and the
                    // new one not, the flag stays true and the portal still receives the change.
                    var sendToWeb = invoice.Account != null && invoice.Account.WebEnabled;

                    if (toAddress != null && invoiceItem.AddressId != toAddress.Id)
                    {
                        // The document reference falls back from DocumentId to SelfBillDocId to
                        // PurchaseDocId. The target address id goes in the address slot and the
                        // account slot is null; the account log below uses the reverse.
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Invoice {0} item moved from address {1} to {2}", invoice.DocumentId ?? invoice.SelfBillDocId ?? invoice.PurchaseDocId, invoiceItem.Address != null ? invoiceItem.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, invoice.Id.ToString(), LogType.Invoice, dc);

                        // The item keeps its own text copy of the collection address, so every
                        // field is refreshed from toAddress along with the link. Both
                        // CollectionAddress4 and CollectionTown receive the town.
                        invoiceItem.Address = toAddress;
                        invoiceItem.CollectionAddressName = toAddress.Name;
                        invoiceItem.CollectionAddress1 = toAddress.Line1;
                        invoiceItem.CollectionAddress2 = toAddress.Line2;
                        invoiceItem.CollectionAddress3 = toAddress.Line3;
                        invoiceItem.CollectionAddress4 = toAddress.Town;
                        invoiceItem.CollectionTown = toAddress.Town;
                        invoiceItem.CollectionCounty = toAddress.County;
                        invoiceItem.CollectionPostcode = toAddress.Postcode;

                        EditStamp(invoice, user);
                    }

                    // The account is set on the whole invoice, but the account name and address
                    // text are stored on this item.
                    if (toAccount != null && invoice.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Invoice {0} moved from account {1} to {2}", invoice.DocumentId ?? invoice.SelfBillDocId ?? invoice.PurchaseDocId, invoice.Account != null ? invoice.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, invoice.Id.ToString(), LogType.Invoice, dc);

                        invoice.Account = toAccount;
                        invoiceItem.AccountName = toAccount.Name;
                        // If the target account has no address, each account address field is set
                        // to an empty string instead of null.
                        invoiceItem.AccountAddress1 = toAccount.Address != null ? toAccount.Address.Line1 : "";
                        invoiceItem.AccountAddress2 = toAccount.Address != null ? toAccount.Address.Line2 : "";
                        invoiceItem.AccountAddress3 = toAccount.Address != null ? toAccount.Address.Line3 : "";
                        invoiceItem.AccountAddress4 = toAccount.Address != null ? toAccount.Address.Town : "";
                        invoiceItem.AccountTown = toAccount.Address != null ? toAccount.Address.Town : "";
                        invoiceItem.AccountCounty = toAccount.Address != null ? toAccount.Address.County : "";
                        invoiceItem.AccountPostcode = toAccount.Address != null ? toAccount.Address.Postcode : "";

                        EditStamp(invoice, user);

                        //Need to send the web portal
                        if (toAccount.WebEnabled)
                        {
                            // A web-enabled target account forces a send even when the old account
                            // was not enabled.
                            sendToWeb = true;
                        }
                    }

                    // The invoice changes are saved here. Payment and card edits made below stay
                    // pending on dc until the next SubmitChanges on that context.
                    dc.SubmitChanges();

                    // This runs whenever a target account is given, even if the invoice was
                    // already on it. Payments still on another account are then brought across as
                    // well.
                    if (toAccount != null)
                    {
                        // Payments are reached through the invoice's ledger activities, and only
                        // activities with a payment on a different account are taken. The ledger
                        // activities themselves keep their account here.
                        foreach (LedgerActivity la in invoice.LedgerActivities.Where(a => a.Payment != null && a.Payment.AccountId != toAccount.Id))
                        {
                            LogHelper.Log(LogAction.Update, string.Format("Move Records: Invoice {0} payment id {1} moved from account {2} to {3}", invoice.DocumentId ?? invoice.SelfBillDocId ?? invoice.PurchaseDocId, la.PaymentId.ToString(), la.Payment.Account != null ? la.Payment.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, la.PaymentId.ToString(), LogType.Payment, dc);

                            la.Payment.Account = toAccount;
                            EditStamp(la.Payment, user);

                            // The payment's credit card transactions follow it to the new account,
                            // unless they already belong to it.
                            foreach (CreditCardTransaction cct in la.Payment.CreditCardTransactions.Where(a => a.AccountId != toAccount.Id))
                            {
                                LogHelper.Log(LogAction.Update, string.Format("Move Records: Invoice {0} payment id {1} credit card transaction moved from account {2} to {3}", invoice.DocumentId ?? invoice.SelfBillDocId ?? invoice.PurchaseDocId, la.PaymentId.ToString(), cct.Account != null ? cct.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, la.PaymentId.ToString(), LogType.Payment, dc);

                                cct.Account = toAccount;
                                EditStamp(cct, user);
                            }
                        }
                    }

                    // The transaction is collected whether or not anything on this item changed,
                    // so MoveTransactions applies the same targets to it.
                    if (invoiceItem.TransactionItem != null && !transactionIds.Contains(invoiceItem.TransactionItem.TransactionId))
                    {
                        transactionIds.Add(invoiceItem.TransactionItem.TransactionId);
                    }

                    // The cast to long is made only after the null check above, so it cannot fail
                    // on a missing contract id.
                    if (invoiceItem.TradeContractId != null && !tradeContractIds.Contains((long)invoiceItem.TradeContractId))
                    {
                        tradeContractIds.Add((long)invoiceItem.TradeContractId);
                    }

                    // Both the system-wide portal flag and the per-invoice flag must be true. The
                    // invoice id is queued rather than sent at once, so an invoice is sent only
                    // once.
                    if (webPortalEnabled && sendToWeb && !webInvoiceIds.Contains(invoiceItem.Invoice.Id))
                    {
                        webInvoiceIds.Add(invoiceItem.Invoice.Id);
                    }
                }
            }

            // Sending waits until every item has been processed and submitted, so each invoice
            // goes out with all of its moved items.
            foreach (var invoiceId in webInvoiceIds)
            {
                WebPortalHelper.SendInvoice(invoiceId, user, dc, dcImage, null, false);
            }

            // Related transactions are moved after the invoices and use the same targets and
            // contexts. Trade contracts follow, filtered by fromDate and without the image
            // context.
            MoveTransactions(toAddress, toAccount, transactionIds, webPortalEnabled, user, dc, dcImage);

            MoveTradeContracts(toAddress, toAccount, tradeContractIds, fromDate, webPortalEnabled, user, dc);
        }

        /// <summary>
        /// Follows the same lookup, compare, log, stamp and submit pattern as MoveInvoices, but
        /// each price is sent to the portal right after it is saved, not batched.
        /// </summary>
        public static void MovePrices(Address toAddress, Account toAccount, List<long> prices, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (var id in prices)
            {
                var price = (from p in dc.Prices
                             where p.Id == id
                             select p).FirstOrDefault();

                if (price != null)
                {
                    // Starts from the current account's web flag, so a price leaving a web-enabled
                    // account is still sent.
                    bool sendToWeb = price.Account != null && price.Account.WebEnabled;

                    if (toAddress != null && price.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Price {0} moved from address {1} to {2}", price.Id, price.Address != null ? price.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, price.Id.ToString(), LogType.Price, dc);

                        price.Address = toAddress;
                        EditStamp(price, user);
                    }

                    if (toAccount != null && price.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Price {0} moved from account {1} to {2}", price.Id, price.Account != null ? price.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, price.Id.ToString(), LogType.Price, dc);

                        price.Account = toAccount;
                        EditStamp(price, user);

                        // Being moved onto a web-enabled account also causes the price to be sent.
                        if (toAccount.WebEnabled)
                        {
                            sendToWeb = true;
                        }
                    }

                    // Submitted before sending, so the portal call works from the saved price.
                    dc.SubmitChanges();

                    if (webPortalEnabled && sendToWeb)
                    {
                        WebPortalHelper.SendPrice(price, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Has no web portal step. A template stores a text copy of its address, which is refreshed
        /// along with the link.
        /// </summary>
        public static void MoveWeighbridgeTemplates(Address toAddress, Account toAccount, List<long> wbTemplates, string user, ZalroniaDataContext dc)
        {
            foreach (var id in wbTemplates)
            {
                var wbTemplate = (from wt in dc.WeighbridgeTemplates
                                  where wt.Id == id
                                  select wt).FirstOrDefault();

                if (wbTemplate != null)
                {
                    if (toAddress != null && wbTemplate.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Weighbridge Template moved from address {0} to {1}", wbTemplate.Address != null ? wbTemplate.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, wbTemplate.Id.ToString(), LogType.WeighbridgeTemplate, dc);

                        wbTemplate.Address = toAddress;
                        wbTemplate.AddressNo = toAddress.AddressNo;
                        wbTemplate.AddressName = toAddress.Name;
                        wbTemplate.Address1 = toAddress.Line1;
                        wbTemplate.Address2 = toAddress.Line2;
                        wbTemplate.Address3 = toAddress.Line3;
                        wbTemplate.Address4 = toAddress.Town;
                        // Address4 receives the town, and the template has no county field to
                        // fill.
                        wbTemplate.Postcode = toAddress.Postcode;
                        EditStamp(wbTemplate, user);
                    }

                    // Only the account link changes. No account text is copied onto the template.
                    if (toAccount != null && wbTemplate.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Weighbridge Template moved from account {0} to {1}", wbTemplate.Account != null ? wbTemplate.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, wbTemplate.Id.ToString(), LogType.WeighbridgeTemplate, dc);

                        wbTemplate.Account = toAccount;
                        EditStamp(wbTemplate, user);
                    }

                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Payments are moved only when the job's own account actually changes, not whenever a
        /// target account is given as in MoveInvoices.
        /// </summary>
        public static void MoveWeighbridgeJobs(Address toAddress, Account toAccount, List<long> wbJobs, string user, ZalroniaDataContext dc)
        {
            foreach (var id in wbJobs)
            {
                var wbJob = (from wt in dc.WeighbridgeJobs
                             where wt.Id == id
                             select wt).FirstOrDefault();

                if (wbJob != null)
                {
                    // Stays false unless the account branch runs. This lets the payment loop below
                    // assume toAccount is non-null.
                    bool movePayments = false;

                    if (toAddress != null && wbJob.AddressId != toAddress.Id)
                    {
                        // The job is identified in the log by its ticket number, while its
                        // database id is passed as the record key.
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Weighbridge job {0} moved from address {1} to {2}", wbJob.TicketNo, wbJob.Address != null ? wbJob.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, wbJob.Id.ToString(), LogType.WeighbridgeJob, dc);

                        wbJob.Address = toAddress;
                        wbJob.AddressNo = toAddress.AddressNo;
                        wbJob.AddressName = toAddress.Name;
                        wbJob.Address1 = toAddress.Line1;
                        wbJob.Address2 = toAddress.Line2;
                        wbJob.Address3 = toAddress.Line3;
                        wbJob.Address4 = toAddress.Town;
                        wbJob.Postcode = toAddress.Postcode;
                        EditStamp(wbJob, user);
                    }

                    if (toAccount != null && wbJob.AccountId != toAccount.Id)
                    {
                        movePayments = true;

                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Weighbridge job {0} moved from account {1} to {2}", wbJob.TicketNo, wbJob.Account != null ? wbJob.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, wbJob.Id.ToString(), LogType.WeighbridgeJob, dc);

                        wbJob.Account = toAccount;
                        EditStamp(wbJob, user);
                    }

                    // The job is saved first. Payment, card and ledger edits go out in the second
                    // SubmitChanges inside the movePayments block.
                    dc.SubmitChanges();

                    if (movePayments)
                    {
                        // Payments already on the target account are skipped. Each moved payment
                        // carries its card transactions and ledger activities with it.
                        foreach (Payment p in wbJob.Payments.Where(a => a.AccountId != toAccount.Id))
                        {
                            LogHelper.Log(LogAction.Update, string.Format("Move Records: Weighbridge job {0} payment moved from account {1} to {2}", wbJob.TicketNo, p.Account != null ? p.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, p.Id.ToString(), LogType.Payment, dc);

                            p.Account = toAccount;
                            EditStamp(p, user);

                            foreach (CreditCardTransaction cct in p.CreditCardTransactions.Where(a => a.AccountId != toAccount.Id))
                            {
                                LogHelper.Log(LogAction.Update, string.Format("Move Records: Weighbridge job {0} payment id {1} credit card transaction moved from account {2} to {3}", wbJob.TicketNo, p.Id.ToString(), cct.Account != null ? cct.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, p.Id.ToString(), LogType.Payment, dc);

                                cct.Account = toAccount;
                                EditStamp(cct, user);
                            }

                            // Unlike in MoveInvoices, the ledger activities under each payment are
                            // moved as well and logged under their own ids with the LedgerActivity
                            // type.
                            foreach (LedgerActivity la in p.LedgerActivities.Where(a => a.AccountId != toAccount.Id))
                            {
                                LogHelper.Log(LogAction.Update, string.Format("Move Records: Weighbridge job {0} payment id {1} ledger activity moved from account {2} to {3}", wbJob.TicketNo, p.Id.ToString(), la.Account != null ? la.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, la.Id.ToString(), LogType.LedgerActivity, dc);

                                la.Account = toAccount;
                                EditStamp(la, user);
                            }
                        }

                        dc.SubmitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as MovePrices. The contact is named in the log by first name
        /// only and is sent to the portal by id after it is saved.
        /// </summary>
        public static void MoveContacts(Address toAddress, Account toAccount, List<long> contacts, bool webPortalEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (var id in contacts)
            {
                var contact = (from c in dc.Contacts
                               where c.Id == id
                               select c).FirstOrDefault();

                if (contact != null)
                {
                    // Uses the old account's web flag, which the target account's flag can later
                    // only set to true.
                    bool sendToWeb = contact.Account != null && contact.Account.WebEnabled;

                    if (toAddress != null && contact.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Contact {0} moved from address {1} to {2}", contact.FirstName, contact.Address != null ? contact.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, contact.Id.ToString(), LogType.Contact, dc);

                        contact.Address = toAddress;
                        EditStamp(contact, user);
                    }

                    if (toAccount != null && contact.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.Update, string.Format("Move Records: Contact {0} moved from account {1} to {2}", contact.FirstName, contact.Account != null ? contact.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, contact.Id.ToString(), LogType.Contact, dc);

                        contact.Account = toAccount;
                        EditStamp(contact, user);

                        if (toAccount.WebEnabled)
                        {
                            sendToWeb = true;
                        }
                    }

                    // Saved before the portal call so that SendContact, which reloads by id
                    // through dc, sees the new links.
                    dc.SubmitChanges();

                    if (webPortalEnabled && sendToWeb)
                    {
                        WebPortalHelper.SendContact(contact.Id, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// The batch itself takes only the address, and the account is applied to its tickets. Each
        /// eligible ticket is moved and then its transactions are passed to MoveTransactions with
        /// dcStore.
        /// </summary>
        public static void MoveBatches(Address toAddress, Account toAccount, List<long> batches, bool webPortalEnabled, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            foreach (var id in batches)
            {
                var batch = (from c in dc.Batches
                             where c.Id == id
                             select c).FirstOrDefault();

                if (batch != null)
                {
                    if (toAddress != null && batch.AddressId != toAddress.Id)
                    {
                        batch.Address = toAddress;
                        EditStamp(batch, user);
                    }

                    // Submitted even when the batch address did not change, so the ticket loop
                    // starts from saved state.
                    dc.SubmitChanges();

                    foreach (var batchTicket in batch.BatchTickets)
                    {
                        //Do not move tickets that have been invoiced.
                        var tran = dc.Transactions.Where(t => t.BatchTicketId == batchTicket.Id);

                        // A ticket is moved only when none of its transactions has an item with an
                        // InvoiceId; a ticket with no transactions is moved. For example, a ticket
                        // with two transactions, one of them holding an invoiced item, is skipped
                        // entirely, transactions included.
                        if (tran == null || !tran.Any(t => t.TransactionItems.Any(ti => ti.InvoiceId.HasValue)))
                        {
                            if (toAddress != null && batchTicket.AddressId != toAddress.Id)
                            {
                                LogHelper.Log(LogAction.Update, string.Format("Move Records: Batch ticket {0} moved from address {1} to {2}", batchTicket.TicketNo, batchTicket.Address != null ? batchTicket.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, batchTicket.Id.ToString(), LogType.BatchTicket, dc);

                                // This sets the foreign key directly, unlike the other methods,
                                // which assign the navigation property. The ticket's address text,
                                // including town and postcode, is refreshed from toAddress.
                                batchTicket.AddressId = toAddress.Id;
                                batchTicket.AddressName = toAddress.Name;
                                batchTicket.Address1 = toAddress.Line1;
                                batchTicket.Address2 = toAddress.Line2;
                                batchTicket.Address3 = toAddress.Line3;
                                batchTicket.Town = toAddress.Town;
                                batchTicket.Postcode = toAddress.Postcode;
                                EditStamp(batchTicket, user);
                            }

                            if (toAccount != null && batchTicket.AccountId != toAccount.Id)
                            {
                                LogHelper.Log(LogAction.Update, string.Format("Move Records: Batch ticket {0} moved from account {1} to {2}", batchTicket.TicketNo, batchTicket.Account != null ? batchTicket.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, batchTicket.Id.ToString(), LogType.BatchTicket, dc);

                                batchTicket.Account = toAccount;
                                EditStamp(batchTicket, user);
                            }

                            // Saved per ticket so that MoveTransactions works on the updated
                            // ticket.
                            dc.SubmitChanges();

                            // The ticket's transaction ids are queried again here, and the same
                            // targets, portal flag and user are passed down along with dcStore.
                            MoveTransactions(toAddress, toAccount, dc.Transactions.Where(t => t.BatchTicketId == batchTicket.Id).Select(t => t.Id).ToList(), webPortalEnabled, user, dc, dcStore);
                        }
                    }
                }
            }
        }
    }
}
