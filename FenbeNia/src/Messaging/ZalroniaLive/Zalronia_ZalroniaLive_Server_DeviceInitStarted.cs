/*
 * Has no members, so only the type itself carries meaning to the receiver.
 */
namespace FenbeNia.Messaging.ZalroniaLive
{
    public class Zalronia_ZalroniaLive_Server_DeviceInitStarted
    {
    }
}
