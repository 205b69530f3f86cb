/*
 * Publishes a notification to handhelds as a remote notice and sends forced-logout commands to a
 * single device. SendMobileNotification turns each filter's comma-separated, human-readable values
 * into ids and drops filters in which no value resolved. It writes the translated list back into
 * the notification details. It then sends one notice, either to each pipe-separated target device
 * or to all devices. ForceHandheldLogout builds one logout message and sends it to one device
 * identifier.
 */
using Zalronia.Core.MobileNotifications;
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive;
using FenbeNia.Messaging.Shared;
using System.Web.Security;
using Zalronia.DataBase;
using Zalronia.Core;
using static FenbeNia.RoundHelper;
using Common = FenbeNia;

namespace FenbeNia.External
{
    public class ExternalMQMobileDeviceHelper
    {
        /// <summary>
        /// Requires note.Guid to have a value, since .Value is read when the notice is built. The
        /// caller's mobileNotificationDetails.Filters is replaced by the translated, filtered list.
        /// </summary>
        public static void SendMobileNotification(Notification note, MobileNotification mobileNotificationDetails, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var newnotificationParams = new List<NotificationParam>();
            // Parameter records are built only when the note has none yet. There is one per
            // filter, one for the icon, and one for the target devices when any are named.
            if (note.NotificationParams.Count() == 0)
            {
                foreach (var filter in mobileNotificationDetails.Filters)
                {
                    newnotificationParams.Add(new NotificationParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = mobileNotificationDetails.User,
                        Notification = note,
                        Key = filter.Attribute,
                        Function = filter.Function,
                        Value = filter.Values
                    });
                }

                newnotificationParams.Add(new NotificationParam
                {
                    Created = DateTime.Now,
                    CreatedBy = mobileNotificationDetails.User,
                    Notification = note,
                    Key = "Icon Ordinal",
                    Function = MobileNotificationAttributeFunction.EqualToAny.GetStringValue(),
                    Value = mobileNotificationDetails.NotificationIcon.ToString()
                });

                if (!String.IsNullOrEmpty(mobileNotificationDetails.TargetDevices))
                {
                    newnotificationParams.Add(new NotificationParam
                    {
                        Created = DateTime.Now,
                        CreatedBy = mobileNotificationDetails.User,
                        Notification = note,
                        Key = "Target Device",
                        Function = MobileNotificationAttributeFunction.EqualToAny.GetStringValue(),
                        Value = mobileNotificationDetails.TargetDevices
                    });
                }
            }

