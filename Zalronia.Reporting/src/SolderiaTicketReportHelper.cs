/*
 * Gathers the stored images and a ticket PDF for a skip job, encodes each as base64 and hands the
 * list to ExternalSolderiaHelper.SendImages. The id overload looks up the job and passes it to the
 * job overload, which does the work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Zalronia.Core;
using FenbeNia;
using Zalronia.DataBase;
using FenbeNia.External.Solderia;
using ZalroniaStoreDatabase;

namespace Zalronia.Reporting
{
    public class SolderiaTicketReportHelper
    {
        /// <summary>
        /// Sends the images and ticket PDF of the skip job with the given id
        /// </summary>
        public static void SendImagesAndSkipTicketPDF(int id, string user, CompanyInformation companyInformation, bool SendImages, bool SendPdf, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage,
            bool testMode = false)
        {
            // Only jobs not flagged deleted match; with no match job is null and is passed on as
            // such.
            var job = dc.SkipJobs.Where(a => a.Deleted == false && a.Id == id).FirstOrDefault();
            SendImagesAndSkipTicketPDF(job, user, companyInformation, SendImages, SendPdf, dc, dcImage, testMode);
        }
        /// <summary>
        /// Sends the images and ticket PDF of the given skip job
        /// </summary>
        public static void SendImagesAndSkipTicketPDF(SkipJob job, string user, CompanyInformation companyInformation, bool SendImages,
            bool SendPdf, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage,
            bool testMode = false)
        {
            // Images are added first and the PDF, when made, last, so the PDF is the final entry;
            // with both flags false an empty list is still sent.
            List<string> images = new List<string>(); ;
            if (SendImages)
            {
                var imageData = ImageHelper.GetImagesData(job.Id, StoreType.SkipJob, false, dcImage);
                foreach (var image in imageData)
                {
                    images.Add(Convert.ToBase64String(image.Data));
                }
            }

            if (SendPdf)
            {

                //Create PDF
                var useCrystals = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false);
                MemoryStream pdf = new MemoryStream();

                if (useCrystals)
                {
                    var emailParams = CrystalHelper.CreateEmailParameters();
                    var companyCodeForTicket = SkipJobHelper.GetCompanyCodeForTicket(job.Id, dc);
                    // The template is chosen by the company code and outlet of the ticket, so
                    // per-company or per-outlet variants found by GetReportRPT apply.
                    var rpt = ReportFileHelper.GetReportRPT(ReportType.SkipTicket, companyCodeForTicket.CompanyCode, companyCodeForTicket.Outlet, dc);
                    pdf = PDFBase.CrystalGenericLongIdReport(new List<long>() { job.Id }, new PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = companyCodeForTicket.CompanyId }, StoreType.SkipJob, companyInformation, SettingsHelper.LoadSetting("printinteraction", dc), "", rpt, false, PDFBase.FormatType.Email, emailParams, ReportType.SkipTicket, dc);
                }
                else
                {
                    // Without Crystal Reports the detailed job record is loaded and rendered by
                    // TicketReportHelper instead.
                    var skipJob = SkipJobHelper.GetSkipJobDetailedByTransaction(job.Id, true, dc, dcImage);
                    pdf = TicketReportHelper.GetSkipTicketPDFStream(skipJob, job.Id, "Skip Ticket",
                    companyInformation, new TicketReportHelper.TicketReportParams(), dc, dcImage);
                }

                // ToArray copies the whole buffer whatever the stream position is.
                var sPDF = Convert.ToBase64String(pdf.ToArray());
                images.Add(sPDF);
            }
            //Send images
            ExternalSolderiaHelper.SendImages(job, images, dc, dcImage, testMode);
        }
    }
}
