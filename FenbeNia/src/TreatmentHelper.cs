/*
 * Looks up the Id of a non-deleted treatment whose description matches exactly, returning null
 * when none matches.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class TreatmentHelper
    {
        public static int? GetTreatmentIdFromDescription(string value, ZalroniaDataContext dc)
        {
            var treatment = dc.Treatments.FirstOrDefault(a => a.Description == value && a.Deleted == false);

            if (treatment != null)
                return treatment.Id;
            else
                return null;
        }

    }
}
