/*
 * Groups one driver's id, guid and name with the mobile devices matched to that driver, and turns
 * those devices' identifiers into a single quoted, comma-separated string.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia.MobileDevices
{
    public class ADriversMobileDetails
    {
        public int DriverId { get; set; }
        public string DriverGuid { get; set; }
        public string DriverName { get; set; }

        public string LoggedOnMobileDevicesIndentifiersCSV
        {
            get
            {
                string strReturn;
                // A null or empty device list gives an empty string rather than a pair of quotes;
                // for example, identifiers 12 and 34 give '12', '34'.
                if (this.MobileDevice_DetailsList != null && this.MobileDevice_DetailsList.Count > 0)
                {
                    // Format: '5789546546', '5645663234', '42354265422', '345345345345'
                    strReturn = string.Format("'{0}'", string.Join("', '", this.MobileDevice_DetailsList.Select(dl => dl.DeviceIdentifier)));
                }
                else strReturn = "";
                return strReturn;
            }
        }

        public List<MobileDevice_Details> MobileDevice_DetailsList { get; set; }
    }

}
