/*
 * Fills a skip job's details with its weighbridge ticket when one exists.
 */
using System.Linq;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        public partial class SkipJobDetails
        {
            /// <summary>
            /// Left null when the skip job has no live weighbridge job.
            /// </summary>
            public WeighbridgeHelper.WeighbridgePdfTicket WeighbridgeTicket { get; set; }
        }

        // The ticket of the last live weighbridge job made for the skip job, if any.
        static partial void LoadWeighbridgeTicket(SkipJobDetails details, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // The highest id is taken as the latest weighbridge job; only the id is fetched, and
            // null means there is none.
            long? weighbridgeJobId = dc.WeighbridgeJobs.Where(a => a.SkipJobId == details.Id && a.Deleted == false).OrderByDescending(a => a.Id).Select(a => (long?)a.Id).FirstOrDefault();
            if (weighbridgeJobId.HasValue)
            {
                details.WeighbridgeTicket = WeighbridgeHelper.GetTicketReport(weighbridgeJobId.Value, dc);
            }
        }
    }
}
