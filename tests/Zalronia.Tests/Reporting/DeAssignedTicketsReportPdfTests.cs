using System.Collections.Generic;
using Xunit;
using Zalronia.Reporting.Tickets;
using static FenbeNia.OperationsHelper;

namespace Zalronia.Tests.Reporting
{
    public class DeAssignedTicketsReportPdfTests
    {
        [Fact]
        public void ItemWithoutDeliveryAddressNameKeepsItsRowInTheTable()
        {
            // DeliveryAddressName is null; the row must still be written, checked by its ticket
            // number and reason.
            var items = new List<JobItem>
            {
                new JobItem { OrderNo = "S-1187", TicketNo = "WB-7741", DeliveryAddressName = null, Product = "HARDCORE", UnitOfSale = "TONNE", Price = "12.50", DeAssignReason = "Vehicle breakdown", Vehicle = "WX19 KLM" }
            };

            var pdf = new PDFDeAssignedTicketsReport(10, 15, 10, 15, false).GeneratePDF("De-Assigned Tickets", items, new Dictionary<string, string>()).ToArray();
            var lines = PdfText.Lines(pdf);

            Assert.Contains("WB-7741", lines);
            Assert.Contains("Vehicle breakdown", lines);
        }
    }
}
