/*
 * Applies a mobile logon message: it updates the matching non-deleted device record (user, login
 * times, software version, location, application type) and clears its vehicle assignment, then
 * always inserts a new ZalroniaLiveDevice row recording the logon. An unknown device is only
 * logged, but a live row is still added with empty login times.
 */
using Welrobex.Messaging.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Messaging.Banksman;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Messaging;

namespace Zalronia.MobileMessageServer
{
    public class Zalronia_Banksman_Mobile_LogonProcessor
    {
        internal static void Zalronia_Banksman_Mobile_Logon(IMessage MessageWrapper, Zalronia_Banksman_Mobile_Logon m, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            MobileDevice md = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == m.DeviceIdentifier && !d.Deleted);

            if (md != null)
            {
                // Every logon drops the device's vehicle link and stored registration.
                md.VehicleId = null;
                md.VehicleRegWITHNOSPACES = "";

                if (md.UserName != m.UserName)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Device.UserName from '{0}' to '{1}'.", md.UserName, m.UserName);
                    md.UserName = m.UserName;
                }
                
                // A device that never logged in has a null LastLoginTime, read here as
                // DateTime.MinValue, so its first login passes this test; a login is saved only if
                // it also falls on the server's current date.
                if( m.LoginTime >= md.LastLoginTime.GetValueOrDefault())
                {
                    if (DateTime.Now.Date == m.LoginTime.Date)
                    {
                        WelteBexLogHelper.Log.InfoFormat("Updating Device.LastLoginTime to {0}.", m.LoginTime);
                        md.LastLoginTime = m.LoginTime;
                    }
                    else
                    {
                        WelteBexLogHelper.Log.WarnFormat("The login time {0} is on a different day. The message may have been delayed, or the mobile may have the date set incorrectly.", m.LoginTime);
                    }
                }
                else
                {
                    WelteBexLogHelper.Log.WarnFormat("The LoginTime in the message {0} was earlier than the LastLoginTime of the device {1}. The LastLoginTime has not been updated.", m.LoginTime, md.LastLoginTime);
                }

                // Example: FirstLogonToday is Saturday 22:00 and a login arrives Sunday 06:00;
                // Sunday's date is later, so the value resets to the new login. A second Sunday
                // login keeps the first one.
                if (!md.FirstLogonToday.HasValue //if this mobile didnt login earlier today
                    || m.LoginTime.Date > md.FirstLogonToday.Value.Date) // or a login on sunday after a login on saturday (this was the guard from logging in after midnight that day)
                {
                    md.FirstLogonToday = m.LoginTime;
                }

                if (md.SWVersion != m.SWVersion)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Device.SWVersion from '{0}' to '{1}'.", md.SWVersion, m.SWVersion);
                    md.SWVersion = m.SWVersion;
                }

                if (md.LocationId != m.LocationId)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Device.Location from '{0}' to '{1}'.", md.LocationId, m.LocationId);
                    md.LocationId = m.LocationId;
                }

                // A null SupportsMobileSite is treated like false.
                if (m.SupportsMobileSite != null && m.SupportsMobileSite.Value)
                {
                    md.ApplicationType = $"{ApplicationType.ZalroniaLiveBanksman} | {ApplicationType.ZalroniaSite}";
                    // The enum is formatted with "d" as its numeric value and converted back to an
                    // int; both branches store the same login type and differ only in
                    // ApplicationType.
                    md.MobileDeviceLoginType = (MobileDeviceLoginType.Zalronia_BKsMn).ToString("d").ToInt32();
                }
                else
                {
                    md.ApplicationType = ApplicationType.ZalroniaLiveBanksman.ToString();
                    md.MobileDeviceLoginType = (MobileDeviceLoginType.Zalronia_BKsMn).ToString("d").ToInt32();
                }
            }
            else
            {
                WelteBexLogHelper.Log.WarnFormat("Device {0} does not exist.", m.DeviceIdentifier);
            }

            // Device changes are committed before the live row is built, so a failure inserting
            // that row leaves them saved.
            dc.SubmitChanges();

            // This row is only checked for existence: FirstLogonToday is copied only when the
            // device identifier already has a live row, so the first row for a device gets none.
            ZalroniaLiveDevice latestZalroniaLiveDevice = dc.ZalroniaLiveDevices
                .Where(W => W.DeviceIdentifier == m.DeviceIdentifier)
                .OrderByDescending(i => i.Id) //in case multiple records are added, prefer the most recent one
                .FirstOrDefault();

            ZalroniaLiveDevice live = new ZalroniaLiveDevice();
            live.Deleted = false;
            live.VehicleRegistration = null;
            live.VehicleId = null;
            live.DeviceIdentifier = m.DeviceIdentifier;

            if (latestZalroniaLiveDevice != null)
            {
                // md is null when the device was not found, so this line and the next leave the
                // values empty in that case.
                live.FirstLogonToday = md?.FirstLogonToday;
            }

            live.LastLoginTime = md?.LastLoginTime;
            live.UserName = m.UserName;
            dc.ZalroniaLiveDevices.InsertOnSubmit(live);

            dc.SubmitChanges();
        }
    }
}
