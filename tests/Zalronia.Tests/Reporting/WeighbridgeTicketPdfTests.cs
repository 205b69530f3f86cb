using System.Collections.Generic;
using Xunit;
using Zalronia.Reporting.Tickets.RollPrinters;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Tests.Reporting
{
    public class WeighbridgeTicketPdfTests
    {
        private static PdfTicketItem Item(string product, string net, string ppu, string total)
        {
            return new PdfTicketItem { Product = product, Unit = "TONNE", Container = "Bulk", Quantity = "1", TareWeight = "11.20", GrossWeight = (11.20m + decimal.Parse(net)).ToString("0.00"), NetWeight = net, PPU = ppu, TotalPrice = total };
        }

        [Fact]
        public void WeighbridgeTicketShowsTicketCustomerAndEveryItemsNetTotal()
        {
            var ticket = new PdfTicket
            {
                TicketNo = "WB-7741",
                Vehicle = "WX19 KLM",
                Driver = "D. Okafor",
                AccountName = "Harrow Building Supplies",
                AccountAddressPostcode = "HA1 2AB",
                DeliveryAddressName = "Station Road Site",
                TicketItems = new List<PdfTicketItem>
                {
                    Item("HARDCORE", "8.40", "£12.50", "£105.00"),
                    Item("SOIL", "3.10", "£18.00", "£55.80")
                }
            };

            // EmailPDFTicket1 is the weighbridge layout the ticket helper falls back to.
            var pdf = new EmailPDFTicket1(3, 0, 3, 0, false).GeneratePDF(new List<PdfTicket> { ticket }, "").ToArray();
            var lines = PdfText.Lines(pdf);

            Assert.Contains("Weighbridge Ticket", lines);
            Assert.Contains("Ticket No: WB-7741", lines);
            Assert.Contains("Harrow Building Supplies", lines);
            Assert.Contains("Net Total", lines);
            Assert.Contains("£105.00", lines);
            Assert.Contains("£55.80", lines);
            Assert.Contains("19.60", lines);
        }
    }
}
