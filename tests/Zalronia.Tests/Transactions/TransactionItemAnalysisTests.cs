/*
 * Three database-backed checks on transaction item code. Adding an item to a header that has no
 * total must raise the header total to the item price. Recycle ratios by volume must leave out
 * deleted components. Waste analysis must build components for an item from a material job's waste
 * allocation. Each test gets its own named database from the class fixture, and where a change
 * must have reached the database it reads the result back through a fresh ZalroniaDataContext.
 */
using System;
using System.Linq;
using FenbeNia.Transactions;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Transactions
{
    public class TransactionItemAnalysisTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// Class fixture shared by every test in the class; each test asks it for a database under
        /// a name of its own.
        /// </summary>
        private readonly StandInFixture standIn;

        public TransactionItemAnalysisTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ItemAddedToAHeaderWithoutTotalRaisesTheHeaderTotal()
        {
            string connection = standIn.Database("TransItemHeaderTotal");
            long headerId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var header = new Transaction { EventTimestamp = DateTime.Today };
                dc.Transactions.InsertOnSubmit(header);
                dc.SubmitChanges();
                // The header is saved first so that its generated Id exists before it is passed to
                // the item helper.
                headerId = header.Id;

                // The helper gets the same context; the item totals 25 and the header starts with
                // no TotalPrice set.
                var itemId = TransactionHelper.CreateTransactionItem(new TransactionHelper.CreateTransactionItemParameters
                {
                    transactionId = headerId,
                    type = Zalronia.Core.Transaction.EventType.BatchTicket,
                    itemType = Zalronia.Core.Transaction.ItemType.Product,
                    user = "test",
                    totalPrice = 25m
                }, dc);

                Assert.NotNull(itemId);
            }
            // A new context reads the header from the database, so the assertion sees the
            // persisted total of 25 and not the tracked entity.
            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal(25m, dc.Transactions.Single(a => a.Id == headerId).TotalPrice);
            }
        }

        [Fact]
        public void VolumeRatiosSplitTheWeightOverLiveComponentsWhenOneIsDeleted()
        {
            string connection = standIn.Database("TransItemRatiosDeletedComponent");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var card = new Product { Code = "CARD", Description = "Card" };
                var wood = new Product { Code = "WOOD", Description = "Wood" };
                dc.Products.InsertOnSubmit(card);
                dc.Products.InsertOnSubmit(wood);
                dc.SubmitChanges();

                // Netweight 700 over components valued 60 and 40, of which the WOOD one is
                // deleted.
                var item = new TransactionItem { Netweight = 700 };
                var live = new TransactionItemComponent { Name = "CARD", ProductId = card.Id, ValueOf = 60 };
                item.TransactionItemComponents.Add(live);
                item.TransactionItemComponents.Add(new TransactionItemComponent { Name = "WOOD", ProductId = wood.Id, ValueOf = 40, Deleted = true });

                // Nothing is submitted here; the ratios are worked out from the in-memory item and
                // its components.
                TransactionBase.UpdateRecycleRatiosByVolume(item, dc);

                // With WOOD left out, CARD's 60 is the whole live value, so it takes 60/60 of 700
                // = 700; splitting over all 100 would give 420 instead.
                Assert.Equal(700m, Math.Round(live.Quantity.Value, 2));
            }
        }

        [Fact]
        public void MaterialWasteAnalysisOfAnOrderWithoutAddressAddsItsComponents()
        {
            string connection = standIn.Database("TransItemAnalysisNoAddress");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The two products carry the codes that the allocation string below names.
                dc.Products.InsertOnSubmit(new Product { Code = "CARD", Description = "Card" });
                dc.Products.InsertOnSubmit(new Product { Code = "WOOD", Description = "Wood" });
                dc.SubmitChanges();

                var transNew = new Transaction { EventTimestamp = DateTime.Today };
                transNew.TransactionItems.Add(new TransactionItem { UnitOfSaleCode = "KG", Netweight = 1000 });
                // The allocation names the CARD and WOOD codes; the job itself is never saved.
                var job = new MaterialJob { WasteAllocation = "CARD$60;WOOD$40" };

                TransactionMaterialHelper.CreateWasteAnalysisComponents(transNew, job, "test", dc);

                // Names are sorted so the check does not depend on the order in which the helper
                // adds components.
                Assert.Equal(new[] { "CARD", "WOOD" }, transNew.TransactionItems[0].TransactionItemComponents.Select(a => a.Name).OrderBy(a => a).ToArray());
            }
        }
    }
}
