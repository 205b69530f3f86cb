/*
 * Carries the data for one mobile notification: title, message, lookup id, notification type and
 * icon, target user, a target-devices string and a list of filters, all as settable properties
 * with an empty constructor.
 */
using System;
using System.Collections.Generic;

using Zalronia.Core;
using Zalronia.Core.MobileNotifications;
using Filter = FenbeNia.Messaging.Shared.RemoteNotice.Filter;

namespace FenbeNia.External
{
    public class MobileNotification
    {
        public string Title { get; set; }
        public string LookupId { get; set; }       
        public NotificationType Type { get; set; }
        public string Message { get; set; }
        public string User { get; set; }
        public MobileNotificationIconType NotificationIcon { get; set; }
        
        public string TargetDevices { get; set; }
        public List<Filter> Filters { get; set; }

        public MobileNotification()
        {

        }

    }
}
