/*
 * Checks that, with purchasing turned on, MaterialItemPriceHelper.ReCalculateOrderPrice treats a
 * bought-in item as a purchase and returns a negative total including VAT. The schema is built
 * through SkipJobHelperTests.RunScript. The order, its address, the item and a new product are
 * saved together in one SubmitChanges.
 */
using System;
using FenbeNia.Prices;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Prices
{
    public class MaterialItemPriceRecalculationTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public MaterialItemPriceRecalculationTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void BoughtInItemIsRecalculatedAsAPurchaseWhenPurchasingIsOn()
        {
            string connection = standIn.ConnectionString("MaterialRecalcPurchasing");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // This setting turns purchasing on. The value is the text "True".
                dc.Settings.InsertOnSubmit(new Setting { Key = "purchasingenabled", Value = "True", Created = DateTime.Now });
                var address = new Address { Name = "Quarry", Created = DateTime.Now, LastModified = DateTime.Now };
                var order = new MaterialOrder { Date = DateTime.Today, Created = DateTime.Today, Address = address };
                // 'B' marks the price as a buy. HaulierUnitSell is 0, so haulage adds nothing, and
                // the total comes from the product price alone: 2 × 10 = 20, plus 20% VAT gives
                // 24, made negative.
                var item = new MaterialOrderItem { ProductPrice = 10m, ProductPriceBuyOrSell = 'B', HaulierUnitSell = 0m, HaulierSellCode = 'U', Product = new Product { Code = "SAND" } };
                order.MaterialOrderItems.Add(item);
                dc.MaterialOrders.InsertOnSubmit(order);
                dc.SubmitChanges();

                // Bought at 10.00 a unit: two units are 20.00 owed to the customer, plus VAT at the
                // default 20%.
                Assert.Equal(-24m, MaterialItemPriceHelper.ReCalculateOrderPrice(item, 2m, dc));
            }
        }
    }
}
