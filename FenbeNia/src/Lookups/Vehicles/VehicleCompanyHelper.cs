/*
 * Brings a vehicle's live company links in line with a given list of company ids and renders those
 * links as text. CreateUpdate_VehicleCompany soft-deletes links to companies no longer listed,
 * then inserts links for listed companies that lack one, and logs each batch by company code under
 * the vehicle id.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeNia.Lookups.Vehicles
{
    public class VehicleCompanyHelper
    {
        public static void CreateUpdate_VehicleCompany(int vehicleId, List<int> companyIds, string user, ZalroniaDataContext dc)
        {
            // Loaded once and reused by both loops, so the insert loop compares only against links
            // that were live before this call.
            var existing = dc.VehicleCompanies.Where(x => x.Deleted == false && x.VehicleId == vehicleId).ToList();
            List<string> removedCompanies = new List<string>();

            foreach (var s in existing.Where(x => !companyIds.Contains(x.CompanyId)))
            {
                s.Deleted = true;
                s.LastModified = DateTime.Now;
                s.LastModifiedBy = user;

                // A link with no loaded Company is still soft-deleted but leaves no code in the
                // log message.
                if (s.Company != null)
                {
                    removedCompanies.Add(s.Company.CompanyCode);
                }
            }

            if (removedCompanies.Any())
            {
                LogHelper.Log(LogAction.Deleted, string.Format("Companies {0} removed from vehicle", string.Join(", ", removedCompanies)),
                    type: LogType.Vehicle, dc: dc, lookupId: vehicleId.ToString());

                dc.SubmitChanges();
            }

            List<string> addedCompanies = new List<string>();

            foreach (var companyId in companyIds)
            {
                var found = existing.FirstOrDefault(x => x.CompanyId == companyId);
                if (found == null)
                {
                    found = new VehicleCompany
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        VehicleId = vehicleId,
                        CompanyId = companyId,
                    };

                    dc.VehicleCompanies.InsertOnSubmit(found);
                    // Codes are collected per new link so the log lists each added company; the
                    // inserts are saved together in the submit below.
                    addedCompanies.Add(CompanyHelper.GetCompanyCodeFromId(companyId, dc));
                }
            }

            if (addedCompanies.Any())
            {
                dc.SubmitChanges();
                LogHelper.Log(LogAction.Created, string.Format("Companies {0} added to vehicle", string.Join(", ", addedCompanies)),
                    type: LogType.Vehicle, dc: dc, lookupId: vehicleId.ToString());
            }
        }

        public static string Get_CompaniesString(int vehicleId, ZalroniaDataContext dc)
        {
            // Codes are sorted and joined with a bare comma, so live links to B and A give "A,B";
            // no live links give an empty string.
            return     String.Join(",", dc.VehicleCompanies.Where(a => a.VehicleId == vehicleId && a.Deleted == false).Select(a => a.Company.CompanyCode).OrderBy(a=>a));
        }
    }
}
