/*
 * Tests ExternalDocumentHelper.DocumentDeletion against two databases, the main one and the
 * document store, each built from its own schema script. The store holds one document with
 * PortalId 0, and the main database holds a documentdeletion message that has a wid and a user but
 * no portal file id. After processing, the stored document must still not be marked deleted, so a
 * missing file id must not match the document whose PortalId is 0.
 */
using System;
using System.Linq;
using FenbeNia.External;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using ZalroniaStoreDatabase;

namespace Zalronia.Tests.External
{
    public class ExternalDocumentDeletionTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public ExternalDocumentDeletionTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ADeletionWithAnUnknownIdAndNoPortalFileIdLeavesOtherDocumentsAlone()
        {
            string main = standIn.ConnectionString("ExternalDocumentDeletion");
            string store = standIn.ConnectionString("ExternalDocumentDeletionStore");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(store, "Zalronia.DataBase/Schema/ZalroniaStore.sql");
            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                // PortalId 0 is the value a missing portal id could be read as, which is what the
                // test guards against.
                dcStore.Documents.InsertOnSubmit(new Document { Name = "Site plan", Created = DateTime.Now, PortalId = 0 });
                dcStore.SubmitChanges();
            }

            long msgId;
            using (var dc = new ZalroniaDataContext(main))
            {
                var msg = new ExternalMsg { Table = "documentdeletion", Created = DateTime.Now, Deleted = false };
                msg.ExternalMsgItems.Add(new ExternalMsgItem { Key = "wid", Value = "12345" });
                msg.ExternalMsgItems.Add(new ExternalMsgItem { Key = "user", Value = "portaluser" });
                dc.ExternalMsgs.InsertOnSubmit(msg);
                dc.SubmitChanges();
                msgId = msg.Id;
            }

            using (var dc = new ZalroniaDataContext(main))
            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                // The helper gets both contexts: it reads the message from the main database and
                // would change documents in the store.
                ExternalDocumentHelper.DocumentDeletion(msgId, dc, dcStore);
            }

            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                Assert.False(dcStore.Documents.Single().Deleted);
            }
        }
    }
}
