/*
 * Tests the hazardous waste helpers for risk phrases, enquiries and waste streams against
 * databases built by running the main schema script into a fixture connection. RunScript and
 * NewDatabase give each test its own scripted database. Most tests seed rows in one data context
 * and act and assert through new ones, so results are read from the database. Enquiry builds the
 * shared model that the enquiry tests save once or twice, to check how a repeated save matches the
 * stored row.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia.Models.Modules.Haz;
using FenbeNia.Modules.Haz;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Haz
{
    public class HazWasteHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public HazWasteHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Finds the solution folder by walking up from the test output folder until Zalronia.sln
        /// is present, then runs the script relative to it, batch by batch.
        /// </summary>
        private static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                // Trimming the trailing separator makes GetDirectoryName return the parent rather
                // than the same folder.
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                // GO is a batch separator of SQL tools, not T-SQL, so the script is split on lines
                // holding only GO. Multiline makes ^ and $ match at each line, and \s* absorbs a
                // carriage return before the line end.
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
                    // Blank pieces, such as text after the last GO, are not sent.
                    if (batch.Trim().Length > 0)
                    {
                        using (var cmd = new System.Data.SqlClient.SqlCommand(batch, cn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        private string NewDatabase(string name)
        {
            string connection = standIn.ConnectionString(name);
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            return connection;
        }

        /// <summary>
        /// A fixed day is used for every Created and LastModified value, so the seeded rows do not
        /// depend on the clock.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2);

        private static HazEnquiry Enquiry(string shortName)
        {
            // The account number HAZ01 is the one the enquiry tests seed. The address, fax and
            // notes fields are left unset.
            return new HazEnquiry { AccountNo = "HAZ01", EnquiryNo = "E100", UNNo = "1263", UNShippingNo = "PAINT", ShortName = shortName, Name = "Acme Coatings" };
        }

        [Fact]
        public void RiskPhraseListHoldsTheLivePhrases()
        {
            string connection = NewDatabase("HazRiskPhrases");
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.HazRiskPhrases.InsertOnSubmit(new HazRiskPhrase { Code = "R10", RiskPhrase = "Flammable" });
                // R11 is marked deleted, so only R10 may appear; each list entry's Text is
                // expected to be the phrase code.
                dc.HazRiskPhrases.InsertOnSubmit(new HazRiskPhrase { Code = "R11", RiskPhrase = "Highly flammable", Deleted = true });
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var helper = new HazWasteConsignmentHelper();
                helper.LoadRiskPhrases(dc);

                // RiskPhraseList is read as a public instance field through reflection, and each
                // entry's Text property is read the same way.
                var items = (System.Collections.IEnumerable)typeof(HazWasteConsignmentHelper).GetField("RiskPhraseList").GetValue(helper);
                Assert.Equal(new[] { "R10" }, items.Cast<object>().Select(i => (string)i.GetType().GetProperty("Text").GetValue(i)).ToArray());
            }
        }

        [Fact]
        public void EnquiryWithItsOptionalFieldsLeftEmptyIsSaved()
        {
            string connection = NewDatabase("HazEnquiryEmptyFields");
            int accountId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var account = new Account { AccountNo = "HAZ01", Name = "Acme Coatings", Created = Day, LastModified = Day };
                dc.Accounts.InsertOnSubmit(account);
                dc.SubmitChanges();
                accountId = account.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                new HazWasteEnquiriesHelper().SaveEnquiry(Enquiry("ACME"), dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                HazEnquiry saved = dc.HazEnquiries.Single();
                // The saved enquiry must be linked to the one seeded account, whose id was kept
                // from the first context.
                Assert.Equal(accountId, saved.AccountId);
                Assert.Equal("Acme Coatings", saved.Name);
                // FaxNo was never set on the model, so it must be stored as null.
                Assert.Null(saved.FaxNo);
            }
        }

        [Fact]
        public void EnquirySavedAgainWithPaddedShortNameIsStoredOnce()
        {
            string connection = NewDatabase("HazEnquiryTwice");
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.Accounts.InsertOnSubmit(new Account { AccountNo = "HAZ01", Name = "Acme Coatings", Created = Day, LastModified = Day });
                dc.SubmitChanges();
            }

            for (int i = 0; i < 2; i++)
            {
                using (var dc = new ZalroniaDataContext(connection))
                {
                    HazEnquiry model = Enquiry(" ACME ");
                    // Every optional text field is set to an empty string instead of null, and the
                    // short name carries spaces on both sides.
                    model.HazNotes = model.Area = model.VehicleLoadNotes = model.Code = "";
                    model.Address1 = model.Address2 = model.Address3 = model.Address4 = model.Postcode = model.TelephoneNo = model.FaxNo = "";
                    new HazWasteEnquiriesHelper().SaveEnquiry(model, dc);
                }
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Two saves with a padded short name must leave a single row whose short name is
                // stored trimmed.
                Assert.Equal("ACME", dc.HazEnquiries.Single().ShortName);
            }
        }

        [Fact]
        public void AnEditedEnquirySavedAgainKeepsItsNewValues()
        {
            string connection = NewDatabase("HazEnquiryEdited");
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.Accounts.InsertOnSubmit(new Account { AccountNo = "HAZ01", Name = "Acme Coatings", Created = Day, LastModified = Day });
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                new HazWasteEnquiriesHelper().SaveEnquiry(Enquiry("ACME"), dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                HazEnquiry edited = Enquiry("ACME");
                edited.Name = "Acme Coatings Ltd";
                // Same short name with a changed Name: the second save must update the stored row,
                // not be ignored or add another row.
                new HazWasteEnquiriesHelper().SaveEnquiry(edited, dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal("Acme Coatings Ltd", dc.HazEnquiries.Single().Name);
            }
        }

        [Fact]
        public void DefaultsCopiedFromAnotherStreamKeepATypeBothStreamsHave()
        {
            string connection = NewDatabase("HazStreamDefaults");
            int streamId;
            int sourceId;
            int itemId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Fully qualified to pick the database entity type of that name.
                var flammable = new Zalronia.DataBase.HazType { Code = "HP3", Description = "Flammable" };
                var toxic = new Zalronia.DataBase.HazType { Code = "HP6", Description = "Acute toxicity" };
                var item = new HazOrderItem { Created = Day };
                var stream = new HazWasteStream { Created = Day, HazOrderItem = item };
                var source = new HazWasteStream { Created = Day };
                // The target stream already has HP3, and the source has HP3 and HP6, so HP3 is the
                // type both share.
                stream.HazTypeLinks.Add(new HazTypeLink { HazType = flammable, Created = Day });
                source.HazTypeLinks.Add(new HazTypeLink { HazType = flammable, Created = Day });
                source.HazTypeLinks.Add(new HazTypeLink { HazType = toxic, Created = Day });
                dc.HazWasteStreams.InsertAllOnSubmit(new[] { stream, source });
                dc.SubmitChanges();
                streamId = stream.Id;
                sourceId = source.Id;
                itemId = item.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The source stream's id is passed as a string in WasteStreamDefaultProductId,
                // together with the addfromadditionaldetails action.
                var model = new WasteStreamVM { Id = streamId, OrderItemId = itemId, WasteStreamDefaultProductId = sourceId.ToString() };
                var result = HazWasteStreamHelper.Insert("addfromadditionaldetails", model, "tester", dc, null);
                Assert.True(result.Success, result.Message);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Only undeleted links count. The stream must end with HP3 and HP6 exactly once
                // each, so the shared HP3 is neither lost nor duplicated.
                string[] codes = dc.HazTypeLinks.Where(l => l.HazWasteStreamId == streamId && !l.Deleted).Select(l => l.HazType.Code).OrderBy(c => c).ToArray();
                Assert.Equal(new[] { "HP3", "HP6" }, codes);
            }
        }

        [Fact]
        public void ArrowsOfAnItemNoLongerInTheListWrapToTheEnds()
        {
            string connection = NewDatabase("HazStreamArrows");
            long orderId;
            int firstId;
            int lastId;
            int deletedId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var order = new HazOrder { Created = Day };
                var first = new HazOrderItem { Created = Day, HazOrder = order, Product = new Product { Code = "HZ1", Description = "Paint", Created = Day } };
                var last = new HazOrderItem { Created = Day, HazOrder = order, Product = new Product { Code = "HZ2", Description = "Solvent", Created = Day } };
                // The deleted item has no product and is flagged Deleted, so it falls outside the
                // items the arrows step through.
                var deleted = new HazOrderItem { Created = Day, HazOrder = order, Deleted = true };
                foreach (var item in new[] { first, last, deleted })
                {
                    dc.HazWasteStreams.InsertOnSubmit(new HazWasteStream { Created = Day, HazOrderItem = item });
                }
                dc.SubmitChanges();
                // Ids exist only after the first submit, so OrderItemId is copied from
                // HazOrderItemId in a second pass and saved again.
                foreach (var stream in dc.HazWasteStreams.ToList())
                {
                    stream.OrderItemId = stream.HazOrderItemId;
                }
                dc.SubmitChanges();
                orderId = order.Id;
                firstId = first.Id;
                lastId = last.Id;
                deletedId = deleted.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                var model = new WasteStreamVM { OrderItemId = deletedId };
                // Arrows are asked for the deleted item. With first and last as the remaining
                // items, previous wraps to last and next wraps to first.
                model.SetIndexingForArrows(orderId, dc);

                Assert.Equal(lastId, model.PreviousItemId);
                Assert.Equal(firstId, model.NextItemId);
            }
        }
    }
}
