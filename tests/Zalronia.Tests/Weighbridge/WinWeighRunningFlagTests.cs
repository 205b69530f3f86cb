/*
 * Checks that the WinWeigh import sets the winweighrunning setting back to "0" after a failure,
 * for both its version 3 and version 4 entry points. Each test points the import at a source
 * database with none of the WinWeigh tables so that it throws, then reads the setting through a
 * new context to see what was committed.
 */
using System;
using System.Linq;
using FenbeNia;
using FenbeNia.Modules.Weighbridge;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Weighbridge
{
    public class WinWeighRunningFlagTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public WinWeighRunningFlagTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void AFailedVersion3ImportClearsTheRunningFlag()
        {
            string connection = standIn.Database("WinWeighFlagVer3");
            // The WinWeigh database has none of its tables, so the first master data read fails.
            string winWeigh = standIn.ConnectionString("WinWeighFlagVer3Source");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // ThrowsAny accepts any exception type, because only the failure matters here, not
                // its kind.
                Assert.ThrowsAny<Exception>(() => WeighbridgeWinWeighHelper.ProcessDataInVer3(winWeigh, "tester", dc, null, null));
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Single also requires the setting row to exist exactly once.
                Assert.Equal("0", dc.Settings.Single(s => s.Key == "winweighrunning").Value);
            }
        }

        [Fact]
        public void AFailedVersion4ImportClearsTheRunningFlag()
        {
            string connection = standIn.Database("WinWeighFlagVer4");
            string winWeigh = standIn.ConnectionString("WinWeighFlagVer4Source");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Same failing-source setup as the version 3 test, under database names of its
                // own.
                Assert.ThrowsAny<Exception>(() => WeighbridgeWinWeighHelper.ProcessDataInVer4(winWeigh, "tester", dc, null, null));
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal("0", dc.Settings.Single(s => s.Key == "winweighrunning").Value);
            }
        }
    }
}
