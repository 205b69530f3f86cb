/*
 * Tests the outlet tonnage royalty queries and the delimited file builder against databases that
 * the class fixture supplies by name. Both royalty tests seed one sale whose outlet and product
 * have two identical royalty records, and they check that the sale is counted once. The layout
 * theory builds CSV and TSV output from one summary row and one detail row, then checks that each
 * value sits under its own header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;
using static FenbeNia.OutletTonnageHelper;

namespace Zalronia.Tests.Reporting
{
    public class OutletTonnageRoyaltyAndLayoutTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// The seeded rows are stamped at 10:00 on this day, and the queries pass Day.Date as both
        /// date arguments.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 4, 10, 0, 0);

        /// <summary>
        /// Injected by xUnit through IClassFixture; every test asks it for a database under its own
        /// name, so no test's data mixes with another's.
        /// </summary>
        private readonly StandInFixture standIn;

        public OutletTonnageRoyaltyAndLayoutTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        // One 10 tonne sale of 100 at an outlet whose product has two live royalty records.
        private static void SaleWithTwoRoyaltyRecords(ZalroniaDataContext dc)
        {
            // The outlet is saved on its own first, so that outlet.Id holds its key before the
            // item and the royalty rows copy it.
            var outlet = new Outlet { Code = "NTH", Name = "North", Type = "S", Created = Day, LastModified = Day };
            dc.Outlets.InsertOnSubmit(outlet);
            dc.SubmitChanges();

            var transaction = new Transaction { EventTimestamp = Day, AccountName = "Acme" };
            // Netweight 10000 is reported as 10 in Tonnes, and TotalPrice 100 gives the NetTotal
            // and Nett checked later.
            transaction.TransactionItems.Add(new TransactionItem { OutletId = outlet.Id, ProductId = 5, ProductCode = "T20", UnitOfSaleCode = "TONNE", Quantity = 1m, Netweight = 10000m, ProductPrice = 10m, TotalPrice = 100m, VatRate = 20m, Created = Day, CreatedBy = "tester", ProductPriceBuyOrSell = 'S' });
            dc.Transactions.InsertOnSubmit(transaction);
            // Two equal 5% records for the same outlet and product. If each matching record
            // produced its own row, the summary would read 2 transactions, 20 tonnes and 200.
            dc.RoyaltyPercentages.InsertOnSubmit(new RoyaltyPercentage { OutletId = outlet.Id, ProductId = 5, RoyaltyPercent = 5m });
            dc.RoyaltyPercentages.InsertOnSubmit(new RoyaltyPercentage { OutletId = outlet.Id, ProductId = 5, RoyaltyPercent = 5m });
            dc.SubmitChanges();
        }

        [Fact]
        public void RoyaltySummaryCountsASaleOnceWhenTwoRoyaltyRecordsMatch()
        {
            using (var dc = new ZalroniaDataContext(standIn.Database("OutletRoyaltySummaryTwoRecords")))
            {
                SaleWithTwoRoyaltyRecords(dc);

                // Assert.Single fails unless exactly one summary row comes back.
                var row = Assert.Single(GetSummaryDataRoyalties(Day.Date, Day.Date, null, null, null, null, null, true, null, null, false, null, false, dc));

                Assert.Equal(1, row.Transactions);
                Assert.Equal(10m, row.Tonnes);
                Assert.Equal(100m, row.NetTotal);
            }
        }

        [Fact]
        public void RoyaltyDetailListsASaleOnceWhenTwoRoyaltyRecordsMatch()
        {
            using (var dc = new ZalroniaDataContext(standIn.Database("OutletRoyaltyDetailTwoRecords")))
            {
                SaleWithTwoRoyaltyRecords(dc);

                var row = Assert.Single(GetDetailedDataRoyalties(Day.Date, Day.Date, null, null, null, null, null, true, null, null, false, null, false, dc));

                // 100 is the single sale's TotalPrice, not 200 from counting it once per royalty
                // record.
                Assert.Equal(100m, row.Nett);
            }
        }

        [Theory]
        [InlineData(FileOutputType.CSV, true, ',')]
        [InlineData(FileOutputType.TSV, false, '\t')]
        public void DefaultLayoutPutsEveryValueUnderItsHeader(FileOutputType type, bool excludeFinancialValues, char separator)
        {
            // The name includes the output type and the flag, so each theory case gets its own
            // database.
            using (var dc = new ZalroniaDataContext(standIn.Database("OutletTonnageDefaultLayout" + type + excludeFinancialValues)))
            {
                var summary = new List<DataSummaryRow> { new DataSummaryRow { Outlet = "NTH", OutletName = "North", ProductGroup = "AGG", ActivityCode = "SAL", ProductCode = "T20", Product = "Type 1", Transactions = 3, Qty = 4m, Tonnes = 20m } };
                var detail = new List<DataDRow> { new DataDRow { Outlet = "NTH", OutletName = "North", ProductGroup = "AGG", ActivityCode = "SAL", ProductCode = "T20", Product = "Type 1", TicketNo = "T1", AccountCode = "ACME", Unit = "TONNE", Area = "N", PEN = "P1", Qty = 4m, Netweight = 20000m } };

                string file = BuildDelimitedFile(type, excludeFinancialValues, "", summary, detail, ClientCode.defaultCode, dc);

                // Splits the file into lines on CRLF, then each line into fields on the separator;
                // no value contains the separator, so the fields line up.
                string[][] lines = file.Split(new[] { "\r\n" }, StringSplitOptions.None).Select(l => l.Split(separator)).ToArray();
                // Summary header and row, a blank line, then detail header and row.
                foreach (int header in new[] { 0, 3 })
                {
                    string[] names = lines[header], values = lines[header + 1];
                    Assert.Equal(names.Length, values.Length);
                    Assert.Equal("North", values[Array.IndexOf(names, "Outlet Name")]);
                    // Qty 4m must be written as "4", with no decimal places.
                    Assert.Equal("4", values[Array.IndexOf(names, "Qty")]);
                }
            }
        }
    }
}
