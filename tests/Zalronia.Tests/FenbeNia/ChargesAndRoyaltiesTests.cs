/*
 * Tests two FenbeNia helpers against per-test databases: OutletTonnageHelper's royalty pivot,
 * which must pair a sale with the royalty percentage for its outlet and product, and
 * SingleChargeHelper, which must link a new single charge to the transaction it creates rather
 * than to an earlier one at the same address.
 */
using System;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class ChargesAndRoyaltiesTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// A fixed timestamp at 10:00 keeps results reproducible; the pivot is queried with its
        /// date only, covering that whole day.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 4, 10, 0, 0);

        private readonly StandInFixture standIn;

        public ChargesAndRoyaltiesTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void RoyaltyPivotRowCarriesTheRoyaltyAmountOfItsOutletAndProduct()
        {
            using (var dc = new ZalroniaDataContext(standIn.Database("RoyaltyPivotAmount")))
            {
                var outlet = new Outlet { Code = "NTH", Name = "North", Type = "S", Created = Day, LastModified = Day };
                dc.Outlets.InsertOnSubmit(outlet);
                dc.SubmitChanges();

                // One 10 tonne sale with a product total of 400 and a 2.5 percent royalty.
                var transaction = new Transaction { EventTimestamp = Day, AccountName = "Acme" };
                // ProductId 5 is matched only by the royalty row below; no Product row with that
                // id is inserted.
                transaction.TransactionItems.Add(new TransactionItem { OutletId = outlet.Id, ProductId = 5, ProductCode = "T20", UnitOfSaleCode = "TONNE", Quantity = 1m, Netweight = 10000m, ProductPrice = 40m, TotalProductPrice = 400m, TotalPrice = 400m, Created = Day, CreatedBy = "tester", ProductPriceBuyOrSell = 'S' });
                dc.Transactions.InsertOnSubmit(transaction);
                dc.RoyaltyPercentages.InsertOnSubmit(new RoyaltyPercentage { OutletId = outlet.Id, ProductId = 5, RoyaltyPercent = 2.5m });
                dc.SubmitChanges();

                // Assert.Single returns the one pivot row and fails if the sale is split or
                // missing.
                var row = Assert.Single(OutletTonnageHelper.GetPivotDataRoyalties(Day.Date, Day.Date, null, null, null, null, null, true, null, null, false, null, false, dc));

                Assert.Equal(2.5m, row.RoyaltyPercent);
                // The amount is the product total times the percentage: 400 × 2.5 / 100 = 10.
                Assert.Equal(10m, row.RoyaltyAmount);
            }
        }

        [Fact]
        public void SingleChargeIsLinkedToItsOwnTransaction()
        {
            string connection = standIn.Database("SingleChargeOwnTransaction");
            int addressId;
            int productId;
            long olderId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // This setting is saved before the charge is created so the helper finds it.
                dc.Settings.InsertOnSubmit(new Setting { Key = "TicketNoExtractionType", Value = "1" });
                var address = new Address { AddressNo = "1001", Name = "Yard", Created = Day, LastModified = Day };
                var product = new Product { Code = "GEN", Description = "General charge", Created = Day };
                dc.Addresses.InsertOnSubmit(address);
                dc.Products.InsertOnSubmit(product);
                dc.SubmitChanges();

                // An earlier single charge transaction at the same address.
                var older = new Transaction { EventTypeId = (int)Zalronia.Core.Transaction.EventType.SingleCharge, AddressId = address.Id, EventTimestamp = Day, Created = Day, CreatedBy = "tester" };
                // The earlier transaction is saved first so it already exists when the helper
                // looks for a transaction to link the charge to.
                dc.Transactions.InsertOnSubmit(older);
                dc.SubmitChanges();

                addressId = address.Id;
                productId = product.Id;
                olderId = older.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The charge is created with its own context, so the check below reads only what
                // was saved.
                SingleChargeHelper.CreateSingleCharge(addressId, null, 1, 10m, null, "Gate fee", Day, Day.AddMonths(1), productId, null, "M", "", null, "tester", dc, null);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Leaving out the earlier transaction's id, exactly one new transaction must
                // exist, the one the helper created.
                var created = Assert.Single(dc.Transactions.Where(t => t.Id != olderId).ToList());
                var charge = Assert.Single(dc.TradeSingleCharges.ToList());
                // The charge must point at the new transaction, not at the earlier one with the
                // same address and event type.
                Assert.Equal(created.Id, charge.TransactionId);
            }
        }
    }
}
