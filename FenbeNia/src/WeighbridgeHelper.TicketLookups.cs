/*
 * Read-only lookups that serve weighbridge ticket screens, all run against the caller's
 * ZalroniaDataContext, which they only query and never save. One method lists jobs on an order,
 * product and day that can still be chosen for a new weighbridge ticket. Several map a weighbridge
 * job id or ticket number to a single linked field. GetTicket builds a full WeighbridgeTicket from
 * a weighbridge row. It hands the Details block to the skip, material or RMC helper by job type,
 * then overlays vehicle, carrier, driver, haulier and outlet values held on the weighbridge row
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using FenbeNia;
using System;
using FenbeNia.Modules.RMC;
using SkipJobType = Zalronia.Core.Modules.Skip.JobType;

namespace FenbeNia
{
	public partial class WeighbridgeHelper
	{
		/// <summary>
		/// Returns haulage or skip jobs with no vehicle schedule, no live weighbridge job and an
		/// open status; any other opsType gives an empty list. The date string goes through
		/// Convert.ToDateTime, so a value it cannot parse throws before any query runs.
		/// </summary>
		public static List<UnscheduledJobItem> GetUnscheduledTickets(string date, long orderId, int productId, int? locationId, OperationJobType opsType, ZalroniaDataContext dc)
		{
			var _date = Convert.ToDateTime(date);
			// An empty id list means no outlet restriction is applied further down.
			var outletIds = OutletHelper.GetOutletIdsForLocationId(locationId, dc);
			var output = new List<UnscheduledJobItem>();
			if(opsType == OperationJobType.Haulage)
			{
				// A haulage job qualifies only if it has a non-deleted line for the requested
				// product, and only when its order's account and address are both live.
				var query = (from a in dc.MaterialJobs
							 where a.Deleted == false &&
									a.MaterialOrder.Account.Deleted == false &&
									a.MaterialOrder.Address.Deleted == false &&
									a.MaterialOrderId == orderId &&
									a.Date.Value.Date == _date &&
									a.VehicleScheduleId == null &&
									(a.Status != (int)JobStatusType.Complete && a.Status != (int)JobStatusType.InternalyComplete && a.Status != (int)JobStatusType.UnDispatched && a.Status != (int)JobStatusType.Locked) &&
									a.WeighbridgeJobs.Any(j => j.Deleted == false) == false &&
									a.MaterialJobItems.Any(t => t.ProductId == productId && t.Deleted == false) == true
							 select a);

				// Jobs whose outlet belongs to a supplier are excluded unless this setting reads
				// true; false is passed to CastAsBool as the fallback.
				if(!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbchooseticketallowwithsupplier", dc), false))
				{
					query = query.Where(a => a.Outlet.SupplierId == null);
				}

				// When this setting is on, jobs whose completion is on hold are hidden.
				if(SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbhidejobfromownvehicle", dc), false))
				{
					query = query.Where(a => a.CompletionOnHold == false);
				}
				if(outletIds.Any())
				{
					// Once a location restriction is in force, jobs with no outlet are dropped as
					// well.
					query = query.Where(a => a.OutletId.HasValue && outletIds.Contains(a.OutletId.Value));
				}

				output = query.OrderBy(a => a.Date).ThenBy(a => a.TicketNo).Select(a => new UnscheduledJobItem
				{
					Id = a.Id,
					TicketNo = a.TicketNo.ToString(),
					Qty = a.Qty,
					Date = a.Date,
					EstDispatchTime = a.TimeEstZoneRate,
				}).ToList();
			}
			else if(opsType == OperationJobType.Skip)
			{
				// Skip jobs match the day with a half-open range from midnight to the next
				// midnight. Product matching depends on exchanges: an exchange is checked against
				// the order's product, any other job against its own. Jobs that already carry a
				// tipping ticket number, and Service or Custom jobs, are left out.
				var query = (from a in dc.SkipJobs
						 where a.Deleted == false &&
								a.SkipOrder.Account.Deleted == false &&
								a.SkipOrder.Address.Deleted == false &&
								a.OrderId == orderId &&
								a.Date >= _date.Date && a.Date < _date.Date.AddDays(1) &&
								a.VehicleScheduleId == null &&
								(a.TippTicketNo == null || a.TippTicketNo == "") &&
								(a.IsProductExchange == false ? a.ProductId == productId : a.SkipOrder.ProductId == productId) &&
								a.WeighbridgeJobs.Any(j => j.Deleted == false) == false &&
								(a.Status != (int)JobStatusType.Complete && a.Status != (int)JobStatusType.InternalyComplete && a.Status != (int)JobStatusType.UnDispatched && a.Status != (int)JobStatusType.Locked) &&
								(a.Type != (int)SkipJobType.Service && a.Type != (int)SkipJobType.Custom)
						 orderby a.Date, a.TicketNo
						 select a);

				output = query.Select(a => new UnscheduledJobItem
				{
					Id = a.Id,
					TicketNo = a.TicketNo.ToString(),
					Qty = 1,	//skip jobs now have only 1 qty
					Date = a.Date,
				}).ToList();
			}
			// This final sort replaces the date-first order used in the queries, and it compares
			// TicketNo as text. For example, "100" sorts before "99".
			return output.OrderBy(a => a.TicketNo).ToList();
		}

		/// <summary>
		/// GetTicketNo and GetRMCJobId return null when no non-deleted weighbridge job has that id.
		/// </summary>
		public static long? GetTicketNo(long id, ZalroniaDataContext dc)
		{
			return dc.WeighbridgeJobs.Where(a => a.Id == id && a.Deleted == false).Select(a => a.TicketNo).FirstOrDefault();
		}
		public static long? GetRMCJobId(long weighbridgeId, ZalroniaDataContext dc)
		{
			return dc.WeighbridgeJobs.Where(a => a.Id == weighbridgeId && a.Deleted == false).Select(a => a.RMCJobId).FirstOrDefault();
		}
		/// <summary>
		/// Never returns null: a missing or deleted job yields a new WeighbridgeJobTypeIds with
		/// both ids left at their defaults.
		/// </summary>
		public static WeighbridgeJobTypeIds GetWBType(long id, ZalroniaDataContext dc)
		{
			var wb = dc.WeighbridgeJobs.Where(a => a.Id == id && a.Deleted == false).Select(a => new WeighbridgeJobTypeIds() {
				MaterialJobId = a.MaterialJobId,
				SkipJobId = a.SkipJobId
			}).FirstOrDefault();
			return (wb!=null) ? wb : new WeighbridgeJobTypeIds();
		}


		/// <summary>
		/// Takes the first non-deleted weighbridge job carrying this ticket number.
		/// </summary>
		public static long? GetJobId(long ticketNo, ZalroniaDataContext dc)
		{
			return dc.WeighbridgeJobs.Where(a => a.TicketNo == ticketNo && a.Deleted == false).Select(a => a.Id).FirstOrDefault();
		}

		/// <summary>
		/// Unlike the lookups above, this reads the row without a Deleted check, and an unknown id
		/// returns an empty WeighbridgeTicket rather than null. Type and Status are read with
		/// .Value, so a row with either unset throws. Dates become short strings in the current
		/// culture, or empty when absent.
		/// </summary>
		public static WeighbridgeTicket GetTicket(long id, ZalroniaDataContext dc)
		{
			var output = new WeighbridgeTicket();
			var job = dc.WeighbridgeJobs.Where(a => a.Id == id).FirstOrDefault();
			if(job!=null)
			{
				output.TicketNo = job.TicketNo.ToString();
				output.BatchTicketNo = job.BatchTicketNo;
				output.Id = id;
				output.Type = (OperationJobType)job.Type.Value;
				output.Status = (JobStatusType)job.Status.Value;
				output.SkipTicketId = job.SkipJobId;
				output.MaterialTicketId = job.MaterialJobId;
				output.RMCTicketId = job.RMCJobId;
				output.Date = job.Date.HasValue ? job.Date.Value.ToShortDateString() : "";
				output.OverrideDate = job.OverrideDate.HasValue ? job.OverrideDate.Value.ToShortDateString() : "";
				output.OverrideTime = job.OverrideDate.HasValue ? job.OverrideDate.Value.ToShortTimeString() : "";
				output.TimeOnSite = job.TimeOnSite;
				output.TimeOffSite = job.TimeOffSite;
				output.DriverSignature = job.DriverSignature;
				output.OperatorSignature = job.OperatorSignature;
				output.CustomerOrderNo = job.CustomerOrderRef;
				output.HaulierRef = job.HaulierRef;
				output.Haulier = (job.Supplier!=null)? job.Supplier.Code: "";
				output.TTBC = job.TTBC;
				output.PCV = job.PrintPrices;
				output.Notes = job.Notes;
				output.NotesPrivate = job.NotesPrivate;
				output.Created = job.Created;
				output.CreatedBy = job.CreatedBy;
				output.Edited = job.LastModified;
				output.EditedBy = job.LastModifiedBy;
				output.CashSale = job.CashSale;

				// Each total sums only non-deleted items, and a job with no items gives zero.
				output.PaymentNet = job.WeighbridgeJobItems.Where(a => a.Deleted == false).Sum(a => a.NettTotal);
				output.PaymentVat = job.WeighbridgeJobItems.Where(a => a.Deleted == false).Sum(a => a.VatTotal);
				output.PaymentGross = job.WeighbridgeJobItems.Where(a => a.Deleted == false).Sum(a => a.Total);
				output.PaymentOutDate = job.PaymentOutDate.HasValue ? job.PaymentOutDate.Value.ToShortDateString() : "";
				output.PaymentOutCompletedDate = job.PaymentOutCompletedDate.HasValue ? job.PaymentOutCompletedDate.Value.ToShortDateString() : "";
				output.PaymentOutType = job.PaymentOutType;
				output.PaymentOutValue = job.PaymentOutValue;
				output.PaymentOutRequired = job.PaymentOutRequired;
				// The cheque number is stored encrypted and is decrypted here; a null or empty
				// value gives an empty string.
				output.PaymentOutChequeNo = !String.IsNullOrEmpty(job.PaymentOutChequeNo) ? Encryption.RijndaelHelper.Decrypt(job.PaymentOutChequeNo): "";

				output.WasteInConfirmationProductIds = job.WasteInConfirmationProductIds;
				output.CreatedBy = job.CreatedBy;

				//Extra Refs
				output.ExtRef1 = job.ExternalRef1;
				output.ExtRef2 = job.ExternalRef2;
				output.ExtRef3 = job.ExternalRef3;
				output.ExtRef4 = job.ExternalRef4;
				output.ExtRef5 = job.ExternalRef5;

				// Each helper needs the matching linked job id, and .Value throws if that link is
				// missing. Types not listed leave Details null, so the overlay below is skipped.
				switch ((OperationJobType)job.Type)
				{
					case OperationJobType.Skip:
						output.Details = SkipJobHelper.GetSkipJobDetails(output.SkipTicketId.Value, dc);
						break;
					case OperationJobType.Haulage:
					case OperationJobType.WasteOut:
						output.Details = MaterialJobHelper.GetJobDetails(output.MaterialTicketId.Value, dc, job.MaterialJob, job);
						break;
					case OperationJobType.RMC:
						output.Details = RMCJobHelper.GetJobDetails(output.RMCTicketId.Value, dc);
						break;
					case OperationJobType.CustomerReturn:
						// Customer returns have no linked job, so details come from the
						// weighbridge row's own address, contact, account and outlet fields. The
						// vehicle and driver override strings are used only when no vehicle is
						// linked, and a linked vehicle without a default driver gives an empty
						// driver. The SIC code is taken from the job, then its address, then its
						// account; the account is only reached when the job has an address.
						output.Details = new OperationsHelper.JobDetailsOut{
							TicketNo = job.TicketNo.ToString(),
							Type = OperationJobType.CustomerReturn,
							Vehicle = (job.Vehicle!=null) ? job.Vehicle.Registration : job.VehicleOverride,
							Driver = (job.Vehicle!=null) ? (job.Vehicle.DefaultDriverId != null) ? job.Vehicle.Driver.Name : "" : job.DriverOverride,
							Haulier = (job.Supplier!=null) ? job.Supplier.Code : "",
							CarrierId = job.CarrierIdOverride,
							DeliveryAddressName = job.AddressName,
							DeliveryAddressCode = job.AddressNo,
							DeliveryAddress1 = job.Address1,
							DeliveryAddress2 = job.Address2,
							DeliveryAddress3 = job.Address3,
							DeliveryAddress4 = job.Address4,
							DeliveryAddressPostcode = job.Postcode,
							SicCode = (job.SicCode != null) ? job.SicCode.Code : (job.Address != null) ? (job.Address.SicCode != null) ? job.Address.SicCode.Code : (job.Account != null && job.Account.SicCode != null) ? job.Account.SicCode.Code : "" : "",
							AccountCode = (job.AccountId != null) ? job.Account.AccountNo : "",
							AccountName = (job.AccountId != null) ? job.Account.AccountNo : "",
							AccountId = job.AccountId,
							AccountAddress1 = (job.Account != null && job.Account.Address!=null) ? job.Account.Address.Line1 : "",
							AccountAddress2 = (job.Account != null && job.Account.Address != null) ? job.Account.Address.Line2 : "",
							AccountAddress3 = (job.Account != null && job.Account.Address != null) ? job.Account.Address.Line3 : "",
							AccountAddress4 = (job.Account != null && job.Account.Address != null) ? job.Account.Address.Town : "",
							AccountAddressPostcode = (job.AccountId != null && job.Account.AddressId != null) ? job.Account.Address.Postcode : "",
							AccountAddressAreaRequired = (job.Account!=null) ? job.Account.AddressAreaRequired : false,
							CreatedBy = job.CreatedBy + " - " + job.Created,
							TippOutletId = job.OutletId,
							TippOutletCode = (job.OutletId != null) ? job.Outlet.Code : "",
							TippOutletActivityCode = (job.OutletId != null) ? (job.Outlet.ActivityId != null) ? job.Outlet.ActivityCode.Code : "" : "",
							ContactTel = job.ContactTel,
							ContactName = job.ContactName,
							ContactEmail = job.ContactEmail,
							IsCash = (job.Account!=null) ? job.Account.CashSalesAc : false
						};
						break;
					default:
						break;
				}

				// Values on the weighbridge row take precedence over what the helper returned.
				// Area, zone, driver, haulier and outlet code replace the helper's only when the
				// row links them.
				if(output.Details!=null)
				{
					output.Details.ConsignmentNoteNumber = job.ConsignmentNoteNumber;

					if(job.AreaId!=null)
					{
						output.Details.Area = job.AreaCode.Code;
					}
					if(job.ZoneId!=null)
					{
						output.Details.Zone = job.Zone.Code;
					}
					if(job.Vehicle!=null)
					{
						output.Details.Vehicle = job.Vehicle.Registration;
						// Carrier id is filled only while still empty: first from the linked
						// vehicle, then from the row's waste carrier registration number. A
						// carrier id already set by the helper is kept.
						if(String.IsNullOrEmpty(output.Details.CarrierId) && !String.IsNullOrEmpty(job.Vehicle.CarrierId))
						{
							output.Details.CarrierId = job.Vehicle.CarrierId;
						}
					}
					else if(!String.IsNullOrEmpty(job.VehicleOverride))
					{
						// The override registration applies only when no vehicle is linked and the
						// string is non-empty; otherwise the helper's vehicle stays.
						output.Details.Vehicle = job.VehicleOverride;
					}
					if(String.IsNullOrEmpty(output.Details.CarrierId) && !String.IsNullOrEmpty(job.WasteCarrierRegNo))
					{
						output.Details.CarrierId = job.WasteCarrierRegNo;
					}
					if(job.Driver!=null)
					{
						output.Details.Driver = job.Driver.Name;
					}
					if(job.Supplier != null)
					{
						output.Details.Haulier = job.Supplier.Code;
					}
					if(job.Outlet != null)
					{
						output.Details.TippOutletCode = job.Outlet.Code;
					}
				}
			}
			return output;
		}
		
	}
}
