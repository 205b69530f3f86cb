/*
 * Tests paging and filtering in CustomLabelsVM.GetPagedData over hazardous custom labels.
 * NewDatabase creates the HazCustomLabel table by hand, fills it with 120 labels and returns the
 * open data context, which each test then disposes. The first test checks pages of 100 labels,
 * newest first, with deleted labels left out. The second checks search text and a date range
 * together, and that page 0 is rejected.
 */
using System;
using System.Linq;
using FenbeNia.Models.Modules.Haz;
using Xunit;
using Zalronia.DataBase;
using Zalronia.Tests.SqlServer;

namespace Zalronia.Tests.Haz
{
    public class CustomLabelsPagingTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// The table is built from this statement alone rather than from the schema script.
        /// </summary>
        private const string CreateTable =
            "CREATE TABLE [dbo].[HazCustomLabel]([Id] Int NOT NULL IDENTITY, [Created] DateTime NOT NULL, [CreatedBy] NVarChar(MAX), " +
            "[Date] DateTime NOT NULL, [Deleted] Bit NOT NULL, [Description] NVarChar(MAX), [DisposalOutletCode] NVarChar(MAX), " +
            "[DisposalOutletDescription] NVarChar(MAX), [EHSRequired] Bit NOT NULL, [HazImageCode1] NVarChar(MAX), [HazImageCode2] NVarChar(MAX), " +
            "[HazImageCode3] NVarChar(MAX), [HazardCodes] NVarChar(MAX), [LastModified] DateTime NOT NULL, [LastModifiedBy] NVarChar(MAX), " +
            "[PackingGroupCode] NVarChar(MAX), [Qty] Int, [ShippingName] NVarChar(MAX), [TicketNo] NVarChar(MAX), [Title] NVarChar(MAX), " +
            "[UnNumber] NVarChar(MAX), [UnNumberDescription] NVarChar(MAX), CONSTRAINT [PK_dbo.HazCustomLabel] PRIMARY KEY ([Id]))";

        private readonly StandInFixture standIn;

        public CustomLabelsPagingTests(StandInFixture standIn)
        {
            this.standIn = standIn;
        }

        // 120 labels a day apart (label 0 the oldest), every tenth of them deleted.
        private ZalroniaDataContext NewDatabase(string name)
        {
            var dc = new ZalroniaDataContext(standIn.ConnectionString(name));
            dc.ExecuteCommand(CreateTable);
            // Label i is dated i days after the start, so a higher number is newer. The deleted
            // labels are 0, 10, …, 110, twelve in all. Even labels carry UN1090 and odd ones
            // UN1203.
            DateTime start = new DateTime(2024, 1, 1, 9, 0, 0);
            for (int i = 0; i < 120; i++)
            {
                dc.HazCustomLabels.InsertOnSubmit(new HazCustomLabel
                {
                    Created = start.AddDays(i),
                    Date = start.AddDays(i),
                    LastModified = start.AddDays(i),
                    CreatedBy = "tester",
                    Deleted = i % 10 == 0,
                    Title = "Label " + i,
                    UnNumber = i % 2 == 0 ? "UN1090" : "UN1203",
                });
            }
            dc.SubmitChanges();
            return dc;
        }

        [Fact]
        public void PagesHoldAHundredLiveLabelsNewestFirst()
        {
            using (var dc = NewDatabase("HazLabelsPaging"))
            {
                var model = new CustomLabelsVM();

                model.GetPagedData(dc, 1);
                // 120 labels less the 12 deleted leaves 108.
                Assert.Equal(108, model.Labels.TotalItemCount);
                Assert.Equal(100, model.Labels.Count);
                Assert.Equal("Label 119", model.Labels.First().Title);

                // Page 1 runs from label 119 down to label 9, exactly 100 live labels once 10 to
                // 110 are skipped. That leaves the last eight for page 2.
                model.GetPagedData(dc, 2);
                Assert.Equal(new[] { "Label 8", "Label 7", "Label 6", "Label 5", "Label 4", "Label 3", "Label 2", "Label 1" },
                    model.Labels.Select(a => a.Title).ToArray());
            }
        }

        [Fact]
        public void SearchAndDatesNarrowTheLabelsAndPageZeroThrows()
        {
            using (var dc = NewDatabase("HazLabelsFilter"))
            {
                // The range starts on label 1's day and ends on label 10's, and label 10 is
                // deleted.
                var model = new CustomLabelsVM { Search = "UN1203", FromDate = "2024-01-02", ToDate = "2024-01-11" };

                model.GetPagedData(dc, 1);
                // Labels 1, 3, 5, 7 and 9 (2 to 11 January, odd ones carry UN1203; none deleted).
                Assert.Equal(new[] { "Label 9", "Label 7", "Label 5", "Label 3", "Label 1" }, model.Labels.Select(a => a.Title).ToArray());

                // Pages count from 1, so asking for page 0 throws.
                Assert.Throws<ArgumentOutOfRangeException>(() => model.GetPagedData(dc, 0));
            }
        }
    }
}
