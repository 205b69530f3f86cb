/*
 * Carries the filters for a ticket search, mostly as free-form strings, with a few flags and
 * nullable values where unset must differ from false or zero. The constructor creates a Settings
 * object, so a new instance starts with non-null Settings, while LocationIds and every string
 * start as null.
 */
namespace FenbeNia
{
    public class OutsTicketSearchParams
    {
        public OutsTicketSearchParams()
        {
            // Created here so readers can reach Settings without a null check, though the setter
            // still accepts null.
            this.Settings = new OutsTicketSearchParams_Settings();
        }

        public string Location { get; set; }
        /// <summary>
        /// Starts null, not empty, and nothing here keeps it in step with Location.
        /// </summary>
        public System.Collections.Generic.List<int> LocationIds { get; set; }
        public string Driver { get; set; }
        public string Outlet { get; set; }
        public string TipOutlet { get; set; }
        public string Unit { get; set; }
        public string Account { get; set; }
        public string Address { get; set; }
        public string WasteType { get; set; }
        /// <summary>
        /// Dates are held as text, and no format is checked here.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string Product { get; set; }
        public string Status { get; set; }
        public string FreeText { get; set; }
        public string ZoneCode { get; set; }
        public string Vehicle { get; set; }
        public string Supplier { get; set; }
        public string TicketNo { get; set; }
        public string Postcode { get; set; }
        public string CreatedBy { get; set; }
        public string AccountPaymentType { get; set; }
        public bool ShowUnscheduledJobs { get; set; }
        /// <summary>
        /// Nullable, unlike the other flags, so null stays distinct from false.
        /// </summary>
        public bool? ShowCrossHireJobs { get; set; }
        public bool ShowTipped { get; set; }
        public bool ShowWithoutWeights { get; set; }
        public bool ShowInQuery { get; set; }
        /// <summary>
        /// Null when unset, which stays distinct from a company id of zero.
        /// </summary>
        public int? UserCompanyId { get; set; }
        public OutsTicketSearchParams_Settings Settings { get; set; }
        public string InQueryReason { get; set; }
    }

    /// <summary>
    /// The search's settings; no search reads one yet, so it holds none.
    /// </summary>
    public class OutsTicketSearchParams_Settings
    {
    }
}
