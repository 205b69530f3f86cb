/*
 * Handles a device initialisation request from a handheld. It finds the non-deleted MobileDevice
 * row whose DeviceIdentifier matches the message. It copies the message's application type into
 * both ApplicationType and InitialisedApplicationType and its software version into SWVersion,
 * logging each field only when its value changes. It then submits the data context and calls
 * ExternalZalroniaLiveHelper.PerformDeviceInit_MessageBasedDevice for that device.
 */
using System.Linq;
using Zalronia.DataBase;
using FenbeNia;
using FenbeNia.External;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    public class DeviceInitRequestMessageProcessor
    {
        public static void Zalronia_ZalroniaLive_Mobile_DeviceInitRequest(Zalronia_ZalroniaLive_Mobile_DeviceInitRequest m, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge)
        {
            // FirstOrDefault yields null when no non-deleted device has this identifier; rows
            // flagged Deleted are never picked up even if their identifier matches.
            var Handheld = (from d in dc.MobileDevices
                            where d.DeviceIdentifier == m.DeviceIdentifier &&
                            d.Deleted == false
                            select d).FirstOrDefault();

            if (Handheld != null)
            {
                if (Handheld.ApplicationType != m.ApplicationType)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Device.ApplicationType from '{0}' to '{1}'.", Handheld.ApplicationType, m.ApplicationType);
                    Handheld.ApplicationType = m.ApplicationType;
                }
                if (Handheld.InitialisedApplicationType != m.ApplicationType)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Device.InitialisedApplicationType from '{0}' to '{1}'.", Handheld.InitialisedApplicationType, m.ApplicationType);
                    Handheld.InitialisedApplicationType = m.ApplicationType;
                }
                if (Handheld.SWVersion != m.SWVersion)
                {
                    WelteBexLogHelper.Log.InfoFormat("Changing Device.SWVersion from '{0}' to '{1}'.", Handheld.SWVersion, m.SWVersion);
                    Handheld.SWVersion = m.SWVersion;
                }
            }
            else
            {
                // An unknown device is only logged: the method still goes on to submit and to call
                // the init helper, passing Handheld as null.
                WelteBexLogHelper.Log.WarnFormat("Device {0} does not exist.", m.DeviceIdentifier);
            }

            // Saves the updated fields before the init helper runs with the same data context.
            dc.SubmitChanges();

            WelteBexLogHelper.Log.InfoFormat("Sending '{0}' initialisation messages to device {1}", m.ApplicationType, m.DeviceIdentifier);
            ExternalZalroniaLiveHelper.PerformDeviceInit_MessageBasedDevice("", Handheld, dc, mc, false);


        }

    }



}
