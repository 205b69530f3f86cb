/*
 * Saves report jobs and their key/value parameters through a LINQ to SQL scheduler context and,
 * when SQL Agent is the chosen scheduler, turns the job's frequency settings into stored procedure
 * calls that create or update the matching agent job. On the write path the Job row is loaded or
 * inserted first so it has an id, then mail and enabled settings are copied, parameter strings are
 * merged, the start date is moved forward and dates are formatted for the agent procedures. On the
 * read path, stored job rows are joined with schedule and last-run rows fetched by stored
 * procedure and rendered as display text, and stored key/value pairs are turned into typed or
 * string parameter objects. The weekly helpers read the SQL Agent weekday bitmask, where Sunday is
 * 1, Monday 2 and so on up to Saturday 64. Once a job row is found, the save path closes and
 * disposes the context's connection before returning the job id.
 */
using System;
using System.Collections.Generic;
using Zalronia.DataBase;
using RenbeTix;
using Zalronia.Core;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Data.Entity;
using Zalronia.Core.Settings;

namespace FenbeNia
{
    /// <summary>
    /// Holds only static methods and nested data classes; every method gets its data context or
    /// connection string from the caller, so the class keeps no state of its own between calls.
    /// </summary>
    public class SchedulerHelper
    {
        /// <summary>
        /// Creates update a reoccurring job.
        /// </summary>
        public static long CreateUpdateSchedule(CreateUpdateScheduleParams param,ZalroniaSchedulerDataContext rdc)        
        {
            // domain stays empty and is written to ClientUrl on a new row and to Domain on every
            // saved row.
            string domain = "";

            bool isNewJob = true;
            Job _job = null;
            // A non-null, non-zero Identifier means edit an existing row; a row whose Deleted is
            // null counts as live, the same as Deleted false. Null or 0 means a new row is
            // inserted.
            if (param.Identifier != null && param.Identifier != 0) {
                _job = rdc.Jobs.FirstOrDefault(a => a.Id == param.Identifier && (a.Deleted != null ? a.Deleted == false : true));

                isNewJob = false;
            } else {
                _job = new Job { ClientName = param.ClientName, ReportType = param.ReportType, ReportTemplateId = param.ReportTemplateId, CreatedOn = DateTime.Now, CreatedBy = param.User, ReportName = param.ReportTitle, ClientUrl = domain };
                // The new row is submitted at once so the database assigns its Id; the parameter
                // rows and the agent procedures below all use _job.Id and would get no valid id
                // without this first submit.
                rdc.Jobs.InsertOnSubmit(_job);
                rdc.SubmitChanges();
            }

            // _job is null only when an Identifier was given but no live row has that id; then
            // nothing is written and 0 is returned.
            if (_job != null) {
                _job.ClientName = param.ClientName;
                _job.Enabled = true;
                _job.EmailTo = param.To;
                _job.EmailCc = param.CC;
                _job.EmailBcc = param.BCC;
                // Priority is stored as the text of the integer; RetrieveJobDetails turns it back
                // into a number with Convert.ToInt16.
                _job.EmailPriority = param.Priority.ToString();
                _job.Domain = domain;
                _job.Enabled = param.Enabled;
                
                rdc.SubmitChanges();

                //If it is a new job it will always create the job params, otherwise only when requested.
                if (isNewJob || param.UpdateReportParams) {
                    CreateUpdateJobParams(param.JobParams,param.ReportTitle, _job, rdc);
                }
                // Example: a new job with UpdateReportParams false and SchedulerParams set gets
                // both arrays merged, SchedulerParams second, so a key in both ends up with the
                // SchedulerParams value. An existing job with UpdateReportParams true gets only
                // JobParams; SchedulerParams is then ignored.
                if (!param.UpdateReportParams && param.SchedulerParams != null) {
                    CreateUpdateJobParams(param.SchedulerParams, param.ReportTitle,_job, rdc);
                }

                // Only the SQL Agent scheduler gets an agent job; any other ReportScheduler value
                // stops after the row and parameters are saved.
                if (param.ReportScheduler == ReportScheduler.SQLAgent) {
                    // These defaults stay in place for Once and for any Frequency value not
                    // matched below, so such schedules pass DailyDay 1.
                    Int32 DailyDay = 1, MonthlyDay = 1, DailyInterval = 0;
                    // DailyDay ends up as the frequency interval handed to every agent procedure
                    // and as the weekday mask handed to AdjustStartDateForFuture; for Weekly it is
                    // the weekday bitmask taken from param.Weekly.
                    switch ((SQLSchedulerFrequencyType)param.Frequency) {
                        case SQLSchedulerFrequencyType.Once:
                            break;
                        case SQLSchedulerFrequencyType.Daily:
                            DailyDay = param.Daily;
                            MonthlyDay = (int)param.DailyType;
                            DailyInterval = param.DailyInterval.GetValueOrDefault();
                            break;
                        case SQLSchedulerFrequencyType.Weekly:
                            DailyDay = param.Weekly;
                            break;
                        case SQLSchedulerFrequencyType.Monthly:
                        case SQLSchedulerFrequencyType.MonthlyRelative:
                            DailyDay = param.Monthly;
                            break;
                    }

                    // A missing start date falls back to today before the date is adjusted.
                    DateTime StartDate = param.StartDate.HasValue ? param.StartDate.Value : DateTime.Today;

                    // The adjusted date is written back into the caller's param object, so the
                    // caller sees the moved start date after this call.
                    param.StartDate = AdjustStartDateForFuture(StartDate, param.Frequency, param.RecurrenceFactor, param.Daily, param.Monthly, DailyDay);
                    string SQLSchedulerStartDate = "20120101";
                    if (param.StartDate != null) {
                        StartDate = Convert.ToDateTime(param.StartDate);
                        // Builds the date as yyyymmdd text: month and day below 10 get a leading
                        // zero, so month 3 and day 7 give the year followed by "0307".
                        var month = StartDate.Month.ToString();
                        if (StartDate.Month < 10) {
                            month = "0" + StartDate.Month.ToString();
                        }
                        SQLSchedulerStartDate = StartDate.Year + month + StartDate.Day;
                        if (StartDate.Day < 10) {
                            SQLSchedulerStartDate = StartDate.Year + month + "0" + StartDate.Day;
                        }
                    }
                    // With no EndDate the far-future value is sent; FormatSQLServerDate later
                    // shows that same value as "none set".
                    string SQLSchedulerEndDate = "99991231";
                    if (param.EndDate != null) {
                        DateTime EndDate = Convert.ToDateTime(param.EndDate);
                        var month = EndDate.Month.ToString();
                        if (EndDate.Month < 10) {
                            month = "0" + EndDate.Month.ToString();
                        }
                        SQLSchedulerEndDate = EndDate.Year + month + EndDate.Day;
                        if (EndDate.Day < 10) {
                            SQLSchedulerEndDate = EndDate.Year + month + "0" + EndDate.Day;
                        }
                    }

                    bool? hasExistingJob = false;
                    // The procedure reports through the ref argument whether an agent job already
                    // exists for this job id.
                    rdc.CheckAgentJobExists(_job.Id, ref hasExistingJob);
                    // The agent job is updated only when the caller passed an Identifier and the
                    // agent job exists; an edited row without an agent job gets one created, and a
                    // new row always goes to the create branch unless the check finds one.
                    if (param.Identifier != null && hasExistingJob == true) {
                        // The update procedures take the enabled flag as 1 or 0 rather than a
                        // bool.
                        int enabled = 1;
                        if (!param.Enabled) {
                            enabled = 0;
                        }
                        // The title compare ignores case; the backup procedures take BackupScript
                        // and, unlike the others, no DailyType or DailyInterval.
                        if (param.ReportTitle.ToLower() == "systembackup") {
                            // Colons are stripped from ExecuteTime, so "06:30:00" becomes
                            // "063000", and the same value is passed for both time arguments.
                            rdc.UpdateBackupAgentJob(_job.Id, param.ReportTitle, SQLSchedulerStartDate, SQLSchedulerEndDate, param.ExecuteTime.Replace(":", ""), param.ExecuteTime.Replace(":", ""), param.Frequency, DailyDay, param.MonthlyRelativeInterval, enabled, param.BackupScript, param.RecurrenceFactor);
                        } else {                            
                            rdc.UpdateAgentJob(_job.Id, param.ReportTitle, SQLSchedulerStartDate, SQLSchedulerEndDate, param.ExecuteTime.Replace(":", ""), param.ExecuteTime.Replace(":", ""), param.Frequency, DailyDay, param.MonthlyRelativeInterval, enabled, param.RecurrenceFactor, (int)param.DailyType, param.DailyInterval);
                        }
                    } else {
                        if (param.ReportTitle.ToLower() == "systembackup") {
                            rdc.CreateBackupAgentJob(_job.Id, param.ReportTitle, SQLSchedulerStartDate, SQLSchedulerEndDate, param.ExecuteTime.Replace(":", ""), param.ExecuteTime.Replace(":", ""), param.Frequency, DailyDay, param.MonthlyRelativeInterval, param.BackupScript, param.RecurrenceFactor);
                        }
                        else
                        {
                            rdc.CreateAgentJob(_job.Id, param.ReportTitle, SQLSchedulerStartDate, SQLSchedulerEndDate, param.ExecuteTime.Replace(":", ""), param.ExecuteTime.Replace(":", ""), param.Frequency, DailyDay, param.MonthlyRelativeInterval, param.RecurrenceFactor, (int)param.DailyType, param.DailyInterval);
                        }
                    }
                }
                // The connection is closed and disposed only on this found-row path, after the job
                // row, its parameters and any agent job have all been saved.
                rdc.Connection.Close();
                rdc.Connection.Dispose();
                
                return _job.Id;
            }
            return 0;
        }


