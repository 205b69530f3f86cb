/*
 * Finds the zone assigned to an address and outlet pair among non-deleted rows, taking the first
 * match.
 */
using Zalronia.DataBase;
using System.Linq;

namespace FenbeNia.Lookups
{
    public class AddressOutletZoneHelper
    {
        public static int? GetZoneId(int? addressId, int? outletId, ZalroniaDataContext dc)
        {
            int? zoneId = dc.AddressOutletZones
                            .Where(x => x.AddressId == addressId && x.OutletId == outletId && x.Deleted == false)
                            .Select(x => x.ZoneId)
                            .FirstOrDefault();
            // A zone of 0 is reported as null, so callers see null both when nothing matches and
            // when the stored zone is 0.
            if (zoneId == 0)
                zoneId = null;
            return zoneId;

        }
    }


}
