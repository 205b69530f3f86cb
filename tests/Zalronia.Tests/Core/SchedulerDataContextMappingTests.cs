/*
 * Builds the scheduler data context's LINQ to SQL mapping and checks its four tables, their keys
 * and association key pairs. It also checks the single Job-to-JobParam link and that the agent-job
 * procedure is mapped.
 */
using System.Linq;
using RenbeTix;
using Xunit;

namespace Zalronia.Tests.Core
{
    public class SchedulerDataContextMappingTests
    {
        [Fact]
        public void SchedulerContextMetaModelBuildsWithItsAssociationsAndProcedures()
        {
            using (var sdc = new ZalroniaSchedulerDataContext("Data Source=localhost;Initial Catalog=ReportScheduler;Integrated Security=True"))
            {
                var tables = sdc.Mapping.GetTables().ToList();

                // Table names are sorted before comparing, so only the set of tables matters, not
                // the order the mapping lists them in.
                Assert.Equal(new[] { "dbo.JobParams", "dbo.JobQue", "dbo.Jobs", "dbo.ReportQueue" }, tables.Select(t => t.TableName).OrderBy(n => n));
                foreach (var table in tables)
                {
                    Assert.NotEmpty(table.RowType.IdentityMembers);
                    foreach (var association in table.RowType.Associations)
                    {
                        Assert.NotEmpty(association.ThisKey);
                        // Each association must pair its keys one to one, e.g. one key on this
                        // side needs one on the other.
                        Assert.Equal(association.ThisKey.Count, association.OtherKey.Count);
                    }
                }

                // Single fails if Job has no association or more than one.
                var jobParams = sdc.Mapping.GetMetaType(typeof(Job)).Associations.Single();
                Assert.Equal(typeof(JobParam), jobParams.OtherType.Type);
                // The link resolves through JobParam's JobId member.
                Assert.Equal("JobId", jobParams.OtherKey.Single().Name);
                Assert.Contains(sdc.Mapping.GetFunctions(), f => f.MappedName == "dbo.CreateAgentJob");
            }
        }
    }
}
