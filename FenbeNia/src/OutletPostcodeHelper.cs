using System.Linq;

using Zalronia.DataBase;

namespace FenbeNia
{
    public class OutletPostcodeHelper
    {
        public static string GetOutletCodeFromPostcode(string value, ZalroniaDataContext dc)
        {
            // some codes have a space after it... cant be bothered tracking down the code that causes this, just do a split to remove the incorrectness
            if (value.Contains(" "))
            {
                // Only the part before the first space is kept, so "AB1 2CD" becomes "AB1"; a
                // leading space leaves an empty first part.
                value = value.Split(' ')[0];
            }
            // If several undeleted rows match, the first row the query returns wins.
            var outletPostcode = dc.OutletPostcodes.FirstOrDefault(a => a.Postcode.ToLower().Trim() == value.ToLower().Trim() && a.Deleted == false);
            if (outletPostcode != null)
            {
                return outletPostcode.Outlet != null ? outletPostcode.Outlet.Code : "";
            }
            return "";
        }

        public static int GetOutletIdFromPostcode(string value, ZalroniaDataContext dc)
        {
            if (value.Contains(" "))
            {
                value = value.Split(' ')[0];
            }
            var outletPostcode = dc.OutletPostcodes.FirstOrDefault(a => a.Postcode.ToLower().Trim() == value.ToLower().Trim() && a.Deleted == false);
            if (outletPostcode != null)
            {
                // Zero covers both no match and no linked outlet.
                return outletPostcode.Outlet != null ? outletPostcode.Outlet.Id : 0;
            }
            return 0;
        }
    }
}
