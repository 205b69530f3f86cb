/*
 * Imports finished weighings from a weighbridge table over a direct SQL connection and turns each
 * one into a weighbridge job in the application's data context. ProcessDataIn reads the rows not
 * yet flagged as uploaded. It matches each ticket number first against a non-deleted skip job,
 * then against a non-deleted material job, and hands the row to ProcessSkipJob or
 * ProcessMaterialJob. Those two create the weighbridge job and one item, fill in the vehicle's
 * last recorded tare weight, and complete the ticket when a tare was found and auto-completion is
 * enabled. Every row with a key is then flagged by UpdateRowAsProcessed, even when it matched no
 * job or its processing failed.
 */
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace FenbeNia.Modules.Weighbridge
{
    /// <summary>
    /// Has no fields; all state comes in through the static methods' parameters.
    /// </summary>
    public class WeightronHelper
    {
        /// <summary>
        /// Runs one import pass. The connection argument is the weighbridge database's connection
        /// string, and dc and mc are handed on to every lookup, write and log. An error on a single
        /// row is logged and the loop moves on. Any error outside that, such as a failed open or
        /// read, ends the pass and is only written through LogErrorTo4Net.
        /// </summary>
        public static void ProcessDataIn(string connection, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Declared outside the try so that the outer catch can report the key of the row being
            // read when the pass failed.
            string weightronId = "";
            try
            {
                // Tare validity windows passed on to TareWeightHelper.GetLastRecorded, with 10 and
                // 50 given to CastAsInt as the defaults.
                int daysOld = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgetfexpirydays", dc), 10);
                int internalDaysOld = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeinternaltfexpirydays", dc), 50);
                // When true, a job whose tare was found is completed straight away. When false,
                // jobs are left open even when a tare was found.
                bool autoCompleteWeighbrideJob = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("weightronimport", dc), true);
                // Decides whether skip jobs record the FC product as their container instead of
                // the job's own product. Material jobs do not use it.
                bool useFCContainerForSkips = SettingsHelper.LoadSetting("weightron_usefccontainerforskips", dc).ToDefaultedBoolean(false);

                string selectSql = string.Empty;
                // A NULL UPLOAD_WELROBEX counts as unprocessed. Only rows that have a key and a
                // WEIGHT_2 are read.
                selectSql = @"SELECT
                                            T.HIDDENKEY AS WeightronId,
                                            T.[TICKETNO_ENTRY] AS ZalroNiaTicketNo,
                                            T.WEIGHT_2 AS [Weight],
                                            T.TIMESTAMP_1 AS WeighDateTime,
                                            T.SEQNO_1 AS WeighSequenceNo
                                            FROM [Flexpoint].[WEIGHING] T
                                            WHERE ISNULL(T.UPLOAD_WELROBEX,'0')='0' AND T.HIDDENKEY IS NOT NULL AND T.WEIGHT_2 IS NOT NULL";

                using (var dataConnection = new SqlConnection(connection))
                {
                    dataConnection.Open();
                    using (var cmd = new SqlCommand(selectSql, dataConnection))
                    {
                        // CloseConnection ties the connection's lifetime to the reader. The reader
                        // stays open for the whole loop, so UpdateRowAsProcessed works on a
                        // separate connection of its own.
                        SqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                        while (reader.Read())
                        {
                            // Every column is read as a string. A NULL column becomes an empty
                            // string, which is what the emptiness checks below catch.
                            weightronId = reader["WeightronId"].ToString();
                            string zalroNiaTicketNo = reader["ZalroNiaTicketNo"].ToString();
                            string weight = reader["Weight"].ToString();
                            string weightDateTime = reader["WeighDateTime"].ToString();
                            string weightSequence = reader["WeighSequenceNo"].ToString();
                            // The query already excludes NULL keys, so this branch only runs for
                            // an empty key. Such a row is never flagged, so it is logged again on
                            // every pass.
                            if (string.IsNullOrEmpty(weightronId))
                            {
                                LogHelper.Log(LogAction.Errored, $"Weightron Missing WeightronId ", null, null, "", LogType.Weighbridge, dc);
                            }
                            else if (string.IsNullOrEmpty(zalroNiaTicketNo))
                            {
                                LogHelper.Log(LogAction.Errored, $"Weightron Missing zalroNiaTicketNo, weightronId {weightronId}", null, null, "", LogType.Weighbridge, dc);
                            }
                            else
                            {
                                // A missing time is replaced with the current local time. This
                                // ToString and the later Convert.ToDateTime both use the current
                                // culture, so the value parses back as long as the culture stays
                                // the same.
                                if (string.IsNullOrEmpty(weightDateTime))
                                {
                                    weightDateTime = DateTime.Now.ToString();
                                }
                                try
                                {
                                    // Skip jobs take precedence: the material job table is
                                    // searched only when no non-deleted skip job has this ticket
                                    // number. A ticket that matches neither is passed over without
                                    // a log entry, but it is still flagged below.
                                    var skipJob = dc.SkipJobs.FirstOrDefault(a => a.TicketNo == zalroNiaTicketNo && a.Deleted == false);
                                    if (skipJob != null)
                                    {
                                        WeightronHelper.ProcessSkipJob(skipJob, weightronId, weight, weightDateTime, weightSequence, daysOld, internalDaysOld, autoCompleteWeighbrideJob, useFCContainerForSkips, user, dc, mc);
                                    }

                                    if (skipJob == null)
                                    {
                                        var materialJob = dc.MaterialJobs.FirstOrDefault(a => a.TicketNo == zalroNiaTicketNo && a.Deleted == false);
                                        if (materialJob != null)
                                        {
                                            WeightronHelper.ProcessMaterialJob(materialJob, weightronId, weight, weightDateTime, weightSequence, daysOld, internalDaysOld, autoCompleteWeighbrideJob, user, dc, mc);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Catches failures inside either job handler, including an
                                    // unparsable date or weight, so one bad row does not stop the
                                    // others. The row is still flagged afterwards and will not be
                                    // read again.
                                    LogHelper.Log(LogAction.Exception, $"Weightron import failed WeightronId {weightronId}, ticketno {zalroNiaTicketNo}, error {ex.Message},{ex.Source}", null, null, "", LogType.Weighbridge, dc);
                                }
                            }

                            // Runs for matched, unmatched and failed rows alike, so each keyed row
                            // is handed to the job handlers on only one pass.
                            if (!String.IsNullOrEmpty(weightronId))
                            {
                                UpdateRowAsProcessed(weightronId, connection, user, dc);
                            }
                        }
                    }

                    dataConnection.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net($"Weightron Exception weightronId {weightronId}, reason, {ex.Message},{ex.Source}");
            }
        }
        /// <summary>
        /// Sets UPLOAD_WELROBEX to '1' on the row with the given key, so the select in
        /// ProcessDataIn no longer returns it. The WHERE clause repeats the unprocessed test, so
        /// flagging an already flagged row changes nothing. Failures are logged and swallowed,
        /// which leaves the row unflagged, so it is read and imported again on the next pass.
        /// </summary>
        private static void UpdateRowAsProcessed(string key, string connection, string user, ZalroniaDataContext dc)
        {

            try
            {
                using (var dataConnection = new SqlConnection(connection))
                {

                    SqlCommand updateCommand = new SqlCommand(
                    "UPDATE [Flexpoint].[WEIGHING] " +
                    "SET UPLOAD_WELROBEX = '1' " +
                    "WHERE ISNULL(UPLOAD_WELROBEX, '0') = '0' AND HIDDENKEY = @Id", dataConnection);
                    // The key is sent as a parameter of up to 250 characters rather than being
                    // spliced into the SQL text.
                    updateCommand.Parameters.Add("@Id", System.Data.SqlDbType.NVarChar, 250).Value = key;

                    // Open the SqlConnection.
                    updateCommand.Connection.Open();

                    updateCommand.ExecuteNonQuery();

                    updateCommand.Connection.Close();

                    // Writes a Weighbridge log entry naming the key that was flagged.
                    LogHelper.Log(LogAction.Errored, $"Weightron UPLOAD_WELROBEX set to 1, weightronId {key}", null, null, "", LogType.Weighbridge, dc);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net($"Weightron Exception weightronId {key}, reason, {ex.Message},{ex.Source}");
            }
        }
        /// <summary>
        /// Creates a completed, inbound SkipCollection weighbridge job for a skip job, with one
        /// item holding the weighed figure. Nothing happens when a non-deleted weighbridge job
        /// already points at this skip job, so reprocessing the same ticket does not produce a
        /// second job.
        /// </summary>
        private static void ProcessSkipJob(SkipJob job, string weightronId, string weight, string weightDateTime, string weightSequence, int daysOld, int internalDaysOld, bool autoCompleteWeighbrideJob, bool useFCContainerForSkips, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            bool canAutoComplete = false;
            var skipJobWeighbridgeJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.SkipJobId == job.Id && a.Deleted == false);
            // The vehicle registration and driver name fall back to empty strings when the
            // schedule, vehicle or driver is missing. vehicleId stays null when there is no
            // schedule, and that skips the tare lookup later on.
            var jobVehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "";
            var jobDriver = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.Driver != null ? job.VehicleSchedule.Vehicle.Driver.Name : "";
            var outletCode = OutletHelper.GetOutletCodeFromId(job.TippOutletId, dc);
            int? vehicleId = job.VehicleSchedule != null ? job.VehicleSchedule.VehicleId : null;
            if (skipJobWeighbridgeJob == null)
            {
                // Fills in only the job id, type, status, time, vehicle, driver, outlet code,
                // account, delivery address, zone, area and customer order number. Zone and area
                // codes are read only when their ids have values.
                var weighbridgeId = WeighbridgeHelper.CreateUpdateJob(null,
                    job.Id,
                    OperationJobType.SkipCollection,
                    JobStatusType.Complete,
                    weightDateTime,
                    "",
                    "",
                    jobVehicle,
                    jobDriver,
                    "",
                    outletCode,
                    job.SkipOrder.Account.AccountNo,
                    job.SkipOrder.Address.AddressNo,
                    job.SkipOrder.DeliveryAddressName,
                    job.SkipOrder.DeliveryAddressLine1,
                    job.SkipOrder.DeliveryAddressLine2,
                    job.SkipOrder.DeliveryAddressLine3,
                    job.SkipOrder.DeliveryAddressLine4,
                    job.SkipOrder.DeliveryAddressCounty,
                    job.SkipOrder.DeliveryAddressPostcode,
                    job.SkipOrder.ZoneId.HasValue ? job.SkipOrder.Zone.Code : "",
                    job.SkipOrder.AreaId.HasValue ? job.SkipOrder.AreaCode.Code : "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    null,
                    null,
                    job.CustOrderNo,
                    false,
                    false,
                    "",
                    "",
                    "",
                    "",
                    Convert.ToDateTime(weightDateTime),
                    null,
                    false,
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    null,
                    null, user, "", "", WeighbridgeJobType.General, Direction.In, null, dc);

                var updateParams = new WeighbridgeHelper.UpdateJobItemParams();
                updateParams.WeighbridgeJobItemId = null;
                updateParams.JobItemId = null;
                updateParams.WeighbridgeJobId = weighbridgeId.Value;
                updateParams.ProductId = job.WasteTypeId; //could be multiple waste types in same order?
                // With the setting on, the container is the product whose code is FC. Otherwise it
                // is the skip job's own product.
                if (useFCContainerForSkips)
                {
                    updateParams.ContainerId = ProductHelper.GetProductIdFromCode("FC", dc);
                }
                else
                {
                    updateParams.ContainerId = job.ProductId;
                }

                updateParams.EwcCodeId = job.SkipOrder.EWCCodeId;
                // Weights are recorded in KG. The weighed figure becomes the first weighing,
                // Value1, and weightSequence becomes its tally number.
                updateParams.UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc, true);
                updateParams.Value1 = weight;
                updateParams.InputTypeValue1 = WeightInputType.Automatic;
                updateParams.WeighbridgeTallyNo1 = weightSequence;

                TareWeight lastTareWeight = null;
                if (vehicleId != null)
                {
                    // Looks up the tare for this vehicle and the job's product, within the daysOld
                    // and internalDaysOld windows.
                    lastTareWeight = TareWeightHelper.GetLastRecorded(daysOld, internalDaysOld, vehicleId.Value, job.ProductId, dc);

                    if (lastTareWeight != null && lastTareWeight.Value != null)
                    {
                        updateParams.Value2 = lastTareWeight.Value.ToString();
                        updateParams.InputTypeValue2 = WeightInputType.TareFile;
                        // Net is the weighed figure minus the tare, and Quantity is net divided by
                        // 1000, rounded to three decimals. For example, a weighing of 12500 with a
                        // tare of 8200 gives net 4300 and Quantity 4.3. Only this branch lets the
                        // job auto-complete, so without a usable tare the ticket stays open with
                        // just the weighed figure.
                        decimal netWeight = Convert.ToDecimal(updateParams.Value1) - Convert.ToDecimal(updateParams.Value2);
                        updateParams.NetWeight = netWeight.ToString();
                        updateParams.Quantity = Math.Round((netWeight / 1000), 3);
                        canAutoComplete = autoCompleteWeighbrideJob;
                    }
                }
                updateParams.Direction = Direction.In;
                updateParams.Type = OperationJobType.SkipCollection;
                // The item is created apart from the job, then fetched back below and attached to
                // it.
                var itemId = WeighbridgeHelper.CreateUpdateJobItem(updateParams, user, null, dc, mc);

                if (weighbridgeId != null)
                {
                    // Re-reads the new job and item so that one SubmitChanges can set the job's
                    // on-site time, off-site time and date to the weighing time and add the item
                    // to it. Nothing here is saved unless both rows are found.
                    Zalronia.DataBase.WeighbridgeJob wj = dc.WeighbridgeJobs.Where(x => x.Id == weighbridgeId).FirstOrDefault();

                    Zalronia.DataBase.WeighbridgeJobItem wji = dc.WeighbridgeJobItems.Where(x => x.Id == itemId).FirstOrDefault();
                    if (wj != null && wji != null)
                    {

                        wj.TimeOnSite = Convert.ToString(weightDateTime);
                        wj.TimeOffSite = Convert.ToString(weightDateTime);
                        wj.Date = Convert.ToDateTime(weightDateTime);
                        wj.WeighbridgeJobItems.Add(wji);

                        dc.SubmitChanges();
                    }
                }

                // Completion uses the configured completion settings. The log entry records
                // whether CompleteTicket reported the ticket as complete.
                if (canAutoComplete)
                {
                    var completeAt = WeighbridgeHelper.GetWeighbridgeCompleteSettings(dc);
                    var complete = WeighbridgeHelper.CompleteTicket(weighbridgeId.Value, null, null, null, user, false, null, null, null, null, false, completeAt, dc, null, mc);
                    LogHelper.Log(LogAction.Errored, $"Weightron SkipJob/Weighbridge {(complete.Complete == true ? "Complete" : "Not Complete")} weightronId {weightronId}, Skip TicketNo {job.TicketNo}", null, null, job.Id.ToString(), LogType.SkipRequest, dc);
                } else
                {
                    // Logged against the skip job when no tare was found or auto-completion is
                    // turned off.
                    LogHelper.Log(LogAction.Errored, $"Weightron SkipJob/Weighbridge {"Not Complete"} weightronId {weightronId}, Skip TicketNo {job.TicketNo}", null, null, job.Id.ToString(), LogType.SkipRequest, dc);
                }
            }
        }
        /// <summary>
        /// Handles material deliveries the same way as ProcessSkipJob, but creates an outbound
        /// MaterialDelivery weighbridge job. It passes the loading device from LoadingTicket_Helper
        /// to both the job call and the item call. It does nothing when a non-deleted weighbridge
        /// job already exists for this material job. No outlet code is sent when the job is
        /// created; the outlet and its location are copied onto the job afterwards.
        /// </summary>
        private static void ProcessMaterialJob(MaterialJob job, string weightronId, string weight, string weightDateTime, string weightSequence, int daysOld, int internalDaysOld, bool autoCompleteWeighbrideJob, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            bool canAutoComplete = false;
            var loadingDevice = LoadingTicket_Helper.GetMaybeSendingALoadingList(dc);
            var materialJobWeighbridgeJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.MaterialJobId == job.Id && a.Deleted == false);
            var jobVehicle = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration : "";
            var jobDriver = job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.Driver != null ? job.VehicleSchedule.Vehicle.Driver.Name : "";
            int? vehicleId = job.VehicleSchedule != null ? job.VehicleSchedule.VehicleId : null;
            if (materialJobWeighbridgeJob == null)
            {
                var weighbridgeId = WeighbridgeHelper.CreateUpdateJob(null,
                    job.Id,
                    OperationJobType.MaterialDelivery,
                    JobStatusType.Complete,
                    weightDateTime,
                    "",
                    "",
                    jobVehicle,
                    jobDriver,
                    "",
                    "",
                    job.MaterialOrder.Account.AccountNo,
                    job.MaterialOrder.Address.AddressNo,
                    job.MaterialOrder.DeliveryAddressName,
                    job.MaterialOrder.DeliveryAddressLine1,
                    job.MaterialOrder.DeliveryAddressLine2,
                    job.MaterialOrder.DeliveryAddressLine3,
                    job.MaterialOrder.DeliveryAddressLine4,
                    job.MaterialOrder.DeliveryAddressCounty,
                    job.MaterialOrder.DeliveryAddressPostcode,
                    job.MaterialOrder.ZoneId.HasValue ? job.MaterialOrder.Zone.Code : "",
                    job.MaterialOrder.AreaId.HasValue ? job.MaterialOrder.AreaCode.Code : "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    null,
                    null,
                    job.CustOrderNo,
                    false,
                    false,
                    "",
                    "",
                    "",
                    "",
                    Convert.ToDateTime(weightDateTime),
                    null,
                    false,
                    "",
                    "",
                    "",
                    "",
                    "",
                    "",
                    null,
                    null, user, "", "", WeighbridgeJobType.General, Direction.Out, loadingDevice, dc);

                var updateParams = new WeighbridgeHelper.UpdateJobItemParams();
                updateParams.WeighbridgeJobId = weighbridgeId.Value;

                //Material Job only has one item
                var materialJobItem = job.MaterialJobItems.Where(a => a.Deleted == false).FirstOrDefault();
                // Only the first non-deleted item is used. If there is none, the product, unit,
                // requested quantity and job item id are left unset on the weighbridge item.
                if (materialJobItem != null)
                {
                    updateParams.ProductId = materialJobItem.ProductId;
                    updateParams.UnitId = materialJobItem.UnitId;
                    updateParams.RequestedQuantity = materialJobItem.Qty;
                    updateParams.JobItemId = materialJobItem.Id.ToString();
                }

                // The weighings swap roles here: the weighed figure is the second weighing,
                // Value2, and the tare fills Value1.
                updateParams.Value2 = weight;
                updateParams.InputTypeValue2 = WeightInputType.Automatic;
                updateParams.WeighbridgeTallyNo2 = weightSequence;

                TareWeight lastTareWeight = null;
                if (vehicleId != null)
                {
                    // The tare lookup passes no product, so the result depends on the vehicle
                    // alone.
                    lastTareWeight = TareWeightHelper.GetLastRecorded(daysOld, internalDaysOld, vehicleId.Value, null, dc);
                    if (lastTareWeight != null && lastTareWeight.Value != null)
                    {
                        updateParams.Value1 = lastTareWeight.Value.ToString();
                        updateParams.InputTypeValue1 = WeightInputType.TareFile;
                        // Net is still the weighed figure minus the tare. For example, a weighing
                        // of 18000 against a tare of 9000 gives net 9000 and Quantity 9.
                        decimal netWeight = Convert.ToDecimal(updateParams.Value2) - Convert.ToDecimal(updateParams.Value1);
                        updateParams.NetWeight = netWeight.ToString();
                        updateParams.Quantity = Math.Round((netWeight / 1000), 3);
                        canAutoComplete = autoCompleteWeighbrideJob;
                    }
                }

                updateParams.Direction = Direction.Out;
                updateParams.Type = OperationJobType.MaterialDelivery;
                var itemId = WeighbridgeHelper.CreateUpdateJobItem(updateParams, user, loadingDevice, dc, mc);

                if (weighbridgeId != null)
                {
                    Zalronia.DataBase.WeighbridgeJob wj = dc.WeighbridgeJobs.Where(x => x.Id == weighbridgeId).FirstOrDefault();

                    if (wj != null)
                    {
                        wj.TimeOnSite = Convert.ToString(weightDateTime);
                        wj.TimeOffSite = Convert.ToString(weightDateTime);
                        wj.Date = Convert.ToDateTime(weightDateTime);
                        // The times, date, outlet and location are saved in their own
                        // SubmitChanges, so they persist even when the item cannot be found and
                        // attached.
                        wj.Outlet = job.Outlet;
                        if (job.Outlet != null)
                        {
                            wj.Location = job.Outlet.Location;
                        }
                        dc.SubmitChanges();

                        Zalronia.DataBase.WeighbridgeJobItem wji = dc.WeighbridgeJobItems.Where(x => x.Id == itemId).FirstOrDefault();
                        if (wji != null)
                        {
                            wj.WeighbridgeJobItems.Add(wji);
                            dc.SubmitChanges();
                        }
                    }
                }
                // Completes and logs the same way as for skip jobs, but the log is written under
                // MaterialRequest against the material job.
                if (canAutoComplete)
                {
                    var completeAt = WeighbridgeHelper.GetWeighbridgeCompleteSettings(dc);
                    var complete = WeighbridgeHelper.CompleteTicket(weighbridgeId.Value, null, null, null, user, false, null, null, null, null, false, completeAt, dc, null, mc);
                    LogHelper.Log(LogAction.Errored, $"Weightron MaterialJob/Weighbridge {(complete.Complete == true ? "Complete" : "Not Complete")} weightronId {weightronId}, Material TicketNo {job.TicketNo}", null, null, job.Id.ToString(), LogType.MaterialRequest, dc);
                }
                else
                {
                    LogHelper.Log(LogAction.Errored, $"Weightron MaterialJob/Weighbridge {"Not Complete"} weightronId {weightronId}, Material TicketNo {job.TicketNo}", null, null, job.Id.ToString(), LogType.MaterialRequest, dc);
                }
            }
        }
    }
}
