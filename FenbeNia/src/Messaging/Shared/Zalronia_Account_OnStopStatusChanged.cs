/*
 * Message reporting an account's on-stop status, with the new value in OnStop.
 */
namespace FenbeNia.Messaging.Shared
{
    public class Zalronia_Account_OnStopStatusChanged
    {
        public int AccountId { get; set; }
        public bool OnStop { get; set; }
    }
}
