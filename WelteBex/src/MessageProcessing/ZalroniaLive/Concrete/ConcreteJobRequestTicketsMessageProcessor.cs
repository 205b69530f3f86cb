/*
 * Answers a mobile device's request for its concrete tickets. It finds the non-deleted device and
 * checks that the requested vehicle exists and is not deleted. Then it walks that vehicle's active
 * schedules from today onward. For each schedule it gathers the open ready-mix and material jobs,
 * logs them, builds a ticket list through ConcreteTicketListHelper and sends it to the device
 * through MobileDeviceHelper, so one request can produce several messages. An unknown device, or a
 * missing or deleted vehicle, ends the request with only a log entry.
 */
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Concrete;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive.Concrete
{
    public class ConcreteJobRequestTicketsMessageProcessor
    {
        /// <summary>
        /// Raw status value that both job filters below treat as open, alongside Pending, EnRoute
        /// and InProgress.
        /// </summary>
        private const int ScheduledJobStatus = 3;

        internal static void Zalronia_ZalroniaLiveConcreteJob_Mobile_RequestTickets(
            Zalronia_ZalroniaLiveConcrete_Mobile_RequestTickets message,
            ZalroniaDataContext dc,
            ZalroniaStoreDataContext dcImage,
            FenbeNia.Messaging.ZalroniaMessageContext mc)
        {
            // Deleted devices are treated as unknown; if several non-deleted rows share the
            // identifier, FirstOrDefault takes the first.
            MobileDevice device = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == message.DeviceIdentifier && d.Deleted == false);
            if (device != null)
            {
                // SingleOrDefault throws if more than one vehicle has this Id. A missing vehicle
                // and a deleted vehicle are checked separately so that each gets its own warning.
                var requestedVehicle =
                        dc.Vehicles.SingleOrDefault(v => v.Id == message.VehicleId);
                if (requestedVehicle == null)
                {
                    WelteBexLogHelper.Log.WarnFormat(
                        "The device is requesting concrete jobs for a vehicle which does not exist. VehicleId: {0}",
                        message.VehicleId);
                    return;
                }

                if (requestedVehicle.Deleted)
                {
                    WelteBexLogHelper.Log.WarnFormat(
                        "The device is requesting concrete jobs for a deleted vehicle. VehicleId: {0} Registration: {1}",
                        requestedVehicle.Id,
                        requestedVehicle.Registration);
                    return;
                }

                // A mismatch only warns: tickets are still sent for the requested vehicle, not for
                // the one the device is linked to. device.Vehicle may be null even when VehicleId
                // has a value, hence the empty registration fallback.
                if (device.VehicleId.HasValue && device.VehicleId != requestedVehicle.Id)
                {
                    string deviceVehicleRegistration = device.Vehicle != null ? device.Vehicle.Registration : "";
                    WelteBexLogHelper.Log.WarnFormat("The device is requesting concrete jobs for a different vehicle to the one it last logged in as. The device is requesting tickets for VehicleId {0} ({1}) but it is associated with VehicleId {2} ({3}).",
                        requestedVehicle.Id, requestedVehicle.Registration, device.VehicleId, deviceVehicleRegistration);
                }

                WelteBexLogHelper.Log.InfoFormat("Sending concrete jobs for VehicleId {0} ({1}) to device {2}.",
                    requestedVehicle.Id, requestedVehicle.Registration, device.DeviceIdentifier);

                // Date is compared with DateTime.Today, so today's schedule and later ones are
                // included and earlier ones are skipped. The query is deferred and runs when the
                // foreach starts.
                var schedulesToProcess =
                    dc.VehicleSchedules.Where(
                        s =>
                            s.VehicleId == requestedVehicle.Id && s.Date >= System.DateTime.Today && s.Active);
                foreach (var schedule in schedulesToProcess)
                {
                    // Both lists keep only non-deleted jobs whose status is Pending,
                    // ScheduledJobStatus, EnRoute or InProgress. A material job must also have at
                    // least one non-deleted item whose product has an RMC product with an
                    // aggregate type set. A material job without such an item is never sent.
                    var rmcJobs = schedule.RMCJobs.Where(s => !s.Deleted && (s.Status == (int)Zalronia.Core.JobStatusType.Pending || s.Status == ScheduledJobStatus || s.Status == (int)Zalronia.Core.JobStatusType.EnRoute || s.Status == (int)Zalronia.Core.JobStatusType.InProgress)).ToList();
                    var materialJobs = schedule.MaterialJobs.Where(s => !s.Deleted && (s.Status == (int)Zalronia.Core.JobStatusType.Pending || s.Status == ScheduledJobStatus || s.Status == (int)Zalronia.Core.JobStatusType.EnRoute || s.Status == (int)Zalronia.Core.JobStatusType.InProgress) && s.MaterialJobItems.Any(a => !a.Deleted && a.Product != null && a.Product.RMCProduct != null && a.Product.RMCProduct.AggregateTypeId != null)).ToList();
                    // A schedule with neither kind of job sends nothing, so the device never
                    // receives an empty list for it.
                    if (rmcJobs.Count > 0 || materialJobs.Count > 0)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Sending Concrete Jobs for vehicle {0} on {1:dd/MM/yyyy} to device {2}. (VehicleScheduleId: {3})",
                            requestedVehicle.Registration, schedule.Date, device.DeviceIdentifier, schedule.Id);
                        foreach (var rmcJob in rmcJobs)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Sending Concrete Job: RMCJobId {0}. TicketNo: {1}. Date: {2}", rmcJob.Id, rmcJob.TicketNo, rmcJob.Date);
                        }
                        foreach (var materialJob in materialJobs)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Sending Concrete Job: MaterialJobId {0}. TicketNo: {1}. Date: {2}", materialJob.Id, materialJob.TicketNo, materialJob.Date);
                        }

                        // The list is built and sent per schedule. For example, a vehicle with
                        // open jobs on three scheduled dates gets three separate ticket list
                        // messages.
                        Zalronia_ZalroniaLiveConcreteJob_Server_TicketList ticketsList = ConcreteTicketListHelper.CreateTicketListMessage(rmcJobs, materialJobs, dc);
                        MobileDeviceHelper.SendMessageToDevice(ticketsList, device.DeviceIdentifier, dc, mc);

                    }
                }
            }
            else
            {
                WelteBexLogHelper.Log.InfoFormat("Unknown DeviceIdentifier '{0}'. No device was found with this id.", message.DeviceIdentifier);
            }
        }
    }
}
