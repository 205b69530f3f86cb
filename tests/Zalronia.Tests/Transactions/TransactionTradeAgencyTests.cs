/*
 * Checks that a pay-per-tonne sell contract bills a bin under its weight threshold as one bin. A
 * contract item with 2 tonne thresholds is tied to bin 40 through a ProductContract. A 1500 kg
 * collection on the same bin is added, and the agencyenabled setting is turned on.
 * TransactionTradeHelper.CreateBinCompletion then fills an unsaved transaction, and its single
 * item must show a quantity of 1 in both Quantity and CHQuantity.
 */
using System;
using System.Linq;
using FenbeNia.Transactions;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using EventType = Zalronia.Core.Transaction.EventType;

namespace Zalronia.Tests.Transactions
{
    public class TransactionTradeAgencyTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public TransactionTradeAgencyTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AgencyQuantityOfAPayPerTonneBinUnderItsThresholdIsOneBin()
        {
            string connection = standIn.ConnectionString("TradeAgencyUnderThreshold");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // 'S' with PBWPayPerTon set marks a sell line charged by weight. The threshold is
                // 2 in both PBWAbove and CHPBWAbove, so both quantities are tested against it.
                var contractItem = new TradeContractItem { TradeContract = new TradeContract(), PBWBuyOrSell = 'S', PBWPayPerTon = true, PBWAbove = 2m, CHPBWAbove = 2m };
                // The only link between this contract item and the collection below is the shared
                // BinId of 40.
                dc.ProductContracts.InsertOnSubmit(new ProductContract { BinId = 40, TradeContractItem = contractItem });
                // 1500 kg is 1.5 tonnes, under the 2 tonne threshold.
                var collection = new Collection { Guid = Guid.NewGuid(), BinId = 40, NetWeight = 1500m, Timestamp = new DateTime(2026, 3, 2) };
                dc.Collections.InsertOnSubmit(collection);
                // The setting row is stored as the string "true".
                dc.Settings.InsertOnSubmit(new Setting { Key = "agencyenabled", Value = "true", Created = DateTime.Now });
                dc.SubmitChanges();

                var transaction = new Transaction { EventTypeId = (int)EventType.BinCompletionOverweight, Created = DateTime.Now, CreatedBy = "tester" };
                TransactionTradeHelper.CreateBinCompletion(false, transaction, collection.Id, EventType.BinCompletionOverweight, SingleChargeType.Generic, new TransactionHelper.TransactionParamaters(), "tester", dc);

                // The transaction is never submitted, so its items are read from memory as the
                // helper left them.
                var lift = Assert.Single(transaction.TransactionItems);
                Assert.Equal(1m, lift.Quantity);
                Assert.Equal(1m, lift.CHQuantity);
            }
        }
    }
}
