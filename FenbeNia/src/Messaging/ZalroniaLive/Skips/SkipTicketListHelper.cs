/*
 * Turns skip jobs into a ticket-list message for clients, one ticket entry per job in input order.
 * CreateTicketListMessage walks the list and hands each job to a private mapper. The mapper copies
 * fields from the job, its order, account, vehicle schedule, payments and charges. It also queries
 * the shared data context for the tipping outlet, the order's base permit and the order's last
 * completed job. A null job gives a ticket entry with no fields set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
	/// <summary>
	///  Creates skip ticket list messages for the clients.
	/// </summary>
	[Obsolete("Please use TicketListHelperV2 instead.")]
	public class SkipTicketListHelper
	{

		/// <summary>
		/// An empty list gives a message with no tickets, and every job, even a null one, adds
		/// exactly one entry.
		/// </summary>
		[Obsolete("Please use TicketListHelperV2.CreateTicketListV2Message instead.")]
		internal static Zalronia_ZalroniaLiveSkip_Server_TicketList CreateTicketListMessage(List<SkipJob> Skips, ZalroniaDataContext dc)
		{
			var ticketListMessage = new Zalronia_ZalroniaLiveSkip_Server_TicketList();

			foreach (var skip in Skips)
			{
				ticketListMessage.SkipServer_Tickets.Add(CreateZalronialiveSkip_Server_TicketData(skip, dc));
			}

			return ticketListMessage;
		}
		/// <summary>
		/// Creates the server ticket data for a skip job.
		/// </summary>
		private static Zalronia_ZalroniaLiveSkip_Server_TicketData CreateZalronialiveSkip_Server_TicketData(SkipJob job, ZalroniaDataContext dc)
		{
			// This object is returned as it is when job is null, so such an entry carries only
			// default values.
			var skipServer_Ticket = new Zalronia_ZalroniaLiveSkip_Server_TicketData();

			// the complete ticket
			if (job != null)
			{
				skipServer_Ticket.TicketNo = job.TicketNo;
				skipServer_Ticket.HostId = job.Id;
				// The timestamp is the server's local time when the mapping runs, not a value read
				// from the job.
				skipServer_Ticket.Timestamp = DateTime.Now;
				skipServer_Ticket.CreatedBy = job.CreatedBy;
				skipServer_Ticket.CreatedDateTime = job.Created;
				skipServer_Ticket.OurOrderNo = job.SkipOrder.OrderNo;
				// A scheduled job takes the schedule's date and an unscheduled one takes its own
				// date; either way .Value throws if the chosen date is null.
				skipServer_Ticket.TicketDate = job.VehicleSchedule != null ? job.VehicleSchedule.Date.Value : job.Date.Value;

				if (job.SkipOrder.Account != null)
				{
					skipServer_Ticket.AcName = job.SkipOrder.Account.Name;
					skipServer_Ticket.AcNo = job.SkipOrder.Account.AccountNo;
					if (job.SkipOrder.Account.Address != null)
					{
						skipServer_Ticket.AcAddress1 = job.SkipOrder.Account.Address.Line1;
						skipServer_Ticket.AcAddress2 = job.SkipOrder.Account.Address.Line2;
						skipServer_Ticket.AcAddress3 = job.SkipOrder.Account.Address.Line3;
						skipServer_Ticket.AcAddress4 = job.SkipOrder.Account.Address.Town;
						skipServer_Ticket.AcPostCode = job.SkipOrder.Account.Address.Postcode;
					}
				}

				// Activity becomes an empty string when either the outlet or its activity code is
				// missing.
				skipServer_Ticket.Activity = job.Outlet != null ? (job.Outlet.ActivityCode != null ? job.Outlet.ActivityCode.Code : "") : "";
				skipServer_Ticket.CustomerAddressNo = job.SkipOrder.DeliveryAddressNo;
				skipServer_Ticket.CustomerAddressName = job.SkipOrder.DeliveryAddressName;
				skipServer_Ticket.CustomerAddressLine1 = job.SkipOrder.DeliveryAddressLine1;
				skipServer_Ticket.CustomerAddressLine2 = job.SkipOrder.DeliveryAddressLine2;
				skipServer_Ticket.CustomerAddressLine3 = job.SkipOrder.DeliveryAddressLine3;
				skipServer_Ticket.CustomerAddressLine4 = job.SkipOrder.DeliveryAddressLine4;
				skipServer_Ticket.CustomerAddressPostcode = job.SkipOrder.DeliveryAddressPostcode;
				skipServer_Ticket.SiteContact = job.SiteContact;
				skipServer_Ticket.SiteTel = job.SiteTel;
				// the outlet the ticket was sent to - often the same as SkipOrder.Outlet
				if (job.TippOutletId.HasValue)
				{
					// The tipping outlet is looked up by id through dc, and its address and code
					// are copied only when the lookup finds it.
					Outlet outlet = OutletHelper.GetOutletFromId(job.TippOutletId.Value, dc);
					if (outlet != null)
					{
						skipServer_Ticket.OutletAddress1 = outlet.Address1;
						skipServer_Ticket.OutletAddress2 = outlet.Address2;
						skipServer_Ticket.OutletAddress3 = outlet.Address3;
						skipServer_Ticket.OutletTown = outlet.Town;
						skipServer_Ticket.OutletPostcode = outlet.Postcode;
						skipServer_Ticket.OutletCode = outlet.Code;
						skipServer_Ticket.OutletName = outlet.Name;
					}
				}
				skipServer_Ticket.WasteAnalyserRequired = job.SkipOrder.Address != null ? job.SkipOrder.Address.WasteAnalyserRequired : false;
				if (job.PaymentType != null)
				{
					// populate TicketData.PaymentMethodType
					skipServer_Ticket.PaymentMethodType = (PaymentMethodType)job.PaymentType.Value;

					// Only CardPayment has extra handling here; other payment types set just
					// PaymentMethodType. The card auth code comes from the first non-deleted
					// credit card transaction of the first non-deleted payment.
					switch ((PaymentMethodType)job.PaymentType.Value)
					{

						case PaymentMethodType.CardPayment:
							skipServer_Ticket.AmountReceivedCard = job.PaymentTotal;
							Payment paym = job.Payments.FirstOrDefault(a=> a.Deleted == false);
							if (paym != null)
							{
								CreditCardTransaction first = paym.CreditCardTransactions.FirstOrDefault(a=> a.Deleted == false);
								if (first != null)
								{
									skipServer_Ticket.CardAuthCode = first.TxAuthNo;
								}
							}
							break;
					}
				}

				skipServer_Ticket.CashSale = job.SkipOrder.CashSale;
				skipServer_Ticket.OrderedByTel = job.SkipOrder.OrderedByTel;
				skipServer_Ticket.OrderedBy = job.OrderedBy;
				skipServer_Ticket.CustOrderNo = job.CustOrderNo;
				//Vehicle
				skipServer_Ticket.VehicleRegistration = job.VehicleSchedule != null ? (job.VehicleSchedule.Vehicle != null ? job.VehicleSchedule.Vehicle.Registration.Replace(" ", "") : "") : "";
				//Driver
				string driverName = "";
				// The schedule's own driver wins, then the scheduled vehicle's driver, and
				// otherwise the name stays empty.
				if (job.VehicleSchedule != null && job.VehicleSchedule.Driver != null)
				{
					driverName = job.VehicleSchedule.Driver.Name;
				}
				else if (job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null && job.VehicleSchedule.Vehicle.Driver != null)
				{
					driverName = job.VehicleSchedule.Vehicle.Driver.Name;
				}
				skipServer_Ticket.DriverName = driverName;

				skipServer_Ticket.EWCCode = (job.SkipOrder.EWCCode != null) ? job.SkipOrder.EWCCode.Code : "";
				skipServer_Ticket.JobStatus = SkipTicketListV2Helper.GetJobStatusForMobile(job.Status);
				skipServer_Ticket.ShortCodeJobType = SkipJobHelper.GetShortCodeJobType(job.Type);
				skipServer_Ticket.ShortNotes = job.Notes;
				skipServer_Ticket.ContainerNo = job.SkipOrder.ContainerNo;
				// For a product exchange the code shows the new and the previous container, e.g.
				// job product "8YD" and order product "6YD" give "8YD from 6YD".
				if (job.IsProductExchange)
				{
					String fromProduct = job.SkipOrder.Product != null ? job.SkipOrder.Product.Code : "";
					skipServer_Ticket.ContainerCode = (job.Product != null ? job.Product.Code : "")
						+ " from " + fromProduct;
				}
				else
				{
					skipServer_Ticket.ContainerCode = (job.Product != null ? job.Product.Code : "");
				}
				skipServer_Ticket.ContainerDescription = job.Product != null ? job.Product.Description : "";
				skipServer_Ticket.OutletCode = job.SkipOrder.Outlet != null ? job.SkipOrder.Outlet.Code : "";
				skipServer_Ticket.OutletName = job.SkipOrder.Outlet != null ? job.SkipOrder.Outlet.Name : "";
				skipServer_Ticket.PermitRequired = job.SkipOrder.PermitRequired;

				// Only a non-deleted permit for this order that is not an extension is used, the
				// first one found; its id, as text, becomes the permit number.
				Permit permit = dc.Permits.Where(a => a.SkipOrderId == job.OrderId && a.Deleted == false
					&& a.ExtensionPermitId.HasValue == false).FirstOrDefault();
				if (permit != null)
				{
					skipServer_Ticket.Permit = new OnRoadSkipPermit();
					skipServer_Ticket.Permit.PermitArea = permit.PermitArea != null ? permit.PermitArea.Description : "";
					skipServer_Ticket.Permit.AuthorizedBy = permit.PermitArea != null ? permit.PermitArea.AuthorizedBy : "";
					skipServer_Ticket.Permit.PermitExpiry = permit.ToDate;
					skipServer_Ticket.Permit.PermitNo = permit.Id.ToString();
				}
				skipServer_Ticket.PlannedDeliveryDateTime = FenbeNia.External.ExternalSkipHelper.GetPlannedDeliveryDateTime(job);

				skipServer_Ticket.ShortNotes = job.ShortNotes;
				skipServer_Ticket.SicCode = job.SkipOrder.SicCode != null ? job.SkipOrder.SicCode.Code : "";
				skipServer_Ticket.SicDescription = job.SkipOrder.SicCode != null ? job.SkipOrder.SicCode.Description : "";
				skipServer_Ticket.PaymentTotal = job.PaymentTotal;
				skipServer_Ticket.PaymentNett = job.PaymentNett;
				skipServer_Ticket.PaymentVatt = job.PaymentVatt;
				skipServer_Ticket.VatCode = "";
				skipServer_Ticket.VatRate = null;
				// The waste type comes first from the job's Product1, then from the order's
				// Product1, and is empty when neither is set.
				skipServer_Ticket.WasteTypeCode = job.Product1 != null ? job.Product1.Code : (
					job.SkipOrder.Product1 != null ? job.SkipOrder.Product1.Code : "");
				skipServer_Ticket.WasteTypeDesc = job.Product1 != null ? job.Product1.Description : (
					job.SkipOrder.Product1 != null ? job.SkipOrder.Product1.Description : "");
				// A null order id is passed as 0. When a last completed job exists, LastDetails
				// reads "date - type - reg - driver"; a scheduled job gives a short date,
				// otherwise the job's nullable date is formatted with its default ToString.
				SkipJob lastjob = SkipJobHelper.GetLastCompletedJobForOrder(job.OrderId.GetValueOrDefault(), dc);
				if (lastjob != null)
				{
					string date = lastjob.VehicleSchedule != null ? lastjob.VehicleSchedule.Date.Value.ToShortDateString() : lastjob.Date.ToString();
					string vehicle = lastjob.VehicleSchedule != null ? (lastjob.VehicleSchedule.Vehicle != null ? lastjob.VehicleSchedule.Vehicle.Registration.Replace(" ", "") : "") : "";
					string jobtype = SkipJobHelper.GetShortCodeJobType(lastjob.Type);
					string driver = lastjob.DriverHandheldActual;
					skipServer_Ticket.LastDetails = String.Format("{0} - {1} - {2} - {3}", date, jobtype, vehicle, driver);
					skipServer_Ticket.LastDriver = driver;
				}
				skipServer_Ticket.VehicleScheduleOrder = job.VehicleScheduleOrder;
				skipServer_Ticket.WastePremisesCode = job.SkipOrder.WastePremisesCode;

				skipServer_Ticket.ETA = job.Time;

				if (job.SkipJobCharges.Any())
				{
					// Matching uses ToLower, so "Waiting" and "WAITING" both count; the first
					// non-deleted match sets the waiting flag and copies that charge's total.
					var skipOrderCharge = job.SkipJobCharges.FirstOrDefault(a => a.Deleted == false && a.SkipOrderCharge.Product.Code.ToLower() == "waiting");
					if (skipOrderCharge != null)
					{
						skipServer_Ticket.WaitingTime = true;
						skipServer_Ticket.WaitingTimeCharge = skipOrderCharge.SkipOrderCharge.Total;
					}
				}

			}
			return skipServer_Ticket;

		}
	}
}
