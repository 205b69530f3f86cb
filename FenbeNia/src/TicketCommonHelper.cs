/*
 * Provides static ticket helpers that work through the caller's data context. One writes a
 * de-assign audit row and saves it at once. The other completes a skip ticket, in this order: it
 * raises a transaction, builds an invoice from that transaction's items, allocates any existing
 * payment to the new invoice, and then reports whether a contact email should be sent.
 */
using FenbeNia.Finance.Payment;
using FenbeNia.Invoice;
using FenbeNia.Transactions;
using Zalronia.Core;
using Zalronia.Core.Invoice;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using System;
using System.Linq;



namespace FenbeNia
{
    public class TicketCommonHelper
    {

        /// <summary>
        /// Saves immediately through SubmitChanges, so any other changes already pending on the
        /// same context are written out in the same call.
        /// </summary>
        public  static void LogDeAssign(long? skipJobId, long? materialJobId, long? rmcJobId, string deAssignReason, long vehicleScheduleId, string user, ZalroniaDataContext dc)
        {
            TicketDeAssignLog log = new TicketDeAssignLog()
            {
                Created = DateTime.Now,
                CreatedBy = user,
                SkipJobId = skipJobId,
                MaterialJobId = materialJobId,                
                Reason = deAssignReason,
                VehicleScheduleId = vehicleScheduleId      
            };

            dc.TicketDeAssignLogs.InsertOnSubmit(log);
            dc.SubmitChanges();
        }

        /// <summary>
        /// Result of completing a ticket. It defaults to not complete with no email, so a caller
        /// can tell from Complete whether a matching job was found.
        /// </summary>
        public class TicketJobComplete
        {
            public bool Complete { get; set; }
            public bool SendEmail { get; set; }
            public string EmailAddress { get; set; }
            public long? InvoiceId { get; set; }
        }

        public static TicketJobComplete CompleteTicketByTicketType(long? id, string user, EventType eventType, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage)
        {
            // Stays at these defaults when no undeleted skip job has the given id.
            TicketJobComplete jobComplete = new TicketJobComplete() {Complete=false,SendEmail=false };


            SkipJob skip = dc.SkipJobs.Where(a => a.Id == id && a.Deleted == false).FirstOrDefault();
            if (skip != null)
            {

                long? transId = TransactionHelper.CreateTransaction(skip.Id, eventType, SingleChargeType.Generic, new TransactionHelper.TransactionParamaters(), user, dc,dcImage);

                // A null id means no transaction was raised, so no invoice or email is produced.
                // The job is still marked complete below.
                if (transId != null)
                {
                    long[] transactionIds = dc.TransactionItems.Where(a => a.TransactionId == transId).Select(a => a.Id).ToArray();

                    // This is never changed in this method, so the invoice is always created with
                    // undefined level-1 grouping.
                    GroupingLevel1 invoiceGrouping = GroupingLevel1.Undefined;

                    AddressHelper.GroupingLevel1SubStrings sub = AddressHelper.Get_GroupingLevel1SubStrings(skip.SkipOrder.Address,null);

                    int? categoryId = skip.SkipOrder.Account?.InvoiceCategoryId;
                    // Where the order has no account, both grouping flags fall back to false and
                    // the output grouping is cast from 0.
                    bool level2 = skip.SkipOrder.Account != null ? skip.SkipOrder.Account.InvoiceGroupLevel2 : false;
                    bool level3 = skip.SkipOrder.Account != null ? skip.SkipOrder.Account.InvoiceGroupLevel3 : false;
                    OutputGrouping output = (OutputGrouping)(skip.SkipOrder.Account != null ? skip.SkipOrder.Account.InvoiceOutputGrouping : 0);

                    // Defaults to empty text. It is filled in only when the order has an outlet.
                    string companyCode = "";
                    string tpcNo = null;
                    if (skip.SkipOrder != null)
                    {
                        if (skip.SkipOrder.Outlet != null)
                        {
                            companyCode = CompanyHelper.GetCompnayCodeFromOutletId(skip.SkipOrder.OutletId, dc);
                        }

                        

                        tpcNo = skip.SkipOrder.ThirdPartyContractNo;
                    }

                    // The cutoff setting is read as a bool and falls back to false when missing or
                    // unparsable.
                    FenbeNia.Invoice.InvoiceHelper.InvoiceRunSettings invoiceRunSettings = FenbeNia.Invoice.InvoiceHelper.GetInvoiceRunSettings
                        (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("materialtransactioncutofftime", dc), false), dc);

                    // The single job date is passed for all three date arguments.
                    jobComplete.InvoiceId = FenbeNia.Invoice.InvoiceHelper.CreateInvoiceWithTracker(transactionIds, null, skip.SkipOrder.AccountId, skip.Date.Value, skip.Date.Value, skip.Date.Value, PaymentEventType.SKIP, categoryId, invoiceGrouping, sub, level2, level3, output, companyCode, tpcNo, user, invoiceRunSettings, dc, dc, dcImage);

                    // Only the first payment that succeeded, is positive and is not deleted is
                    // used. Other payments are left unallocated here.
                    Payment skipPayment = skip.Payments.FirstOrDefault(a => a.Success && a.Value > 0 && a.Deleted == false);
                    if (skipPayment != null)
                    {
                        // The allocation is a single "invoiceId|value" string. For example,
                        // invoice 42 with a payment of 15.50 gives "42|15.50".
                        PaymentHelper.AllocatePaymentFunds(skipPayment.Id, null, new string[] { jobComplete.InvoiceId + "|" + skipPayment.Value.ToString() }, user, dc);
                    }



                    jobComplete.EmailAddress = skip.SkipOrder.ContactEmail;
                    // Email is flagged only when the order has a non-empty contact address.
                    jobComplete.SendEmail = String.IsNullOrEmpty(skip.SkipOrder.ContactEmail) == false;

                }


                jobComplete.Complete = true;

                // Saves everything tracked on the context in one call, including any rows the
                // helper calls above left pending.
                dc.SubmitChanges();
            }

            return jobComplete;

        }
    }
}
