/*
 * Holds a postcode lookup result: area, zone and outlet as strings, plus a congestion zone flag.
 */
using System;

namespace Zalronia.Core
{
    public class PostcodeLookupOut
    {
        public string Area { get; set; }
        public string Zone { get; set; }
        public string Outlet { get; set; }
        public Boolean InCongestionZone { get; set; }
    }
}
