/*
 * Messaging system choices with three distinct values, None (0) among them. Mobile aliases
 * ExternalMessages (1), and every other alias shares XmlMessages (2).
 */
using System.Web.UI.WebControls;

namespace Zalronia.Core
{
    public enum MessagingSystem
    {
        None = 0,
        ExternalMessages = 1,
        XmlMessages = 2,

        Mobile = ExternalMessages,
        MobileMessaging = XmlMessages,
        ZalroniaLiveInHouse = XmlMessages,
        Sql = XmlMessages,
        ZalroniaLive = XmlMessages,
        ZalroniaMessaging = XmlMessages
    }
}
