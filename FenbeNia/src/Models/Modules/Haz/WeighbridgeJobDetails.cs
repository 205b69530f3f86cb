/*
 * Holds weighbridge results and vehicle details for a completed job. The weights and times are
 * kept as strings. Each signature is held both as raw bytes and as a string.
 */
namespace FenbeNia.Models.Modules.Haz
{
    public class WeighbridgeJobDetails
    {
        public string WeighbridgeNetWeight { get; set; }
        public string WeighbridgeGrossWeight { get; set; }
        public string WeighbridgeUnit { get; set; }
        public bool ReCompleted { get; set; }
        public string ArrivalTime { get; set; }
        public string DepartureTime { get; set; }
        public string Driver { get; set; }
        public string VehicleRegistration { get; set; }
        public int VehicleId { get; set; }
        public int HaulierId { get; set; }
        public string HaulierCode { get; set; }
        public string CarrierReg { get; set; }
        /// <summary>
        /// Nothing here keeps the byte array and its matching string form in sync, so code that
        /// sets one must set the other if both are read.
        /// </summary>
        public byte[] CustomerSignature    { get; set; }
        public byte[] DriverSignature { get; set; }
        public string CustomerSignatureString { get; set; }
        public string DriverSignatureString { get; set; }
    }
}
