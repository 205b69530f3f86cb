/*
 * Checks that the grouped outstanding tickets report totals payments by the load each row stands
 * for. Setup builds a fresh database with two orders and two loads. The loads are arranged so the
 * completed load's id equals the second order's id. A report matching payments on that id would
 * add the completed load's 75.00 to the outstanding row's 30.00.
 */
using System;
using System.Linq;
using FenbeNia.Modules.RMC;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Materials
{
    public class RMCOutstandingTicketsHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public RMCOutstandingTicketsHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void GroupedRowShowsThePaymentsTakenForItsOwnLoad()
        {
            string connection = standIn.ConnectionString("RMCOutstandingGrouped");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            DateTime day = new DateTime(2026, 3, 2);
            using (var dc = new ZalroniaDataContext(connection))
            {
                var firstOrder = new RMCOrder { Date = day };
                var secondOrder = new RMCOrder { Date = day };
                dc.RMCOrders.InsertOnSubmit(firstOrder);
                dc.RMCOrders.InsertOnSubmit(secondOrder);
                // Submitted first so both orders have ids before the loads refer to them.
                dc.SubmitChanges();

                // An outstanding load on the second order, paid 30.00.
                var load = new RMCJob { TicketNo = "R1", Date = day, Status = (int)JobStatusType.Active, RMCOrderId = secondOrder.Id };
                dc.RMCJobs.InsertOnSubmit(load);
                // Separate submits fix the insert order, which decides which load gets which id.
                dc.SubmitChanges();
                // A completed load on the first order, paid 75.00; its id is the second order's id.
                var completed = new RMCJob { TicketNo = "R2", Date = day, Status = (int)JobStatusType.Complete, RMCOrderId = firstOrder.Id };
                dc.RMCJobs.InsertOnSubmit(completed);
                dc.SubmitChanges();
                // Guards the setup: the test only means something while these ids coincide.
                Assert.Equal(secondOrder.Id, completed.Id);

                dc.Payments.InsertOnSubmit(new Payment { RMCJobId = load.Id, Success = true, Value = 30m, Date = day });
                dc.Payments.InsertOnSubmit(new Payment { RMCJobId = completed.Id, Success = true, Value = 75m, Date = day });
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Only GroupData is set; the other filters keep their defaults.
                var result = RMCOutstandingTicketsHelper.GetData(new RMCOutstandingTicketsHelper.OutstandingTicketsParamaters { GroupData = true }, "tester", dc);

                // Single means exactly one row comes back, the active load's, with no row for the
                // completed load.
                var row = result.Jobs.Single();
                Assert.Equal(30m, row.TotalPaymentIn);
            }
        }
    }
}
