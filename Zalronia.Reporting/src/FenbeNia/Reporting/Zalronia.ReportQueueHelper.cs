/*
 * Queues report runs as records in a scheduler table, reports their progress and cancellation, and
 * holds each run's rows in a tempdb table named tempReport plus the queue id. A caller queues a
 * run with QueueReport to get the id, creates the table with CreateTempReportTable, adds rows
 * through InsertItem and pages them back with GetReportData. GetReportProgress and CancelRun read
 * and set fields on the same queue record. The temp table must exist before InsertItem or
 * GetReportData touch it, and inserted values must follow the column order given when it was
 * created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using FenbeNia.Models.Reporting.ReportQueue;
using Zalronia.Core;
using Zalronia.DataBase;
using RenbeTix;
using Zalronia.Website;

namespace FenbeNia.Reporting
{
    public class ReportQueueHelper
    {
        /// <summary>
        /// The numeric value of each member is stored as ReportTypeId and its name as ReportName,
        /// so reordering or renaming members changes what new queue rows record.
        /// </summary>
        public enum ReportQueueType
        {
            PriceExceptionsReport
        }

        /// <summary>
        /// Returns the new queue id, or null when reportParams is blank or the insert throws;
        /// errors are logged, not rethrown. Params are stored as UTF-8 bytes.
        /// </summary>
        public static long? QueueReport(ReportQueueType reportType, string reportParams, string user, ZalroniaSchedulerDataContext sdc)
        {
            try
            {
                if(!string.IsNullOrWhiteSpace(reportParams))
                {
                    var reportQueue = new ReportQueue {ReportTypeId = (int) reportType, ReportName = reportType.ToString(), Created = DateTime.Now, CreatedBy = user, Params = System.Text.Encoding.UTF8.GetBytes(reportParams)};
                    sdc.ReportQueues.InsertOnSubmit(reportQueue);
                    sdc.SubmitChanges();
                    return reportQueue.Id;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("Error occurred in ReportQueueHelper.QueueReport() type {0}: {1}", reportType.ToString(), ex.Message));
            }

            return null;
        }

        /// <summary>
        /// Copies the stored progress onto the view model, with null counts becoming 0. An unknown
        /// id leaves the counts untouched and only sets an error message.
        /// </summary>
        public static void GetReportProgress(ReportQueueVM model, ZalroniaSchedulerDataContext sdc)
        {
            ReportQueue reportQueueRecord = sdc.ReportQueues.FirstOrDefault(p => p.Id == model.Id);
            if(reportQueueRecord != null)
            {
                model.CurrentCount = reportQueueRecord.CurrentCount.GetValueOrDefault();
                model.TotalCount = reportQueueRecord.TotalCount.GetValueOrDefault();
                model.Started = reportQueueRecord.StartedDateTime;
                model.Finished = reportQueueRecord.FinishedDateTime;
                model.Message = reportQueueRecord.Message;
                model.Cancelled = reportQueueRecord.Cancelled;
            }
            else
            {
                model.Message = "An error has occurred: Failed to find report queue";
            }
        }

        /// <summary>
        /// Builds one CREATE TABLE statement from the column definitions joined by commas; for id 7
        /// and ["Id int", "Name nvarchar(50)"] it runs "USE tempdb CREATE TABLE tempReport7 (Id
        /// int,Name nvarchar(50));". An empty list creates nothing.
        /// </summary>
        public static void CreateTempReportTable(long reportQueueId, List<string> columnDefinitions, ZalroniaSchedulerDataContext sdc)
        {
            if(columnDefinitions.Any())
            {
                string command = string.Format("USE tempdb CREATE TABLE tempReport{0} (", reportQueueId);
                bool firstItem = true;
                foreach (string columnDefinition in columnDefinitions)
                {
                    if (!firstItem)
                    {
                        command += ",";
                    }
                    command += columnDefinition;
                    firstItem = false;
                }
                command += ");";
                sdc.ExecuteCommand(command);
            }
        }

        /// <summary>
        /// Emits one numbered placeholder per field, so three fields give "VALUES ({0},{1},{2});",
        /// and ExecuteCommand passes the fields as parameters for them.
        /// </summary>
        public static void InsertItem(long reportQueueId, ZalroniaSchedulerDataContext sdc, params object[] fields)
        {
            string command = "USE tempdb INSERT INTO tempReport" + reportQueueId.ToString() + " VALUES (";
            for(int count = 0; count < fields.Count(); count++)
            {
                command += "{" + count.ToString() + "}";
                if(count + 1 < fields.Count())
                {
                    command += ",";
                }
            }
            command += ");";
            sdc.ExecuteCommand(command, fields);
        }

        /// <summary>
        /// TotalCount is the row count of the whole temp table, not of the returned page.
        /// </summary>
        public class ReportData
        {
            public int TotalCount { get; set; }
            public DataTable DataTable { get; set; }
        }

        /// <summary>
        /// orderBy is accepted only as a single identifier, otherwise "Id" is used, and rows are
        /// always sorted descending.
        /// </summary>
        public static ReportData GetReportData(long reportQueueId, int pageSize, int currentPage, string orderBy, ZalroniaDataContext dc)
        {
            ReportData result = new ReportData();

            if (string.IsNullOrWhiteSpace(orderBy) || !Regex.IsMatch(orderBy, @"^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                orderBy = "Id";
            }
            
            result.DataTable = new DataTable("tempReport" + reportQueueId.ToString());
            using (SqlConnection connection = new SqlConnection(dc.Connection.ConnectionString))
            {
                connection.Open();

                // Get total items in table
                string totalCountSqlCommand = string.Format("USE tempdb SELECT COUNT(*) FROM  tempReport{0}", reportQueueId);
                using (var command = new SqlCommand(totalCountSqlCommand, connection))
                {
                    result.TotalCount = command.ExecuteScalar().ToInt32(0).GetValueOrDefault();
                }

                // Get report data
                string sqlCommand = "";
                // A pageSize of 0 returns every row. Otherwise currentPage is zero-based: pageSize
                // 20 and currentPage 2 keep RowNo above 40, giving rows 41 to 60, and the result
                // carries an extra RowNo column.
                if (pageSize == 0)
                {
                    sqlCommand = string.Format("USE tempdb SELECT * FROM tempReport{0} ORDER BY {1} DESC", reportQueueId, orderBy);
                }
                else
                {
                    sqlCommand = string.Format("USE tempdb SELECT TOP ({1}) * FROM (SELECT ROW_NUMBER() OVER(ORDER BY {3} DESC) as RowNo, * FROM tempReport{0}) tr WHERE tr.RowNo > {2}", reportQueueId, pageSize, pageSize * currentPage, orderBy);
                }
                using (var command = new SqlCommand(sqlCommand, connection))
                {            
                    using (SqlDataAdapter da = new SqlDataAdapter(command))
                    {
                        // Fills the data table with the specified columns
                        da.Fill(result.DataTable);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only flags the record as cancelled and stamps who changed it and when; an unknown id
        /// does nothing. GetReportProgress reports the flag back.
        /// </summary>
        public static void CancelRun(long reportQueueId, string user, ZalroniaSchedulerDataContext sdc)
        {
            ReportQueue reportQueueItem = sdc.ReportQueues.FirstOrDefault(p => p.Id == reportQueueId);
            if (reportQueueItem != null)
            {
                reportQueueItem.Cancelled = true;
                reportQueueItem.LastModified = DateTime.Now;
                reportQueueItem.LastModifiedBy = user;
                sdc.SubmitChanges();
            }
        }
    }

}
