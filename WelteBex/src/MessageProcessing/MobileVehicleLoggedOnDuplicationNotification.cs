/*
 * When a handheld logs on to a vehicle that already has other handhelds on it, this builds an HTML
 * email body and queues one notification for each configured recipient. It reads the recipient
 * setting first and does nothing more if that setting is empty. The template is filled in three
 * steps: the new user's name, a block of rows for each device already logged on, and the logged-on
 * vehicle's schedule for today. Each block is built in its own StringBuilder and then swapped in
 * for a single placeholder. The class holds only constants, so calls share no state, and every
 * "Today" comparison uses the local clock through DateTime.Today.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using Zalronia.DataBase;
using System.Collections.Generic;
using Zalronia.Core;
using FenbeNia;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    /// <summary>
    /// Emails the configured users when a logon puts a second or further handheld on the same
    /// vehicle. The email lists each device already logged on and the new vehicle's work for today.
    /// </summary>
    public class MobileVehicleLoggedOnDuplicationNotification
    {

        const string TagWarning = "@TagWarning";
        const string TagPreviousVehicleScheduleForToday = "@PreviousVehicleScheduleForToday";
        const string TagLoggedOnVehiclesScheduleForToday = "@LoggedOnVehiclesScheduleForToday";

        const string TemplateLoggedOnVehiclesScheduleForToday = "<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>";
        const string TemplatePreviousVehicleScheduleForToday = "<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>";
        const string TemplateWarning = "<tr><td colspan='3'>{0}</td></tr>";



        
       
        /// <summary>
        /// This placeholder sits directly in the template. It is replaced once, with all the device
        /// rows built in the loop below.
        /// </summary>
        const string TagExistingLoggedOnDevicesForThisVehicle = "@TagExistingLoggedOnDevicesForThisVehicle";

        /// <summary>
        /// Tags are concatenated into the template, so each Replace below finds exactly one
        /// occurrence.
        /// </summary>
        const string Template_AHandheldLogin_CreatedDuplicateLoggedOnVehicles_Notification =
                @"<table class='genericTable'> 
                    <tr><td colspan='2'>New User Logon:</td><td>@NewLoggedOnUser</td></tr>
                    <tr><td colspan='3'><br /></td></tr>
                    <tr><td colspan='3'>Duplicated Devices</td></tr>" +
                    TagExistingLoggedOnDevicesForThisVehicle +
                    TagLoggedOnVehiclesScheduleForToday + "</table>";

        /// <summary>
        /// User names, device identifiers, ticket numbers and job types pass through here. The
        /// generated time phrases are written without encoding. Convert.ToString turns a null into
        /// an empty string, so a missing value gives an empty cell.
        /// </summary>
        private static string Encode(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }



        /// <summary>
        /// The vehicle registration is used only in the title. The vehicle id selects the schedule,
        /// and the device identifier and new user go into the body and onto each queued
        /// notification.
        /// </summary>
        public static void Send_AHandheldLogin_CreatedDuplicateLoggedOnVehicles_Notifications(
            string NewLoggedOnVehicleRegistration,  //logged on vehicle
            int CurrentLoggedOnVehicleId,  //logged on vehicleId
            DateTime? NewVehicleLoggedOnTime,
            string NewLoggedOnUser,   //Logged on user
            string DeviceIdentifier,  //current device
            IQueryable<MobileDevice> HandheldsWithTheSameVehicleList,  //other devices logged on to this vehicle
            MobileConnectivityStatusHelper.MobileConnectivityStatusResult InboundStatus,   //comms connectivity
        ZalroniaDataContext dc)
        {

            //build the lines for existing logged on devices
            var Recipients = StringHelper.ConvertToList(SettingsHelper.LoadSetting("mobileVehicleLoggedOnDuplicationUsers", dc), ',');
            // The recipients come from the comma-separated mobileVehicleLoggedOnDuplicationUsers
            // setting. If it is empty, nothing happens.
            if (Recipients.Any())
            {
                // NOW is midnight today. It serves only as the schedule date in the lookup.
                DateTime NOW = DateTime.Today;

                // For a registration "AB12", the title reads "Multiple Logons On Vehicle AB12".
                string NotificationTitle = string.Format("Multiple Logons On Vehicle {0}", NewLoggedOnVehicleRegistration);
                // Clone returns the same string instance. Replace returns new strings, so the
                // constant template is never altered.
                string MessageBody = Template_AHandheldLogin_CreatedDuplicateLoggedOnVehicles_Notification.Clone().ToString();
                // This is the only placeholder in the template text besides the two concatenated
                // tags.
                MessageBody = MessageBody.Replace("@NewLoggedOnUser", Encode(NewLoggedOnUser));



                StringBuilder ExistingLoggedOnVehicles = new StringBuilder();
                StringBuilder LoggedOnVehiclesScheduleForToday = new StringBuilder();

                // These are declared outside the loop, so they are reset at the start of each pass
                // to stop one device's text carrying into the next.
                string lastLogin;
                string lastContact;
                foreach (MobileDevice md in HandheldsWithTheSameVehicleList)
                {
                    lastLogin = "";
                    lastContact = "";

                    if (md.LastLoginTime != null)
                    {
                        if (md.LastLoginTime.Value.Date == DateTime.Today)
                        {
                            // The time uses a 24-hour clock. A login at 14:05 today shows "at
                            // 14:05 Today".
                            lastLogin = string.Format("at {0} Today", md.LastLoginTime.Value.ToString("HH:mm"));
                        }
                        else
                        {
                            // The dates are truncated, so the difference is whole days. Yesterday
                            // gives "1 day ago" and four days back gives "4 days ago".
                            var ts = DateTime.Today - md.LastLoginTime.Value.Date;
                            if (ts.TotalDays == 1)
                            {
                                lastLogin = string.Format("{0} day ago", ts.TotalDays);

                            }
                            else
                            {

                                // A date later than today gives a negative count. One day ahead
                                // shows "-1 days ago".
                                lastLogin = string.Format("{0} days ago", ts.TotalDays);
                            }
                        }
                    }
                    else
                    {
                        lastLogin = "Unknown";
                    }

                    //HB Last Contact
                    if (md.HBMQBridgeRequestTimestamp != null)
                    {
                        // The Last Contact column applies the same today, one-day and n-days rules
                        // to HBMQBridgeRequestTimestamp. A null value shows "Unknown".
                        if (md.HBMQBridgeRequestTimestamp.Value.Date == DateTime.Today)
                        {
                            lastContact = string.Format("at {0} Today", md.HBMQBridgeRequestTimestamp.Value.ToString("HH:mm"));
                        }
                        else
                        {
                            var ts = DateTime.Today - md.HBMQBridgeRequestTimestamp.Value.Date;
                            if (ts.TotalDays == 1)
                            {
                                // This is a fixed string, so it matches the wording the login
                                // branch produces for a one-day gap.
                                lastContact = string.Format("1 day ago");
                            }
                            else
                            {

                                lastContact = string.Format("{0} days ago", ts.TotalDays);
                            }
                        }
                    }
                    else
                    {
                        lastContact = "Unknown";
                    }


                    // TemplateWarning is used here only as a plain full-width row that holds the
                    // user name. Each device adds three rows: name, times and device, so two
                    // devices give six rows.
                    ExistingLoggedOnVehicles.AppendFormat(TemplateWarning, Encode(md.UserName));
                    ExistingLoggedOnVehicles.AppendFormat("<tr><td colspan='3'>Last Login: {0}.  Last Contact: {1}</td></tr>", lastLogin, lastContact);
                    ExistingLoggedOnVehicles.AppendFormat("<tr><td colspan='3'>Device: {0}</td></tr>", Encode(md.DeviceIdentifier));
                }
                // The spacer row is added even when the device list is empty.
                ExistingLoggedOnVehicles.Append("<tr><td colspan='3'><br /></td></tr>");


                // This must run before the schedule block is inserted, because both tags sit next
                // to each other and the device rows are built first.
                MessageBody = MessageBody.Replace(TagExistingLoggedOnDevicesForThisVehicle, ExistingLoggedOnVehicles.ToString());


                //build the lines for the schedule
                List<VehicleScheduleHelper.ScheduleItem> WorkTodayLogonVehicle = VehicleScheduleHelper.GetScheduledItemsForVehicleOnADate(
                                                                                        CurrentLoggedOnVehicleId,   //vehicleId
                                                                                        NOW,      //scheduleDate
                                                                                        (OperationJobType?)null,  //dayOffSchedule
                                                                                        (int?)null,   //dayOfWeekAsInt
                                                                                        (List<int>)null, //liftIdList
                                                                                        dc,
                                                                                        false);

                // The "Scheduled Work" header appears only when there is at least one item. A null
                // or empty schedule shows the no-work line instead.
                if (WorkTodayLogonVehicle != null && WorkTodayLogonVehicle.Count > 0)
                {
                    LoggedOnVehiclesScheduleForToday.Append("<tr><td colspan='3'>Scheduled Work</td></tr>");
                    foreach (VehicleScheduleHelper.ScheduleItem si in WorkTodayLogonVehicle)
                    {
                        // Each item becomes one row with the ticket number first, for example
                        // "Ticket: 123 Collection".
                        LoggedOnVehiclesScheduleForToday.AppendFormat("<tr><td colspan='3'>Ticket: {0} {1}</td></tr>", Encode(si.TicketNo), Encode(si.JobTypeString));
                    }
                }
                else
                {
                    LoggedOnVehiclesScheduleForToday.Append("<tr><td colspan='3'>No Work Scheduled For This Vehicle Today</td></tr>");
                }

                // This block always holds at least one row, either the work list or the no-work
                // line, so the schedule section is never blank.
                MessageBody = MessageBody.Replace(TagLoggedOnVehiclesScheduleForToday, LoggedOnVehiclesScheduleForToday.ToString());


                foreach (string Recipient in Recipients)
                {
                    // Every recipient gets an identical body and title. Each notification is
                    // tagged with the new device's identifier and the new user, with a null date
                    // argument.
                    NotificationHelper.Add(NotificationType.MobileDevice_MultipleLogonsForVehicleDetected, DeviceIdentifier, (DateTime?)null, NotificationTitle, MessageBody, Recipient, NewLoggedOnUser, dc);
                }
            }
        }



    }
}
