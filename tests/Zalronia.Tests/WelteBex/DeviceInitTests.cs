/*
 * Checks that device initialisation requests send the expected data and end with a finished
 * message. InitDevice loads the main, membership and messages schemas, and seeds an outlet "Tip 1"
 * selling Soil, a device HANDHELD-1 of the given application type, and one approved, unlocked user
 * "Banks". It then enqueues the raw XML request, processes it, and returns every message on
 * HANDHELD-1's outbound queue as a "label body" string. Each test checks one piece of content and
 * the label of the last string.
 */
using System;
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

namespace Zalronia.Tests.WelteBex
{
    public class DeviceInitTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public DeviceInitTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        private string[] InitDevice(string database, string applicationType, string label, string body)
        {
            string main = standIn.ConnectionString(database);
            string messages = standIn.ConnectionString(database + "Messages");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            // The membership script goes into the same main database, so the aspnet tables sit
            // beside the application tables.
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/ZalroniaMembership.sql");
            SkipJobHelperTests.RunScript(messages, "Zalronia.DataBase/Schema/ZalroniaMessages.sql");
            using (var dc = new ZalroniaDataContext(main))
            {
                var outlet = new Outlet { Name = "Tip 1", Type = "S", Created = DateTime.Now, LastModified = DateTime.Now };
                outlet.OutletProducts.Add(new OutletProduct { Product = new Product { Description = "Soil" } });
                dc.Outlets.InsertOnSubmit(outlet);
                dc.MobileDevices.InsertOnSubmit(new MobileDevice { DeviceIdentifier = "HANDHELD-1", ApplicationType = applicationType });
                // The aspnet rows are written with raw SQL, which runs at once rather than at
                // SubmitChanges. The {0} placeholder sends the new guid as a parameter.
                dc.ExecuteCommand("INSERT INTO aspnet_Users (UserId, UserName, LoweredUserName) VALUES ({0}, 'Banks', 'banks')", Guid.NewGuid());
                // The insert copies every UserId from aspnet_Users, so each user gets an approved,
                // unlocked membership row. Here there is exactly one.
                dc.ExecuteCommand("INSERT INTO aspnet_Membership (UserId, IsApproved, IsLockedOut) SELECT UserId, 1, 0 FROM aspnet_Users");
                dc.SubmitChanges();
            }

            var inbound = (SQLServerMessageQueue_Inbound)new SQLServerMessageQueuingSystem(messages).GetMessageQueueInbound("Zalronia_Inbound");
            inbound.Enqueue_AndJournalMessage(new Message(DateTime.Now, label, Encoding.UTF8.GetBytes(body)), null, null, null, "HANDHELD-1", false);
            using (var dc = new ZalroniaDataContext(main))
            {
                // No store context is passed, so these init requests are handled with the main and
                // messages contexts only.
                MessageProcessor.ProcessMessage(inbound.Peek(), dc, null, new ZalroniaMessageContext(messages), "Zalronia_Inbound");
            }

            IMessageQueueOutbound outbound = new SQLServerMessageQueuingSystem(messages).GetMessageQueueOutbound("HANDHELD-1");
            // Cast makes the outbound queue usable with LINQ. The tests treat the enumeration
            // order as the order the messages were sent.
            return outbound.Cast<IMessage>().Select(m => m.Label + " " + Encoding.UTF8.GetString(m.Body)).ToArray();
        }

        [Fact]
        public void LiveDeviceInitSendsTheOutletsWithTheirProductsAndFinishes()
        {
            string[] sent = InitDevice("LiveInit", "ZalroniaLiveSkips", "Zalronia_ZalroniaLive_Mobile_DeviceInitRequest",
                "<Zalronia_ZalroniaLive_Mobile_DeviceInitRequest><DeviceIdentifier>HANDHELD-1</DeviceIdentifier><ApplicationType>ZalroniaLiveSkips</ApplicationType></Zalronia_ZalroniaLive_Mobile_DeviceInitRequest>");

            // One message has to name both the outlet and ProductRestrictions, so outlets are sent
            // together with their products.
            Assert.Contains(sent, s => s.Contains("Tip 1") && s.Contains("ProductRestrictions"));
            Assert.StartsWith("Zalronia_ZalroniaLive_Server_DeviceInitFinished", sent.Last());
        }

        [Fact]
        public void SiteDeviceInitSendsTheWebsiteUsersAndFinishes()
        {
            // The site request carries no ApplicationType element, unlike the live request above.
            // The device's stored type is "ZalroniaSite".
            string[] sent = InitDevice("SiteInit", "ZalroniaSite", "Zalronia_ZalroniaSite_DeviceInitRequest",
                "<Zalronia_ZalroniaSite_DeviceInitRequest><DeviceIdentifier>HANDHELD-1</DeviceIdentifier></Zalronia_ZalroniaSite_DeviceInitRequest>");

            // The user inserted by raw SQL must appear as a UserName element in one of the
            // messages.
            Assert.Contains(sent, s => s.Contains("<UserName>Banks</UserName>"));
            Assert.StartsWith("Zalronia_ZalroniaSite_DeviceInitFinished", sent.Last());
        }
    }
}
