/*
 * Maps a description to the Id of a non-deleted WasteFromOtherActivities row by exact equality,
 * returning null when nothing matches.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class WasteFromOtherActivityHelper
    {
        public static int? GetWasteFromOtherActivityIdFromDescription(string value, ZalroniaDataContext dc) {

            var wfoa = dc.WasteFromOtherActivities.FirstOrDefault(a => a.Description == value && a.Deleted == false);
            if(wfoa != null)
            {
                return wfoa.Id;
            }

            return null;
        }
    }
}
