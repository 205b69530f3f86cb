using System;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    /// <summary>
    /// Self-billed invoices: the run trackers their documents are raised under.
    /// </summary>
    public static class SelfBilledHelper
    {
        /// <summary>
        /// Creates a self-bill run tracker of the given run type for a company (none when the
        /// code is unknown or blank) and returns its id.
        /// </summary>
        public static int CreateRunTracker(string username, DateTime toDate, string companyCode, SelfbillRunType runType, ZalroniaDataContext dc)
        {
            SelfBillRunTracker tracker = new SelfBillRunTracker();
            tracker.Created = DateTime.Now;
            tracker.CreatedBy = username;
            tracker.UpToDate = toDate;
            tracker.RunType = runType.ToString();
            tracker.CompanyId = CompanyHelper.GetCompanyIdFromCode(companyCode, dc);
            dc.SelfBillRunTrackers.InsertOnSubmit(tracker);
            dc.SubmitChanges();

            return tracker.Id;
        }
    }
}
