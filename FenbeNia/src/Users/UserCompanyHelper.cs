/*
 * Tracks which companies each user may access as UserCompany rows that are soft-deleted through a
 * Deleted flag rather than removed. Reads and permission checks use only rows not marked deleted.
 * UpdateUserCompanies compares the stored ids with a requested list and hands each difference to
 * the single-row create or delete methods. Each of those submits and logs on its own. A blank
 * username gives an empty result or changes nothing.
 */
using Zalronia.DataBase;
using Zalronia.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia.Users
{
    public class UserCompanyHelper
    {
        public static string GetCurrentCompanyCode(string username, ZalroniaDataContext dc)
        {
            // The current company id is read from the user's "user_companyid" setting, converted
            // to a nullable int, then mapped to its company code.
            return CompanyHelper.GetCompanyCodeFromId(SettingsHelper.LoadSetting("user_companyid", username, dc).ToNullInt32(), dc);
        }

        public static List<int> GetCompanyIds(string username, ZalroniaDataContext dc)
        {
            if(!String.IsNullOrWhiteSpace(username))
            {
                return dc.UserCompanies.Where(x => x.Deleted == false && x.Username == username).Select(x => x.CompanyId).ToList();
            }

            return new List<int>();
        }

        public static string[] GetCompanyCodes(string username, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrWhiteSpace(username))
            {
                return dc.UserCompanies.Where(x => x.Deleted == false && x.Username == username).Select(x=>x.Company.CompanyCode).ToArray();
            }

            return new string[0];
        }

        public static void UpdateUserCompanies(string username, List<int> newCompanyIds, string user, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrWhiteSpace(username))
            {
                // Captured once before any change, so both loops compare against the original
                // active set.
                List<int> currentComanyIds = GetCompanyIds(username, dc);
                foreach(int companyId in currentComanyIds)
                {
                    if(!newCompanyIds.Contains(companyId))
                    {
                        DeleteUserCompany(username, companyId, user, dc);
                    }
                }

                // An id repeated in newCompanyIds reaches CreateUpdateUserCompany again, because
                // the captured list is not refreshed; the second call finds the just-inserted row
                // and updates it.
                foreach (int companyId in newCompanyIds)
                {
                    if (!currentComanyIds.Contains(companyId))
                    {
                        CreateUpdateUserCompany(username, companyId, user, dc);
                    }
                }
            }
        }

        public static void CreateUpdateUserCompany(string username, int companyId, string user, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrWhiteSpace(username))
            {
                // Deleted is not filtered here, so a previously removed link is revived instead of
                // a second row being inserted.
                UserCompany uc = dc.UserCompanies.FirstOrDefault(x => x.Username == username && x.CompanyId == companyId);

                if(uc == null)
                {
                    uc = new UserCompany()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        Username = username,
                        CompanyId = companyId
                    };

                    dc.UserCompanies.InsertOnSubmit(uc);
                }
                else
                {
                    uc.Deleted = false;
                    uc.LastModified = DateTime.Now;
                    uc.LastModifiedBy = user;
                }

                // Each call submits on its own, so a batch from UpdateUserCompanies is saved row
                // by row and not as one submit.
                dc.SubmitChanges();

                // Logged as added even when the call only touched a row that was already active.
                LogHelper.Log(LogAction.Added, String.Format("User {0} access to company {1} added", username, CompanyHelper.GetCompanyCodeFromId(companyId, dc)), null, null, "", LogType.UserCompany, dc);
            }
        }

        public static void DeleteUserCompany(string username, int companyId, string user, ZalroniaDataContext dc)
        {
            if (!String.IsNullOrWhiteSpace(username))
            {
                // Only an active link matches; a missing or already deleted link does nothing and
                // writes no log.
                UserCompany uc = dc.UserCompanies.Where(x => x.Deleted == false && x.Username == username && x.CompanyId == companyId).FirstOrDefault();

                if (uc != null)
                {
                    uc.Deleted = true;
                    uc.LastModified = DateTime.Now;
                    uc.LastModifiedBy = user;
                    dc.SubmitChanges();

                    LogHelper.Log(LogAction.Deleted, String.Format("User {0} access to company {1} removed", username, CompanyHelper.GetCompanyCodeFromId(companyId, dc)), null, null, "", LogType.UserCompany, dc);
                }
            }
        }

        /// <summary>
        /// With enabled false or no active links the answer is false. Example: links {5} with
        /// current 5 gives false; links {5} with current 3 or null gives true; links {5, 7} gives
        /// true.
        /// </summary>
        public static bool CanChangeCompany(bool enabled, string username, int? currentCompanyId, ZalroniaDataContext dc)
        {
            if (enabled)
            {
                List<int> companyIds = GetCompanyIds(username, dc);
                if (companyIds.Any())
                {
                    if (companyIds.Count == 1 && currentCompanyId.HasValue && companyIds.Contains(currentCompanyId.Value))
                    {
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        public static bool CanAccessCompany(string username, int companyId, ZalroniaDataContext dc)
        {
            // A blank username yields an empty id list, so access is refused.
            if (!GetCompanyIds(username, dc).Contains(companyId))
            {
                return false;
            }
            return true;
        }

        public class MultiSelectItem
        {
            public int Id { get; set; }

            public string Text { get; set; }
        }
    }
}
