/*
 * Message reporting an address's on-stop status, with the new value in OnStop.
 */
namespace FenbeNia.Messaging.Shared
{
    public class Zalronia_Address_OnStopStatusChanged
    {
        public int AddressId { get; set; }
        public bool OnStop { get; set; }
    }
}
