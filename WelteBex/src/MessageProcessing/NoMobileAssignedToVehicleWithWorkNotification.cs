/*
 * Composes an HTML notice when a handheld login leaves a vehicle with no handheld. It lists that
 * vehicle's last login, when it was logged out, by which user and from which handheld, followed by
 * today's schedule for the vehicle. The message goes to each user named in the comma-separated
 * mobileLogonLeavesAVehicleWithWorkTodayAndNohandheldUsers setting, one notification per
 * recipient. The warning row is part of the template itself, so every message sent carries it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using FenbeNia;
using Zalronia.DataBase;
using Zalronia.Core;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    public class NoMobileAssignedToVehicleWithWorkNotification
    {
        /// <summary>
        /// Despite its name this is the finished warning row, not a marker; it is joined into the
        /// template constant at compile time.
        /// </summary>
        const string TagWarning = @"<tr><td colspan='3'>WARNING !! - Logged Out Vehicle Has Scheduled Work Today</td></tr>";
        /// <summary>
        /// The schedule marker; the template appends it just before the closing table tag.
        /// </summary>
        const string TagPreviousVehicleScheduleForToday = "@PreviousVehicleScheduleForToday";
        const string TemplatePreviousVehicleScheduleForToday = "<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>";
        const string TemplateWarning = "<tr><td colspan='3'>{0}</td></tr>";

        const string TemplateNoMobileAssignedToVehicleWithWorkNotification = @"<table class='genericTable'>" +
                TagWarning +
                   @"      <tr><td colspan='2'>Vehicle's Last Login:</td><td>@LastLoggedOnTimePreviousVehicle</td></tr>
                      <tr><td colspan='2'>Logged Out At:</td><td>@NewVehicleLoggedOnTime</td></tr>
                      <tr><td colspan='2'>Removed By User:</td><td>@NewLoggedOnUser</td></tr>
                      <tr><td colspan='2'>Handheld Was:</td><td>@DeviceIdentifier</td></tr>" +
                    @TagPreviousVehicleScheduleForToday + "</table>";

        /// <summary>
        /// Null becomes an empty string through Convert.ToString before HTML encoding, so a null
        /// user or device leaves its cell blank.
        /// </summary>
        private static string Encode(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

        /// <summary>
        /// PreviousLoggedOnVehicleRegistration appears only in the title, where it is inserted
        /// without Encode.
        /// </summary>
        public static void Send_AHandheldLogin_CreatedNoMobileAssignedToVehicleWithWork(
            DateTime? NewVehicleLoggedOnTime,
            string NewLoggedOnUser,   //Logged on user
            string DeviceIdentifier,  //current device
            string PreviousLoggedOnVehicleRegistration,  //previous logged onvehicle
            int PreviousLoggedOnVehicleId,  //previous logged onvehicle
            DateTime? PreviousVehicleLastLoggedOnTime, //last logged on time for Vehicle Check Event
           ZalroniaDataContext dc)
        {

            //build the lines for the schedule
            StringBuilder PreviousVehicleScheduleForToday = new StringBuilder();
            // Looks up the previous vehicle's schedule for today with the optional filter
            // arguments left null.
            List<VehicleScheduleHelper.ScheduleItem> PreviousVehicleWork = VehicleScheduleHelper.GetScheduledItemsForVehicleOnADate(
                                                                                PreviousLoggedOnVehicleId,   //vehicleId
                                                                                DateTime.Today,      //scheduleDate
                                                                                (OperationJobType?)null,  //dayOffSchedule
                                                                                (int?)null,   //dayOfWeekAsInt
                                                                                (List<int>)null, //liftIdList
                                                                                dc,
                                                                                false);

            // A null schedule gives the no-work line. A non-null but empty schedule gives no rows.
            if (PreviousVehicleWork != null)
            {
                // The Scheduled Work header row is written only when at least one item exists.
                if (PreviousVehicleWork.Count > 0)
                    PreviousVehicleScheduleForToday.Append("<tr><td colspan='3'>Scheduled Work</td></tr>");
                foreach (VehicleScheduleHelper.ScheduleItem si in PreviousVehicleWork)
                {
                    // Rows are dated from NewVehicleLoggedOnTime, or from today's schedule date when
                    // that value is null.
                    PreviousVehicleScheduleForToday.AppendFormat(TemplatePreviousVehicleScheduleForToday,
                                                                        (NewVehicleLoggedOnTime ?? DateTime.Today).ToShortDateString(),
                                                                        Encode(si.JobTypeString),
                                                                        Encode(si.TicketNo));
                }
            }
            else
            {
                PreviousVehicleScheduleForToday.Append("<tr><td colspan='3'>No Work Scheduled For This Vehicle Today</td></tr>");
            }

            // ps is empty only when the schedule is an empty list, and then nothing is sent.
            // Otherwise whether anything is sent depends on the recipient setting.
            string ps = PreviousVehicleScheduleForToday.ToString() ?? "";
            if (ps.Length > 0)
            {

                // Recipients come from the comma-separated setting; an empty list means nothing is
                // sent even when ps has content.
                var Recipients = StringHelper.ConvertToList(SettingsHelper.LoadSetting("mobileLogonLeavesAVehicleWithWorkTodayAndNohandheldUsers", dc), ',');
                if (Recipients.Any())
                {
                    string MessageBody = TemplateNoMobileAssignedToVehicleWithWorkNotification.Clone().ToString();
                    // A vehicle registered "XY01" gives the title "No Mobile Logged Onto Vehicle
                    // XY01".
                    string NotificationTitle = string.Format("No Mobile Logged Onto Vehicle {0}", PreviousLoggedOnVehicleRegistration);
                    
                    // Both times are inserted unencoded with their default formatting, and a null
                    // time leaves its cell empty.
                    MessageBody = MessageBody.Replace("@LastLoggedOnTimePreviousVehicle", PreviousVehicleLastLoggedOnTime != null ? PreviousVehicleLastLoggedOnTime.Value.ToString() : "");
                    MessageBody = MessageBody.Replace("@NewVehicleLoggedOnTime", NewVehicleLoggedOnTime != null ? NewVehicleLoggedOnTime.ToString() : "");
                    MessageBody = MessageBody.Replace("@NewLoggedOnUser", Encode(NewLoggedOnUser));
                    MessageBody = MessageBody.Replace("@DeviceIdentifier", Encode(DeviceIdentifier));
                    // Schedule rows were already encoded where they were built, so ps is inserted
                    // as it is.
                    MessageBody = MessageBody.Replace(TagPreviousVehicleScheduleForToday, ps); //schedule for prior

                    MessageBody = MessageBody.Replace(TagWarning, string.Format(TagWarning));

                    // Each recipient gets an identical notification of the no-handheld-with-work
                    // type.
                    foreach (string Recipient in Recipients)
                    {
                        NotificationHelper.Add(NotificationType.MobileDevice_MobileLogonCausesVehicleToHaveNoHandheldButHasWork, DeviceIdentifier, (DateTime?)null, NotificationTitle, MessageBody, Recipient, NewLoggedOnUser, dc);
                    }
                }

            }
        }



    }
}
