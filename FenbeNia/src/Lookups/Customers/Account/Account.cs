/*
 * Translates between account manager and account segment keys and their codes, names or
 * descriptions, querying the data context the caller passes in. Account manager lookups skip rows
 * flagged Deleted. Failed or empty lookups give null for ids and an empty string for text, so
 * callers can bind results straight to fields. A compiled query offers a second code-to-id path
 * for repeated calls.
 */
using System;
using System.Linq;
using System.Web;
using Zalronia.Core;
using System.Data.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Lookups.Customers.Account
{
    public class AccountManagerHelper
    {
        /// <summary>
        /// Compiled once and reused with whatever data context is passed in; unlike
        /// GetAccountManagerIdFromCode it does not filter out Deleted rows.
        /// </summary>
        static readonly Func<ZalroniaDataContext, string, int?> cq_GetAccountManagerId =
            CompiledQuery.Compile((ZalroniaDataContext dc, string accountManagerCode) => (int?)dc.AccountManagers.Where(x => x.Code == accountManagerCode).Select(x => x.Id).FirstOrDefault());


        public static int? GetAccountManagerIdFromCode(string value, ZalroniaDataContext dc)
        {
            // Null or empty codes return null without touching the database.
            if (!String.IsNullOrEmpty(value))
            {
                AccountManager accountManager = dc.AccountManagers.FirstOrDefault(a => a.Code == value && a.Deleted == false);
                if (accountManager != null)
                    return accountManager.Id;
            }

            return null;
        }

        public static int? GetAccountManagerIdFromName(string value, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrEmpty(value))
            {
                AccountManager accountManager = dc.AccountManagers.FirstOrDefault(a => a.Name == value && a.Deleted == false);
                if (accountManager != null)
                    return accountManager.Id;
            }

            return null;
        }

        public static string GetAccountManagerCodeFromId(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                AccountManager accountManager = dc.AccountManagers.FirstOrDefault(a => a.Id == id && a.Deleted == false);
                if (accountManager != null)
                    return accountManager.Code;
            }

            // A missing id and an id with no live match both give an empty string rather than
            // null.
            return "";
        }

        public static string GetAccountManagerNameFromId(int? id, ZalroniaDataContext dc)
        {
            if (id.HasValue)
            {
                AccountManager accountManager = dc.AccountManagers.FirstOrDefault(a => a.Id == id && a.Deleted == false);
                if (accountManager != null)
                    return accountManager.Name;
            }

            return "";
        }

        /// <summary>
        /// Gets the Account Manager Id from the code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="dc">The dc.</param>
        /// <returns></returns>
        public static int? cq_Get_AccountManagerId_ByCode(string code, ZalroniaDataContext dc)
        {
            // Whitespace-only codes such as " " also return null here, a stricter check than the
            // IsNullOrEmpty used by the other code lookup.
            if (!string.IsNullOrWhiteSpace(code))
            {
                return cq_GetAccountManagerId(dc, code);
            }
            return null;
        }
    }

    public class AccountSegmentHelper
    {
        public static int? GetIdFromDescription(string value, ZalroniaDataContext dc)
        {
			// There is no null check or Deleted filter here: a null value goes into the query as
			// is, and the first row with that exact description wins.
			AccountSegment acSegment = dc.AccountSegments.FirstOrDefault(a => a.Description == value);
            if (acSegment != null)
            {
				return acSegment.Id;
            }
            else
            {
                return null;
            }
        }
		
        public static string GetDescriptionFromId(int? value, ZalroniaDataContext dc)
        {
			if (!value.HasValue) return "";
			// SingleOrDefault throws if more than one segment shares the id, where the other
			// lookups here take the first match.
			AccountSegment acSegment = dc.AccountSegments.SingleOrDefault(a => a.Id == value);
            if (acSegment != null)
            {
				return acSegment.Description;
            }
            else
            {
                return "";
            }
        }
    }
}
