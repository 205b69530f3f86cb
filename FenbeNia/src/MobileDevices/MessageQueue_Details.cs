/*
 * Pairs a device identifier with an asset number, both plain strings.
 */
namespace FenbeNia.MobileDevices
{
    public class MessageQueue_Details
    {
        public string DeviceIdentifier { get; set; }
        public string AssetNumber { get; set; }
    }
}