        /// <summary>
        /// Merges "key=value" strings into the job's parameter rows: new keys are added, changed
        /// values are overwritten, and an empty value deletes the existing key. Each entry must
        /// contain '='; only the text between the first and second '=' is used as the value.
        /// </summary>
        public static void CreateUpdateJobParams(string[] jobParams,string reportTitle, Job _job,ZalroniaSchedulerDataContext rdc) {
            foreach (string param in jobParams) {
                string[] itemsSplit = null;
                // Only a title of exactly "SSRSReport" keeps the entry's case; for any other title
                // the whole entry is lower-cased, so "AccountId=Abc" is stored as key "accountid"
                // with value "abc".
                if (reportTitle == "SSRSReport") {
                    itemsSplit = param.Split('=');
                } else {
                    itemsSplit = param.ToLower().Split('=');
                }
                // Existing parameters are matched by key ignoring case; rows with a null key never
                // match.
                var jobParam = _job.JobParams.FirstOrDefault(p => p.Key != null ? (p.Key.ToLower() == itemsSplit[0].ToLower()) : false);
                // An empty value removes a matching row and does nothing when the key is not
                // present.
                if (!String.IsNullOrEmpty(itemsSplit[1])) {
                    if (jobParam != null) {
                        // The value is rewritten only when it differs ignoring case, so a change
                        // that only alters letter case is not saved.
                        if (jobParam.Value.ToLower() != itemsSplit[1].ToLower()) jobParam.Value = itemsSplit[1];
                    } else {
                        // Adding through the job's JobParams collection makes the row part of the
                        // job, so it is inserted by the SubmitChanges below.
                        _job.JobParams.Add(new JobParam() { JobId = _job.Id, Key = itemsSplit[0], Value = itemsSplit[1] });
                    }
                } else {
                    if (jobParam != null) {
                        rdc.JobParams.DeleteOnSubmit(jobParam);
                    }
                }
            }
            // One SubmitChanges saves every addition, change and deletion from the loop together.
            rdc.SubmitChanges();
        }

