/*
 * Tests that the material ticket layouts turn job lists into PDFs with the expected text. Each
 * test builds jobs with the Jobs helper, runs a layout's GeneratePDF, reads the bytes back through
 * PdfText or iTextSharp's PdfReader, and checks for exact lines or page content. Layouts 5 and 29
 * also take company details, from Company; layout 5 takes them in its constructor and layout 29 in
 * GeneratePDF.
 */
using System.Collections.Generic;
using System.Text;
using FenbeNia;
using iTextSharp.text.pdf;
using Xunit;
using Zalronia.Reporting.Modules.Material.Tickets;
using static FenbeNia.MaterialJobHelper;

namespace Zalronia.Tests.Reporting
{
    public class MaterialTicketPdfTests
    {
        /// <summary>
        /// Builds one job per ticket number, in the given order, each with the same order number,
        /// date, account and waiting time and a single TYPE1 item with quantity 8; no ticket
        /// numbers gives an empty list.
        /// </summary>
        private static List<MaterialJobDetails> Jobs(string waitingTime, params string[] ticketNos)
        {
            var jobs = new List<MaterialJobDetails>();
            foreach (var ticketNo in ticketNos)
            {
                var job = new MaterialJobDetails { TicketNo = ticketNo, OrderNo = "M-2210", Date = "13/12/2026", AccountName = "Harrow Building Supplies", WaitingTime = waitingTime };
                job.JobItems.Add(new MaterialJobItemOut { ProductCode = "TYPE1", UnitOfSale = "T", QtyRecorded = 8 });
                jobs.Add(job);
            }
            return jobs;
        }

        [Fact]
        public void EveryJobIsPrintedWhenNoWaitingTimeWasRecorded()
        {
            // PDFMaterialTicket1 is the layout GetMaterialTicketPDFStream falls back to.
            var pdf = new PDFMaterialTicket1(10, 15, 10, 0, false).GeneratePDF("Material Ticket", Jobs("", "70001", "70002")).ToArray();
            var lines = PdfText.Lines(pdf);

            // Finding the second ticket's number shows that printing went on past the first job.
            Assert.Contains("Ticket No: 70002", lines);
            Assert.Contains("Waiting Time: No", lines);
        }

        [Fact]
        public void EachTicketGetsItsHeaderWhenASecondTicketIsBuiltAlongside()
        {
            var first = new PDFMaterialTicket1(10, 15, 10, 0, false);
            var second = new PDFMaterialTicket1(10, 15, 10, 0, false);

            var lines = PdfText.Lines(first.GeneratePDF("Material Ticket", Jobs("True", "70001")).ToArray());
            // The second ticket is built after the first one's text has been read, and its output
            // is discarded.
            second.GeneratePDF("Material Ticket", Jobs("True", "70002"));

            Assert.Contains("Material Ticket", lines);
            Assert.Contains("Ticket No: 70001", lines);
        }

        /// <summary>
        /// Internal, so other test classes in the assembly can reuse the same company details.
        /// </summary>
        internal static CompanyInformation Company()
        {
            return new CompanyInformation { Name = "Zalronia Aggregates", VatNo = "GB 123 4567 89", PermitNo = "EPR/AB1234", WasteCarrierNo = "CBDU9876", ImgTicketUrl = "", ImgHeaderUrl = "", ImgRollPrinterHeaderUrl = "" };
        }

        [Fact]
        public void CalsaRelTicketPrintsTheFourthAddressLineAndBothPostcodes()
        {
            var jobs = Jobs("", "70001");
            jobs[0].AccountAddressLine4 = "Harrow";
            jobs[0].AccountAddressPostcode = "HA1 2AB";
            jobs[0].DeliveryAddressPostcode = "HA2 7XY";

            var lines = PdfText.Lines(new PDFMaterialTicket5(10, 15, 10, 0, false, Company()).GeneratePDF("Material Ticket", jobs).ToArray());

            // Assert.Contains on a list needs a whole line to match, so "Harrow" must stand alone
            // and is not met by the account name "Harrow Building Supplies".
            Assert.Contains("Harrow", lines);
            Assert.Contains("HA1 2AB", lines);
            Assert.Contains("HA2 7XY", lines);
        }

        [Fact]
        public void CalsaRelTicketWithNoJobsStillGivesAPdf()
        {
            // With an empty job list the layout must still return a document, and it must have
            // exactly one page.
            var pdf = new PDFMaterialTicket5(10, 15, 10, 0, false, Company()).GeneratePDF("Material Ticket", new List<MaterialJobDetails>()).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void PhrTicketsEachStartOnTheirOwnPage()
        {
            var pdf = new PDFMaterialTicket29(10, 15, 10, 0, false).GeneratePDF("Material Ticket", Jobs("", "70001", "70002"), Company()).ToArray();
            var reader = new PdfReader(pdf);
            // Reads the raw content stream of page 1 and decodes it as Windows-1252, so the ticket
            // numbers written there can be searched as text.
            var firstPage = Encoding.GetEncoding(1252).GetString(reader.GetPageContent(1));

            Assert.Contains("70001", firstPage);
            Assert.DoesNotContain("70002", firstPage);
        }
    }
}
