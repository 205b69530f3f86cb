/*
 * Holds one weighbridge ticket row as plain auto-properties. Here TicketNo is a nullable int,
 * while other result types keep it as text.
 */
using System;

namespace Zalronia.DataBase.SProcs
{
    public partial class GetWeighbridgeTicketsResult
    {
        public string AccountNo { get; set; }
        public string AddressName { get; set; }
        public System.Nullable<System.DateTime> Date { get; set; }
        public System.Nullable<int> Id { get; set; }
        public System.Nullable<int> OutletId { get; set; }
        public string Postcode { get; set; }
        public System.Nullable<int> TicketNo { get; set; }
        public string Vehicle { get; set; }
    }
}
