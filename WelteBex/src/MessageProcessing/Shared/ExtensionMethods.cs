/*
 * Handles two kinds of server-side device messages. A mobile command clears a device's outbound
 * queue, and a resend command also sends the device's init messages again. The init path depends
 * on the application type stored for the device, and the resend flag is passed as true. A server
 * notification only updates the device's queued-up statistics with the message timestamp.
 */
using Welrobex.Messaging.Common;
using System;
using System.Linq;
using System.ServiceProcess;
using System.Web;
using FenbeNia.Messaging;
using FenbeNia.Messaging.Shared;
using Zalronia.DataBase;
using Zalronia.MobileMessageServer.MessageProcessing;
using Zalronia.MobileMessageServer.MessageProcessing.Shared;
using Common = FenbeNia;

namespace Zalronia.MobileMessageServer.MessageProcessing.Shared
{
    public class MobileCommandMessageProcessor
    {
        internal static void Zalronia_Mobile_Command(IMessage MessageWrapper, Zalronia_Mobile_Command message, ZalroniaDataContext dc, ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            IMessageQueuingSystem mqs = mc.GetMessageQueueingSystem();
            var deviceIdentifiers = Common.Messaging.MobileDeviceHelper.GetAllDeviceIdentifiers(dc);
            // The outbound queue is found by configured name, which is the device identifier
            // itself. The journal queue name adds "_Journal" to it.
            IMessageQueue deviceOutboundQueue = mqs.GetMessageQueueByConfiguredName(message.DeviceIdentifier);
            IMessageQueue journalMessageQueue = mc.GetMessageQueue(message.DeviceIdentifier + "_Journal");

            // Only the two purge commands are accepted. Any other command throws before any queue
            // is touched.
            switch(message.Command)
            {
                case "PURGE_THIS_DEVICES_OUTBOUND_QUEUE":
                case "PURGE_THIS_DEVICES_OUTBOUND_QUEUE_AND_RESEND":
                    break;
                default:
                    throw new NotImplementedException(String.Format("Zalronia_Mobile_Command - command ({0}) not implemented.  With CommandParameters '{1}'.  For Device({2})", message.Command, message.CommandParameters, message.DeviceIdentifier));
            }

            // The whole message is passed, so the queue sees which of the two commands it carries.
            // Journal entries expire JournalMessageExpiry after now.
            var mqc = new ApplyMessageQueueCommand(MessageWrapper, MessageWrapper.Label, null, message.GetType(), message, journalMessageQueue, DateTime.Now.Add(mc.JournalMessageExpiry));
            deviceOutboundQueue.ProcessMessageQueueCommand(mqc);

            // Only the resend command runs this block, because the plain purge command does not
            // contain the longer resend text.
            if (message.Command.Contains("PURGE_THIS_DEVICES_OUTBOUND_QUEUE_AND_RESEND"))
            {
                // A device row is expected for the identifier, because its stored ApplicationType
                // is read straight after.
                var device = dc.MobileDevices.FirstOrDefault(m => m.DeviceIdentifier.Equals(message.DeviceIdentifier));
                // ZalroniaSite devices get the site init; all other application types go through
                // the ZalroniaLive init with their stored type.
                if (device.ApplicationType.Contains(Common.Messaging.ApplicationType.ZalroniaSite.ToString()))
                {
                    var init = new Common.Messaging.ZalroniaSite.Zalronia_ZalroniaSite_DeviceInitRequest();
                    init.DeviceIdentifier = device.DeviceIdentifier;
                    // The last argument marks this init as a resend after a purge.
                    MessageProcessing.ZalroniaSite.ZalroniaSiteMessageProcessor.Zalronia_ZalroniaSite_DeviceInitRequest(init, dc, mc, true);
                }
                else
                {
                    var init = new Common.Messaging.ZalroniaLive.Zalronia_ZalroniaLive_Mobile_DeviceInitRequest();
                    init.DeviceIdentifier = device.DeviceIdentifier;
                    init.ApplicationType = device.ApplicationType;
                    // The stored application type is copied onto the request so the ZalroniaLive
                    // init keeps the device's own type.
                    DeviceInitRequestMessageProcessor.Zalronia_ZalroniaLive_Mobile_DeviceInitRequest(init, dc, mc, true);
                }
            }
        }
    }
}

namespace Zalronia.MobileMessageServer.MessageProcessing.Shared
{
    public class MQBM_Server_NotificationProcessor
    {
        internal static void MQBM_Server_Notification(IMessage MessageWrapper, Welrobex.Messaging.Common.MQBM_Server_Notification message, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Passes the notification's own timestamp, not the time of processing.
            Common.Messaging.MobileDeviceHelper.UpdateQueuedUpStatistics(message.DeviceIdentifier, dc, mc, message.Timestamp);
        }
    }
}
