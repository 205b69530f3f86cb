/*
 * A view-model for a company as synced with SmartWaste, carrying contact details, transaction
 * status counts, account numbers and its projects. ProjectsCount is read from the Projects list.
 */
using System.Collections.Generic;

namespace FenbeNia.Models.Lookups.SmartWaste
{
    public class CompanyVM
    {
        public CompanyVM()
        {
            // Starting with an empty list lets ProjectsCount return 0 on a new instance.
            // AccountNos gets no such start and stays null until it is assigned.
            this.Projects = new List<ProjectVM>();
        }
        public int Id { get; set; }
        public string LastSyncedDate { get; set; }
        public string LastSyncedBy { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string Address1 { get; set; }
        public string Postcode { get; set; }
        public string ContactFirstname { get; set; }
        public string ContactSurname { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public int TransactionsToBePostCount { get; set; }
        public int TransactionsWaitingCount { get; set; }
        public int TransactionsFailedCount { get; set; }
        public string BusinessUnitCompanyName { get; set; }
        public List<string> AccountNos { get; set; }
        public List<ProjectVM> Projects { get; set; }
        /// <summary>
        /// This throws if Projects has been set to null.
        /// </summary>
        public int ProjectsCount { get { return Projects.Count; } }            
    }
}
