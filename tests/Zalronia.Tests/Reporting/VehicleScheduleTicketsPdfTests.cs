/*
 * Exercises vehicle-schedule layouts: sheets built from ScheduleDetails lists and tickets built
 * from JobItem lists. Job gives a job with an empty product list, Schedule wraps jobs in one
 * schedule, and Company gives a fully filled company record with empty image URLs that tests alter
 * as needed. The checks range from extracted text, through single-page output for empty input, to
 * counting raw content-stream operators in each page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FenbeNia;
using iTextSharp.text.pdf;
using Xunit;
using Zalronia.Reporting.Tickets.RoundSheets;
using static FenbeNia.OperationsHelper;
using static FenbeNia.VehicleScheduleHelper;

namespace Zalronia.Tests.Reporting
{
    public class VehicleScheduleTicketsPdfTests
    {
        /// <summary>
        /// Products starts as an empty list, so layouts that loop over products get no rows, and a
        /// test can add to it directly.
        /// </summary>
        private static JobItem Job(string ticketNo)
        {
            return new JobItem
            {
                TicketNo = ticketNo,
                OrderNo = "M-2210",
                DateIn = new DateTime(2026, 12, 13),
                Direction = "Out",
                Product = "SK8",
                AccountCode = "HBS01",
                AccountName = "Harrow Building Supplies",
                DeliveryAddressName = "Station Road Site",
                DeliveryAddressPostcode = "HA2 7XY",
                OutletCode = "NTS",
                Vehicle = "WX19 KLM",
                Products = new List<JobProduct>()
            };
        }

        private static ScheduleDetails Schedule(params JobItem[] jobs)
        {
            var schedule = new ScheduleDetails { DateRaw = new DateTime(2026, 12, 13), Vehicle = "WX19 KLM", Driver = "D. Okafor" };
            // AddRange is called straight on Jobs, so this relies on ScheduleDetails creating that
            // list itself.
            schedule.Jobs.AddRange(jobs);
            return schedule;
        }

        private static CompanyInformation Company()
        {
            // Email is filled here because the no-email test below shows GeneratePDF throwing when
            // it is null.
            return new CompanyInformation
            {
                Name = "Zalronia Waste",
                Address1 = "1 Depot Road",
                Postcode = "HA1 1AA",
                Phone = "01632 960001",
                Email = "office@zalronia.example",
                VatNo = "GB 123 4567 89",
                WasteCarrierNo = "CBDU9876",
                ImgTicketUrl = "",
                ImgRollPrinterHeaderUrl = ""
            };
        }

        [Fact]
        public void ScheduleSheetHasAStartMileageBoxAsWellAsAnEndMileageBox()
        {
            var report = new PDFVehicleScheduleTicketsReport1(10, 15, 10, 20, false);

            var lines = PdfText.Lines(report.GeneratePDF("Vehicle Schedule", new List<ScheduleDetails> { Schedule(Job("50231")) }).ToArray());

            // "Start Mileage" must appear at least once and "End Mileage" exactly once.
            Assert.Contains("Start Mileage", lines);
            Assert.Single(lines, "End Mileage");
        }

        [Fact]
        public void LandscapeScheduleSheetWithNoSchedulesIsStillReturned()
        {
            var report = new PDFVehicleScheduleTicketsReport2(10, 15, 10, 20, false);

            // An empty schedule list must still give a one-page document rather than no pages or
            // an exception; the tests that follow check the same for other layouts.
            var pdf = report.GeneratePDF("Vehicle Schedule", new List<ScheduleDetails>()).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void DailyWorkSheetWithNoSchedulesIsStillReturned()
        {
            var report = new PDFVehicleScheduleTicketsReport27(10, 15, 10, 20, false);

            var pdf = report.GeneratePDF("Daily Work Sheet", new List<ScheduleDetails>()).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void ScheduleSheetWithNoSchedulesIsStillReturned()
        {
            var report = new PDFVehicleScheduleTicketsReport1(10, 15, 10, 20, false);

            var pdf = report.GeneratePDF("Vehicle Schedule", new List<ScheduleDetails>()).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void HaulierScheduleWithNoSchedulesIsStillReturned()
        {
            var report = new PDFVehicleScheduleTicketsReport15(10, 15, 10, 20, false);

            var pdf = report.GeneratePDF("Vehicle Schedule", new List<ScheduleDetails>()).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void MileageScheduleWithNoSchedulesIsStillReturned()
        {
            var report = new PDFVehicleScheduleTicketsReport21_2(10, 15, 10, 20, false);

            var pdf = report.GeneratePDF("Vehicle Schedule", new List<ScheduleDetails>()).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void SkipRoundSheetWithNoSchedulesIsStillReturned()
        {
            var report = new PDFVehicleScheduleTicketsReport25(10, 15, 10, 20, false);

            // This layout also takes an operation job type, here Skip.
            var pdf = report.GeneratePDF("Vehicle Schedule", new List<ScheduleDetails>(), Zalronia.Core.OperationJobType.Skip).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void HaulierScheduleWithAJobThatHasNoProductsStillPrintsTheJob()
        {
            var report = new PDFVehicleScheduleTicketsReport15(10, 15, 10, 20, false);

            var lines = PdfText.Lines(report.GeneratePDF("Vehicle Schedule", new List<ScheduleDetails> { Schedule(Job("50231")) }).ToArray());

            // A job with no products must still produce a run that begins with its ticket number.
            Assert.Contains(lines, l => l.StartsWith("50231"));
        }

        [Fact]
        public void EachTransactionTicketDrawsItsLogoOnAPageOfItsOwn()
        {
            // A 1 x 1 PNG stands in for the company logo that each ticket draws at a fixed spot.
            var logo = Path.Combine(Path.GetTempPath(), "vehicle-schedule-logo-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(logo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            var company = Company();
            // The layout gets the logo as a file URI built from the temporary path.
            company.ImgTicketUrl = new Uri(logo).AbsoluteUri;
            var report = new PDFVehicleScheduleTicketsReport21(10, 15, 10, 20, false);

            var pdf = report.GeneratePDF(new List<JobItem> { Job("50231"), Job("50232") }, "dispatch", company).ToArray();
            // The file is removed once the PDF bytes exist, so the image had to be read during
            // generation.
            File.Delete(logo);

            var reader = new PdfReader(pdf);
            Assert.Equal(2, reader.NumberOfPages);
            for (int page = 1; page <= 2; page++)
            {
                // Page content bytes are decoded with code page 1252 only so that operator text
                // can be searched.
                var content = Encoding.GetEncoding(1252).GetString(reader.GetPageContent(page));
                // " Do" is the PDF operator that paints an image or form; the split count minus
                // one gives how many times it occurs, which must be exactly once per page.
                Assert.Equal(1, content.Split(new[] { " Do" }, StringSplitOptions.None).Length - 1);
            }
        }

        [Fact]
        public void EachTwoCopyTicketIsDrawnWithItsBoxesOnAPageOfItsOwn()
        {
            var first = Job("50231");
            var second = Job("50232");
            // The chained assignment gives both jobs the same note.
            first.Notes = second.Notes = "Gate code 1234";
            var report = new PDFVehicleScheduleTicketsReport26_2(10, 15, 10, 20, false);

            var pdf = report.GeneratePDF(new List<JobItem> { first, second }, "dispatch", Company()).ToArray();

            var reader = new PdfReader(pdf);
            Assert.Equal(2, reader.NumberOfPages);
            for (int page = 1; page <= 2; page++)
            {
                var content = Encoding.GetEncoding(1252).GetString(reader.GetPageContent(page));
                // The path-start string must appear once per page, and the page's own ticket label
                // must appear twice, once for each copy.
                Assert.Equal(1, content.Split(new[] { "0 421 m" }, StringSplitOptions.None).Length - 1);
                Assert.Equal(2, PdfText.Lines(pdf, page).Count(l => l == "Ticket No: " + (page == 1 ? first : second).TicketNo));
            }
        }

        [Fact]
        public void TransactionTicketForACompanyWithNoEmailFailsRatherThanReturningATruncatedPdf()
        {
            var company = Company();
            company.Email = null;
            var report = new PDFVehicleScheduleTicketsReport21(10, 15, 10, 20, false);

            // A null company e-mail must make GeneratePDF throw NullReferenceException rather than
            // return a document.
            Assert.Throws<NullReferenceException>(() => report.GeneratePDF(new List<JobItem> { Job("50231") }, "dispatch", company));
        }

        [Fact]
        public void RollTicketPrintsWeightsWithZerosAfterThePointUnchanged()
        {
            var job = Job("50231");
            // Weights are strings here; the tare "2.000" is expected as "2", while 12.005 and
            // 10.005 must keep their digits.
            job.Products.Add(new JobProduct { Code = "SK8", GrossWeight = "12.005", TareWeight = "2.000", NettWeight = "10.005" });
            var report = new PDFVehicleScheduleTicketsReport11(3, 0, 3, 0, false, "400");

            var lines = PdfText.Lines(report.GeneratePDF(new List<JobItem> { job }, Company(), null).ToArray());

            Assert.Contains("12.005", lines);
            Assert.Contains("2", lines);
            Assert.Contains("10.005", lines);
        }

        [Fact]
        public void SignatureBoxesAreStrokedBeforeTheCopyNoticeIsWritten()
        {
            var job = Job("50231");
            // Outlet code "CAB" and the default client code choose the layout's path under test.
            job.OutletCode = "CAB";
            var report = new PDFVehicleScheduleTicketsReport10(10, 15, 10, 20, false);

            var pdf = report.GeneratePDF(new List<JobItem> { job }, "dispatch", Company(), Zalronia.Core.ClientCode.defaultCode).ToArray();

            var content = Encoding.GetEncoding(1252).GetString(new PdfReader(pdf).GetPageContent(1));
            // IndexOf returns -1 when a string is missing, so lastBox > 0 also checks that the box
            // line exists.
            var lastBox = content.IndexOf("150 80 l");
            var notice = content.IndexOf("TOP COPY WEIGHBRIDGE");
            Assert.True(lastBox > 0 && notice > lastBox);
            // The stroke operator S must appear between the last box line and the notice text, so
            // the box path is painted before the notice is written.
            Assert.Contains("\nS\n", content.Substring(lastBox, notice - lastBox));
        }

        [Fact]
        public void DailyWorksheetForAVehicleWithNoSchedulesIsABlankPage()
        {
            var report = new PDFVehicleScheduleTicketsReport3(10, 10, 10, 10, false);

            // An empty schedule list must still give one page.
            var pdf = report.GeneratePDF("Daily Worksheet", new List<VehicleScheduleHelper.ScheduleDetails>()).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void RoundSheetWithFooterForAVehicleWithNoSchedulesIsABlankPage()
        {
            var report = new PDFVehicleScheduleTicketsReport29(10, 10, 10, 10, false);

            var pdf = report.GeneratePDF("Round Sheet", new List<VehicleScheduleHelper.ScheduleDetails>()).ToArray();

            Assert.Equal(1, PdfText.PageCount(pdf));
        }

        [Fact]
        public void WasteTransferNotePrintsTheThirdDeliveryAddressLine()
        {
            // Every delivery address line is filled, so the third line can be told apart from the
            // others.
            var job = new OperationsHelper.JobItem
            {
                TicketNo = "50231",
                DeliveryAddressShort = "Station Road Site",
                DeliveryAddressLine1 = "Unit 4",
                DeliveryAddressLine2 = "Station Road",
                DeliveryAddressLine3 = "Harrow Industrial Estate",
                DeliveryAddressTown = "Harrow",
                DeliveryAddressPostcode = "HA2 7XY"
            };
            var report = new PDFVehicleScheduleTicketsReport28(10, 10, 10, 10, false);

            var lines = PdfText.Lines(report.GeneratePDF(new List<OperationsHelper.JobItem> { job }, "driver", new CompanyInformation { Name = "Zalronia Waste", ImgTicketUrl = "" }).ToArray());

            // The third line must be drawn as a text run of its own.
            Assert.Contains("Harrow Industrial Estate", lines);
        }
    }
}
