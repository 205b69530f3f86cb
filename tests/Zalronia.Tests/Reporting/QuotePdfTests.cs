using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using FenbeNia;
using Xunit;
using Zalronia.Reporting.Quotes;

namespace Zalronia.Tests.Reporting
{
    public class QuotePdfTests
    {
        private static QuoteItemData Item(string code, decimal quantity, decimal ppu, decimal vat)
        {
            var nett = quantity * ppu;
            return new QuoteItemData
            {
                ProductCode = code,
                ProductDescription = code + " collection",
                UnitOfSaleDescription = "Lift",
                Quantity = quantity,
                PricePerUnit = ppu,
                Goods = nett,
                Nett = nett,
                VATAmount = vat,
                Total = nett + vat
            };
        }

        private static QuoteData Quote()
        {
            var quote = new QuoteData
            {
                QuoteNumber = 40712,
                AccountAddressName = "Harrow Building Supplies",
                AccountAddressLine1 = "4 Mill Lane",
                AccountAddressPostcode = "HA1 2AB",
                DeliveryAddressName = "Station Road Site",
                DeliveryAddressPostcode = "HA2 7XY"
            };
            quote.QuoteItems.Add(Item("SK8", 2, 180m, 72m));
            quote.QuoteItems.Add(Item("SK12", 1, 245.50m, 49.10m));
            quote.QuoteItems.Add(Item("GW1100", 4, 12.25m, 9.80m));
            return quote;
        }

        private static byte[] Generate(QuoteData quote)
        {
            var generator = new QuotePDFGenerator
            {
                CompanyInformation = new CompanyInformation { Name = "Zalronia Waste", ImgHeaderUrl = "" }
            };
            using (var stream = new MemoryStream())
            {
                generator.GeneratePDF(new List<QuoteData> { quote }, stream);
                return stream.ToArray();
            }
        }

        [Fact]
        public void QuoteShowsNumberCustomerItemsAndTotalsWithVat()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                var quote = Quote();
                var pdf = Generate(quote);
                var lines = PdfText.Lines(pdf);

                Assert.Contains("40712", lines);
                Assert.Contains("Harrow Building Supplies", lines);
                Assert.Contains("SK12", lines);
                // Nett 654.50, VAT 130.90, total 785.40: the sums over the items.
                Assert.Equal(new[] { "Nett:", "£654.50", "VAT:", "£130.90", "Total:", "£785.40" },
                             lines.SkipWhile(l => l != "Nett:").Take(6));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ItemsRunTwoToAPageWithTheTotalsOnAPageOfTheirOwn()
        {
            // Three items: items 1-2, item 3, then the totals.
            Assert.Equal(3, PdfText.PageCount(Generate(Quote())));
        }
    }
}
