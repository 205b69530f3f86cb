/*
 * Copies weighbridge jobs into a separate batch plant database and withdraws them again.
 * ProcessDataOut picks jobs with a half-finished weighing that have not been sent yet. It writes
 * one Ticket row per live job item over a plain SqlConnection. Once every item's row is in, it
 * stamps the job with a Ticket id and a send time through the data context. CancelJob later uses
 * that stored id and the job id to mark the Ticket rows deleted, while CheckFieldLength trims text
 * to the column sizes the insert declares.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Data.SqlClient;

using Zalronia.DataBase;
using Zalronia.Core;
using RenbeTix;


namespace FenbeNia.Modules.Weighbridge
{
    public class BatchPlantHelper
    {
        /// <summary>
        /// Does nothing when the connection string is null or empty. The user name goes into
        /// CreatedBy on each Ticket row. Errors from opening the connection, inserting or looking
        /// up the id are caught and logged per item, so one bad item does not stop the others or
        /// reach the caller.
        /// </summary>
        public static void ProcessDataOut(string connection, string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(connection))
            {
                // The query keeps live jobs on a non-cash account that have a vehicle or a typed
                // registration, carry no batch plant id or send time, and were created more than
                // ten seconds ago. The weight test depends on the live item count. With exactly
                // one item, that item must have only a gross or only a tare weight, never both.
                // With any other count, exactly one item must be half-weighed, so a job with zero
                // items or two half-weighed items stays out.
                var jobItems = dc.WeighbridgeJobs
                    .Where(a => a.Deleted==false
                        && (a.Vehicle!=null || a.VehicleOverride != "")
                        && (a.WeighbridgeJobItems.Count(b => b.Deleted == false) == 1
                            ? (a.WeighbridgeJobItems.Any(b => b.Deleted == false && (b.GrossWeight != null && b.TareWeight.HasValue == false))
                                || a.WeighbridgeJobItems.Any(b => b.Deleted == false && (b.TareWeight != null && b.GrossWeight.HasValue == false)))
                                && a.WeighbridgeJobItems.Any(b => b.Deleted == false && b.GrossWeight != null && b.TareWeight != null) == false
                            : a.WeighbridgeJobItems.Where(b => b.Deleted == false
                                && ((b.GrossWeight != null && b.TareWeight.HasValue == false)
                                    || (b.TareWeight != null && b.GrossWeight.HasValue == false))).Count() == 1)
                        && a.Account!=null && a.Account.CashSalesAc==false
                        && (a.BatchPlantExternalId==null || a.BatchPlantExternalId=="")
                        && a.BatchPlantCreated.HasValue==false
                        && (a.Created.Value.AddSeconds(10) < DateTime.Now));

                // The registration and maximum weight are set once per job. The product, date,
                // tally and weight variables are overwritten for each item before its insert.
                foreach (var jobItem in jobItems)
                {
                    var registration = CheckFieldLength(jobItem.Vehicle != null ? jobItem.Vehicle.Registration : jobItem.VehicleOverride, 250);
                    // Spaces are removed after the 250-character trim, so for example "AB 12 CDE"
                    // is sent as "AB12CDE".
                    registration = registration.Replace(" ", "");
                    var productCode = "";
                    var productDes = "";
                    DateTime? ticketDate = null;
                    var tallyNumber = "";
                    decimal? tareWeight = null;
                    decimal? maxWeight = null;
                    
                    // With only a typed registration, maxWeight stays null. The insert then sends
                    // zero as VehicleMaxWeight, and the TalviraMill quantity rule below is
                    // skipped.
                    if (jobItem.Vehicle != null)
                    {
                        maxWeight = jobItem.Vehicle.MaxWeight;
                    }
                    // Counts the items in this run whose insert and id lookup both succeeded. The
                    // job is stamped only when this count reaches the live item count.
                    int itemsSent = 0;
                    foreach (var item in jobItem.WeighbridgeJobItems.Where(a => !a.Deleted))
                    {
                        productCode = CheckFieldLength(item.Product != null ? item.Product.Code : "", 250);
                        productDes = CheckFieldLength(item.Product != null ? item.Product.Description : "", 2500);

                        // Whichever weighing is recorded goes into the Tare columns. If a gross
                        // time exists, the gross weight, time and tally are sent; otherwise the
                        // tare values are. An item with neither leaves tareWeight null, and that
                        // case is defaulted at the insert.
                        if (item.GrossWeightDateTime != null)
                        {
                            ticketDate = item.GrossWeightDateTime;
                            tallyNumber = item.GrossWeighbridgeTallyNo;
                            tareWeight = (decimal?)item.GrossWeight;
                        }
                        else
                        {
                            ticketDate = item.TareWeightDateTime;
                            tallyNumber = item.TareWeighbridgeTallyNo;
                            tareWeight = (decimal?)item.TareWeight;
                        }
                        
                        // A new connection is opened for each item and closed in the finally
                        // below, so a failure on one item leaves the next item's attempt
                        // unaffected.
                        SqlConnection db = new SqlConnection(connection);
                        try
                        {
                            try
                            {
                                db.Open();



                                // The NOT EXISTS guard on ExternalItemId makes a rerun for an item
                                // whose live row already exists insert nothing. A row that was
                                // marked deleted does not block a new insert.
                                string commandText = "INSERT INTO Ticket " +
                                "(Created, CreatedBy,TicketNo,ExternalId,ExternalItemId, Registration, " +
                                "TareWeight, TareDateTime,TareType,ProductCode,ProductDescription,Qty,QtyRequested," +
                                "OutletCode,OutletDescription,UnitOfSaleCode, UnitOfSaleDescription, " +
                                "LocationCode, VehicleMaxWeight, LastModified, Deleted, PenCode, PenDescription) " +
                                "select getdate(), @CreatedBy,@TicketNo,@ExternalId,@ExternalItemId, @Registration, @TareWeight, " +
                                "@TareDateTime, @TareType, @ProductCode, @ProductDescription, @Qty, @QtyRequested, " +
                                "@OutletCode, @OutletDescription, @UnitOfSaleCode, @UnitOfSaleDescription, @LocationCode, " +
                                "@VehicleMaxWeight, getdate(), 0, @PenCode, @PenDescription " +
                                "where not exists (select * from Ticket where Deleted=0 and ExternalItemId=@ExternalItemId)";

                                using (SqlCommand command = new SqlCommand(commandText, db))
                                {

                                    command.Parameters.Add("@CreatedBy", SqlDbType.NVarChar, 250).Value = user;
                                    command.Parameters.Add("@TicketNo", SqlDbType.NVarChar, 50).Value = jobItem.TicketNo.ToString();
                                    command.Parameters.Add("@ExternalId", SqlDbType.BigInt).Value = jobItem.Id;
                                    command.Parameters.Add("@ExternalItemId", SqlDbType.BigInt).Value = item.Id;
                                    command.Parameters.Add("@Registration", SqlDbType.NVarChar, 250).Value = registration;
                                    if (tareWeight == null) // jobs with no tare are allowed through
                                    {
                                        // These defaults stay in the loop variables, but the next
                                        // item reassigns tareWeight, ticketDate and tallyNumber
                                        // before using them.
                                        tareWeight = 0;
                                        ticketDate = DateTime.Now;
                                        tallyNumber = "";
                                    }
                                    command.Parameters.Add("@TareWeight", SqlDbType.Decimal).Value = tareWeight;
                                    command.Parameters.Add("@TareDateTime", SqlDbType.DateTime).Value = ticketDate;
                                    command.Parameters.Add("@TareType", SqlDbType.NVarChar, 250).Value = tallyNumber != null ? tallyNumber : "";
                                    command.Parameters.Add("@ProductCode", SqlDbType.NVarChar, 250).Value = productCode;
                                    command.Parameters.Add("@ProductDescription", SqlDbType.NVarChar, 2500).Value = productDes;
                                    // A null QtyUnits is sent as zero.
                                    command.Parameters.Add("@Qty", SqlDbType.Decimal).Value = item.QtyUnits != null ? item.QtyUnits : (decimal?)0;
                                    decimal qtyRequested = item.RequestedQty ?? 0.00m;

                                    // The company code setting is read through the data context
                                    // once for every item sent.
                                    if (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)) == Zalronia.Core.ClientCode.TalviraMill)
                                    {
                                        // For TalviraMill, the requested quantity becomes the
                                        // vehicle's spare capacity over the first weight. For
                                        // example, a maximum of 32000 and a tare of 12000 gives
                                        // 20000. If the tare is zero (including the defaulted
                                        // case) or not below the maximum, RequestedQty or zero is
                                        // kept.
                                        if (maxWeight.HasValue && tareWeight.HasValue && maxWeight > tareWeight && tareWeight > 0)
                                        {
                                            qtyRequested = maxWeight.Value - tareWeight.Value;
                                        }
                                    }
                                    command.Parameters.Add("@QtyRequested", SqlDbType.Decimal).Value = qtyRequested;
                                    command.Parameters.Add("@OutletCode", SqlDbType.NVarChar, 250).Value = 
                                        jobItem.Outlet != null ? jobItem.Outlet.Code : "";
                                    command.Parameters.Add("@OutletDescription", SqlDbType.NVarChar, 2500).Value = jobItem.Outlet != null ? jobItem.Outlet.Name : "";
                                    command.Parameters.Add("@UnitOfSaleCode", SqlDbType.NVarChar, 250).Value = item.UnitOfSale != null ? item.UnitOfSale.Code : "";
                                    command.Parameters.Add("@UnitOfSaleDescription", SqlDbType.NVarChar, 2500).Value = item.UnitOfSale != null ? item.UnitOfSale.Description : "";
                                    command.Parameters.Add("@LocationCode", SqlDbType.NVarChar, 50).Value = jobItem.Location != null ? jobItem.Location.Code : "";
                                    command.Parameters.Add("@VehicleMaxWeight", SqlDbType.Decimal).Value = maxWeight != null ? maxWeight : decimal.Zero;
                                    command.Parameters.Add("@PenCode", SqlDbType.NVarChar, 50).Value = item.PenId != null ? item.Pen.Code : "";
                                    command.Parameters.Add("@PenDescription", SqlDbType.NVarChar, 2500).Value = item.PenId != null ? item.Pen.Description : "";
                                    try
                                    {
                                        
                                        // One affected row is the item's new Ticket row; none means
                                        // its row went in on an earlier run. Either goes on to the
                                        // id lookup.
                                        var result = command.ExecuteNonQuery().ToString();

                                        if (result == "1" || result == "0")
                                        {

                                            // This reuses the command and its @TicketNo binding.
                                            // It fetches the lowest live Ticket id for the ticket
                                            // number, so with several items under one ticket
                                            // number the first row's id is stored, not
                                            // necessarily this item's.
                                            command.CommandText = "select top 1 id from [Ticket] where Deleted=0 and TicketNo=@TicketNo order by id asc";

                                            var id = command.ExecuteScalar();

                                            // Because of short-circuiting, itemsSent grows only
                                            // when the lookup returned a row. A job whose lookup
                                            // finds nothing is never stamped and is selected again
                                            // on the next run.
                                            if (id != null && ++itemsSent == jobItem.WeighbridgeJobItems.Count(a => !a.Deleted))
                                            {
                                                jobItem.BatchPlantExternalId = id.ToString();
                                                jobItem.BatchPlantCreated = DateTime.Now;
                                                // Once the id is saved, the job no longer matches
                                                // the selection above. It is saved only when every
                                                // live item's row is in, so a failed insert leaves
                                                // the job unmarked and the next run sends the items
                                                // not yet there.
                                                dc.SubmitChanges();
                                            }

                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Insert or lookup failures are written only through
                                        // LogEventTo4Net, and the loop goes on to the next item.
                                        LogHelper.LogEventTo4Net("Batch Plant Insert Exception " + jobItem.TicketNo.ToString() + " reason, " + ex.Message + ex.Source);
                                     }
                                }
                            }
                            catch (Exception ex)
                            {
                                // This handler catches failures outside the command block, such as
                                // opening the connection. It also writes a LogHelper.Log entry
                                // tied to the job's account and id.
                                LogHelper.LogEventTo4Net("Batch Plant Insert Exception " + jobItem.TicketNo.ToString() + " reason, " + ex.Message + ex.Source);
                                LogHelper.Log(LogAction.Exception, "Batch Plant Insert Exception " + jobItem.TicketNo.ToString() + " reason, " + ex.Message + ex.Source, jobItem.AccountId, null, jobItem.Id.ToString(), LogType.WeighbridgeTicket, dc);
                            }
                        }
                        finally
                        {

                            // Runs whether or not the insert worked, so each item's connection is
                            // released before the next one is opened.
                            if (db.State != ConnectionState.Closed)
                            {
                                db.Close();
                            }

                        }
                    }
                }


            }
        }
        /// <summary>
        /// Returns an empty string for null. Otherwise it gives month, day and four-digit year with
        /// a 24-hour time. The "/" in the pattern is replaced by the current culture's date
        /// separator.
        /// </summary>
        public static string FormatDate(DateTime? date)
        {
            if (date.HasValue)
            {
                var format = "MM/dd/yyyy HH:mm:ss";
                return date.Value.ToString(format);
            }
            return "";
        }
        /// <summary>
        /// Same as FormatDate without the time part; null also gives an empty string.
        /// </summary>
        public static string FormatDateOnly(DateTime? date)
        {
            if (date.HasValue)
            {
                var format = "MM/dd/yyyy";
                return date.Value.ToString(format);
            }
            return "";
        }
        /// <summary>
        /// Marks the batch plant tickets deleted for a job that was sent. Jobs without a stored
        /// batch plant id are ignored. The complete flag only changes the note and the log text.
        /// </summary>
        public static void CancelJob(string connection, long weighbridgeJobId,bool complete,string user, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(connection))
            {
                // Loads the job by id only when its stored batch plant id is non-empty; the job's
                // own Deleted flag is not tested here.
                var jobByIdItem = dc.WeighbridgeJobs.Where(a => a.Id == weighbridgeJobId &&
                    (a.BatchPlantExternalId != null && a.BatchPlantExternalId != "")).FirstOrDefault();
                if (jobByIdItem != null)
                {
                    try
                    {
                        using (SqlConnection db = new SqlConnection(connection))
                        {
                            // The note records the outcome and the user, for example "WS5 job
                            // cancelled by" followed by the user name.
                            string note = string.Format("WS5 job {0} by {1}", complete ? "completed" : "cancelled", user);

                            // The update marks the row whose id was stored on the job, plus every
                            // live row whose ExternalId is this job's id. Those rows are the
                            // per-item rows written by ProcessDataOut. The stored id is a string
                            // bound to a BigInt parameter, so it is converted when the command
                            // runs.
                            SqlCommand command = new SqlCommand("update [Ticket] set Deleted=1, LastModified=getdate(), LastModifiedBy=@ModifiedBy, Notes=@Notes where ID=@Id or (Deleted=0 and ExternalId=@ExternalId)", db);
                            command.Parameters.Add("@ExternalId", SqlDbType.BigInt).Value = jobByIdItem.Id;
                            command.Parameters.Add("@Id", SqlDbType.BigInt).Value = jobByIdItem.BatchPlantExternalId ;
                            command.Parameters.Add("@ModifiedBy", SqlDbType.NVarChar, 250).Value = user;
                            command.Parameters.Add("@Notes", SqlDbType.NVarChar, 2500).Value = note;
                            // The connection is opened through the command, and the using block
                            // closes it when the update finishes or throws.
                            command.Connection.Open();
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including the id conversion or the update, ends here. The
                        // completed branch logs the ticket number without the exception text,
                        // while the cancel branch adds the message and source.
                        if (complete)
                        {
                            LogHelper.LogErrorTo4Net("Batch Plant Complete Raised " + jobByIdItem.TicketNo.ToString());
                            LogHelper.Log(LogAction.Exception, "Batch Plant Complete Raised " + jobByIdItem.TicketNo.ToString(), jobByIdItem.AccountId, null, jobByIdItem.Id.ToString(), LogType.WeighbridgeTicket, dc);
                        }
                        else
                        {
                            LogHelper.LogErrorTo4Net("Batch Plant Cancel Exception " + jobByIdItem.TicketNo.ToString() + " reason, " + ex.Message + ex.Source );
                            LogHelper.Log(LogAction.Exception, "Batch Plant Cancel Exception " + jobByIdItem.TicketNo.ToString() + " reason, " + ex.Message + ex.Source, jobByIdItem.AccountId, null, jobByIdItem.Id.ToString(), LogType.WeighbridgeTicket, dc);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Truncates to the first length characters when the value is longer. For example, "ABCDEF"
        /// with a length of 4 gives "ABCD". Null, empty and short values come back unchanged, so
        /// callers still need to handle null.
        /// </summary>
        public static string CheckFieldLength(string value, int length)
        {
            if (!string.IsNullOrEmpty(value) && value.Length > length)
            {
                return value.Substring(0, length);
            }
            else
            {
                return value;
            }
        }

    }

   
}
