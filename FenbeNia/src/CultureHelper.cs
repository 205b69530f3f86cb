using System.Globalization;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class CultureHelper
    {
        /// <summary>
        /// Sets culture for current thread only, from the culture code of the account's currency, e.g. "en-AU" or "en-us"
        /// </summary>
        /// <param name="account"></param>
        public static void SetFromAccount(Account account)
        {
            // Only CurrentCulture changes, so number, date and currency formatting follow the
            // account. An unknown culture code makes GetCultureInfo throw.
            if (account != null && account.Currency != null && !string.IsNullOrEmpty(account.Currency.CultureCode))
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo(account.Currency.CultureCode);
            }
        }
    }
}
