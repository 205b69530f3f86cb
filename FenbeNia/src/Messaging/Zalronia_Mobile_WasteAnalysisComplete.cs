/*
 * Message a device sends when waste analysis on a ticket is finished. It names the ticket three
 * ways: numeric ID, ticket number and GUID string. It also records the user, the waste
 * classification and free-text notes. Location, exception type and bay may be null.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging
{
	/// <summary>
	/// Message sent by device to indicate waste analysis is complete
	/// </summary>
	public class Zalronia_Mobile_WasteAnalysisComplete
	{
		public Zalronia_Mobile_WasteAnalysisComplete()
		{
			// Starting with an empty list lets callers add items straight away; the public setter
			// can still replace it with null.
			AnalysedItems = new List<AnalysedTicketItem>();
		}

		public DateTime AnalysisTimestamp { get; set; }

		public Nullable<int> LocationId { get; set; }

		public long TicketId { get; set; }

		public string TicketNo { get; set; }

		public string TicketType { get; set; }

		public string TicketGuid { get; set; }

		public string UserId { get; set; }

		public string UserName { get; set; }

		public string WasteAllocation { get; set; }

		public string BulkyItems { get; set; }

		public string WasteType { get; set; }

		public string WasteDescription { get; set; }

		public string EWCCode { get; set; }

		public string EWCDescription { get; set; }

		public string Notes { get; set; }

		public Nullable<int> ExceptionTypeId { get; set; }

		public Nullable<int> BayId { get; set; }

		public List<AnalysedTicketItem> AnalysedItems { get; set; }
	}
}
