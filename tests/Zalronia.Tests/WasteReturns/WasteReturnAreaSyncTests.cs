/*
 * Checks that syncing waste return areas to area codes is repeatable. Two area codes and one EA
 * area are inserted; the EA area's description matches the Bristol code's description.
 * SyncWRAreasToAreaCodes runs twice in the same context. A fresh context then checks that the
 * Bristol EA area points at BRI, and that exactly one EA area points at BAT, the code with no
 * match.
 */
using System;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.WasteReturns
{
    public class WasteReturnAreaSyncTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public WasteReturnAreaSyncTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void SyncLinksMatchingAreasAndAddsOnePlaceholderPerUnmatchedAreaOverTwoRuns()
        {
            string connection = standIn.ConnectionString("WasteReturnAreaSyncTwice");
            SkipJobHelperTests.RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var bristol = new AreaCode { Code = "BRI", Description = "Bristol", Created = DateTime.Now, LastModified = DateTime.Now };
                var bath = new AreaCode { Code = "BAT", Description = "Bath", Created = DateTime.Now, LastModified = DateTime.Now };
                dc.AreaCodes.InsertAllOnSubmit(new[] { bristol, bath });
                // The match is by description, "Bristol", and not by the code "BRI".
                var eaBristol = new EAArea { EAAreaDesc = "Bristol", WRTypeId = (int)EARegionalType.EA, Created = DateTime.Now };
                dc.EAAreas.InsertOnSubmit(eaBristol);
                dc.SubmitChanges();

                WasteReturnsHelper.SyncWRAreasToAreaCodes(dc);
                // The second run checks that nothing is added or relinked once the first run has
                // synced.
                WasteReturnsHelper.SyncWRAreasToAreaCodes(dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                int bristolId = dc.AreaCodes.Single(a => a.Code == "BRI").Id;
                int bathId = dc.AreaCodes.Single(a => a.Code == "BAT").Id;
                Assert.Equal(bristolId, dc.EAAreas.Single(a => a.EAAreaDesc == "Bristol").AreaCodeId);
                // A count of 1 shows one entry for BAT after two runs. A second run that added
                // another entry would give 2.
                Assert.Equal(1, dc.EAAreas.Count(a => a.AreaCodeId == bathId));
            }
        }
    }
}
