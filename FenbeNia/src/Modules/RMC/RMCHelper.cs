using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public partial class RMCHelper
    {
        /// <summary>
        /// The code of the outlet marked as the default for RMC orders, or "" when there is none.
        /// </summary>
        public static string GetDefaultRMCOrderOutletCode(ZalroniaDataContext dc)
        {
            var outlet = dc.Outlets.FirstOrDefault(a => a.Deleted == false && a.IsDefaultRMCOrder == true);
            if (outlet != null)
            {
                return outlet.Code ?? "";
            }
            return "";
        }
    }
}
