using System;
using FenbeNia;
using Xunit;
using Zalronia.Reporting.Batch;

namespace Zalronia.Tests.Reporting
{
    public class BatchReportPdfTests
    {
        [Fact]
        public void TwoBatchReportsBuiltAtOnceEachShowTheirOwnTitle()
        {
            // Both reports are built before either generates, so a title kept in shared state
            // would show up in the wrong PDF.
            var first = new PDFBatchReport1(20, 60, 20, 40, false);
            var second = new PDFBatchReport1(20, 60, 20, 40, false);
            var batch = new BatchHelper.BatchHeader { BatchId = 7, BatchNo = 7, OrderNo = "PO-7", CreatedDate = new DateTime(2026, 3, 4) };
            // Ticket totals agree: nett 10 plus tax 2 is 12.
            batch.Tickets.Add(new BatchHelper.BatchTicketItem { TicketNo = "T100", Qty = 2m, Nett = 10m, Tax = 2m, SubTotal = 12m });

            byte[] firstPdf = first.GeneratePDF(batch, "Batch report one", null).ToArray();
            byte[] secondPdf = second.GeneratePDF(batch, "Batch report two", null).ToArray();

            Assert.Contains("Batch report one", PdfText.Lines(firstPdf));
            Assert.Contains("Batch report two", PdfText.Lines(secondPdf));
        }
    }
}
