/*
 * Carries one stock transfer made on a mobile device: who made it, when and where, the origin
 * stock item and bay, the destination bay and the amount moved. The destination stock item and
 * product may be null.
 */
namespace FenbeNia.Messaging
{
	/// <summary>
	/// Stock transfer details
	/// </summary>
	public class Zalronia_Banksman_Mobile_StockTransfer
	{
		public System.DateTime PerformedDateTime { get; set; }

		public string DeviceIdentifier { get; set; }

		public string UserId { get; set; }

		public string UserName { get; set; }

		public int LocationId { get; set; }

		public int OriginStockItemId { get; set; }

        public int? DestinationStockItemId { get; set; }

        public int? DestinationProductId { get; set; }

        public int OriginBayId { get; set; }

		public int DestinationBayId { get; set; }

		public double Value { get; set; }

		public string Note { get; set; }

		/// <summary>
		/// Kept as a string rather than System.Guid, so its format is not checked.
		/// </summary>
		public string Guid { get; set; }
	}
}
