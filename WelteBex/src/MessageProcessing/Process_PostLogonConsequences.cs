/*
 * Runs after a mobile login to reconcile which vehicles are tied to the logging-in device and to
 * send notifications about the outcome. It reads flags from the inbound connectivity status to
 * report duplicate logons and obsolete software. It then clears the device identifier from every
 * other vehicle still linked to this device and recomputes each old vehicle's outbound status
 * without committing. All vehicle changes are committed in one SubmitChanges call. If any result
 * text was gathered, a login log entry is written with the HTML-formatted details appended.
 */
using System;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.Messaging;
using FenbeNia.Reporting;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Messaging.ZalroniaLive;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    public  class Process_PostLogonConsequences
    {



        public static void ProcessPostLogonVehicleAndDeviceCleanUpAndNotifications(Zalronia_ZalroniaLive_Mobile_Login m,
            string DeviceIdentifier, 
            string User, 
            int NewLoggedOnVehicleId, 
            string NewLoggedOnVehicleRegistration, 
            MobileConnectivityStatusHelper.MobileConnectivityStatusResult InboundStatus,
            ZalroniaDataContext dc,
            ZalroniaMessageContext mc)
        {

            // Null when no vehicle has that Id; the duplicate branch reads its login fields with
            // null-conditional access.
            Vehicle newVehicle = dc.Vehicles.FirstOrDefault(l => l.Id == NewLoggedOnVehicleId);

            // Collects one HTML fragment per detected condition; whether it ends up non-blank
            // decides if the extra login log entry is written.
            StringBuilder resultDetails = new StringBuilder();

            // A null status skips both flag checks, but the vehicle clean-up below still runs.
            if (InboundStatus != null)
            {
                if (InboundStatus.Status_IsEnumBitFieldSet(MobileConnectivityStatus.LOGONCreatedADuplicateLoggedOnVehicle))
                {
                    resultDetails.AppendLine("<b>Duplicated Logon</b><br />");

                    // Notification Hook - LOGONCreatedADuplicateLoggedOnVehicle
                    var regKeyWithoutSpaces = NewLoggedOnVehicleRegistration.Replace(" ", "");

                    // Strip spaces so they don't matter.

                    var OtherMobileDevice = FenbeNia.MobileConnectivityStatusHelper.VehiclesOnMobileDevicesList(regKeyWithoutSpaces, newVehicle.Id, dc);

                    // Two notification paths for the same duplicate: the first gets only the data
                    // context, the second also receives the message context mc.
                    MobileVehicleLoggedOnDuplicationNotification.Send_AHandheldLogin_CreatedDuplicateLoggedOnVehicles_Notifications(NewLoggedOnVehicleRegistration, NewLoggedOnVehicleId, newVehicle?.HandheldLastLogin, newVehicle?.HandheldLastLoginUser, DeviceIdentifier, OtherMobileDevice, InboundStatus, dc);
                    MobileUser_DuplicatedVehicleLogonNotification.SendMobileDevice_LogonCreatedADuplicateMobileLoggedOnVehicle_Notifications(NewLoggedOnVehicleRegistration, NewLoggedOnVehicleId, newVehicle?.HandheldLastLogin, newVehicle?.HandheldLastLoginUser, DeviceIdentifier, OtherMobileDevice, InboundStatus, dc, mc);


                }

                if (InboundStatus.Status_IsEnumBitFieldSet(MobileConnectivityStatus.OBSOLETE_SOFTWARE_VERSION))
                {
                    resultDetails.AppendLine("<b>Contact From An Obsolete Handheld</b><br />");
                }






            }


            // Notification Hook - Moved LOGONChangesTheLoggedOnVehicle
            var VehiclesThatTheHHWasLogonTo =
                from v in dc.Vehicles
                where v.HandheldDeviceIdentifier.CompareTo(DeviceIdentifier) == 0 && v.Id != NewLoggedOnVehicleId
                select v;

            // The query matches every vehicle whose HandheldDeviceIdentifier equals this device's
            // identifier, excluding the newly logged-on vehicle; it is read when the loop
            // enumerates it.
            if (VehiclesThatTheHHWasLogonTo != null)
            {
                // The heading is appended once, before any old vehicle is processed.
                resultDetails.AppendLine("<b>Change In Logged On Vehicle</b><br />");

                foreach (Vehicle oldVehicle in VehiclesThatTheHHWasLogonTo)
                {
                    // The notification is sent before the device link is cleared, so it still sees
                    // the old vehicle's current state.
                    MobileVehicleAssignmentChangedNotification.SendHandheldLoginChangesTheLoggedOnVehicleNotifications(NewLoggedOnVehicleRegistration, NewLoggedOnVehicleId, newVehicle.HandheldLastLogin, newVehicle.HandheldLastLoginUser, DeviceIdentifier, oldVehicle.Registration, oldVehicle.Id, oldVehicle.HandheldLastLogin, oldVehicle.HandheldLastLoginUser, InboundStatus, dc);
                    // An empty identifier unlinks the device from the old vehicle; the audit
                    // fields take the login time and driver name from the login message.
                    oldVehicle.HandheldDeviceIdentifier = "";
                    oldVehicle.LastModified = m.LoginTime;
                    oldVehicle.LastModifiedUser = m.DriverName;
                    MobileConnectivityStatusHelper.MobileConnectivityStatusResult outboundStatus;
                    // Recomputes the old vehicle's outbound status through the ref context; the
                    // changes stay pending until the SubmitChanges below.
                    MobileConnectivityStatusHelper.UpdateOutboundConnectivityInfoDoNoDbCommitYet(oldVehicle, ref dc, null, true, out outboundStatus);

                    // An old vehicle left without a device but still holding work gets its own
                    // detail line and notification naming its registration.
                    if (outboundStatus.Status_IsEnumBitFieldSet(MobileConnectivityStatus.NOHANDHELDASSIGNED_BUTVEHICLEHASWORK))
                    {
                        resultDetails.AppendFormat("<b>Vehicle {0} Has No Handheld Assigned But Has Work</b><br />", oldVehicle.Registration);
                        NoMobileAssignedToVehicleWithWorkNotification.Send_AHandheldLogin_CreatedNoMobileAssignedToVehicleWithWork(newVehicle.HandheldLastLogin, newVehicle.HandheldLastLoginUser, DeviceIdentifier, oldVehicle.Registration, oldVehicle.Id, oldVehicle.HandheldLastLogin, dc);
                    }

                }
            }

            // One commit covers every unlinked vehicle and any changes the status helper left
            // pending.
            dc.SubmitChanges();

            // StatusDescription is logged only when an inbound status exists; otherwise an empty
            // string is used.
            WelteBexLogHelper.Log.InfoFormat("ProcessPostLogonVehicleAndDeviceCleanUpAndNotifications {0} {1} {2}", m.DeviceIdentifier, m.VehicleRegistration, InboundStatus==null?"":InboundStatus.StatusDescription);

            if (!String.IsNullOrWhiteSpace(resultDetails.ToString()))
            {


                // Placeholders follow index, not position: {1} is the login time, {4} adds ", At
                // Location" only for a non-blank location name, {5} adds the RoundId only when it
                // has a value, and {8} appends the collected HTML details.
                var logText = string.Format("Mobile Logon at {1}  on Handheld {0}, for Vehicle Reg {2}, for DriverName {3}{4}{5}, for a logon session type of {6}, using software version {7} {8}",
                                           m.DeviceIdentifier, m.LoginTime, m.VehicleRegistration, m.DriverName, !string.IsNullOrWhiteSpace(m.LocationName) ? ", At Location " + m.LocationName : "", m.RoundId.HasValue ? string.Format(", RoundId {0}", m.RoundId) : "", m.SessionType, m.SWVersion, resultDetails.ToString());

                // Recorded as a MobileExtra log entry against the device identifier and the user.
                LoggedDataHelper.Log(LogAction.LoggedLoginSuccessfullyToMobileWmds, logText, null, null, m.DeviceIdentifier, LogType.MobileExtra, User, dc, false);
             

            }

        }

    }
}
