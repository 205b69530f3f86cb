/*
 * Records a payment reported by a mobile device against an account and links it to a job.
 * ProcessMobilePayment uses PaymentGuid as the key that prevents duplicates. An unparsable or
 * empty Guid is rejected with an error log, and a Guid already in Payments is only logged. Only a
 * new Guid leads to a payment being created. For a new one the code resolves the payment type,
 * creates the base payment, links it with AssociatedPaymentToJob, writes a ledger activity and
 * sends a receipt, in that order.
 */
using Welrobex.Messaging.Common;
using FenbeNia;
using FenbeNia.Messaging;
using System;
using System.Linq;
using Zalronia.DataBase;
using System.Data.Linq;
using FenbeNia.Messaging.Shared;
using log4net;
using Zalronia.Core;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    public class PaymentMessageProcessor
    {
        /// <summary>
        /// The outcomes this method checks are logged rather than thrown, so the caller cannot tell
        /// from the call whether a payment was created.
        /// </summary>
        public static void ProcessMobilePayment(long JobId, OperationJobType thisOperationJobType, int AccountId, FenbeNia.Messaging.Shared.PaymentData paymentData, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            bool multiCompanyEnabled;
            bool paymentReceiptAddressFromWeighbridgeJob;
            Guid paymentGuid = Guid.Empty;
            
            // Guid.TryParse leaves paymentGuid as Guid.Empty on failure, so an unparsable string
            // and an explicit Guid.Empty are both rejected in the final else branch.
            if (Guid.TryParse(paymentData.PaymentGuid, out paymentGuid) && (paymentGuid != Guid.Empty))
            {
                var payment = dc.Payments.FirstOrDefault(p => p.Guid == paymentGuid);

                if (payment == null)
                {
                    //create the payment on the selected account
                    PaymentMethodType parsedPaymentMethod;
                    string paymentType;

                   
                    // Enum.TryParse accepts an exact member name or a number. When it fails,
                    // parsedPaymentMethod holds the enum's default value, and only the text
                    // "card", in any letter case, is mapped to CardPayment. Any other text, or a
                    // null or empty method, is only warned about, and processing goes on with that
                    // default value.
                    if (!Enum.TryParse(paymentData.Method, out parsedPaymentMethod))
                    {
                        if (!string.IsNullOrEmpty(paymentData.Method))
                        {
                            switch (paymentData.Method.ToLower())
                            {
                                case "card":
                                    parsedPaymentMethod = PaymentMethodType.CardPayment;
                                    break;

                                default:
                                    WelteBexLogHelper.Log.WarnFormat("Unknown payment method '{0}'.", paymentData.Method);
                                    break;
                            }
                        }
                        else
                        {
                            WelteBexLogHelper.Log.WarnFormat("Unknown payment method '{0}'.", paymentData.Method);
                        }
                    }
                    
                    // The resolved (or default) method becomes a type name read from the database,
                    // and a blank name stops payment creation at this point.
                    paymentType = FenbeNia.Finance.Payment.PaymentHelper.GetPaymentTypeString((int)parsedPaymentMethod, dc);

                    if (!string.IsNullOrWhiteSpace(paymentType))
                    {
                        WelteBexLogHelper.Log.InfoFormat("Creating {0} payment on AccountId {1}. Amount: {2:N2} Timestamp: {3} User: {4}. (Calling PaymentHelper.CreateBasePayment)", paymentType, AccountId, paymentData.Amount, paymentData.Timestamp, user);
                        // Amount and Timestamp are passed as strings made by ToString() under the
                        // current culture, and the type name is lower-cased.
                        var basePayment = FenbeNia.Finance.Payment.PaymentHelper.CreateBasePayment(AccountId, paymentType.ToLower(), paymentData.Amount.ToString(), user, paymentData.Timestamp.ToString(), "", user, false, "", dc);


                        if (basePayment != null)//We create a payment, but lets check that it is not null before proceeding
                        {
                            // The device's Guid is stamped on the new payment so that a
                            // redelivered message is found by the Guid lookup above and is not
                            // created twice.
                            basePayment.Guid = paymentGuid;
                            WelteBexLogHelper.Log.InfoFormat("Associating Payment Id {0} with {2}  Job Id {1}. (Calling PaymentHelper.AssociatedPaymentToJob)", basePayment.Id, JobId, thisOperationJobType.ToString());
                            // Linking comes before the ledger entry and the receipt, so when the
                            // link succeeds the receipt is produced for a payment already tied to
                            // JobId.
                            AssociatedPaymentToJob(JobId, basePayment.Id, thisOperationJobType, dc);
                            
                            WelteBexLogHelper.Log.InfoFormat("Inserting payment activity into ledger. Date: {0} Payment Id: {1} Account Id: {2} Value: {3} Reference: {4} User: {5}", basePayment.Date, basePayment.Id, basePayment.AccountId, basePayment.Value, basePayment.Reference, user);
                            LedgerHelper.InsertActivity(
                                LedgerActType.Payment,
                                basePayment.Date,
                                null,
                                basePayment.Id,
                                basePayment.AccountId,
                                basePayment.Value,
                                "",
                                basePayment.Reference,
                                null,
                                user,
                                dc);


                            //print the payments reciept
                           
                            multiCompanyEnabled = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenabled", dc), false);
                            // Both flags use false as the fallback passed to CastAsBool and are
                            // handed straight to the receipt call.
                            paymentReceiptAddressFromWeighbridgeJob = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentreceiptaddressfromweighbridgejob", dc), false);

                            Zalronia.Reporting.PaymentReceiptHelper.SendMobilePaymentReceipt(JobId, basePayment.Id, user, thisOperationJobType, multiCompanyEnabled, paymentReceiptAddressFromWeighbridgeJob, dc, DatabaseHelper.GetZalroniaStoreDataContext(), "");

                        }
                        else
                        {
                            WelteBexLogHelper.Log.ErrorFormat("Failed to create {0} payment for amount {1:N2}.", paymentType, paymentData.Amount);
                        }
                    }
                    else
                    {
                        WelteBexLogHelper.Log.ErrorFormat("Failed to create {0} payment for amount {1:N2}. Payment Type not found in the database.", paymentType, paymentData.Amount);
                    }
                    
                }
                else
                {
                    WelteBexLogHelper.Log.InfoFormat("PaymentGuid {0} already exists in Zalronia.", paymentData.PaymentGuid);

                    // A repeated Guid never updates the stored payment. For example, a resend with
                    // Amount 25.00 against a stored Value of 20.00 only logs a warning and leaves
                    // 20.00 in place.
                    if (paymentData.Timestamp != payment.Date || paymentData.Amount != payment.Value)
                    {
                        WelteBexLogHelper.Log.WarnFormat(
                            "The Timestamp (Date) or Amount (Value) is different to the existing payment. PaymentData.Timestamp={0} PaymentData.Amount={1} ExistingPayment.Date={2} ExistingPayment.Value={3}",
                            paymentData.Timestamp,
                            paymentData.Amount,
                            payment.Date,
                            payment.Value);
                    }
                }
            }
            else
            {
                WelteBexLogHelper.Log.Error("PaymentGuid is not specified or empty. This payment cannot be processed because the Guid is required to ensure uniqueness.");
            }
        }

        /// <summary>
        /// Fills the job column that matches jobType, but only on a non-deleted payment whose
        /// column is still null. For example, with SkipJob and a payment whose SkipJobId is already
        /// set, the query finds nothing and payment stays null, so nothing is saved and the payment
        /// cannot be moved to another job. Job types other than the three handled do nothing.
        /// </summary>
        public static void AssociatedPaymentToJob(long JobId, long paymentId, OperationJobType jobType, ZalroniaDataContext dc)
        {
            Payment payment;
            switch (jobType)
            {
                case OperationJobType.SkipJob:
                    payment = dc.Payments.Where(a => a.Deleted == false && a.Id == paymentId && a.SkipJobId == null).FirstOrDefault();
                    if (payment != null)
                    {
                        payment.SkipJobId = JobId;
                    }
                    break;
                case OperationJobType.MaterialJob:
                    payment = dc.Payments.Where(a => a.Deleted == false && a.Id == paymentId && a.MaterialJobId == null).FirstOrDefault();
                    if (payment != null)
                    {
                        payment.MaterialJobId = JobId;
                    }
                    break;
                case OperationJobType.WeighJob:
                    payment = dc.Payments.Where(a => a.Deleted == false && a.Id == paymentId && a.WeighbridgeJobId == null).FirstOrDefault();
                    if (payment != null)
                    {
                        payment.WeighbridgeJobId = JobId;
                    }
                    break;
                default:
                    payment = null;
                    break;
            }

            // Changes are saved only when a link was actually made.
            if (payment != null)
            {
                dc.SubmitChanges();

                // With the paymentcreditcardtakenaftereventswitchjob setting on, a successful card
                // payment also marks its linked skip or material job as paid by card. Weighbridge
                // jobs get no such update, and the second SubmitChanges saves it.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("paymentcreditcardtakenaftereventswitchjob", dc), false) && payment.PaymentTypeId == (int)PaymentMethodType.CardPayment && payment.Success)
                {
                    if (payment.SkipJob != null)
                    {
                        payment.SkipJob.PaymentType = (int)PaymentMethodType.CardPayment;
                    }
                    if (payment.MaterialJob != null)
                    {
                        payment.MaterialJob.PaymentType = (int)PaymentMethodType.CardPayment;
                    }
                    dc.SubmitChanges();
                }
            }
        }
    }
}
