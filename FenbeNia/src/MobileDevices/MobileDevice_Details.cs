/*
 * Describes a mobile device along with the vehicle and driver it was last used with; the
 * constructor sets all five properties, and each can still be changed afterwards.
 */
namespace FenbeNia.MobileDevices
{
    public class MobileDevice_Details
    {
        public MobileDevice_Details(string DeviceIdentifier, int? LastVehicleId, string LastVehicleRegistration, string LastDriverName, string Alias)
        {
            this.DeviceIdentifier = DeviceIdentifier;
            this.LastVehicleId = LastVehicleId;
            this.LastVehicleRegistration = LastVehicleRegistration;
            this.LastDriverName = LastDriverName;
            this.Alias = Alias;
        }
        public string DeviceIdentifier { get; set; }
        /// <summary>
        /// Nullable, so a device with no last vehicle keeps null here.
        /// </summary>
        public int? LastVehicleId { get; set; }
        public string LastVehicleRegistration { get; set; }
        public string LastDriverName { get; set; }
        public string Alias { get; set; }
    }
}
