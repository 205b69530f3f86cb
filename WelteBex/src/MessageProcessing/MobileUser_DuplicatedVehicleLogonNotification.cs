/*
 * Builds a plain-text warning for a vehicle that the handhelds passed in are also logged on to,
 * and queues it as a mobile notification, but only when the duplicatedMobileNotification setting
 * casts to true. The body starts from a template with @-markers. The registration is substituted
 * first, then one line per passed-in device giving its user name and how long ago it last logged
 * in, and finally every @NEWLINE marker becomes a newline. The notification is filtered to the
 * vehicle id and aimed at those devices by identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenbeNia;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using FenbeNia.External;
using Zalronia.Core.MobileNotifications;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    public class MobileUser_DuplicatedVehicleLogonNotification
    {
        private const string NEWLINE = "\n";
        const string Template_MobileDevice_LogonCreatedADuplicateMobileLoggedOnVehicle_Notification = @"@LoggedOnVehicleRegistration@NEWLINE" +
               "Someone else is also logged on to this vehicle@NEWLINE@NEWLINE" +
               "Logged On Users:@NEWLINE@NEWLINE@TagExistingLoggedOnDevicesForThisVehicle" +
               "\nContact The Office For Advice";

        /// <summary>
        /// Must match the marker inside the template exactly, or the user list is never inserted.
        /// </summary>
        const string TagLoggedOnDevicesForThisVehicle = "@TagExistingLoggedOnDevicesForThisVehicle";



        public static void SendMobileDevice_LogonCreatedADuplicateMobileLoggedOnVehicle_Notifications(
            string LoggedOnVehicleRegistration,  //logged on vehicle
            int CurrentLoggedOnVehicleId,  //logged on vehicleId
            DateTime? NewVehicleLoggedOnTime,
            string NewLoggedOnUser,   //Logged on user
            string DeviceIdentifier,  //current device
            IQueryable<MobileDevice> HandheldsWithTheSameVehicleList,  //other devices logged on to this vehicle
            MobileConnectivityStatusHelper.MobileConnectivityStatusResult InboundStatus,   //comms connectivity
            ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {

            //build the lines for existing logged on devices
            var UserInClient = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("duplicatedMobileNotification", dc), false);
            // Nothing is built or queued unless the setting casts to true.
            if (UserInClient)
            {
                

                DateTime NOW = DateTime.Today;

                string MessageBody = Template_MobileDevice_LogonCreatedADuplicateMobileLoggedOnVehicle_Notification.Clone().ToString();
                MessageBody = MessageBody.Replace("@LoggedOnVehicleRegistration", LoggedOnVehicleRegistration);

                StringBuilder ExistingLoggedOnUsers = new StringBuilder();
                StringBuilder TargetedDevices = new StringBuilder();
                // Delimiter is empty for the first device and '|' afterwards, so devices A, B and
                // C become "A|B|C"; with no devices TargetDevices ends up empty and the user
                // section is blank.
                string Delimiter = "";
                foreach (MobileDevice md in HandheldsWithTheSameVehicleList)
                {
                    string lastLogin = "";
                    TargetedDevices.AppendFormat("{0}{1}", Delimiter, md.DeviceIdentifier);
                    Delimiter = "|";

                    if (md.LastLoginTime != null)
                    {
                        // Only calendar dates are compared: a login at 08:15 today shows "at 08:15
                        // Today", one at 23:50 yesterday shows "1 day ago", and one dated three
                        // days back shows "3 days ago".
                        if (md.LastLoginTime.Value.Date == DateTime.Today)
                        {
                            lastLogin = string.Format("at {0} Today", md.LastLoginTime.Value.ToString("HH:mm"));
                        }
                        else
                        {
                            var ts = DateTime.Today - md.LastLoginTime.Value.Date;
                            if (ts.TotalDays == 1)
                            {
                                lastLogin = string.Format("{0} day ago", ts.TotalDays);
                            }
                            else
                            {
                                lastLogin = string.Format("{0} days ago", ts.TotalDays);
                            }
                        }
                    }
                    else
                    {
                        // A device with no recorded login time still gets a line, with "Unknown"
                        // as its login.
                        lastLogin = "Unknown";
                    }

                    ExistingLoggedOnUsers.AppendFormat("{0} Logon: {1}@NEWLINE", md.UserName, lastLogin);

                }


                MessageBody = MessageBody.Replace(TagLoggedOnDevicesForThisVehicle, ExistingLoggedOnUsers.ToString());
                MessageBody = MessageBody.Replace("@NEWLINE", "\n");

                // EqualToAny with a single value limits the notification to the logged-on
                // vehicle's id; User records who logged on, and TargetDevices holds the
                // pipe-joined identifiers built above.
                var mn = new MobileNotification
                {
                        Filters = new List<RemoteNotice.Filter> { NotificationHelper.NewFilter(MobileNotificationFilterAttribute.VehicleId, MobileNotificationAttributeFunction.EqualToAny, CurrentLoggedOnVehicleId.ToString()) },
                        User = NewLoggedOnUser,
                        Title = "Duplicated Logon",
                        Message = MessageBody,
                        NotificationIcon = MobileNotificationIconType.WARNING,
                        TargetDevices = TargetedDevices.ToString()

                };

                ExternalNotificationHelper.AddMobileNotification(mn,dc, mc);
            }


        }

    }
}
