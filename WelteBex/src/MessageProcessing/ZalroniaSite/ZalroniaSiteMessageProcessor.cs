/*
 * Processes ZalroniaSite handheld messages against the Zalronia database. A device init request
 * first makes sure the stored device is marked as ZalroniaSite, then sends the init messages. A
 * material ticket first resolves or creates the vehicle and driver, and any new ones are saved and
 * broadcast to devices. Its Guid is then checked against existing jobs, and a completed job for
 * one load is created against the ticket's order item. The job then gets times, signatures,
 * haulier, source and handheld status, and is saved. After that, photos go to the separate
 * ZalroniaStore database, the order is sent to all ZalroniaSite devices, and scheduling is tried
 * for jobs marked as weighbridge-scheduled.
 */
using System;
using System.Linq;
using System.Text;
using Welrobex.Messaging.Common;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaSite;
using Zalronia.Core;
using Zalronia.DataBase;
using Common = FenbeNia;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaSite
{
    /// <summary>
    /// Handles ZalroniaSite handheld messages: device initialisation and material tickets, which
    /// are turned into completed material jobs.
    /// </summary>
    internal class ZalroniaSiteMessageProcessor
    {
        /// <summary>
        /// IsAResendAfterAPurge is passed through unchanged to PerformDeviceInit. It is true when
        /// called from the purge-and-resend mobile command.
        /// </summary>
        public static void Zalronia_ZalroniaSite_DeviceInitRequest(Zalronia_ZalroniaSite_DeviceInitRequest m, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge)
        {
            // A device row is expected for the identifier. Its ApplicationType is compared as text
            // against the ZalroniaSite enum name.
            var device = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == m.DeviceIdentifier);
            //Always update ApplicationType.
            //Handles situation where a handheld may of been reset and has re-requested with the same device id but a different application type.
            if (device.ApplicationType != ApplicationType.ZalroniaSite.ToString())
            {
                WelteBexLogHelper.Log.InfoFormat("Changing application type from '{0}' to '{1}'.", device.ApplicationType, ApplicationType.ZalroniaSite);
                device.ApplicationType = ApplicationType.ZalroniaSite.ToString();
                // Saved before the init messages are sent, so the stored application type is
                // already ZalroniaSite when they go out.
                dc.SubmitChanges();
            }
            
            WelteBexLogHelper.Log.InfoFormat("Sending device initialisation messages to {0}.", m.DeviceIdentifier);
            // Init messages are sent whether or not the application type had to change.
            ZalroniaSiteMessageHelper.PerformDeviceInit(m.DeviceIdentifier, dc, mc, IsAResendAfterAPurge);
        }

        /// <summary>
        /// Each run either skips a duplicate Guid, stops at a missing order item, or creates
        /// exactly one new material job. The vehicle and driver are created and saved before either
        /// check, so they stay saved even when no job is made.
        /// </summary>
        public static void Zalronia_ZalroniaSite_MaterialTicket(Zalronia_ZalroniaSite_MaterialTicket m, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Fixed at one load, so the single job item always has Qty 1.
            int noOfLoads = 1;

            WelteBexLogHelper.Log.InfoFormat("Processing MaterialTicket message. TicketNo: {0} TicketGuid: {1}", m.TicketNo, m.TicketGuid);
            // The dump reports signature and photo data only as byte lengths, so image bytes never
            // reach the log.
            WelteBexLogHelper.Log.Info(GetMaterialTicketMessageAsString(m));

            // A missing haulier leaves a new vehicle without a supplier and sends an empty haulier
            // code to the job.
            var haulier = dc.Suppliers.FirstOrDefault(s => s.Id == m.HaulierId);

            // BEGIN VEHICLE
            var vehicle = dc.Vehicles.FirstOrDefault(v => v.Id == m.VehicleId || v.Registration == m.VehicleRegistration);

            if (vehicle == null)
            {
                WelteBexLogHelper.Log.InfoFormat("Creating new vehicle. Registration: {0}", m.VehicleRegistration);
                vehicle                  = new Vehicle();
                vehicle.Created          = DateTime.Now;
                vehicle.LastModified     = DateTime.Now;
                vehicle.LastModifiedUser = m.Username;
                vehicle.Registration     = m.VehicleRegistration;
                vehicle.IsMobile         = true;
                // The "d" format gives the enum's numeric value as text, and this is then parsed
                // to the int stored on the vehicle.
                vehicle.MessagingSystem  = Convert.ToInt32(MessagingSystem.MobileMessaging.ToString("d"));

                if (haulier != null)
                    vehicle.SupplierId     = haulier.Id;

                dc.Vehicles.InsertOnSubmit(vehicle);
                // Saving here gives the vehicle its database id, which the broadcast and the later
                // schedule lookup both need.
                dc.SubmitChanges();

                WelteBexLogHelper.Log.InfoFormat("Sending new vehicle to all devices. VehicleId: {0} Registration: {1}", vehicle.Id, vehicle.Registration);
                Common.External.ExternalZalroniaLiveHelper.SendVehicles(vehicle.Id, dc, mc);
            }

            // Kept for the vehicle schedule lookup near the end, which uses this id rather than
            // the job's registration.
            int vehicleid = vehicle.Id;
            // END VEHICLE

            // BEGIN DRIVER

            var driver = dc.Drivers.FirstOrDefault(d => d.Id == m.DriverId || d.Name == m.DriverName);

            if (driver == null)
            {
                WelteBexLogHelper.Log.InfoFormat("Creating new driver. Name: {0}", m.DriverName);
                driver                  = new Driver();
                driver.Created          = DateTime.Now;
                driver.CreatedBy        = m.Username;
                driver.LastModified     = DateTime.Now;
                driver.LastModifiedUser = m.Username;
                driver.Name             = m.DriverName;
                driver.Internal         = false;

                dc.Drivers.InsertOnSubmit(driver);
                // Saved before SendDrivers so the new driver id exists when it is broadcast.
                dc.SubmitChanges();

                WelteBexLogHelper.Log.InfoFormat("Sending new driver to all devices. DriverId: {0} Name: {1}", driver.Id, driver.Name);
                Common.External.ExternalZalroniaLiveHelper.SendDrivers(driver.Id, dc, mc);
            }
            // END DRIVER

            bool ticketExists = (dc.MaterialJobs.Where(j => !string.IsNullOrEmpty(m.TicketGuid) && j.Guid == m.TicketGuid)).Any();

            // A duplicate Guid is only logged. No job is made, and the order is not broadcast
            // again.
            if(ticketExists)
            {
                WelteBexLogHelper.Log.WarnFormat("A material job already exists with Guid {0}. This message has not been processed. The job has not been updated.", m.TicketGuid);
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("Creating MaterialJob. TicketNo: {0} Date: {1}", m.TicketNo, m.Date);
            
                // BEGIN MATERIALJOB
                if (!string.IsNullOrEmpty(m.TicketNo))
                {
                    var job = dc.MaterialJobs.Where(j => j.TicketNo == m.TicketNo).ToList();
                    if ((job.Count > 0))
                    {
                        long[] jobIds = job.Select(j => j.Id).ToArray();
                        string commaList = string.Join(",", jobIds);
                        WelteBexLogHelper.Log.WarnFormat("TicketNo {0} is already used on JobId(s) {1}. This ticket will be inserted as a new job with the same ticket number.", m.TicketNo, commaList);
                    }
                }

                var orderItem = dc.MaterialOrderItems.FirstOrDefault(i => i.Id == m.MaterialOrderItemId);

                // A missing order item is logged and the ticket is not processed further.
                if (orderItem == null)
                {
                    // Returning here also skips the order broadcast below.
                    WelteBexLogHelper.Log.WarnFormat("Unable to process ticket. MaterialOrderItemId {0} does not exist.", m.MaterialOrderItemId);
                    return;
                }

                var items = new System.Collections.Generic.List<MaterialJobHelper.JobItem>();
                // A missing product on the order item gives an empty description and code, not a
                // failure.
                items.Add(new MaterialJobHelper.JobItem
                {
                    MaterialOrderItemId = m.MaterialOrderItemId.GetValueOrDefault()
                    , Product           = orderItem.Product != null ? orderItem.Product.Description : ""
                    , ProductCode       = orderItem.Product != null ? orderItem.Product.Code : ""
                    , Qty               = Convert.ToDecimal(noOfLoads)
                });

                // Sent to the job helper as formatted text, or as an empty string when the ticket
                // has no date.
                String date = (m.Date.HasValue) ? m.Date.Value.ToString("yyyy-MM-dd HH:mm:ss") : "";

                // A null jobId asks the helper to create a new job, already Complete, on account.
                // Vehicle and driver are sent empty here and are set on the stored row afterwards.
                long? jobId = MaterialJobHelper.CreateUpdateJob(
                            paymentMethodType:      PaymentMethodType.Account
                        ,   jobId:                  null
                        ,   orderId:                orderItem.MaterialOrderId
                        ,   ticketNo:               m.TicketNo
                        ,   ticketGuid:             m.TicketGuid
                        ,   items:                  items
                        ,   status:                 JobStatusType.Complete
                        ,   date:                   date
                        ,   shortNotes:             ""
                        ,   notes:                  ""
                        ,   vehicle:                ""
                        ,   loadSize:               orderItem.MaterialOrder.LoadSize
                        ,   qty:                    null
                        ,   tax:                    null
                        ,   nett:                   null
                        ,   vatt:                   null
                        ,   total:                  null
                        ,   minMaxPriceAdjusted:    false
                        ,   outletCode:             m.OutletCode
                        ,   haulierCode:            haulier != null ? haulier.Code : ""
                        ,   user:                   m.Username
                        ,   custOrderNo:            orderItem.CustomerOrderNo
                        ,   vehicleTypeCode:        null
                        ,   haulierRef:             ""
                        ,   driver:                 ""
                        ,   driverId:               null
                        ,   dc:                     dc
                        ,   priceBandingId:         null
                        );

                // The job is loaded again by the returned id. If it is not found, all job updates
                // below are skipped, but the order is still broadcast.
                MaterialJob storedJob = dc.MaterialJobs.FirstOrDefault(a => a.Id == jobId);

                if (storedJob != null)
                {
                    // The audit text names the device only by the last four characters of its
                    // identifier.
                    var logResult = string.Format("Material Job Ticket No {0} created by MOBILE SITE handheld dId '{1}' using Guid message {2} ", storedJob.TicketNo, FenbeNia.Messaging.MobileDeviceHelper.GetDeviceIdentifierLast4Chars(m.DeviceIdentifier), m.TicketGuid);
                    LoggedDataHelper.Log(LogAction.Create, logResult, Convert.ToInt32(m.AccountId), Convert.ToInt32(m.AddressId), storedJob.Id.ToString(), LogType.MaterialJob, m.DriverName, dc, false);

                    //Set jobs times.
                    var direction = (orderItem.Outlet != null && orderItem.Outlet.ActivityCode != null) ? Common.Lookups.ActivityCodeHelper.GetDirectionFromActivityCode(orderItem.Outlet.ActivityCode.Code) : null;
                    // Outbound jobs use the site times as delivery times. Inbound jobs use them as
                    // collection times, with the off-site time starting the route to delivery.
                    if (direction == Zalronia.Core.Modules.Weighbridge.Direction.OutBound)
                    {
                        storedJob.TimeOnDeliverSite             = m.TimeOnSite;
                        storedJob.TimeDelivered                 = m.TimeOffSite;
                    }
                    else if (direction == Zalronia.Core.Modules.Weighbridge.Direction.InBound)
                    {
                        storedJob.TimeOnCollectSite             = m.TimeOnSite;
                        storedJob.TimeOnRouteToDeliver          = m.TimeOffSite;
                    }
                    storedJob.TimeComplete                      = m.TimeOffSite;

                    if (m.UserSignatureData != null)
                        storedJob.FromEmployeeSignature = ImageHelper.RemoveTransparency(m.UserSignatureData);
                    storedJob.FromEmployeeSignatureSignedBy     = m.UserSignedBy;


                    if (m.DriverSignatureData != null)
                        storedJob.FromOtherSignature            = ImageHelper.RemoveTransparency(m.DriverSignatureData);
                    storedJob.FromOtherSignatureSignedBy        = m.DriverSignedBy;

                    // job_haulierOrderNo is obsolete from v6.0.  Use job_haulierRef instead.                    
                    if (haulier != null)
                        storedJob.HaulierIdSetOnVehicleAssign   = haulier.Id;
                    // The ticket's incoming reference becomes the job's haulier reference.
                    storedJob.HaulierRef                        = m.IncomingReferenceNumber;

                    storedJob.Vehicle                           = m.VehicleRegistration;
                    // With the setting off, the source is set to MobileSite and StatusMobile is
                    // left as the job helper set it.
                    if (FenbeNia.VehicleScheduleHelperSettings.GetSettingsInstance(false, dc).ShowMobileSiteJobsOnMaterialHandhelds)
                    {
                        // This looks up by the registration on the ticket, so it can find a
                        // different vehicle from the one resolved earlier by id.
                        Vehicle mobileVehicle = Common.VehicleHelper.GetVehicleFromReg(storedJob.Vehicle, dc);
                        
                        if (mobileVehicle != null && mobileVehicle.IsMobile)
                        {
                            if (direction == Zalronia.Core.Modules.Weighbridge.Direction.OutBound)
                            {
                                //Do not schedule, just set status to link to the mobile site handheld.
                                storedJob.Source = Zalronia.Core.MaterialJobSources.MobileSite.ToInt32();
                                storedJob.StatusMobile = Common.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete.ToInt32();
                            }
                            else
                            {
                                // This branch covers inbound jobs and jobs with no direction. Only
                                // a vehicle with ScheduleMaterials set is marked for weighbridge
                                // scheduling.
                                if (mobileVehicle.ScheduleMaterials)
                                {
                                    storedJob.Source = Zalronia.Core.MaterialJobSources.MobileWeighbridgeScheduled.ToInt32();
                                    storedJob.StatusMobile = Common.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver.ToInt32();
                                }
                                else
                                {
                                    storedJob.Source = Zalronia.Core.MaterialJobSources.MobileSite.ToInt32();
                                    storedJob.StatusMobile = Common.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete.ToInt32();
                                }
                            }
                        }
                        else
                        {
                            storedJob.Source = Zalronia.Core.MaterialJobSources.MobileSite.ToInt32();
                            storedJob.StatusMobile = Common.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete.ToInt32();
                        }
                    }
                    else
                        storedJob.Source = Zalronia.Core.MaterialJobSources.MobileSite.ToInt32();
                    //End of if setting is on.

                    storedJob.Driver                            = m.DriverName;

                    // Job fields are saved before the images, which go to the separate
                    // ZalroniaStore database with their own context.
                    dc.SubmitChanges();

                    // SAVE IMAGES

                    if (null != m.Photo1 || null != m.Photo2)
                    {
                        // The ZalroniaStore context is opened only when at least one photo came
                        // with the ticket.
                        ZalroniaStoreDatabase.ZalroniaStoreDataContext ds = DatabaseHelper.GetZalroniaStoreDataContext();

                        if (null != m.Photo1)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Saving Photo1 in ZalroniaStore database. JobId: {0}", storedJob.Id);
                            // Each image is stored against the job id under the name "Photo1" or
                            // "Photo2".
                            ImageHelper.AddImage("Photo1", "", storedJob.Id, m.Photo1, Zalronia.Core.StoreType.Job_Image, m.Username, ds);
                        }

                        if (null != m.Photo2)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Saving Photo2 in ZalroniaStore database. JobId: {0}", storedJob.Id);
                            ImageHelper.AddImage("Photo2", "", storedJob.Id, m.Photo2, Zalronia.Core.StoreType.Job_Image, m.Username, ds);
                        }
                    }

                }
                // END MATERIALJOB

                WelteBexLogHelper.Log.InfoFormat("Sending items on MaterialOrderId {0} to all ZalroniaSite devices.", orderItem.MaterialOrderId);
                // The order is sent again after the job is made, so devices get its current items.
                // This happens even when the stored job could not be loaded.
                FenbeNia.External.ExternalMaterialOrderHelper.SendMaterialOrder(orderItem.MaterialOrderId, dc, mc);

                // Only jobs marked MobileWeighbridgeScheduled above reach scheduling.
                if (storedJob != null && storedJob.Source == Zalronia.Core.MaterialJobSources.MobileWeighbridgeScheduled.ToInt32())
                {
                    var modules = ConfigHelper.GetInstalledModules(dc);

                    // The schedule is looked up for today's date, not the ticket date.
                    VehicleSchedule schedule = Common.VehicleScheduleHelper.GetVehicleScheduleForVehicleAndDate(vehicleid, DateTime.Today, dc);
                    Common.OperationsHelper.JobScheduleOut scheduled = null;


                    if (schedule != null)
                    {
                        scheduled = Common.OperationsHelper.ScheduleJob(storedJob.Id, schedule.Id, OperationJobType.MaterialJob, storedJob.TippOutletId, false, null, null, m.Username, false, false, dc, mc, false);
                    }

                    // When the vehicle has no schedule today or the job was not assigned, the job
                    // falls back to MobileSite and Complete, as if it had never been marked for
                    // scheduling.
                    if (scheduled == null || !scheduled.Assigned)
                    {
                        //It was not scheduled succsfully.
                        storedJob.Source = Zalronia.Core.MaterialJobSources.MobileSite.ToInt32();
                        storedJob.StatusMobile = Common.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete.ToInt32();
                    }
                }

            }
        }

        /// <summary>
        /// Builds one "Name: value" line per field, each ending in CRLF. Null values format as
        /// empty text, and byte arrays appear only as their length, or 0 when null.
        /// </summary>
        private static string GetMaterialTicketMessageAsString(Zalronia_ZalroniaSite_MaterialTicket m)
        {
            var sb = new StringBuilder();
            var fs = "{0}: {1}\r\n";
            sb.AppendFormat(fs, "TicketNo", m.TicketNo);
            sb.AppendFormat(fs, "Date", m.Date);
            sb.AppendFormat(fs, "Username", m.Username);
            sb.AppendFormat(fs, "VehicleId", m.VehicleId);
            sb.AppendFormat(fs, "VehicleRegistration", m.VehicleRegistration);
            sb.AppendFormat(fs, "HaulierId", m.HaulierId);
            sb.AppendFormat(fs, "IncomingReferenceNumber", m.IncomingReferenceNumber);
            sb.AppendFormat(fs, "LocationId", m.LocationId);
            sb.AppendFormat(fs, "OutletId", m.OutletId);
            sb.AppendFormat(fs, "OutletCode", m.OutletCode);
            sb.AppendFormat(fs, "AccountId", m.AccountId);
            sb.AppendFormat(fs, "AccountNo", m.AccountNo);
            sb.AppendFormat(fs, "AddressId", m.AddressId);
            sb.AppendFormat(fs, "AddressNo", m.AddressNo);
            sb.AppendFormat(fs, "MaterialOrderItemId", m.MaterialOrderItemId);
            sb.AppendFormat(fs, "DriverId", m.DriverId);
            sb.AppendFormat(fs, "DriverName", m.DriverName);
            sb.AppendFormat(fs, "TimeOnSite", m.TimeOnSite);
            sb.AppendFormat(fs, "TimeOffSite", m.TimeOffSite);
            sb.AppendFormat(fs, "DriverSignedBy", m.DriverSignedBy);
            sb.AppendFormat(fs, "DriverSignatureDate Length", (m.DriverSignatureData != null) ? m.DriverSignatureData.Length : 0);
            sb.AppendFormat(fs, "UserSignedBy", m.UserSignedBy);
            sb.AppendFormat(fs, "UserSignatureData Length", (m.UserSignatureData != null) ? m.UserSignatureData.Length : 0);
            sb.AppendFormat(fs, "Photo1 Length", (m.Photo1 != null) ? m.Photo1.Length : 0);
            sb.AppendFormat(fs, "Photo2 Length", (m.Photo2 != null) ? m.Photo2.Length : 0);
            sb.AppendFormat(fs, "Notes", m.Notes);

            return sb.ToString();
        }
    }
}
