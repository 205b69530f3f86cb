/*
 * Integration tests that run ScheduleHelper and RoundHelper against their own database per test,
 * each loaded with the main schema through the shared StandInFixture. Most tests seed rows in one
 * ZalroniaDataContext and submit them, act in a second context, and assert in a third. The results
 * are therefore read back from the database rather than from entities still tracked in memory. The
 * private builders make the smallest graph each test needs: a schedule on day 1 of week 1 with one
 * leg, and bins under a trade contract item that starts on the fixed Monday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Rounds
{
    /// <summary>
    /// xUnit makes one StandInFixture for all tests of this class, so each test passes its own
    /// database name to keep its rows apart from those of the other tests.
    /// </summary>
    public class ScheduleHelperTests : IClassFixture<StandInFixture>
    {
        // A Monday: week 1, day 1 of a one-week cycle starting on it.
        private static readonly DateTime Monday = new DateTime(2030, 1, 7);

        private readonly StandInFixture standIn;

        public ScheduleHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// An active, live address with both timestamps set to today; a test that passes one
        /// address to two NewBin calls gets two bins at the same address.
        /// </summary>
        private static Address NewAddress()
        {
            return new Address { Name = "Yard", Live = true, Active = true, Created = DateTime.Today, LastModified = DateTime.Today };
        }

        private static Bin NewBin(Address address)
        {
            return new Bin { Address = address, Active = true, Created = DateTime.Today };
        }

        // A schedule on Monday of week 1 with one leg, on a template of the given name.
        private static ScheduleLeg NewScheduleLeg(string templateName, ZalroniaDataContext dc)
        {
            // Each call makes a new RoundTemplate described by the same name as the schedule, so
            // every leg built here sits on its own template, and that name is what the
            // scheduled-data tests read back.
            var schedule = new Schedule { Name = templateName, RoundTemplate = new RoundTemplate { Description = templateName, Active = true } };
            // Day 1 and week 1 place the schedule on the Monday of a one-week cycle that starts on
            // it.
            schedule.ScheduleDays.Add(new ScheduleDay { Day = 1 });
            schedule.ScheduleWeeks.Add(new ScheduleWeek { Week = 1 });
            var scheduleLeg = new ScheduleLeg { Schedule = schedule, Order = 1 };
            // Only the leg is queued for insert; on SubmitChanges, LINQ to SQL also inserts the
            // new schedule, template, day and week reachable through it.
            dc.ScheduleLegs.InsertOnSubmit(scheduleLeg);
            return scheduleLeg;
        }

        [Fact]
        public void RemovingALegWhoseBinHasTemplateOrdersRemovesTheLegAndItsOrders()
        {
            string connection = standIn.Database("ScheduleHelperRemoveLegOrders");
            int scheduleLegId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                ScheduleLeg scheduleLeg = NewScheduleLeg("North", dc);
                var legBin = new ScheduleLegBin { ScheduleLeg = scheduleLeg, Bin = NewBin(NewAddress()), Order = 1 };
                // A template order of 4 for day 1 of week 1 hangs off the leg's bin, so removing
                // the leg has a dependent row to deal with.
                legBin.RoundTemplateOrders.Add(new RoundTemplateOrder { RoundTemplate = scheduleLeg.Schedule.RoundTemplate, Day = 1, Week = 1, Order = 4 });
                dc.ScheduleLegBins.InsertOnSubmit(legBin);
                dc.SubmitChanges();
                // The identity Id is assigned by SubmitChanges, so it can only be read after the
                // submit.
                scheduleLegId = scheduleLeg.Id;
            }

            // A new context makes RemoveLegFromSchedule load the leg and its rows from the
            // database instead of reusing the entities tracked above.
            using (var dc = new ZalroniaDataContext(connection))
            {
                ScheduleHelper.RemoveLegFromSchedule(scheduleLegId, "test", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.False(dc.ScheduleLegs.Any(l => l.Id == scheduleLegId));
                // No RoundTemplateOrder rows may be left at all, because the only one added
                // belonged to the removed leg's bin.
                Assert.Equal(0, dc.RoundTemplateOrders.Count());
            }
        }

        [Fact]
        public void ABinAddedWithOrderMinusOneKeepsTheStopOrderOfItsAddress()
        {
            string connection = standIn.Database("ScheduleHelperCopyStopOrder");
            int scheduleLegId, newBinId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                ScheduleLeg scheduleLeg = NewScheduleLeg("North", dc);
                Address address = NewAddress();
                var legBin = new ScheduleLegBin { ScheduleLeg = scheduleLeg, Bin = NewBin(address), Order = 1 };
                legBin.RoundTemplateOrders.Add(new RoundTemplateOrder { RoundTemplate = scheduleLeg.Schedule.RoundTemplate, Day = 1, Week = 1, Order = 4 });
                dc.ScheduleLegBins.InsertOnSubmit(legBin);
                // The second bin shares the first bin's address but is inserted on its own with no
                // leg, so any template order it ends up with can only be taken from the other bin
                // at that address.
                Bin newBin = NewBin(address);
                dc.Bins.InsertOnSubmit(newBin);
                dc.SubmitChanges();
                scheduleLegId = scheduleLeg.Id;
                newBinId = newBin.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // An order of -1 is the case under test: instead of a new position, the new bin is
                // expected to take the stop order 4 of the existing bin at the same address.
                ScheduleHelper.AddBinToScheduleLegWithOrder(newBinId, scheduleLegId, -1, "test", dc, true);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Only orders reached through a leg bin of the new bin are selected, so the
                // original bin's row with the same order is not counted.
                var copied = dc.RoundTemplateOrders.Where(o => o.ScheduleLegBin.BinId == newBinId).ToList();
                Assert.Single(copied);
                Assert.Equal(4, copied[0].Order);
            }
        }

        [Fact]
        public void RoundsOfATemplateWithNoVehicleAreAllUpdatedAndLeftWithoutAVehicle()
        {
            string connection = standIn.Database("RoundHelperTemplateWithoutVehicle");
            // A second database gets the messages schema because UpdateRoundsDriverVehicle also
            // takes a ZalroniaMessageContext built on it.
            string messages = standIn.ConnectionString("RoundHelperTemplateWithoutVehicleMessages");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The template has no vehicle of its own, while both rounds below carry one.
                var template = new RoundTemplate { Description = "North", Active = true };
                var vehicle = new Vehicle { Registration = "AB12 CDE", Created = DateTime.Now };
                // The two rounds are a week apart and both fall on or after the Monday passed to
                // the helper, so both should be updated.
                dc.Rounds.InsertOnSubmit(new Round { Description = "North 1", Date = Monday, RoundTemplate = template, Vehicle = vehicle });
                dc.Rounds.InsertOnSubmit(new Round { Description = "North 2", Date = Monday.AddDays(7), RoundTemplate = template, Vehicle = vehicle });
                dc.SubmitChanges();

                RoundHelper.UpdateRoundsDriverVehicle(template.Id, Monday, "tester", dc, new global::FenbeNia.Messaging.ZalroniaMessageContext(messages));
            }
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Both rounds must end with no vehicle and be stamped with the user name passed
                // in.
                Assert.Equal(new int?[] { null, null }, dc.Rounds.Select(r => r.VehicleId).ToArray());
                Assert.Equal(new[] { "tester", "tester" }, dc.Rounds.Select(r => r.LastModifiedBy).ToArray());
            }
        }

        [Fact]
        public void EmptyBinChargeOfASingleRecordItemIsRaisedOnceWhenTheRoundIsCheckedAgain()
        {
            string connection = standIn.Database("RoundHelperEmptyBinChargeTwice");
            int roundId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // The contract runs from the Monday through the following Sunday, which covers the
                // round's date.
                var contract = new TradeContract { Live = true, InvoiceTypeId = 8, StartDate = Monday, EndDate = Monday.AddDays(6) };
                var item = new TradeContractItem { SingleRecordQty = 1, EmptyEnabled = true };
                contract.TradeContractItems.Add(item);
                dc.TradeContracts.InsertOnSubmit(contract);
                Bin bin = NewBin(NewAddress());
                var round = new Round { Description = "North 1", Date = Monday };
                dc.Collections.InsertOnSubmit(new Collection { Round = round, Bin = bin, QtyRequested = 2, Created = Monday });
                // The first submit assigns item.Id, which the ProductContract below also sets in
                // ContractItemId next to the TradeContractItem reference, hence the two separate
                // submits.
                dc.SubmitChanges();
                dc.ProductContracts.InsertOnSubmit(new ProductContract { Bin = bin, TradeContractItem = item, ContractItemId = item.Id, FromDate = Monday });
                dc.SubmitChanges();
                roundId = round.Id;
            }

            // The check runs twice on the same round, each time in its own context, so the second
            // run sees what the first one wrote to the database.
            for (int i = 0; i < 2; i++)
            {
                using (var dc = new ZalroniaDataContext(connection))
                {
                    RoundHelper.CheckUncompletedForArrearsPayment(roundId, "tester", dc, null);
                }
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Across both runs exactly one TransactionItem is expected, not one per run.
                Assert.Equal(1, dc.TransactionItems.Count());
            }
        }

        /// <summary>
        /// Builds one live contract item on a one-week schedule starting on the Monday, then for
        /// each template name a new leg on its own template plus a new bin that is both under
        /// contract from the Monday and on that leg. Passing North and South, for example, gives
        /// two bins, one per template.
        /// </summary>
        private static TradeContractItem ContractWithBinsOn(string[] templateNames, ZalroniaDataContext dc)
        {
            var contract = new TradeContract { Live = true, InvoiceFrom = Monday, InvoiceTo = Monday.AddDays(6) };
            var item = new TradeContractItem { ScheduleStartDate = Monday, ScheduleWeeks = 1, PBWBuyOrSell = 'S' };
            contract.TradeContractItems.Add(item);
            dc.TradeContracts.InsertOnSubmit(contract);
            // Submitted before the loop so item.Id exists when ContractItemId is set on each
            // ProductContract.
            dc.SubmitChanges();

            foreach (string templateName in templateNames)
            {
                ScheduleLeg scheduleLeg = NewScheduleLeg(templateName, dc);
                Bin bin = NewBin(NewAddress());
                dc.ProductContracts.InsertOnSubmit(new ProductContract { Bin = bin, ContractItemId = item.Id, FromDate = Monday });
                dc.ScheduleLegBins.InsertOnSubmit(new ScheduleLegBin { ScheduleLeg = scheduleLeg, Bin = bin, Order = 1 });
            }
            dc.SubmitChanges();
            return item;
        }

        [Fact]
        public void ScheduledDataForADayGivesOneEntryPerBinOnItsOwnTemplate()
        {
            string connection = standIn.Database("ScheduleHelperDataPerBin");
            using (var dc = new ZalroniaDataContext(connection))
            {
                TradeContractItem item = ContractWithBinsOn(new[] { "North", "South" }, dc);

                // The same Monday as start and end makes a one-day period, and an empty list means
                // no suspensions apply.
                var data = ScheduleHelper.GetScheduledCollectionDataOverPeriod(item, Monday, Monday, new List<Suspension>(), dc);

                // Names are sorted before comparing because the order of the returned entries is
                // not part of what is tested.
                Assert.Equal(new[] { "North", "South" }, data.Select(d => d.RoundTemplateName).OrderBy(n => n).ToArray());
            }
        }

        [Fact]
        public void ScheduledDataForADayTakesOffTheBinsOfAContractSuspensionOnThatDay()
        {
            string connection = standIn.Database("ScheduleHelperDataSuspendedBins");
            using (var dc = new ZalroniaDataContext(connection))
            {
                TradeContractItem item = ContractWithBinsOn(new[] { "North", "South", "West" }, dc);
                // The first suspension covers the Monday and takes one of the three bins off; the
                // second ends a week before the Monday and must be ignored, so 3 - 1 = 2 entries
                // remain.
                var suspensions = new List<Suspension>
                {
                    new Suspension { ContractItemId = item.Id, Bins = 1, StartDate = Monday, EndDate = Monday },
                    new Suspension { ContractItemId = item.Id, Bins = 1, StartDate = Monday.AddDays(-14), EndDate = Monday.AddDays(-8) }
                };

                var data = ScheduleHelper.GetScheduledCollectionDataOverPeriod(item, Monday, Monday, suspensions, dc);

                Assert.Equal(2, data.Count);
            }
        }

        [Fact]
        public void ScheduledCountForADayWithADatedSuspensionCountsItsBinsAndLogsTheRoundType()
        {
            string connection = standIn.Database("ScheduleHelperCountDatedSuspension");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Two round types exist so the log can only match if it records the type the
                // templates were given, not just any type.
                dc.RoundTypes.InsertOnSubmit(new RoundType { Code = "REF", Description = "Refuse" });
                var recycling = new RoundType { Code = "REC", Description = "Recycling" };
                dc.RoundTypes.InsertOnSubmit(recycling);
                dc.SubmitChanges();
                TradeContractItem item = ContractWithBinsOn(new[] { "North", "South", "West" }, dc);
                // All three templates made by ContractWithBinsOn are set to the recycling type.
                foreach (RoundTemplate template in dc.RoundTemplates)
                {
                    template.RoundType = recycling;
                }
                dc.SubmitChanges();
                var suspension = new Suspension { ContractItemId = item.Id, StartDate = Monday, EndDate = Monday };
                // The suspension carries a dated entry for the Monday with 2 bins; the count below
                // is expected to equal those 2, not the three scheduled bins.
                suspension.SuspensionByDates.Add(new SuspensionByDate { Date = Monday, Day = DayOfWeek.Monday, Bins = 2 });

                // 7 is the invoice item id passed in; the log rows written by the helper are
                // filtered on it below.
                int count = ScheduleHelper.GetScheduledCollectionsOverPeriod(item, Monday, Monday, new List<Suspension> { suspension }, 7, dc);

                Assert.Equal(2, count);
                // One scheduled-log row is expected per counted bin, each holding the recycling
                // type's id.
                Assert.Equal(new int?[] { recycling.Id, recycling.Id }, dc.InvoiceItemScheduledLogs.Where(l => l.InvoiceItemId == 7).Select(l => l.RoundTypeId).ToArray());
            }
        }
    }
}
