/*
 * View model for one row of the outstanding-tickets list for a skip job. It holds ticket, order,
 * account, address, tip and pricing fields as plain values. Its only logic is the read-only
 * StatusColor, which is derived from three stored status inputs.
 */
namespace FenbeNia.Models.Modules.Haz
{
    public class HazOutstandingTicketsVM
    {
        public HazOutstandingTicketsVM()
        {
        }
        public long SkipJobId { get; set; }
        public bool Checked { get; set; }
        public string TicketNo { get; set; }
        public string OrderNo { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string VehicleRegistration { get; set; }
        public string Status { get; set; }
        public int StatusId { get; set; }
        public string AccountNo { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public int AddressId { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public string Postcode { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal QtyOfWasteStreamItems { get; set; }
        public decimal QtyOfExtraCharges { get; set; }
        public string TipTicketNo { get; set; }
        public decimal TipNetWeight { get; set; }
        public string TipOutletCode { get; set; }
        public string ZoneCode { get; set; }
        public string OutletCode { get; set; }
        public string Driver { get; set; }
        public bool AllowDelete { get; set; }
        public bool OnSite { get; set; }
        public string ConsignmentNoteNumber { get; set; }
        /// <summary>
        /// There is no setter and no cached value. Each read calls JobHelper.SetJobStatusColour
        /// with StatusColorIn, MobileReceived and StatusMobileIn, and a fixed false as the last
        /// argument, so changing any of those three properties changes the next result.
        /// </summary>
        public string StatusColor
        {
            get
            {
               return JobHelper.SetJobStatusColour(this.StatusColorIn, this.MobileReceived, this.StatusMobileIn, false);
            }
        }
        /// <summary>
        /// This field, MobileReceived and the nullable StatusMobileIn only feed StatusColor, so
        /// they must be filled before the colour is read.
        /// </summary>
        public int StatusColorIn { get; set; }

        public bool MobileReceived { get; set; }
        public int? StatusMobileIn { get; set; }
    }
}
