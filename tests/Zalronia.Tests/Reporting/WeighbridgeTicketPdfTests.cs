using System.Collections.Generic;
using System.Drawing;
using FenbeNia;
using iTextSharp.text.pdf;
using Xunit;
using Zalronia.Reporting.Tickets.RollPrinters;
using static FenbeNia.RollPrinterHelper;

namespace Zalronia.Tests.Reporting
{
    public class WeighbridgeTicketPdfTests
    {
        /// <summary>
        /// Gross is the fixed tare of 11.20 plus net, to two places. For example, net "8.40" gives
        /// gross "19.60".
        /// </summary>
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
            // 19.60 is the gross of the first item: 11.20 + 8.40.
            Assert.Contains("19.60", lines);
        }

        [Fact]
        public void EachTicketWithoutPhotosStartsOnItsOwnPage()
        {
            var tickets = new List<PdfTicket>
            {
                new PdfTicket { TicketNo = "WB-7741", AccountName = "Harrow Building Supplies", TicketItems = new List<PdfTicketItem> { Item("HARDCORE", "8.40", "£12.50", "£105.00") } },
                new PdfTicket { TicketNo = "WB-7742", AccountName = "Harrow Building Supplies", TicketItems = new List<PdfTicketItem> { Item("SOIL", "3.10", "£18.00", "£55.80") } }
            };
            var company = new CompanyInformation { Name = "Northvale Recycling", ImgTicketUrl = "" };

            var pdf = new EmailPDFTicket29(10, 15, 10, 0, false).GeneratePDF(tickets, "", company).ToArray();

            // Lines(pdf, page) reads a single page, so these checks place each ticket on its own
            // page.
            Assert.Contains("Ticket No: WB-7741", PdfText.Lines(pdf, 1));
            Assert.DoesNotContain("Ticket No: WB-7742", PdfText.Lines(pdf, 1));
            Assert.Contains("Ticket No: WB-7742", PdfText.Lines(pdf, 2));
        }

        [Fact]
        public void NonFerrousTicketPrintsAnEwcDescriptionThatHasNoCode()
        {
            var item = Item("COPPER", "0.40", "£5.00", "£2.00");
            // EWCDescription is set and no EWC code is, so the description must print without a
            // code beside it.
            item.EWCDescription = "Copper, bronze, brass";
            var ticket = new PdfTicket { TicketNo = "NF-310", AccountName = "Harrow Metals", TicketItems = new List<PdfTicketItem> { item } };
            var company = new CompanyInformation { Name = "Northvale Recycling", ImgRollPrinterHeaderUrl = "" };

            var pdf = new Zalronia.Reporting.Tickets.RollPrinters.NonFerrous.PDFTicket1(3, 0, 3, 0, false, "600").GeneratePDF(new List<PdfTicket> { ticket }, company, "", false).ToArray();

            Assert.Contains("Copper, bronze, brass", PdfText.Lines(pdf));
        }

        [Fact]
        public void ConveyanceNotePrintsEachTicketOfABatchOnAPageOfItsOwn()
        {
            PdfTicket Note(string ticketNo)
            {
                return new PdfTicket { TicketNo = ticketNo, AccountName = "Harrow Building Supplies", TicketItems = new List<PdfTicketItem> { new PdfTicketItem { ProductDescription = "HARDCORE", Quantity = "8.40", Unit = "TONNE" } } };
            }
            var company = new CompanyInformation { Name = "Hillcrest Materials", ImgTicketUrl = "" };

            // PDFTicket10 is the layout the ticket helper picks for BrabeRioTen, one call per batch.
            var pdf = new PDFTicket10(3, 0, 3, 0, false, "250").GeneratePDF(new List<PdfTicket> { Note("CN-101"), Note("CN-102") }, company, "").ToArray();

            // Two tickets in one call must give exactly two pages.
            Assert.Equal(2, PdfText.PageCount(pdf));
        }

