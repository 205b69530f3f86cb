namespace FenbeNia.Messaging.ZalroniaLive.Banksman
{
    /// <summary>
    /// A banksman handheld asks for the loading tickets of its location.
    /// </summary>
    public class Zalronia_Banksman_Mobile_RequestTickets
    {
        public string DeviceIdentifier { get; set; }
        public int LocationId { get; set; }
        public string Username { get; set; }
    }
}
