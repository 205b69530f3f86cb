/*
 * Builds skip-ticket PDFs with several layout classes, reads them back through PdfText, and checks
 * the text they show, how many pages they have and which page each job lands on. Job supplies one
 * fully filled SkipJobDetails that tests vary only by ticket number or weights, and Generate runs
 * the default layout over one job per ticket number. PageLines cuts a single page out into a new
 * PDF before extracting its text. The last test checks the company-code lookup on its own, without
 * a PDF.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.Reporting.Modules.Skip.Tickets;

namespace Zalronia.Tests.Reporting
{
    public class SkipTicketPdfTests
    {
        /// <summary>
        /// Every field except the ticket number is fixed, so the field assertions hold whichever
        /// ticket number a test passes, and a multi-job test can only tell its jobs apart by that
        /// number.
        /// </summary>
        private static SkipJobHelper.SkipJobDetails Job(string ticketNo)
        {
            return new SkipJobHelper.SkipJobDetails
            {
                Type = "Exchange",
                OrderNo = "S-1187",
                TicketNo = ticketNo,
                Date = "13/12/2026",
                ProductCode = "SK8",
                CustomerOrderNo = "PO-5521",
                AccountName = "Harrow Building Supplies",
                AccountAddressLine1 = "4 Mill Lane",
                AccountAddressPostcode = "HA1 2AB",
                DeliveryAddressName = "Station Road Site",
                DeliveryAddressPostcode = "HA2 7XY",
                WasteTypeEWCCode = "17 09 04",
                TipOutletName = "Northolt Transfer Station",
                Vehicle = "WX19 KLM",
                Driver = "D. Okafor",
                SkipCollectedNo = "C-301",
                SkipDeliveredNo = "D-302"
            };
        }

        /// <summary>
        /// Select(Job) turns each ticket number into one job and keeps their order, so
        /// Generate("a", "b") yields a two-job document whose jobs appear in that order.
        /// </summary>
        internal static byte[] Generate(params string[] ticketNos)
        {
            // PDFSkipTicket1 is the layout GetSkipTicketPDFStream falls back to for any company code.
            var report = new PDFSkipTicket1(10, 15, 10, 0, false);
            var company = new CompanyInformation { Name = "Zalronia Waste", VatNo = "GB 123 4567 89", PermitNo = "EPR/AB1234", WasteCarrierNo = "CBDU9876", ImgTicketUrl = "" };
            return report.GeneratePDF("Skip Ticket", ticketNos.Select(Job).ToList(), company).ToArray();
        }

        [Fact]
        public void SkipTicketShowsTicketOrderCustomerSkipsAndTheCompanyRegistrations()
        {
            // A single job, with text gathered from every page of the document.
            var lines = PdfText.Lines(Generate("50231"));

            // Assert.Contains on a list of strings needs an element exactly equal to the expected
            // text, so each label and its value must be one text run; only the VAT check below
            // accepts extra text around the number.
            Assert.Contains("Skip Ticket", lines);
            Assert.Contains("Ticket No: 50231", lines);
            Assert.Contains("Order No: S-1187", lines);
            Assert.Contains("Product: SK8", lines);
            Assert.Contains("Harrow Building Supplies", lines);
            Assert.Contains("Station Road Site", lines);
            Assert.Contains("Skip Col No: C-301", lines);
            Assert.Contains("Disposal Site: Northolt Transfer Station", lines);
            Assert.Contains(lines, l => l.Contains("VAT Registration No: GB 123 4567 89"));
        }

        [Fact]
        public void EachSkipJobGetsAPageOfItsOwnWithNoBlankPageAfterTheLast()
        {
            // Three jobs must give exactly three pages: a blank page after the last job would make
            // the count four.
            var pdf = Generate("50231", "50232", "50233");

            Assert.Equal(3, PdfText.PageCount(pdf));
            // The last ticket's number shows that the final job was actually drawn, not only that
            // a third page exists.
            Assert.Contains("Ticket No: 50233", PdfText.Lines(pdf));
        }

        [Fact]
        public void ATicketBuiltWhileAnotherIsWaitingKeepsItsOwnHeader()
        {
            // The second instance is built and discarded before the first one generates, so this
            // checks that creating another report in between leaves the first report's "Skip
            // Ticket" title intact.
            var first = new PDFSkipTicket1(10, 15, 10, 0, false);
            new PDFSkipTicket1(10, 15, 10, 0, false);
            var company = new CompanyInformation { Name = "Zalronia Waste", ImgTicketUrl = "" };

            var lines = PdfText.Lines(first.GeneratePDF("Skip Ticket", new List<SkipJobHelper.SkipJobDetails> { Job("50231") }, company).ToArray());

            Assert.Contains("Skip Ticket", lines);
        }

        [Fact]
        public void AWasteTransferNoteBuiltWhileAnotherIsWaitingKeepsItsOwnHeader()
        {
            // The same check as the previous test, for the e-mail layout.
            var first = new PDFSkipTicket31Email(10, 15, 10, 0, false);
            new PDFSkipTicket31Email(10, 15, 10, 0, false);
            var company = new CompanyInformation { Name = "Zalronia Waste", ImgTicketUrl = "" };

            var lines = PdfText.Lines(first.GeneratePDF("Skip Ticket", new List<SkipJobHelper.SkipJobDetails> { Job("50231") }, company).ToArray());

            Assert.Contains("Skip Ticket", lines);
        }

        [Fact]
        public void RollTicketPrintsWeightsWithZerosAfterThePointUnchanged()
        {
            // Only the tip weights change from the shared job, and the tare is set but not
            // asserted.
            var job = Job("50231");
            job.TipGross = 12.005m;
            job.TipTare = 2.000m;
            job.TipWeight = 10.005m;
            var report = new PDFSkipTicket27(3, 0, 3, 0, false, "250");

            var lines = PdfText.Lines(report.GeneratePDF("Skip Ticket", new List<SkipJobHelper.SkipJobDetails> { job }, new CompanyInformation { Name = "Zalronia Waste", ImgTicketUrl = "" }).ToArray());

            // The decimal 12.005m must come out as exactly "12.005" in a run of its own, with no
            // rounding to two places and no added text.
            Assert.Contains("12.005", lines);
            Assert.Contains("10.005", lines);
        }

        [Fact]
        public void WasteTransferNoteGivesEachJobAPageOfItsOwn()
        {
            // PDFSkipTicket15 draws its declaration text at fixed places, so two jobs on one page overlap.
            var report = new PDFSkipTicket15(10, 15, 10, 0, false);
            var company = new CompanyInformation { Name = "Zalronia Waste", WasteCarrierNo = "CBDU9876", PermitNo = "EPR/AB1234", ImgTicketUrl = "" };

            // Two jobs must give two pages, one per job.
            var pdf = report.GeneratePDF("Skip Ticket", new List<SkipJobHelper.SkipJobDetails> { Job("50231"), Job("50232") }, company).ToArray();

            Assert.Equal(2, PdfText.PageCount(pdf));
        }

        [Fact]
        public void LandscapeFormTicketStartsEachJobOnANewPage()
        {
            // Beyond the page count, the checks below make sure the second job's data sits only on
            // page 2.
            var report = new PDFSkipTicket3(10, 15, 10, 0, false);

            var pdf = report.GeneratePDF("Skip Ticket", new List<SkipJobHelper.SkipJobDetails> { Job("50231"), Job("50232") }, new CompanyInformation { Name = "Zalronia Waste", ImgTicketUrl = "" }).ToArray();

            Assert.Equal(2, PdfText.PageCount(pdf));
            // "50232" is compared with whole runs, so the ticket number must be drawn as its own
            // text; a run merely containing it would not count.
            Assert.DoesNotContain("50232", PageLines(pdf, 1));
            Assert.Contains("50232", PageLines(pdf, 2));
            Assert.Contains("Northolt Transfer Station", PageLines(pdf, 2));
        }

        /// <summary>
        /// Returns the text of a single page by writing that page out as a separate one-page PDF
        /// and reading it back with PdfText.Lines.
        /// </summary>
        private static List<string> PageLines(byte[] pdf, int page)
        {
            var reader = new PdfReader(pdf);
            // SelectPages takes a page-range string, so page 2 becomes "2" and the reader keeps
            // only that page.
            reader.SelectPages(page.ToString());
            using (var copy = new MemoryStream())
            {
                // The stamper writes the reduced document into copy as it closes, so Close has to
                // run before copy.ToArray is read.
                new PdfStamper(reader, copy).Close();
                return PdfText.Lines(copy.ToArray());
            }
        }

        [Fact]
        public void CompanyCodeIsMatchedWhateverItsCaseAndAnyOtherCodeGetsTheDefaultLayout()
        {
            // "AWS" maps to aws, so the match ignores case; " aws" with a leading space and null
            // both give defaultCode, so the code is not trimmed and a missing code falls back too.
            Assert.Equal(ClientCode.aws, ClientCodeHelper.GetClientCode("AWS"));
            Assert.Equal(ClientCode.defaultCode, ClientCodeHelper.GetClientCode(" aws"));
            Assert.Equal(ClientCode.defaultCode, ClientCodeHelper.GetClientCode(null));
        }
    }
}
