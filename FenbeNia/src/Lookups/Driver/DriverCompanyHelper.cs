/*
 * Keeps a driver's company links in step with a list of company ids and renders the linked company
 * codes as text. The sync soft-deletes live links whose company is not in the list, then inserts
 * links for listed companies that have no live link, submitting and logging each phase separately.
 * Links that are already present stay untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using static FenbeNia.CompanyHelper;
using static FenbeNia.LogHelper;

namespace FenbeNia.Lookups.Driver
{
    public class DriverCompanyHelper
    {
        public static void CreateUpdate_DriverCompany(int driverId, List<int> companyIds, string user, ZalroniaDataContext dc)
        {
            List<DriverCompany> exisitingDriverCompanys = dc.DriverCompanies.Where(x => x.Deleted == false && x.DriverId == driverId).ToList();
            List<string> removedCompanies = new List<string>();


            // Companies are matched by id against the live links loaded once above; a removed
            // link's code goes into the log only when its Company is loaded.
            foreach (DriverCompany driverCompany in exisitingDriverCompanys.Where(x => companyIds.Contains(x.CompanyId) == false))
            {
                driverCompany.Deleted = true;
                driverCompany.LastModified = DateTime.Now;
                driverCompany.LastModifiedBy = user;

                if (driverCompany.Company != null)
                    removedCompanies.Add(driverCompany.Company.CompanyCode);
            }

            if(removedCompanies.Any())
            {
                LogHelper.Log(LogAction.Deleted, $"Companies {string.Join(", ", removedCompanies)} removed from driver", null, null, driverId.ToString(), LogType.Driver, dc);
                dc.SubmitChanges();
            }
           

            List<string> addedCompanies = new List<string>();

            foreach (int companyId in companyIds)
            {
                // Only the list loaded before the loop is searched, so an id repeated in
                // companyIds gets one new row per occurrence.
                DriverCompany driverCompany = exisitingDriverCompanys.FirstOrDefault(x => x.CompanyId == companyId);

                if (driverCompany == null)
                {
                    driverCompany = new DriverCompany()
                    {
                        Created = DateTime.Now,
                        CreatedBy = user,
                        DriverId = driverId,
                        CompanyId = companyId
                    };

                    dc.DriverCompanies.InsertOnSubmit(driverCompany);
                    // The company code is fetched through GetCompanyCodeFromId at insert time for
                    // the log message.
                    addedCompanies.Add(GetCompanyCodeFromId(companyId, dc));

                }
            }

            if(addedCompanies.Any())
            {
                dc.SubmitChanges();
                LogHelper.Log(LogAction.Created, $"Companies {string.Join(", ", addedCompanies)} added to driver", null, null, driverId.ToString(), LogType.Driver, dc);
            }
           
        }

        public static string Get_CompaniesString(int driverId, ZalroniaDataContext dc)
        {
            // Codes of live links, sorted and joined with ", "; a driver with none gives an empty
            // string.
            return string.Join(", ", dc.DriverCompanies.Where(a => a.DriverId == driverId && a.Deleted == false).Select(a => a.Company.CompanyCode).OrderBy(a => a));
        }
    }
}
