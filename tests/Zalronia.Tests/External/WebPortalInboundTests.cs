/*
 * Tests that WebPortalHelper applies inbound portal messages to existing rows instead of creating
 * new ones: a quote update, a contact linked to an account, and a job charge. Each test seeds the
 * main database, queues an ExternalMsg holding key/value items, processes it on a fresh context
 * and reads the outcome on another. Matching between portal and local rows goes through PortalId
 * values given in the message items.
 */
using System;
using System.Linq;
using FenbeNia;
using FenbeNia.External.WebPortal;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.Skips;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.External
{
    public class WebPortalInboundTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public WebPortalInboundTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Arguments alternate key and value, so ("quote", "portalquoteid", "55") queues one item
        /// with key portalquoteid and value 55; an odd count makes keysAndValues[i + 1] throw. The
        /// message is saved so its generated Id can be returned.
        /// </summary>
        private static long Inbound(ZalroniaDataContext dc, string table, params string[] keysAndValues)
        {
            var msg = new ExternalMsg { Table = table, Created = DateTime.Now, Deleted = false };
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                msg.ExternalMsgItems.Add(new ExternalMsgItem { Key = keysAndValues[i], Value = keysAndValues[i + 1] });
            }
            dc.ExternalMsgs.InsertOnSubmit(msg);
            dc.SubmitChanges();
            return msg.Id;
        }

        [Fact]
        public void AnUpdateOfAPortalQuoteKeepsItsQuoteNumber()
        {
            string main = standIn.ConnectionString("WebPortalQuoteUpdate");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long msgId;
            using (var dc = new ZalroniaDataContext(main))
            {
                SettingsHelper.SaveSetting("QuoteNoExtractionType", "1", dc);
                // The quote number counter is set to 40 so that the test can check afterwards that
                // the update did not advance it.
                SettingsHelper.SaveSetting("QuoteNumber", "40", dc);
                // The stored quote already has PortalId 55 and number 700, so the message below
                // must update it, not create a second quote.
                dc.Quotes.InsertOnSubmit(new Quote { PortalId = 55, QuoteNumber = 700, Created = DateTime.Now, BuyersName = "", InternalNotes = "" });
                dc.SubmitChanges();
                msgId = Inbound(dc, "quote", "portalquoteid", "55", "quoteno", "700", "quotetype", "Skip");
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                WebPortalHelper.CreateQuote(msgId, "Portal", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                Quote quote = dc.Quotes.Single();
                Assert.Equal("Skip", quote.QuoteType);
                // The quote keeps 700 and takes the new type, and the counter stays at 40, so no
                // new number was drawn.
                Assert.Equal(700, quote.QuoteNumber);
                Assert.Equal("40", SettingsHelper.LoadSetting("QuoteNumber", dc));
            }
        }

        [Fact]
        public void AContactMessageLinksTheAccountToTheContactsAddressNotToTheContactId()
        {
            string main = standIn.ConnectionString("WebPortalContactAccount");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long msgId;
            int siteId;
            using (var dc = new ZalroniaDataContext(main))
            {
                // Head Office is stored first so that the site's id differs from the id the new
                // contact gets, which keeps the first assertion below meaningful.
                dc.Addresses.InsertOnSubmit(new Address { Name = "Head Office", Created = DateTime.Now, LastModified = DateTime.Now });
                var site = new Address { Name = "Yard", PortalId = 81, Created = DateTime.Now, LastModified = DateTime.Now };
                dc.Addresses.InsertOnSubmit(site);
                dc.Accounts.InsertOnSubmit(new Account { Name = "Hill Farm", PortalId = 30, LastModified = DateTime.Now });
                dc.SubmitChanges();
                siteId = site.Id;
                // address_addressid 81 matches the site's PortalId and portalaccountid 30 matches
                // Hill Farm's, so both links must resolve through portal ids.
                msgId = Inbound(dc, "contact", "portalcontactid", "40", "address_addressid", "81", "surname", "Smith", "lastedited", "2026-03-02 10:00", "portalaccountid", "30");
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                WebPortalHelper.CreateContact(msgId, "Portal", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                Contact contact = dc.Contacts.Single();
                Assert.NotEqual(siteId, contact.Id);
                // Both the account's own AddressId and its account-address row must point to the
                // site.
                Assert.Equal(siteId, dc.Accounts.Single().AddressId);
                Assert.Equal(siteId, dc.AccountAddresses.Single().AddressId);
            }
        }

        [Fact]
        public void AJobChargeNamingAnUnknownJobIsStillUpdated()
        {
            string main = standIn.ConnectionString("WebPortalJobChargeUnknownJob");
            SkipJobHelperTests.RunScript(main, "Zalronia.DataBase/Schema/Zalronia.sql");
            long msgId;
            long jobId;
            using (var dc = new ZalroniaDataContext(main))
            {
                var order = new SkipOrder { OrderNo = "9001", Created = DateTime.Now };
                var job = new SkipJob { TicketNo = "9100", Date = DateTime.Today, Status = 2, Created = DateTime.Now };
                order.SkipJobs.Add(job);
                // A job charge needs an order charge as well as a job, so one is created on the
                // same order.
                var orderCharge = new SkipOrderCharge { SkipOrder = order };
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SkipOrderCharges.InsertOnSubmit(orderCharge);
                dc.SubmitChanges();
                jobId = job.Id;
                dc.SkipJobCharges.InsertOnSubmit(new SkipJobCharge { PortalId = 70, PortalCreated = true, SkipJobId = job.Id, SkipOrderChargeId = orderCharge.Id, Ref = "first" });
                dc.SubmitChanges();
                // Portal id 70 matches the stored charge, but skipjobid 999 names no stored job.
                msgId = Inbound(dc, "skipjobcharge", "portalskipjobchargeid", "70", "skipjobid", "999", "skipjobchargeref", "second");
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                WebPortalHelper.CreateJobCharge(msgId, "Portal", dc);
            }

            using (var dc = new ZalroniaDataContext(main))
            {
                SkipJobCharge charge = dc.SkipJobCharges.Single();
                Assert.Equal("second", charge.Ref);
                // The charge still takes the new Ref, and its SkipJobId stays on the original job.
                Assert.Equal(jobId, charge.SkipJobId);
            }
        }
    }
}
