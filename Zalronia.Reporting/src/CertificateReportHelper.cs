/*
 * Sends certificates of destruction by e-mail, either for a whole trade round or for one skip
 * ticket, and each path runs only when the reportsusecrystallreports setting is true. The trade
 * path first reads one row per numbered transaction and qualifying contact. It then groups those
 * rows by e-mail address, renders one Crystal PDF per address from a template chosen by company
 * code, and sends it. The skip path renders a single ticket's certificate from a template chosen
 * by the ticket's company and outlet, and mails it to the recipients it is given. Both paths
 * attach the PDF when one was produced and otherwise send the mail without an attachment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using FenbeNia;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using static FenbeNia.MailHelper;

namespace Zalronia.Reporting
{
    public partial class CertificateReportHelper
    {
        /// <summary>
        /// One flattened transaction-and-contact row: the certificate number, the contact's address
        /// to mail, and the ticket number and company used to pick the template and name the files.
        /// </summary>
        public class CODData
        {
            public long CertificateOfDestructionNo { get; set; }
            public string Email { get; set; }
            public string TicketNo { get; set; }
            public string CompanyCode { get; set; }
            public int CompanyId { get; set; }
        }

        /// <summary>
        /// One row per numbered trade transaction of the round (and address, when given) and per
        /// address contact that takes e-mailed documents.
        /// </summary>
        public static List<CODData> GetCertsOfDestructionNos(long? roundId, int? addressId, bool includeDeleted, ZalroniaDataContext dc)
        {
            // The inner join on address id multiplies rows: a transaction whose address has two
            // qualifying contacts yields two rows, one per e-mail, and a transaction with no such
            // contact yields none. Sorting by certificate number fixes the order in which tickets
            // are later joined into subjects and file names.
            return (from t in dc.Transactions
                    join c in dc.Contacts on t.AddressId equals c.AddressId
                    where t.CertificateOfDestructionNo != null
                          && t.RoundId == roundId
                          && (addressId == null || t.AddressId == addressId)
                          && (includeDeleted || t.Deleted == false)
                          && c.Deleted == false && c.ReceiveEmailDocs
                          && c.Email != null && c.Email != ""
                    orderby t.CertificateOfDestructionNo
                    select new CODData
                    {
                        CertificateOfDestructionNo = t.CertificateOfDestructionNo.Value,
                        Email = c.Email,
                        TicketNo = t.TicketNo,
                        CompanyCode = t.Account.Company.CompanyCode,
                        CompanyId = t.Account.CompanyId ?? 0
                    }).ToList();
        }

        /// <summary>
        /// Returns null when the setting is off, and also whenever rows were found, once the loop
        /// over addresses ends. Returns true when the query found no rows and false when anything
        /// inside the try throws. Deleted transactions are never included here.
        /// </summary>
        public static bool? EmailTradeCertificateOfDestruction(long? roundId, int? addressId, CompanyInformation compInfo, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false))
            {
                try
                { 
                List<CODData> CODs = GetCertsOfDestructionNos(roundId, addressId, false, dc);

                if(CODs != null && CODs.Count > 0)
                {
                    MemoryStream codPrintStream = null;

                    // Each distinct address gets one mail covering all its rows, so a contact
                    // linked to several transactions receives a single PDF.
                    var emailAddresses = CODs.Select(x => x.Email).Distinct().ToList();

                    foreach (var emailAddress in emailAddresses)
                    {

                        var codsByEmail = CODs.Where(x => x.Email == emailAddress).Select(x => new { x.CertificateOfDestructionNo, x.TicketNo, x.CompanyCode, x.CompanyId });

                        // The template comes from the first row in this group with a non-empty
                        // company code; if no row has one, null is passed as the code. When no
                        // template file is found for an address, no mail at all is sent to it.
                        var filePath = ReportFileHelper.GetReportRPT(Core.ReportType.TradeCertificateOfDestruction, codsByEmail.Where(x => !String.IsNullOrEmpty(x.CompanyCode)).Select(x => x.CompanyCode).FirstOrDefault(), null, dc);
                        if (!String.IsNullOrEmpty(filePath) && File.Exists(filePath))
                        {
                            // All of the group's certificate numbers go into one report, and the
                            // company id comes from the same first coded row, or 0 if there is
                            // none.
                            codPrintStream = PDFBase.CrystalGenericLongIdReport(codsByEmail.Select(x => x.CertificateOfDestructionNo).ToList(), new PDFBase.CrystalReportParams
                            {
                                SupplierId = 0,
                                CompanyId = codsByEmail.Where(x => !String.IsNullOrEmpty(x.CompanyCode)).Select(x => x.CompanyId).FirstOrDefault()
                            }, StoreType.SchedulerSA, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filePath, false, PDFBase.FormatType.Email, CrystalHelper.CreateEmailParameters(), ReportType.CertificateOfDestruction, dc);

                            var strCODs = codsByEmail.Select(x => x.TicketNo).ToArray(); //list of Certificate Of Destruction tickets within this collection(s)

                            // Example: tickets T1 and T2 give the subject "Certificate(s) Of
                            // Destruction (T1, T2)" and the attachment name
                            // "CertificateOfDestruction T1-T2.pdf".
                            EmailParameters emailParams = new EmailParameters
                            {
                                Type = EmailType.CertificateOfDestruction,
                                ToAddressString = emailAddress,  //email address within this loop (one email per loop)
                                User = user,
                                LogMailSend = true,
                                LookupId = Convert.ToString(roundId), //log email order
                                MailMessage = new MailMessage { Subject = string.Format("Certificate(s) Of Destruction ({0})", String.Join(", ", strCODs)), Body = "Please find a copy of your certificate(s) of destruction attached", Priority = MailPriority.Normal },
                                SendAsync = true
                            };

                            // A null stream from the report call still leads to a mail, just
                            // without an attachment.
                            if (codPrintStream != null)
                            {
                                string codAttFileName = string.Format("CertificateOfDestruction {0}.pdf", String.Join("-", strCODs));
                                EmailAcknowlegment ackEmail = MailHelper.SendMail(emailParams, MailHelper.GetEmailSettings(dc), codPrintStream, codAttFileName, dc);
                            }
                            else
                            {
                                EmailAcknowlegment ackEmail = MailHelper.SendMail(emailParams, MailHelper.GetEmailSettings(dc), dc);
                            }
                        }
                    }
                        return null;
                }
                }
                catch
                {
                    // The log entry carries the round and address ids so the failed send can be
                    // traced, and the caller sees false.
                    LogHelper.Log(LogAction.Send, $"Error occurred while trying to send the certificate of destruction for round id {roundId}, address id {addressId}", null, addressId, Convert.ToString(roundId), LogType.Collection, dc);
                    return false;
                }

                return true;
            }

            return null;
        }

        /// <summary>
        /// Mails one skip ticket's certificate to the given To and Cc addresses and does nothing
        /// when the setting is off. Unlike the trade path, a missing template still sends the mail,
        /// only without an attachment. The body must not be null, since its newlines are turned
        /// into HTML line breaks.
        /// </summary>
        public static void EmailSkipCertificateOfDestruction(long skipTicketid, string ticketNo, string emailTo, string emailCc, string body, CompanyInformation compInfo, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var title = string.Format("Certificate Of Destruction ({0})", ticketNo);
            var addParams = CrystalHelper.CreateEmailParameters();

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false))
            {
                MemoryStream memStrCertificateOfDestruction = null;
                List<long> skipTickets = new List<long>();
                skipTickets.Add(skipTicketid);

                // The ticket's company id, company code and outlet decide both the template and
                // the report's company parameter.
                var reportParams = SkipJobHelper.GetCompanyCodeForTicket(skipTickets[0], dc);
                StoreType storeType = StoreType.SchedulerPortal;

                string filePath = ReportFileHelper.GetReportRPT(ReportType.SkipCertificateOfDestruction, reportParams.CompanyCode, reportParams.Outlet, dc);

                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    memStrCertificateOfDestruction = PDFBase.CrystalGenericLongIdReport(skipTickets, new PDFBase.CrystalReportParams
                    {
                        SupplierId = 0,
                        CompanyId = reportParams.CompanyId
                    }, storeType, compInfo, SettingsHelper.LoadSetting("printinteraction", dc), "", filePath, false, PDFBase.FormatType.Email, addParams, ReportType.SkipCertificateOfDestruction, dc);
                }

                EmailParameters emailParams = new EmailParameters
                {
                    Type = EmailType.CertificateOfDestruction,
                    ToAddressString = emailTo,
                    CCAddressString = emailCc,
                    User = user,
                    LogMailSend = true,
                    SkipJobId = skipTicketid,
                    MailMessage = new MailMessage { Subject = title, Body = body.Replace("\n", "<br/>"), Priority = MailPriority.Normal },
                    SendAsync = true
                };

                if (memStrCertificateOfDestruction != null)
                {
                    // Example: ticket 1234 gives "CertificateOfDestruction (Ticket No: 1234).pdf".
                    string attFileName = string.Format("CertificateOfDestruction (Ticket No: {0}).pdf", ticketNo);

                    EmailAcknowlegment ackEmail = MailHelper.SendMail(emailParams, MailHelper.GetEmailSettings(dc), memStrCertificateOfDestruction, attFileName, dc);
                }
                else
                {
                    EmailAcknowlegment ackEmail = MailHelper.SendMail(emailParams, MailHelper.GetEmailSettings(dc), dc);
                }
            }
        }
    }
}
