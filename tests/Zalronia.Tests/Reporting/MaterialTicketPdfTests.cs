using System.Collections.Generic;
using Xunit;
using Zalronia.Reporting.Modules.Material.Tickets;
using static FenbeNia.MaterialJobHelper;

namespace Zalronia.Tests.Reporting
{
    public class MaterialTicketPdfTests
    {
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

            Assert.Contains("Ticket No: 70002", lines);
            Assert.Contains("Waiting Time: No", lines);
        }

        [Fact]
        public void EachTicketGetsItsHeaderWhenASecondTicketIsBuiltAlongside()
        {
            var first = new PDFMaterialTicket1(10, 15, 10, 0, false);
            var second = new PDFMaterialTicket1(10, 15, 10, 0, false);

            var lines = PdfText.Lines(first.GeneratePDF("Material Ticket", Jobs("True", "70001")).ToArray());
            second.GeneratePDF("Material Ticket", Jobs("True", "70002"));

            Assert.Contains("Material Ticket", lines);
            Assert.Contains("Ticket No: 70001", lines);
        }
    }
}
