/*
 * Answers a mobile device's request for a vehicle's material-job tickets. The single static
 * handler finds the device, checks the requested vehicle and may forward current weighbridge
 * questionnaire results. It then walks the vehicle's active schedules from today onward. For each
 * schedule with qualifying jobs it sends one ticket list, then weighbridge data for each live
 * weighbridge job item linked to those jobs, then a weighbridge-complete message and a log record
 * for each live weighbridge job. Every query and send uses the data context and message context
 * passed in by the caller.
 */
using System;
using System.Data.Linq;
using System.Linq;
using log4net;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.MaterialJobs;
using FenbeNia.External;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.MaterialJobs
{
    public class MaterialJobRequestTicketsMessageProcessor
    {
        /// <summary>
        /// Nothing is sent when the device is unknown or deleted, or when the vehicle is missing or
        /// deleted. In those cases the method only logs and returns.
        /// </summary>
        internal static void Zalronia_ZalroniaLiveMaterialJob_Mobile_RequestTickets(Zalronia_ZalroniaLiveMaterialJob_Mobile_RequestTickets message, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // Only non-deleted devices match, and FirstOrDefault takes the first if several rows
            // share the identifier.
            MobileDevice mobileDevice = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == message.DeviceIdentifier && d.Deleted == false);

            if (mobileDevice != null)
            {
                // SingleOrDefault throws if more than one vehicle row has this Id, so a duplicate
                // Id fails the whole request rather than picking one row.
                Vehicle requestedVehicle = dc.Vehicles.SingleOrDefault(v => v.Id == message.VehicleId);

                if (requestedVehicle == null)
                {
                    WelteBexLogHelper.Log.WarnFormat("The device is requesting tickets for a vehicle which does not exist. VehicleId: {0}", message.VehicleId);
                    return;
                }

                if (requestedVehicle.Deleted)
                {
                    WelteBexLogHelper.Log.WarnFormat("The device is requesting tickets for a deleted vehicle. VehicleId: {0} Registration: {1}", requestedVehicle.Id, requestedVehicle.Registration);
                    return;
                }

                // The mismatch check and the questionnaire send run only when the device already
                // has a vehicle association. A device with no VehicleId goes straight to sending
                // jobs. A mismatch is only logged: tickets are still sent for the requested
                // vehicle, not the associated one.
                if (mobileDevice.VehicleId != null)
                {
                    if (requestedVehicle.Id != mobileDevice.VehicleId)
                    {
                        // Keeps the log line valid when VehicleId is set but the Vehicle
                        // navigation is null.
                        string registration = mobileDevice.Vehicle == null ? "" : mobileDevice.Vehicle.Registration;
                        WelteBexLogHelper.Log.WarnFormat("The device is requesting tickets for a different vehicle to the one it last logged in as. The device is requesting tickets for VehicleId {0} ({1}) but it is associated with VehicleId {2} ({3}).", requestedVehicle.Id, requestedVehicle.Registration, mobileDevice.VehicleId, registration);
                    }

                    // The questionnaire send is switched by a stored setting read on each request,
                    // with false passed as the fallback to CastAsBool.
                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("MobileMaterialSendQuestonaireResults", dc), false))
                    {
                        ExternalMQQuestionnaireHelper.SendAllCurrent_QuestionaireResultAndResultItems(requestedVehicle.Registration, requestedVehicle.Id, QuestionnaireType.Weighbridge, "", dc, mc);
                    }
                }

                WelteBexLogHelper.Log.InfoFormat("Sending material jobs for VehicleId {0} ({1}) to device {2}.", requestedVehicle.Id, requestedVehicle.Registration, mobileDevice.DeviceIdentifier);

                // Only schedules dated today or later are taken, so past days' schedules are never
                // sent, even if still active.
                var vehicleSchedules = dc.VehicleSchedules.Where(s => s.VehicleId == requestedVehicle.Id && s.Date >= DateTime.Today && s.Active == true);

                foreach (var vs in vehicleSchedules)
                {
                    // A job qualifies when it is not deleted and its Status is null, 0, 3, 5 or 6.
                    // A job with Status 9 also qualifies if its StatusMobile is null or 0 to 4 and
                    // at least one non-deleted item has a product whose RMCProduct is absent or
                    // has no AggregateTypeId. Example: Status 9, StatusMobile 2, whose only item's
                    // RMCProduct has an AggregateTypeId is excluded. Items with a null Product
                    // never satisfy the Any.
                    var materialJobs = vs.MaterialJobs.Where(s => s.Deleted == false
                                                               && ((s.Status == null)
                                                                  || (s.Status == 0
                                                                     || s.Status == 3
                                                                     || s.Status == 5
                                                                     || s.Status == 6
                                                                     || (s.Status == 9
                                                                        && (s.StatusMobile == null
                                                                         || s.StatusMobile == 0
                                                                         || s.StatusMobile == 2
                                                                         || s.StatusMobile == 4
                                                                         || s.StatusMobile == 1
                                                                         || s.StatusMobile == 3)
                                                                        && s.MaterialJobItems.Any(a => a.Deleted == false && ((a.Product != null && a.Product.RMCProduct == null) || (a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId == null)))))));

                    // materialJobs is not materialised, so Count(), the loops,
                    // CreateTicketListMessage, the Select and the FirstOrDefault below each
                    // enumerate and filter it again.
                    if (materialJobs.Count() > 0)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Sending MaterialJobs for vehicle {0} on {1:dd/MM/yyyy} to device {2}. (VehicleScheduleId: {3})", requestedVehicle.Registration, vs.Date, mobileDevice.DeviceIdentifier, vs.Id);

                        foreach (MaterialJob mj in materialJobs)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Sending MaterialJobId {0}. TicketNo: {1}. Date: {2} to {3}", mj.Id, mj.TicketNo, mj.Date, mobileDevice.DeviceIdentifier);
                        }

                        // All qualifying jobs of the schedule go in one ticket list. The per-job
                        // sends follow it, so the device receives the tickets before their
                        // weighbridge data.
                        Zalronia_ZalroniaLiveMaterialJob_Server_TicketList ticketListMessage = MaterialJob_Server_MessageHelper.CreateTicketListMessage(materialJobs, dc, mc);
                        MobileDeviceHelper.SendMessageToDevice(ticketListMessage, mobileDevice.DeviceIdentifier, dc, mc);

                        // The ids are materialised to a list so that Contains in the two queries
                        // below compares against a fixed set.
                        var matJobIds = materialJobs.Select(mj => mj.Id).ToList();

                        // The inner join drops weighbridge job items whose material job item row
                        // is missing, and keeps only pairs where both rows are not deleted.
                        var mjitems = from wbji in dc.WeighbridgeJobItems
                                      join mji in dc.MaterialJobItems on wbji.MaterialJobItemId equals mji.Id
                                      where wbji.MaterialJobItemId != null
                                         && wbji.Deleted == false
                                         && mji.Deleted == false
                                         && matJobIds.Contains((long)mji.MaterialJobId)
                                      select wbji;
                        // An item whose material job item or job cannot be loaded is skipped
                        // without a log entry.
                        foreach (WeighbridgeJobItem wbji in mjitems)
                        {
                            if (wbji.MaterialJobItem != null)
                            {
                                if (wbji.MaterialJobItem.MaterialJob != null)
                                {
                                    // Need to send weighbridge data for "this" item

                                    MaterialJob mj = wbji.MaterialJobItem.MaterialJob;
                                    // There is a WeighbridgeJobItem for this MaterialJobItem, so send it to devices.
                                    WelteBexLogHelper.Log.InfoFormat("Sending WeighbridgeJobItem Id={4} for MaterialJobId {0}. TicketNo: {1}. Date: {2} to {3}", mj.Id, mj.TicketNo, mj.Date, mobileDevice.DeviceIdentifier, wbji.Id);

                                    // Send WeighbridgeData
                                    ExternalMQMaterialJobHelper.SendWeighbridgeData(message.DeviceIdentifier, wbji.MaterialJobItem.MaterialJob, wbji, null, dc, mc);
                                }
                            }
                        }

                        // Weighbridge jobs are matched to the material jobs directly by
                        // MaterialJobId, independent of the item sends above. A material job with
                        // several weighbridge jobs gets one complete message per weighbridge job.
                        var wbjs = from wbj in dc.WeighbridgeJobs
                                   where wbj.MaterialJobId != null
                                      && wbj.Deleted == false
                                      && matJobIds.Contains((long)wbj.MaterialJobId)
                                   select wbj;
                        foreach (WeighbridgeJob wbj in wbjs)
                        {
                            // Looks the job up in the same filtered set, so mj is the job the
                            // ticket list carried.
                            MaterialJob mj = materialJobs.FirstOrDefault(job => job.Id == wbj.MaterialJobId);
                            // There is an WeighbridgeJob for this MaterialJob, so send it to devices.
                            WelteBexLogHelper.Log.InfoFormat("Sending WeighbridgeJob Id={4} for MaterialJobId {0}. TicketNo: {1}. Date: {2} to {3}", mj.Id, mj.TicketNo, mj.Date, mobileDevice.DeviceIdentifier, wbj.Id);
                            // Send WeighbridgeComplete
                            ExternalMQMaterialJobHelper.SendWeighbridgeComplete(message.DeviceIdentifier, mj, wbj, null, dc, mc);
                            // Records each completion send as a mobile-message log entry against
                            // the weighbridge job's account and address, with the material job id
                            // as text.
                            LoggedDataHelper.Log(LogAction.NEW
                                                , "Weighbridge complete sent to handheld " + message.DeviceIdentifier + " for ticketno " + wbj.TicketNo
                                                , wbj.AccountId
                                                , wbj.AddressId
                                                , wbj.MaterialJobId.ToString()
                                                , LogType.MOBILE_MESSAGE
                                                , dc
                                                , true);
                        }

                    }
                    else
                    {
                        // nothing to send.
                    }


                }

            }
            else
            {
                // An unknown or deleted device is only logged at info level, and no reply is sent
                // to it.
                WelteBexLogHelper.Log.InfoFormat("Unknown DeviceIdentifier '{0}'. No device was found with this id.", message.DeviceIdentifier);
                // Not registered

            }

        }

    }
}