        /// <summary>
        /// Input to CreateUpdateSchedule; Frequency is read as a SQLSchedulerFrequencyType, and
        /// which of Daily, Weekly or Monthly is used depends on that frequency.
        /// </summary>
        public class CreateUpdateScheduleParams
        {
            public string ReportTitle { get; set; }
            public int? ReportTemplateId { get; set; }
            public string ReportType { get; set; }
            /// <summary>
            /// Null or 0 asks for a new job; any other value names the row to edit.
            /// </summary>
            public long? Identifier { get; set; }
            public string ClientName { get; set; }
            public int Frequency { get; set; }
            public int Daily { get; set; }
            public int Weekly { get; set; }
            public int Monthly { get; set; }
            public int MonthlyRelativeInterval { get; set; }
            public int RecurrenceFactor { get; set; }
            /// <summary>
            /// Time of day with colons, such as "06:30:00"; the colons are removed before it
            /// reaches the agent procedures.
            /// </summary>
            public string ExecuteTime { get; set; }
            public DateTime? StartDate { get; set; }
            public DateTime? EndDate { get; set; }
            public string To { get; set; }
            public string CC { get; set; }
            public string BCC { get; set; }
            public int Priority { get; set; }
            public string User { get; set; }
            /// <summary>
            /// Entries in "key=value" form, merged by CreateUpdateJobParams.
            /// </summary>
            public string[] JobParams { get; set; }
            public string[] SchedulerParams { get; set; }
            public bool Enabled { get; set; }
            public string BackupScript { get; set; }
            /// <summary>
            /// When true on an edit, JobParams are merged and SchedulerParams are skipped; when
            /// false, JobParams are merged only for a new job and SchedulerParams whenever present.
            /// </summary>
            public bool UpdateReportParams { get; set; }
            public SQLSchedulerDailyFrequencyType DailyType { get; set; }
            public int? DailyInterval { get; set; }
            public ReportScheduler ReportScheduler { get; set; }
        }

        /// <summary>
        /// Display data returned by RetrieveJobDetails; the empty defaults stay in place when
        /// schedule or last-run rows are missing or reading them fails.
        /// </summary>
        public class JobOutput {
            public string FreqInt { get; set; }
            public int JobId = 0;
            public string ReportName = "";
            public string To = "";
            public string Cd = "";
            public string Bcc = "";
            public int Priority = 0;
            public string LastRunTime = "";
            public string NextRunTime = "";
            /// <summary>
            /// StartDate and EndDate hold text from FormatSQLServerDate, not DateTime values.
            /// </summary>
            public string StartDate = "";
            public string EndDate = "";
            public string FreqType = "";
            public string LastRunDuration = "";
            public string LastRunMessage = "";
            /// <summary>
            /// Set to true only when the last run outcome column reads "1".
            /// </summary>
            public bool LastRunOutcome = false;


            public List<Jobsparams> ReportParams = new List<Jobsparams>();
        }

        /// <summary>
        /// One stored key and value, copied as they are from the job parameter table.
        /// </summary>
        public class Jobsparams {
            public string Key;
            public string Value;
        }

        /// <summary>
        /// Retrieves the info for a job.
        /// </summary>
        public static JobOutput RetrieveJobDetails(int jobId, string username,ZalroniaSchedulerDataContext rdc, string reportSchedulerConnectionString) {
            
            // Returns null when no job row has this id; the deleted flag is not checked here.
            JobOutput _rJob = (from j in rdc.Jobs
                               where j.Id == jobId
                               select new JobOutput {
                                   JobId = j.Id,
                                   ReportName = j.ReportName,
                                   To = j.EmailTo,
                                   Cd = j.EmailCc,
                                   Bcc = j.EmailBcc,
                                   Priority = Convert.ToInt16(j.EmailPriority),
                               }).FirstOrDefault();

            if (_rJob != null) {
                // Any exception while reading parameters or schedule data is caught and ignored,
                // so the caller gets whatever fields were filled before the failure.
                try {

                    // Parameters with the key "pdf" are left out of the returned list.
                    _rJob.ReportParams = (from j in rdc.JobParams
                                          where (j.JobId == jobId && j.Key != "pdf")
                                          select new Jobsparams {
                                              Key = j.Key,
                                              Value = j.Value,
                                          }).ToList();
                    

                    // The first table holds schedule columns and the second holds last-run
                    // columns, so the procedure must return its result sets in that order.
                    DataSet ds = GetJobScheduleDetails(jobId, reportSchedulerConnectionString);
                    if (ds != null) {
                        if (ds.Tables[0].Rows.Count > 0) {
                            _rJob.NextRunTime = FormatSQLServerDate(ds.Tables[0].Rows[0]["next_run_date"].ToString()) + " " + FormatSQLServerTime(ds.Tables[0].Rows[0]["next_run_time"].ToString());
                            _rJob.StartDate = FormatSQLServerDate(ds.Tables[0].Rows[0]["active_start_date"].ToString());
                            _rJob.EndDate = FormatSQLServerDate(ds.Tables[0].Rows[0]["active_end_date"].ToString());
                            // freq_type uses the SQL Agent codes: 1 once, 4 daily, 8 weekly, 16
                            // monthly and 32 monthly relative; any other value leaves FreqType
                            // empty.
                            switch (Convert.ToInt16(ds.Tables[0].Rows[0]["freq_type"])) {
                                case 1:
                                    _rJob.FreqType = "Once";
                                    break;
                                case 4:
                                    _rJob.FreqType = "Daily";
                                    _rJob.FreqInt = "Every " + ds.Tables[0].Rows[0]["freq_interval"].ToString() + " days.";
                                    break;
                                case 8:
                                    _rJob.FreqType = "Weekly";
                                    // For weekly schedules freq_interval is the weekday bitmask;
                                    // the day text comes from Column1 of the single row this call
                                    // returns.
                                    var days = rdc.GetDaysForWeeklySchedule(Convert.ToInt32(ds.Tables[0].Rows[0]["freq_interval"]));

                                    _rJob.FreqInt = days.SingleOrDefault().Column1;

                                    break;
                                case 16:
                                    _rJob.FreqType = "Monthly";
                                    _rJob.FreqInt = "On the " + ds.Tables[0].Rows[0]["freq_interval"].ToString() + " day of the month";
                                    break;
                                case 32:
                                    _rJob.FreqType = "Monthly";
                                    _rJob.FreqInt = "Every " + ds.Tables[0].Rows[0]["freq_interval"].ToString() + " days.";
                                    break;
                            }

                        }

                        if (ds.Tables[1].Rows.Count > 0) {
                            // The outcome is compared as text, so only the value 1 counts as
                            // success.
                            string lastOutcomeMessage = ds.Tables[1].Rows[0]["last_run_outcome"].ToString();
                            if (lastOutcomeMessage == "1") {
                                _rJob.LastRunOutcome = true;
                            }
                            _rJob.LastRunDuration = ds.Tables[1].Rows[0]["last_run_duration"].ToString();
                            _rJob.LastRunMessage = ds.Tables[1].Rows[0]["last_outcome_message"].ToString();
                            _rJob.LastRunTime = FormatSQLServerDate(ds.Tables[1].Rows[0]["last_run_date"].ToString()) + " " + FormatSQLServerTime(ds.Tables[1].Rows[0]["last_run_time"].ToString());
                        }
                    }

                } catch (Exception) { }
            }
            return _rJob;
        }

