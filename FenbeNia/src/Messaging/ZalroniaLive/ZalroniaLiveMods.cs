/*
 * Turns skip jobs and their related records into ticket messages for a mobile client, and turns an
 * inbound "disposal outlet changed" skip message into a readable outcome. A payment wrapper class
 * is also defined; its Deleted flag has no storage of its own and reads and writes the wrapped
 * PaymentData. CreateTicketListV2Message and CreateUpdateTicketMessage both send each job through
 * CreateSkipTicketDataV2. That method walks the job's order, account, vehicle, product and charge
 * navigations and also queries the data context for payments, a setting, the latest permit and an
 * EWC code. On the inbound side, PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome
 * fills MetaData first and only then builds the outcome text.
 */
using FenbeNia.Messaging.Shared;
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Linq;
using System.Collections.Generic;
using FenbeNia.Messaging.ZalroniaLive.Skips;
using Common = FenbeNia;

namespace FenbeNia.Messaging.ZalroniaLive
{

    /// <summary>
    /// Ties one payment to the ticket number and application type it belongs to, with an optional
    /// Id.
    /// </summary>
    public class
        Zalronia_ZalroniaLive_Server_Payment
    {
        public long? Id { get; set; }
        public string ApplicationType { get; set; }
        public string TicketNumber { get; set; }
        public PaymentData Payment { get; set; }

        /// <summary>
        /// Deleted is stored on Payment rather than here, so Payment must be assigned before this
        /// property is read or written, or a NullReferenceException follows.
        /// </summary>
        public bool Deleted
        {
            get { return Payment.Deleted; }
            set { Payment.Deleted = value; }
        }
    }
}

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
    
    /// <summary>
    /// Inbound skip message saying a device changed the disposal outlet for one skip job; its
    /// outcome text names the job by TicketNumber.
    /// </summary>
    public class Zalronia_ZalroniaLiveSkip_Mobile_ChangeDisposalOutlet : InboundMessageBase_Skips
    {
        /// <summary>
        /// Hands SkipJobId and the context to SetSkipsBase before building OutcomeDescription. The
        /// outlet name is used only when the outlet exists and either Created or MetaData is set.
        /// In every other case the raw DisposalOutletId is written instead; for example, ticket
        /// "T1" with a missing outlet 42 gives "Skip job T1 CHANGED DISPOSAL oulet Id to 42".
        /// </summary>
        public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            SetSkipsBase(SkipJobId, dc);
            // Projects to an anonymous type holding only Name, so only that column is needed;
            // FirstOrDefault yields null when no outlet has this id.
            var outlet = dc.Outlets.Where(dout => dout.Id == DisposalOutletId).Select(dout => new { dout.Name }).FirstOrDefault();
            if (outlet != null)
            {
                // Created and MetaData lead to the same name-based text; only when both are null
                // is the id reported for a found outlet.
                if (Created != null)
                {
                    OutcomeDescription = string.Format("Skip job {0} CHANGED DISPOSAL oulet to {1}", TicketNumber, outlet.Name);
                }
                else if (MetaData != null)
                {
                    OutcomeDescription = string.Format("Skip job {0} CHANGED DISPOSAL oulet to {1}", TicketNumber, outlet.Name);
                }
                else
                {
                    OutcomeDescription = string.Format("Skip job {0} CHANGED DISPOSAL oulet Id to {1}", TicketNumber, DisposalOutletId);
                }
            }
            else
            {
                // No outlet row matched DisposalOutletId, so the id is the only thing that can be
                // reported.
                OutcomeDescription = string.Format("Skip job {0} CHANGED DISPOSAL oulet Id to {1}", TicketNumber, DisposalOutletId);
            }
        }

        /// <summary>
        /// Builds MetaData from this message's own fields: creation time, the skip job id as text,
        /// the ticket number and the SkipDB application type. Vehicle, driver and login details are
        /// left null because the message does not carry them.
        /// </summary>
        public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
        {
            MetaData = new MetaData_MessageProperty
            {
                Created = Created,
                VehicleScheduleId = null,
                VehicleRegistration = null,
                VehicleId = null,
                DriverName = null,
                DriverId = null,
                LoggedIn = null,
                AdditionalData = null,
                TicketId = SkipJobId.ToString(),
                TicketNumber = TicketNumber,
                TicketTypeId = ((int)MobileApplicationType.SkipDB).ToString("d"),
                CurrentLoggedInTypeId = null
            };
            // Runs after MetaData is assigned, so a found outlet is always described by name on
            // this path.
            SetIZalroniaInboundMessageOutcome(dc);
        }



        public DateTime? Created { get; set; }
        public string DeviceIdentifier { get; set; }
        /// <summary>
        /// Passed to SetSkipsBase and also stored as text in MetaData.TicketId.
        /// </summary>
        public long SkipJobId { get; set; }
        public string TicketNumber { get; set; }
        /// <summary>
        /// Compared with Outlets.Id to look up the outlet name.
        /// </summary>
        public int DisposalOutletId { get; set; }


    }

    public class SkipTicketListV2Helper
    {
        /// <summary>
        /// Adds one ticket per job, in list order; an empty list gives a message with no tickets.
        /// Each job runs its own database lookups, so cost grows with the number of jobs.
        /// </summary>
        public static Zalronia_ZalroniaLiveSkip_Server_TicketListV2 CreateTicketListV2Message(List<SkipJob> skipJobs, ZalroniaDataContext dc)
        {
            var message = new Zalronia_ZalroniaLiveSkip_Server_TicketListV2();
            foreach (var skipJob in skipJobs)
            {
                message.Tickets.Add(CreateSkipTicketDataV2(skipJob, dc));
            }

            return message;
        }

        /// <summary>
        /// Wraps the ticket data for a single job in an update message.
        /// </summary>
        public static Zalronia_ZalroniaLiveSkip_Server_UpdateTicket CreateUpdateTicketMessage(SkipJob skipJob, ZalroniaDataContext dc)
        {
            var message = new Zalronia_ZalroniaLiveSkip_Server_UpdateTicket();

            message.Ticket = CreateSkipTicketDataV2(skipJob, dc);

            return message;
        }

        /// <summary>
        /// Copies job, order, account, vehicle, permit and charge data onto a new SkipTicketDataV2.
        /// Where a related record is missing, fields keep their defaults or become empty strings.
        /// Several steps query dc, so the context must stay usable for the whole call.
        /// </summary>
        private static SkipTicketDataV2 CreateSkipTicketDataV2(SkipJob job, ZalroniaDataContext dc)
        {
            SkipTicketDataV2 ticketData = new SkipTicketDataV2();
            ticketData.SkipJobId = job.Id;
            ticketData.VehicleScheduleId = job.VehicleScheduleId;

            // CompanyId is null unless both the order and its account are loaded.
            ticketData.CompanyId = job.SkipOrder != null && job.SkipOrder.Account != null ? job.SkipOrder.Account.CompanyId : (int?)null;
            if (job.VehicleSchedule != null && job.VehicleSchedule.Vehicle != null)
            {
                ticketData.VehicleId = job.VehicleSchedule.Vehicle.Id;
                ticketData.VehicleRegistration = job.VehicleSchedule.Vehicle.Registration;
                // Spaces are stripped from the registration, so "AB12 CDE" becomes "AB12CDE".
                ticketData.VehicleRegistration = ticketData.VehicleRegistration.Replace(" ", "");
            }
            ticketData.TicketNumber = job.TicketNo;
            // The schedule date wins over the job's own date; if neither has a value, TicketDate
            // keeps its default.
            if (job.VehicleSchedule != null && job.VehicleSchedule.Date.HasValue)
                ticketData.TicketDate = job.VehicleSchedule.Date.Value;
            else if (job.Date.HasValue)
                ticketData.TicketDate = job.Date.Value;
            ticketData.VehicleScheduleOrder = job.VehicleScheduleOrder;
            ticketData.JobStatus = GetJobStatusForMobile(job.Status);
            ticketData.JobType = SkipJobHelper.GetShortCodeJobType(job.Type);
            ticketData.OurOrderNo = job.SkipOrder != null ? job.SkipOrder.OrderNo : "";
            ticketData.CustomerOrderNo = job.CustOrderNo;
            ticketData.OrderedBy = job.OrderedBy;
            ticketData.OrderedByTel = job.SkipOrder != null ? job.SkipOrder.OrderedByTel : "";
            if (job.SkipOrder != null)
            {
                // Site address comes from the order's delivery fields, and DeliveryAddressLine4 is
                // sent as the town.
                ticketData.SiteAddressId = job.SkipOrder.AddressId;
                ticketData.SiteAddressNo = job.SkipOrder.DeliveryAddressNo;
                ticketData.SiteAddressName = job.SkipOrder.DeliveryAddressName;
                ticketData.SiteAddressLine1 = job.SkipOrder.DeliveryAddressLine1;
                ticketData.SiteAddressLine2 = job.SkipOrder.DeliveryAddressLine2;
                ticketData.SiteAddressLine3 = job.SkipOrder.DeliveryAddressLine3;
                ticketData.SiteAddressTown = job.SkipOrder.DeliveryAddressLine4;
                ticketData.SiteAddressPostcode = job.SkipOrder.DeliveryAddressPostcode;
                if (job.SkipOrder.Address != null)
                {
                    // Access times are copied only when the address has them.
                    if (job.SkipOrder.Address.FromAddressAccessTime != null)
                        ticketData.SiteAddressAccessTimeFrom = job.SkipOrder.Address.FromAddressAccessTime.Value;
                    if (job.SkipOrder.Address.ToAddressAccessTime != null)
                        ticketData.SiteAddressAccessTimeTo = job.SkipOrder.Address.ToAddressAccessTime.Value;
                }
            }
            ticketData.SiteContactName = job.SiteContact;
            ticketData.SiteContactTelephone = job.SiteTel;
            //GPS COORDS
            if (job.Latitude != null && job.Longitude != null)
            {
                // The job's coordinates are used only when both are present; otherwise both come
                // from the order, which may also hold nulls. A job with a latitude but no
                // longitude therefore takes both values from the order.
                ticketData.Latitude = job.Latitude;
                ticketData.Longitude = job.Longitude;
            }
            else if (job.SkipOrder != null)
            {
                ticketData.Latitude = job.SkipOrder.Latitude;
                ticketData.Longitude = job.SkipOrder.Longitude;
            }
            //END-GPS COORDS
            if (job.SkipOrder != null && job.SkipOrder.Account != null)
            {
                ticketData.AccountCode = job.SkipOrder.Account.AccountNo;
                ticketData.AccountName = job.SkipOrder.Account.Name;
                if (job.SkipOrder.Account.Address != null)
                {
                    ticketData.AccountAddressLine1 = job.SkipOrder.Account.Address.Line1;
                    ticketData.AccountAddressLine2 = job.SkipOrder.Account.Address.Line2;
                    ticketData.AccountAddressLine3 = job.SkipOrder.Account.Address.Line3;
                    ticketData.AccountAddressTown = job.SkipOrder.Account.Address.Town;
                    ticketData.AccountAddressCounty = job.SkipOrder.Account.Address.County;
                    ticketData.AccountAddressPostCode = job.SkipOrder.Account.Address.Postcode;
                }
            }

            //PAYMENT
            ticketData.TipOutletId = job.TippOutletId;
            foreach (var paym in job.Payments)
            {
                // Each payment is converted through PaymentDataHelper, which is also given the
                // data context.
                var payment = PaymentDataHelper.CreatePaymentDataFromPayment(paym, dc);
                ticketData.Payments.Add(payment);
            }
            ticketData.CashSale = job.SkipOrder != null ? job.SkipOrder.CashSale : false;
            // Null money fields are sent as 0.
            ticketData.NettPrice = job.PaymentNett ?? 0;
            ticketData.VATAmount = job.PaymentVatt ?? 0;
            ticketData.TotalPrice = job.PaymentTotal ?? 0;
            //END-PAYMENT
            //WAS ANALYSIS LIST
            if (job.SkipOrder != null && job.SkipOrder.Address != null)
            {
                ticketData.WasteAnalysisRequired = job.SkipOrder.Address.WasteAnalyserRequired;
            }
            //END-WAS ANALYSIS LIST
            //CONTAINER INFO
            if (job.SkipOrder != null)
            {
                ticketData.ContainerNumberId = job.SkipOrder.ContainerId;
            }
            ticketData.ContainerNo = job.SkipOrder != null ? job.SkipOrder.ContainerNo : "";
            ticketData.ContainerCode = job.Product != null ? job.Product.Code : "";
            ticketData.ContainerProductId = job.Product == null ? (long?)null : job.Product.Id;

            // Read once per ticket, with false given as the default.
            ticketData.AllowInternalDisposal = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("AllowInternalDisposal", dc), false);
            if (job.IsProductExchange)
            {
                var fromContainer = job.SkipOrder != null && job.SkipOrder.Product != null ? job.SkipOrder.Product.Code : "";
                // For an exchange the code names both containers, such as "8YD from 6YD"; without
                // an order product the text ends in "from ".
                ticketData.ContainerCode = $"{ticketData.ContainerCode} from {fromContainer}";
            }
            ticketData.ContainerDescription = job.Product != null ? job.Product.Description : "";
            //END-CONTAINER INFO
            //PERMIT INFO
            if (job.SkipOrder != null)
                ticketData.PermitRequired = job.SkipOrder.PermitRequired;
            // Chooses the most recently created permit for the order that is not deleted and is
            // not an extension; PermitNo is its id as text.
            var permit = dc.Permits.Where(p => p.SkipOrderId == job.OrderId && !p.Deleted && p.ExtensionPermitId == null).OrderByDescending(p => p.Created).FirstOrDefault();
            if (permit != null)
            {
                ticketData.PermitNo = permit.Id.ToString();
                ticketData.PermitArea = permit.PermitArea != null ? permit.PermitArea.Description : "";
                ticketData.PermitAuthorizedBy = permit.PermitArea != null ? permit.PermitArea.AuthorizedBy : "";
                ticketData.PermitReference = permit.Ref;
                ticketData.PermitExpiry = permit.ToDate;
            }
            //END-PERMIT INFO
            //ADDITIONAL ITEMS
            ticketData.PlannedDeliveryTime = Common.External.ExternalSkipHelper.GetPlannedDeliveryDateTime(job);
            ticketData.ShortNotes = job.ShortNotes;
            ticketData.Notes = job.Notes;
            if (job.SkipOrder != null && job.SkipOrder.SicCode != null)
            {
                ticketData.SICCode = job.SkipOrder.SicCode.Code;
                ticketData.SICCodeDescription = job.SkipOrder.SicCode.Description;
            }
            if (job.WasteTypeId != null)
            {
                // A waste type on the job overrides the order's.
                ticketData.WasteTypeId = job.WasteTypeId.Value;
            }
            else if (job.SkipOrder != null && job.SkipOrder.WasteTypeId != null)
            {
                ticketData.WasteTypeId = job.SkipOrder.WasteTypeId.Value;
            }

            // When the job's waste type differs from the order's, the EWC code for that waste type
            // is looked up, falling back to the order's code. Example: order type 3 and job type 5
            // look up type 5. A matching or order-only waste type keeps the order's EWC code.
            if (ticketData.WasteTypeId != null && job.SkipOrder != null && job.SkipOrder.WasteTypeId != ticketData.WasteTypeId)
            {
                var newEWCCodeId = ProductHelper.GetEWCCodeIdForProductId(ticketData.WasteTypeId, dc);
                if (newEWCCodeId != null)
                {
                    ticketData.EWCCodeId = newEWCCodeId;
                }
                else if (job.SkipOrder != null)
                {
                    ticketData.EWCCodeId = job.SkipOrder.EWCCodeId;
                }
            }
            else if (job.SkipOrder != null)
            {
                ticketData.EWCCodeId = job.SkipOrder.EWCCodeId;
            }
            //END-ADDITIONAL ITEMS
            //CHARGES
            ticketData.QuantityMultiplier = (int?)job.TradeCollectedQty;
            // Any charge that is not deleted counts, including waiting-time and permit charges.
            ticketData.HasExtraCharges = job.SkipJobCharges.Any(t => !t.Deleted);
            // Matches the first live charge whose product code is "waiting" in any letter case; a
            // null Total becomes 0.
            var WaitingTimeJobCharge = job.SkipJobCharges.FirstOrDefault(a => !a.Deleted && a.SkipOrderCharge != null && a.SkipOrderCharge.Product != null && a.SkipOrderCharge.Product.Code.ToLower() == "waiting");
            if (WaitingTimeJobCharge != null)
            {
                ticketData.WaitingTimeChargeable = true;
                if (WaitingTimeJobCharge.SkipOrderCharge != null)
                {
                    ticketData.WaitingTimeCharge = WaitingTimeJobCharge.SkipOrderCharge.Total ?? 0;
                }
            }

            // Extra items skip deleted charges, permit charges and charges with no product id, so
            // a waiting charge with a product also appears here.
            foreach (var jobCharge in job.SkipJobCharges.Where(a => !a.Deleted && a.PermitId==null && a.SkipOrderCharge.ProductId != null))
            {

                // Quantity uses OverrideQty when it is set, otherwise the order charge's Qty; a
                // null Ref becomes an empty string.
                var ticketItem = new SkipTicketExtraItemData
                {
                    SkipTicketExtraItemId = jobCharge.Id,
                    ProductId = jobCharge.SkipOrderCharge.Product.Id,
                    ProductDescription = jobCharge.SkipOrderCharge.Product.Description,
                    ProductCode = jobCharge.SkipOrderCharge.Product.Code,
                    UnitOfSaleId = jobCharge.SkipOrderCharge.UnitOfSaleId,
                    UnitOfSaleCode = jobCharge.SkipOrderCharge.UnitOfSale != null ? jobCharge.SkipOrderCharge.UnitOfSale.Code : "",
                    UnitOfSaleDescription = jobCharge.SkipOrderCharge.UnitOfSale != null ? jobCharge.SkipOrderCharge.UnitOfSale.Description : "",
                    Quantity = jobCharge.OverrideQty != null ? (decimal) jobCharge.OverrideQty : jobCharge.SkipOrderCharge.Qty,
                    PPU = jobCharge.PPU,
                    Reference = jobCharge.Ref != null ? jobCharge.Ref : "",
                    LookupCode = jobCharge.SkipOrderCharge.LookupCode
                };
                ticketData.ExtraItems.Add(ticketItem);
            }
            //END-CHARGES


            return ticketData;
        }

        /// <summary>
        /// Maps numeric job status codes to the strings the mobile client uses. Both 1 and 7 map to
        /// "COMPLETE", and any unlisted code, such as 3, yields an empty string.
        /// </summary>
        public static string GetJobStatusForMobile(int jobStatus)
        {
            switch (jobStatus)
            {
                case 1: //complete
                case 7: //invoiced
                    return "COMPLETE";
                case 2: //deleted
                    return "DELETED";
                case 5: //enroute
                    return "ENROUTE";
                case 12: //cancelled
                    return "CANCELLED";
                case 6: //onsite
                    return "ONSITE";
                case 0: //new
                    return "NEW";
                default:
                    return "";
            }
        }
    }

}
