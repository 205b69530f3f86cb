/*
 * Moves weighbridge jobs between the local data context and an external SQL Server table,
 * wmTransaction, in two scheduled directions. ProcessDataOut picks jobs that have exactly one
 * weighing, builds a row of text fields from the job and its single item, and inserts it with
 * RecordStatus 1. It then reads back the row's ID and stores it as AveryGUI, so the job is not
 * sent again. ProcessDataIn reads this station's rows that have RecordStatus 2 and an empty UDF20,
 * applies the second weight to the matching job, flags the row through MarkAveryAsReceived and
 * completes the ticket. Every remote statement writes or filters Username by the shared
 * StationCode, and date text comes from FormatDate and FormatDateOnly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Zalronia.DataBase;
using Zalronia.Core;
using ZalroniaStoreDatabase;
using FenbeNia;
using FenbeNia.Messaging;
using System.Web;

namespace FenbeNia.Modules.Weighbridge
{
    /// <summary>
    /// Holds only static members, so the one piece of shared state is StationCode, which every
    /// method reads.
    /// </summary>
    public class AveryHelper
    {
        /// <summary>
        /// Is written to the Username column on insert and used in the Username filter of every
        /// later select and update, so changing it at runtime detaches the rows that were already
        /// sent. The StationCode column itself gets a fixed literal in the insert, not this value.
        /// </summary>
        public static String StationCode = "COB";

        /// <summary>
        /// Called by scheduled job to push first weighed jobs up to Avery
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void ProcessDataOut(string connection, string user, ZalroniaDataContext dc)
        {
            // Logged before the connection check, so the entry appears even when the run does
            // nothing.
            LogHelper.LogEventTo4Net("Avery process data out");
            // An empty or null connection string makes the whole run a no-op, with no error
            // logged.
            if (!String.IsNullOrEmpty(connection))
            {
                // Since == and != share one precedence level and bind tighter than &&,
                // "b.TareWeight != null == false" reads as "tare is null". The clauses therefore
                // keep jobs with exactly one live item that has a gross or a tare weight but not
                // both. The jobs must also have a vehicle or an override, a non-cash-sales
                // account, and neither AveryGUI nor AveryCreated set; the last two keep a job from
                // being sent twice.
                var jobs = dc.WeighbridgeJobs.Where(a => a.Deleted == false
                        && (a.Vehicle != null || a.VehicleOverride != "")
                        && a.WeighbridgeJobItems.Where(b => b.Deleted == false).Count() == 1
                        && (a.WeighbridgeJobItems.Any(b => b.Deleted == false && b.GrossWeight != null && b.TareWeight != null == false)
                        || a.WeighbridgeJobItems.Any(b => b.Deleted == false && b.TareWeight != null && b.GrossWeight != null == false))
                        && a.WeighbridgeJobItems.Any(b => b.Deleted == false && b.GrossWeight != null && b.TareWeight != null) == false)
                    .Where(a => a.Account != null && a.Account.CashSalesAc == false
                        && a.AveryGUI.HasValue == false
                        && a.AveryCreated.HasValue == false);
                // There is no try block until the connection is opened, so an exception while the
                // fields are built ends the whole run instead of skipping just this job.
                foreach (var job in jobs)
                {
                    LogHelper.LogEventTo4Net("Avery got ticket " + job.TicketNo);

                    // Cut to 15 characters first and then stripped of spaces, so "AB12 CDE"
                    // becomes "AB12CDE" and the stored value can be shorter than 15.
                    var vehicleReg = CheckFieldLength(job.Vehicle != null ? job.Vehicle.Registration : job.VehicleOverride, 15);
                    vehicleReg = vehicleReg.Replace(" ", "");

                    // Taken from the driver's name or the driver override and sent as @DriverCode.
                    // The supplier code and name go to the haulier columns instead.
                    var transportCompanyCode = CheckFieldLength(job.Driver != null ? job.Driver.Name : job.DriverOverride, 15);          // transport company
                    // Sent twice, as @CompanyCode and as @UDF11.
                    var customerCode = CheckFieldLength(job.Account != null ? job.Account.AccountNo : "", 15);
                    var supplierCode = CheckFieldLength(job.Supplier != null ? job.Supplier.Code : "", 15);
                    var supplierName = CheckFieldLength(job.Supplier != null ? job.Supplier.Name : "", 50);
                    // Each of these stays an empty string unless a later branch fills it, and the
                    // insert sends "" for anything left unset.
                    var materialCode = "";
                    var productDescription = "";
                    var quantityWeight = "";
                    var tallyNo = "";
                    var penCode = "";
                    var rate = "";
                    var time = "";
                    var weightTime = "";
                    var loads = "";
                    var tonnes = "";
                    var trayCapacity = "";

                    // Falls back to the fixed code "WW1" when the job has no outlet.
                    var siteCode = job.Outlet != null ? job.Outlet.Code : "WW1";

                    DateTime? transDateTime = null;

                    if (job.MaterialJob != null)
                    {
                        // The time text from the material job goes to UDF8 unchanged and is not
                        // cut to a length.
                        time = job.MaterialJob.Time == null ? "" : job.MaterialJob.Time;
                    }
                    // The distance-rate text for the job's zone goes to UDF7. It is empty when the
                    // job has no zone.
                    rate = job.ZoneId == null ? "" : ZoneRateHelper.GetZoneRateDistanceToSite(job.ZoneId.Value, job.OutletId, dc);
                    // Address1 is used twice: cut to 15 characters as @DestinationCode, and cut to
                    // 50 as @UDF14 through addressLine1.
                    var contactAddress = CheckFieldLength(job.Address1, 15);
                    var addressLine1 = CheckFieldLength(job.Address1, 50);
                    var addressLine2 = CheckFieldLength(job.Address2, 50);
                    var addressLine3 = CheckFieldLength(job.Address3, 50);
                    var addressLine4 = CheckFieldLength(job.Address4, 50);
                    var postcode = CheckFieldLength(job.Postcode, 50);
                    // Name and telephone are joined by one space. With both empty the value is "
                    // ", not "", and it is not cut to a length.
                    var contactPerson = (string.IsNullOrEmpty(job.ContactName) ? "" : job.ContactName) + " " + (string.IsNullOrEmpty(job.ContactTel) ? "" : job.ContactTel);
                    // Goes to @UDF1. It reads through MaterialJob.MaterialOrder, so a material job
                    // needs an order here.
                    var h20orderRef = job.MaterialJob == null ? "" : job.MaterialJob.MaterialOrder.OrderNo.ToString();
                    var customerDescription = CheckFieldLength(job.Account != null ? job.Account.Name : "", 50);

                    // tray capacity used in first weight wieghts max weight
                    if (job.Vehicle != null && job.Vehicle.MaxWeight.HasValue)
                    {
                        // The vehicle's maximum weight goes to @UDF15. It stays empty for
                        // override-only vehicles or when MaxWeight is unset.
                        trayCapacity = job.Vehicle.MaxWeight.ToString();
                    }

                    // The selection query allows one live item per job, so this is the only item
                    // sent. The block below runs only when it exists, and a job without one gets
                    // no insert.
                    var jobItem = job.WeighbridgeJobItems.FirstOrDefault(a => a.Deleted == false);

                    if (jobItem != null)
                    {
                        LogHelper.LogEventTo4Net("Avery got item ");

                        // Product code and description are cut to 15 and 50 characters. The pen
                        // description is not cut.
                        materialCode = CheckFieldLength(jobItem.Product != null ? jobItem.Product.Code : "", 15);
                        productDescription = CheckFieldLength(jobItem.Product != null ? jobItem.Product.Description : "", 50);
                        penCode = jobItem.Pen != null ? jobItem.Pen.Description : "";

                        if (jobItem.Product != null)
                        {
                            // total number of loads, tonnes
                            var cashSalesLogQuery = dc.TransactionItems.Where(ti => ti.Transaction.AddressId.HasValue
                                                                                    && ti.Transaction.AddressId == job.AddressId
                                                                                    && ti.ProductCode == jobItem.Product.Code
                                                                                    && ti.Deleted == false
                                                                                    && ti.Transaction.Deleted == false
                                                                                    && ti.Transaction.EventTimestamp.HasValue
                                                                                    && ti.Transaction.EventTimestamp.Value.Date == (job.Date ?? DateTime.Now).Date
                                                                                    && ti.Transaction.EventTimestamp <= job.Date);

                            loads = cashSalesLogQuery.Count().ToString();
                            // Null sums become 0 and are rounded to whole units before the tonne
                            // conversion below. For example, a summed net of 25480.6 rounds to
                            // 25481 and then becomes 25.481.
                            tonnes = Convert.ToInt32(Math.Round(cashSalesLogQuery.Sum(ti => ti.Netweight).GetValueOrDefault(), 0)).ToString();
                            if (!string.IsNullOrEmpty(tonnes))
                            {
                                // Divides by 1000, turning the summed net weight into tonnes as
                                // text.
                                tonnes = (Convert.ToDecimal(tonnes) / 1000).ToString();
                            }

                            // When the weighbridgeaverysendhidetonnes setting casts to true, UDF10
                            // is sent empty. The load count is still sent. A missing or
                            // unparseable value counts as false.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weighbridgeaverysendhidetonnes", dc), false))
                            {
                                tonnes = "";
                            }

                            LogHelper.LogEventTo4Net($"Avery {job.TicketNo} adding loads {loads}, tonnes {tonnes} , addId {job.AddressId}, productCode {jobItem.Product.Code}, date {job.Date}");


                            // The ticket numbers are gathered only for the log line below. Each
                            // one is prefixed with a comma, giving text like ",101,102".
                            var ticketNos = cashSalesLogQuery.Select(a => a.Transaction.TicketNo).ToList();
                            string strTicketNos = "";
                            foreach (var ticketNo in ticketNos)
                            {
                                strTicketNos += "," + ticketNo;
                            }

                            LogHelper.LogEventTo4Net($"Avery {job.TicketNo} adding loads {strTicketNos}");
                        }

                        // date time
                        if (jobItem.GrossWeightDateTime.HasValue)
                        {
                            // When a gross weighing time is recorded, the gross weighing is
                            // treated as the first weight and supplies the date, time, tally
                            // number and weight. Otherwise the tare weighing supplies them. The
                            // @FirstWeight parameter below makes the same choice.
                            transDateTime = jobItem.GrossWeightDateTime;
                            weightTime = jobItem.GrossWeightDateTime.Value.ToShortTimeString();
                            tallyNo = jobItem.GrossWeighbridgeTallyNo;
                            quantityWeight = jobItem.GrossWeight == null ? "" : jobItem.GrossWeight.ToString();
                        }
                        else
                        {
                            // The tare branch allows a missing time: the date stays null, which
                            // FormatDate turns into "", and the time text is empty.
                            transDateTime = jobItem.TareWeightDateTime;
                            weightTime = jobItem.TareWeightDateTime.HasValue ? jobItem.TareWeightDateTime.Value.ToShortTimeString() : "";
                            tallyNo = jobItem.TareWeighbridgeTallyNo;
                            quantityWeight = jobItem.TareWeight == null ? "" : jobItem.TareWeight.ToString();
                        }

                        // Each job opens and closes its own connection, so a failure for one job
                        // does not touch the others' sessions.
                        using (var conn = new SqlConnection(connection))
                        {
                            LogHelper.LogEventTo4Net("trying connection ");
                            try
                            {
                                // The insert lists its columns and values in matching order. Fixed
                                // literals supply StationCode 'WW1', SequenceCode 'IxvitraOut',
                                // FirstUnits 0, FirstID '', DriverDescription '', RecordStatus 1,
                                // CommodityType 0 and CompanyType 0. The date text is cast to
                                // datetime on the server, so the averydateformat setting has to be
                                // one the server's cast accepts.
                                conn.Open();
                                // write into Weigh bridge

                                var insertSQL = "insert into wmTransaction(" +
                                   "RegistrationCode," +
                                   "SiteCode," +
                                   "StationCode," +
                                   "UserName," +
                                   "TransactionDate," +
                                   "TransactionNo," +
                                   "SequenceCode," +
                                   "CompanyCode," +
                                   "HaulierCode," +
                                   "HaulierDescription," +
                                   "CommodityCode," +
                                   "DestinationCode," +
                                   "DriverCode," +
                                   "UDF1," +
                                   "UDF2," +
                                   "UDF3," +
                                   "UDF4," +
                                   "UDF5," +
                                   "UDF6," +
                                   "UDF7," +
                                   "UDF8," +
                                   "UDF9," +
                                   "UDF10," +
                                   "UDF11," +
                                   "UDF12," +
                                   "FirstWeight," +
                                   "FirstUnits," +
                                   "FirstDate," +
                                   "FirstConsec," +
                                   "FirstID," +
                                   "CompanyDescription," +
                                   "DestinationDescription," +
                                   "DriverDescription," +
                                   "RecordStatus," +
                                   "CommodityType," +
                                   "CompanyType," +
                                   "FirstWeightTime," +
                                   "CommodityDescription," +
                                   "FirstWeightDate," +
                                   "UDF13," +
                                   "UDF14," +
                                   "UDF15" +
                                   ") values (" +
                                   "@RegistrationCode," +
                                   "@SiteCode," +
                                   "'WW1'," +
                                   "@UserName," +
                                   "cast(@TransactionDate as datetime)," +
                                   "@TransactionNo," + // 6
                                   "'IxvitraOut'," +
                                   "@CompanyCode," +
                                   "@HaulierCode," +
                                   "@HaulierDescription," + // 10
                                   "@CommodityCode," +
                                   "@DestinationCode," +
                                   "@DriverCode," +
                                   "@UDF1," + //14
                                   "@UDF2," +
                                   "@UDF3," +
                                   "@UDF4," +
                                   "@UDF5," + // 18
                                   "@UDF6," +
                                   "@UDF7," +
                                   "@UDF8," +
                                   "@UDF9," +
                                   "@UDF10," +
                                   "@UDF11," +
                                   "@UDF12," +
                                   "@FirstWeight,0,cast(@FirstDate as datetime)," +
                                   "@FirstConsec,''," +
                                   "@CompanyDescription," +
                                   "@DestinationDescription,'',1,0,0," +
                                   "@FirstWeightTime," +
                                   "@CommodityDescription," +
                                   "@FirstWeightDate," +
                                   "@UDF13," +
                                   "@UDF14," +
                                   "@UDF15)";

                                // Every string parameter is coalesced to "", because SqlClient
                                // treats a parameter whose value is null as not supplied and fails
                                // the command.
                                using (SqlCommand cmd = new SqlCommand(insertSQL, conn))
                                {
                                    cmd.Parameters.AddWithValue("@RegistrationCode", vehicleReg ?? "");
                                    cmd.Parameters.AddWithValue("@SiteCode", siteCode ?? "");
                                    cmd.Parameters.AddWithValue("@UserName", StationCode ?? "");
                                    // Uses the job's creation time, while the First* date columns
                                    // use the chosen weighing time.
                                    cmd.Parameters.AddWithValue("@TransactionDate", FormatDate(job.Created, dc));
                                    cmd.Parameters.AddWithValue("@TransactionNo", job.TicketNo.ToString());
                                    cmd.Parameters.AddWithValue("@CompanyCode", customerCode ?? "");
                                    cmd.Parameters.AddWithValue("@HaulierCode", supplierCode ?? "");
                                    cmd.Parameters.AddWithValue("@HaulierDescription", supplierName ?? "");
                                    cmd.Parameters.AddWithValue("@CommodityCode", materialCode ?? "");
                                    cmd.Parameters.AddWithValue("@DestinationCode", contactAddress ?? "");
                                    cmd.Parameters.AddWithValue("@DriverCode", transportCompanyCode ?? "");
                                    cmd.Parameters.AddWithValue("@UDF1", h20orderRef ?? "");
                                    // The customer order reference is cut to 50 characters right
                                    // here, unlike the other fields, which are prepared above.
                                    cmd.Parameters.AddWithValue("@UDF2", CheckFieldLength(job.CustomerOrderRef, 50) ?? "");
                                    cmd.Parameters.AddWithValue("@UDF3", addressLine3 ?? "");
                                    cmd.Parameters.AddWithValue("@UDF4", addressLine4 ?? "");
                                    cmd.Parameters.AddWithValue("@UDF5", postcode ?? "");
                                    cmd.Parameters.AddWithValue("@UDF6", contactPerson ?? "");
                                    cmd.Parameters.AddWithValue("@UDF7", rate ?? "");
                                    cmd.Parameters.AddWithValue("@UDF8", time ?? "");
                                    cmd.Parameters.AddWithValue("@UDF9", loads ?? "");
                                    cmd.Parameters.AddWithValue("@UDF10", tonnes ?? "");
                                    cmd.Parameters.AddWithValue("@UDF11", customerCode ?? "");
                                    cmd.Parameters.AddWithValue("@UDF12", penCode ?? "");
                                    // Boxed to object so a missing weight becomes DBNull.Value
                                    // instead of a null parameter value.
                                    cmd.Parameters.AddWithValue("@FirstWeight", (object)(jobItem.GrossWeightDateTime.HasValue ? jobItem.GrossWeight : jobItem.TareWeight) ?? DBNull.Value);
                                    cmd.Parameters.AddWithValue("@FirstDate", FormatDate(transDateTime, dc));
                                    cmd.Parameters.AddWithValue("@FirstConsec", tallyNo ?? "");
                                    cmd.Parameters.AddWithValue("@CompanyDescription", customerDescription ?? "");
                                    cmd.Parameters.AddWithValue("@DestinationDescription", addressLine2 ?? "");
                                    cmd.Parameters.AddWithValue("@FirstWeightTime", weightTime ?? "");
                                    cmd.Parameters.AddWithValue("@CommodityDescription", productDescription ?? "");
                                    cmd.Parameters.AddWithValue("@FirstWeightDate", FormatDate(transDateTime, dc));
                                    // Same weighing time as @FirstWeightDate, but in the date-only
                                    // format.
                                    cmd.Parameters.AddWithValue("@UDF13", FormatDateOnly(transDateTime, dc));
                                    cmd.Parameters.AddWithValue("@UDF14", addressLine1 ?? "");
                                    cmd.Parameters.AddWithValue("@UDF15", trayCapacity ?? "");

                                    try
                                    {
                                        // The affected-row count is turned into text and compared
                                        // with "1", so the ID lookup runs only after a one-row
                                        // insert.
                                        var i = cmd.ExecuteNonQuery().ToString();
                                        if (i == "1")
                                        {
                                            // Reuses the same command object. Its @TransactionNo
                                            // and @UserName parameters are still bound, so the
                                            // select finds the row just written by ticket number
                                            // and station.
                                            cmd.CommandText = "select id from [wmTransaction] where TransactionNo=@TransactionNo and Username=@UserName";
                                            // ExecuteScalar returns the first column of the first
                                            // row, or null when no row matches.
                                            var result = cmd.ExecuteScalar();
                                            if (result != null)
                                            {
                                                // The remote ID text must parse as a Guid, or a
                                                // FormatException goes to the catch below. Setting
                                                // AveryGUI and AveryCreated removes the job from the
                                                // selection query on later runs.
                                                job.AveryGUI = new Guid(result.ToString());
                                                job.AveryCreated = DateTime.Now;                                                
                                                // When no ID comes back, nothing is saved, the job
                                                // keeps no AveryGUI and it matches the selection
                                                // query again on the next run.
                                                dc.SubmitChanges();
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logs to the log file and to the application log against
                                        // the job. Processing then carries on with the next job.
                                        LogHelper.LogErrorTo4Net("Avery Insert Exception " + job.TicketNo.ToString() + " reason, " + ex.Message + ex.Source);
                                        LogHelper.Log(LogAction.Add, "Avery Insert Exception " + job.TicketNo.ToString() + " reason, " + ex.Message + ex.Source, job.AccountId, null, job.Id.ToString(), LogType.Error, dc);
                                    }                                    
                                }
                            }
                            catch (Exception ex)
                            {
                                // The inner catch around the insert and ID lookup logs its own
                                // exceptions. This handler therefore only logs failures from
                                // opening the connection or building the command.
                                LogHelper.LogEventTo4Net("Avery Insert Exception " + job.TicketNo.ToString() + " reason, " + ex.Message + ex.Source);
                                LogHelper.LogErrorTo4Net("Avery Insert Exception " + job.TicketNo.ToString() + " reason, " + ex.Message + ex.Source);
                                LogHelper.Log(LogAction.Add, "Avery Insert Exception " + job.TicketNo.ToString() + " reason, " + ex.Message + ex.Source, job.AccountId, null, job.Id.ToString(), LogType.Error, dc);
                            }
                            finally
                            {
                                // Closes the connection explicitly in the finally block. The using
                                // block disposes it as well.
                                if (conn.State == ConnectionState.Open)
                                {
                                    conn.Close();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the format from the averydateformat setting, default "MM/dd/yyyy", plus a 24-hour
        /// " HH:mm:ss". The setting is loaded again on every call. In a custom format, "/" and ":"
        /// are replaced by the current culture's separators. A null date gives "".
        /// </summary>
        public static string FormatDate(DateTime? date, ZalroniaDataContext dc)
        {
            if (date.HasValue)
            {
                string format = SettingsHelper.LoadSettingWithDefault("averydateformat", "MM/dd/yyyy", dc) + " HH:mm:ss";
                return date.Value.ToString(format);
            }
            return "";
        }

        /// <summary>
        /// Same setting and culture rules as FormatDate, but without the time part. A null date
        /// gives "".
        /// </summary>
        public static string FormatDateOnly(DateTime? date, ZalroniaDataContext dc)
        {
            if (date.HasValue)
            {
                string format = SettingsHelper.LoadSettingWithDefault("averydateformat", "MM/dd/yyyy", dc);
                return date.Value.ToString(format);
            }
            return "";
        }

        /// <summary>
        /// Cancel or complete Avery
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="weighbridgeJobId"></param>
        /// <param name="complete"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void CancelCompleteAveryJob(string connection, Int64 weighbridgeJobId, Boolean complete, string user, ZalroniaDataContext dc)
        {
            // Does nothing when the connection string is empty, or when the job is missing or has
            // no AveryGUI because it was never sent.
            if (!String.IsNullOrEmpty(connection)) 
            {
                var job = dc.WeighbridgeJobs.Where(a => a.Id == weighbridgeJobId
                    && a.AveryGUI.HasValue == true).FirstOrDefault();

                if (job != null)
                {
                    try
                    {
                        using (SqlConnection conn = new SqlConnection(connection))
                        {
                            // Records whether the job was completed or cancelled and by which user
                            // in the remote Notes column.
                            var notes = $"WS5 job {(complete ? "completed" : "cancelled")} by {user}";
                            // Setting RecordStatus 2 together with UDF20 1 keeps the row out of
                            // ProcessDataIn. That method only reads rows with RecordStatus 2 and
                            // an empty UDF20, so a cancelled or completed job is never pulled
                            // back.
                            SqlCommand cmd = new SqlCommand("update [wmTransaction] set RecordStatus=2, UDF20=1, Notes=@Notes where ID=@Id and Username=@UserName", conn);
                            cmd.Parameters.AddWithValue("@Notes", notes);
                            // The Guid is sent as text and matched against the remote ID, together
                            // with the station's Username.
                            cmd.Parameters.AddWithValue("@Id", job.AveryGUI.ToString());
                            cmd.Parameters.AddWithValue("@UserName", StationCode ?? "");
                            cmd.Connection.Open();
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure during completion is logged without the exception message. A
                        // failure during cancellation includes it. Both are written against the
                        // job's account and id, and neither is rethrown.
                        if (complete)
                        {
                            LogHelper.LogEventTo4Net("Avery Complete Raised " + job.TicketNo.ToString());
                            LogHelper.Log(LogAction.Add, "Avery Complete Raised " + job.TicketNo.ToString(), job.AccountId, null, job.Id.ToString(), LogType.Error, dc);
                        }
                        else
                        {
                            LogHelper.LogEventTo4Net("Avery Cancel Exception " + job.TicketNo.ToString() + " reason, " + ex.Message + ex.Source);
                            LogHelper.Log(LogAction.Add, "Avery Cancel Exception " + job.TicketNo.ToString() + " reason, " + ex.Message + ex.Source, job.AccountId, null, job.Id.ToString(), LogType.Error, dc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mark Avery transaction as received
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="guid"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        public static void MarkAveryAsReceived(string connection, string guid, string user, ZalroniaDataContext dc)
        {
            // Sets UDF20 to 1, which drops the row from ProcessDataIn's select because that select
            // needs UDF20 to be empty. It opens its own connection, so it can be called while
            // ProcessDataIn still holds an open reader on another one.
            if (!String.IsNullOrEmpty(connection))
            {
                try
                {
                    using (SqlConnection conn = new SqlConnection(connection))
                    {
                        SqlCommand cmd = new SqlCommand("update [wmTransaction] set UDF20=1  where ID=@Id and Username=@UserName", conn);
                        // A null guid becomes "", and the update then changes no rows unless an ID
                        // matches that value.
                        cmd.Parameters.AddWithValue("@Id", guid ?? "");
                        cmd.Parameters.AddWithValue("@UserName", StationCode ?? "");
                        cmd.Connection.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged with no account or job reference and are not rethrown, so
                    // the caller carries on as if the row had been marked.
                    LogHelper.LogEventTo4Net("Avery Mark as Received Exception reason, " + guid + ex.Message + ex.Source);
                    LogHelper.Log(LogAction.Add, "Avery Mark as Received Exception reason, " + guid + ex.Message + ex.Source, null, null, null, LogType.Error, dc);
                }
            }
        }

        /// <summary>
        /// Called by scheduled job to pull data down to zalronia
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param> 
        public static void ProcessDataIn(string connection, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // Does nothing when the connection string is empty.
            if (!String.IsNullOrEmpty(connection))
            {
                using (SqlConnection conn = new SqlConnection(connection))
                {
                    try
                    {
                        conn.Open();
                        // Only rows for this station that have a status of 2 and an empty UDF20
                        // are read. MarkAveryAsReceived and CancelCompleteAveryJob set UDF20 to 1,
                        // which stops a row from being read again.
                        string sql = "select ID, TransactionNo, SecondWeight, SecondUnits,SecondDate,SecondConsec,SecondID," +
                                     "NetWeight from [wmTransaction] where Username=@UserName and UDF20='' and RecordStatus=2";
                        using (var command = new SqlCommand(sql, conn))
                        {
                            command.Parameters.AddWithValue("@UserName", StationCode ?? "");
                            // The connection stays busy while the reader is open, so any other
                            // remote statement in the loop has to use a new connection, as
                            // MarkAveryAsReceived does. CloseConnection closes this connection
                            // when the reader closes.
                            var dataReader = command.ExecuteReader(CommandBehavior.CloseConnection);
                            while (dataReader.Read())
                            {
                                string ticketNo = "";
                                try
                                {
                                    // The ordinals follow the select list: 0 ID, 1 TransactionNo,
                                    // 2 SecondWeight, 3 SecondUnits, 4 SecondDate, 5 SecondConsec,
                                    // 6 SecondID, 7 NetWeight. DBNull.ToString() gives "", which
                                    // the check below treats as missing.
                                    string strId = dataReader[0].ToString();
                                    string strTicketNo = dataReader[1].ToString();
                                    string strSecondWeight = dataReader[2].ToString();
                                    string strSecondUnits = dataReader[3].ToString();
                                    string strSecondDate = dataReader[4].ToString();
                                    string strSecondConsec = dataReader[5].ToString();
                                    string strSecondId = dataReader[6].ToString();
                                    string strNet = dataReader[7].ToString();
                                    // Copied to the outer variable so the per-row catch can log
                                    // the ticket number even when a later step fails.
                                    ticketNo = strTicketNo;

                                    // This summary is both logged and stored on the job as
                                    // AveryResponseData.
                                    var soapResponseData = $"gui: {strId}, ticketno: {strTicketNo}, weight {strSecondWeight}, consecNo {strSecondConsec}, net {strNet}, date {strSecondDate}";
                                    LogHelper.LogEventTo4Net($"Avery Sync down to zalronia started {soapResponseData}: ");

                                    // A row that lacks an ID, second weight, second date or net
                                    // weight is skipped without being marked received, so it is
                                    // read again on every run until the data arrives.
                                    if (!String.IsNullOrEmpty(strId) && !String.IsNullOrEmpty(strSecondWeight) && !String.IsNullOrEmpty(strSecondDate) && !String.IsNullOrEmpty(strNet))
                                    {
                                        // A value that is not a Guid makes the constructor throw.
                                        // The per-row catch logs this and moves on to the next
                                        // row.
                                        var job = dc.WeighbridgeJobs.Where(a => a.AveryGUI == new Guid(strId)).FirstOrDefault();

                                        // Only jobs that exist and are not yet complete take on
                                        // the weight. All other rows are marked received below, so
                                        // they stop coming back.
                                        if (job != null && job.Status != (int)JobStatusType.Complete)
                                        {
                                            // A job that already has AveryCompletedSync set was
                                            // applied before, so that row is only marked received
                                            // again.
                                            if (job.AveryCompletedSync == null)
                                            {
                                                var jobItem = job.WeighbridgeJobItems.FirstOrDefault(a => a.Deleted == false);

                                                if (jobItem != null)
                                                {
                                                    // the heavier of the two weights is the gross weight
                                                    var firstWeight = jobItem.GrossWeight != null ? jobItem.GrossWeight : jobItem.TareWeight;

                                                    // Convert.ToDecimal parses with the current culture,
                                                    // and Convert.ToInt32 rounds a half to the nearest
                                                    // even number. For example, "12345.5" becomes 12346
                                                    // and "12344.5" becomes 12344.
                                                    var secondWeightDecimal = Convert.ToInt32(Convert.ToDecimal(strSecondWeight));
                                                    var secondNetDecimal = Convert.ToInt32(Convert.ToDecimal(strNet));

                                                    // A heavier second weighing becomes the gross
                                                    // weight. For example, a first gross of 14000 and a
                                                    // second of 32000 move 14000 to tare and set gross
                                                    // to 32000. A first tare of 14000 stays as tare and
                                                    // gross becomes 32000. When the second weighing is
                                                    // not heavier, such as a first gross of 32000 and a
                                                    // second of 14000, it becomes the tare. If the first
                                                    // weight is null, the comparison is false and the
                                                    // else branch runs.
                                                    if (firstWeight < secondWeightDecimal)
                                                    {
                                                        if (jobItem.GrossWeight != null)
                                                        {
                                                            // The lighter first weighing moves to tare.
                                                            jobItem.TareWeightType = jobItem.GrossWeightType;
                                                            jobItem.TareWeight = jobItem.GrossWeight;
                                                            jobItem.TareWeightDateTime = jobItem.GrossWeightDateTime;
                                                            jobItem.TareWeighbridgeTallyNo = jobItem.GrossWeighbridgeTallyNo;
                                                        }
                                                        // Weights taken from this feed are stored with type
                                                        // 'M'.
                                                        jobItem.GrossWeightType = 'M';
                                                        jobItem.GrossWeight = secondWeightDecimal;
                                                        jobItem.GrossWeightDateTime = Convert.ToDateTime(strSecondDate);
                                                        jobItem.GrossWeighbridgeTallyNo = strSecondConsec;
                                                    }
                                                    else
                                                    {
                                                        jobItem.TareWeightType = 'M';
                                                        jobItem.TareWeight = secondWeightDecimal;
                                                        jobItem.TareWeightDateTime = Convert.ToDateTime(strSecondDate);
                                                        jobItem.TareWeighbridgeTallyNo = strSecondConsec;
                                                    }

                                                    // The net weight is taken from the remote NetWeight
                                                    // rather than worked out from the two weights.
                                                    // QtyUnits is that net weight divided by 1000, so
                                                    // 18000 gives 18.
                                                    jobItem.NettWeight = secondNetDecimal;
                                                    jobItem.QtyUnits = Convert.ToDecimal(jobItem.NettWeight) / 1000;

                                                    jobItem.LastModified = DateTime.Now;
                                                    jobItem.LastModifiedBy = user;

                                                    // Stored through the item's parent, which is the
                                                    // same job loaded above.
                                                    jobItem.WeighbridgeJob.AveryResponseData = soapResponseData;
                                                    // The weights are saved before the row is marked
                                                    // received. If the marking fails, the row comes back
                                                    // on the next run, and the AveryCompletedSync check
                                                    // then only marks it.
                                                    dc.SubmitChanges();

                                                    MarkAveryAsReceived(connection, strId, user, dc);

                                                    // Saved separately, after the remote marking, so a
                                                    // repeat of the row takes the mark-only branch.
                                                    job.AveryCompletedSync = DateTime.Now;
                                                    dc.SubmitChanges();

                                                    // complete job
                                                    var wbSet = WeighbridgeHelper.GetWeighbridgeCompleteSettings(dc);
                                                    // Completes the ticket with the loaded weighbridge
                                                    // settings and the image and message contexts. If
                                                    // this throws, the weights, sync time and remote
                                                    // marking already made stay in place, and the
                                                    // per-row catch only logs the error.
                                                    var returnValues = WeighbridgeHelper.CompleteTicket(job.Id, null, null, "", user, false, "", "", "", "", false, wbSet, dc, dcImage, mc, false);

                                                    LogHelper.LogEventTo4Net($"Avery Sync down to zalronia complete {job.TicketNo}: ");
                                                }
                                            }
                                            else
                                            {
                                                // Marking the row again ensures the remote side
                                                // stops returning it, even if an earlier mark did
                                                // not take effect.
                                                MarkAveryAsReceived(connection, strId, user, dc);
                                                LogHelper.LogEventTo4Net($"Avery Sync down to zalronia AveryCompletedSync has values {soapResponseData}: ");
                                            }
                                        }
                                        else
                                        {
                                            // marked as received to prevent further updates of the job. This happens when the job has been completed by the wb operator 
                                            MarkAveryAsReceived(connection, strId, user, dc);
                                            LogHelper.LogEventTo4Net($"Avery Sync down to zalronia either no job or complete {soapResponseData}: ");
                                        }
                                    }                                    
                                }
                                catch(Exception ex)
                                {
                                    // Logs the error with the ticket number only, not to the
                                    // application log, and then reads the next row.
                                    LogHelper.LogEventTo4Net($"Avery Sync down error  ticket: {ticketNo}, error: {ex.Message}");
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches failures in opening the connection, running the select or
                        // reading rows. These end the whole run and are logged both ways.
                        LogHelper.LogEventTo4Net("Avery Retreive Exception reason: " + ex.Message + ex.Source);
                        LogHelper.Log(LogAction.Add, "Avery Retreive Exception reason: " + ex.Message + ex.Source, null, null, null, LogType.Error, dc);
                    }
                    finally
                    {
                        // Closes the connection explicitly in the finally block. The reader's
                        // CloseConnection behaviour and the using block would close it too.
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first length characters when the value is longer than that, and otherwise
        /// returns the value itself. For example, a 17-character name with length 15 keeps its
        /// first 15 characters. A null value comes back as null, and an empty one as "".
        /// </summary>
        public static string CheckFieldLength(string value, int length)
        {
            if (!String.IsNullOrEmpty(value) && value.Length > length)
            {
                return value.Substring(0, length);
            }
            return value;
        }
    }
}
