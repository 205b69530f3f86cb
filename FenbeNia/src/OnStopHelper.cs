/*
 * Decides whether an address, an account or a collection is on stop, reading the flags through a
 * data context or through navigation properties. The address is checked first, and an account is
 * consulted only when the address is not on stop. Lookups by address alone reach the account
 * through the newest account-address link, while the two-id overload reads the given account
 * directly. A missing record or an absent id counts as not on stop.
 */
using Zalronia.DataBase;
using System.Linq;

namespace FenbeNia
{
    public class OnStopHelper
    {
        public static bool IsAccountOnStop(int addressId, ZalroniaDataContext dc)
        {
            // Takes the link with the latest StartDate, so the most recently linked account
            // decides; links without an account are skipped.
            AccountAddress _addressAccount = dc.AccountAddresses.Where(a => a.AddressId == addressId && a.AccountId != null).OrderByDescending(a => a.StartDate).FirstOrDefault();
            if (_addressAccount != null)
            {
                return _addressAccount.Account.OnStop;
            }
            return false;
        }

        public static bool IsOnStop(Collection _coll)
        {
            bool OnStop = false;
            if (_coll.AddressId.HasValue)
            {
                if (_coll.Address.OnStop == true)
                {
                    OnStop = true;
                }
            }
            if (!OnStop)
            {
                if (_coll.AccountId.HasValue)
                {
                    if (_coll.Account.OnStop == true)
                    {
                        OnStop = true;
                    }
                }
            }
            return OnStop;
        }

        public static bool IsAddressOnStop(int addressId, ZalroniaDataContext dc)
        {
            Address address = dc.Addresses.SingleOrDefault(a => a.Id == addressId);
            // A missing address gives null, which the next line turns into false.
            bool? result = address != null ? address.OnStop : (bool?)null;
            return result.HasValue ? result.Value : false;
        }

        public static bool IsAccountOnStopDirect(int accountId, ZalroniaDataContext dc)
        {
            Account account = dc.Accounts.SingleOrDefault(a => a.Id == accountId);
            bool? result = account != null ? account.OnStop : (bool?)null;
            return result.HasValue ? result.Value : false;
        }

        public static bool IsOnStop(int? addressId, ZalroniaDataContext dc)
        {
            if (addressId.HasValue)
            {
                if (IsAddressOnStop(addressId.Value, dc))
                {
                    return true;
                }
                return IsAccountOnStop(addressId.Value, dc);
            }
            return false;
        }

        public static bool IsOnStop(int? addressId, int? accountId, ZalroniaDataContext dc)
        {
            if (addressId.HasValue)
            {
                if (IsAddressOnStop(addressId.Value, dc))
                {
                    return true;
                }
                else if (accountId.HasValue)
                {
                    // This reads the given account directly, unlike the single-id overload, which
                    // goes through the address's account links.
                    return IsAccountOnStopDirect(accountId.Value, dc);
                }
                return false;
            }
            // With no address id, only the account decides.
            if (accountId.HasValue)
            {
                return IsAccountOnStopDirect(accountId.Value, dc);
            }
            return false;
        }
    }
}
