using Welrobex.Messaging.Common;
using FenbeNia;
using FenbeNia.Messaging;
using System;
using System.Linq;
using Zalronia.DataBase;
using System.Data.Linq;
using FenbeNia.Messaging.Shared;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    /// <summary>
    /// Thrown for processing errors that should result in the message being sent to the dead letter queue.
    /// </summary>
    class MessageProcessingException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MessageProcessingException(string message)
            : base(message)
        {

        }
    }



    /// <summary>
    /// Routes heartbeat notifications from handheld devices to the single vehicle record that
    /// should receive them, so that queue counts are not written to two vehicles sharing one device
    /// on the same day.
    /// </summary>
    class MQBM_Client_NotificationProcessor
    {
        /// <summary>
        /// Time of the last logged failure in UpdateInboundDeviceContact. It holds
        /// default(DateTime) until the first failure and is static, so the one-per-hour log
        /// throttle applies across all messages in the process.
        /// </summary>
        public static DateTime UQUSLastLogged;

        /// <summary>
        /// Picks the target vehicle and passes it to UpdateInboundDeviceContact. Any exception is
        /// caught and logged here, so a heartbeat failure never propagates to the caller.
        /// </summary>
        internal static void MQBM_Client_Notification(IMessage message, MQBM_Client_Notification client_Notification, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // This is to establish if the device is associated with the last vehicle that successfully logged on today (uses MobileDevice.VehicleId)
            // Or was the device associated with another vehicle on the same day before that vehicle logged out (uses MobileDevice.VehicleRegWITHNOSPACES)
            // Basically, if both of the vehicles have the same device associated for the day then ensure only the latest one gets updated with the info, making sure Handheld.HBMessagesCountStillTobeReceived is only updated for the right one.

            try
            {
                var lastLoggedOnVehicle = VehicleHelper.GetTodaysLastLoggedOnVehicleForHandheldDevice(client_Notification.DeviceIdentifier, dc);
                var mobileDevice = MobileDeviceHelper.GetDeviceForDeviceIdentifier(client_Notification.DeviceIdentifier, dc);

                // With no vehicle logged on today and no vehicle linked to the device, nothing is
                // updated and the heartbeat is dropped.
                if (lastLoggedOnVehicle == null)
                {
                    // no one is logged on today, so use the vehicle the device is currently associated with
                    if (mobileDevice != null && mobileDevice.Vehicle != null)
                    {
                        UpdateInboundDeviceContact(mobileDevice.Vehicle, client_Notification.DeviceIdentifier, dc, mc, message, client_Notification);
                    }
                }
                else
                {
                    if (mobileDevice != null && mobileDevice.Vehicle != null)
                    {
                        // The comparison is by id, so the device's own vehicle and the last
                        // logged-on vehicle count as the same even when they are loaded as
                        // separate objects.
                        if (lastLoggedOnVehicle.Id == mobileDevice.VehicleId)
                        {
                            UpdateInboundDeviceContact(lastLoggedOnVehicle, client_Notification.DeviceIdentifier, dc, mc, message, client_Notification);
                        }
                        else
                        {
                            // check mobiledevice.lastseen is later than the last logged on vehicle was modified - use the device's vehicle
                            if (mobileDevice.LastSeen != null && mobileDevice.LastSeen > lastLoggedOnVehicle.LastModified)
                            {
                                // was associated with the handheld after the last logged on vehicle
                                UpdateInboundDeviceContact(mobileDevice.Vehicle, client_Notification.DeviceIdentifier, dc, mc, message, client_Notification);
                            }
                            else
                            {
                                // carry on as normal with LastLoggedOnVehicle
                                UpdateInboundDeviceContact(lastLoggedOnVehicle, client_Notification.DeviceIdentifier, dc, mc, message, client_Notification);
                            }
                        }
                    }
                    else
                    {
                        // carry on as normal with LastLoggedOnVehicle
                        UpdateInboundDeviceContact(lastLoggedOnVehicle, client_Notification.DeviceIdentifier, dc, mc, message, client_Notification);
                    }
                }
            }
            catch (Exception)
            {
                // The exception is swallowed and its details are not logged. Only this fixed text
                // reaches the log.
                LogHelper.LogErrorTo4Net("UpdateQueuedUpStatistics called");
            }
        }

        /// <summary>
        /// Writes the heartbeat fields to the non-deleted MobileDevice whose identifier matches. It
        /// also copies the outstanding-message count to lastUsedVehicle, but only when that vehicle
        /// has no handheld recorded or records this same device.
        /// </summary>
        public static void UpdateInboundDeviceContact(Vehicle lastUsedVehicle, string deviceIdentifier, ZalroniaDataContext dc, ZalroniaMessageContext mc, IMessage message, MQBM_Client_Notification client_Notification)
        {
            // Failures are logged at most once an hour through UQUSLastLogged, so a device that
            // keeps failing cannot flood the log.
            try
            {
                IMessageQueue inboundHandheldQueue = mc.GetMessageQueue(deviceIdentifier);
                // CompareTo == 0 is an exact, case-sensitive ordinal match in the query. When
                // several non-deleted rows share the identifier, only the first one returned is
                // updated.
                MobileDevice handheld = dc.MobileDevices.FirstOrDefault(md => md.DeviceIdentifier.CompareTo(deviceIdentifier) == 0 && md.Deleted == false);

                //### Always update the Mobile Device 
                if (handheld != null)
                {
                    // Store last seen
                    handheld.DeviceIdentifier = client_Notification.DeviceIdentifier;
                    // LastSeen is taken from the bridge request timestamp, not the server clock.
                    // The vehicle choice in MQBM_Client_Notification compares it with
                    // Vehicle.LastModified.
                    handheld.LastSeen = client_Notification.MQBridgeRequest_Timestamp;
                    handheld.SWVersion = client_Notification.Heartbeat.Version;

                    // Store heartbeat data
                    handheld.HBMQBridgeRequestTimestamp = client_Notification.MQBridgeRequest_Timestamp;
                    handheld.HBLatitude = client_Notification.Heartbeat.Latitude;
                    handheld.HBLongitude = client_Notification.Heartbeat.Longitude;
                    handheld.HBLocationAccuracy = client_Notification.Heartbeat.Accuracy;
                    handheld.HBSpeedAtLocation = client_Notification.Heartbeat.Speed;
                    handheld.HBLocationProvider = client_Notification.Heartbeat.Provider;
                    handheld.HBLocationTimestamp = client_Notification.Heartbeat.LocationTimestamp;
                    handheld.HBNetworkTechnology = client_Notification.Heartbeat.NetworkTechnology;
                    handheld.HBLastRebootTimestamp = client_Notification.Heartbeat.LastRebootTimestamp;
                    // This is the device's count of outgoing messages still queued. It is stored
                    // here first and then copied to the vehicle below.
                    handheld.HBMessagesCountStillTobeReceived = client_Notification.Heartbeat.OutgoingQueueCount;
                    handheld.HBAndroidVersion = client_Notification.Heartbeat.AndroidVersion;
                    handheld.HBDeviceManufacturer = client_Notification.Heartbeat.DeviceManufacturer;
                    handheld.HBDeviceModel = client_Notification.Heartbeat.DeviceModel;
                    handheld.HBMdmInstalled = client_Notification.Heartbeat.MdmInstalled;
                    handheld.Imei = client_Notification.Heartbeat.Imei;
                    handheld.Imsi = client_Notification.Heartbeat.Imsi;
                    handheld.DeviceSerial = client_Notification.Heartbeat.DeviceSerial;
                    handheld.Msisdn = client_Notification.Heartbeat.Msisdn;

                    //### With the current logged on vehicle being always updated, store the heartbeat data against the Vehicle as well.
                    if (lastUsedVehicle != null)
                    {
                        // This uses the lastUsedVehicle parameter, so the vehicle chosen by the
                        // caller is what gets updated here.
                        Vehicle loggedOnVehicle = dc.Vehicles.FirstOrDefault(v => v.Id == lastUsedVehicle.Id);
                        if (loggedOnVehicle != null)
                        {
                            // The count is zeroed before the branches. If another device is
                            // recorded on the vehicle, the vehicle is left at 0 and not at a stale
                            // value from this device.
                            loggedOnVehicle.HBMessagesCountStillTobeReceived = 0; // Reset back to zero so that the next condition can update this value.

                            // Only update the logged on Vehicle with HB data if the MobileDevice is associated with the Vehicle
                            if (string.IsNullOrWhiteSpace(handheld.VehicleRegWITHNOSPACES) == true) // legacy handheld guard in case server is updated before the handhelds
                            {
                                // A blank HandheldDeviceIdentifier is claimed by this device. An
                                // identifier already set for another device is never overwritten.
                                if (string.IsNullOrWhiteSpace(loggedOnVehicle.HandheldDeviceIdentifier)) //blank in vehicle table, the update from the handheld, set it to the device id but don't overide any other existing handheld id already in the vehicle
                                {
                                    loggedOnVehicle.HandheldDeviceIdentifier = handheld.DeviceIdentifier;
                                    loggedOnVehicle.HBMessagesCountStillTobeReceived = handheld.HBMessagesCountStillTobeReceived;
                                    loggedOnVehicle.HBMQBridgeRequestTimestamp = handheld.HBMQBridgeRequestTimestamp;
                                }
                                else
                                {
                                    // The vehicle's count and timestamp are updated only when the
                                    // vehicle's recorded handheld is this exact device.
                                    if (loggedOnVehicle.HandheldDeviceIdentifier.CompareTo(handheld.DeviceIdentifier) != 0)
                                    {
                                        // do not update handheld count as this is not the mobiledevice that was last used with this vehicle
                                    }
                                    else
                                    {
                                        loggedOnVehicle.HBMessagesCountStillTobeReceived = handheld.HBMessagesCountStillTobeReceived;
                                        loggedOnVehicle.HBMQBridgeRequestTimestamp = handheld.HBMQBridgeRequestTimestamp;
                                    }
                                }
                            }
                            else // this is for new handhelds
                            {
                                if (string.IsNullOrWhiteSpace(loggedOnVehicle.HandheldDeviceIdentifier)) //blank in vehicle table, the update from the handheld, set it to the device id but don't overide any other existing handheld id already in the vehicle
                                {
                                    loggedOnVehicle.HandheldDeviceIdentifier = handheld.DeviceIdentifier;
                                    loggedOnVehicle.HBMessagesCountStillTobeReceived = handheld.HBMessagesCountStillTobeReceived;
                                    loggedOnVehicle.HBMQBridgeRequestTimestamp = handheld.HBMQBridgeRequestTimestamp;
                                }
                                else
                                {
                                    if (loggedOnVehicle.HandheldDeviceIdentifier.CompareTo(handheld.DeviceIdentifier) != 0)  // were they the same at the time of processing the request that reached the server?
                                    {
                                        // do not update handheld count as this is not the mobiledevice that was last used with this vehicle
                                    }
                                    else
                                    {
                                        loggedOnVehicle.HBMessagesCountStillTobeReceived = handheld.HBMessagesCountStillTobeReceived;
                                        loggedOnVehicle.HBMQBridgeRequestTimestamp = handheld.HBMQBridgeRequestTimestamp;
                                    }
                                }
                            }

                            // The vehicle changes are committed before the connectivity helper
                            // runs, so the helper works from the updated vehicle row.
                            dc.SubmitChanges();
                            // Settings are loaded on every heartbeat. Connectivity status is only
                            // recalculated when the updater setting is on.
                            if (VehicleScheduleHelperSettings.GetSettingsInstance(false, dc).AppServiceMobConnectivityStatusUpdaterEnabled)
                            {
                                if (!handheld.Deleted)
                                {
                                    // using the inbound queue statistics (if vehicle has one) as a basis for outbound queue (incoming response messages for the handheld)
                                    MobileConnectivityStatusHelper.MobileConnectivityStatusResult updateInboundConnectivityInfoWithUpdatesMade;
                                    // As its name says, this helper does not commit. The
                                    // SubmitChanges that follows saves whatever changes it makes
                                    // to dc.
                                    MobileConnectivityStatusHelper.UpdateInboundConnectivityInfoDoNoDbCommitYet(
                                        loggedOnVehicle,
                                        ref dc,
                                        loggedOnVehicle.MobileConnectivityInboundStatus,
                                        false,
                                        out updateInboundConnectivityInfoWithUpdatesMade);
                                }
                            }
                        }
                    }
                    // This commits the device fields even when no vehicle was given or no vehicle
                    // row was found.
                    dc.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                // Logs on the first failure and then again only when more than an hour has passed
                // since the last logged one.
                if (UQUSLastLogged.Equals(default(DateTime)) || (UQUSLastLogged.AddHours(1) < DateTime.Now))
                {
                    FenbeNia.LogHelper.LogEventTo4Net("UpdateInboundDeviceContact  Exception=" + ex.Message);
                    UQUSLastLogged = DateTime.Now;
                }
            }
        }
    }
}