        [Fact]
        public void RollTicketPrintsAnItemWithAnEwcDescriptionButNoEwcCode()
        {
            var ticket = new PdfTicket
            {
                TicketNo = "WB-7742",
                GrossWeight = "19600.00",
                TareWeight = "11200.00",
                TicketItems = new List<PdfTicketItem> { new PdfTicketItem { ProductDescription = "MIXED WASTE", EWCDescription = "Mixed construction waste", NetWeight = "8400.00", NetWeightValue = 8400 } },
                AssociatedImagesRaw = new List<byte[]>()
            };
            var company = new CompanyInformation { Name = "Zalronia Waste", VatNo = "GB 123 4567 89", WasteCarrierNo = "CBDU9876" };

            // PDFTicket92 is the layout the ticket helper picks for DalveDor.
            var lines = PdfText.Lines(new PDFTicket92(3, 0, 3, 0, false, "250", true).GeneratePDF(new List<PdfTicket> { ticket }, company, "", true).ToArray());

            Assert.Contains("Mixed construction waste", lines);
        }

        [Fact]
        public void EmailedRollTicketOfAnEventTypeWithoutImagesIsStillPrinted()
        {
            // Only cash, material and empty tickets carry a list of associated images.
            var ticket = new PdfTicket
            {
                TicketNo = "WB-7744",
                GrossWeight = "19600.00",
                TareWeight = "11200.00",
                TicketItems = new List<PdfTicketItem> { new PdfTicketItem { ProductDescription = "STEEL", NetWeight = "8400.00", NetWeightValue = 8400 } }
            };
            var company = new CompanyInformation { Name = "Zalronia Waste", VatNo = "GB 123 4567 89" };

            // AssociatedImagesRaw is left unset here, and the ticket must still print.
            var lines = PdfText.Lines(new PDFTicket92(3, 0, 3, 0, false, "250", true).GeneratePDF(new List<PdfTicket> { ticket }, company, "", true).ToArray());

            Assert.Contains("STEEL", lines);
        }

        [Fact]
        public void WeighbridgeTicketPrintsASignatureOnAClearBackground()
        {
            // A signature as the handheld sends it: a dark stroke on a transparent background.
            var signature = new Bitmap(40, 20);
            // New Bitmap(w, h) is 32-bit ARGB with every pixel transparent. This draws a 30-pixel
            // stroke across row 10 and leaves the rest clear.
            for (int x = 5; x < 35; x++)
            {
                signature.SetPixel(x, 10, Color.Black);
            }
            // TicketItems is empty, so the signature is the only image the ticket can draw.
            var ticket = new PdfTicket { TicketNo = "WB-7743", Date = new System.DateTime(2026, 12, 13), DriverSignature = signature, TicketItems = new List<PdfTicketItem>() };
            var company = new CompanyInformation { Name = "Zalronia Waste", ImgRollPrinterHeaderUrl = "" };

            // PDFTicket26 is the layout the ticket helper picks for TTR.
            var pdf = new PDFTicket26(3, 30, 3, 0, false, "370").GeneratePDF(new List<PdfTicket> { ticket }, company, "", false).ToArray();

            var reader = new PdfReader(pdf);
            var images = 0;
            // Walk every object in the cross-reference table to find image XObjects, whatever page
            // they sit on.
            for (int i = 0; i < reader.XrefSize; i++)
            {
                if (reader.GetPdfObject(i) is PrStream stream && PdfName.Image.Equals(stream.GetAsName(PdfName.Subtype)))
                {
                    images++;
                    var samples = PdfReader.GetStreamBytes(stream);
                    // The samples are read as RGB triples, and p + 2 < Length skips a trailing
                    // partial triple.
                    for (int p = 0; p + 2 < samples.Length; p += 3)
                    {
                        Assert.False(samples[p] == 255 && samples[p + 1] == 0 && samples[p + 2] == 0, "a transparent pixel printed red");
                    }
                }
            }
            // Exactly one image is expected, the signature, since the header image URL is empty.
            Assert.Equal(1, images);
        }
    }
}
