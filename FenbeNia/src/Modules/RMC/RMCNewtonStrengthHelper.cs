using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public class RMCNewtonStrengthHelper
    {
        /// <summary>
        /// The batch book screen shows a newton strength by its description, so that is what is
        /// looked up here. Null for an empty value or one no newton strength has.
        /// </summary>
        public static System.Nullable<int> GetNewtonStrengthIdFromCode(string value, ZalroniaDataContext dc)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            var ns = dc.RMCNewtonStrengths.FirstOrDefault(a => a.Description == value);
            if (ns != null)
            {
                return ns.Id;
            }
            return null;
        }
    }
}
