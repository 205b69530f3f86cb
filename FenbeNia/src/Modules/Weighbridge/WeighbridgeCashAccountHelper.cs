/*
 * Resolves a cash account for an outlet by looking up the company's own account number among
 * non-deleted accounts, then falling back to a given system-level account id. An empty result is
 * returned when neither lookup matches.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Weighbridge {

    /// <summary>
    /// Retrieves the weighbridge cash account for a company. If the company doesn't have one, it uses the
    /// system level setting weighbridgecashaccid.
    /// </summary>
    public class WeighbridgeCashAccountHelper {
        public static WeighbridgeCashAccount GetCashAccount(Outlet outlet, int? systemLevelAccountId, ZalroniaDataContext dc) {
            var result = new WeighbridgeCashAccount();
            // A null outlet, null company or empty account number skips straight to the fallback.
            if (outlet != null && outlet.Company != null && !string.IsNullOrEmpty(outlet.Company.WeighbridgeCashAccountNo)) {
                var account = dc.Accounts.Where(a => a.AccountNo == outlet.Company.WeighbridgeCashAccountNo && a.Deleted == false).Select(a => new { Id = a.Id, Name = a.Name, Code = a.AccountNo }).FirstOrDefault();
                if (account != null) {
                    result.AccountId = account.Id;
                    result.AccountCode = account.Code;
                    result.AccountName = account.Name;
                }
            }

            // The fallback runs only when the company lookup set no id. For example, a company
            // number that matches only a deleted account leaves AccountId null, so the system id
            // is tried.
            if (!result.AccountId.HasValue && systemLevelAccountId.HasValue) {
                var account = dc.Accounts.Where(a => a.Id == systemLevelAccountId && a.Deleted == false).Select(a => new { Id = a.Id, Name = a.Name, Code = a.AccountNo }).FirstOrDefault();
                if (account != null) {
                    result.AccountId = account.Id;
                    result.AccountCode = account.Code;
                    result.AccountName = account.Name;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// All three fields stay null when no account is resolved.
    /// </summary>
    public class WeighbridgeCashAccount {
        public int? AccountId { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
    }
}
