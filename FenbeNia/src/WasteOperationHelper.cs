/*
 * Looks up waste operation codes by exact code, ignoring soft-deleted rows. One method returns
 * only the Id and the other the whole WasteOperationCode; both return null when no row matches,
 * and with duplicates the first row found wins.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class WasteOperationHelper
    {
        public static int? GetWasteOperationIdFromCode(string value, ZalroniaDataContext dc)
        {
            var wo = dc.WasteOperationCodes.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            if (wo != null)
            {
                return wo.Id;
            }

            return null;
        }

        public static WasteOperationCode GetWasteOperationObjectFromCode(string value, ZalroniaDataContext dc)
        {
            var wo = dc.WasteOperationCodes.FirstOrDefault(a => a.Code == value && a.Deleted == false);
            if (wo != null)
            {
                return wo;
            }

            return null;
        }
    }
}
