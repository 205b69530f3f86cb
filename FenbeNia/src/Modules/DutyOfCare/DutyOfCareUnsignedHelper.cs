/*
 * Narrows a query of unsigned duty-of-care records to one company, choosing the company link by
 * module type and by a flag that picks either the outlet or the account. The query is replaced
 * through the ref parameter, so the caller keeps composing on the filtered result.
 */
using System;
using System.Linq;
using System.Web;
using Zalronia.DataBase;
using Zalronia.Core;
using Type = Zalronia.Core.ModuleType;


namespace FenbeNia.Modules.DutyOfCare
{
	public class  DutyOfCareUnsignedHelper
    {
		public static void AddWhereForUserCompany(ref IQueryable<DutyofCareUnsigned> docUnsignedQuery, int? moduleType, int? userCompanyId, bool retrieveCompanyViaOutletForTrade, bool retrieveCompanyViaOutletForSkip)
        {
            // Without a company id the query is returned unchanged, as it is for module types
            // other than trade and skip.
            if (userCompanyId.HasValue)
            {
                switch (moduleType)
                {
                    case (int)Type.Trade:
                        if (retrieveCompanyViaOutletForTrade)
                        {
                            // A record passes if any non-deleted contract item matches, and an
                            // item with no outlet or no outlet company counts as a match.
                            docUnsignedQuery = docUnsignedQuery.Where(d => d.DutyofCare.TradeContract.TradeContractItems.Any(a => !a.Deleted && (a.Outlet != null && a.Outlet.CompanyId.HasValue ? a.Outlet.CompanyId == userCompanyId : true)));
                        }
                        else
                        {
                            // Contracts with no account are kept rather than excluded.
                            docUnsignedQuery = docUnsignedQuery.Where(d => d.DutyofCare.TradeContract.Account != null ? d.DutyofCare.TradeContract.Account.CompanyId == userCompanyId : true);
                        }
                        break;

                    case (int)Type.Skip:
                        if (retrieveCompanyViaOutletForSkip)
                        {
                            // Skip orders whose outlet or outlet company is missing are kept.
                            docUnsignedQuery = docUnsignedQuery.Where(d => d.DutyofCare.SkipOrder.Outlet != null && d.DutyofCare.SkipOrder.Outlet.CompanyId.HasValue ? d.DutyofCare.SkipOrder.Outlet.CompanyId == userCompanyId : true);
                        }
                        else
                        {                           
                            docUnsignedQuery = docUnsignedQuery.Where(d => d.DutyofCare.SkipOrder.Account != null ? d.DutyofCare.SkipOrder.Account.CompanyId == userCompanyId : true);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

    }
}
