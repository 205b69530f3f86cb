/*
 * Exercises stock control, trade contract and round template helpers against databases obtained
 * from the fixture's Database method. Most tests seed rows in one data context, dispose it, and
 * call the helper through a fresh context, so lookups hit stored data rather than tracked
 * entities. Checks then read back through a third context or the same one. One stock lookup is not
 * public, so it is reached through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class TradeAndStockHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public TradeAndStockHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void StockItemLookupReturnsTheItemInTheBayAsked()
        {
            string connection = standIn.Database("StockItemLookupBay");
            int secondBayItemId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Both items share product, unit and location and differ only by bay, so the
                // lookup can return the second item only if it filters on bay.
                dc.StockItems.InsertOnSubmit(new StockItem { ProductId = 1, UnitId = 1, LocationId = 1, BayId = 1, Created = DateTime.Now });
                var secondBayItem = new StockItem { ProductId = 1, UnitId = 1, LocationId = 1, BayId = 2, Created = DateTime.Now };
                dc.StockItems.InsertOnSubmit(secondBayItem);
                dc.SubmitChanges();
                secondBayItemId = secondBayItem.Id;
            }

            // Found as a non-public static method. The Invoke arguments follow the inserted
            // values, 1, 1, 1 and bay 2, then the context.
            MethodInfo lookup = typeof(StockControlHelper).GetMethod("GetStockItemByProductUnitLocationBay", BindingFlags.NonPublic | BindingFlags.Static);
            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal(secondBayItemId, (int)lookup.Invoke(null, new object[] { 1, 1, 1, 2, dc }));
            }
        }

        [Fact]
        public void AStockCountWithoutADateLogsTheChangeFromTheLastLevel()
        {
            string connection = standIn.Database("StockCountNoDate");
            int outletId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var location = new Location { Code = "L1", Description = "Yard" };
                var outlet = new Outlet { Code = "Y1", Name = "Yard", Type = "S", Location = location, Created = DateTime.Today, LastModified = DateTime.Today };
                // The item's current level is 50, matching the previous day's log of 40 plus 10;
                // this is the last level the count is compared with.
                var item = new StockItem { ProductId = 1, UnitId = 1, Location = location, Value = 50, Created = DateTime.Today };
                item.StockLogs.Add(new StockLog { Created = DateTime.Today.AddDays(-1), PreviousLevel = 40, Value = 10 });
                dc.Outlets.InsertOnSubmit(outlet);
                dc.StockItems.InsertOnSubmit(item);
                // The setting keyed appservicemessagequeconn is pointed at this same test
                // database.
                dc.Settings.InsertOnSubmit(new Setting { Key = "appservicemessagequeconn", Value = connection });
                dc.SubmitChanges();
                outletId = outlet.Id;
            }

            // Addition is false, so 45 is a counted level rather than an amount to add. With no
            // date given, the logged change is 45 minus 50, giving the asserted -5.
            var count = new StockControlHelper.StockEntry { ProductId = 1, UnitId = 1, Value = 45, Addition = false };
            using (var dc = new ZalroniaDataContext(connection))
            {
                long logId = StockControlHelper.AddStockItems(outletId, "", new List<StockControlHelper.StockEntry> { count }, Zalronia.Core.StockEnteredAt.ADJUSTMENT, null, null, "tester", dc).First();
                Assert.Equal(-5m, dc.StockLogs.Single(a => a.Id == logId).Value);
            }
        }

        [Fact]
        public void ABackDatedStockLogWithMoneyIsCarriedIntoTheLaterTotals()
        {
            string connection = standIn.Database("StockBackDatedMoney");
            int itemId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var item = new StockItem { ProductId = 1, UnitId = 1, LocationId = 1, Value = 10, FinancialValue = 100, Created = DateTime.Today };
                // The existing log on today's date already carries the item's full financial value
                // of 100 as its running total.
                item.StockLogs.Add(new StockLog { Created = DateTime.Today, PreviousLevel = 0, Value = 10, FinancialValue = 100, FinancialValueTotal = 100 });
                dc.StockItems.InsertOnSubmit(item);
                dc.Settings.InsertOnSubmit(new Setting { Key = "appservicemessagequeconn", Value = connection });
                dc.SubmitChanges();
                itemId = item.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // This log is dated a day before the existing one. The expected item total of 130
                // is the current 100 plus the 30 passed here, so the back-dated money must reach
                // the later totals.
                StockControlHelper.AddStockLog(itemId, DateTime.Today.AddDays(-1), "tester", null, 1, null, Zalronia.Core.StockEnteredAt.ADJUSTMENT, 5, 30, "", "", "",
                    null, null, null, null, 0, Zalronia.Core.StockAdditionType.Addition, null, null, null, dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal(130m, dc.StockItems.Single().FinancialValue);
            }
        }

        [Fact]
        public void RemovingAContractIdThatMatchesNoContractDoesNothing()
        {
            string connection = standIn.Database("RemoveContractUnknownId");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Id 999 matches nothing in the empty database. The call must return without
                // writing any logged data rows.
                TradeContractHelper.RemoveContract(999, "tester", dc, null);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal(0, dc.LoggedDatas.Count());
            }
        }

        [Fact]
        public void AnOrderChangeWithNoDayUpdatesTheDaylessTemplateOrder()
        {
            string connection = standIn.Database("TemplateOrderNoDay");
            int addressId;
            int roundTemplateId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // One active round template on a one-week schedule; the bin at the address reaches
                // it through a schedule leg.
                var schedule = new Schedule { Name = "North", RoundTemplate = new RoundTemplate { Description = "North", Active = true } };
                schedule.ScheduleWeeks.Add(new ScheduleWeek { Week = 1 });
                var address = new Address { Name = "Yard", Live = true, Active = true, Created = DateTime.Today, LastModified = DateTime.Today };
                var legBin = new ScheduleLegBin { ScheduleLeg = new ScheduleLeg { Schedule = schedule, Order = 1 }, Bin = new Bin { Address = address, Active = true, Created = DateTime.Today }, Order = 1 };
                // The only template order has no day, week 1 and position 4.
                legBin.RoundTemplateOrders.Add(new RoundTemplateOrder { RoundTemplate = schedule.RoundTemplate, Day = null, Week = 1, Order = 4 });
                dc.ScheduleLegBins.InsertOnSubmit(legBin);
                dc.SubmitChanges();
                addressId = address.Id;
                roundTemplateId = schedule.RoundTemplate.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Called with no day and the value 5. The single remaining row holding 5 shows
                // that the existing dayless order was updated in place rather than a new row
                // added.
                TradeRoundTemplateHelper.CheckForRoundTemplateOrder(addressId, 1, roundTemplateId, null, 5, null, null, false, null, null, "tester", dc, null);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                RoundTemplateOrder order = Assert.Single(dc.RoundTemplateOrders);
                Assert.Equal(5, order.Order);
            }
        }
    }
}
