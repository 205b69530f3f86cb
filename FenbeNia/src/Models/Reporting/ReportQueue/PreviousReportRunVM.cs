/*
 * Holds one earlier run of a queued report, with timestamps kept as display text, and decides
 * whether that run's output can be linked.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;

using Zalronia.DataBase;

namespace FenbeNia.Models.Reporting.ReportQueue {
    public class PreviousReportRunVM {
        public long ReportQueueId { get; set; }
        public string CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string StartedDateTime { get; set; }
        public string FinishedDateTime { get; set; }
        public bool Cancelled { get; set; }
        public string Message { get; set; }
        public int CurrentCount { get; set; }
        public int TotalCount { get; set; }
        /// <summary>
        /// True only for a run that has finished text, positive current and total counts, and is
        /// not cancelled; a finished run with a count of 0 shows no link.
        /// </summary>
        public bool ShowRunLink {
            get {
                if (!string.IsNullOrWhiteSpace(FinishedDateTime) && CurrentCount > 0 && TotalCount > 0 && !Cancelled)
                    return true;
                else
                    return false;
                }
            }
        public PreviousReportRunVM() { }
    }
}
