using FenbeNia.Prices;
using Xunit;

namespace Zalronia.Tests.FenbeNia
{
    public class MaterialUnitPriceTests
    {
        [Fact]
        public void HaulagePerUnitIsInTheUnitPriceAndBoughtMaterialIsARebate()
        {
            // Sold at 12.50 a tonne with haulage at 4.00 a tonne.
            Assert.Equal(16.50m, PriceHelper.GetMaterialUnitPrice("S", 12.50m, 4.00m, "T", true));
            // Haulage per load is charged on the load, not in the unit price.
            Assert.Equal(12.50m, PriceHelper.GetMaterialUnitPrice("S", 12.50m, 60.00m, "L", true));
            // Bought from the customer at 3.00 a tonne: taken off the haulage charged.
            Assert.Equal(1.00m, PriceHelper.GetMaterialUnitPrice("B", 3.00m, 4.00m, "T", true));
            // Without purchasing, a buy price is charged like a sale.
            Assert.Equal(7.00m, PriceHelper.GetMaterialUnitPrice("B", 3.00m, 4.00m, "T", false));
        }
    }
}
