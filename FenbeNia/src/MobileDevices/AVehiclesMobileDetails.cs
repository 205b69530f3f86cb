/*
 * Holds one vehicle's identity and the mobile devices logged on to it, and derives a quoted,
 * comma-separated string of those devices' identifiers from that list.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia.MobileDevices
{
    public class AVehiclesMobileDetails
    {
        public int VehicleId { get; set; }
        public string VehicleGuid { get; set; }
        public string VehicleRegistration { get; set; }
        public string LastLoggedOnDeviceIdentifier { get; set; }

        public string LoggedOnMobileDevicesIndentifiersCSV
        {
            get
            {
                string LoggedOnMobileDevicesIndentifiersCSV;
                if (MobileDevice_DetailsList != null && MobileDevice_DetailsList.Count > 0)
                {
                    // Each identifier is wrapped in single quotes, so identifiers A and B give
                    // 'A', 'B'; a null or empty list gives an empty string rather than ''.
                    LoggedOnMobileDevicesIndentifiersCSV =
                        $"'{string.Join("', '", MobileDevice_DetailsList.Select(dl => dl.DeviceIdentifier))}'";
                }
                else
                {
                    LoggedOnMobileDevicesIndentifiersCSV = "";
                }

                return LoggedOnMobileDevicesIndentifiersCSV;
            }
        }

        public List<MobileDevice_Details> MobileDevice_DetailsList { get; set; }
    }
}
