/*
 * Processes a mobile login message by updating the stored device and vehicle records and then
 * appending a login history row. It resolves the vehicle by message VehicleId, or failing that by
 * registration with spaces removed, and finds the MobileDevice by identifier. When the device is
 * found it syncs its vehicle link, user, login times, application type, software version, round
 * and session type; a found vehicle gets its handheld-login fields. A first SubmitChanges saves
 * these before a new ZalroniaLiveDevice row is built, carrying FirstLogonToday forward from the
 * newest row for that identifier, and saved with a second submit. Finally a login log entry is
 * written, and post-logon processing runs only when both device and vehicle were resolved.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Text;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive;
using FenbeNia.Messaging.ZalroniaLive.TradeWaste;
using Zalronia.Core;
using Zalronia.DataBase;
using Common = FenbeNia;

namespace Zalronia.MobileMessageServer.MessageProcessing.ZalroniaLive
{
    public class LoginMessageProcessor
    {
        public static void Zalronia_ZalroniaLive_Mobile_Login(Zalronia_ZalroniaLive_Mobile_Login m, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            bool lIsNewTradeWasteApplicationType = false;

            // Filled only by the connectivity update further down, which needs a vehicle and the
            // enabling setting; lAnyDataResult is handed to post-logon processing and stays null
            // otherwise.
            MobileConnectivityStatusHelper.MobileConnectivityStatusResult lAnyDataResult = null;
            MobileConnectivityStatusHelper.MobileConnectivityStatusResult lHasPreviousDataResult = null;

            Vehicle lVehicle = null;

            if (m.VehicleId != null)
            {
                // SingleOrDefault throws if more than one undeleted row matches the id, unlike the
                // FirstOrDefault lookups used elsewhere.
                lVehicle = dc.Vehicles.SingleOrDefault(v => v.Id == m.VehicleId && v.Deleted == false);

                if (lVehicle == null)
                {
                    WelteBexLogHelper.Log.WarnFormat("LoginMessageProcessor VehicleId {0} does not exist or is deleted.", m.VehicleId);
                }
            }

            // Falls back to the registration when the message had no VehicleId, or its id was
            // unknown or deleted.
            if (lVehicle == null)
            {
                if (!string.IsNullOrEmpty(m.VehicleRegistration))
                {
                    // Only space characters are stripped, on both sides of the comparison, so "AB
                    // 12" matches a stored "AB12"; tabs or other whitespace still count.
                    string lVehicleRegistration = m.VehicleRegistration.Replace(" ", "");

                    // If several undeleted vehicles share the normalised registration, whichever
                    // the query returns first is used.
                    lVehicle = dc.Vehicles.FirstOrDefault(v => !v.Deleted && v.Registration.Replace(" ", "") == lVehicleRegistration);

                    if (lVehicle == null)
                    {
                        WelteBexLogHelper.Log.WarnFormat("No vehicle found with registration '{0}'. (The comparison ignores whitespace.)", lVehicleRegistration);
                    }
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("Neither VehicleId or VehicleRegistration was specified in the message.");
                }
                
            }
            
            // Matched on the exact identifier among undeleted devices; every device update below
            // depends on finding it.
            MobileDevice lMobileDevice = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == m.DeviceIdentifier && !d.Deleted);

            if (lMobileDevice != null)
            {
                if (lVehicle != null)
                {
                    // The device keeps its own copy of the registration with spaces removed; a
                    // vehicle with a null registration is stored as an empty string.
                    string lRegWithoutSpace = lVehicle.Registration != null ? lVehicle.Registration.Replace(" ", "") : "";

                    // A different vehicle relinks the device; the same vehicle only refreshes the
                    // stored registration if the vehicle's registration has changed since.
                    if (lVehicle.Id != lMobileDevice.VehicleId)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Changing Device.VehicleId from '{0}' ({1}) to '{2}' ({3}).", lMobileDevice.VehicleId, lMobileDevice.VehicleRegWITHNOSPACES, lVehicle.Id, lRegWithoutSpace);
                        lMobileDevice.VehicleId = lVehicle.Id; lMobileDevice.VehicleRegWITHNOSPACES = lRegWithoutSpace;
                    }
                    else
                    {
                        if (lMobileDevice.VehicleRegWITHNOSPACES != lRegWithoutSpace)
                        {
                            WelteBexLogHelper.Log.InfoFormat("Updating Device.VehicleRegWITHNOSPACES from '{0}' ({1}) to '{2}' ({3}).  A Bit WEIRD -. Vehicle reg Edit probably ?", lMobileDevice.VehicleRegWITHNOSPACES, lMobileDevice.VehicleId, lRegWithoutSpace, lVehicle.Id);
                            lMobileDevice.VehicleRegWITHNOSPACES = lRegWithoutSpace;
                        }
                    }
                }
                else
                {
                    // With no vehicle resolved the device is unlinked, using an empty string
                    // rather than null for the registration.
                    WelteBexLogHelper.Log.InfoFormat("Setting Device.VehicleRegWITHNOSPACES and device.VehicleId to null - WEIRD logon with a blank vehicle !! ");
                    lMobileDevice.VehicleRegWITHNOSPACES = "";
                    lMobileDevice.VehicleId = null;
                }

                if (lMobileDevice.UserName != m.DriverName)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Device.UserName from '{0}' to '{1}'.", lMobileDevice.UserName, m.DriverName);
                    lMobileDevice.UserName = m.DriverName;
                }

                // LastLoginTime only moves forward, and only for a login dated today by the server
                // clock; a null LastLoginTime counts as DateTime.MinValue so the first login
                // passes. A 09:00 login today after a stored 08:00 is saved, while a late-evening
                // login from yesterday arriving today is logged and ignored.
                if (m.LoginTime >= lMobileDevice.LastLoginTime.GetValueOrDefault())
                {
                    if (DateTime.Now.Date == m.LoginTime.Date)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Updating Device.LastLoginTime to {0}.", m.LoginTime);
                        lMobileDevice.LastLoginTime = m.LoginTime;
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The login time {0} is on a different day. The message may have been delayed, or the mobile may have the date set incorrectly.", m.LoginTime);
                    }
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("The LoginTime in the message {0} was earlier than the LastLoginTime of the device {1}. The LastLoginTime has not been updated.", m.LoginTime, lMobileDevice.LastLoginTime);
                }

                // Reset when unset or when the message's day is later than the stored day, so a
                // second login on the same day keeps the earlier value; unlike LastLoginTime this
                // is not checked against the server date.
                if (!lMobileDevice.FirstLogonToday.HasValue || m.LoginTime.Date > lMobileDevice.FirstLogonToday.Value.Date)
                {
                    lMobileDevice.FirstLogonToday = m.LoginTime;
                }
                if (lMobileDevice.ApplicationType != m.ApplicationType)
                {
                    WelteBexLogHelper.Log.InfoFormat("Change of Device.ApplicationType noted on logon from '{0}' to '{1}'.", lMobileDevice.ApplicationType, m.ApplicationType);

                    WelteBexLogHelper.Log.InfoFormat("Sending '{0}' initialisation messages to device {1}", m.ApplicationType, m.DeviceIdentifier);

                    // Must run before the assignment below, because it compares the device's old
                    // application type with the new one.
                    lIsNewTradeWasteApplicationType = TradeWasteMessageHelper.ApplicationTypeNowContainsTrade(lMobileDevice.ApplicationType, m.ApplicationType);

                    lMobileDevice.ApplicationType = m.ApplicationType;

                    // Called after the assignment so the device object it receives already carries
                    // the new ApplicationType.
                    ExternalZalroniaLiveHelper.PerformDeviceInit_MessageBasedDevice("", lMobileDevice, dc, mc, false);

                }

                if (lMobileDevice.SWVersion != m.SWVersion)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Device.SWVersion from '{0}' to '{1}'.", lMobileDevice.SWVersion, m.SWVersion);
                    lMobileDevice.SWVersion = m.SWVersion;
                }

                // A message without a RoundId leaves the current round; an unknown RoundId is
                // silently ignored.
                if (m.RoundId != null && lMobileDevice.TradeWasteRoundId != m.RoundId)
                {
                    var lTradeWasteRound = dc.Rounds.FirstOrDefault(r => r.Id == m.RoundId);

                    if (lTradeWasteRound != null)
                    {
                        WelteBexLogHelper.Log.InfoFormat("The device is logging into a different round. Changing from RoundId {0} to RoundId {1} ({2} on {3}).", lMobileDevice.TradeWasteRoundId == null ? "(None)" : lMobileDevice.TradeWasteRoundId.ToString(), lTradeWasteRound.Id, lTradeWasteRound.Description, lTradeWasteRound.Date);
                        lMobileDevice.TradeWasteRoundId = lTradeWasteRound.Id;
                    }
                }

                // Reset on every login so a missing or unparseable SessionType does not keep the
                // previous session's type.
                lMobileDevice.MobileDeviceLoginType = Convert.ToInt32(MobileDeviceLoginType.IsUnknown.ToString("d"));

                if (!string.IsNullOrWhiteSpace(m.SessionType))
                {

                    var lSessionType = m.SessionType;

                    if (!string.IsNullOrWhiteSpace(lSessionType))
                    {
                        try
                        {
                            MobileDeviceLoginType lMobileDeviceLoginType;

                            // Case-insensitive parse; a failed parse or any exception leaves the
                            // IsUnknown value set above.
                            if (Enum.TryParse(m.SessionType, true, out lMobileDeviceLoginType))
                            {
                                lMobileDevice.MobileDeviceLoginType = lMobileDeviceLoginType.ToInt32((MobileDeviceLoginType.IsUnknown.ToString("d")).ToInt32());
                            }
                        } catch {}
                    }
                }
                
            }
            else
            {
                WelteBexLogHelper.Log.WarnFormat("Device {0} does not exist.", m.DeviceIdentifier);
            }

            // Vehicle fields are updated even when no device was found; HandheldLastLogin only
            // moves strictly forward, with no same-day check.
            if (lVehicle != null)
            {
                if (m.LoginTime > lVehicle.HandheldLastLogin.GetValueOrDefault())
                {
                    WelteBexLogHelper.Log.InfoFormat("Updating Vehicle.HandheldLastLogin to {0}.", m.LoginTime);
                    lVehicle.HandheldLastLogin = m.LoginTime;
                }

                if (lVehicle.HandheldLastLoginUser != m.DriverName)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Vehicle.HandheldLastLoginUser from '{0}' to '{1}'.", lVehicle.HandheldLastLoginUser, m.DriverName);
                    lVehicle.HandheldLastLoginUser = m.DriverName;
                }

                // Records which handheld the vehicle was last logged into, or an empty string when
                // the device was not found.
                lVehicle.HandheldDeviceIdentifier = lMobileDevice != null && !string.IsNullOrWhiteSpace(lMobileDevice.DeviceIdentifier) ? lMobileDevice.DeviceIdentifier : "";
            
                if (VehicleScheduleHelperSettings.GetSettingsInstance(false, dc).AppServiceMobConnectivityStatusUpdaterEnabled)
                {
                    MobileConnectivityStatusHelper.UpdateConnectivityInfoInboundandOutbound(lVehicle, dc, out lHasPreviousDataResult, out lAnyDataResult);
                }
            }

            // Saves the device and vehicle changes, plus anything the device init or connectivity
            // update queued on dc, before the history row is built.
            dc.SubmitChanges();

            // The newest history row for this identifier (highest Id) supplies the FirstLogonToday
            // to carry forward.
            ZalroniaLiveDevice lOldDevice = dc.ZalroniaLiveDevices.Where(d => d.DeviceIdentifier == m.DeviceIdentifier).OrderByDescending(i => i.Id).FirstOrDefault();
            var lZalroniaLiveDevice = new ZalroniaLiveDevice
            {
                Deleted = false,
                VehicleRegistration = m.VehicleRegistration
            };
            lZalroniaLiveDevice.VehicleRegistration = m.VehicleRegistration;
            // The history row's VehicleId comes from the message registration through the helper,
            // independently of the vehicle resolved above.
            lZalroniaLiveDevice.VehicleId = Common.VehicleHelper.GetVehicleIdFromCode(m.VehicleRegistration, dc);
            lZalroniaLiveDevice.DeviceIdentifier = m.DeviceIdentifier;

            // There are some peverse uses of logins on tablets, where the 
            // login may be performed in turn for several vehicles in a row. 
            // We only want this to show as the very FirstLogonToday, at the very
            // start of the day. (Subsequent logons are only to get Vehicle Settings 
            // and other data, which occurs every time you change vehicle use,
            // so do NOT count for establishing the start of day for the raw tabletLive.)

            if (lOldDevice != null && lOldDevice.FirstLogonToday.HasValue)
            {
                lZalroniaLiveDevice.FirstLogonToday = lOldDevice.FirstLogonToday;
            }

            // With a carried-forward value of 06:00 today, a 10:00 login keeps 06:00; if the
            // carried value is from an earlier day, or there is none, the row gets 10:00.
            if ( ! lZalroniaLiveDevice.FirstLogonToday.HasValue ||
                 lZalroniaLiveDevice.FirstLogonToday.Value.Date < m.LoginTime.Date )
            {
                // It must be the first time a vehicle has been used TODAY - it must be the first logon today.
                lZalroniaLiveDevice.FirstLogonToday = m.LoginTime;
            }

            if (lZalroniaLiveDevice.Vehicle != null)
            {
                lZalroniaLiveDevice.Vehicle.HandheldLastLogin = lZalroniaLiveDevice.LastLoginTime;
                lZalroniaLiveDevice.Vehicle.HandheldLastLoginUser = lZalroniaLiveDevice.UserName;
            }

            // Set from the message after the vehicle copy above, so that copy reads the row's
            // values from before this assignment.
            lZalroniaLiveDevice.LastLoginTime = m.LoginTime;
            lZalroniaLiveDevice.UserName = m.DriverName;


            dc.ZalroniaLiveDevices.InsertOnSubmit(lZalroniaLiveDevice);

            // Second submit inserts the history row; the device and vehicle changes were already
            // saved by the first.
            dc.SubmitChanges();

            #region Logging

            string lDeviceId = lMobileDevice != null ? lMobileDevice.Id.ToString() : "";
            string lVehicleId = lVehicle != null ? lVehicle.Id.ToString() : "";

            var lBuilder = new StringBuilder();

            // A null message VehicleId compares as an empty string, so a vehicle found only by
            // registration, or an id that resolved to nothing, both add the mismatch note; note
            // the format puts the resolved id at {1} and the message id at {2}.
            if ((m.VehicleId != null ? m.VehicleId.ToString() : "") != lVehicleId)
            {
                lBuilder.AppendFormat("<b>Mismatch:</b> WS5 VehicleId {1}, Message.Vehicle Id {2} For WS5 DeviceId {0}, ",
                    lDeviceId, lVehicleId, m.VehicleId);
            }

            // Location and round segments are included only when the message has them; the
            // mismatch note, if any, ends the text.
            string lLog = string.Format("Mobile Logon at {0} on Handheld {1}, for Vehicle Reg {2}, for DriverName {3}{4}{5}, for a logon session type of {6}, using software version {7} {8}", m.LoginTime.ToString(), m.DeviceIdentifier, m.VehicleRegistration, m.DriverName, !string.IsNullOrWhiteSpace(m.LocationName) ? ", At Location " + m.LocationName : "", m.RoundId.HasValue ? string.Format(", RoundId {0}", m.RoundId) : "", m.SessionType, m.SWVersion, lBuilder.ToString());
            
            LoggedDataHelper.Log(LogAction.Login, lLog, null, null, m.VehicleRegistration, LogType.Login, m.DriverName, dc);

            #endregion

            // Both vehicle lookups exclude deleted rows, so any resolved vehicle takes the
            // post-logon branch; otherwise a PostUpdateError entry is logged against the device
            // identifier.
            if (lMobileDevice != null)
            {
                if (lVehicle != null && ! lVehicle.Deleted)
                {
                    Process_PostLogonConsequences.ProcessPostLogonVehicleAndDeviceCleanUpAndNotifications(m, m.DeviceIdentifier, 
                        m.DriverName, lVehicle != null && !lVehicle.Deleted ? lVehicle.Id : -1, m.VehicleRegistration, lAnyDataResult, 
                        dc, mc);
                }
                else
                {
                    LoggedDataHelper.Log(LogAction.Unknown, "Zalronia5 vehicle vehicle NOT found for handheld logon message " + lLog, null, null, m.DeviceIdentifier, LogType.PostUpdateError, m.DriverName, dc);
                }
            }
            else
            {
                LoggedDataHelper.Log(LogAction.Unknown, "Zalronia5 handheld device NOT found for handheld logon message " + lLog, null, null, m.DeviceIdentifier, LogType.PostUpdateError, m.DriverName, dc);
            }
        }
        
    }
}
