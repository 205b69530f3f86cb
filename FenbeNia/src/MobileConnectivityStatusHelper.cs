/*
 * Sorts each vehicle's handheld link into traffic-light states for two directions: outbound
 * (messages queued for the handheld) and inbound (last contact from the handheld). LoadSettings
 * must run first, because it fills the static thresholds and colours that every status check
 * reads. The public Update methods build a MobileConnectivityStatusResult whose Status is a set of
 * MobileConnectivityStatus bit flags, with an HTML description and a colour style. They then add
 * flags for a missing or duplicated handheld and copy the result onto the vehicle entity. Only
 * UpdateConnectivityInfoInboundandOutbound commits those changes to the data context.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;
namespace FenbeNia
{
    public class MobileConnectivityStatusHelper
    {
        /// <summary>
        /// Character limit for the HTML list of duplicate handhelds; past it, the list is swapped
        /// for a single notice.
        /// </summary>
        static int MAX_COMMENT_SIZE = 4000;
        /// <summary>
        /// Outbound thresholds in minutes, measured against the age of the oldest queued message.
        /// Critical is tested first, then Warning, then Good, so they are expected in descending
        /// order.
        /// </summary>
        static int QueueOutboundStatusThresholdCritical = 30;
        static int QueueOutboundStatusThresholdWarning = 15;
        static int QueueOutboundStatusThresholdGood = 0;

        /// <summary>
        /// Inbound thresholds in minutes, measured against the time since the handheld last made
        /// contact. LoadSettings fills them from the handheldlastcontacted settings.
        /// </summary>
        static int QueueInboundStatusThresholdCritical = 30;
        static int QueueInboundStatusThresholdWarning = 15;
        static int QueueInboundStatusThresholdGood = 0;

        /// <summary>
        /// Each colour ends in a semicolon so that SetColour can append the size declarations
        /// straight after it.
        /// </summary>
        static string ColourQueueOutboundStatusCritical = "#F00000;";//dark red
        static string ColourQueueOutboundStatusWarning = "#FFAA00;"; //dark orange
        static string ColourQueueOutboundStatusGood = "#00E313;"; //green

        static string ColourQueueInboundStatusCritical = "#F00000;";//dark red
        static string ColourQueueInboundStatusWarning = "#FFAA00;"; //dark orange
        static string ColourQueueInboundStatusGood = "#00E313;"; //green

        /// <summary>
        /// Default seconds until the next status refresh. GetIntervalToNextUpdate falls back to it,
        /// and every new result starts with it as NextUpdate.
        /// </summary>
        public static int DefaultAppServOpsTrafficLightUpdateIntervalSeconds = 30;

        /// <summary>
        /// Snapshots built by LoadSettings from the threshold fields. They stay null until
        /// LoadSettings has run, and the status methods read them without a null check.
        /// </summary>
        private static ConnectivityThresholds InboundConnectivityThresholds;
        private static ConnectivityThresholds OutboundConnectivityThresholds;

        /// <summary>
        /// Each integer setting that is missing or unparsable leaves the field's current value.
        /// Each colour setting falls back to the field's current value through
        /// LoadSettingWithDefault.
        /// </summary>
        public static void LoadSettings(ZalroniaDataContext dc)
        {
            Int32 iSetting;
            if (int.TryParse(SettingsHelper.LoadSetting("appServOpsTrafficLightUpdateIntervalSeconds", dc), out iSetting))
            {
                DefaultAppServOpsTrafficLightUpdateIntervalSeconds = iSetting;
            }
            if (int.TryParse(SettingsHelper.LoadSetting("queueoutbounddatastatuscriticalminutes", dc), out iSetting))
            {
                QueueOutboundStatusThresholdCritical = iSetting;
            }
            if (int.TryParse(SettingsHelper.LoadSetting("queueoutbounddatastatuswarningminutes", dc), out iSetting))
            {
                QueueOutboundStatusThresholdWarning = iSetting;
            }
            if (int.TryParse(SettingsHelper.LoadSetting("queueoutbounddatastatusgoodminutes", dc), out iSetting))
            {
                QueueOutboundStatusThresholdGood = iSetting;
            }

            if (int.TryParse(SettingsHelper.LoadSetting("handheldlastcontactedcriticalminutes", dc), out iSetting))
            {
                QueueInboundStatusThresholdCritical = iSetting;
            }
            if (int.TryParse(SettingsHelper.LoadSetting("handheldlastcontactedwarningminutes", dc), out iSetting))
            {
                QueueInboundStatusThresholdWarning = iSetting;
            }
            if (int.TryParse(SettingsHelper.LoadSetting("handheldlastcontactedgoodminutes", dc), out iSetting))
            {
                QueueInboundStatusThresholdGood = iSetting;
            }

            ColourQueueOutboundStatusCritical = SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatuscriticalcolor", ColourQueueOutboundStatusCritical, dc);
            ColourQueueOutboundStatusWarning = SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatuswarningcolor", ColourQueueOutboundStatusWarning, dc);
            ColourQueueOutboundStatusGood = SettingsHelper.LoadSettingWithDefault("queueoutbounddatastatusgoodcolor", ColourQueueOutboundStatusGood, dc);

            ColourQueueInboundStatusCritical = SettingsHelper.LoadSettingWithDefault("queueinbounddatastatuscriticalcolor", ColourQueueInboundStatusCritical, dc);
            ColourQueueInboundStatusWarning = SettingsHelper.LoadSettingWithDefault("queueinbounddatastatuswarningcolor", ColourQueueInboundStatusWarning, dc);
            ColourQueueInboundStatusGood = SettingsHelper.LoadSettingWithDefault("queueinbounddatastatusgoodcolor", ColourQueueInboundStatusGood, dc);

            // Built after all fields are loaded so the snapshots hold the new values; changing a
            // threshold field later does not update them until LoadSettings runs again.
            InboundConnectivityThresholds = GetConnectivitySettings(true);            
            OutboundConnectivityThresholds = GetConnectivitySettings(false);
        }

        /// <summary>
        /// Returns a new object each call, copying the inbound or outbound thresholds as they stand
        /// at that moment.
        /// </summary>
        public static ConnectivityThresholds GetConnectivitySettings(bool IsInbound)
        {
            return new ConnectivityThresholds
            {
                Critical = IsInbound ? QueueInboundStatusThresholdCritical : QueueOutboundStatusThresholdCritical,
                Warning = IsInbound ? QueueInboundStatusThresholdWarning : QueueOutboundStatusThresholdWarning,
                Good = IsInbound ? QueueInboundStatusThresholdGood : QueueOutboundStatusThresholdGood
            };
        }

        
        /// <summary>
        /// Handheld is out of bounds, if it has an active ticket today
        /// </summary>
        private static void SetStatusToCriticalIWhenNohandheldVehicleHasWorkToday(Vehicle thisVehicle,  ref MobileConnectivityStatusResult connectivityStatusResult,  ZalroniaDataContext dc)
        {
            // Looks up today's schedule for the vehicle. Active tickets decide whether a missing
            // handheld is critical or merely inactive. Both branches overwrite StatusDescription.
            // For example, a registration AB12 CDE with 2 active tickets gives "No mobile for
            // vehicle AB12 CDE with 2 active tickets today".
            var vSchedule = VehicleScheduleHelper.GetVehicleScheduleForVehicleAndDate(thisVehicle.Id, DateTime.Today, dc);
            if (vSchedule != null && vSchedule.ActiveTicketsCount > 0)
            {
                connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.CompatibleHandheldMissing);
                connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.OutOfBoundsCriticalIssuePublish);
                connectivityStatusResult.StatusDescription = string.Format("No mobile for vehicle {0} with {1} active ticket{2} today", thisVehicle.Registration, vSchedule.ActiveTicketsCount, vSchedule.ActiveTicketsCount > 1 ? "s" : "");
            }
            else
            {
                connectivityStatusResult.StatusDescription = string.Format("No mobile for vehicle ");
                connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.CompatibleHandheldMissingInactive);

            }
        }

        /// <summary>
        /// Status comes from the queue alone, with no device checks. With outstanding messages, the
        /// oldest message's age picks critical, warning or good. With none queued, the vehicle's
        /// activity today picks between good and the inactive good state. IsDirty is then decided
        /// against ExistingStatus.
        /// </summary>
        private static MobileConnectivityStatusResult GetUndecoratedMobileOutboundConnectivityStatus(int? OutstandingMsgCount, DateTime? OldestQueuedMessageDateTime, int? ExistingStatus, bool IgnoreExistingStatusAsNoCacheInUse, bool MessageActiveToday)
        {
            MobileConnectivityStatusResult connectivityStatusResult = new MobileConnectivityStatusResult(false);
            // A null count is treated as zero, so it falls through to the nothing-queued branch.
            if ((OutstandingMsgCount??0) > 0) //are there any outstanding messages
            {
                if (OldestQueuedMessageDateTime.HasValue)
                {
                    // NextUpdate is timed to the moment the oldest message crosses the next
                    // threshold, so the light can change colour as soon as it is due.
                    connectivityStatusResult.NextUpdate = GetIntervalToNextUpdate(OldestQueuedMessageDateTime.Value, OutboundConnectivityThresholds);
                    // A message is critical when it is older than now minus Critical minutes. For
                    // example, with Critical 30, one queued 45 minutes ago is critical, and one
                    // queued 20 minutes ago goes on to the Warning test (15 by default).
                    if (OldestQueuedMessageDateTime.Value < DateTime.Now.AddMinutes(-OutboundConnectivityThresholds.Critical))
                    {
                        connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.OutOfBoundsCriticalIssuePublish);
                        connectivityStatusResult.StatusDescription = string.Format("<strong>{0} message{1} not sent </strong>since: <strong>{2}</strong> {3}.<br /><strong>Critical Issue</strong> highlighted after exceeding {4} minutes waiting time", OutstandingMsgCount, (OutstandingMsgCount ?? 0) > 1 ? "s" : "", OldestQueuedMessageDateTime.Value.ToString("HH:mm"), OldestQueuedMessageDateTime.Value.ToString("ddd dd/MM/yy"), OutboundConnectivityThresholds.Critical);
                    }
                    else if (OldestQueuedMessageDateTime.Value < DateTime.Now.AddMinutes(-OutboundConnectivityThresholds.Warning))
                    {
                        connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.OutOfBoundsWarningIssuePublish);
                        connectivityStatusResult.StatusDescription = string.Format("<strong>{0} message{1} not sent</strong> since: <strong>{2}</strong> {3}.<br /><strong>Warning after exceeding {4} minutes waiting time", OutstandingMsgCount, (OutstandingMsgCount ?? 0) > 1 ? "s" : "", OldestQueuedMessageDateTime.Value.ToString("HH:mm"), OldestQueuedMessageDateTime.Value.ToString("ddd dd/MM/yy"), OutboundConnectivityThresholds.Warning);
                    }
                    else if (OldestQueuedMessageDateTime.Value < DateTime.Now.AddMinutes(-OutboundConnectivityThresholds.Good))
                    {
                        // With Good at 0, any message already in the past lands here. The final
                        // else only catches timestamps at or after now minus Good minutes.
                        connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssue);
                        connectivityStatusResult.StatusDescription = string.Format("{0} message{1} not sent since: <strong>{2}</strong> {3}. <strong>Okay</strong>", OutstandingMsgCount, (OutstandingMsgCount ?? 0) > 1 ? "s" : "", OldestQueuedMessageDateTime.Value.ToString("HH:mm"), OldestQueuedMessageDateTime.Value.ToString("ddd dd/MM/yy"));
                    }
                    else
                    {
                        connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssue);
                        connectivityStatusResult.StatusDescription = string.Format("{0} message{1} not sent since: {2} {3}. <strong>Okay</strong>", OutstandingMsgCount, (OutstandingMsgCount ?? 0) > 1 ? "s" : "", OldestQueuedMessageDateTime.Value.ToString("HH:mm"), OldestQueuedMessageDateTime.Value.ToString("ddd dd/MM/yy"));
                    }
                }
                else
                {
                    // Messages are waiting but have no oldest timestamp; this is treated as
                    // critical outright.
                    connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.OutOfBoundsCriticalIssuePublish);
                    connectivityStatusResult.StatusDescription = string.Format("{0} message{1} not sent yet.<br /><strong>Critical issue raised<strong>, since no contact made with this handheld", OutstandingMsgCount, (OutstandingMsgCount ?? 0) > 1 ? "s" : "");
                }
            }
            else
            {
                // An empty queue is never an issue. The vehicle's activity today only selects the
                // active or inactive form of the good state.
                if (MessageActiveToday)
                {
                    connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssue);
                }
                else
                {
                    connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssueInactive);
                }

                connectivityStatusResult.StatusDescription = "Nothing queued to send to the handheld";
            }

            // When the caller does not cache, the result is always dirty. Otherwise it is dirty
            // only if a known ExistingStatus differs from the new Status, so a null ExistingStatus
            // leaves it clean.
            if (IgnoreExistingStatusAsNoCacheInUse)
            {
                connectivityStatusResult.IsDirty = true;
            }
            else
            {
                if (ExistingStatus.HasValue)
                {
                    if (ExistingStatus.Value != connectivityStatusResult.Status)
                    {
                        connectivityStatusResult.IsDirty = true;
                    }
                }
            }
            return connectivityStatusResult;
        }

        /// <summary>
        /// Works like the outbound variant but measures the time since the handheld's last contact
        /// against the inbound thresholds. A handheld that has never made contact is not an issue
        /// here.
        /// </summary>
        private static MobileConnectivityStatusResult GetUndecoratedMobileInboundConnectivityStatus(DateTime? LastInboundContactForThisMobile, int? ExistingStatus, bool IgnoreExistingStatusAsNoCacheInUse, bool VehicleMessagesActiveToday)
        {
            MobileConnectivityStatusResult connectivityStatusResult = new MobileConnectivityStatusResult(true);
            if (LastInboundContactForThisMobile.HasValue)
            {
                // The description is set before the threshold tests, so every severity shares the
                // same last-contact text.
                connectivityStatusResult.NextUpdate = GetIntervalToNextUpdate(LastInboundContactForThisMobile.Value, InboundConnectivityThresholds);
                connectivityStatusResult.StatusDescription = string.Format("Last handheld contact was at: <strong>{0}</strong> {1}", LastInboundContactForThisMobile.Value.ToString("HH:mm"), LastInboundContactForThisMobile.Value.ToString("ddd dd/MM/yy"));
                // The same ordered comparison as outbound: older than Critical minutes is
                // critical, then Warning, then Good. The activity-today flag only matters in the
                // final branch.
                if (LastInboundContactForThisMobile.Value < DateTime.Now.AddMinutes(-InboundConnectivityThresholds.Critical))
                    connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.OutOfBoundsCriticalIssuePublish);
                else if (LastInboundContactForThisMobile.Value < DateTime.Now.AddMinutes(-InboundConnectivityThresholds.Warning))
                    connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.OutOfBoundsWarningIssuePublish);
                else if (LastInboundContactForThisMobile.Value < DateTime.Now.AddMinutes(-InboundConnectivityThresholds.Good))
                    connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssue);
                else
                {
                    if (VehicleMessagesActiveToday)
                    {
                        connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssue);
                    }
                    else
                    {
                        connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssueInactive);
                    }
                }
            }
            else
            {
                // No recorded contact yields a good or inactive state rather than an alert;
                // missing-device checks are added by the caller.
                if (VehicleMessagesActiveToday)
                {
                    connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssue);
                }
                else
                {
                    connectivityStatusResult.Status_SetBitFieldEnum(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssueInactive);
                }
                connectivityStatusResult.StatusDescription = string.Format("No contact made with this handheld");
            }
            // Same dirty rule as the outbound variant.
            if (IgnoreExistingStatusAsNoCacheInUse)
            {
                connectivityStatusResult.IsDirty = true;
            }
            else
            {
                if (ExistingStatus.HasValue)
                {
                    if (ExistingStatus.Value != connectivityStatusResult.Status)
                    {
                        connectivityStatusResult.IsDirty = true;
                    }
                }
            }
            return connectivityStatusResult;
        }

        /// <summary>
        /// Recomputes the vehicle's inbound status and writes it onto the entity without
        /// committing. It returns true whenever the vehicle is non-null, and false with a blank
        /// result for a null vehicle. Device checks can add missing or duplicated flags on top of
        /// the contact-based status.
        /// </summary>
        public static bool UpdateInboundConnectivityInfoDoNoDbCommitYet(Vehicle thisVehicle, ref ZalroniaDataContext dc, int? ExistingStatus, bool IgnoreExistingStatusAsNoCacheInUse, out MobileConnectivityStatusResult inboundStatus)
        {

            bool bDirty = false;
            inboundStatus = null;
            if (thisVehicle != null)
            {
                if (thisVehicle.IsMobile)
                {
                    // A whitespace-only identifier counts as no handheld and goes to the
                    // missing-handheld branch.
                    if (!String.IsNullOrWhiteSpace(thisVehicle.HandheldDeviceIdentifier))
                    {//handheld flagged vehicle

                        // Spaces are stripped so the registration can be compared with the
                        // devices' VehicleRegWITHNOSPACES.
                        var vehicleRegNoSpace = thisVehicle.Registration.Replace(" ", "");
                        // Finds the non-deleted device record that the vehicle's identifier points
                        // at; null means the vehicle names a device that no longer exists.
                        MobileDevice handheldDevice = dc.MobileDevices.FirstOrDefault(m => m.Deleted == false && m.DeviceIdentifier == thisVehicle.HandheldDeviceIdentifier);
                        // No vehicle id is passed, so VehiclesOnMobileDevicesList looks the
                        // vehicle up again by registration.
                        var mobileDevicesForVehicle = VehiclesOnMobileDevicesList(vehicleRegNoSpace, null, dc);
                        // Passing null and true makes the result always dirty, because this path
                        // keeps no cached status.
                        inboundStatus = GetUndecoratedMobileInboundConnectivityStatus(thisVehicle.HBMQBridgeRequestTimestamp, null, true, thisVehicle.MessagesActiveToday);
                        // Flags are added to the contact-based status rather than replacing it.
                        // SetStatusToCritical… then raises it to critical, and rewrites the
                        // description, if the vehicle has active tickets today.
                        if (handheldDevice == null)
                        {
                            inboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.CompatibleHandheldMissingInactive);
                            SetStatusToCriticalIWhenNohandheldVehicleHasWorkToday(thisVehicle, ref inboundStatus, dc);
                        }
                        // Count runs a query, and the foreach below runs it again. More than one
                        // device linked to the same vehicle is flagged critical.
                        if (mobileDevicesForVehicle != null && mobileDevicesForVehicle.Count() > 1)
                        {
                            inboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.CompatibleHandheldDuplicated);
                            inboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.OutOfBoundsCriticalIssuePublish);
                            // Builds one HTML entry per device with a logout link. Text shown in
                            // the page is HTML-encoded. Values placed inside the JavaScript call
                            // go through JsStringArgument.
                            StringBuilder retSB = new StringBuilder();
                            foreach (var aHandheld in mobileDevicesForVehicle)
                            {


                                var appendMe = string.Format("<strong>{0}</strong> {1} {2}<br /><small>{3}</small> <a href=\"javascript:ForceHandheldLogoutAndDeassignFromVehicle('{4}','{5}','{6}','{7}','{8}');\";  Title=\"Deassign duplicated handheld\"; ><strong>Logout?</strong></a><br />", WebUtility.HtmlEncode(aHandheld.UserName), (aHandheld.HBMQBridgeRequestTimestamp.HasValue) ? "last contact:<strong> " + aHandheld.HBMQBridgeRequestTimestamp.Value.ToString("HH:mm") + "</strong>" : "", (aHandheld.HBMQBridgeRequestTimestamp.HasValue) ? aHandheld.HBMQBridgeRequestTimestamp.Value.ToString("ddd dd/MM/yy") : "", WebUtility.HtmlEncode(aHandheld.DeviceIdentifier), JsStringArgument(aHandheld.DeviceIdentifier), aHandheld.VehicleId, JsStringArgument((aHandheld.Vehicle != null) ? aHandheld.Vehicle.Registration : aHandheld.VehicleRegWITHNOSPACES), JsStringArgument(aHandheld.UserName), JsStringArgument((aHandheld.LastLoginTime.HasValue) ? aHandheld.LastLoginTime.Value.ToString("HH:mm ddd dd/MM/yy") : ""));

                                // The size check runs before appending. Once the next entry would
                                // push the list past MAX_COMMENT_SIZE, everything gathered so far
                                // is discarded for a single notice and the loop stops.
                                if ((retSB.ToString().Length + appendMe.ToString().Length) > MAX_COMMENT_SIZE)
                                {
                                    retSB = new StringBuilder();
                                    retSB.Append("There are too many duplicate handheld to display - contact Corvalo technical support (mobile/server development) for assistance");
                                    break;
                                }
                                retSB.Append(appendMe);
                            }

                            // Replaces any contact or missing-device description, so the duplicate
                            // list is what gets shown.
                            inboundStatus.StatusDescription = string.Format("<strong>Contacts From Multiple Handhelds:</strong><br />{0}", retSB.ToString());
                        }
                    }
                    else
                    {
                        // A fresh result is used here, so no contact-based status is computed for
                        // a mobile vehicle without a device identifier.
                        inboundStatus = new MobileConnectivityStatusResult(true);
                        inboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.CompatibleHandheldMissingInactive);
                        SetStatusToCriticalIWhenNohandheldVehicleHasWorkToday(thisVehicle, ref inboundStatus, dc);
                    }
                }
                else
                {
                    inboundStatus = new MobileConnectivityStatusResult(true);
                    // Assigning Status replaces the whole flag set. Unlike Status_SetBitFieldEnum,
                    // it does not recompute Colour, so Colour keeps the value the constructor
                    // left.
                    inboundStatus.Status = Convert.ToInt32(MobileConnectivityStatus.VehicleNotMobileEnabled.ToString("d"));
                    inboundStatus.StatusDescription = "Assigned vehicle is not set to use mobile devices.";
                }

                // Only the tracked entity is changed here. The caller decides when to submit.
                thisVehicle.MobileConnectivityInboundStatus = inboundStatus.Status;
                thisVehicle.InboundQueueComment = inboundStatus.StatusDescription;
                thisVehicle.InboundQueueTraficLightColour = inboundStatus.Colour;
                bDirty = true;
            }
            else
            {
                // A null vehicle yields a blank result and false, so the combined update skips the
                // commit.
                inboundStatus = new MobileConnectivityStatusResult(true);
                inboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.AllIsWellMobileOperationsCommittedAllDone);
                inboundStatus.StatusDescription = "";
                inboundStatus.Colour = "";
                bDirty = false;
            }

            return bDirty;
        }

        /// <summary>
        /// Builds, but does not run, a query for non-deleted devices linked to a vehicle by
        /// registration, by id, or both. With neither given, it returns the devices linked to no
        /// vehicle at all.
        /// </summary>
        public static IQueryable<MobileDevice> VehiclesOnMobileDevicesList(string vehiclesRegWITHNOSPACES, int? VehicleId, ZalroniaDataContext dc)
        {
            IQueryable<MobileDevice> mobileDevicesForVehicle;
            if (!string.IsNullOrWhiteSpace(vehiclesRegWITHNOSPACES))
            {
                // With both given, a device matches on either its stored registration or its
                // vehicle id.
                if (VehicleId.HasValue)
                {
                    mobileDevicesForVehicle = dc.MobileDevices.Where(handheld => handheld.Deleted == false && (handheld.VehicleRegWITHNOSPACES == vehiclesRegWITHNOSPACES || (handheld.VehicleId != null && handheld.VehicleId.Value == VehicleId.Value)));
                }
                else
                {
                    // With only a registration, the vehicle is found by comparing registrations
                    // with spaces removed, so its id can also be matched. If no vehicle is found,
                    // only the registration is matched.
                    Vehicle thisVehicle = dc.Vehicles.FirstOrDefault(v => v.Registration.Replace(" ", "").CompareTo(vehiclesRegWITHNOSPACES) == 0);
                    if (thisVehicle != null)
                    {
                        mobileDevicesForVehicle = dc.MobileDevices.Where(handheld => handheld.Deleted == false && (handheld.VehicleRegWITHNOSPACES == vehiclesRegWITHNOSPACES || (handheld.VehicleId != null && handheld.VehicleId.Value == thisVehicle.Id)));
                    }
                    else
                    {
                        mobileDevicesForVehicle = dc.MobileDevices.Where(handheld => handheld.Deleted == false && handheld.VehicleRegWITHNOSPACES == vehiclesRegWITHNOSPACES);
                    }
                }
            }
            else
            {
                if (VehicleId.HasValue)
                {
                    mobileDevicesForVehicle = dc.MobileDevices.Where(handheld => handheld.Deleted == false && handheld.VehicleId != null && handheld.VehicleId.Value == VehicleId.Value);
                }
                else
                {
                    // Neither key given: selects unassigned devices, those with an empty
                    // registration and no vehicle id.
                    mobileDevicesForVehicle = dc.MobileDevices.Where(handheld => handheld.Deleted == false && String.IsNullOrEmpty(handheld.VehicleRegWITHNOSPACES) && handheld.VehicleId == null);
                }
            }
            return mobileDevicesForVehicle;
        }

        /// <summary>
        /// Recomputes the vehicle's outbound status and writes it onto the entity without
        /// committing. It starts from the queue-based status, then adds missing or duplicated
        /// handheld flags. It returns true for any non-null vehicle.
        /// </summary>
        public static bool UpdateOutboundConnectivityInfoDoNoDbCommitYet(Vehicle thisVehicle, ref ZalroniaDataContext dc, int? ExistingStatus, bool IgnoreExistingStatusAsNoCacheInUse, out MobileConnectivityStatusResult outboundStatus)
        {
            bool bDirty = false;

            IQueryable<MobileDevice> mobileDevicesForVehicle;


            if (thisVehicle != null)
            {
                // Computed before the mobile checks, so this queue-based result survives only on
                // the path where the vehicle is mobile and has a device identifier.
                outboundStatus = GetUndecoratedMobileOutboundConnectivityStatus(thisVehicle.QueuedOutboundMessageCount, thisVehicle.OldestQueuedMessageDateTime, null, true, thisVehicle.MessagesActiveToday);
                if (thisVehicle.IsMobile)
                {


                    // Only null counts as no identifier here; an empty string still goes on to the
                    // device lookup.
                    if (thisVehicle.HandheldDeviceIdentifier != null)
                    {
                        var vehicleRegNoSpace = thisVehicle.Registration.Replace(" ", "");
                        MobileDevice handheldDevice = dc.MobileDevices.FirstOrDefault(m => m.Deleted == false && m.DeviceIdentifier == thisVehicle.HandheldDeviceIdentifier);
                        // The vehicle's id is passed, so devices linked by either registration or
                        // id are counted.
                        mobileDevicesForVehicle = VehiclesOnMobileDevicesList(vehicleRegNoSpace, thisVehicle.Id, dc);

                        if (handheldDevice == null)
                        {
                            outboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.CompatibleHandheldMissingInactive);
                            SetStatusToCriticalIWhenNohandheldVehicleHasWorkToday(thisVehicle, ref outboundStatus, dc);
                        }
                        if (mobileDevicesForVehicle != null && mobileDevicesForVehicle.Count() > 1)
                        {
                            StringBuilder retSB = new StringBuilder();

                            foreach (var aHandheld in mobileDevicesForVehicle)
                            {
                                // Same layout as the inbound list, except each entry shows the
                                // device's last login time instead of its last contact.
                                var appendMe = string.Format("<strong>{0}</strong> {1} {2}<br /><small>{3}</small> <a href=\"javascript:ForceHandheldLogoutAndDeassignFromVehicle('{4}','{5}','{6}','{7}','{8}');\";  Title=\"Deassign duplicated handheld\"; ><strong>Logout?</strong></a><br />", WebUtility.HtmlEncode(aHandheld.UserName), (aHandheld.LastLoginTime.HasValue) ? "logged In:<strong> " + aHandheld.LastLoginTime.Value.ToString("HH:mm") + "</strong>" : "", (aHandheld.LastLoginTime.HasValue) ? aHandheld.LastLoginTime.Value.ToString("ddd dd/MM/yy") : "", WebUtility.HtmlEncode(aHandheld.DeviceIdentifier), JsStringArgument(aHandheld.DeviceIdentifier), aHandheld.VehicleId, JsStringArgument((aHandheld.Vehicle != null) ? aHandheld.Vehicle.Registration : aHandheld.VehicleRegWITHNOSPACES), JsStringArgument(aHandheld.UserName), JsStringArgument((aHandheld.LastLoginTime.HasValue) ? aHandheld.LastLoginTime.Value.ToString("HH:mm ddd dd/MM/yy") : ""));
                                if ((retSB.ToString().Length + appendMe.ToString().Length) > MAX_COMMENT_SIZE)
                                {
                                    retSB = new StringBuilder();
                                    retSB.Append("There are too many duplicate handheld to display - contact Corvalo support for assistance");
                                    break;
                                }
                                retSB.Append(appendMe);
                            }

                            // Flags are set after the list is built. Each call recomputes Colour,
                            // so the critical colour wins.
                            outboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.CompatibleHandheldDuplicated);
                            outboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.OutOfBoundsCriticalIssuePublish);
                            outboundStatus.StatusDescription = string.Format("<strong>Multiple Handhelds Logged On </strong><br />{0}", retSB.ToString());
                        }
                    }
                    else
                    {
                        // A new result discards the queue-based status computed above.
                        outboundStatus = new MobileConnectivityStatusResult(false);
                        outboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.CompatibleHandheldMissingInactive);
                        SetStatusToCriticalIWhenNohandheldVehicleHasWorkToday(thisVehicle, ref outboundStatus, dc);
                    }
                }
                else
                {
                    // The vehicle-not-mobile flag is added to the constructor's initial status.
                    outboundStatus = new MobileConnectivityStatusResult(false);
                    outboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.VehicleNotMobileEnabled);
                    outboundStatus.StatusDescription = "Vehicle is not set to use mobiles";
                }

                thisVehicle.MobileConnectivityOutboundStatus = outboundStatus.Status;
                thisVehicle.OutboundQueueComment = outboundStatus.StatusDescription;
                thisVehicle.OutboundQueueTraficLightColour = outboundStatus.Colour;
                bDirty = true;
            }
            else
            {
                // Null vehicle: a default result and false, so nothing is written.
                outboundStatus = new MobileConnectivityStatusResult(false);
                outboundStatus.Status_SetBitFieldEnum(MobileConnectivityStatus.AllIsWellMobileOperationsCommittedAllDone);
            }
            return bDirty;
        }

        /// <summary>
        /// Runs outbound then inbound on the same vehicle and data context, and calls SubmitChanges
        /// once if either reported a change. A non-null vehicle always leads to a commit; a null
        /// one never does.
        /// </summary>
        public static bool UpdateConnectivityInfoInboundandOutbound(Vehicle thisVehicle, ZalroniaDataContext dc, out MobileConnectivityStatusResult outboundStatus, out MobileConnectivityStatusResult inboundStatus)
        {
            bool bDirty;
            bool pendingOutbound = UpdateOutboundConnectivityInfoDoNoDbCommitYet(thisVehicle, ref dc, null, true, out outboundStatus);
            bool pendingInbound = UpdateInboundConnectivityInfoDoNoDbCommitYet(thisVehicle, ref dc, null, true, out inboundStatus);
            bDirty = (pendingOutbound || pendingInbound);
            if (bDirty)
            {
                dc.SubmitChanges();
            }
            return bDirty;
        }

        private static string JsStringArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            var sb = new StringBuilder(value.Length * 2);
            foreach (char c in value)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
                    sb.Append(c);
                else
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the seconds until the timestamp's age reaches the lowest threshold it has not
        /// yet passed, checking Good, then Warning, then Critical. For example, with 0/15/30 and a
        /// message 1210 seconds old (20 whole minutes), Good and Warning are passed, so the result
        /// is 1800 − 1210 = 590. Once past Critical, the default interval is used.
        /// </summary>
        public static int GetIntervalToNextUpdate(DateTime OldestQueuedMessageDateTime, ConnectivityThresholds connectivityThresholds)
        {
            // Rounded to whole seconds; minutesOld then truncates them by integer division, so
            // 1210 seconds counts as 20 minutes.
            int secondsOld = Convert.ToInt32((DateTime.Now - OldestQueuedMessageDateTime).TotalSeconds);
            int minutesOld = Convert.ToInt32(secondsOld / 60);
            int nextUpdateInSecs = DefaultAppServOpsTrafficLightUpdateIntervalSeconds;
            if (connectivityThresholds.Good > minutesOld)
                nextUpdateInSecs = ((connectivityThresholds.Good * 60) - secondsOld);
            else if (connectivityThresholds.Warning > minutesOld)
                nextUpdateInSecs = ((connectivityThresholds.Warning * 60) - secondsOld);
            else if (connectivityThresholds.Critical > minutesOld)
                nextUpdateInSecs = ((connectivityThresholds.Critical * 60) - secondsOld);
            // A negative interval, for example from negative thresholds, is replaced by the
            // default so the caller never gets a negative refresh time.
            if (nextUpdateInSecs < 0)
            {
                nextUpdateInSecs = DefaultAppServOpsTrafficLightUpdateIntervalSeconds;
            }
            return nextUpdateInSecs;
        }

        /// <summary>
        /// Thresholds in minutes for one direction. The checks compare against Critical first, so
        /// it is expected to be the largest.
        /// </summary>
        public class ConnectivityThresholds
        {
            public int Critical { get; set; }
            public int Warning { get; set; }
            public int Good { get; set; }
        }

        /// <summary>
        /// Status is an integer holding MobileConnectivityStatus flags. Colour is recomputed from
        /// those flags each time a flag is added through Status_SetBitFieldEnum.
        /// </summary>
        public class MobileConnectivityStatusResult
        {
            public bool IsOutbound { get; set; }
            private int _Status;
            public int Status
            {
                get { return _Status; }
                set { _Status = value; }
            }
            public string StatusDescription { get; set; }
            public int NextUpdate { get; set; }
            public bool IsDirty { get; set; }

            public MobileConnectivityStatusResult(bool IsInbound)
            {
                this.IsOutbound = !IsInbound;
                // The enum's "d" format gives its numeric value as text, which is parsed back to
                // int. Colour is not set here, so it stays null until the first flag is added.
                Status = Convert.ToInt32(MobileConnectivityStatus.AllIsWellMobileOperationsCommittedAllDone.ToString("d"));
                NextUpdate = DefaultAppServOpsTrafficLightUpdateIntervalSeconds;
                IsDirty = false;
            }

            /// <summary>
            /// Adds the flag's bits only if they are not all present already. For example, a flag
            /// of value 4 added to a Status of 0 gives 4, and adding it again leaves 4.
            /// </summary>
            public void Status_SetBitFieldEnum(MobileConnectivityStatus aStatusToAdd)
            {
                Int32 intstatus = Convert.ToInt32(aStatusToAdd.ToString("d"));
                if ((Status & intstatus) != intstatus)
                {
                    Status += intstatus;
                }
                // Recomputed on every addition, so Colour always reflects the most severe flag
                // present.
                this.Colour = SetColour(IsOutbound, this);
            }

            /// <summary>
            /// True only when every bit of the given flag is set in Status.
            /// </summary>
            public bool Status_IsEnumBitFieldSet(MobileConnectivityStatus BitStatusToCheck)
            {
                bool bResult = false;
                Int32 intstatus = Convert.ToInt32(BitStatusToCheck.ToString("d"));
                if ((Status & intstatus) == intstatus)
                {
                    bResult = true;
                }
                return bResult;
            }

            public string Colour { get; set; }

            /// <summary>
            /// The style is chosen from the flags in order of severity: critical, then warning,
            /// then good, then inactive. If none of these is set, the result is an empty string.
            /// The branch is picked by result.IsOutbound.
            /// </summary>
            public static string SetColour(bool IsOutbound, MobileConnectivityStatusResult result)
            {
                string retColor = "";
                if (result.IsOutbound)
                {
                    if (result.Status_IsEnumBitFieldSet(MobileConnectivityStatus.OutOfBoundsCriticalIssuePublish))
                    {
                        retColor = ColourQueueOutboundStatusCritical + "height:7px;width:7px;";
                    }
                    else if (result.Status_IsEnumBitFieldSet(MobileConnectivityStatus.OutOfBoundsWarningIssuePublish))
                    {
                        retColor = ColourQueueOutboundStatusWarning + "height:7px;width:7px;";
                    }
                    else if (result.Status_IsEnumBitFieldSet(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssue))
                    {
                        retColor = ColourQueueOutboundStatusGood + "height:7px;width:7px;";
                    }
                    else if (result.Status_IsEnumBitFieldSet(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssueInactive))
                    {
                        // The inactive state draws a white circle with a grey border in place of a
                        // coloured light.
                        retColor = "#FFFFFF;border-radius:50%;border:1px solid grey;height:7px;width:7px;";
                    }
                }
                else
                {
                    if (result.Status_IsEnumBitFieldSet(MobileConnectivityStatus.OutOfBoundsCriticalIssuePublish))
                    {
                        retColor = ColourQueueInboundStatusCritical + "height:7px;width:7px;";
                    }
                    else if (result.Status_IsEnumBitFieldSet(MobileConnectivityStatus.OutOfBoundsWarningIssuePublish))
                    {
                        retColor = ColourQueueInboundStatusWarning + "height:7px;width:7px;";
                    }
                    else if (result.Status_IsEnumBitFieldSet(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssue))
                    {
                        retColor = ColourQueueInboundStatusGood + "height:7px;width:7px;";
                    }
                    else if (result.Status_IsEnumBitFieldSet(MobileConnectivityStatus.WithinStatusBoundsGoodIgnoreIssueInactive))
                    {
                        retColor = "#FFFFFF;border-radius:50%;border:1px solid grey;height:7px;width:7px;";
                    }
                }
                return retColor;
            }
        }
    }
}
