/*
 * Tests CollectionHelper and CollectionReportHelper against a database rebuilt from the main
 * schema script. The data is rounds with collections attached, inserted through the round alone.
 * The tests cover marking collections as received on the mobile, one id at a time or for a whole
 * round; refusing to delete a collection in a blocked status; and counting completed and
 * outstanding exceptions in the extra-lifts report. Each test uses its own named database and
 * separate contexts for seeding, acting and checking.
 */
using System;
using System.IO;
using System.Linq;
using FenbeNia;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.FenbeNia
{
    public class CollectionHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public CollectionHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Same batch runner as the other helper tests: it finds the folder holding Zalronia.sln,
        /// splits the script on lines holding only GO, and runs each non-blank batch in turn.
        /// </summary>
        private static void RunScript(string connection, string relativePath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Zalronia.sln")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            string script = File.ReadAllText(Path.Combine(folder, relativePath));
            using (var cn = new System.Data.SqlClient.SqlConnection(connection))
            {
                cn.Open();
                foreach (string batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline))
                {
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

        /// <summary>
        /// Builds an unsaved round and adds the collections to its Collections association.
        /// Inserting the round then also inserts them and gives them its RoundId once SubmitChanges
        /// runs.
        /// </summary>
        private static Round RoundWithCollections(DateTime day, params Collection[] collections)
        {
            var round = new Round { Description = "MON 1", Date = day };
            foreach (var collection in collections)
            {
                round.Collections.Add(collection);
            }
            return round;
        }

        [Fact]
        public void MobileReceivedCanBeSetTwiceOnOneContext()
        {
            string connection = standIn.ConnectionString("CollectionMobileReceivedTwice");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            var first = new Collection();
            var second = new Collection();
            Round round = RoundWithCollections(new DateTime(2026, 3, 2), first, second);
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.Rounds.InsertOnSubmit(round);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Both calls share one context. The second must not fail because the first has
                // already changed tracked state.
                CollectionHelper.SetTradeCollectionsMobileReceivedValue(round.Id, first.Id.ToString(), true, "D1", "tester", dc);
                CollectionHelper.SetTradeCollectionsMobileReceivedValue(round.Id, second.Id.ToString(), true, "D1", "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // A true received value is stored as the string "1", so the two collections,
                // ordered by id, should read "1" and "1".
                Assert.Equal(new[] { "1", "1" }, dc.Collections.OrderBy(a => a.Id).Select(a => a.MobileReceived).ToArray());
            }
        }

        [Fact]
        public void AnEmptyIdListMarksTheWholeRound()
        {
            string connection = standIn.ConnectionString("CollectionMobileReceivedRound");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            Round round = RoundWithCollections(new DateTime(2026, 3, 2), new Collection(), new Collection());
            Round otherRound = RoundWithCollections(new DateTime(2026, 3, 2), new Collection());
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.Rounds.InsertOnSubmit(round);
                dc.Rounds.InsertOnSubmit(otherRound);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // An empty id string selects every collection of the given round. The other
                // round's collection, made on the same day, must keep a null MobileReceived.
                CollectionHelper.SetTradeCollectionsMobileReceivedValue(round.Id, "", true, "D1", "tester", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.Equal(new[] { "1", "1" }, dc.Collections.Where(a => a.RoundId == round.Id).Select(a => a.MobileReceived).ToArray());
                Assert.Null(dc.Collections.Single(a => a.RoundId == otherRound.Id).MobileReceived);
            }
        }

        [Fact]
        public void ACollectionInAStatusThatCannotBeDeletedGivesAReason()
        {
            string connection = standIn.ConnectionString("CollectionDeleteStatus");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            // The collection is saved with status 5, a status the helper refuses to delete.
            var collection = new Collection { Status = 5 };
            using (var dc = new ZalroniaDataContext(connection))
            {
                dc.Collections.InsertOnSubmit(collection);
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // A non-empty return is the reason for refusing, and the re-read row must still
                // have Deleted false.
                Assert.NotEqual("", CollectionHelper.DeleteCollection(collection.Id, null, "tester", dc, null));
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                Assert.False(dc.Collections.Single().Deleted);
            }
        }

        [Fact]
        public void CompletedExceptionsAreNotCountedAsOutstanding()
        {
            string connection = standIn.ConnectionString("CollectionExtraLifts");
            RunScript(connection, "Zalronia.DataBase/Schema/Zalronia.sql");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var exception = new ExceptionType { Description = "Bin not out" };
                // There are three collections: one with an exception and completed, one with an
                // exception and not completed, and one completed with no exception. The totals
                // should be 3, 1 and 1, because the third collection counts only towards the
                // total.
                dc.Rounds.InsertOnSubmit(RoundWithCollections(new DateTime(2026, 3, 2),
                    new Collection { ExceptionType = exception, Completed = true },
                    new Collection { ExceptionType = exception },
                    new Collection { Completed = true }));
                dc.SubmitChanges();
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // With every filter argument null, the report is expected to give a single row for
                // the one round seeded.
                var row = CollectionReportHelper.GetExtraLiftsReport(null, null, null, null, dc).Single();
                Assert.Equal(3, row.TotalCollections);
                Assert.Equal(1, row.ExceptionsComplete);
                Assert.Equal(1, row.ExceptionsNotComplete);
            }
        }
    }
}
