/*
 * Builds HTML anchors and relative URLs that take a user from a failed inbound ticket to other
 * admin pages: the queue details page set to reprocess the ticket, the outstanding-tickets page
 * for the ticket's type, and its activity log. Ticket values are URI-escaped into query strings.
 * The two friendly-text links HTML-encode the whole URL before placing it in the href attribute.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using Welrobex.Messaging.Common.SQLServer;
using Zalronia.Core;

namespace FenbeNia
{
    public partial class ZalroniaQueue_InboundFailed : SQLServerMessageQueue_InboundFailed
    {
        /// <summary>
        /// Null ticket values are treated as empty strings before escaping. queueName is this
        /// queue's table name, so the details page opens on this queue, filtered to the ticket,
        /// with Reprocess=true.
        /// </summary>
        public static string GetATicketsRetryAfterFailureURL(string TicketNumber, string TicketTypeId)
        {
            StringBuilder FriendlyHTML = new StringBuilder();
            FriendlyHTML.AppendFormat("<a href=\"/Administration/MobileDevices/MessageQueues/MessageQueueDetails.aspx?queueName={0}&TicketNumber={1}&TicketTypeId={2}&Reprocess=true\" target=\"_blank\" >",
                                      TABLE_NAME, Uri.EscapeDataString(TicketNumber ?? ""), Uri.EscapeDataString(TicketTypeId ?? ""));
            FriendlyHTML.Append("Retry processing this ticket's failed (and succeeded) messages</a>");
            return FriendlyHTML.ToString();
        }

        public static string GetATicketsOutstandingOrdersURL(string TicketNumber, string TicketTypeId)
        {
            // Stays empty when TicketTypeId does not parse as a MobileApplicationType. A parsed
            // type with no case of its own yields "#" instead.
            string URLToDisplay = "";
            MobileApplicationType TicketTypeIdEnum;
            // Enum.TryParse also accepts numeric strings. A number with no matching member still
            // parses and falls to the default case.
            if (Enum.TryParse(TicketTypeId, out TicketTypeIdEnum))
            {
                switch (TicketTypeIdEnum)
                {
                    case MobileApplicationType.Skip:
                        URLToDisplay = string.Format(
                            "{0}?unscheduled=true&ticketno={1}",
                            "/Modules/Skip/SkipTickets3.aspx",
                            Uri.EscapeDataString(TicketNumber ?? ""));
                        break;
                    case MobileApplicationType.Vehicle:
                        URLToDisplay = string.Format(
                            "{0}?id={1}",
                            "/Modules/Trade/Rounds/Operations/CollectionDetails.aspx",
                            Uri.EscapeDataString(TicketNumber ?? ""));
                        break;
                    // Both material types share one search page.
                    case MobileApplicationType.Material:
                    case MobileApplicationType.MaterialPDA:
                        URLToDisplay = string.Format(
                            "{0}?unscheduled=true&search={1}",
                            "/Modules/Material/MaterialTickets2.aspx",
                            Uri.EscapeDataString(TicketNumber ?? ""));
                        break;
                    default:
                        URLToDisplay = "#";
                        break;
                }

            }
            return URLToDisplay;
        }

        public static string GetATicketsOutstandingOrdersFriendlyTextLink(string TicketNumber, string TicketTypeId)
        {
            // The URL is HTML-encoded because it sits in an attribute. An & becomes &amp;, which
            // the browser decodes back. When the type does not parse, the href is empty.
            return string.Format(
                "<a href =\"{0}\" target=\"_blank\" > This Ticket on Outstanding tickets</a>",
                WebUtility.HtmlEncode(GetATicketsOutstandingOrdersURL(TicketNumber, TicketTypeId)));
        }

        public static string GetATicketsLoggedActivityFriendlyTextLink(string TicketId, string TicketTypeId)
        {
            // The log URL comes from LoggedDataHelper and is HTML-encoded for the attribute, as in
            // the outstanding-tickets link.
            return string.Format(
                "<a href =\"{0}\" target=\"_blank\" >Logs</a>",
                WebUtility.HtmlEncode(LoggedDataHelper.GetATicketsLoggedActivityURL(TicketId, TicketTypeId)));
        }
    }
}
