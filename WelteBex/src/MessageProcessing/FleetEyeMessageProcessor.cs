/*
 * Applies a vehicle-check-completed message to the matching vehicle record: the registration is
 * matched with spaces ignored, and the vehicle's last handheld check time only ever moves forward.
 * Missing fields or an unknown vehicle are logged as warnings and leave the data unchanged.
 */
using FenbeNia.Messaging.DeviceFleet.FleetEye;
using System;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia.Messaging;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    public class FleetEyeMessageProcessor
    {
        public static void FleetEye_VehicleCheckCompleted(FleetEye_VehicleCheckCompleted m, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            WelteBexLogHelper.Log.InfoFormat("Updating details from FleetEye vehicle check. VehicleRegistration: {0} CompletedTimestamp: {1}", m.VehicleRegistration, m.CompletedTimestamp);

            if (m.CompletedTimestamp != null && !string.IsNullOrWhiteSpace(m.VehicleRegistration))
            {
                string vehicleRegistration = m.VehicleRegistration.Replace(" ", ""); //create a version of the registration without spaces

                // Spaces are stripped on both sides, so "AB12 CDE" in the message matches
                // "AB12CDE" as stored; only non-deleted vehicles count and the first match is
                // used.
                var vehicle = dc.Vehicles.Where(v => v.Deleted == false && v.Registration.Replace(" ", "") == vehicleRegistration).FirstOrDefault();

                if (vehicle != null)
                {
                    // A null stored time becomes DateTime.MinValue, so any timestamp wins; a
                    // timestamp equal to the stored one is not newer and takes the else branch.
                    if ( m.CompletedTimestamp > (vehicle.HandheldLastVehicleCheckComplete??default(DateTime)) )
                    {
                        WelteBexLogHelper.Log.InfoFormat("Setting Vehicle.HandheldLastVehicleCheckComplete to {0}", m.CompletedTimestamp);
                        vehicle.HandheldLastVehicleCheckComplete = m.CompletedTimestamp;
                    }
                    else
                    {
                        WelteBexLogHelper.Log.InfoFormat("The vehicle already has a more recent vehicle check time recorded. Vehicle.HandheldLastVehicleCheckComplete = {0} FleetEye_VehicleCheckCompleted.CompletedTimestamp = {1}", vehicle.HandheldLastVehicleCheckComplete, m.CompletedTimestamp);
                    }
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("Vehicle registration '{0}' was not found in Zalronia.", vehicleRegistration);
                }
            }
            else
            {
                WelteBexLogHelper.Log.WarnFormat("The VehicleRegistration or CompletedTimestamp was not specified in the message. Both are required in order to update the Vehicle.HandheldLastVehicleCheckComplete in Zalronia.");
            }

            // Runs on every path; only the forward-moving timestamp above leaves anything to save.
            dc.SubmitChanges();
        }
    }
}
