using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using FenbeNia;
using Xunit;
using Zalronia.Reporting;
using Zalronia.Reporting.Finance.Invoice;

namespace Zalronia.Tests.Reporting
{
    public class InvoiceLayoutPdfTests
    {
        private static PDFInvoiceBase.PDFInvoiceItem Invoice(long id, params PDFInvoiceBase.PDFInvoiceItem.Product[] products)
        {
            var nett = products.Sum(a => a.Net);
            return new PDFInvoiceBase.PDFInvoiceItem { InvoiceId = id, AccountNo = "HBS001", InvoiceDate = new DateTime(2026, 12, 14), InvType = PDFBase.InvoiceType.Arrears, Products = products.ToList(), Nett = nett, VatRate = 20m, Vat = nett / 5, Total = nett * 1.2m };
        }

        private static List<string> Render(Func<List<PDFInvoiceBase.PDFInvoiceItem>, CompanyInformation, System.IO.MemoryStream> generate, params PDFInvoiceBase.PDFInvoiceItem[] invoices)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                return PdfText.Lines(generate(invoices.ToList(), new CompanyInformation { Name = "Zalronia Waste", ImgHeaderUrl = "" }).ToArray());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CreditNoteWithoutAnOriginalInvoiceShowsEveryLineInLayout25()
        {
            var credit = Invoice(310490, Enumerable.Range(1, 6).Select(n => InvoicePdfTests.Line("5040" + n, "8 yard skip " + n, 1, 180m)).ToArray());
            credit.CreditNote = true;

            var lines = Render((items, sender) => new PDFInvoiceHelper25(20, 20, 20, 20).GeneratePDF("Credit Note", items, sender, new PDFInvoiceBase.ExtraSettings(), PDFBase.FormatType.Email), credit);

            Assert.All(Enumerable.Range(1, 6), n => Assert.Contains("5040" + n, lines));
        }

        [Fact]
        public void InvoiceAndCreditNoteShowTheirProductLinesInLayout28()
        {
            var invoice = Invoice(310491, InvoicePdfTests.Line("50411", "8 yard skip", 1, 180m), InvoicePdfTests.Line("50412", "8 yard skip", 1, 180m), InvoicePdfTests.Line("50416", "12 yard skip", 1, 245.50m));
            invoice.OutputGrouping = 1;
            var credit = Invoice(310492, InvoicePdfTests.Line("50413", "6 yard skip", 1, 150m));
            credit.CreditNote = true;
            foreach (var item in new[] { invoice, credit })
            {
                item.TicketDetails = new List<global::FenbeNia.Transactions.TransactionSkipReportHelper.TransactionOut>();
                item.TicketsItems = new List<global::FenbeNia.Transactions.TransactionSkipReportHelper.TransactionItemOut>();
            }
            try
            {
                var lines = Render((items, sender) => new PDFInvoiceHelper28(20, 20, 20, 20).GeneratePDF("Invoice", items, sender, new PDFInvoiceBase.ExtraSettings(), PDFBase.FormatType.Email), invoice, credit);

                Assert.Contains("2 Tickets, Lift - 8 yard skip - Mixed construction", lines);
                Assert.Contains("Ticket: 50416, Lift - 12 yard skip - Mixed construction", lines);
                Assert.Contains("Ticket: 50413, Lift - 6 yard skip - Mixed construction", lines);
                Assert.Contains("£245.50", lines);
            }
            finally
            {
                PDFBase.AttachTicketsGlobal = false;
            }
        }

        [Fact]
        public void SecondInvoiceWithTicketsAttachedShowsItsOwnTotalsInLayout5()
        {
            PDFBase.AttachTickets = true;
            try
            {
                var lines = Render((items, sender) => new PDFInvoiceHelper5(20, 20, 20, 20).GeneratePDF("Invoice", items, sender, new PDFInvoiceBase.ExtraSettings(), PDFBase.FormatType.Email),
                                   Invoice(310493, InvoicePdfTests.Line("50414", "8 yard skip", 1, 100m)), Invoice(310494, InvoicePdfTests.Line("50415", "12 yard skip", 1, 300m)));

                Assert.Single(lines, "£120.00");
                Assert.Single(lines, "£360.00");
            }
            finally
            {
                PDFBase.AttachTickets = false;
            }
        }
    }
}
