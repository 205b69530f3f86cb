using System;

namespace FenbeNia.Models.Modules.StockControl
{
    /// <summary>
    /// One line of a stock entity's log as its history shows it: when, who, the process and
    /// movement, the ticket, and the quantity and value moved.
    /// </summary>
    public class StockLogOut
    {
        public int Id { get; set; }
        public DateTime? Created { get; set; }
        public string CreatedBy { get; set; }
        public string ProcessCode { get; set; }
        public string ProcessMovementType { get; set; }
        public string Status { get; set; }
        public string TicketNo { get; set; }
        public string Notes { get; set; }
        public decimal? Value { get; set; }
        public decimal? FinancialValue { get; set; }
    }
}
