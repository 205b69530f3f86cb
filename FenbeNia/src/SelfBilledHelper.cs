using System;
using System.Collections.Generic;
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
        /// The pre-invoicing report of a self-bill run: the accounts (hauliers or spreaders) to be
        /// self-billed, each with its transactions.
        /// </summary>
        public class PreInvoicingReportPaged
        {
            public int Count { get; set; }
            public List<AccountOut> Accounts { get; set; }

            public PreInvoicingReportPaged()
            {
                Accounts = new List<AccountOut>();
            }
        }

        public class AccountOut
        {
            public string AccountName { get; set; }
            public int Count { get; set; }
            public decimal Total { get; set; }
            public List<TransactionOut> Transactions { get; set; }

            public AccountOut()
            {
                Transactions = new List<TransactionOut>();
            }
        }

        public class TransactionOut
        {
            public string Ticket { get; set; }
            public string Date { get; set; }
            public string HaulierCode { get; set; }
            public string SpreaderCode { get; set; }
            public string VehicleReg { get; set; }
            public string AddressNo { get; set; }
            public string Address { get; set; }
            public string Zone { get; set; }
            public string ZoneDescription { get; set; }
            public string Outlet { get; set; }
            public string Product { get; set; }
            public string UnitOfSaleDescription { get; set; }
            public string Quantity { get; set; }
            public string PPU { get; set; }
            public decimal Nett { get; set; }
        }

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
