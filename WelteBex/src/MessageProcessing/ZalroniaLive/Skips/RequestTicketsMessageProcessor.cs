/*
 * Handles a handheld's request for a vehicle's skip tickets. Every request is audited first, then
 * the device is looked up by identifier, skipping deleted records. Requests for a missing or
 * deleted vehicle stop after alerts are recorded, while a mismatch with the device's recorded
 * vehicle is only logged. For each active schedule dated today or later, the schedule's skip jobs
 * are filtered and logged, and a ticket list built by SkipTicketListV2Helper is sent through
 * MobileDeviceHelper using the same data and message contexts. An unknown device gets log entries
 * only and is sent nothing.
 */
using System;
using System.Linq;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using Zalronia.DataBase;
using FenbeNia.Messaging;
using Zalronia.Core;
using FenbeNia;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Skips
{
    /// <summary>
    /// Answers a handheld's request for the skip jobs planned for a vehicle.
    /// </summary>
    public class RequestTicketsMessageProcessor
    {
        /// <summary>
        /// One ticket list message is sent per schedule that has jobs, so a vehicle with several
        /// upcoming schedules produces several messages.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets(Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // The placeholders are swapped in the format string: the device identifier fills {0}
            // and VehicleId fills {1}, so the text still reads vehicle first, then handheld.
            var logTxt = string.Format("Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets received for VehicleId {1} from handheld {0}", message.DeviceIdentifier, message.VehicleId);

            // Every request is audited before any checks, including requests from unknown devices.
            LoggedDataHelper.Log(Zalronia.Core.LogAction.USER, logTxt, null, null, message.DeviceIdentifier, LogType.SKIPJOB_ACR, dc);

            // ignore deleted devices
            var mobileDevice = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == message.DeviceIdentifier && d.Deleted == false);

            // When no live device matches, control goes to the final else branch and nothing is
            // sent.
            if (mobileDevice != null)
            {
                // SingleOrDefault throws if the vehicle Id is not unique.
                var requestedVehicle = dc.Vehicles.SingleOrDefault(v => v.Id == message.VehicleId);

                // A missing vehicle ends processing before any schedule is read.
                if (requestedVehicle == null)
                {
                    logTxt = string.Format("The device {0} is requesting tickets for a vehicle which does not exist. VehicleId: {1}", message.DeviceIdentifier, message.VehicleId);
                    WelteBexLogHelper.Log.Warn(logTxt);
                    // The alert is recorded twice, once keyed by device identifier and once by
                    // vehicle Id as a VEHICLE entry, so it shows up in both audit trails.
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.ALERT, logTxt, null, null, message.DeviceIdentifier, LogType.SKIPJOB_ACR, dc);
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.ALERT, logTxt, null, null, message.VehicleId.ToString(), LogType.VEHICLE, dc);
                    return;
                }
                // Deleted vehicles receive no tickets; unlike the missing-vehicle case this is
                // audited but not written to the text log.
                if (requestedVehicle.Deleted)
                {
                    logTxt = string.Format("The device {2} is requesting tickets for a deleted vehicle. VehicleId: {0} Registration: {1}", requestedVehicle.Id, requestedVehicle.Registration, message.DeviceIdentifier);
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.ALERT, logTxt, null, null, message.DeviceIdentifier, LogType.SKIPJOB_ACR, dc);
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.ALERT, logTxt, null, null, message.VehicleId.ToString(), LogType.VEHICLE, dc);
                    return;
                }

                // A vehicle mismatch is only logged; tickets are still sent for the requested
                // vehicle, and the device's VehicleId is not changed.
                if (mobileDevice.VehicleId.HasValue && requestedVehicle.Id != mobileDevice.VehicleId)
                {
                    // When the device's vehicle navigation is null, an empty registration is
                    // printed in the messages below.
                    var currentReg = mobileDevice.Vehicle != null ? mobileDevice.Vehicle.Registration : "";
                    // This text-log line leaves out the device identifier; the logTxt built next
                    // adds it as {4}.
                    WelteBexLogHelper.Log.WarnFormat("The device is requesting tickets for a different vehicle to the one it last logged in as. " +
                        "The device is requesting tickets for VehicleId {0} ({1}) but it is associated with VehicleId {2} ({3}).", 
                        requestedVehicle.Id, requestedVehicle.Registration, mobileDevice.VehicleId, currentReg);
               
                    logTxt = string.Format("The device {4} is requesting tickets for a different vehicle to the one it last logged in as. " +
                        "The device is requesting tickets for VehicleId {0} ({1}) but it is associated with VehicleId {2} ({3}).",
                        requestedVehicle.Id, requestedVehicle.Registration, mobileDevice.VehicleId, currentReg, message.DeviceIdentifier);

                    WelteBexLogHelper.Log.Warn(logTxt);
                    // These mismatch entries are recorded with LogAction.SEND, not ALERT like the
                    // missing and deleted vehicle cases.
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.SEND, logTxt, null, null, message.DeviceIdentifier, LogType.SKIPJOB_ACR, dc);
                    LoggedDataHelper.Log(Zalronia.Core.LogAction.SEND, logTxt, null, null, message.VehicleId.ToString(), LogType.VEHICLE, dc);
                }

                // Only active schedules dated today or later are sent; DateTime.Today uses the
                // server's local date.
                var schedules = dc.VehicleSchedules.Where(s => s.VehicleId == requestedVehicle.Id && s.Date >= DateTime.Today && s.Active == true);
                // The schedules query is deferred, so it runs against the database when this loop
                // starts.
                foreach (var schedule in schedules)
                {
                    // A job is kept if it is not deleted and its Status is 0, 3, 5 or 6, or if its
                    // Status is 9 and StatusMobile is 0, 3, 5 or 6; in that second case Deleted is
                    // not checked. For example, Status 4 and not deleted is dropped, while Status
                    // 9, StatusMobile 3 and Deleted true is kept. ToList gives one list for the
                    // count, the logging and the message.
                    var jobsPlanned = schedule.SkipJobs
                        .Where(s => !(s.Deleted || (s.Status != 0 && s.Status != 3 && s.Status != 5 && s.Status != 6))
                            || (s.Status == 9 && (s.StatusMobile == 0 || s.StatusMobile == 3 || s.StatusMobile == 5 || s.StatusMobile == 6)))
                        .ToList();
               
                    // Schedules with no matching jobs send nothing to the device.
                    if (jobsPlanned.Count > 0)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Sending SkipJobs for vehicle {0} on {1:dd/MM/yyyy} to device {2}. (VehicleScheduleId: {3})",requestedVehicle.Registration,schedule.Date, mobileDevice.DeviceIdentifier, schedule.Id);
                        // The same schedule text is written at Info level above and at Warn level
                        // here.
                        logTxt = string.Format("Sending SkipJobs for vehicle {0} on {1:dd/MM/yyyy} to device {2}. (VehicleScheduleId: {3})",requestedVehicle.Registration, schedule.Date, mobileDevice.DeviceIdentifier, schedule.Id);
                        WelteBexLogHelper.Log.Warn(logTxt);
                    
                        foreach (var job in jobsPlanned)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Sending SkipJobId {0}. TicketNo: {1}. Date: {2}", job.Id, job.TicketNo, job.Date);
                            // Per-job details go only to the text log; no audit entry is made for
                            // each job.
                            logTxt = string.Format("Sending Skip TicketNo: {0} (SkipJobId {1}). Date: {2}, for vehicle {3} (ID:{4}) ", job.TicketNo, job.Id, job.Date, requestedVehicle.Registration, requestedVehicle.Id);
                            WelteBexLogHelper.Log.Warn(logTxt);
                        }

                        // Only the filtered jobs go into the message.
                        var skiptickets = SkipTicketListV2Helper.CreateTicketListV2Message(jobsPlanned, dc);
                        // The message is addressed by the identifier from the stored device
                        // record.
                        MobileDeviceHelper.SendMessageToDevice(skiptickets, mobileDevice.DeviceIdentifier, dc, mc);
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("There are no SkipJobs on this schedule.");
                    }
                }
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("Unknown DeviceIdentifier '{0}'. No device was found with this id.", message.DeviceIdentifier);
                logTxt = string.Format("Unknown DeviceIdentifier '{0}'. No device was found with this id.", message.DeviceIdentifier);
                WelteBexLogHelper.Log.Info(logTxt);
                // The unknown-device case is audited with LogAction.SEND under the identifier the
                // handheld sent.
                LoggedDataHelper.Log(Zalronia.Core.LogAction.SEND, logTxt, null, null, message.DeviceIdentifier, LogType.SKIPJOB_ACR, dc);
            }
        }
    }
}
