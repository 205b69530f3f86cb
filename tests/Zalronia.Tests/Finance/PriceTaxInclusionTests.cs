/*
 * Covers two PriceHelper lookups. In the tax-inclusion lookup, a price's own flag overrides its
 * product's flag, and a missing row counts as tax-inclusive. In GetPriceWithLevels, a price made
 * for an account wins over the system-wide price for the same product and unit. Each test loads
 * the schema through its own copy of RunMainScript and then works in a single data context.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using FenbeNia.Prices;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Finance
{
    public class PriceTaxInclusionTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public PriceTaxInclusionTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AnItemsPriceDecidesWhetherTaxIsIncludedBeforeItsProduct()
        {
            string connection = standIn.ConnectionString("PriceTax");
            RunMainScript(connection);

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The product is sold inclusive of tax, its account price exclusive of it.
                var product = new Product { Code = "SAND", Description = "Sharp sand", IncluOfTax = true };
                dc.Products.InsertOnSubmit(product);
                dc.SubmitChanges();
                // The price row needs the product's Id, which exists only after the first
                // SubmitChanges.
                var price = new Price { ProductId = product.Id, InclusiveOfTax = false };
                dc.Prices.InsertOnSubmit(price);
                dc.SubmitChanges();

                Assert.False(PriceHelper.GetInclusiveOfTax(price.Id, product.Id, dc));
                // Without a price the product's flag counts.
                Assert.True(PriceHelper.GetInclusiveOfTax(null, product.Id, dc));
                // A price that is not there counts as tax-inclusive, as an unknown product does.
                Assert.True(PriceHelper.GetInclusiveOfTax(price.Id + 1000, null, dc));
            }
        }

        [Fact]
        public void PriceWithLevelsGivesTheAccountsPriceOverTheSystemPrice()
        {
            string connection = standIn.ConnectionString("PriceLevels");
            RunMainScript(connection);

            using (var dc = new ZalroniaDataContext(connection))
            {
                var product = new Product { Code = "SOIL", Description = "Top soil" };
                var unit = new UnitOfSale { Code = "T" };
                var account = new Account { Name = "Acme Builders", LastModified = DateTime.Now, ByPassCreditLimitCheckExtention = DateTime.Now };
                dc.Products.InsertOnSubmit(product);
                dc.UnitOfSales.InsertOnSubmit(unit);
                dc.Accounts.InsertOnSubmit(account);
                dc.SubmitChanges();
                // A start of yesterday puts both prices in force today.
                DateTime start = DateTime.Today.AddDays(-1);
                // With the account argument null this is the system price. The account price below
                // differs from it only by account.Id and its amounts.
                PriceHelper.CreateUpdatePrice(null, start, 30m, 28m, product.Id, unit.Id, null, null, null, null, null, null, null, "test", dc);
                // CreateUpdatePrice returns the new price's Id, which is used to tell which row
                // the lookup picked.
                int accountPriceId = PriceHelper.CreateUpdatePrice(null, start, 25m, 22m, product.Id, unit.Id, null, null, account.Id, null, null, null, null, "test", dc);

                PriceHelper.PriceResult price = PriceHelper.GetPriceWithLevels(product.Id, unit.Id, null, null, account.Id, null, null, dc);

                // When account.Id is given, the account's row wins: its Id comes back, and its 22
                // becomes PriceAccount.
                Assert.Equal(accountPriceId, price.Id);
                Assert.Equal(22m, price.PriceAccount);
                // Without an account only the system price applies, and its cash price is 30.
                Assert.Equal(30m, PriceHelper.GetPriceWithLevels(product.Id, unit.Id, null, null, null, null, null, dc).PriceCash);
            }
        }

        /// <summary>
        /// Climbs to the folder holding Zalronia.sln and splits the schema script on lines holding
        /// only GO, because GO is not T-SQL. Each non-blank batch then runs on one open connection.
        /// </summary>
        private static void RunMainScript(string connection)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, "Zalronia.DataBase/Schema/Zalronia.sql"));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline))
                {
                    if (batch.Trim().Length > 0)
                    {
                        using (var cmd = new System.Data.SqlClient.SqlCommand(batch, cn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }
    }
}
