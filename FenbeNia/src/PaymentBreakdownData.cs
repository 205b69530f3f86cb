/*
 * Holds one line of a payment's breakdown. It is tied to its payment by PaymentId and to another
 * record by the LookupId and LookupType pair; Amount may be null.
 */
namespace FenbeNia
{
	/// <summary>
	/// Class to hold payment breakdown data
	/// </summary>
	public class PaymentBreakdownData
    {
		public PaymentBreakdownData()
		{
			// A bool already defaults to false; this line only states it openly.
			Deleted = false;
		}

		public long PaymentBreakdownDataId { get; set; }

		public long PaymentId { get; set; }

		public decimal? Amount { get; set; }

		public long LookupId { get; set; }

		public string LookupType { get; set; }

		public bool Deleted { get; set; }

		/// <summary>
		/// When set, indicates the ticket number associated with the PaymentBreakdownData
		/// </summary>
		public string TicketNo { get; set; }
	}
}
