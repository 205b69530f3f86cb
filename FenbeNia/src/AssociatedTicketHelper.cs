/*
 * Builds HTML fragments that show the ticket numbers associated with a job or a transaction, and
 * records new skip job references. Rows are read through the ZalroniaDataContext, filtered to ones
 * not flagged Deleted, and split by their Location flag: false is shown as Collection, true as
 * Delivery, and null marks transaction rows with no side. Every stored value passes through
 * HtmlText before it is placed in markup. CreateAssociatedSkipReferences is the one writer; it
 * adds child rows to the job and calls SubmitChanges itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class AssociatedTicketHelper
    {
        /// <summary>
        /// Convert.ToString turns null into an empty string, so a missing value yields an empty
        /// cell rather than an exception.
        /// </summary>
        private static string HtmlText(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

        private static string GetJobAssociatedTicketNoDisplay(JobAssociatedTicketNo jobAssociatedTicketNo)
        {
            string content = "";

            if (!string.IsNullOrWhiteSpace(jobAssociatedTicketNo.Value))
            {
                // Encoding runs before the replace, so the inserted <br /> tags stay markup: Value
                // "A1, B2" with Qty 3 gives "A1<br />B2<br />Qty: 3".
                content += HtmlText(jobAssociatedTicketNo.Value).Replace(", ", "<br />");
            }

            // With no Value but a Qty, the result starts with the break, e.g. "<br />Qty: 5".
            if (jobAssociatedTicketNo.Qty.HasValue)
            {
                content += "<br />Qty: " + jobAssociatedTicketNo.Qty.ToString();
            }

            return content;
        }

        public static string GetTicketIds(OperationJobType type, long jobId, ZalroniaDataContext dc)
        {
            StringBuilder sb = new StringBuilder();

            // Only MaterialJob produces markup; SkipJob, HooklifterJob and any other value leave
            // the builder empty, and the method returns an empty string.
            switch (type)
            {
                case OperationJobType.SkipJob:
                    break;
                case OperationJobType.MaterialJob:
                    // Collection
                    sb.AppendLine("<table class='genericTable' style='width:100%;'>");
                    sb.AppendLine("<tr>");

                    sb.AppendLine("<th class='alignLeft' style='width:150px;'>Collection</th>");
                    // Location false rows feed the Collection cell; each row is formatted by
                    // GetJobAssociatedTicketNoDisplay, and the rows are joined with ", ".
                    var jobAssociatedTicketNos = from a in dc.JobAssociatedTicketNos where a.Location == false && a.MaterialJobId == jobId && a.Deleted == false select a;

                    List<string> jobAssociatedTicketNosStr = new List<string>();
                    foreach (var ret in jobAssociatedTicketNos)
                    {
                        string jobAssociatedTicketNoStr = GetJobAssociatedTicketNoDisplay(ret);

                        jobAssociatedTicketNosStr.Add(jobAssociatedTicketNoStr);
                    }

                    sb.AppendLine("<td>" + string.Join(", ", jobAssociatedTicketNosStr) + "</td>");

                    sb.AppendLine("</tr>");
                    sb.AppendLine("<tr>");

                    // Delivery 
                    sb.AppendLine("<th class='alignLeft' style='width:150px;'>Delivery</th>");
                    var jobAssociatedTicketNos2 = from a in dc.JobAssociatedTicketNos where a.Location == true && a.MaterialJobId == jobId && a.Deleted == false select a;

                    List<string> jobAssociatedTicketNosStr2 = new List<string>();
                    foreach (var ret in jobAssociatedTicketNos2)
                    {
                        string jobAssociatedTicketNoStr = GetJobAssociatedTicketNoDisplay(ret);

                        jobAssociatedTicketNosStr2.Add(jobAssociatedTicketNoStr);
                    }

                    sb.AppendLine("<td>" + string.Join(", ", jobAssociatedTicketNosStr2) + "</td>");

                    sb.AppendLine("</tr>");

                    // Ticket No
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<th class='alignLeft' style='width:150px;'>Original Ticket No</th>");
                    // SingleOrDefault gives null when no job has this id, which HtmlText renders
                    // as an empty cell, and it throws if more than one job matches.
                    sb.AppendLine("<td>" + HtmlText((from mj in dc.MaterialJobs where mj.Id == jobId select mj.OriginalTicketNo).SingleOrDefault()) + "</td>");
                    sb.AppendLine("</tr>");

                    sb.AppendLine("</table>");
                    break;
                case OperationJobType.HooklifterJob:
                    break;
            }

            string retStr = sb.ToString();

            return retStr;
        }

        public static string GetTransactionTicketIds(long transactionId, ZalroniaDataContext dc)
        {
            StringBuilder sb = new StringBuilder();

            var transNoLine = from a in dc.TransactionAssociatedTicketNos where a.Location == null && a.TransactionId == transactionId && a.Deleted == false select a;
            // Rows without a Location take over: when any exist, only they are listed in one
            // column, and the located Collection and Delivery rows are not shown.
            if (transNoLine.Any())
            {
                sb.AppendLine("<table width='100%' class='genericTable'>");
                foreach (var ret in transNoLine)
                {
                    sb.AppendLine("<tr><td>" + HtmlText(ret.Value) + "</td></tr>");
                }
                sb.AppendLine("</table>");
            }
            else
            {
                // Otherwise two 45% wide floated columns put Collection on the left and Delivery
                // on the right; a side with no rows still shows its heading.
                sb.AppendLine("<div style='float:left;width:45%;'>");
                var collNos = from a in dc.TransactionAssociatedTicketNos where a.Location == false && a.TransactionId == transactionId && a.Deleted == false select a;
                sb.AppendLine("<table width='100%' class='genericTable'><tr><th class='alignLeft'>Collection</th></tr>");
                foreach (var ret in collNos)
                {
                    sb.AppendLine("<tr><td>" + HtmlText(ret.Value) + "</td></tr>");
                }
                sb.AppendLine("</table></div>");

                sb.AppendLine("<div style='float:right;width:45%;'>");
                var delNos = from a in dc.TransactionAssociatedTicketNos where a.Location == true && a.TransactionId == transactionId && a.Deleted == false select a;
                sb.AppendLine("<table width='100%' class='genericTable'><tr><th class='alignLeft'>Delivery</th></tr>");
                foreach (var ret in delNos)
                {
                    sb.AppendLine("<tr><td>" + HtmlText(ret.Value) + "</td></tr>");
                }
                // The clearing div keeps content that follows from wrapping beside the two floated
                // columns.
                sb.AppendLine("</table></div><div style='clear:both;'></div>");
            }

            string retStr = sb.ToString();

            return retStr;
        }

        public static void CreateAssociatedSkipReferences(SkipJob job, string references, bool location, string user, ZalroniaDataContext dc)
        {
            // Null or empty input returns before SubmitChanges, so nothing is saved in that case.
            if (string.IsNullOrEmpty(references))
                return;

            // Split keeps empty pieces and does not trim, so "A||B" adds an empty value and "A| B"
            // stores " B".
            var referencesArr = references.Split('|');

            for (int i = 0; i < referencesArr.Length; i++)
            {
                var val = referencesArr[i];

                // The duplicate check is per location and skips deleted rows, so the same value
                // may exist once as collection and once as delivery, and a deleted value can be
                // added again.
                if (!job.JobAssociatedTicketNos.Any(a => a.Deleted == false && a.Location == location && a.Value == val))
                {
                    job.JobAssociatedTicketNos.Add(new JobAssociatedTicketNo
                    {
                        Location = location,
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Value = val,
                    });
                }
            }

            // All new rows are saved in one SubmitChanges call after the loop.
            dc.SubmitChanges();
        }
    }
}
