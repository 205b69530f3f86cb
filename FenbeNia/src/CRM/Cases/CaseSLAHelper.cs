/*
 * Reads case SLA rows from the data context, either by id or by the default flag, returning the
 * row or one of its fields as a string with fixed fallbacks when nothing is found.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.CRM.Cases
{
    public class CaseSLAHelper
    {
        public static CaseSLA GetCaseSLA(int id, ZalroniaDataContext dc)
        {
            return dc.CaseSLAs.Where(a=>a.Id==id).FirstOrDefault();
        }

        public static string GetCaseSLAColour(int id, ZalroniaDataContext dc)
        {
            var data = dc.CaseSLAs.Where(a => a.Id == id).Select(a => a.Colour).FirstOrDefault();

            if (data == null)
            {
                // Fallback string used when the lookup yields null, so callers always get a
                // non-null value.
                return "16777215";
            }

            return data.ToString();
        }

        public static CaseSLA GetCaseSLADefault(ZalroniaDataContext dc)
        {
            // Only non-deleted rows flagged default qualify; if several match, the first one
            // returned wins, and the result is null if none match.
            return dc.CaseSLAs.Where(a => a.Deleted==false && a.Default==true).FirstOrDefault();
        }

        public static string GetCaseSLADescription(int? id, ZalroniaDataContext dc)
        {
            // A null id returns an empty string without querying.
            if (id.HasValue == false)
            {
                return "";
            }

            var data = dc.CaseSLAs.Where(a => a.Id == id.Value).Select(a => a.Description).FirstOrDefault();

            if (data == null)
            {
                return "";
            }

            return data;
        }
    }
}
