/*
 * Sends payment receipts by email. SendMobilePaymentReceipt checks a per-job-type setting to
 * decide whether a mobile-completed material or skip job should mail a receipt, finds the
 * recipient from the job's order, and hands off to SendPaymentRecieptEmail. That method loads the
 * payment and its company, fills @-placeholders in the subject and body through
 * SubstitutePaymentFields, and renders a PDF with either a Crystal report or a client-specific PDF
 * class. It then mails the PDF using the company's email settings and, if the payment exists and
 * CRM events are enabled, records an event on the payment's account.
 * GetUserFriendlyPaymentMethodType supplies the text for @paymenttype.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using FenbeNia.CRM.Events;
using FenbeNia.Finance.Payment;
using Zalronia.DataBase;
using FenbeNia;
using Zalronia.Core;
using Zalronia.Reporting.Finance.Payment;
using ZalroniaStoreDatabase;


namespace Zalronia.Reporting
{
    public static class PaymentReceiptHelper
    {
        /// <summary>
        /// Entry point after a mobile job completes; emailTo overrides the address taken from the
        /// order, and operationJobType picks both the setting checked and the order looked up.
        /// </summary>
        public static void SendMobilePaymentReceipt(long JobId, long PaymentId, string user, OperationJobType operationJobType, bool multiCompany, bool paymentReceiptAddressFromWeighbridgeJob, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, string emailTo = "")
        {
            // Any exception from the lookup, rendering or sending is logged and swallowed, so the
            // caller never sees a failure from this method.
            try
            {
                if ((operationJobType == OperationJobType.Material && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("AutoEmailCashReceiptOnMobileCompleteMaterial", dc), true)) ||
                    (operationJobType == OperationJobType.Skip && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("AutoEmailCashReceiptOnMobileCompleteSkip", dc), true)))
                {
                    // Only an empty string triggers the order lookup; a null emailTo skips it and
                    // is then stopped by the IsNullOrEmpty check below, so nothing is sent.
                    if (emailTo == "")
                    {
                        if (operationJobType == OperationJobType.Material)
                        {
                            var mJob = MaterialJobHelper.GetMaterialJobById(JobId, dc);
                            if (mJob != null)
                            {
                                // The order's address is used only when its send flag is set and
                                // the address is non-empty; otherwise emailTo stays empty and no
                                // receipt goes out.
                                if (mJob.MaterialOrder.OrderedByEmailSend && !string.IsNullOrEmpty(mJob.MaterialOrder.OrderedByEmail))
                                {
                                    emailTo = mJob.MaterialOrder.OrderedByEmail;
                                }
                            }
                        }
                        else
                        {
                            // Reaching this branch means the job type is Skip, because the outer
                            // condition admits only Material or Skip.
                            var sJob = SkipJobHelper.GetSkipJobById(JobId, dc);
                            if (sJob != null)
                            {
                                if (sJob.SkipOrder.OrderedByEmailSend && !string.IsNullOrEmpty(sJob.SkipOrder.OrderedByEmail))
                                {
                                    emailTo = sJob.SkipOrder.OrderedByEmail;
                                }
                            }
                        }
                    }
                    // When no address was given or found, the method returns quietly without
                    // sending.
                    if (!string.IsNullOrEmpty(emailTo))
                    {
                        var subject = SettingsHelper.LoadSetting("paymentemailsubject", dc);
                        var body = SettingsHelper.LoadSetting("paymentemailbody", dc);
                        // "Payment Receipt" serves as the fallback subject and the attachment name
                        // "Payment Receipt.pdf"; no CC is sent.
                        SendPaymentRecieptEmail(emailTo, null, subject, body, PaymentId, user, "Payment Receipt", multiCompany, paymentReceiptAddressFromWeighbridgeJob, dc, dcImage);
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.LogEventTo4Net(string.Format("Error occurred while trying to send mobile payment receipt: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Creates a payment receipt pdf and attaches it to an email
        /// then sends the email
        /// </summary>
        public static void SendPaymentRecieptEmail(string to, string cc, string title, string body, long paymentId, string user, string paymentReceipt, bool multiCompany, bool paymentReceiptAddressFromWeighbridgeJob, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // pay is read directly by SubstitutePaymentFields below, while the CRM step at the end
            // checks it for null.
            Zalronia.DataBase.Payment pay = dc.Payments.FirstOrDefault(x => x.Id == paymentId);
            // rParams supplies the company code, company id and outlet that drive report
            // selection, company details and mail settings.
            ReportFileParams rParams = PaymentHelper.GetCompanyCodeForPayment(paymentId, dc);
            var company = CompanyHelper.GetCompanyDetails("", rParams.CompanyCode, dc);

            // Both subject and body are substituted before the empty title fallback below, so
            // SubstitutePaymentFields receives the setting values (a missing one as empty) and
            // relies on the payment having been found.
            title = SubstitutePaymentFields(title ?? "", pay);
            body = SubstitutePaymentFields(body ?? "", pay);


            MemoryStream memoryStream = null;
            var payOut = new List<PaymentHelper.PaymentOut>();

            // The Crystal path is used only when reportsusecrystallreports reads as true;
            // otherwise the built-in PDF classes render the receipt.
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false))
            {
                List<long> lstLongIds = new List<long>();
                lstLongIds.Add(paymentId);

                string rptFile = ReportFileHelper.GetReportRPT(ReportType.Payment, rParams.CompanyCode, rParams.Outlet, dc);
                // The Crystal report takes a list of ids even for one payment, and gets the card's
                // last four digits and the company id as report parameters.
                memoryStream = PDFBase.CrystalGenericLongIdReport(lstLongIds, new PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = rParams.CompanyId, CreditCardLastFour = PaymentHelper.GetPaymentLastFourDigits(paymentId, dc) }, StoreType.Secure, company, SettingsHelper.LoadSetting("printinteraction", dc), "", rptFile, false, PDFBase.FormatType.Email, new Dictionary<string, string>(), ReportType.Payment, dc);
            }
            else
            {
                // payOut holds exactly one entry, the single payment being receipted.
                payOut.Add(PaymentHelper.GetPaymentForPdf(paymentId, paymentReceiptAddressFromWeighbridgeJob, dc));       

                // The client code derived from the companycode setting selects the PDF layout; any
                // code not listed falls to PDFPayment0. ElmeTia passes the company to the
                // constructor, and the default layout gets no company at all.
                switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)))
                {
                    case ClientCode.BradeRix:
                        {
                            var pdf = new PDFPayment1(10, 15, 10, 0, false);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut, company);
                            break;
                        }
                    case ClientCode.Walkers:
                        {
                            var pdf = new PDFPayment2(10, 15, 10, 0, false);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut, company);
                            break;
                        }
                    case ClientCode.IxlaVex:
                        {
                            var pdf = new PDFPayment3(10, 15, 10, 0, false);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut, company);
                            break;
                        }
                    case ClientCode.BelnevioGroup:
                        {
                            var pdf = new PDFPayment4(10, 15, 10, 0, false);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut, company);
                            break;
                        }
                    case ClientCode.TalroRo:
                        {
                            var pdf = new PDFPayment5(10, 15, 10, 0, false);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut, company);
                            break;
                        }
                    case ClientCode.ZaldaNia:
                        {
                            var pdf = new PDFPayment20(10, 15, 10, 0, false, true);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut, company);
                            break;
                        }
                    case ClientCode.BRAMETOR:
                        {
                            var pdf = new PDFPayment31(10, 15, 10, 0, false);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut, company);
                            break;
                        }
                    case ClientCode.ElmeTia:
                        {
                            var pdf = new PDFPayment21(10, 140, 10, 210, false, company);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut);
                            break;
                        }
                    case ClientCode.IxdaDor:
                        {
                            var pdf = new PDFPayment29(10, 140, 10, 210, false);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut, company);
                            break;
                        }
                    default:
                        {
                            var pdf = new PDFPayment0(10, 15, 10, 0, false);
                            memoryStream = pdf.GeneratePDF(paymentReceipt, payOut);
                            break;
                        }
                }
            }

            // A subject that is empty after substitution, for example because the setting is
            // missing, is replaced by the receipt name.
            if (string.IsNullOrEmpty(title))
            {
                title = paymentReceipt;
            }

            // @companydetail is replaced only in the body, only for multi-company use with a
            // company code, and only if a non-deleted company matches; otherwise the token stays
            // as literal text. For example, "Thanks\n@companydetail" becomes
            // "Thanks\nName\nPhone".
            if (multiCompany && !string.IsNullOrEmpty(rParams.CompanyCode) && body.Contains("@companydetail"))
            {
                var detailsCompany = dc.Companies.Where(a => a.Deleted == false && a.CompanyCode == rParams.CompanyCode).Select(a => new { a.CompanyName, a.Telephone }).FirstOrDefault();
                if (detailsCompany != null)
                {
                    body = body.Replace("@companydetail", string.Format("{0}\n{1}", detailsCompany.CompanyName, detailsCompany.Telephone));
                }
            }

            // Newlines are turned into <br/> after all substitutions, so the break added for
            // @companydetail also shows in the HTML body.
            var email = new MailHelper.EmailParameters
            {
                Type = EmailType.Payment,
                ToAddressString = to,
                CCAddressString = cc,
                User = user,
                LogMailSend = true,
                MailMessage = new MailMessage
                {
                    Subject = title,
                    Body = body.Replace("\n", "<br/>"),
                    Priority = MailPriority.Normal
                }
            };


            // Mail settings are per company code; a non-empty paymentemailfrom setting overrides
            // the sender address.
            var settings = MailHelper.GetEmailSettings(rParams.CompanyCode, dc);

            var from = SettingsHelper.LoadSetting("paymentemailfrom", dc);
            if (!string.IsNullOrEmpty(from))
            {
                settings.SMTPFromAddress = from;
            }

            // The rendered PDF is attached under the receipt name with a .pdf extension.
            MailHelper.SendMail(email, settings, memoryStream, paymentReceipt + ".pdf", dc);

            if (pay != null)
            {
                var enableCRMEvents = SettingsHelper.LoadSetting("enablecrmevents", dc);
                // Convert.ToBoolean accepts only "True" or "False" (any case), so other text in
                // the setting throws a FormatException here.
                bool boolEnableCRMEvents = enableCRMEvents != null ? Convert.ToBoolean(enableCRMEvents) : false;
                // The event lists recipients as "to, cc"; with a null cc, as in the mobile path,
                // the text ends in ", ".
                if (boolEnableCRMEvents)
                EventHelper.CreateUpdateEvent(pay.AccountId, pay.Account.AddressId, Core.CRM.Case.Types.Payment, paymentId, "Emailed Payment Receipt: " + pay.Id.ToString(), "", "", to + ", " + cc, "", user, dc);
            }
        }

        /// <summary>
        /// Replace payment-related fields with substituted text.
        /// </summary>
        public static string SubstitutePaymentFields(string text, Zalronia.DataBase.Payment payment)
        {
            // C2 formats with the current culture's currency symbol and two decimals.
            text = text.Replace("@value", string.Format("{0:C2}", payment.Value));
            text = text.Replace("@paymenttype", payment.PaymentTypeId.HasValue ? GetUserFriendlyPaymentMethodType(payment.PaymentTypeId.Value) : "");
            // Date and time come from the same Date value, and both become empty when it is null.
            text = text.Replace("@paymentdate", payment.Date.HasValue ? payment.Date.Value.ToShortDateString() : "");
            text = text.Replace("@paymenttime", payment.Date.HasValue ? payment.Date.Value.ToShortTimeString() : "");
            // A null Name makes string.Replace remove the @name token.
            text = text.Replace("@name", payment.Name);
            text = text.Replace("@accountno", payment.Account != null ? payment.Account.AccountNo : "");

            //Add ticket numbers of paid jobs
            string ticketNos = "";

            // Non-deleted breakdowns take priority over every direct job link, but only those with
            // a material job add tickets. So breakdowns with no material jobs give an empty list
            // even when a skip job is linked, while tickets 101 and 102 give "101, 102".
            if (payment.PaymentBreakdowns.Any(b => !b.Deleted))
            {
                ticketNos = string.Join(", ", payment.PaymentBreakdowns.Where(b => !b.Deleted && b.MaterialJob != null).Select(b => b.MaterialJob.TicketNo));
            }
            else if (payment.MaterialJob != null)
            {
                ticketNos = payment.MaterialJob.TicketNo;
            }
            else if (payment.SkipJob != null)
            {
                ticketNos = payment.SkipJob.TicketNo;
            }
            else if (payment.WeighbridgeJob != null)
            {
                // The weighbridge ticket number is converted to text, unlike the other ticket
                // sources, which are used as they are.
                ticketNos = Convert.ToString(payment.WeighbridgeJob.TicketNo);
            }
            else if (payment.Transaction != null)
            {
                ticketNos = payment.Transaction.TicketNo;
            }

            text = text.Replace("@ticketnos", ticketNos);

            return text;
        }

        /// <summary>
        /// Returns a user-friendly version of a PaymentMethodType
        /// </summary>
        public static string GetUserFriendlyPaymentMethodType(int paymentMethodType)
        {
            // Listed values get readable text; any other value falls back to the enum name, or to
            // plain digits for a number the enum does not define.
            switch ((PaymentMethodType)paymentMethodType)
            {
                case PaymentMethodType.CardPayment:
                    return "Card Payment";
                case PaymentMethodType.CreditNote:
                    return "Credit Note";
                case PaymentMethodType.ChipPin:
                    return "Chip & Pin";
                case PaymentMethodType.AssociatedPayment:
                    return "Associated Payment";
                case PaymentMethodType.PurchasePayment:
                    return "Purchase Payment";
                case PaymentMethodType.PayLater:
                    return "Pay Later";
                case PaymentMethodType.NextDayBacs:
                    return "Next Day BACS";
                case PaymentMethodType.InternetPayment:
                    return "Internet Payment";
                default:
                    return Convert.ToString((PaymentMethodType)paymentMethodType);
            }
        }
    }
}