        private static string FormatSQLServerTime(string value) {
            // Null or empty input returns an empty string.
            if (!String.IsNullOrEmpty(value)) {
                string hours = "00";
                string minutes = "00";
                string seconds = "00";
                if (value.Length > 1) {
                    hours = value.Substring(value.Length - 2, 2);
                }
                if (value.Length == 3) {
                    minutes = "0" + value.Substring(value.Length - 3, 1);
                }
                if (value.Length > 3) {
                    minutes = value.Substring(value.Length - 4, 2);
                }
                if (value.Length == 5) {
                    seconds = "0" + value.Substring(value.Length - 5, 1);
                }
                if (value.Length > 5) {
                    seconds = value.Substring(value.Length - 6, 2);
                }
                return String.Format("{0}:{1}", seconds, minutes);
            } else {
                return "";
            }
        }

        /// <summary>
        /// Turns a SQL Agent yyyymmdd integer, given as text, into display text: "0" becomes empty,
        /// the far-future end value becomes "none set", and longer values in YYYYMMDD order come
        /// out as DD/MM/YYYY. Values of five characters or fewer are returned unchanged.
        /// </summary>
        private static string FormatSQLServerDate(string value) {
            if (value == "0") {
                return "";
            } else if (value == "99991231") {
                return "none set";
            } else if (!String.IsNullOrEmpty(value)) {
                if (value.Length > 5) {
                    return value.Substring(6, 2) + "/" + value.Substring(4, 2) + "/" + value.Substring(0, 4);
                } else {
                    return value;
                }

            } else {
                return "";
            }
        }





        # region Private MEthods


