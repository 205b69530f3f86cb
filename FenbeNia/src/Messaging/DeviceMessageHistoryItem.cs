/*
 * Plain data holder for one entry in a device's message history. It pairs the server-side record
 * ID with the message's direction, label and times; Processed and Expires may be null.
 */
namespace FenbeNia.Messaging
{
	/// <summary>
	/// A single device message history item
	/// </summary>
	public class DeviceMessageHistoryItem
	{
		/// <summary>
		/// The message creation date-time
		/// </summary>
		public System.DateTime Created { get; set; }

		/// <summary>
		/// The database ID of the server-side (central side) ServerMobileMessage record
		/// </summary>
		public int Server_MessageID { get; set; }

		/// <summary>
		/// The direction of the message (Outbound or Inbound)
		/// </summary>
		public string Direction { get; set; }

		/// <summary>
		/// Held as free text next to the numeric server ID; this class does not check or link the
		/// two.
		/// </summary>
		public string MQBridgeRequestId { get; set; }

		/// <summary>
		/// the message label
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// The processed time
		/// </summary>
		public System.Nullable<System.DateTime> Processed { get; set; }

		/// <summary>
		/// The expiry time
		/// </summary>
		public System.Nullable<System.DateTime> Expires { get; set; }
	}
}
