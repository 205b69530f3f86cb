/*
 * Tests how order checks, weighbridge round links and document copying treat their input. The
 * order-check and document tests each script a fresh database from the fixture, seed rows in one
 * data context, then act or assert through new ones, so results come from the database. The
 * document tests also script a separate store database and pass both contexts to DocumentHelper.
 * The link test needs no database and works only on in-memory rounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using ZalroniaStoreDatabase;

namespace Zalronia.Tests.FenbeNia
{
    public class MarkupAndDocumentTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public MarkupAndDocumentTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void OrderChecksShowAnExternalReferenceAsText()
        {
            string main = standIn.ConnectionString("OrderChecksExtRef");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long orderId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // The highlight setting is saved first so that DoOrderChecks adds the external
                // reference note at all. The markup in ExternalRef1 must then come back encoded,
                // as the asserted span with &lt; and &gt; shows.
                SettingsHelper.SaveSetting("highlightskiporderextref1notes", "true", dc);
                var order = new SkipOrder { Date = DateTime.Today, Created = DateTime.Now, ExternalRef1 = "<b>PO 7</b>" };
                order.Address = new Address { Name = "Yard", Created = DateTime.Now, LastModified = DateTime.Now };
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                orderId = order.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                var result = SkipOrderHelper.DoOrderChecks(orderId, "", null, dc);
                Assert.Contains("<span class='spnHeaderNotesExtRef'>&lt;b&gt;PO 7&lt;/b&gt;</span>", result.InfoMessages);
            }
        }

        [Fact]
        public void OrderChecksRunForAnOrderWithNoAddress()
        {
            string main = standIn.ConnectionString("OrderChecksNoAddress");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long orderId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // No Address is attached, so this covers an order with a null address: the checks
                // must finish and raise no stop messages.
                var order = new SkipOrder { Date = DateTime.Today, Created = DateTime.Now };
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();
                orderId = order.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                var result = SkipOrderHelper.DoOrderChecks(orderId, "", null, dc);
                Assert.Empty(result.StopMessages);
            }
        }

        [Fact]
        public void TradeDisposalLinksShowTheRoundAndDriverAsText()
        {
            // The second round has no Driver, so the generator also runs over a null driver. The
            // first round holds markup and an ampersand that must appear entity-encoded.
            var rounds = new List<Round>
            {
                new Round { Id = 1, RoundTemplate = new RoundTemplate { Description = "North <i>A</i>" }, Driver = new Driver { Name = "Al & Bo" } },
                new Round { Id = 2, RoundTemplate = new RoundTemplate { Description = "South" } },
            };

            string html = WeighbridgeHelper.GenerateTradeDisposalLinks(9, rounds, "tester", null, null);

            Assert.Contains("North &lt;i&gt;A&lt;/i&gt;", html);
            Assert.Contains("Al &amp; Bo", html);
        }

        [Fact]
        public void CopiedDocumentsSendTheNewCopyToThePortal()
        {
            string main = standIn.ConnectionString("CopyDocumentsPortal");
            string store = standIn.ConnectionString("CopyDocumentsPortalStore");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(store, "Zalronia.DataBase/Schema/ZalroniaStore.sql");
            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                // The source document is a Quote stored under lookup id 5, and the copy targets
                // Address 7.
                dcStore.Documents.InsertOnSubmit(new Document { Name = "plan.pdf", Filenname = "plan.pdf", LookupId = "5", Type = (int)StoreType.Quote, VirtualPath = "", Created = DateTime.Now });
                dcStore.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(main))
            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                // Both contexts are passed because the source row is read from the store while the
                // queued message lands in the main database, where the next block looks for it.
                DocumentHelper.CopyDocuments("5", StoreType.Quote, "7", StoreType.Address, "", true, false, "tester", dc, dcStore);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                // Exactly one external message for the document table must be queued, and it must
                // carry the new copy's lookup id 7 under key lookupwid, not the source's 5.
                ExternalMsg queued = dc.ExternalMsgs.Single(m => m.Table == "document");
                Assert.Contains(queued.ExternalMsgItems, i => i.Key == "lookupwid" && i.Value == "7");
            }
        }

        [Fact]
        public void GlobalDocumentTheAddressAlreadyHasIsNotCopiedAgain()
        {
            string main = standIn.ConnectionString("CopyGlobalDocumentOnce");
            string store = standIn.ConnectionString("CopyGlobalDocumentOnceStore");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(store, "Zalronia.DataBase/Schema/ZalroniaStore.sql");
            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                // A single Global document aimed at orders is the only source the copy can draw
                // on.
                dcStore.Documents.InsertOnSubmit(new Document { Name = "terms.pdf", Filenname = "terms.pdf", Type = (int)StoreType.Global, Target = (int)DocumentTargetType.Order, VirtualPath = "", Created = DateTime.Now });
                dcStore.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(main))
            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                DocumentHelper.CopyAddressDocumentFromGlobal(DocumentTargetType.Order, 7, "tester", dc, dcStore);
                // The second identical call must find the copy made by the first and add nothing,
                // so only one Address document for lookup 7 remains.
                DocumentHelper.CopyAddressDocumentFromGlobal(DocumentTargetType.Order, 7, "tester", dc, dcStore);

                Assert.Equal(1, dcStore.Documents.Count(d => d.Type == (int)StoreType.Address && d.LookupId == "7"));
            }
        }
    }
}
