/*
 * Checks single details across material, contract, text and schedule layouts: a tare worked out
 * from gross and net, the delivered-time cell, the invoice address box, a ticket number that
 * appears only once, and a signature table on each page. The PDF tests read their output back
 * through PdfText and share the company record from MaterialTicketPdfTests.Company().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.Reporting.Modules.Material.Tickets;
using Zalronia.Reporting.Modules.Trade;
using Zalronia.Reporting.Tickets.RollPrinters;
using Zalronia.Reporting.Tickets.RoundSheets;
using static FenbeNia.MaterialJobHelper;
using static FenbeNia.RollPrinterHelper;
using static FenbeNia.VehicleScheduleHelper;

namespace Zalronia.Tests.Reporting
{
    public class TicketLayoutPdfTests
    {
        [Fact]
        public void RollTicketForAJobWithNoItemsShowsGrossLessNetAsTheTare()
        {
            // With no items the tare must be derived: gross 18000 minus net 11000 gives 7000.
            var job = new MaterialJobDetails { TicketNo = "70001", Date = "13/12/2026", TipGrossWeight = 18000, TipNetWeight = 11000 };

            var lines = PdfText.Lines(new PDFMaterialTicket15_2(3, 0, 3, 0, false, "567").GeneratePDF("Material Ticket", new List<MaterialJobDetails> { job }, MaterialTicketPdfTests.Company(), null).ToArray());

            Assert.Contains("7000", lines);
            // Assert.Single requires the net weight to be drawn exactly once as its own run.
            Assert.Single(lines, "11000");
        }

        [Fact]
        public void MaterialTicketDeliveredCellShowsTheDeliveryTime()
        {
            var job = new MaterialJobDetails { TicketNo = "70001", Date = "13/12/2026", TimeCollected = "09:15", TimeDelivered = "14:30" };

            // Both layouts get the same job and must draw the same two exact runs; note that
            // "Delivered" has no colon while "Collected:" does.
            foreach (var pdf in new[] { new PDFMaterialTicket2(10, 15, 10, 0, false, MaterialTicketPdfTests.Company()).GeneratePDF("Material Ticket", new List<MaterialJobDetails> { job }),
                new PDFMaterialTicketEmail5(10, 15, 10, 0, false, MaterialTicketPdfTests.Company()).GeneratePDF("Material Ticket", new List<MaterialJobDetails> { job }) })
            {
                var lines = PdfText.Lines(pdf.ToArray());

                Assert.Contains("Collected: 09:15", lines);
                Assert.Contains("Delivered 14:30", lines);
            }
        }

        [Fact]
        public void CustomerContractInvoiceAddressBoxShowsTheAccountAddress()
        {
            // The account address and the site address differ, so the box must take its lines from
            // the account fields.
            var contract = new PDFContractItem
            {
                ContractNo = "4410",
                Account = "HBS01",
                AccountAddLn1 = "1 Invoice Lane",
                AccountAddPostcode = "HA1 2AB",
                Address = new Zalronia.Reporting.PDFBase.Address { Address1 = "Station Road Site", Postcode = "HA2 7XY" },
                ContractItems = new List<PDFContractItem.TradeItem>()
            };

            var lines = PdfText.Lines(new PDFContractHelper1(10, 15, 10, 20, false).GeneratePDF("Contract", new List<PDFContractItem> { contract }, MaterialTicketPdfTests.Company(), false).ToArray());

            Assert.Contains(lines, l => l.Contains("1 Invoice Lane"));
            Assert.Contains(lines, l => l.Contains("HA1 2AB"));
        }

        [Fact]
        public void TextTicketTextareaHoldsTheTicketOnce()
        {
            var ticket = new PdfTicket { BatchTicketNo = "BT-5521", Date = new DateTime(2026, 12, 13), Vehicle = "WX19 KLM" };

            var html = new TXTTicket10_2().GetTicketText(new List<PdfTicket> { ticket }, new TextTicketSettings { FontSize = "10pt" });

            // Splitting on the ticket number gives one more piece than it has occurrences; after
            // Skip(1), Single demands exactly one occurrence anywhere in the HTML.
            Assert.Single(html.Split(new[] { "BT-5521" }, StringSplitOptions.None).Skip(1));
        }

        [Fact]
        public void DriversWorksheetPrintsEachSchedulesSignatureTableOnItsOwnPage()
        {
            // Two schedules, each with one job, so each should fill exactly one page.
            var schedules = new List<ScheduleDetails>();
            foreach (var ticketNo in new[] { "50231", "50232" })
            {
                var schedule = new ScheduleDetails { DateRaw = new DateTime(2026, 12, 13), Vehicle = "WX19 KLM", Driver = "D. Okafor" };
                schedule.Jobs.Add(new OperationsHelper.JobItem { TicketNo = ticketNo, ActivityCode = "", Product = "SK8", AccountName = "Harrow Building Supplies" });
                schedules.Add(schedule);
            }

            var pdf = new PDFVehicleScheduleTicketsReport26(10, 15, 10, 20, false).GeneratePDF("Drivers Worksheet", schedules).ToArray();

            // Both pages must carry a run starting with "Drivers Signature", so the second
            // schedule's table is not left on the first page.
            Assert.Equal(2, PdfText.PageCount(pdf));
            Assert.Contains(PdfText.Lines(pdf, 1), l => l.StartsWith("Drivers Signature"));
            Assert.Contains(PdfText.Lines(pdf, 2), l => l.StartsWith("Drivers Signature"));
        }
    }
}
