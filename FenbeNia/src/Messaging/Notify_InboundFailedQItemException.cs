/*
 * Raises a notification when an inbound handheld message lands in the failed queue. It looks up
 * the same message in the inbound journal by its id to see whether metadata was recorded for it.
 * If a ticket number is known, the title names the ticket and the description adds links for it.
 * Otherwise a generic title and a text pointing to the failed queue are used. Either way the
 * journalled message id becomes the notification's object id.
 */
using Welrobex.Messaging.Common;
using Welrobex.Messaging.Common.SQLServer;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
    public class Notify_InboundFailedQItemException
    {
        public const string NOTIFY_TITLE = "Handheld Work Rejected";
        public const string NOTIFY_TITLE_withMetaData = "Handheld Work On {0} {1} is REJECTED";
        public const string TARGET_USERS_SETTING_LIST_NAME = "receivedhandheldworkerrornotification";

        /// <summary>
        /// Used as the whole description when no ticket is known, and as the first paragraph of the
        /// richer description.
        /// </summary>
        private const string NOTIFICATION_DESCRIPTION = "Check The Zalronia_Inbound_Failed Queue See:\n\rAdministration | MobileDevices | MessageQueues | Zalronia_Inbound_Failed";

        public static void AddNotification(ILog Log, Welrobex.Messaging.Common.JournalledMessageInbound JournalledMessage, Welrobex.Messaging.Common.MessageInboundFailed failedMessage, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Recipients come from the same comma-separated setting that the deassigned-ticket
            // notification reads.
            List<string> targetUsers = StringHelper.ConvertToList(SettingsHelper.LoadSetting(TARGET_USERS_SETTING_LIST_NAME, dc), ',');

            // find the Journalled Inbound Message
            ZalroniaInboundJournal_QItem PossiblyJournalledInboundMessage;
            // Get returns a shared journal instance, which is created on first use from this
            // context's connection string and queuing system.
            ZalroniaInboundJournal MyZalroniaInboundJournal = ZalroniaInboundJournal.Get(mc.MessageQueueDatabaseConnectionString, mc.GetMessageQueueingSystem());
            if (MyZalroniaInboundJournal != null)
            {
                // The failed message and its journal entry share an Id, so the journal row can be
                // fetched directly.
                PossiblyJournalledInboundMessage = MyZalroniaInboundJournal.GetZalroniaInboundJournal_QItem(JournalledMessage.Id);
            }
            else
            {
                PossiblyJournalledInboundMessage = null;
            }

            // All three checks guard the richer branch: the journal entry must exist, it must
            // carry MetaDataAdded, and it must have a non-blank ticket number. A whitespace-only
            // number falls through to the generic notification.
            if (PossiblyJournalledInboundMessage != null && PossiblyJournalledInboundMessage.MetaDataAdded != null && string.IsNullOrWhiteSpace(PossiblyJournalledInboundMessage.MetaDataAdded.TicketNumber) == false)
            {
                // The link helpers are given the ticket id, ticket number and type id from the
                // journal metadata, not from the failed message.
                StringBuilder objNotifyDescription = new StringBuilder();
                objNotifyDescription.AppendFormat("{0}<br /><br />", NOTIFICATION_DESCRIPTION);
                objNotifyDescription.AppendLine("Or for more info click:<br />");
                objNotifyDescription.AppendFormat("{0}<br />", ZalroniaQueue_InboundFailed.GetATicketsLoggedActivityFriendlyTextLink(PossiblyJournalledInboundMessage.MetaDataAdded.TicketId, PossiblyJournalledInboundMessage.MetaDataAdded.TicketTypeId));
                objNotifyDescription.Append("or<br />");
                objNotifyDescription.AppendFormat("{0}<br />", ZalroniaQueue_InboundFailed.GetATicketsOutstandingOrdersFriendlyTextLink(PossiblyJournalledInboundMessage.MetaDataAdded.TicketNumber, PossiblyJournalledInboundMessage.MetaDataAdded.TicketTypeId));
                objNotifyDescription.Append("or<br />");
                objNotifyDescription.Append(ZalroniaQueue_InboundFailed.GetATicketsRetryAfterFailureURL(PossiblyJournalledInboundMessage.MetaDataAdded.TicketNumber, PossiblyJournalledInboundMessage.MetaDataAdded.TicketTypeId));

                NotificationHelper.Add(
                                        NotificationType.HandheldWorkRejected_InInboundQueue,
                                        JournalledMessage.Id, // ObjectId
                                        null,
                                        String.Format(NOTIFY_TITLE_withMetaData, PossiblyJournalledInboundMessage.MetaDataAdded.TicketTypeIdAsEnum.ToString(), PossiblyJournalledInboundMessage.MetaDataAdded.TicketNumber), // Title
                                        objNotifyDescription.ToString(), // Description
                                        targetUsers, // TargetUsers
                                        null, // TargetArea
                                        dc);
            }
            else
            {
                // Used when the journal has no entry or no usable ticket number, so the
                // notification can point users only to the failed queue screen.
                NotificationHelper.Add(
                                        NotificationType.HandheldWorkRejected_InInboundQueue,
                                        JournalledMessage.Id, // ObjectId
                                        null,
                                        NOTIFY_TITLE, // Title
                                        NOTIFICATION_DESCRIPTION, // Description
                                        targetUsers, // TargetUsers
                                        null, // TargetArea
                                        dc);
            }
            
        }
    }
}
