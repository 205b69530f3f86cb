/*
 * Checks that a WinWeigh import that throws still leaves the winweighrunning setting at "0". The
 * main database gets the schema. The WinWeigh source is a second named database with no script
 * loaded, so the import fails on its first read. Each version's import must throw, and a fresh
 * context then reads the flag back. The version 3 and version 4 tests differ only in the method
 * called and the database names.
 */
using System;
using System.Linq;
using FenbeNia;
using FenbeNia.Modules.Weighbridge;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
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

        private string Database(string name)
        {
            string connection = standIn.ConnectionString(name);
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            return connection;
        }

        [Fact]
        public void AFailedVersion3ImportClearsTheRunningFlag()
        {
            string connection = Database("WinWeighFlagVer3");
            // The WinWeigh database has none of its tables, so the first master data read fails.
            string winWeigh = standIn.ConnectionString("WinWeighFlagVer3Source");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Any exception type is accepted, because the test only needs the import to fail.
                Assert.ThrowsAny<Exception>(() => WeighbridgeWinWeighHelper.ProcessDataInVer3(winWeigh, "tester", dc, null, null));
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Single also fails if the import left no row, or more than one row, for the key.
                Assert.Equal("0", dc.Settings.Single(s => s.Key == "winweighrunning").Value);
            }
        }

        [Fact]
        public void AFailedVersion4ImportClearsTheRunningFlag()
        {
            string connection = Database("WinWeighFlagVer4");
            // As in the version 3 test, no script is run on this source, so it has no tables.
            string winWeigh = standIn.ConnectionString("WinWeighFlagVer4Source");
            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.ThrowsAny<Exception>(() => WeighbridgeWinWeighHelper.ProcessDataInVer4(winWeigh, "tester", dc, null, null));
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal("0", dc.Settings.Single(s => s.Key == "winweighrunning").Value);
            }
        }
    }
}
