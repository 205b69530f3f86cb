/*
 * Maps MessagingSystem values to display labels that name a client platform. Values outside the
 * three handled cases return an empty string.
 */
namespace Zalronia.Core
{
    public class MessagingSystemHelper
    {
        public static string GetFriendlyName(MessagingSystem messagingSystem)
        {
            switch (messagingSystem)
            {
                case MessagingSystem.None:
                    return "None";
                case MessagingSystem.ExternalMessages:
                    return "Windows Mobile (Casio)";
                case MessagingSystem.XmlMessages:
                    return "Android";
                default:
                    return "";
            }
        }
    }
}
