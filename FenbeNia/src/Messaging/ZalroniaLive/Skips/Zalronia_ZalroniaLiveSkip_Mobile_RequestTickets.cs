/*
 * Carries only a device identifier and a vehicle id, with no outcome or metadata logic of its own.
 */
namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    #region Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets

    public class Zalronia_ZalroniaLiveSkip_Mobile_RequestTickets
    {
        public string DeviceIdentifier { get; set; }
        public int VehicleId { get; set; }
    }

    #endregion
}
