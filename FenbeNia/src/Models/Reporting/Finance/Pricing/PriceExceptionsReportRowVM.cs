/*
 * Holds one row of the price exceptions report: the charged unit price beside the price-list unit
 * price, plus ids that read-only properties turn into links to the transaction, order, price and
 * zone rate pages, with "#" when no link applies.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;

using Zalronia.DataBase;

namespace FenbeNia.Models.Reporting.Finance.Pricing {
	public class PriceExceptionsReportRowVM {
		public long TransactionItemId { get; set; }
		public string EventType { get; set; }
		public string TicketNo { get; set; }
		public string EventTimestamp { get; set; }
		public string ProductCode { get; set; }
		public string ProductDescription { get; set; }
		public string WasteTypeCode { get; set; }
		public string WasteTypeDescription { get; set; }
		public string UnitOfSaleCode { get; set; }
		public string OutletCode { get; set; }
		public decimal UnitPrice { get; set; }
		public decimal PriceUnitPrice { get; set; }
		public long? OrderId { get; set; }
		public string OrderNo { get; set; }
		public long? ProductPriceId { get; set; }
		public long? ZoneRateId { get; set; }
		public bool TransactionModified { get; set; }

		public string TransactionHref {
			get {
				// An id of 0 counts as no transaction and yields "#".
				if (TransactionItemId != 0) {
					return "/Transactions/TransactionItemDetails.aspx?id=" + TransactionItemId.ToString();
				} else {
					return "#";
				}
			}
		}

		public string OrderHref {
			get {
				if (OrderId.HasValue) {
					// Only these two event types map to an input screen; any other EventType, or a
					// null OrderId, falls through to "#". For example, "Skip Ticket" with OrderId
					// 42 gives the skip screen URL ending "?orderid=42".
					switch (EventType) {
						case "Skip Ticket":
							return "/Modules/Skip/InputScreens/SkipInputScreen1.aspx?orderid=" + OrderId.ToString();
						case "Material Ticket":
							return "/Modules/Material/InputScreens/MaterialInputScreen0.aspx?orderid=" + OrderId.ToString();
					}
				}
				return "#";
			}
		}

		public string ProductPriceHref {
			get {
				// Both null and 0 count as no price record.
				if (ProductPriceId != null && ProductPriceId != 0) {
					return "/Administration/Lookups/Prices/CreateUpdatePrice.aspx?id=" + ProductPriceId.ToString();
				} else return "#";
			}
		}

		public string ZoneRateHref {
			get {
				// Same rule as ProductPriceHref: null or 0 gives "#".
				if (ZoneRateId != null && ZoneRateId != 0) {
					return "/Administration/Lookups/Zones/CreateUpdateZoneRate.aspx?id=" + ZoneRateId.ToString();
				} else return "#";
			}
		}
	}
}
