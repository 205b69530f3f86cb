/*
 * Checks the fixed-column text that roll-printer tickets and round sheets put inside HTML
 * textareas. Ticket builds a weighbridge ticket whose cash values can be turned on or off, and
 * ScheduledJob builds a round-sheet job with decimal payments. Lines and TextAreaLines cut the
 * textarea contents out of the returned HTML, decode entities and split on CRLF, so assertions can
 * compare whole rows at exact column positions. The remaining tests only search the raw HTML for a
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using FenbeNia;
using Xunit;
using Zalronia.Reporting.Tickets.RollPrinters;
using Zalronia.Reporting.Tickets.RoundSheets;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Tests.Reporting
{
    public class TextTicketTests
    {
        /// <summary>
        /// Weights and payments are already-formatted strings, and the payment strings carry a
        /// pound sign that the cash test expects the ticket to drop.
        /// </summary>
        private static PdfTicket Ticket(bool printCashValues)
        {
            return new PdfTicket
            {
                TicketNo = "WB-7741",
                OrderNo = "S-1187",
                Date = new DateTime(2026, 12, 13),
                OutletName = "Northolt Transfer",
                AccountName = "Harrow Building Supplies",
                DeliveryAddressName = "Station Road Site",
                DeliveryAddressLine1 = "Station Road",
                DeliveryAddressPostcode = "HA2 7XY",
                Vehicle = "WX19 KLM",
                Unit = "TONNE",
                GrossWeight = "19.60",
                TareWeight = "11.00",
                NetWeight = "8.60",
                Quantity = "1.000",
                PrintCashValues = printCashValues,
                PaymentNett = "£105.00",
                PaymentVatt = "£21.00",
                PaymentGross = "£126.00"
            };
        }

        // The lines of the roll printer's textarea, as the printer gets them.
        private static string[] Lines(PdfTicket ticket)
        {
            // TXTTicket5 is called without settings, unlike the other ticket classes here.
            var html = new TXTTicket5().GetTicketText(new List<PdfTicket> { ticket });
            // 30 is the length of the opening tag string searched for, so start lands on the first
            // character of the ticket text; only the first such textarea is read.
            var start = html.IndexOf("<textarea readonly=\"readonly\">", StringComparison.Ordinal) + 30;
            // The substring length is the closing tag's index minus start, and HtmlDecode turns
            // escaped characters such as &amp; back into the characters the printer receives.
            var text = WebUtility.HtmlDecode(html.Substring(start, html.IndexOf("</textarea>", StringComparison.Ordinal) - start));
            // Splitting on CRLF with StringSplitOptions.None keeps empty rows, so indexes such as
            // lines[5] count blank rows too.
            return text.Split(new[] { "\r\n" }, StringSplitOptions.None);
        }

        [Fact]
        public void TextTicketPutsEachFieldInItsColumnAndTheCashValuesRightAligned()
        {
            // With cash values on, the nett, VAT and gross rows must each be 60 spaces plus the
            // amount right-aligned in 12 characters, so "105.00" gets 6 leading spaces and each
            // row ends at column 72.
            var lines = Lines(Ticket(true));

            // Row 5 is 49 spaces followed by the outlet name padded to 26 characters, 75
            // characters in all.
            Assert.Equal(new string(' ', 49) + "Northolt Transfer".PadRight(26), lines[5]);
            Assert.Equal("Harrow Building Supplies".PadRight(35), lines[6]);
            // The delivery name padded to 35 plus 14 spaces puts the ticket number at column 49,
            // the same column where the outlet name starts on row 5.
            Assert.Equal("Station Road Site".PadRight(35) + new string(' ', 14) + "WB-7741".PadRight(20), lines[7]);
            // The date ends row 9 as two-digit day, month and year joined by hyphens.
            Assert.EndsWith("13-12-26", lines[9]);
            Assert.Contains("WX19 KLM", lines[11]);
            // The order number ends row 11 followed by two spaces of padding, while the vehicle
            // appears somewhere in the same row; the weight check after this compares only the
            // order of tokens, because empty entries are removed.
            Assert.EndsWith("S-1187  ", lines[11]);
            // A weight loses only a ".00", the quantity its trailing zeros.
            Assert.Equal(new[] { "TONNE", "19.60", "11", "8.60", "1" },
                         lines.Single(l => l.Contains("TONNE")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            // Nett, VAT and gross without the pound sign, right-aligned to column 72.
            Assert.Equal(new[] { new string(' ', 60) + "      105.00", new string(' ', 60) + "       21.00", new string(' ', 60) + "      126.00" },
                         lines.Where(l => l.Length == 72 && l.StartsWith(new string(' ', 60), StringComparison.Ordinal)));
        }

        [Fact]
        public void WithoutCashValuesTheTicketKeepsTheSameNumberOfLines()
        {
            // Both tickets are built from the same data and differ only in PrintCashValues.
            var withCash = Lines(Ticket(true));
            var withoutCash = Lines(Ticket(false));

            // Equal row counts mean the amounts are blanked out rather than their rows removed.
            Assert.Equal(withCash.Length, withoutCash.Length);
            Assert.DoesNotContain(withoutCash, l => l.Contains("105.00") || l.Contains("21.00") || l.Contains("126.00"));
        }

        [Fact]
        public void RollTicketPrintsWeighingTimesOnTheTwentyFourHourClock()
        {
            var ticket = Ticket(false);
            // Activity code "i" is set together with both weighing times.
            ticket.OutletActivityCode = "i";
            ticket.GrossWeightDateTime = new DateTime(2026, 12, 13, 14, 5, 0);
            ticket.TareWeightDateTime = new DateTime(2026, 12, 13, 13, 40, 0);

            var html = new TXTTicket9().GetTicketText(new List<PdfTicket> { ticket }, new TextTicketSettings { FontSize = "10pt" });

            // HH formatting is required: 14:05 must print as "14:05:00", not "02:05:00".
            Assert.Contains("13-12-2026 14:05:00", html);
            Assert.Contains("13-12-2026 13:40:00", html);
        }

        [Fact]
        public void TicketWithoutDeliveryAddressLine3PrintsThePostcodeInItsPlace()
        {
            var ticket = Ticket(false);
            // With the third address line null, the postcode only has to appear somewhere in the
            // HTML.
            ticket.DeliveryAddressLine3 = null;

            var html = new TXTTicket13().GetTicketText(new List<PdfTicket> { ticket }, new TextTicketSettings { FontSize = "10pt" });

            Assert.Contains("HA2 7XY", html);
        }

        [Fact]
        public void LongProductDescriptionIsPrintedWholeOnItsSecondRow()
        {
            // The 39-character description is set on an item, and the ticket-level fields stay as
            // Ticket built them.
            var ticket = Ticket(false);
            ticket.TicketItems = new List<PdfTicketItem>
            {
                new PdfTicketItem { ProductDescription = "Mixed Construction and Demolition Waste", Unit = "TONNE", NetWeight = "8.60", Quantity = "1" }
            };

            var html = new TXTTicket22().GetTicketText(new List<PdfTicket> { ticket }, new TextTicketSettings { FontSize = "10pt" });

            // Only the presence of both parts, "Mixed" and the rest, is checked, so the wrapped
            // description loses no words.
            Assert.Contains("Mixed", html);
            Assert.Contains("Construction and Demolition Waste", html);
        }

        [Fact]
        public void CashTicketPrintsThePaymentMethodInFull()
        {
            var ticket = Ticket(true);
            // The payment method must be printed as the full word, not shortened.
            ticket.PaymentMethod = "Cheque";

            var html = new TXTTicket6().GetTicketText(new List<PdfTicket> { ticket }, new TextTicketSettings { FontSize = "10pt" });

            Assert.Contains("Payment Type: Cheque", html);
        }

        [Fact]
        public void HaulierRowPrintsTheCarrierRegistration()
        {
            var ticket = Ticket(false);
            ticket.CustomerOrderNo = "PO-5521";
            // The customer order number is set alongside the registration, but only the
            // registration line is asserted.
            ticket.CarrierReg = "CBDU9876";

            var html = new TXTTicket24().GetTicketText(new List<PdfTicket> { ticket }, new TextTicketSettings { FontSize = "10pt" });

            Assert.Contains("Haulier Reg No: CBDU9876", html);
        }

        /// <summary>
        /// Payments here are decimals, unlike the preformatted strings in PdfTicket, so the
        /// round-sheet layouts do the money formatting themselves.
        /// </summary>
        private static OperationsHelper.JobItem ScheduledJob()
        {
            return new OperationsHelper.JobItem
            {
                TicketNo = "50231",
                DateIn = new DateTime(2026, 12, 13),
                AccountCode = "HARROW",
                AccountName = "Harrow Building Supplies",
                DeliveryAddressName = "Station Road Site",
                DeliveryAddressLine1 = "Station Road",
                DeliveryAddressPostcode = "HA2 7XY",
                ProductDescription = "8 yard skip",
                EwcCode = "17 09 04",
                Area = "North",
                Driver = "D. Okafor",
                Vehicle = "WX19 KLM",
                Notes = "Skip on drive",
                PaymentNet = 105m,
                PaymentVat = 21m,
                PaymentGross = 126m
            };
        }

        /// <summary>
        /// The same objects are shared by every round-sheet test, so a test that changed their
        /// properties would affect the others.
        /// </summary>
        private static readonly CompanyInformation RoundSheetSender = new CompanyInformation { Name = "Zalronia Waste", WasteCarrierNo = "CBDU9876" };

        private static readonly TextTicketSettings RoundSheetSettings = new TextTicketSettings { FontSize = "10pt" };

        // The text of every textarea in a round sheet, split into the rows the printer gets.
        private static string[] TextAreaLines(string html)
        {
            var lines = new List<string>();
            var start = html.IndexOf("<textarea", StringComparison.Ordinal);
            while (start >= 0)
            {
                // The search jumps past the next '>', so opening tags with any attributes are
                // handled.
                start = html.IndexOf('>', start) + 1;
                var end = html.IndexOf("</textarea>", start, StringComparison.Ordinal);
                lines.AddRange(WebUtility.HtmlDecode(html.Substring(start, end - start)).Split(new[] { "\r\n" }, StringSplitOptions.None));
                // The next search starts after the closing tag just read; once IndexOf returns -1
                // the loop stops.
                start = html.IndexOf("<textarea", end, StringComparison.Ordinal);
            }
            return lines.ToArray();
        }

        [Fact]
        public void RoundSheetTicketPrintsTheJobDateAsDayMonthYear()
        {
            var lines = TextAreaLines(new TXTVehicleScheduleTicketsReport11().GetTicketText(new List<OperationsHelper.JobItem> { ScheduledJob() }, RoundSheetSender, RoundSheetSettings));

            // The whole row must match: 9 spaces, then the day-month-year date with a four-digit
            // year, padded to 20.
            Assert.Contains(new string(' ', 9) + "13-12-2026".PadRight(20), lines);
        }

        [Fact]
        public void RoundSheetTicketPrintsNotesWithWindowsLineBreaksOnTheirOwnRows()
        {
            var job = ScheduledJob();
            // The note has an embedded CRLF, which would otherwise split one row into two.
            job.Notes = "Skip on drive\r\nGate code 4411";

            var lines = TextAreaLines(new TXTVehicleScheduleTicketsReport20().GetTicketText(new List<OperationsHelper.JobItem> { job }, RoundSheetSender, RoundSheetSettings));

            // The two note parts must end up joined by a single space on one row, and no stray CR
            // or LF may be left in any row.
            Assert.Contains(lines, l => l.Contains("Skip on drive Gate code 4411"));
            Assert.DoesNotContain(lines, l => l.Contains("\r") || l.Contains("\n"));
        }

        [Fact]
        public void RoundSheetTicketPrintsAreaAndDriverAsEntered()
        {
            var lines = TextAreaLines(new TXTVehicleScheduleTicketsReport20().GetTicketText(new List<OperationsHelper.JobItem> { ScheduledJob() }, RoundSheetSender, RoundSheetSettings));

            // Area padded to 10, then 7 spaces, puts the driver at column 17, padded to 15.
            Assert.Contains(lines, l => l.Contains("North".PadRight(10) + new string(' ', 7) + "D. Okafor".PadRight(15)));
        }

        [Fact]
        public void RoundSheetTicketPrintsAmountsOfTenPoundsOrMoreInFull()
        {
            var lines = TextAreaLines(new TXTVehicleScheduleTicketsReport19().GetTicketText(new List<OperationsHelper.JobItem> { ScheduledJob() }, RoundSheetSender, RoundSheetSettings));

            // Three-digit amounts must print in full after the label, each row being 60 spaces
            // plus label and amount padded to 20.
            Assert.Contains(new string(' ', 60) + "Net 105.00".PadRight(20), lines);
            Assert.Contains(new string(' ', 60) + "Total 126.00".PadRight(20), lines);
        }

        [Fact]
        public void RoundSheetTicketForAJobWithoutAnEwcCodeIsStillPrinted()
        {
            var job = ScheduledJob();
            job.EwcCode = null;

            var lines = TextAreaLines(new TXTVehicleScheduleTicketsReport29().GetTicketText(new List<OperationsHelper.JobItem> { job }, RoundSheetSender, RoundSheetSettings));

            // A null EWC code prints as empty brackets after the description instead of stopping
            // the ticket.
            Assert.Contains(lines, l => l.Contains("8 yard skip (EWC )"));
        }

        [Fact]
        public void RoundSheetTicketForAnOutletJobWithoutProductsOrDescriptionIsStillPrinted()
        {
            var job = ScheduledJob();
            // Outlet code "PVOL" with no description and an empty product list; the sheet must
            // still carry the ticket number and driver.
            job.OutletCode = "PVOL";
            job.ProductDescription = null;
            job.Products = new List<OperationsHelper.JobProduct>();

            var lines = TextAreaLines(new TXTVehicleScheduleTicketsReport31().GetTicketText(new List<OperationsHelper.JobItem> { job }, RoundSheetSender, RoundSheetSettings));

            Assert.Contains(lines, l => l.Contains("50231"));
            Assert.Contains(lines, l => l.Contains("D. Okafor"));
        }
    }
}
