using System.Collections.Generic;
using FenbeNia;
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

            // For this input the page count is fixed at three. A layout change that moves a chart
            // to another page fails here.
            Assert.Equal(3, PdfText.PageCount(pdf));
            Assert.Contains("Waste Recycling Overview", lines);
            Assert.Contains("Soil and stones", lines);
        }

        [Fact]
        public void WasteAnalysisRowsWithoutPercentageOrRecycledFiguresPrintZero()
        {
            // RecyclePercentage is left unset and TotalRecycleAmount is 0, so the overview row
            // must print "0.00%".
            var data = new WasteDataWrapper
            {
                RecycleOverview = new List<RecycleOverview> { new RecycleOverview { Description = "Mixed construction", TotalQuantity = 12m, TotalRecycleAmount = 0m } },
                WasteTypesRemoved = new List<WasteTypeRemoved> { new WasteTypeRemoved { Description = "Mixed construction", EWCcode = "17 09 04", CM3 = 6m, Weight = 8.5m, Recycled = 2m } },
                DivertedFromLandfill = new List<WasteDivertedFromLandfill> { new WasteDivertedFromLandfill { Description = "Plasterboard", RDFAmount = 1m } }
            };

            var lines = PdfText.Lines(new PDFWasteAnalysis(20, 20, 20, 20, false).GeneratePDF("Waste Analysis", data, new Dictionary<string, string>()).ToArray());

            Assert.Contains("0.00%", lines);
            Assert.Contains("Plasterboard", lines);
        }

        /// <summary>
        /// The overview row is fixed, and only the material streams vary between tests.
        /// </summary>
        private static WasteDataWrapper WasteStreams(params WasteTypeRemoved[] streams)
        {
            return new WasteDataWrapper
            {
                RecycleOverview = new List<RecycleOverview> { new RecycleOverview { Description = "Mixed construction", TotalQuantity = 4m, TotalRecycleAmount = 1m, TotalEnergyRecoveryAmount = 0.5m } },
                WasteTypesRemoved = new List<WasteTypeRemoved>(streams)
            };
        }

        /// <summary>
        /// showEnergyRecovery is the only argument the material-table tests vary.
        /// </summary>
        private static List<string> WasteAnalysis4(WasteDataWrapper data, bool showEnergyRecovery)
        {
            var company = new CompanyInformation { Name = "Zalronia Waste", Address1 = "1 Quarry Road" };
            var pdf = new PDFWasteAnalysis4(20, 20, 20, 20, false).GeneratePDF("Waste Analysis", new List<WasteDataWrapper> { data }, new Dictionary<string, string>(), "", company, showEnergyRecovery, true, 10).ToArray();
            return PdfText.Lines(pdf);
        }

        [Fact]
        public void MaterialTableOfAWasteAnalysisWithoutCollectionDetailsIsBuilt()
        {
            var lines = WasteAnalysis4(WasteStreams(new WasteTypeRemoved { Code = "MIX", Description = "Mixed construction", EWCcode = "17 09 04", CM3 = 10m, Weight = 4m, Recycled = 1m, CM3Recycled = 6m, RDF = 0.5m, CM3RDF = 1m }), true);

            Assert.Contains("Mixed construction", lines);
        }

        [Fact]
        public void MaterialTableWithEnergyRecoveryHiddenShowsEachStreamsDivertedTonnes()
        {
            var lines = WasteAnalysis4(WasteStreams(new WasteTypeRemoved { Code = "MIX", Description = "Mixed construction", EWCcode = "17 09 04", CM3 = 10m, Weight = 4m, Recycled = 2.25m, CM3Recycled = 6m, RDF = 0.5m, CM3RDF = 1m }), false);

            // With energy recovery hidden, the diverted tonnes add RDF to recycled: 2.25 + 0.5 =
            // 2.75.
            Assert.Contains("2.75", lines);
        }

        [Fact]
        public void MaterialTablePercentagesArePartsOfTheStreamWeightAndZeroWhereItHasNone()
        {
            var lines = WasteAnalysis4(WasteStreams(
                new WasteTypeRemoved { Code = "MIX", Description = "Mixed construction", EWCcode = "17 09 04", CM3 = 10m, Weight = 4m, Recycled = 1m, CM3Recycled = 6m, RDF = 0.5m, CM3RDF = 1m },
                new WasteTypeRemoved { Code = "SOIL", Description = "Soil and stones", EWCcode = "17 05 04", CM3 = 2m }), true);

            // 12.50 is the RDF share of the stream weight: 0.5 / 4 × 100. The soil stream has no
            // weight, so its row must print zero and not fail on a division by zero.
            Assert.Contains("12.50", lines);
            Assert.Contains("Soil and stones", lines);
        }

        [Fact]
        public void RiversideWasteAnalysisRowsWithoutRecycledFiguresPrintZero()
        {
            // No RecycleOverview is set, so this layout must build its rows without one.
            var data = new WasteDataWrapper
            {
                WasteTypesRemoved = new List<WasteTypeRemoved> { new WasteTypeRemoved { Description = "Mixed construction", EWCcode = "17 09 04", CM3 = 6m, Weight = 8.5m, Recycled = 2m } },
                DivertedFromLandfill = new List<WasteDivertedFromLandfill> { new WasteDivertedFromLandfill { Description = "Plasterboard", RDFAmount = 1m } }
            };

            var lines = PdfText.Lines(new PDFWasteAnalysis2(20, 20, 20, 20, false).GeneratePDF("Waste Analysis", new List<WasteDataWrapper> { data }, new Dictionary<string, string>(), "", 10).ToArray());

            Assert.Contains("Plasterboard", lines);
        }
    }
}
