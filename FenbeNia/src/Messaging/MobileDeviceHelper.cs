using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
    /// <summary>
    /// Registers the devices that talk to the mobile message server and sends them messages
    /// through their outbound queues, picked by identifier, vehicle, application type, software
    /// version or last logon session.
    /// </summary>
    public static class MobileDeviceHelper
    {
        /// <summary>
        /// Records a device the first time it is heard from. Returns true when a new device row was
        /// added.
        /// </summary>
        public static bool AddDevice(string DeviceIdentifier, ZalroniaDataContext dc)
        {
            MobileDevice device = dc.MobileDevices.FirstOrDefault(m => m.DeviceIdentifier == DeviceIdentifier && m.Deleted == false);
            if (device != null)
            {
                return false;
            }

            device = new MobileDevice
            {
                DeviceIdentifier = DeviceIdentifier,
                Deleted = false,
                FirstSeen = DateTime.Now,
                LastSeen = DateTime.Now
            };
            dc.MobileDevices.InsertOnSubmit(device);
            dc.SubmitChanges();
            return true;
        }

        public static MobileDevice GetDeviceForDeviceIdentifier(string DeviceIdentifier, ZalroniaDataContext dc)
        {
            return dc.MobileDevices.FirstOrDefault(m => m.DeviceIdentifier == DeviceIdentifier && m.Deleted == false);
        }

        public static List<string> GetAllDeviceIdentifiers(ZalroniaDataContext dc)
        {
            return dc.MobileDevices.Where(m => m.Deleted == false && m.DeviceIdentifier != null)
                                   .Select(m => m.DeviceIdentifier)
                                   .Distinct()
                                   .ToList();
        }

        /// <summary>
        /// The last four characters, used to name a device briefly in outcome texts. Shorter
        /// identifiers are returned whole and null gives an empty string.
        /// </summary>
        public static string GetDeviceIdentifierLast4Chars(this string DeviceIdentifier)
        {
            if (string.IsNullOrEmpty(DeviceIdentifier))
            {
                return "";
            }
            return DeviceIdentifier.Length <= 4 ? DeviceIdentifier : DeviceIdentifier.Substring(DeviceIdentifier.Length - 4);
        }

        /// <summary>
        /// True when any device talks to the server through the message queues.
        /// </summary>
        public static bool MobileDeviceLiveMessagebasedCommsExists(ZalroniaDataContext dc)
        {
            return dc.MobileDevices.Any(m => m.Deleted == false);
        }

        /// <summary>
        /// True when any vehicle has a live device that takes its data from the exchange tables.
        /// </summary>
        public static bool MobileDeviceLiveTableBasedVehiclesExist(ZalroniaDataContext dc)
        {
            return dc.ZalroniaLiveDevices.Any(d => d.Deleted == false && d.VehicleId != null);
        }

        /// <summary>
        /// Reads a software version such as "6.2.3" as 623: dots, spaces and dashes are removed and
        /// the first three digits are taken. Null when there are fewer than three digits.
        /// </summary>
        public static int? GetVersionNumber(string SWVersion)
        {
            if (string.IsNullOrWhiteSpace(SWVersion))
            {
                return null;
            }
            string digits = SWVersion.Replace(".", "").Replace(" ", "").Replace("-", "");
            int version;
            if (digits.Length < 3 || !int.TryParse(digits.Substring(0, 3), out version))
            {
                return null;
            }
            return version;
        }

        /// <summary>
        /// A device's application type text may name several types ("A | B"); it matches when it
        /// names any of the given ones.
        /// </summary>
        public static bool HasAnyApplicationType(string DeviceApplicationTypes, IEnumerable<ApplicationType> ApplicationTypes)
        {
            if (string.IsNullOrWhiteSpace(DeviceApplicationTypes) || ApplicationTypes == null)
            {
                return false;
            }
            return ApplicationTypes.Any(t => DeviceApplicationTypes.Contains(t.ToString()));
        }

        public static void SendMessageToDevice(object Message, string DeviceIdentifier, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            mc.SendMessageOutbound(Message, null, dc, mc, DeviceIdentifier);
        }

        public static void SendMessageToAListOfDeviceIdentifiers(object Message, ZalroniaDataContext dc, ZalroniaMessageContext mc, IEnumerable<string> DeviceIdentifiers)
        {
            if (DeviceIdentifiers != null)
            {
                mc.SendMessageOutbound(Message, null, dc, mc, DeviceIdentifiers.Distinct().ToArray());
            }
        }

        public static void SendMessageToAllDevices(object Message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            mc.SendMessageOutbound(Message, null, dc, mc, GetAllDeviceIdentifiers(dc).ToArray());
        }

        /// <summary>
        /// Sends to every device whose application type names one of the given types.
        /// </summary>
        public static void SendMessageToDevices(object Message, ZalroniaDataContext dc, ZalroniaMessageContext mc, params ApplicationType[] ApplicationTypes)
        {
            string[] deviceIdentifiers = dc.MobileDevices.Where(m => m.Deleted == false && m.ApplicationType != null)
                                                         .Select(m => new { m.DeviceIdentifier, m.ApplicationType })
                                                         .ToList()
                                                         .Where(m => HasAnyApplicationType(m.ApplicationType, ApplicationTypes))
                                                         .Select(m => m.DeviceIdentifier)
                                                         .Distinct()
                                                         .ToArray();
            mc.SendMessageOutbound(Message, null, dc, mc, deviceIdentifiers);
        }

        /// <summary>
        /// Sends to every device whose application type at its last device init names one of the
        /// given types.
        /// </summary>
        public static void SendMessageToDevicesWithTheseInitialApplicationTypes(object Message, string Label, ZalroniaDataContext dc, ZalroniaMessageContext mc, ApplicationType[] ApplicationTypes)
        {
            mc.SendMessageOutbound(Message, Label, dc, mc, GetDevicesWithTheseInitialApplicationTypes(ApplicationTypes, dc).Select(m => m.DeviceIdentifier).Distinct().ToArray());
        }

        /// <summary>
        /// As SendMessageToDevicesWithTheseInitialApplicationTypes, for devices whose software
        /// version is at least MinimumVersion (623 for "6.2.3").
        /// </summary>
        public static void SendMessageToDevicesWithTheseInitialApplicationTypesAndMinimumVersion(object Message, string Label, ZalroniaDataContext dc, ZalroniaMessageContext mc, int MinimumVersion, ApplicationType[] ApplicationTypes)
        {
            string[] deviceIdentifiers = GetDevicesWithTheseInitialApplicationTypes(ApplicationTypes, dc)
                                            .Where(m => GetVersionNumber(m.SWVersion) >= MinimumVersion)
                                            .Select(m => m.DeviceIdentifier)
                                            .Distinct()
                                            .ToArray();
            mc.SendMessageOutbound(Message, Label, dc, mc, deviceIdentifiers);
        }

        /// <summary>
        /// As SendMessageToDevicesWithTheseInitialApplicationTypes, for devices whose software
        /// version is below MaximumVersion.
        /// </summary>
        public static void SendMessageToDevicesWithTheseInitialApplicationTypesAndBelowMinimumVersion(object Message, string Label, ZalroniaDataContext dc, ZalroniaMessageContext mc, int MaximumVersion, ApplicationType[] ApplicationTypes)
        {
            string[] deviceIdentifiers = GetDevicesWithTheseInitialApplicationTypes(ApplicationTypes, dc)
                                            .Where(m => GetVersionNumber(m.SWVersion) < MaximumVersion)
                                            .Select(m => m.DeviceIdentifier)
                                            .Distinct()
                                            .ToArray();
            mc.SendMessageOutbound(Message, Label, dc, mc, deviceIdentifiers);
        }

        private static List<MobileDevice> GetDevicesWithTheseInitialApplicationTypes(ApplicationType[] ApplicationTypes, ZalroniaDataContext dc)
        {
            return dc.MobileDevices.Where(m => m.Deleted == false)
                                   .ToList()
                                   .Where(m => HasAnyApplicationType(string.IsNullOrWhiteSpace(m.InitialisedApplicationType) ? m.ApplicationType : m.InitialisedApplicationType, ApplicationTypes))
                                   .ToList();
        }

        /// <summary>
        /// Sends to the devices logged on to the vehicle, and to the vehicle's recorded handheld.
        /// </summary>
        public static void SendMessageToVehicle(object Message, long VehicleId, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            List<string> deviceIdentifiers = dc.MobileDevices.Where(m => m.Deleted == false && m.VehicleId == VehicleId)
                                                             .Select(m => m.DeviceIdentifier)
                                                             .ToList();

            string handheld = dc.Vehicles.Where(v => v.Id == VehicleId).Select(v => v.HandheldDeviceIdentifier).FirstOrDefault();
            if (!string.IsNullOrWhiteSpace(handheld) && !deviceIdentifiers.Contains(handheld))
            {
                deviceIdentifiers.Add(handheld);
            }

            mc.SendMessageOutbound(Message, null, dc, mc, deviceIdentifiers.Distinct().ToArray());
        }

        /// <summary>
        /// Sends to the devices whose last logon session was of one of the given types and whose
        /// application type names one of the given application types (any, when none are given).
        /// </summary>
        public static void SendMessageToLastSessionLoggedOnTypeDevices(object Message, ZalroniaDataContext dc, ZalroniaMessageContext mc, MobileDeviceLoginType[] LoginTypes, ApplicationType[] ApplicationTypes = null)
        {
            mc.SendMessageOutbound(Message, null, dc, mc, GetLastSessionLoggedOnTypeDevices(null, LoginTypes, ApplicationTypes, dc));
        }

        /// <summary>
        /// As SendMessageToLastSessionLoggedOnTypeDevices, for devices whose last logon was at the
        /// location.
        /// </summary>
        public static void SendMessageToLastSessionLoggedOnTypeDevicesAtALocation(object Message, int LocationId, ZalroniaDataContext dc, ZalroniaMessageContext mc, MobileDeviceLoginType[] LoginTypes, ApplicationType[] ApplicationTypes = null)
        {
            mc.SendMessageOutbound(Message, null, dc, mc, GetLastSessionLoggedOnTypeDevices(LocationId, LoginTypes, ApplicationTypes, dc));
        }

        private static string[] GetLastSessionLoggedOnTypeDevices(int? LocationId, MobileDeviceLoginType[] LoginTypes, ApplicationType[] ApplicationTypes, ZalroniaDataContext dc)
        {
            List<int> loginTypeIds = (LoginTypes ?? new MobileDeviceLoginType[0]).Select(t => (int)t).ToList();

            return dc.MobileDevices.Where(m => m.Deleted == false &&
                                               m.MobileDeviceLoginType != null &&
                                               loginTypeIds.Contains(m.MobileDeviceLoginType.Value) &&
                                               (LocationId == null || m.LocationId == LocationId))
                                   .ToList()
                                   .Where(m => ApplicationTypes == null || ApplicationTypes.Length == 0 || HasAnyApplicationType(m.ApplicationType, ApplicationTypes))
                                   .Select(m => m.DeviceIdentifier)
                                   .Distinct()
                                   .ToArray();
        }

        /// <summary>
        /// After the bridge reports a device's outbound queue, stores its count and the time of
        /// its oldest message against the vehicle the device is on.
        /// </summary>
        public static void UpdateQueuedUpStatistics(string DeviceIdentifier, ZalroniaDataContext dc, ZalroniaMessageContext mc, DateTime Timestamp)
        {
            MobileDevice device = GetDeviceForDeviceIdentifier(DeviceIdentifier, dc);
            if (device == null || device.VehicleId == null)
            {
                return;
            }

            Vehicle vehicle = dc.Vehicles.FirstOrDefault(v => v.Id == device.VehicleId.Value);
            if (vehicle == null)
            {
                return;
            }

            Welrobex.Messaging.Common.IMessageQueue queue = mc.GetMessageQueue(DeviceIdentifier);
            vehicle.QueuedOutboundMessageCount = (int)queue.GetCount();
            vehicle.OldestQueuedMessageDateTime = vehicle.QueuedOutboundMessageCount > 0 ? queue.OldestQueuedMessageDateTime : null;
            dc.SubmitChanges();
        }
    }
}
