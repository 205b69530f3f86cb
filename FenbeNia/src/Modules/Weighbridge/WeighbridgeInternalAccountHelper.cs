using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Weighbridge {
    /// <summary>
    /// Retrieves the internal account used for weighbridge internal account tickets. 
    ///   - if the company has one, use their setting
    ///   - otherwise use the system setting 
    /// </summary>
    public class WeighbridgeInternalAccountHelper {
        public static int? GetInternalAccount(Outlet outlet, ZalroniaDataContext dc) {
            // The system setting is loaded first so it becomes the fallback when the company has
            // no account number or that number matches no undeleted account.
            int? internalAccountId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeinternalaccid", dc), null);

            if (outlet != null && outlet.Company != null && !string.IsNullOrEmpty(outlet.Company.WeighbridgeInternalAccountNo)) {
                var account = dc.Accounts.Where(a => a.AccountNo == outlet.Company.WeighbridgeInternalAccountNo && a.Deleted == false).Select(a => new { Id = a.Id }).FirstOrDefault();
                if (account != null) {
                    return account.Id;
                }
            }

            return internalAccountId;
        }
    }
}
