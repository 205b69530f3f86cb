/*
 * Models for a company and project lookup screen: CompaniesVM lists companies with a delete flag
 * and message texts, ProjectVM describes one project with per-status transaction counts, and
 * TransactionsVM carries status totals alongside the transaction rows.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Zalronia.DataBase;
using FenbeNia;

namespace FenbeNia.Models.Lookups.SmartWaste
{
    public class CompaniesVM
    {
        public CompaniesVM()
        {
            // Starts empty so a screen with no companies still renders a list.
            Companies = new List<CompanyVM>();
        }

        public string Username { get; set; }
        public List<CompanyVM> Companies { get; set; }
        public bool AllowDelete { get; set; }
        public string PageMessage { get; set; }
        public string ErrorMessage { get; set; }
    }

    #region ProjectsVM

    public class ProjectVM
    {
        public int Id { get; set; }
        public string ProjectId { get; set; }
        public string Reference { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public string Postcode { get; set; }
        /// <summary>
        /// Per-status counts are plain values; nothing here derives them from transactions or
        /// checks that they add up.
        /// </summary>
        public int TransactionsCount { get; set; }
        public int TransactionsToBePostCount { get; set; }
        public int TransactionsWaitingCount { get; set; }
        public int TransactionsFailedCount { get; set; }
        /// <summary>
        /// Set by callers to mark that the project's code list needs saving; nothing here clears
        /// it.
        /// </summary>
        public bool CodeListNeedsSave { get; set; }
        /// <summary>
        /// Has no initialiser, unlike the lists in the other models, so it stays null until set.
        /// </summary>
        public List<string> AddressNames { get; set; }
    }

    public class TransactionsVM
    {
        public TransactionsVM()
        {
            // Rows starts empty so a page with no transactions has an empty list rather than null.
            Rows = new List<TransactionVM>();
        }

        public int ToBePostedCount { get; set; }
        public int WaitingCount { get; set; }
        public int FailedCount { get; set; }
        public int PostedCount { get; set; }
        /// <summary>
        /// Set on its own; nothing here ties it to the per-status counts or to Rows.Count.
        /// </summary>
        public int TotalCount { get; set; }

        public List<TransactionVM> Rows { get; set; }
    }
    #endregion
}
