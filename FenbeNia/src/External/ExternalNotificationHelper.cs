/*
 * Stores a mobile notification as a database record, then forwards the stored Notification through
 * ExternalMQMobileDeviceHelper to the target mobile device. The record must be created first
 * because it is the object that gets sent.
 */
using System;
using System.Data.Linq.SqlClient;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia.Messaging;
using ZalroniaStoreDatabase;
using System.Web;
using FenbeNia.Modules;


namespace FenbeNia.External
{
    public class ExternalNotificationHelper
    {
        #region Public Static Methods
        public static void SendMobileNotification(Notification note, MobileNotification mobileNotificationDetails,
            ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Forwards the notification as given, with no settings check or null check here.
            ExternalMQMobileDeviceHelper.SendMobileNotification(note, mobileNotificationDetails, dc, mc);
        }
        /// <summary>
        /// Add a mobile Notification Record. Sends the notification to the appropriate MobileDevice
        /// </summary>
        /// <param name="mobileNotificationDetails">Mobil Device Notification details</param>
        public static void AddMobileNotification(MobileNotification mobileNotificationDetails, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Add the Notification to the database
            Notification note = NotificationHelper.AddNotificationRecord(NotificationType.MOBILE,
                                    mobileNotificationDetails.LookupId, DateTime.Now, mobileNotificationDetails.Title, mobileNotificationDetails.Message, "",
                                                         mobileNotificationDetails.User, NotificationTargetDevice.Mobile, dc);
            // If AddNotificationRecord returns no record, nothing is sent, so this path never
            // delivers a notification without a stored row.
            if (note != null)
            {
                ExternalNotificationHelper.SendMobileNotification(note, mobileNotificationDetails, dc, mc);
            }
        }
        #endregion
    }
}
