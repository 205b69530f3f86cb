/*
 * Handles a device's acknowledgement of a remote notice by finding the notification by its GUID
 * and stamping its confirmation time the first time only. It then logs a mobile response row
 * holding the device, user, round, timing and location details and saves both changes together.
 */
using System;
using System.Linq;
using Welrobex.Messaging.Common;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive;
using Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive
{
    public class RemoteNoticeAcknowledgementProcessor
    {
        public static void Zalronia_RemoteNotices_Acknowledgement(IMessage MessageWrapper, Zalronia_RemoteNoticesAcknowledgement message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Acknowledgements with no notice GUID are ignored.
            if (!string.IsNullOrEmpty(message.RemoteNoticeGuid))
            {
                // Guid.Parse throws a FormatException for a string that is not a valid GUID, and a
                // valid GUID matching no notification is dropped without a response row.
                var notification = dc.Notifications.FirstOrDefault(n => n.Guid == Guid.Parse(message.RemoteNoticeGuid));
                if (null != notification)
                {
                    // Only the first acknowledgement sets ConfirmedDateTime; later ones keep the
                    // earlier time but still add their own response row.
                    if (!notification.ConfirmedDateTime.HasValue)
                        notification.ConfirmedDateTime = message.DismissedTimestamp;

                    var mobileConfirmation = new NotificationMobileResponse
                    {
                        Notification = notification,
                        DeviceId = message.DeviceId,
                        VehicleId = message.VehicleId,
                        DriverId = message.DriverId,
                        UserId = message.UserId,
                        RoundId = message.RoundId,

                        MessagePresented = message.PresentedTimestamp,
                        MessageDismissed = message.DismissedTimestamp,

                        Latitude = message.Latitude,
                        Longitude = message.Longitude,
                        LocationTimestamp = message.LocationTimestamp
                    };
                    dc.NotificationMobileResponses.InsertOnSubmit(mobileConfirmation);


                    // The confirmation time and the new response row are saved by this single
                    // submit.
                    dc.SubmitChanges();
                }
            }
        }
    }
}
