using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;
using Zalronia.Reporting.Transactions;
using static FenbeNia.OutletTonnageHelper;

namespace Zalronia.Tests.Reporting
{
    public class OutletTonnageReportPdfTests
    {
        private static List<string> WithBritishCulture(System.Func<byte[]> generate)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                return PdfText.Lines(generate());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FormatCSummaryPrintsTonnesAndNetTotalUnderTheirHeaders()
        {
            var summary = new List<DataSummaryRow>
            {
                new DataSummaryRow { Outlet = "NTH", ProductGroup = "AGG", ActivityCode = "SAL", ProductCode = "T20", Product = "20mm Type 1", Transactions = 3, Qty = 3m, Tonnes = 41.3m, AvProdPrice = 12.5m, ProdRevenue = 516.25m, HaulageCost = 60m, HaulageSell = 90m, Tax = 103.25m, NetTotal = 606.25m }
            };

            var lines = WithBritishCulture(() => new PDFOutletTonnageReportFormatC(20, 20, 20, 20, false)
                .GeneratePDF("Outlet Tonnage", summary, new List<DataDRow>(), new Dictionary<string, string>(), true).ToArray());

            // Tonnes, then Av Prod Price, Prod Revenue, Haulage Cost, Haulage Sell and Net Total.
            Assert.Equal(new[] { "41", "£12.50", "£516.25", "£60.00", "£90.00", "£606.25" },
                         lines.SkipWhile(l => l != "20mm Type 1").Skip(2).Take(6));
        }

        [Fact]
        public void FormatCTotalRowSumsNetTotal()
        {
            var summary = new List<DataSummaryRow>
            {
                new DataSummaryRow { Outlet = "NTH", ProductGroup = "AGG", ActivityCode = "SAL", ProductCode = "T20", Product = "20mm Type 1", Transactions = 3, Qty = 3m, Tonnes = 41.3m, AvProdPrice = 12.5m, ProdRevenue = 516.25m, HaulageCost = 60m, HaulageSell = 90m, Tax = 103.25m, NetTotal = 606.25m },
                new DataSummaryRow { Outlet = "NTH", ProductGroup = "AGG", ActivityCode = "SAL", ProductCode = "T40", Product = "40mm Clean", Transactions = 1, Qty = 1m, Tonnes = 18.7m, AvProdPrice = 10m, ProdRevenue = 187m, HaulageCost = 20m, HaulageSell = 30m, Tax = 37.4m, NetTotal = 217m }
            };

            var lines = WithBritishCulture(() => new PDFOutletTonnageReportFormatC(20, 20, 20, 20, false)
                .GeneratePDF("Outlet Tonnage", summary, new List<DataDRow>(), new Dictionary<string, string>(), true).ToArray());

            // The grand total row ends with the Net Total column: 606.25 + 217.
            Assert.Equal("£823.25", lines.SkipWhile(l => l != "Total").Skip(6).First());
        }

        [Fact]
        public void RoyaltySummaryPrintsEachValueUnderItsHeader()
        {
            var summary = new List<DataSummaryRoyaltyRow>
            {
                new DataSummaryRoyaltyRow { Outlet = "NTH", ProductCode = "T20", Product = "20mm Type 1", Transactions = 2, Qty = 2m, Tonnes = 20m, AvProdPrice = 12.5m, ProdRevenue = 250m, Tax = 50m, NetTotal = 300m, RoyaltyPercent = 7m, RoyaltyUnitPrice = 1.5m }
            };

            var lines = WithBritishCulture(() => new Zalronia.Reporting.Transactions.Royalty.PDFOutletTonnageReport(20, 20, 20, 20, false)
                .GeneratePDF("Outlet Tonnage Royalty", summary, new List<DataDRowRoyaltyRow>(), new Dictionary<string, string>(), true, "").ToArray());

            // Av Prod Price, Prod Revenue, Net Total, then Royalty Unit Price and Royalty %.
            Assert.Equal(new[] { "£12.50", "£250.00", "£300.00", "1.5", "7" },
                         lines.SkipWhile(l => l != "20mm Type 1").Skip(4).Take(5));
        }
    }
}
