/*
 * Holds the progress of one queued report run and derives a whole-number completion percentage
 * from its counts.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;

using Zalronia.DataBase;

namespace FenbeNia.Models.Reporting.ReportQueue {
    public class ReportQueueVM {

        public long Id { get; set; }
        public string Message { get; set; }
        public string ValidationMessage { get; set; }
        public DateTime? Started { get; set; }
        public DateTime? Finished { get; set; }
        public int CurrentCount { get; set; }
        public int TotalCount { get; set; }

        public bool Cancelled { get; set; }

        /// <summary>
        /// A finished run reports 100 whatever its counts. Otherwise a zero count gives 0, and the
        /// ratio is truncated: 3 of 8 gives 37.5, which becomes 37.
        /// </summary>
        public int CurrentPercentage {
            get {
                if (Finished.HasValue) return 100;
                else if (CurrentCount == 0 || TotalCount == 0) return 0;
                else return (int)(((double)CurrentCount / (double)TotalCount) * 100);
            }
        }
    }
}
