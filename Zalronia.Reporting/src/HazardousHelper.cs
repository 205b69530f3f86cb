/*
 * Renders hazardous-waste tickets as Crystal PDFs and e-mails a job's collection ticket. The mail
 * path gets its attachment from a private step that renders only when Crystal reports are in use
 * and otherwise yields an empty stream. It then sends the mail and turns the acknowledgement into
 * a result string.
 */
using FenbeNia.Modules.Haz;
using Zalronia.Core;
using FenbeNia;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using static FenbeNia.MailHelper;
using System.IO;

namespace Zalronia.Reporting
{
    public class HazardousHelper
    {

        #region CrystalReports
        /// <summary>
        /// Company details and the template come from the first id only, so every id is assumed to
        /// belong to the same company. An empty list throws.
        /// </summary>
        public static MemoryStream GenerateHazardousPDF(List<long> Ids, string printInteraction, ReportType reportType, PDFBase.FormatType formatType, ZalroniaDataContext dc)
        {
            try
            {
                var reportParams = SkipJobHelper.GetCompanyCodeForTicket(Ids[0], dc);
                var compinfo = CompanyHelper.GetCompanyDetails("", reportParams.CompanyCode, dc);

                var source = "";

                // The PelletoHazardousTicket type reuses the plain hazardous ticket template and
                // tells the report to read from source "row"; every other type keeps an empty
                // source.
                if (reportType == ReportType.PelletoHazardousTicket)
                {
                    reportType = ReportType.HazardousTicket;
                    source = "row";
                }

                // The template is chosen by the first ticket's company code and outlet.
                var filename = ReportFileHelper.GetReportRPT(reportType, reportParams.CompanyCode, reportParams.Outlet, dc);

                var pdfStream = PDFBase.CrystalGenericLongIdReport(Ids, new PDFBase.CrystalReportParams
                {
                    SupplierId = 0,
                    CompanyId = reportParams.CompanyId,
                    IgnoreSubReportParams = true,
                    Source = source
                }, StoreType.SchedulerPortal, compinfo, printInteraction, "", filename, false, formatType, null, reportType, dc);
                return pdfStream;
            }
            catch (Exception)
            {
                // Any failure is passed on to the caller, so no zero-length PDF is sent in its
                // place.
                throw;
            }
        }

        /// <summary>
        /// Returns an empty string when the mail was sent or when there is no To address, and the
        /// failure message otherwise. The body must not be null, since its newlines are replaced by
        /// HTML breaks. The attachment is named from the title, so "Ticket 42" gives "Ticket
        /// 42.pdf".
        /// </summary>
        public static object EmailTicket(HazWasteJobsHelper.EmailJob emailData, string username, bool useCrystalReports, string printInteraction, ZalroniaDataContext dc)
        {
            if (emailData.Email != null && !String.IsNullOrEmpty(emailData.Email.To))
            {

                MemoryStream memStr = GenerateHazTicket(emailData.JobId, useCrystalReports, printInteraction, ReportType.HazardousCollectionTicket, dc);

                EmailParameters emailParams = new EmailParameters
                {
                    Type = EmailType.HazTicket,
                    ToAddressString = emailData.Email.To,
                    CCAddressString = emailData.Email.CC,
                    User = username,
                    LogMailSend = true,
                    MailMessage = new System.Net.Mail.MailMessage { Subject = emailData.Email.Subject, Body = emailData.Email.Body.Replace("\n", "<br/>"), Priority = System.Net.Mail.MailPriority.Normal },
                
                };

                string attFileName = emailData.Email.Title + ".pdf";

                EmailAcknowlegment ackEmail = MailHelper.SendMail(emailParams, MailHelper.GetEmailSettings(dc), memStr, attFileName, dc);

                if (ackEmail.Sent)
                {
                    return "";
                }
                else
                {
                    return ackEmail.FailedMessage;
                }
            }

            return "";
        }

        /// <summary>
        /// Renders the report for the single job id. Without Crystal reports it returns an empty
        /// stream, which EmailTicket still attaches.
        /// </summary>
        private static MemoryStream GenerateHazTicket(long jobId, bool useCrystalReports, string printInteraction, ReportType reportType, ZalroniaDataContext dc)
        {
            if (useCrystalReports)
            {
                return GenerateHazardousPDF(new List<long> { jobId }, printInteraction, reportType, PDFBase.FormatType.Email, dc);
            }

            return new MemoryStream();
        }


        #endregion
    }
}
