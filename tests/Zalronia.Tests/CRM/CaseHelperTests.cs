/*
 * Tests CaseHelper against a real database: each test asks the shared fixture for a database under
 * its own name, seeds rows through one ZalroniaDataContext, then usually opens a second context
 * for the call under test and a third for reading back. Opening a fresh context matters because
 * rows inserted through the first context would otherwise be served from its cache, so the helper
 * and the assertions see only what was saved. The tests cover category lookup by code, skip job
 * lookup by ticket number, the recipient check in EmailCase, and update and failure paths of
 * CreateUpdateCase. The last test reaches the private static ReplaceEmailTag through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using FenbeNia.CRM.Cases;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.CRM
{
    /// <summary>
    /// xUnit builds one StandInFixture for the whole class and hands it to every test; isolation
    /// comes only from each test using a distinct database name.
    /// </summary>
    public class CaseHelperTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture standIn;

        public CaseHelperTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>
        /// Code doubles as Description, so a status built from "NEW" reads "NEW" wherever it is
        /// shown.
        /// </summary>
        private static EventStatus Status(string code)
        {
            return new EventStatus { Code = code, Description = code, Created = DateTime.Now, LastModified = DateTime.Now };
        }

        private static EventActionType ActionType()
        {
            return new EventActionType { Description = "Call", Code = "CALL", CreatedBy = "test", LastModifiedBy = "test", LastModified = DateTime.Now };
        }

        /// <summary>
        /// Created is set to actionDate rather than to now, so an event's creation time and action
        /// date always agree.
        /// </summary>
        private static Event NewEvent(int actionTypeId, int statusId, string notes, string assignee, DateTime actionDate, DateTime lastModified)
        {
            return new Event { ActionTypeId = actionTypeId, StatusId = statusId, Subject = "Missed lift", Notes = notes, Assignee = assignee, ActionDate = actionDate, Created = actionDate, CreatedBy = "test", LastModified = lastModified, LastModifiedBy = "test" };
        }

        [Fact]
        public void CategoryCodeWithNoLiveCategoryGivesNoCategory()
        {
            string connection = standIn.Database("CaseCategoryCode");
            using (var dc = new ZalroniaDataContext(connection))
            {
                // Only one category exists, with the code COMPLAINT, so the lookup for NOSUCH has
                // no match and must yield null rather than throw.
                dc.CaseCategories.InsertOnSubmit(new CaseCategory { Code = "COMPLAINT" });
                dc.SubmitChanges();

                Assert.Null(CaseHelper.GetCategoryIdByCode("NOSUCH", dc));
            }
        }

        [Fact]
        public void SkipJobReferenceIsFoundByItsTicketNumber()
        {
            string connection = standIn.Database("CaseSkipJobReference");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var order = new SkipOrder { Date = DateTime.Today, Created = DateTime.Today };
                var job = new SkipJob { TicketNo = "SK100", Date = DateTime.Today, Created = DateTime.Today };
                // Adding the job to the order's SkipJobs lets the single InsertOnSubmit of the
                // order save both rows and fill in the job's link to the order.
                order.SkipJobs.Add(job);
                dc.SkipOrders.InsertOnSubmit(order);
                dc.SubmitChanges();

                CaseHelper.CaseTypeData info = CaseHelper.GetCaseTypeInfo(Zalronia.Core.CRM.Case.Types.SkipJob, "SK100", dc);

                Assert.NotNull(info);
                // LookupId is a string, so the job's identity value, assigned by SubmitChanges, is
                // compared as text.
                Assert.Equal(job.Id.ToString(), info.LookupId);
            }
        }

        [Fact]
        public void EmailingACaseWithoutStatusAndWithAPlainLinkInItsNotesReachesTheAddressCheck()
        {
            string connection = standIn.Database("CaseEmailNoStatus");
            int caseId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var status = Status("NEW");
                var actionType = ActionType();
                dc.EventStatus.InsertOnSubmit(status);
                dc.EventActionTypes.InsertOnSubmit(actionType);
                // The case is given no status, which is the condition the test name describes.
                var c = new Case { TypeId = 1, Description = "Bin not emptied", Created = DateTime.Now, CreatedBy = "test" };
                dc.Cases.InsertOnSubmit(c);
                dc.SubmitChanges();
                // The notes hold an anchor with a relative href, so EmailCase has to get past both
                // the missing status and this link before it can check the recipient.
                var e = NewEvent(actionType.Id, status.Id, "<p><a href='/Modules/Trade/x.aspx'>the lift</a></p>", "ann@example.com", DateTime.Today, DateTime.Now);
                e.CaseId = c.Id;
                dc.Events.InsertOnSubmit(e);
                dc.SubmitChanges();
                caseId = c.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // The empty to field means success depends only on reaching the recipient check;
                // any exception thrown earlier fails the test instead of producing the expected
                // message.
                var result = CaseHelper.EmailCase(new CaseHelper.EmailCaseData { CaseId = caseId, body = "Case @caseno is @casestatus", to = "" }, "test", dc, null);

                Assert.False(result.success);
                Assert.Equal("The to field has not been filled in", result.text);
            }
        }

        [Fact]
        public void FailedUpdateOfACaseReachesTheCaller()
        {
            string connection = standIn.Database("CaseFailedUpdate");
            using (var dc = new ZalroniaDataContext(connection))
            {
                var c = new Case { TypeId = 1, Description = "Bin not emptied", Created = DateTime.Now, CreatedBy = "test" };
                dc.Cases.InsertOnSubmit(c);
                dc.SubmitChanges();

                // No type: the update cannot be saved.
                var caseData = new CaseHelper.CaseData { Id = c.Id, Description = "Bin emptied late" };

                // CreateUpdateCase is expected to let the InvalidOperationException reach the
                // caller rather than return normally.
                Assert.Throws<InvalidOperationException>(() => CaseHelper.CreateUpdateCase(caseData, null, "test", dc));
            }
        }

        [Fact]
        public void CaseWithACategoryIsUpdated()
        {
            string connection = standIn.Database("CaseUpdateWithCategory");
            int caseId;
            using (var dc = new ZalroniaDataContext(connection))
            {
                var category = new CaseCategory { Code = "COMPLAINT" };
                dc.CaseCategories.InsertOnSubmit(category);
                dc.SubmitChanges();
                var c = new Case { TypeId = 1, CategoryId = category.Id, Description = "Bin not emptied", Created = DateTime.Now, CreatedBy = "test" };
                dc.Cases.InsertOnSubmit(c);
                dc.SubmitChanges();
                caseId = c.Id;
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Type 1 matches the stored TypeId and the category is named by its code, so the
                // helper must resolve COMPLAINT back to the category inserted above.
                CaseHelper.CreateUpdateCase(new CaseHelper.CaseData { Id = caseId, Type = (Zalronia.Core.CRM.Case.Types)1, Category = "COMPLAINT", Description = "Bin emptied late" }, null, "test", dc);
            }

            using (var dc = new ZalroniaDataContext(connection))
            {
                // Single also proves the update changed the existing case rather than inserting a
                // second one.
                Assert.Equal("Bin emptied late", dc.Cases.Single().Description);
            }
        }

        [Fact]
        public void EmptyTagInASpanDropsOnlyThatSpan()
        {
            // The method is found by name; if it is renamed or stops being private and static,
            // replace is null and Invoke throws NullReferenceException.
            MethodInfo replace = typeof(CaseHelper).GetMethod("ReplaceEmailTag", BindingFlags.NonPublic | BindingFlags.Static);
            string row = "<div style='margin-bottom:10px;'><span style='padding:10px;'>@actiontype</span>&nbsp;<span style='padding:10px;'>@status</span></div>";

            string result = (string)replace.Invoke(null, new object[] { "@actiontype", row, "" });

            // Only the span that held the empty tag is dropped; the div, the non-breaking space
            // and the second span with its still unreplaced tag survive unchanged.
            Assert.Equal("<div style='margin-bottom:10px;'>&nbsp;<span style='padding:10px;'>@status</span></div>", result);
        }
    }
}
