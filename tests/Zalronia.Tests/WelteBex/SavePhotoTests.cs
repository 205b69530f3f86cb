/*
 * Checks that a photo message from a handheld ends up as an image row in the separate store
 * database. Three fresh databases are set up (main, message and store), and a tiny generated PNG
 * is sent base64 encoded in the message body. Processing gets both the main and store data
 * contexts, and the store is then read back in a new context.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using FenbeNia.Messaging;
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using Xunit;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer.MessageProcessing;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;
using ZalroniaStoreDatabase;

namespace Zalronia.Tests.WelteBex
{
    public class SavePhotoTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public SavePhotoTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void ASkipJobPhotoIsStoredInTheStoreDatabase()
        {
            string main = standIn.ConnectionString("SavePhoto");
            string messages = standIn.ConnectionString("SavePhotoMessages");
            string store = standIn.ConnectionString("SavePhotoStore");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            SkipJobHelperTests.RunScript(store, "Zalronia.DataBase/Schema/ZalroniaStore.sql");
            string photo;
            // A real 4 by 4 PNG is built so the Photo element holds the bytes of an actual image
            // file.
            using (var bitmap = new Bitmap(4, 4))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                photo = Convert.ToBase64String(stream.ToArray());
            }
            // LookupType and LookupId name skip job 1001, but no such job is inserted in main; the
            // asserts show the image is still stored with that lookup id.
            string body = "<Zalronia_Mobile_SavePhoto><DeviceIdentifier>HANDHELD-1</DeviceIdentifier><Guid>PHOTO-1</Guid><Name>Skip</Name><LookupType>SkipJob</LookupType><LookupId>1001</LookupId><Photo>" + photo + "</Photo><DeletedOnHandheld>false</DeletedOnHandheld></Zalronia_Mobile_SavePhoto>";
            var inbound = (SQLServerMessageQueue_Inbound)new SQLServerMessageQueuingSystem(messages).GetMessageQueueInbound("Zalronia_Inbound");
            inbound.Enqueue_AndJournalMessage(new Message(DateTime.Now, "Zalronia_Mobile_SavePhoto", Encoding.UTF8.GetBytes(body)), null, null, null, "HANDHELD-1", false);

            using (var dc = new ZalroniaDataContext(main))
            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                MessageProcessor.ProcessMessage(inbound.Peek(), dc, dcStore, new ZalroniaMessageContext(messages), "Zalronia_Inbound");
            }

            using (var dcStore = new ZalroniaStoreDataContext(store))
            {
                var image = dcStore.Images.Single();
                Assert.Equal(1001, image.LookupId);
                Assert.Equal("PHOTO-1", image.Guid);
                // Non-empty image data shows the decoded photo itself was kept, not just the row's
                // keys.
                Assert.NotEmpty(image.ImageData);
            }
        }
    }
}
