/*
 * Handles a logout message by looking up the non-deleted device it names, logging a warning when
 * there is none, and then submitting pending changes on the data context.
 */
using Welrobex.Messaging.Common;
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using Zalronia.DataBase;

namespace Zalronia.MobileMessageServer
{
    public class Zalronia_ZalroniaLive_Mobile_LogoutProcessor
    {
        internal static void Zalronia_ZalroniaLive_Mobile_Logout(IMessage MessageWrapper, Zalronia_ZalroniaLive_Mobile_Logout m, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            MobileDevice md = dc.MobileDevices.FirstOrDefault(d => d.DeviceIdentifier == m.DeviceIdentifier && !d.Deleted);

            if (md != null)
            {
            }
            else
            {
                WelteBexLogHelper.Log.WarnFormat("Device {0} does not exist.", m.DeviceIdentifier);
            }

            // Runs whether or not the device was found.
            dc.SubmitChanges();
        }
    }
}
