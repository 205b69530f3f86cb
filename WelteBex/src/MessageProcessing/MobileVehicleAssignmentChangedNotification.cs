/*
 * Composes an HTML notice when a handheld login moves from one vehicle to another, and stores one
 * notification per recipient named in the comma-separated
 * mobileVehicleAssignmentChangedNotificationUsers setting; with no recipients nothing is built.
 * The body is a table template whose @-markers are replaced one by one with the login details,
 * then with rows for today's schedule of both the previous and the newly logged-on vehicle. The
 * warning row at the top is chosen last, because it depends on whether the previous vehicle's
 * schedule produced any rows. Text values pass through Encode; the two date values are inserted
 * with their default formatting.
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
    public class MobileVehicleAssignmentChangedNotification
    {
        const string TagWarning = "@TagWarning";
        const string TagPreviousVehicleScheduleForToday = "@PreviousVehicleScheduleForToday";
        const string TagLoggedOnVehiclesScheduleForToday = "@LoggedOnVehiclesScheduleForToday";

        const string TemplateLoggedOnVehiclesScheduleForToday = "<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>";
        /// <summary>
        /// Row format used for the schedule items of both vehicles: date, job type, ticket number
        /// or round.
        /// </summary>
        const string TemplatePreviousVehicleScheduleForToday = "<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>";
        const string TemplateWarning = "<tr><td colspan='3'>{0}</td></tr>";

        const string TemplateHandheldLoginChangesTheLoggedOnVehicleNotification = @"<table class='genericTable'>@TagWarning" +
                    @"<tr><td colspan='2'>New Logged On Vehicle:</td><td>@NewLoggedOnVehicleRegistration</td></tr>
                      <tr><td colspan='2'>Logged On At:</td><td>@NewVehicleLoggedOnTime</td></tr>
                      <tr><td colspan='2'>By User:</td><td>@NewLoggedOnUser</td></tr>
                      <tr><td colspan='2'>On Handheld:</td><td>@DeviceIdentifier</td></tr>
                      <tr><td colspan='2'>Previous User Was:</td><td>@PreviousUserWas</td></tr>
                      <tr><td colspan='2'>Previous Vehicle:</td><td>@OldVehicle</td></tr>
                      <tr><td colspan='2'>Previous Vehicle's Last Login:</td><td>@LastLoggedOnTimePreviousVehicle</td></tr>
                      " +
                    @"<tr><td colspan='3'><br /></td></tr>
                      <tr><td colspan='3'>Previous Vehicle Schedule For Today:</td></tr>
                      <tr><td>Date</td><td >Job Type</td><td >TicketNo/Round</td></tr>@PreviousVehicleScheduleForToday" +
                    @"<tr><td colspan='3'><br /></td></tr>
                      <tr><td colspan='3'>Logged On Vehicle's Schedule For Today:</td></tr>
                      <tr><td>Date</td><td >Job Type</td><td >TicketNo/Round</td></tr>@LoggedOnVehiclesScheduleForToday" +
                    @"</table>";

        /// <summary>
        /// Convert.ToString turns null into an empty string, so a null argument leaves its cell
        /// empty; HtmlEncode then escapes markup, e.g. "A&amp;B &lt;x&gt;" becomes "A&amp;amp;B
        /// &amp;lt;x&amp;gt;".
        /// </summary>
        private static string Encode(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }



        public static void SendHandheldLoginChangesTheLoggedOnVehicleNotifications(
            string NewLoggedOnVehicleRegistration,  //logged on vehicle
            int CurrentLoggedOnVehicleId,  //logged on vehicleId
            DateTime? NewVehicleLoggedOnTime,
            string NewLoggedOnUser,   //Logged on user
            string DeviceIdentifier,  //current device
            string PreviousLoggedOnVehicleRegistration,  //previous logged onvehicle
            int PreviousLoggedOnVehicleId,  //previous logged onvehicle
            DateTime? PreviousVehicleLastLoggedOnTime, //last logged on time for Vehicle Check Event
            string PreviousUserWas,  //previousUser
            MobileConnectivityStatusHelper.MobileConnectivityStatusResult InboundStatus,   //comms connectivity
            ZalroniaDataContext dc)
        {
            // Recipients are the comma-separated entries of the setting; when the list is empty
            // the method returns without building anything.
            var Recipients = StringHelper.ConvertToList(SettingsHelper.LoadSetting("mobileVehicleAssignmentChangedNotificationUsers", dc), ',');
            if (Recipients.Any())
            {
                // Today's date at midnight, used as the schedule date for both lookups and as the
                // date column of the logged-on vehicle's rows.
                DateTime NOW = DateTime.Today;

                string NotificationTitle = string.Format("A Mobile Vehicle Assignment Changed");

                // Each Replace returns a new string, so MessageBody is reassigned after every
                // substitution.
                string MessageBody = TemplateHandheldLoginChangesTheLoggedOnVehicleNotification.Clone().ToString();
                MessageBody = MessageBody.Replace("@NewLoggedOnVehicleRegistration", Encode(NewLoggedOnVehicleRegistration));
                // Date values are not passed through Encode; a null time leaves the cell empty,
                // otherwise the value's default ToString is used.
                MessageBody = MessageBody.Replace("@NewVehicleLoggedOnTime", NewVehicleLoggedOnTime != null ? NewVehicleLoggedOnTime.ToString() : "");
                MessageBody = MessageBody.Replace("@NewLoggedOnUser", Encode(NewLoggedOnUser));
                MessageBody = MessageBody.Replace("@DeviceIdentifier", Encode(DeviceIdentifier));
                MessageBody = MessageBody.Replace("@OldVehicle", Encode(PreviousLoggedOnVehicleRegistration));
                MessageBody = MessageBody.Replace("@LastLoggedOnTimePreviousVehicle", PreviousVehicleLastLoggedOnTime != null ? PreviousVehicleLastLoggedOnTime.Value.ToString() : "");
                MessageBody = MessageBody.Replace("@PreviousUserWas", Encode(PreviousUserWas));


                // Schedule rows are collected separately and each list is inserted with a single
                // Replace once both are built.
                StringBuilder PreviousVehicleScheduleForToday = new StringBuilder();
                StringBuilder LoggedOnVehiclesScheduleForToday = new StringBuilder();

                //build the lines for the schedule
                List<VehicleScheduleHelper.ScheduleItem> WorkToday = VehicleScheduleHelper.GetScheduledItemsForVehicleOnADate(
                                                                                    PreviousLoggedOnVehicleId,   //vehicleId
                                                                                    NOW,      //scheduleDate
                                                                                    (OperationJobType?)null,  //dayOffSchedule
                                                                                    (int?)null,   //dayOfWeekAsInt
                                                                                    (List<int>)null, //liftIdList
                                                                                    dc,
                                                                                    false);

                // A null schedule adds no rows, the same as an empty one.
                if (WorkToday != null)
                {
                    foreach (VehicleScheduleHelper.ScheduleItem si in WorkToday)
                    {
                        // The date column uses NewVehicleLoggedOnTime, or today's date when
                        // that value is null.
                        PreviousVehicleScheduleForToday.AppendFormat(TemplatePreviousVehicleScheduleForToday,
                                                                            (NewVehicleLoggedOnTime ?? NOW).ToShortDateString(),
                                                                            Encode(si.JobTypeString),
                                                                            Encode(si.TicketNo));
                    }
                }

                // Unlike the previous vehicle's rows, these are always dated with today's date.
                List<VehicleScheduleHelper.ScheduleItem> WorkTodayLogonVehicle = VehicleScheduleHelper.GetScheduledItemsForVehicleOnADate(
                                                                                    CurrentLoggedOnVehicleId,   //vehicleId
                                                                                    NOW,      //scheduleDate
                                                                                    (OperationJobType?)null,  //dayOffSchedule
                                                                                    (int?)null,   //dayOfWeekAsInt
                                                                                    (List<int>)null, //liftIdList
                                                                                    dc,
                                                                                    false);
                if (WorkTodayLogonVehicle != null)
                {
                    foreach (VehicleScheduleHelper.ScheduleItem si in WorkTodayLogonVehicle)
                    {
                        LoggedOnVehiclesScheduleForToday.AppendFormat(TemplatePreviousVehicleScheduleForToday,
                                                                            NOW.ToShortDateString(),
                                                                            Encode(si.JobTypeString),
                                                                            Encode(si.TicketNo));
                    }
                }


                // ps is empty exactly when the previous vehicle produced no schedule rows, and
                // that drives the warning choice below.
                string ps = PreviousVehicleScheduleForToday.ToString() ?? "";
                MessageBody = MessageBody.Replace(TagPreviousVehicleScheduleForToday, ps); //schedule for prior
                MessageBody = MessageBody.Replace(TagLoggedOnVehiclesScheduleForToday, LoggedOnVehiclesScheduleForToday.ToString());


                // Warning precedence: scheduled work on the previous vehicle wins; otherwise a
                // last login dated today gives the vehicle-checked warning; otherwise the marker
                // is removed. For example, no work and a last login today at 07:30 gives the
                // vehicle-checked line.
                if (ps.Length > 0)
                {
                    MessageBody = MessageBody.Replace(TagWarning, string.Format("<tr><td colspan='3'>WARNING !! - Logged Out Vehicle Has Scheduled Work Today</td></tr>"));
                }
                else
                {
                    if (PreviousVehicleLastLoggedOnTime != null && PreviousVehicleLastLoggedOnTime.Value.Date == DateTime.Today)
                    {
                        MessageBody = MessageBody.Replace(TagWarning, string.Format("<tr><td colspan='3'>WARNING !! - Logged Out Vehicle Has Vehicle Checked Today.<br />"));
                    }
                    else
                    {
                        MessageBody = MessageBody.Replace(TagWarning, "");
                    }
                }

                // Every recipient receives the same title and body; the device identifier and the
                // new user are passed with each one.
                foreach (string Recipient in Recipients)
                {
                    NotificationHelper.Add(NotificationType.MobileDevice_VehicleAssignmentChanged, DeviceIdentifier, (DateTime?)null, NotificationTitle, MessageBody, Recipient, NewLoggedOnUser, dc);
                }
            }
        }



    }
}
