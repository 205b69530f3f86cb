/*
 * Checks that the skips-on-site export, in TSV mode, writes a header line and data rows with the
 * same number of tab-separated fields. That way, a column found by name in the header indexes the
 * matching value in a row. A database is built from the main schema script because the export
 * needs a data context, while the single product row is passed in directly.
 */
using System;
using System.Collections.Generic;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Skips
{
    public class SkipsOnSiteTsvExportTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public SkipsOnSiteTsvExportTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void TabSeparatedRowsLineUpWithTheHeader()
        {
            string connection = standIn.ConnectionString("SkipsOnSiteTsvLayout");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var item = new SkipOrderHelper.SkipOrderProduct { Id = 7, OrderNo = "SO7", Product = "8YD", PriceExVat = 100m, VatAmount = 20m, Price = 120m, Area = "North", Supplier = "OWN" };

                string tsv = SkipOrderHelper.GetSkipsOnSiteV2_ForCommaSeparatedExport(FileOutputType.TSV, new List<SkipOrderHelper.SkipOrderProduct> { item }, dc);

                // Lines are split on CRLF with empty entries dropped, so a trailing line break
                // adds no empty row. lines[0] is the header and lines[1] the one item.
                string[] lines = tsv.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string[] header = lines[0].Split('\t');
                string[] row = lines[1].Split('\t');
                Assert.Equal(header.Length, row.Length);
                // Price is 120m and is expected as "120", so the number format of the export is
                // checked too, not only the column order.
                Assert.Equal("120", row[Array.IndexOf(header, "Price inc VAT")]);
                Assert.Equal("North", row[Array.IndexOf(header, "Area")]);
                Assert.Equal("OWN", row[Array.IndexOf(header, "Supplier")]);
            }
        }
    }
}