            var validFilters = new List<RemoteNotice.Filter>();
            // Each filter's values are split on commas and translated according to the filter's
            // attribute. A value that does not resolve still contributes an empty string, so
            // positions are kept. For example, vehicle codes "VAN1,XYZ" where only VAN1 maps to id
            // 12 become "12|".
            foreach (var filter in mobileNotificationDetails.Filters)
            {
                MobileNotificationFilterAttribute attribute = filter.Attribute.GetEnumValueFromDescriptionStringValue<MobileNotificationFilterAttribute>();
                string[] filterValues = filter.Values.Split(',');
                List<string> updatedFilterValues = new List<string>();
                // A filter survives if at least one of its values resolved. An attribute not
                // handled by the switch leaves this false, so that filter is dropped.
                bool validFilter = false;
                foreach (var val in filterValues)
                {
                    string updatedValue = "";
                    switch (attribute)
                    {
                        case MobileNotificationFilterAttribute.UserId:
                            // Looks the user up by name through ASP.NET Membership. The cast to
                            // Guid assumes the provider keys users by Guid and throws otherwise.
                            var user = System.Web.Security.Membership.GetUser(val);
                            if (user != null)
                            {
                                updatedValue = ((Guid)user.ProviderUserKey).ToString();
                                validFilter = true;
                            }
                            break;
                        case MobileNotificationFilterAttribute.VehicleId:
                            var vehicleId = VehicleHelper.GetVehicleIdFromCode(val, dc);
                            if (vehicleId != null)
                            {
                                updatedValue = vehicleId.Value.ToString();
                                validFilter = true;
                            }
                            break;
                        case MobileNotificationFilterAttribute.RoundId:
                            var roundId = RoundHelper.GetRoundIdFromDescription(val, dc);
                            if (roundId != null)
                            {
                                updatedValue = roundId.Value.ToString();
                                validFilter = true;
                            }
                            break;
                        case MobileNotificationFilterAttribute.DriverId:
                            var driverId = DriverHelper.GetDriverIdFromCode(val, dc);
                            if (driverId != null)
                            {
                                updatedValue = driverId.Value.ToString();
                                validFilter = true;
                            }
                            break;
                        case MobileNotificationFilterAttribute.RoundTemplateId:
                            var roundTemplateId = TradeRoundTemplateHelper.GetRoundTemplateIdFromDesc(val, dc);
                            if (roundTemplateId != null)
                            {
                                updatedValue = roundTemplateId.Value.ToString();
                                validFilter = true;
                            }
                            break;
                        // Event values need no lookup; they pass through unchanged and always
                        // count as valid.
                        case MobileNotificationFilterAttribute.Event:
                            updatedValue = val;
                            validFilter = true;
                            break;
                    }

                    updatedFilterValues.Add(updatedValue);
                }

                if (updatedFilterValues.Count() > 0)
                {
                    // Translated values are rejoined with '|' instead of commas. The function's
                    // description string is converted to its enum name.
                    var updatedFilter = new RemoteNotice.Filter
                    {
                        Attribute = filter.Attribute,
                        Function = filter.Function.GetEnumValueFromDescriptionStringValue<MobileNotificationAttributeFunction>().ToString(),
                        Values = string.Join("|", updatedFilterValues)
                    };

                    if(validFilter)validFilters.Add(updatedFilter);
                }
            }

            mobileNotificationDetails.Filters = validFilters;

            // The notice is valid from now until two months from now. Its icon ordinal is derived
            // from the notification type rather than copied.
            RemoteNotice notice = new RemoteNotice
            {
                Guid = note.Guid.Value,
                Filters = mobileNotificationDetails.Filters,
                Author = mobileNotificationDetails.User,
                StartDate = DateTime.Now,
                Expiry = DateTime.Now.AddMonths(2),
                Title = mobileNotificationDetails.Title,
                Message = mobileNotificationDetails.Message,
                IconOrdinal = NotificationHelper.GetOrdinalForNotificationType(mobileNotificationDetails.NotificationIcon),
                Deleted = false,
                NotificationId = note.Id
            };

            Zalronia_RemoteNoticesList List = new Zalronia_RemoteNoticesList
            {
                RemoteNotices = new List<RemoteNotice> { notice }
            };
            // TargetDevices holds device identifiers separated by '|', and each one gets its own
            // copy of the list message. With no targets, the list goes to every device.
            if (!String.IsNullOrEmpty(mobileNotificationDetails.TargetDevices))
            {
                foreach (var device in mobileNotificationDetails.TargetDevices.Split('|'))
                {
                    MobileDeviceHelper.SendMessageToDevice(List, device, dc, mc);
                }
            }
            else
            {
                Common.Messaging.MobileDeviceHelper.SendMessageToAllDevices(List, dc, mc);
            }
        }

        /// <summary>
        /// Sends a logout command, stamped with the current time, to the one device identifier. It
        /// has no enabled or null-context check, so the device is addressed directly.
        /// </summary>
        public static void ForceHandheldLogout(string WSUserName, string DeviceIdentifer, int VehicleId, string VehicleRegistration, string DriverName, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            Zalronia_ZalroniaLive_Server_ForceLogout Logout = new Zalronia_ZalroniaLive_Server_ForceLogout
            {
                DeviceIdentifer = DeviceIdentifer,
                VehicleId = VehicleId,
                VehicleRegistration = VehicleRegistration,
                DriverName = DriverName,
                User = WSUserName,
                Time = DateTime.Now
            };
            MobileDeviceHelper.SendMessageToDevice(Logout,DeviceIdentifer, dc, mc);
        }
    }
}
