/*
 * Sending a supplier to the web portal should queue exactly one external message in a fresh
 * database built from the main schema script. The message takes the supplier id as its identifier,
 * has no applied value yet, and carries the name as a keyed item. Writing and reading use separate
 * data contexts, so the checks only see what was committed.
 */
using System.Linq;
using FenbeNia.External.WebPortal;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.External
{
    public class WebPortalSupplierTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public WebPortalSupplierTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ASupplierIsQueuedForTheWebPortal()
        {
            string main = standIn.ConnectionString("WebPortalSupplier");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");

            using (var dc = new ZalroniaDataContext(main))
            {
                WebPortalHelper.SendSupplier(new Supplier { Id = 7, Code = "HAUL1", Name = "Haulage Ltd" }, "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                ExternalMsg queued = dc.ExternalMsgs.Single();
                Assert.Equal("7", queued.Identifier);
                // A null Applied marks the message as queued and not yet processed.
                Assert.Null(queued.Applied);
                Assert.Contains(queued.ExternalMsgItems, i => i.Key == "name" && i.Value == "Haulage Ltd");
            }
        }
    }
}
