/*
 * Tests for the waste analysis report helpers. Each builds a few WasteData rows through Row, runs
 * a helper with SplitNothing set so the rows are not split, and checks the first result or the
 * result for one code. The expected figures show amounts coming back divided by 1000, so 400
 * becomes 0.4.
 */
using System.Collections.Generic;
using Xunit;
using static FenbeNia.Transactions.Reports.WasteAnalysisHelper;

namespace Zalronia.Tests.Transactions
{
    public class WasteAnalysisSummaryTests
    {
        /// <summary>
        /// The code fills both ProductCode and ProductDescription, so a result can be found by Code
        /// whichever field the helper groups on.
        /// </summary>
        private static WasteData Row(string code, decimal nett, decimal? recycled, decimal energy, decimal landfilled, decimal? conversion)
        {
            return new WasteData { ProductCode = code, ProductDescription = code, NettWeight = nett, RecycleAmount = recycled, EnergyRecoveryAmount = energy, LandfilledAmount = landfilled, ProductConversion = conversion };
        }

        [Fact]
        public void DivertedTotalCountsEnergyRecoveryOfRowsWithoutRecycledAmount()
        {
            var data = new List<WasteData> { Row("RDF", 1000, null, 400, 600, 1) };

            var result = GetWasteDivertedFromLandfill(data, new SplitByItem { SplitNothing = true });

            // With no recycled amount, the 400 of energy recovery must still count: 400 / 1000 =
            // 0.4 for both RDF and diverted.
            Assert.Equal(0.4m, result[0].RDFAmount);
            Assert.Equal(0.4m, result[0].DivertedAmount);
        }

        [Fact]
        public void ProductWithZeroConversionGivesZeroVolumesInsteadOfFailingTheReport()
        {
            var data = new List<WasteData> { Row("MIX", 2000, 500, 0, 1500, 0) };

            var result = GetWasteTypesRemoved(data, new SplitByItem { SplitNothing = true });

            // 2000 / 1000 = 2 for weight, while a conversion of 0 must give 0 volume rather than
            // an error.
            Assert.Equal(2m, result[0].Weight);
            Assert.Equal(0m, result[0].CM3);
        }

        [Fact]
        public void WastePercentageCountsRowsWithoutRecycledAmount()
        {
            var data = new List<WasteData> { Row("GEN", 1000, null, 0, 1000, 1), Row("CARD", 1000, 1000, 0, 0, 1) };

            var result = GetWasteTypesRemoved(data, new SplitByItem { SplitNothing = true });

            // GEN's 1000 out of a 2000 total gives 50, even though its recycled amount is null.
            Assert.Equal(50m, result.Find(x => x.Code == "GEN").WastePercentage);
        }
    }
}
