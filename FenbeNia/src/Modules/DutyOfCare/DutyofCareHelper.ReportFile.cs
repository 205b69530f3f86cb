using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Modules.DutyOfCare
{
    public partial class DutyofCareHelper
    {
        /// <summary>
        /// Company and outlet of a duty of care document, which pick its .rpt file: from its skip
        /// order (the order's company and outlet), else from the account of its trade contract.
        /// An unknown document gives empty params.
        /// </summary>
        public static ReportFileParams GetReportFileParams(int docId, ZalroniaDataContext dc)
        {
            var report = new ReportFileParams();
            var doc = dc.DutyofCares.FirstOrDefault(a => a.Id == docId);
            if (doc == null)
            {
                return report;
            }

            Company company = null;
            if (doc.SkipOrder != null)
            {
                company = SkipOrderHelper.GetCompanyForOrder(doc.SkipOrder, dc);
                if (doc.SkipOrder.Outlet != null)
                {
                    report.Outlet = doc.SkipOrder.Outlet.Code;
                }
            }
            else if (doc.TradeContract != null && doc.TradeContract.Account != null)
            {
                company = doc.TradeContract.Account.Company;
            }

            if (company != null)
            {
                report.CompanyId = company.Id;
                report.CompanyCode = company.CompanyCode;
            }

            return report;
        }
    }
}
