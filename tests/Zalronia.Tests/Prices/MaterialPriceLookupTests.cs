/*
 * Checks that MaterialPriceHelper.GetMaterialPrices returns a line for each input even when a
 * product has no price. Two products are saved with no price data. Each is asked for at today's
 * date, with quantities 2 and 3. The expected result is two price lines and a Net of 0.
 */
using System;
using System.Collections.Generic;
using FenbeNia.Prices;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Prices
{
    public class MaterialPriceLookupTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public MaterialPriceLookupTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ProductWithNoPriceStillGivesALineAndTheLinesAfterIt()
        {
            string connection = standIn.ConnectionString("MaterialLookupNoPrice");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var sand = new Product { Code = "SAND", Description = "Sharp sand" };
                var soil = new Product { Code = "SOIL", Description = "Top soil" };
                dc.Products.InsertOnSubmit(sand);
                dc.Products.InsertOnSubmit(soil);
                dc.SubmitChanges();

                // The list order is sand first and then soil. A lookup with no price for sand must
                // not stop soil from being priced.
                var items = new List<MaterialPriceHelper.InputParamters>
                {
                    new MaterialPriceHelper.InputParamters { Quantity = 2m, PriceLookupParams = new MaterialPriceHelper.PriceLookupParamaters { ProductId = sand.Id, Date = DateTime.Today } },
                    new MaterialPriceHelper.InputParamters { Quantity = 3m, PriceLookupParams = new MaterialPriceHelper.PriceLookupParamaters { ProductId = soil.Id, Date = DateTime.Today } },
                };

                MaterialPriceHelper.PriceQueryOutput output = MaterialPriceHelper.GetMaterialPrices(items, dc);

                // There is one output line per input, including the lines for products with no
                // price.
                Assert.Equal(2, output.PriceItems.Count);
                // Neither product has a price, so the quantities of 2 and 3 add nothing to Net.
                Assert.Equal(0m, output.Net);
            }
        }
    }
}
