/*
 * Holds one boolean flag per column of an order listing, covering order number, date, consignment
 * note, vehicle, status, account, address, pricing, item and charge counts, on-site state, tip
 * ticket data, zone, outlet and driver. The class only stores the flags.
 */
namespace FenbeNia.Modules.Haz
{
    public class OTColumnObject
    {
        public bool OrderNo { get; set; }
        public bool Date { get; set; }
        public bool ConsignmentNoteNumber { get; set; }
        public bool Vehicle { get; set; }
        public bool Status { get; set; }
        public bool AccountNo { get; set; }
        public bool AccountName { get; set; }
        public bool AddressName { get; set; }
        public bool Postcode { get; set; }
        public bool TotalPrice { get; set; }
        public bool QtyOfWasteStreamItems { get; set; }
        public bool QtyOfExtraCharges { get; set; }
        public bool OnSite { get; set; }
        /// <summary>
        /// The three tip values each have their own flag, so they can be set one by one.
        /// </summary>
        public bool TipTicketNo { get; set; }
        public bool TipWeight { get; set; }
        public bool TipOutletCode { get; set; }
        public bool Zone { get; set; }
        public bool Outlet { get; set; }
        public bool Driver { get; set; }
    }
}
