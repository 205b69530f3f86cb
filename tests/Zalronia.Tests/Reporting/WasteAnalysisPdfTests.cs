using System.Collections.Generic;
using Xunit;
using Zalronia.Reporting.Modules.Skip;
using static FenbeNia.Transactions.Reports.WasteAnalysisHelper;

namespace Zalronia.Tests.Reporting
{
    public class WasteAnalysisPdfTests
    {
        [Fact]
        public void WasteAnalysisWithItsPieAndColumnChartsMakesItsPdf()
        {
            var data = new WasteDataWrapper
            {
                RecycleOverview = new List<RecycleOverview> { new RecycleOverview { Description = "Mixed construction", TotalQuantity = 12m, TotalRecycleAmount = 9m, RecyclePercentage = 75m } },
                WasteTypesRemoved = new List<WasteTypeRemoved>
                {
                    new WasteTypeRemoved { Description = "Mixed construction", EWCcode = "17 09 04", Weight = 8.5m },
                    new WasteTypeRemoved { Description = "Soil and stones", EWCcode = "17 05 04", Weight = 3.5m }
                }
            };

            byte[] pdf = new PDFWasteAnalysis(20, 20, 20, 20, false).GeneratePDF("Waste Analysis", data, new Dictionary<string, string>()).ToArray();
            var lines = PdfText.Lines(pdf);

            Assert.Equal(3, PdfText.PageCount(pdf));
            Assert.Contains("Waste Recycling Overview", lines);
            Assert.Contains("Soil and stones", lines);
        }
    }
}