        /// <summary>
        /// Runs a stored procedure and returns every result set it produces as tables of one
        /// DataSet.
        /// </summary>
        private static DataSet CallDBdataset(string procedure, string connection, SqlParameter[] param) {
            SqlConnection conn = new SqlConnection(connection);
            SqlCommand cmd = new SqlCommand(procedure, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            // Each parameter is copied by name onto the command together with its value.
            foreach (SqlParameter para in param) {
                cmd.Parameters.AddWithValue(para.ParameterName, para.DbType).Value = para.Value;
            }
            SqlDataAdapter adp = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            // Fill opens and closes the connection itself; when the procedure returns several
            // result sets they become tables named Result, Result1 and so on, which is why callers
            // index Tables[0] and Tables[1].
            adp.Fill(ds, "Result");
            return ds;
        }

        private static DataSet GetJobScheduleDetails(int jobid, string connection) {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@jobId", System.Data.SqlDbType.Int);
            param[0].Value = jobid;
            return CallDBdataset("GetJobScheduleDetails", connection, param);
        }

        /// <summary>
        /// Asks msdb.dbo.sp_help_job for the named job, with SCHEDULES as the job aspect.
        /// </summary>
        private static DataSet GetJobScheduleDetailsTest(string jobName, string connection) {
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@job_name", System.Data.SqlDbType.NVarChar);
            param[0].Value = jobName;
            param[1] = new SqlParameter("@job_aspect", System.Data.SqlDbType.NVarChar);
            param[1].Value = "SCHEDULES";
            return CallDBdataset("msdb.dbo.sp_help_job", connection, param);
        }

        #endregion

        /// <summary>
        /// Looks up the name of the recurrence tied to a schedule job id in the main data context;
        /// a null id or no recurrence with Deleted false gives an empty string.
        /// </summary>
        public static string GetReportNameFromScheduleId(long? scheduleJobId, ZalroniaDataContext dc) {
            if (scheduleJobId != null) {
                var recurrence = dc.Recurrences.FirstOrDefault(a => a.Deleted == false && a.ScheduleJobId == scheduleJobId);
                if (recurrence != null)
                    return recurrence.Name;
            }
            return "";
        }

        /// <summary>
        /// Turns a job's stored key/value pairs into typed fields of JobParamsData. Keys are
        /// compared in lower case, unknown keys are skipped, and a later duplicate key overwrites
        /// an earlier one.
        /// </summary>
        public static JobParamsReturn GetReportParamValuesFromScheduleId(long ScheduleJobId, ZalroniaSchedulerDataContext sdc) {
            //Get report params from scheduler job params
            List<String[]> queryParams = SchedulerHelper.GetReportParametersForScheduleJobId(ScheduleJobId, sdc);
            JobParamsData returnParams = new JobParamsData();

            int intValue = 0;
            bool boolValue = false;
            foreach (var param in queryParams) {
                // Keys are lower-cased here, so mixed-case stored keys still match these cases.
                switch (param[0].ToLower()) {
                    case "accountid":
                        // Integer keys are set only when the value parses and is not zero, so "0"
                        // or "abc" leave the field null.
                        if (int.TryParse(param[1], out intValue)) {
                            if(intValue != 0){
                                returnParams.AccountId = intValue;
                            }
                        }
                        break;
                    case "addressid":
                        if (int.TryParse(param[1], out intValue)) {
                            if (intValue != 0) {
                                returnParams.AddressId = intValue;
                            }
                        }
                        break;
                    case "daysover":
                        if (int.TryParse(param[1], out intValue)) {
                            if (intValue != 0) {
                                returnParams.DaysOver = intValue;
                            }
                        }
                        break;
                    case "outletid":
                        if (int.TryParse(param[1], out intValue)) {
                            if (intValue != 0) {
                                returnParams.OutletId = intValue;
                            }
                        }
                        break;
                    // String keys are set only when the value is non-empty; the "reference" key
                    // maps to Reference1.
                    case "reference":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.Reference1 = param[1];
                        }
                        break;
                    case "reference2":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.Reference2= param[1];
                        }
                        break;
                    case "reference3":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.Reference3 = param[1];
                        }
                        break;
                    case "reference4":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.Reference4 = param[1];
                        }
                        break;
                    case "accountno":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.AccountNo = param[1];
                        }
                        break;
                    case "outletcode":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.OutletCode = param[1];
                        }
                        break;
                    case "suppliercode":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.SupplierCode = param[1];
                        }
                        break;
                    case "ticketno":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.TicketNo = param[1];
                        }
                        break;
                    case "groupingtype":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.GroupingType = param[1];
                        }
                        break;
                    case "reporton":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.ReportOn = param[1];
                        }
                        break;
                    case "areacode":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.AreaCode = param[1];
                        }
                        break;
                    case "accounttype":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.AccountType = param[1];
                        }
                        break;
                    case "paymenttypeid":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.PaymentTypeId = param[1];
                        }
                        break;
                    case "orderby":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.OrderBy = param[1];
                        }
                        break;
                    case "within":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.Within = param[1];
                        }
                        break;
                    case "withinpercent":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.WithinPercent = param[1];
                        }
                        break;
                    case "moduletype":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.ModuleType = param[1];
                        }
                        break;
                    case "productcode":
                        if (!string.IsNullOrEmpty(param[1])) {
                            returnParams.ProductCode = param[1];
                        }
                        break;                    
                    // Bool keys are set only when bool.TryParse accepts the value, which takes
                    // "true" or "false" in any case; "True" gives true, while "1" or "yes" leave
                    // the field null.
                    case "bool1":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.Bool1= boolValue;
                        }
                        break;
                    case "bool2":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.Bool2 = boolValue;
                        }
                        break;
                    case "nullbool1":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.NullBool1= boolValue;
                        }
                        break;
                    case "nullbool2":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.NullBool2 = boolValue;
                        }
                        break;
                    case "excludenonrecyclables":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.ExcludeNonRecyclables = boolValue;
                        }
                        break;
                    case "showitems":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.ShowItems= boolValue;
                        }
                        break;
                    case "zerocost":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.ZeroCost = boolValue;
                        }
                        break;
                    case "useinvoicedata":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.UseInvoiceDate = boolValue;
                        }
                        break;
                    case "showactiveonly":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.ShowActiveOnly= boolValue;
                        }
                        break;
                    case "includecancelledjobs":
                        if (bool.TryParse(param[1], out boolValue)) {
                            returnParams.IncludeCancelledJobs = boolValue;
                        }
                        break;
                }
                intValue = 0;
            }

            // HasData is set to true even when the job is missing or has no parameters, in which
            // case every field of Data is null.
            return new JobParamsReturn() { HasData = true, Data = returnParams };
        }

        /// <summary>
        /// Returns each stored parameter of a live job as a two-element array, key first and value
        /// second; a missing or deleted job gives an empty list.
        /// </summary>
        public static List<String[]> GetReportParametersForScheduleJobId(long ScheduleJobId, ZalroniaSchedulerDataContext sdc) {
            List<String[]> spReportParams = new List<string[]>();
            //Get schedule Job
            Job scheduleJob = sdc.Jobs.FirstOrDefault(a => a.Id == ScheduleJobId && (a.Deleted != null ? a.Deleted == false : true));
            if (scheduleJob != null) {                
                //Get schedule report params
                foreach (JobParam queryParam in scheduleJob.JobParams.ToList()) {
                    spReportParams.Add(new string[] { queryParam.Key, queryParam.Value });
                }
            }
            return spReportParams;
        }

        /// <summary>
        /// Unlike GetReportParamValuesFromScheduleId, keeps every value as the raw stored string
        /// and resolves keys through the SchedulerParameters enum instead of fixed lower-case
        /// names.
        /// </summary>
        public static SchedulerParams GetReportParamValuesFromScheduleId2(long ScheduleJobId, ZalroniaSchedulerDataContext sdc) {
            //Get report params from scheduler job params
            List<String[]> queryParams = SchedulerHelper.GetReportParametersForScheduleJobId(ScheduleJobId, sdc);

            // CustomParams starts as an empty list, so callers can always read it without a null
            // check.
            SchedulerParams returnParams = new SchedulerParams { CustomParams = new List<SchedulerParamsCustom>() };
            foreach (string[] param in queryParams) {
                // A key is matched to an enum member by comparing it with each member's
                // GetStringValue result using an exact, case-sensitive string compare.
                var paramName = Enum.GetValues(typeof(SchedulerParameters)).Cast<SchedulerParameters>().FirstOrDefault(v => v.GetStringValue() == param[0]);
                switch (paramName) {
                    case SchedulerParameters.AccountId:
                        returnParams.AccountId = param[1];
                        break;
                    case SchedulerParameters.AccountNo:
                        returnParams.AccountNo = param[1];
                        break;
                    case SchedulerParameters.AddressId:
                        returnParams.AddressId = param[1];                        
                        break;
                    case SchedulerParameters.Reference1:
                        returnParams.Reference1 = param[1];
                        break;
                    case SchedulerParameters.Reference2:
                        returnParams.Reference2 = param[1];
                        break;
                    case SchedulerParameters.Reference3:
                        returnParams.Reference3 = param[1];
                        break;
                    case SchedulerParameters.Reference4:
                        returnParams.Reference4 = param[1];
                        break;
                    case SchedulerParameters.Reference5:
                        returnParams.Reference5 = param[1];
                        break;
                    case SchedulerParameters.Reference6:
                        returnParams.Reference6 = param[1];
                        break;
                    case SchedulerParameters.Reference7:
                        returnParams.Reference7 = param[1];
                        break;
                    case SchedulerParameters.Bool1:
                        returnParams.Bool1 = param[1];
                        break;
                    case SchedulerParameters.Bool2:
                        returnParams.Bool2 = param[1];
                        break;
                    case SchedulerParameters.Bool3:
                        returnParams.Bool3 = param[1];
                        break;
                    case SchedulerParameters.Bool4:
                        returnParams.Bool4 = param[1];
                        break;
                    case SchedulerParameters.NullBool1:
                        returnParams.NullBool1 = param[1];
                        break;
                    case SchedulerParameters.NullBool2:
                        returnParams.NullBool2 = param[1];
                        break;
                    case SchedulerParameters.NullBool3:
                        returnParams.NullBool3 = param[1];
                        break;
                    case SchedulerParameters.NullBool4:
                        returnParams.NullBool4 = param[1];
                        break;
                    case SchedulerParameters.DateTime1:
                        returnParams.DateTime1 = param[1];
                        break;
                    case SchedulerParameters.DateTime2:
                        returnParams.DateTime2 = param[1];
                        break;
                    case SchedulerParameters.CompanyId:
                        returnParams.CompanyId = param[1];
                        break;
                    case SchedulerParameters.HasUserOutlets:
                        returnParams.HasUserOutlets = param[1];
                        break;
                    case SchedulerParameters.UserOutletIds:
                        returnParams.UserOutletIds = param[1];
                        break;
                    case SchedulerParameters.OutletCodes:
                        returnParams.OutletCodes = param[1];
                        break;
                    default:
                        // Any resolved value without its own case is kept as a custom pair, with
                        // its key lower-cased and its value unchanged.
                        returnParams.CustomParams.Add(new SchedulerParamsCustom { Key = param[0].ToLower(), Value = param[1] });
                        break;
                }
            }
            return returnParams;
        }
                          

        #region SQL Scheduler
        /// <summary>
        /// Result of GetReportParamValuesFromScheduleId2; every named field is a raw string, and a
        /// field stays null when its key was not stored.
        /// </summary>
        public class SchedulerParams {
            public string AccountId { get; set; }
            public string AddressId { get; set; }
            public string AccountNo { get; set; }
            public string Reference1 { get; set; }
            public string Reference2 { get; set; }
            public string Reference3 { get; set; }
            public string Reference4 { get; set; }
            public string Reference5 { get; set; }
            public string Reference6 { get; set; }
            public string Reference7 { get; set; }
            public string Bool1 { get; set; }
            public string Bool2 { get; set; }
            public string Bool3 { get; set; }
            public string Bool4 { get; set; }
            public string NullBool1 { get; set; }
            public string NullBool2 { get; set; }
            public string NullBool3 { get; set; }
            public string NullBool4 { get; set; }
            public string DateTime1 { get; set; }
            public string DateTime2 { get; set; }
            public string CompanyId { get; set; }
            public string HasUserOutlets { get; set; }
            public string UserOutletIds { get; set; }
            public string OutletCodes { get; set; }
            public List<SchedulerParamsCustom> CustomParams { get; set; }
        }

        /// <summary>
        /// A key/value pair for parameters that have no named field in SchedulerParams.
        /// </summary>
        public class SchedulerParamsCustom {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Wrapper returned by GetReportParamValuesFromScheduleId; HasData is always true there.
        /// </summary>
        public class JobParamsReturn {
            public bool HasData { get; set; }
            public JobParamsData Data { get; set; }
        }

        /// <summary>
        /// Typed result of GetReportParamValuesFromScheduleId; a null field means the key was
        /// absent or its value was empty, zero or did not parse.
        /// </summary>
        public class JobParamsData {
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string AccountNo { get; set; }
            public string Reference1 { get; set; }
            public string Reference2 { get; set; }
            public string Reference3 { get; set; }
            public string Reference4 { get; set; }
            public bool? Bool1 { get; set; }
            public bool? Bool2 { get; set; }
            public bool? NullBool1 { get; set; }
            public bool? NullBool2 { get; set; }
            public int? DaysOver { get; set; }
            public int? OutletId { get; set; }
            public string OutletCode { get; set; }
            public string SupplierCode { get; set; }
            public string ProductCode { get; set; }
            public string TicketNo { get; set; }
            public string AreaCode { get; set; }
            public string PaymentTypeId { get; set; }
            public string OrderBy { get; set; }
            public string Within { get; set; }
            public string WithinPercent { get; set; }
            public string ModuleType { get; set; }
            public string GroupingType { get; set; }
            public string ReportOn { get; set; }
            public string AccountType { get; set; }
            public bool? ShowItems { get; set; }
            public bool? UseInvoiceDate { get; set; }
            public bool? ShowActiveOnly { get; set; }
            public bool? IncludeCancelledJobs { get; set; }
            public bool? ZeroCost { get; set; }
            public bool? ExcludeNonRecyclables { get; set; }
        }
       

        /// <summary>
        /// For weekly frequency, this method returns a list of DayOfWeek enumerations with all of the
        /// days of the week that corresponds to the interval type passed in
        /// </summary>
        /// <param name="intervalType">The integer value representing one or more 
        /// days of the week for weekly SQL Schedule intervals</param>
        /// <returns>A list of DayOfWeek enumerations</returns>
        public static List<DayOfWeek> GetDaysFromIntervalType(int intervalType) {
            // Example: 42 is 2 + 8 + 32, giving Monday, Wednesday and Friday. Days are added from
            // Monday to Saturday and then Sunday, so Sunday comes last even though its bit is 1; 0
            // gives an empty list.
            List<DayOfWeek> days = new List<DayOfWeek>();

            if ((intervalType & 2) != 0) {
                days.Add(DayOfWeek.Monday);
            }
            if ((intervalType & 4) != 0) {
                days.Add(DayOfWeek.Tuesday);
            }
            if ((intervalType & 8) != 0) {
                days.Add(DayOfWeek.Wednesday);
            }
            if ((intervalType & 16) != 0) {
                days.Add(DayOfWeek.Thursday);
            }
            if ((intervalType & 32) != 0) {
                days.Add(DayOfWeek.Friday);
            }
            if ((intervalType & 64) != 0) {
                days.Add(DayOfWeek.Saturday);
            }
            if ((intervalType & 1) != 0) {
                days.Add(DayOfWeek.Sunday);
            }

            return days;
        }

        /// <summary>
        /// Returns whether a certain day of the week is true or false.
        /// </summary>
        /// <param name="intervalType">The integer value representing one or more 
        /// days of the week for weekly SQL Schedule intervals</param>
        /// <param name="dayOfWeek">The Day of the week being checked to see whether it is true
        /// or false</param>
        /// <returns>Whether the intervalType has the selected dayOfWeek</returns>
        public static bool IntervalTypeHasDayOfWeek(int intervalType, DayOfWeek dayOfWeek) {
            // Example: 65 is 64 + 1, so Saturday and Sunday return true and every other day
            // returns false.
            switch (dayOfWeek) {
                case DayOfWeek.Monday:
                    return (intervalType & 2) != 0;
                case DayOfWeek.Tuesday:
                    return (intervalType & 4) != 0;
                case DayOfWeek.Wednesday:
                    return (intervalType & 8) != 0;
                case DayOfWeek.Thursday:
                    return (intervalType & 16) != 0;
                case DayOfWeek.Friday:
                    return (intervalType & 32) != 0;
                case DayOfWeek.Saturday:
                    return (intervalType & 64) != 0;
                case DayOfWeek.Sunday:
                    return (intervalType & 1) != 0;
                default:
                    return false;
            }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Gets the next day that matches the intervalType set after today has happened
        /// </summary>
        /// <param name="date">The day to schedule from, usually DateTime.Today</param>
        /// <param name="intervalType">The days of the week that are possible</param>
        /// <returns>The next date falling on the correct day.  If the current day fits the 
        /// intervalType, then it will return the day; otherwise it gets the next available 
        /// day falling on the interva lType</returns>
        public static DateTime GetNextDayOfWeekFromIntervalType(DateTime date, int intervalType) {
            // Set bits are tried from Monday to Saturday and then Sunday; the first candidate from
            // DayOfWeekDate that is on or after today is returned. If none qualifies, the last
            // candidate computed is returned, and with no bit set the input date comes back
            // unchanged.
            DateTime dateList = date;
            if ((intervalType & 2) != 0) {
                dateList = dateList.DayOfWeekDate(DayOfWeek.Monday);
                if (dateList >= DateTime.Today) {
                    return dateList;
                }
            }
            if ((intervalType & 4) != 0) {
                dateList = DateTime.Today.DayOfWeekDate(DayOfWeek.Tuesday);
                if (dateList >= DateTime.Today) {
                    return dateList;
                }
            }
            if ((intervalType & 8) != 0) {
                dateList = DateTime.Today.DayOfWeekDate(DayOfWeek.Wednesday);
                if (dateList >= DateTime.Today) {
                    return dateList;
                }
            }
            if ((intervalType & 16) != 0) {
                dateList = DateTime.Today.DayOfWeekDate(DayOfWeek.Thursday);
                if (dateList >= DateTime.Today) {
                    return dateList;
                }
            }
            if ((intervalType & 32) != 0) {
                dateList = DateTime.Today.DayOfWeekDate(DayOfWeek.Friday);
                if (dateList >= DateTime.Today) {
                    return dateList;
                }
            }
            if ((intervalType & 64) != 0) {
                dateList = DateTime.Today.DayOfWeekDate(DayOfWeek.Saturday);
                if (dateList >= DateTime.Today) {
                    return dateList;
                }
            }
            if ((intervalType & 1) != 0) {
                dateList = DateTime.Today.DayOfWeekDate(DayOfWeek.Sunday);
                if (dateList >= DateTime.Today) {
                    return dateList;
                }
            }
            return dateList;
        }

        /// <summary>
        /// Gets the date in the current week of the last day that matches the intervalType
        /// </summary>
        /// <param name="intervalType">The days of the week that are possible</param>
        /// <returns>The date of the last matching day, or today if no day matches</returns>
        public static DateTime GetLastDayOfWeekFromIntervalType(int intervalType) {
            // Each set bit overwrites lastDate, so the result follows the last set bit in
            // Monday-to-Sunday order; a mask with bit 1 set always ends on Sunday's date, and 0
            // gives today.
            DateTime lastDate = DateTime.Today;
            if ((intervalType & 2) != 0) {
                lastDate = DateTime.Today.DayOfWeekDate(DayOfWeek.Monday);
            }
            if ((intervalType & 4) != 0) {
                lastDate = DateTime.Today.DayOfWeekDate(DayOfWeek.Tuesday);
            }
            if ((intervalType & 8) != 0) {
                lastDate = DateTime.Today.DayOfWeekDate(DayOfWeek.Wednesday);
            }
            if ((intervalType & 16) != 0) {
                lastDate = DateTime.Today.DayOfWeekDate(DayOfWeek.Thursday);
            }
            if ((intervalType & 32) != 0) {
                lastDate = DateTime.Today.DayOfWeekDate(DayOfWeek.Friday);
            }
            if ((intervalType & 64) != 0) {
                lastDate = DateTime.Today.DayOfWeekDate(DayOfWeek.Saturday);
            }
            if ((intervalType & 1) != 0) {
                lastDate = DateTime.Today.DayOfWeekDate(DayOfWeek.Sunday);
            }
            return lastDate;
        }


        /// <summary>
        /// Finds the next day after today that the schedule will run and that eventually 
        /// matches the generation day chosen 
        /// </summary>
        /// <param name="generationStartDate">The day the schedule will start running on</param>
        /// <param name="recurrenceType">The interval for the job - once, daily, weekly, etc.</param>
        /// <param name="recurrenceFactor">The increment of each interval - if the interval is weekly,
        /// this value is the number of weeks between runs of the job</param>
        /// <param name="dailyDay">The number of days between runs for a daily job</param>
        /// <param name="monthlyDay">The day of the month for a monthly job</param>
        /// <param name="intervalType">The integer value representing one or more 
        /// days of the week for weekly SQL Schedule intervals</param>
        /// <returns>The next run date; Nullable type in case the value passed in can't calculate
        /// to return a date, but it should always return a valid date</returns>
        public static DateTime? AdjustStartDateForFuture(DateTime generationStartDate,
                                                        int recurrenceType,
                                                        int recurrenceFactor,
                                                        int dailyDay,
                                                        int monthlyDay,
                                                        int intervalType) {
            // A recurrence factor of 1 or less returns the start date unchanged, so only schedules
            // that skip periods are moved.
            if (recurrenceFactor > 1) {
                DateTime CheckDay = DateTime.Today;
                if (recurrenceType == (int)SQLSchedulerFrequencyType.Weekly) {
                    // For weekly schedules the weekday checked in the loop below comes from the
                    // last day in the weekday mask; for all other types it is today's weekday.
                    CheckDay = SchedulerHelper.GetLastDayOfWeekFromIntervalType(intervalType);
                }
                if (recurrenceType == (int)SQLSchedulerFrequencyType.Monthly) {
                    try {
                        // The day of the month is replaced by monthlyDay while the month and year
                        // of the start date are kept; if the resulting string fails to parse, the
                        // date stays as it was.
                        generationStartDate = Convert.ToDateTime(String.Format("{0}-{1}-{2} 00:00:00", monthlyDay, generationStartDate.Month, generationStartDate.Year));
                    } catch {
                        //Just in case we try to do this on a day outside valid day/month combinations (e.g. Feb 29)
                    }
                } else if (recurrenceType == (int)SQLSchedulerFrequencyType.MonthlyRelative) {
                    // Relative monthly schedules step from the value FirstDayOfMonth gives for the
                    // start date.
                    generationStartDate = generationStartDate.FirstDayOfMonth();
                }
                // A start date of today or later is returned as it is; only past dates are stepped
                // forward.
                if (generationStartDate < DateTime.Today) {
                    // The loop steps a past start date forward. Only Daily with a positive dailyDay,
                    // Weekly, Monthly and MonthlyRelative have a step; any other type, or a dailyDay
                    // of zero or less, cannot move the date, so it is returned unchanged.
                    while (generationStartDate.DayOfWeekDate(CheckDay.DayOfWeek) < DateTime.Today) {
                        switch ((SQLSchedulerFrequencyType)recurrenceType) {
                            case SQLSchedulerFrequencyType.Daily when dailyDay > 0:
                                generationStartDate = generationStartDate.AddDays(dailyDay);
                                break;
                            case SQLSchedulerFrequencyType.Weekly:
                                generationStartDate = generationStartDate.AddDays(7 * recurrenceFactor);
                                break;
                            case SQLSchedulerFrequencyType.Monthly:
                            case SQLSchedulerFrequencyType.MonthlyRelative:
                                generationStartDate = generationStartDate.AddMonths(recurrenceFactor);
                                break;
                            default:
                                return generationStartDate;
                        }
                    }
                }
            }
            // Every path returns a DateTime value, so the nullable result is never null here.
            return generationStartDate;
        }

        #endregion
    }
}
