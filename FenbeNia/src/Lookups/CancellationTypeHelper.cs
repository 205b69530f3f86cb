/*
 * Converts between cancellation type ids and descriptions, matching descriptions exactly. Neither
 * lookup checks a Deleted flag.
 */
using System.Linq;
using System.Xml.XPath;

using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Lookups
{
    public class CancellationTypeHelper
    {
        public static int? GetCancellationIdFromString(string value, ZalroniaDataContext dc)
        {
            var cancellationType = dc.CancellationTypes.FirstOrDefault(a => a.Description == value);
            if (cancellationType != null)
            {
                return cancellationType.Id;
            }
            return null;
        }
        public static string GetCancellationStringFromId(int id, ZalroniaDataContext dc)
        {
            var cancellationtype = dc.CancellationTypes.FirstOrDefault(a => a.Id == id);
            if (cancellationtype != null)
            {
                return cancellationtype.Description;
            }
            // An unknown id gives an empty string rather than null.
            return "";
        }
    }
}
