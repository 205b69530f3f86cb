/*
 * Raises a user notification when handheld work arrives for a ticket that is no longer assigned,
 * provided the processing results carry metadata. It reads the recipients from a comma-separated
 * setting and builds an HTML description from the error scenario plus three links produced by
 * ZalroniaQueue_InboundFailed. Everything then goes to NotificationHelper.Add, with the ticket
 * number as the object id.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
    public class Notify_HandheldWorkDoneOnDeassignedTicket
    {
        public const string NOTIFY_TITLE = "Handheld Work On {0} {1} is REJECTED";
        public const string TARGET_USERS_SETTING_LIST_NAME = "receivedhandheldworkerrornotification";

        public static void AddNotification(InboundProcessedMessageOut ProcessedResults, log4net.ILog Log, Welrobex.Messaging.Common.IJournalledMessageInbound JournalledMessage, ZalroniaInboundFailed_QItem FailedQueueItem, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            // Without metadata there is no ticket to describe, so no notification is recorded at
            // all.
            if (ProcessedResults.HasMetaData)
            {
                // The setting holds comma-separated entries; for example, "ann,bob" yields two
                // target users.
                List<string> targetUsers = StringHelper.ConvertToList(SettingsHelper.LoadSetting(TARGET_USERS_SETTING_LIST_NAME, dc), ',');

                string label = String.Format("<b>{0}<br />", ProcessedResults.ErrorScenario);

                string AbsoluteURL = null;

                MobileApplicationType TicketType;
                // The ticket type id is turned into text and parsed as MobileApplicationType. A
                // numeric string parses even when no member has that value. If parsing fails, no
                // notification is added.
                if (Enum.TryParse<MobileApplicationType>(Convert.ToString(ProcessedResults.MetaData.TicketTypeId), out TicketType))
                {
                    switch (TicketType)
                    {
                        case MobileApplicationType.Skip:
                        {
                            AbsoluteURL = string.Format("/Modules/Skip/SkipTickets3.aspx?unscheduled=true&ticketno={0}",ProcessedResults.MetaData.TicketNumber);
                            break;
                        }
                        case MobileApplicationType.Trade:
                        {
                            AbsoluteURL = String.Format("/Modules/Trade/Rounds/Operations/CollectionDetails.aspx?id={0}", ProcessedResults.MetaData.TicketNumber);
                            break;
                        }
                        case MobileApplicationType.Material:
                        case MobileApplicationType.MaterialPickup:
                        {
                            AbsoluteURL = String.Format("/Modules/Material/MaterialTickets2.aspx?unscheduled=true&search={0}", ProcessedResults.MetaData.TicketNumber);
                            break;
                        }
                        default:
                        {
                            AbsoluteURL = "#";
                            break;
                        }
                    }

                    // The HTML description holds the bold error label, then links to the ticket's
                    // logged activity, its outstanding orders and its retry-after-failure page,
                    // separated by "or".
                    StringBuilder objNotifyDescription = new StringBuilder();
                    objNotifyDescription.AppendFormat("{0}<br /><br />", label);
                    objNotifyDescription.AppendLine("For more info click:<br />");
                    objNotifyDescription.AppendFormat("{0}<br />", ZalroniaQueue_InboundFailed.GetATicketsLoggedActivityFriendlyTextLink(ProcessedResults.MetaData.TicketId, ProcessedResults.MetaData.TicketTypeId));
                    objNotifyDescription.Append("or<br />");
                    objNotifyDescription.AppendFormat("{0}<br />", ZalroniaQueue_InboundFailed.GetATicketsOutstandingOrdersFriendlyTextLink(ProcessedResults.MetaData.TicketNumber, ProcessedResults.MetaData.TicketTypeId));
                    objNotifyDescription.Append("or<br />");
                    objNotifyDescription.Append(ZalroniaQueue_InboundFailed.GetATicketsRetryAfterFailureURL(ProcessedResults.MetaData.TicketNumber, ProcessedResults.MetaData.TicketTypeId));

                    // The title fills NOTIFY_TITLE with the enum name of the ticket type and the
                    // ticket number. The driver's name from the metadata goes in the argument
                    // after the target users.
                    NotificationHelper.Add(
                                            NotificationType.HandheldWorkDoneOnDeassignedTicket,
                                            ProcessedResults.MetaData.TicketNumber,
                                            null,
                                            String.Format(NOTIFY_TITLE, ProcessedResults.MetaData.TicketTypeIdAsEnum.ToString(), ProcessedResults.MetaData.TicketNumber),
                                            objNotifyDescription.ToString(),
                                            targetUsers,
                                            ProcessedResults.MetaData.DriverName,

                                            dc);
                }
            }
            
        }
    }
}
