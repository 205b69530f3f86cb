/*
 * Exports an RMC order's history as a CSV document held in a memory stream, in three sections
 * built from three queries. Outstanding jobs are unfinished jobs with no vehicle schedule,
 * scheduled jobs are unfinished jobs that have one, and transactions are ticket transaction items.
 * The three queries project into the shared OrderHistoryOut row shape. When a job has no outlet of
 * its own, its product, unit and outlet fallbacks come from its first non-deleted job item through
 * the small lookup helpers at the end.
 */
using System;
using System.Linq;
using Zalronia.Core;
using ZalroniaStoreDatabase;

namespace FenbeNia.Modules.RMC
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Zalronia.DataBase;

    public class RMCOrderHistoryHelper
    {
        #region public methods

	    /// <summary>
	    /// Each section is written as a title record, a header record, one record per row and a
	    /// blank record, in the fixed order outstanding, scheduled, transactions. Each header array
	    /// has the same length as its data rows, trailing null entries included, so the columns
	    /// line up.
	    /// </summary>
	    public static Stream ExportOrderHistory(long rmcOrderId, string user, bool showDeleted, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
	    {
		    var builder = new CsvBuilder();
		    string[] tempList = null;
		    string[] dataRow = null;

		    var pagedListOutstandingJobs = GetInnerOutstandingJobsData(rmcOrderId, showDeleted, dc);

		    builder.AppendRecord("Outstanding Jobs");
			tempList = new[] { "Ticket No", "Date", "Address", "CustOrderRef", "Product", "Zone", "Unit", "Outlet", null };

		    builder.AppendRecord(tempList);

			foreach (var val in pagedListOutstandingJobs)
			{
				// Nullable dates format with the current culture's full date and time; a missing
				// date gives an empty cell.
				dataRow = new[] { val.TicketNo != null ? val.TicketNo.ToString() : "", val.Date.HasValue ? val.Date.ToString() : "", val.AddressLine1, val.CustOrderRef, val.Product, val.Zone, val.Unit, val.Outlet, null };

				builder.AppendRecord(dataRow);
		    }

			builder.AppendRecord("");

		    var pagedListUncompletedTickets = GetInnerUncompletedTicketsData(rmcOrderId, showDeleted, dc);

		    builder.AppendRecord("Scheduled Jobs");
			tempList = new[] { "Ticket No", "Date", "Address", "CustOrderRef", "Product", "Zone", "Unit", "Outlet", "ETA", "Vehicle", "Driver", "Notes", null };

		    builder.AppendRecord(tempList);

			foreach (var val in pagedListUncompletedTickets)
			{
				// In this query JobId holds the job's TicketNo, so this column shows the ticket
				// number under "Ticket No".
				dataRow = new[] { val.JobId != null ? val.JobId.ToString() : "", val.Date.ToString(), val.AddressLine1, val.CustOrderRef, val.Product, val.Zone, val.Unit, val.Outlet, val.ETA, val.Vehicle, val.Driver, val.Notes, null };

				builder.AppendRecord(dataRow);
			}

			builder.AppendRecord("");

		    var pagedListTransactionHistory = GetInnerTransactionHistoryData(rmcOrderId, showDeleted, dc);

		    builder.AppendRecord("Transactions");
			tempList = new[] { "Ticket No", "Date", "Address", "CustOrderRef", "Product", "Unit", "Outlet", "Qty", "Price", "Nett", "Invoice No", "Vehicle", "Notes", null, null };

		    builder.AppendRecord(tempList);

			foreach (var val in pagedListTransactionHistory)
			{
				// Price and Nett are already currency strings formatted by the query, so they are
				// written as they are.
				dataRow = new[] { val.TicketNo, val.Date.HasValue ? val.Date.ToString() : "", val.AddressLine1, val.CustOrderRef, val.Product, val.Unit, val.Outlet, val.Qty.HasValue ? val.Qty.ToString() : "", val.Price, val.Nett, val.InvoiceDocId != null ? val.InvoiceDocId.ToString() : "", val.Vehicle, val.Notes, null, null };

				builder.AppendRecord(dataRow);
			}

			builder.AppendRecord("");

		    // The text is encoded as UTF-16 little-endian. GetBytes adds no byte order mark, and
		    // the stream starts at position zero.
		    var byteToSave = Encoding.Unicode.GetBytes(builder.ToString());
			return new MemoryStream(byteToSave);
	    }

		/// <summary>
		/// Returns items of ticket transactions for the order, newest event first with ties broken
		/// by item id. When showDeleted is false, deleted items and items of deleted transactions
		/// are both excluded. The query is deferred, so dc must still be usable when the result is
		/// enumerated.
		/// </summary>
		public static IEnumerable<OrderHistoryOut> GetInnerTransactionHistoryData(long id, bool showDeleted, ZalroniaDataContext dc)
		{
			// The currency format "C" follows the current culture. InvoiceDocId is "" when there
			// is no invoice or the invoice has no document id.
			return dc.TransactionItems.Where(a => (showDeleted ? true : !a.Deleted) && (showDeleted ? true : !a.Transaction.Deleted) && a.Transaction.RMCOrderId == id && a.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.RMCTicket).OrderByDescending(a => a.Transaction.EventTimestamp).ThenBy(a => a.Id).Select(a => new OrderHistoryOut()
			{
                Id = a.Id,
				TicketNo = a.Transaction.TicketNo,
				JobId = a.Id.ToString(),
				Date = a.Transaction != null ? a.Transaction.EventTimestamp : (DateTime?)null,
				Created = a.Transaction.Created,
				Vehicle = a.Transaction.VehicleReg,
				Product = a.ProductCode,
				Unit = a.UnitOfSaleCode,
				CustOrderRef = a.Transaction.CustomerOrderNo,
				AddressLine1 = a.Transaction.CollectionAddressName,
				Qty = a.Quantity,
				Price = $"{a.UnitPrice:C}",
				Nett = $"{a.TotalPrice:C}",
				Notes = a.Notes,
				InvoiceId = a.InvoiceId,
                InvoiceDocId = a.InvoiceId.HasValue ? a.Invoice.DocumentId.HasValue ? a.Invoice.DocumentId.ToString() : "" : "",
				Outlet = a.OutletCode,
				FromTransaction = true
			});
		}

	    /// <summary>
	    /// Selects the order's jobs that have no vehicle schedule and are not Complete,
	    /// CompleteWithIssues or Removed, newest date first. Product and Unit come from the first
	    /// non-deleted job item. Outlet falls back to that item's order item outlet when the job
	    /// has none of its own.
	    /// </summary>
	    public static IEnumerable<OrderHistoryOut> GetInnerOutstandingJobsData(long id, bool showDeleted, ZalroniaDataContext dc)
	    {
		    return dc.RMCJobs.Where(a => (showDeleted ? true : !a.Deleted) && a.VehicleScheduleId == null && a.RMCOrderId == id && a.Status != (int)JobStatusType.Complete && a.Status != (int)JobStatusType.CompleteWithIssues && a.Status != (int)JobStatusType.Removed).OrderByDescending(a => a.Date).Select(a => new OrderHistoryOut()
		    {
				Id = a.Id,
			    Date = a.Date,
				TicketNo = a.TicketNo,
				Created = a.Created,
				CustOrderRef = a.RMCOrder.CustOrderNo,
				Zone = a.RMCOrder.Zone.Code,
				Outlet = a.Outlet != null ? a.Outlet.Code : GetJobCode(a.RMCJobItems.Where(t => t.Deleted == false).FirstOrDefault(), "outlet"),
                OrderNo = a.RMCOrder.OrderNo,
				AccountNo = a.RMCOrder.Account != null ? a.RMCOrder.Account.AccountNo : "",
				AccountName = a.RMCOrder.Account != null ? a.RMCOrder.Account.Name : "",
				AccountId = a.RMCOrder.AccountId,
				AddressId = a.RMCOrder.AddressId,
				Name = a.RMCOrder.DeliveryAddressName,
				AddressLine1 = a.RMCOrder.DeliveryAddressLine1,
				Product = GetFirstProduct(a.RMCJobItems.Where(t => t.Deleted == false).FirstOrDefault()),
				Unit = GetFirstUnit(a.RMCJobItems.Where(t => t.Deleted == false).FirstOrDefault()),
				Deleted = a.Deleted,
				FromTransaction = false
		    });
	    }

	    /// <summary>
	    /// Applies the same status and deletion filter as the outstanding query, but requires a
	    /// vehicle schedule and orders by the schedule's date. The driver comes from the schedule's
	    /// own driver, then from the scheduled vehicle's driver, otherwise "". AccountId and
	    /// AddressId become 0 here when absent, where the outstanding query keeps them null.
	    /// </summary>
	    public static IEnumerable<OrderHistoryOut> GetInnerUncompletedTicketsData(long id, bool showDeleted, ZalroniaDataContext dc)
	    {
		    return dc.RMCJobs.Where(a => (showDeleted ? true : !a.Deleted) && a.VehicleScheduleId != null && a.RMCOrderId == id && a.Status != (int)JobStatusType.Complete && a.Status != (int)JobStatusType.CompleteWithIssues && a.Status != (int)JobStatusType.Removed).OrderByDescending(a => a.VehicleSchedule.Date).Select(a => new OrderHistoryOut()
		    {
				Id = a.Id,
			    JobId = a.TicketNo,
			    Date = a.Date,
			    OrderNo = a.RMCOrder.OrderNo,
			    AccountNo = a.RMCOrder.Account != null ? a.RMCOrder.Account.AccountNo : "",
			    AccountName = a.RMCOrder.Account != null ? a.RMCOrder.Account.Name : "",
			    AccountId = a.RMCOrder.AccountId ?? 0,
			    AddressId = a.RMCOrder.AddressId ?? 0,
			    Name = a.RMCOrder.DeliveryAddressName,
			    AddressLine1 = a.RMCOrder.DeliveryAddressLine1,
			    CustOrderRef = a.RMCOrder.CustOrderNo,
                Unit = GetFirstUnit(a.RMCJobItems.Where(t => t.Deleted == false).FirstOrDefault()),
                Zone = a.RMCOrder.Zone.Code,
                Created = a.Created,
				ETA = a.Time,
				Vehicle = a.VehicleSchedule != null ? a.VehicleSchedule.Vehicle != null ? a.VehicleSchedule.Vehicle.Registration : "" : "",
				Driver = a.VehicleSchedule != null ? a.VehicleSchedule.Driver != null ? a.VehicleSchedule.Driver.Name : a.VehicleSchedule.Vehicle != null ? a.VehicleSchedule.Vehicle.Driver != null ?  a.VehicleSchedule.Vehicle.Driver.Name : "" : "" : "",
				Notes = a.ShortNotes,
				Product = GetFirstProduct(a.RMCJobItems.Where(t => t.Deleted == false).FirstOrDefault()),
				Outlet = a.Outlet != null ? a.Outlet.Code : GetJobCode(a.RMCJobItems.Where(t => t.Deleted == false).FirstOrDefault(), "outlet"),
				FromTransaction = false,
                Deleted = a.Deleted
		    });
	    }

		#endregion

		#region public methods

		/// <summary>
		/// One row shape serves both job rows and transaction rows, and FromTransaction tells them
		/// apart. Each query fills only the properties it selects.
		/// </summary>
		public class OrderHistoryOut
	    {
		    public long Id { get; set; }
		    public string JobId { get; set; }
		    public DateTime? Date { get; set; }
		    public string Time { get; set; }
		    public DateTime? Created { get; set; }
		    public string TicketNo { get; set; }
		    public string ETA { get; set; }
		    public string Vehicle { get; set; }
		    public string Driver { get; set; }
		    public string Notes { get; set; }
		    public string Product { get; set; }
		    public string Address { get; set; }
		    public string Outlet { get; set; }
		    public decimal? Qty { get; set; }
		    public string Nett { get; set; }
		    public string Price { get; set; }
		    public string Unit { get; set; }
		    public long? InvoiceId { get; set; }
		    public int? AddressId { get; set; }
		    public string InvoiceDocId { get; set; }
		    public string CustOrderRef { get; set; }
		    public string Zone { get; set; }
		    public bool FromTransaction { get; set; }
		    public bool Deleted { get; set; }
		    public string Name { get; set; }
		    public string AddressLine1 { get; set; }
		    public int? AccountId { get; set; }
		    public string AccountNo { get; set; }
		    public string AccountName { get; set; }
            public long? OrderNo { get; set; }

			/// <summary>
			/// Transaction rows show the full timestamp, or "" when there is no date. Job rows show
			/// the short date, a space and Time, or just Time when there is no date. None of the
			/// queries here assign Time.
			/// </summary>
			public string DateOut
		    {
			    get
			    {
				    return FromTransaction ? 
						Date.HasValue ? Date.ToString() : "" : 
						Date.HasValue ? Date.Value.ToShortDateString() + " " + Time : Time;
			    }
		    }
		}

	    /// <summary>
	    /// Returns the product's Description, not its code. Returns "" when the item or its product
	    /// is null.
	    /// </summary>
	    public static string GetFirstProduct(RMCJobItem orderItem)
	    {
		    if (orderItem != null)
				return orderItem.Product != null ? orderItem.Product.Description : "";

		    return "";
	    }

	    /// <summary>
	    /// Reads the unit from the job item itself. Returns "" when the item or its unit is null.
	    /// </summary>
	    public static string GetFirstUnit(RMCJobItem orderItem)
	    {
		    if (orderItem != null)
			    return orderItem.UnitOfSale != null ? orderItem.UnitOfSale.Code : "";

		    return "";
	    }

	    //Used for Products, Outlets and Units
	    public static string GetJobCode(RMCJobItem item, string type)
	    {
		    // "product" prefers the item's own product code and falls back to the linked order
		    // item's product. "unit" and "outlet" read only from the linked order item. Any other
		    // type string, or a null item, gives "".
		    if (item != null)
		    {
			    switch (type)
			    {
					case "product":
					    return item.Product != null ? item.Product.Code : item.RMCOrderItemId != null ? item.RMCOrderItem.Product != null ? item.RMCOrderItem.Product.Code : "" : "";
					case "unit":
						return item.RMCOrderItemId != null ? item.RMCOrderItem.UnitOfSale != null ? item.RMCOrderItem.UnitOfSale.Code : "" : "";
					case "outlet":
						return item.RMCOrderItemId != null ? item.RMCOrderItem.Outlet != null ? item.RMCOrderItem.Outlet.Code : "" : "";
			    }
		    }
		    return "";
	    }

		#endregion
	}
}
