/*
 * Checks that CsvBuilder writes a field that is already quoted without quoting it again, and that
 * the duty-of-care CSV export starts with a heading row in a fixed column order. The export runs
 * against a schema-only database.
 */
using System;
using FenbeNia;
using FenbeNia.Modules.DutyOfCare;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class CsvBuilderTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public CsvBuilderTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AQuotedFieldWithACommaIsQuotedOnce()
        {
            var csv = new CsvBuilder();
            csv.AppendRecord("\"Hill Farm, Unit 2\"", "42");

            // The comma inside the quoted field must not cause a second layer of quotes, and the
            // record ends in CRLF.
            Assert.Equal("\"Hill Farm, Unit 2\",42\r\n", csv.ToString());
        }

        [Fact]
        public void TheHeadingRowOfTheDutyOfCareExportKeepsItsColumnOrder()
        {
            string main = standIn.ConnectionString("CsvDutyOfCareHeadings");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(main))
            {
                string csv = DutyofCareHelper.ExportToCSV(new long[] { 4711 }, "01/03/2026", "31/03/2026", dc);

                Assert.StartsWith("Contract No,Start Date,End Date,Account Name,Contact Email,", csv);
                // The heading line of the export ends with Environment.NewLine, not the builder's
                // CRLF.
                Assert.EndsWith(",SicCode,Transfer from Date" + Environment.NewLine, csv);
            }
        }
    }
}
