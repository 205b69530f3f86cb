/*
 * Builds the printable skip ticket: GetSkipJobDetailed flattens a job with its order, account,
 * vehicle, supplier, tip outlet, components, payments and extra charges into one SkipJobDetails,
 * and GetSkipJobDetailedByTransaction takes that result and overlays the figures of the job's
 * latest transaction and its weighed item. Most values come from the job and fall back to the
 * order, and missing text is left null or set to "". Images are read only when loadImages is set:
 * signatures from the job and the first two photos from the image store context. The transaction
 * variant includes deleted jobs and calls LoadWeighbridgeTicket last, after its overlay is in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia
{
    public partial class SkipJobHelper
    {
        /// <summary>
        /// A skip ticket as the ticket layouts and reports print it. The raw signatures and photos
        /// are turned into the Pdf* images by the report that prints them.
        /// </summary>
        public partial class SkipJobDetails
        {
            public long Id { get; set; }
            public long? OrderId { get; set; }
            public string TicketNo { get; set; }
            public string OrderNo { get; set; }
            /// <summary>
            /// The job's date as a short date string in the current culture, "" when GetJobDate
            /// gives none.
            /// </summary>
            public string Date { get; set; }
            /// <summary>
            /// Only the transaction variant fills this, from the ticket's creation time.
            /// </summary>
            public DateTime? DateIn { get; set; }
            public string Time { get; set; }
            /// <summary>
            /// The raw job type number, while Type holds its short code.
            /// </summary>
            public int TypeIn { get; set; }
            public string Type { get; set; }
            public string Status { get; set; }
            /// <summary>
            /// Taken from the job, then replaced by the transaction's flag in the transaction
            /// variant.
            /// </summary>
            public bool Cancelled { get; set; }
            public string CancelledReason { get; set; }
            public bool CashSale { get; set; }
            /// <summary>
            /// The order entity itself, so a report can reach order fields not copied here.
            /// </summary>
            public SkipOrder SkipOrder { get; set; }

            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AccountAddressName { get; set; }
            public string AccountAddressLine1 { get; set; }
            public string AccountAddressLine2 { get; set; }
            public string AccountAddressLine3 { get; set; }
            /// <summary>
            /// Holds the account address's town, the same text as AccountAddressTown.
            /// </summary>
            public string AccountAddressLine4 { get; set; }
            public string AccountAddressTown { get; set; }
            public string AccountAddressCounty { get; set; }
            public string AccountAddressPostcode { get; set; }
            public string AccountContact { get; set; }
            public string AccountContactTel { get; set; }

            /// <summary>
            /// The order's delivery address number.
            /// </summary>
            public string DelliveryAddressNo { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressLine4 { get; set; }
            /// <summary>
            /// Filled from the order's DeliveryAddressLine4, so it holds the same text as
            /// DeliveryAddressLine4.
            /// </summary>
            public string DeliveryAddressTown { get; set; }
            public string DeliveryAddressCounty { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public string DeliveryAddressExtRef2 { get; set; }
            public string Area { get; set; }
            public string Zone { get; set; }
            public string SICCode { get; set; }
            public string SICDescription { get; set; }

            public string Contact { get; set; }
            public string ContactTel { get; set; }
            public string CustomerOrderNo { get; set; }
            public string HaulierRef { get; set; }
            public string Notes { get; set; }
            public string ShortNotes { get; set; }

            public string Product { get; set; }
            public string ProductCode { get; set; }
            /// <summary>
            /// Set to the same product code as ProductCode.
            /// </summary>
            public string ProductCodeDisplay { get; set; }
            public bool? IsProductExchange { get; set; }
            /// <summary>
            /// Filled only for a product exchange job whose order has a TempPEProductId; these hold
            /// that product's description and code.
            /// </summary>
            public string TempPEProduct { get; set; }
            public string TempPEOriginalProductCode { get; set; }
            public string UnitOfSale { get; set; }
            public string WasteTypeCode { get; set; }
            public string WasteTypeDescription { get; set; }
            public string WasteTypeEWCCode { get; set; }
            public string WasteTypeEWCDesc { get; set; }
            public string WasteTypeConfCode { get; set; }
            public string WasteTypeConfDesc { get; set; }
            public string WasteTypeConfEWCCode { get; set; }
            /// <summary>
            /// The order's EWC code, the same value as WasteTypeEWCCode.
            /// </summary>
            public string EWCCode { get; set; }
            public string WasteAllocation { get; set; }
            /// <summary>
            /// The job's non-deleted product components.
            /// </summary>
            public List<SkipJobItemComponent> Components { get; set; }

            /// <summary>
            /// The schedule vehicle's registration, or the job's VehicleOverride text when it is on
            /// no vehicle.
            /// </summary>
            public string Vehicle { get; set; }
            public string VehicleType { get; set; }
            /// <summary>
            /// The driver recorded by the handheld when there is one, else the job's driver.
            /// </summary>
            public string Driver { get; set; }
            public string SkipDeliveredNo { get; set; }
            public string SkipCollectedNo { get; set; }
            public string TimeStart { get; set; }
            public string TimeStop { get; set; }
            public string TimeOnSite { get; set; }
            public string TimeComplete { get; set; }
            public string WaitingTime { get; set; }
            public string WaitingTimeCharge { get; set; }
            public string ParkingTicket { get; set; }
            public string ParkingTicketValue { get; set; }
            public decimal? TradeCollectedQty { get; set; }

            public string SupplierCode { get; set; }
            public string SupplierName { get; set; }
            public bool? SupplierInternal { get; set; }
            public string WasteCarrierLicense { get; set; }
            /// <summary>
            /// These come from the owner of the schedule vehicle, even when the job names its own
            /// supplier.
            /// </summary>
            public string SupplierNameFromVehSch { get; set; }
            public string SupplierAddressLn1FromVehSch { get; set; }
            public string SupplierAddressLn2FromVehSch { get; set; }
            public string SupplierPostcodeFromVehSch { get; set; }
            public string SupplierContactFromVehSch { get; set; }
            public string SupplierWasteCarrierLicenceFromVehSch { get; set; }

            public string OutletCode { get; set; }
            public string OutletName { get; set; }
            public string OutletAddress1 { get; set; }
            public string OutletAddress2 { get; set; }
            public string OutletAddress3 { get; set; }
            public string OutletAddressPostcode { get; set; }

            public string TipOutletCode { get; set; }
            public string TipOutletName { get; set; }
            /// <summary>
            /// Filled with the tip outlet's name again.
            /// </summary>
            public string TipOutletSiteName { get; set; }
            public string TipOutletAddress1 { get; set; }
            public string TipOutletAddress2 { get; set; }
            public string TipOutletAddress3 { get; set; }
            public string TipOutletTown { get; set; }
            public string TipOutletPostcode { get; set; }
            public string TipOutletWasteCode { get; set; }
            public string TipOutletLicenceIssuedBy { get; set; }
            public string TipTicketNo { get; set; }
            public string TipUnitOfSaleCode { get; set; }
            public decimal? TipQty { get; set; }
            public decimal? TipWeight { get; set; }
            public decimal? TipGross { get; set; }
            public decimal? TipTare { get; set; }
            public decimal? TipNett { get; set; }
            public DateTime? TipGrossDateTime { get; set; }
            public DateTime? TipTareDateTime { get; set; }
            public decimal? TipChargeValue { get; set; }
            /// <summary>
            /// Taken from the job's SurchargeNett.
            /// </summary>
            public decimal? TonnageNett { get; set; }
            public string GrossTallyNo { get; set; }
            public string TareTallyNo { get; set; }
            public string WeighbridgeBatchTicketNo { get; set; }
            public decimal? WeighbridgeGrossWeight { get; set; }
            public decimal? WeighbridgeTareWeight { get; set; }
            public decimal? WeighbridgeNetWeight { get; set; }

            public int? PaymentType { get; set; }
            public string PaymentTypeString { get; set; }
            /// <summary>
            /// The sum of successful, non-deleted payments, null when there are none.
            /// </summary>
            public decimal? PaymentAmount { get; set; }
            public string PaymentAuthenticationCode { get; set; }
            public decimal? PaymentNet { get; set; }
            public decimal? PaymentVAT { get; set; }
            public decimal? PaymentTotal { get; set; }
            /// <summary>
            /// The job's own figures plus its extra charges, built from the charge sum below.
            /// </summary>
            public decimal? PaymentNetIncExtraChrgs { get; set; }
            public decimal? PaymentVATIncExtraChrgs { get; set; }
            public decimal? PaymentTotalIncExtraChrgs { get; set; }
            /// <summary>
            /// The extra charges without those whose product code is "permit".
            /// </summary>
            public decimal? AdditionalChargesWOutPermit { get; set; }
            public string Net { get; set; }
            public bool HasPermit { get; set; }
            public string PermitRef { get; set; }
            public string PermitExpiry { get; set; }
            /// <summary>
            /// The permit's override price, else its price per unit times quantity.
            /// </summary>
            public decimal? PermitPrice { get; set; }

            public string CustomerSignedBy { get; set; }
            public string DriverSignedBy { get; set; }
            public string WBOperatorName { get; set; }
            /// <summary>
            /// Returns the signer's name, not the signature image.
            /// </summary>
            public string CustomerSignatureString { get { return CustomerSignedBy; } }
            public string DriverSignatureString { get { return DriverSignedBy; } }
            public byte[] CustomerSignature { get; set; }
            public byte[] DriverSignature { get; set; }
            public byte[] WBOperatorSignature { get; set; }
            /// <summary>
            /// Signature1 and Signature2 hold the same arrays as CustomerSignature and
            /// DriverSignature.
            /// </summary>
            public byte[] Signature1 { get; set; }
            public byte[] Signature2 { get; set; }
            public byte[] Photo1 { get; set; }
            public byte[] Photo2 { get; set; }
            public List<byte[]> AssociatedImagesRaw { get; set; }
            public System.Drawing.Image PdfCustomerSignature { get; set; }
            public System.Drawing.Image PdfDriverSignature { get; set; }
            public System.Drawing.Image PDFWBOperatorSigniture { get; set; }
            public System.Drawing.Image PdfSignature1 { get; set; }
            public System.Drawing.Image PdfSignature2 { get; set; }
            public System.Drawing.Image PdfPhoto1 { get; set; }
            public System.Drawing.Image PdfPhoto2 { get; set; }
        }

        // A card payment taken for the job, as the operations screen passes it on.
        public class PaymentDetails
        {
            public decimal? AmountReceivedCard { get; set; }
            public string CardAuthCode { get; set; }
        }

        // A product component recorded on the job (e.g. the split of a mixed load).
        public class SkipJobItemComponent
        {
            /// <summary>
            /// The component product's code, "" without a product.
            /// </summary>
            public string Name { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// The component's ValueOf.
            /// </summary>
            public decimal? Quantity { get; set; }
            public string UnitofSaleCode { get; set; }
        }

        // The jobs one user created, for the skips-generated-by-user report.
        public class UserHeader
        {
            public string Username { get; set; }
            public int Jobs
            {
                // Zero when Items is null, so an empty header counts no jobs.
                get { return Items == null ? 0 : Items.Count; }
            }
            public List<SkipJobDetails> Items { get; set; }
        }

        // The ticket of the job, as printed. loadImages reads the signatures and the job's first
        // two photos from the store; without includeDeleted a deleted job gives null.
        public static SkipJobDetails GetSkipJobDetailed(long jobId, bool loadImages, bool includeDeleted, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // Deleted jobs are found only with includeDeleted.
            SkipJob job = dc.SkipJobs.FirstOrDefault(a => a.Id == jobId && (includeDeleted || a.Deleted == false));
            if (job == null)
            {
                return null;
            }

            SkipJobDetails d = new SkipJobDetails();
            SkipOrder order = job.SkipOrder;
            DateTime? jobDate = GetJobDate(job);

            d.Id = job.Id;
            d.OrderId = job.OrderId;
            d.SkipOrder = order;
            d.TicketNo = job.TicketNo;
            d.Date = jobDate.HasValue ? jobDate.Value.ToShortDateString() : "";
            d.Time = job.Time;
            d.TypeIn = job.Type;
            d.Type = GetShortCodeJobType(job.Type);
            // A status number outside JobStatusType is printed as the number, so 99 shows as "99".
            d.Status = Enum.IsDefined(typeof(JobStatusType), job.Status) ? ((JobStatusType)job.Status).GetStringValue() : job.Status.ToString();
            d.Cancelled = job.Cancelled;
            d.CancelledReason = job.CancellationNotes;
            // The job's own customer order number wins unless null or empty.
            d.CustomerOrderNo = !string.IsNullOrEmpty(job.CustOrderNo) ? job.CustOrderNo : (order != null ? order.CustOrderNo : "");
            d.HaulierRef = job.HaulierRef;
            d.Notes = job.Notes;
            d.ShortNotes = job.ShortNotes;
            d.Contact = job.SiteContact;
            d.ContactTel = job.SiteTel;
            d.WasteAllocation = job.WasteAllocation;
            d.WasteTypeConfCode = job.WasteTypeConfCode;
            d.WasteTypeConfDesc = job.WasteTypeConfDesc;
            d.SkipDeliveredNo = job.SkipDeliveredNo;
            d.SkipCollectedNo = job.SkipCollectedNo;
            d.TimeOnSite = job.TimeOnSite;
            d.TimeComplete = job.TimeComplete;
            d.WaitingTime = job.WaitingTime;
            d.WaitingTimeCharge = job.WaitingTimeCharge.HasValue ? job.WaitingTimeCharge.Value.ToString() : "";
            d.ParkingTicket = job.ParkingTicket;
            d.ParkingTicketValue = job.ParkingTicketValue;
            d.TradeCollectedQty = job.TradeCollectedQty;
            d.IsProductExchange = job.IsProductExchange;
            d.Driver = !string.IsNullOrEmpty(job.DriverHandheldActual) ? job.DriverHandheldActual : job.Driver;
            d.CustomerSignedBy = job.Signature1SignedBy;
            d.DriverSignedBy = job.Signature2SignedBy;

            // The job's product, else the order's.
            Product product = job.Product ?? (order != null ? order.Product : null);
            if (product != null)
            {
                d.Product = product.Description;
                d.ProductCode = product.Code;
                d.ProductCodeDisplay = product.Code;
            }
            if (order != null && order.TempPEProductId.HasValue && job.IsProductExchange)
            {
                // A missing original product leaves both fields "", not null.
                Product original = dc.Products.FirstOrDefault(a => a.Id == order.TempPEProductId.Value);
                d.TempPEOriginalProductCode = original != null ? original.Code : "";
                d.TempPEProduct = original != null ? original.Description : "";
            }

            // Product1 on the job, else on the order, fills the waste type fields.
            Product wasteType = job.Product1 ?? (order != null ? order.Product1 : null);
            if (wasteType != null)
            {
                d.WasteTypeCode = wasteType.Code;
                d.WasteTypeDescription = wasteType.Description;
            }
            if (order != null && order.EWCCode != null)
            {
                d.WasteTypeEWCCode = order.EWCCode.Code;
                d.WasteTypeEWCDesc = order.EWCCode.Description;
                d.EWCCode = order.EWCCode.Code;
            }

            UnitOfSale unit = GetUnitOfSaleViaJobType(job.Type, dc);
            // Without a unit of sale for the job type, the type's short code is shown instead.
            d.UnitOfSale = unit != null ? unit.Code : GetShortCodeJobType(job.Type);

            if (order != null)
            {
                d.OrderNo = order.OrderNo ?? "";
                d.CashSale = order.CashSale;
                d.DelliveryAddressNo = order.DeliveryAddressNo;
                d.DeliveryAddressName = order.DeliveryAddressName;
                d.DeliveryAddressLine1 = order.DeliveryAddressLine1;
                d.DeliveryAddressLine2 = order.DeliveryAddressLine2;
                d.DeliveryAddressLine3 = order.DeliveryAddressLine3;
                d.DeliveryAddressLine4 = order.DeliveryAddressLine4;
                d.DeliveryAddressTown = order.DeliveryAddressLine4;
                d.DeliveryAddressCounty = order.DeliveryAddressCounty;
                d.DeliveryAddressPostcode = order.DeliveryAddressPostcode;
                // Area and zone are "" when the order has none, while other order fields stay
                // null.
                d.Area = order.AreaCode != null ? order.AreaCode.Description : "";
                d.Zone = order.Zone != null ? order.Zone.Code : "";
                if (order.Address != null)
                {
                    d.DeliveryAddressExtRef2 = order.Address.ExternalReference2;
                }
                if (order.SicCode != null)
                {
                    d.SICCode = order.SicCode.Code;
                    d.SICDescription = order.SicCode.Description;
                }
                if (order.Outlet != null)
                {
                    d.OutletCode = order.Outlet.Code;
                    d.OutletName = order.Outlet.Name;
                    d.OutletAddress1 = order.Outlet.Address1;
                    d.OutletAddress2 = order.Outlet.Address2;
                    d.OutletAddress3 = order.Outlet.Address3;
                    d.OutletAddressPostcode = order.Outlet.Postcode;
                }
                if (order.Account != null)
                {
                    d.AccountNo = order.Account.AccountNo;
                    d.AccountName = order.Account.Name;
                    // The account contact is the order's orderer, not a contact stored on the
                    // account.
                    d.AccountContact = order.OrderedBy;
                    d.AccountContactTel = order.OrderedByTel;
                    if (order.Account.Address != null)
                    {
                        d.AccountAddressName = order.Account.Address.Name;
                        d.AccountAddressLine1 = order.Account.Address.Line1;
                        d.AccountAddressLine2 = order.Account.Address.Line2;
                        d.AccountAddressLine3 = order.Account.Address.Line3;
                        d.AccountAddressLine4 = order.Account.Address.Town;
                        d.AccountAddressTown = order.Account.Address.Town;
                        d.AccountAddressCounty = order.Account.Address.County;
                        d.AccountAddressPostcode = order.Account.Address.Postcode;
                    }
                }
                // Permits is sorted in memory, where a null ToDate sorts last when descending, so
                // the permit with the latest end date is used and an undated one only when no
                // other exists.
                Permit permit = order.Permits.Where(a => a.Deleted == false).OrderByDescending(a => a.ToDate).FirstOrDefault();
                if (permit != null)
                {
                    d.HasPermit = true;
                    d.PermitRef = permit.Ref;
                    d.PermitExpiry = permit.ToDate.HasValue ? permit.ToDate.Value.ToShortDateString() : "";
                    // For PPU 30 and Qty 2 with no override the price is 60.
                    d.PermitPrice = permit.OverridePrice ?? (permit.PPU * permit.Qty);
                }
            }

            // The haulier is the supplier on the job, else the owner of the vehicle it is on.
            Vehicle vehicle = job.VehicleSchedule != null ? job.VehicleSchedule.Vehicle : null;
            if (vehicle != null)
            {
                d.Vehicle = vehicle.Registration;
                d.VehicleType = vehicle.VehicleType != null ? vehicle.VehicleType.Description : "";
                // The vehicle owner's details fill the FromVehSch fields whether or not the job
                // has its own supplier.
                if (vehicle.Supplier != null)
                {
                    d.SupplierNameFromVehSch = vehicle.Supplier.Name;
                    d.SupplierAddressLn1FromVehSch = vehicle.Supplier.Address1;
                    d.SupplierAddressLn2FromVehSch = vehicle.Supplier.Address2;
                    d.SupplierPostcodeFromVehSch = vehicle.Supplier.Postcode;
                    d.SupplierContactFromVehSch = vehicle.Supplier.Telephone;
                    d.SupplierWasteCarrierLicenceFromVehSch = vehicle.Supplier.WasteCarriersId;
                }
            }
            else
            {
                d.Vehicle = job.VehicleOverride;
            }
            Supplier supplier = job.Supplier ?? (vehicle != null ? vehicle.Supplier : null);
            if (supplier != null)
            {
                d.SupplierCode = supplier.Code;
                d.SupplierName = supplier.Name;
                d.SupplierInternal = supplier.Internal;
                d.WasteCarrierLicense = supplier.WasteCarriersId;
            }

            if (job.Outlet != null)
            {
                d.TipOutletCode = job.Outlet.Code;
                d.TipOutletName = job.Outlet.Name;
                // The site name is the outlet name again.
                d.TipOutletSiteName = job.Outlet.Name;
                d.TipOutletAddress1 = job.Outlet.Address1;
                d.TipOutletAddress2 = job.Outlet.Address2;
                d.TipOutletAddress3 = job.Outlet.Address3;
                d.TipOutletTown = job.Outlet.Town;
                d.TipOutletPostcode = job.Outlet.Postcode;
                d.TipOutletWasteCode = job.Outlet.WasteCode;
                d.TipOutletLicenceIssuedBy = job.Outlet.LicenseIssuedBy;
            }
            d.TipTicketNo = job.TippTicketNo;
            d.TipQty = job.TippQty;
            d.TipWeight = job.TippWeight;
            d.TipNett = job.TippNet;
            d.TipChargeValue = job.TippPrice;
            // The tip unit code is looked up by id, "" when the job has none.
            d.TipUnitOfSaleCode = job.TippUnitOfSaleId.HasValue ? dc.UnitOfSales.Where(a => a.Id == job.TippUnitOfSaleId.Value).Select(a => a.Code).FirstOrDefault() : "";
            d.TonnageNett = job.SurchargeNett;

            // Runs as one query; a component with no product or unit gets "" for those fields.
            d.Components = dc.ProductComponents.Where(a => a.SkipJobId == job.Id && a.Deleted == false)
                .Select(a => new SkipJobItemComponent
                {
                    Name = a.Product != null ? a.Product.Code : "",
                    Description = a.Product != null ? a.Product.Description : "",
                    Quantity = a.ValueOf,
                    UnitofSaleCode = a.UnitOfSale != null ? a.UnitOfSale.Code : ""
                }).ToList();

            // Payments: the job's own figures, then with its extra charges added.
            d.PaymentType = job.PaymentType;
            d.PaymentTypeString = GetJobPaymentType(job.PaymentType);
            d.PaymentNet = job.PaymentNett;
            d.PaymentVAT = job.PaymentVatt;
            d.PaymentTotal = job.PaymentTotal;
            // Currency format follows the current culture; "" when the job has no net.
            d.Net = job.PaymentNett.HasValue ? string.Format("{0:C}", job.PaymentNett) : "";
            // Only successful, non-deleted payments count; with none the amount is null, not 0.
            var payments = job.Payments.Where(a => a.Deleted == false && a.Success).ToList();
            d.PaymentAmount = payments.Count > 0 ? payments.Sum(a => a.Value ?? 0) : (decimal?)null;
            // The first non-empty payment reference is used as the authorisation code.
            d.PaymentAuthenticationCode = payments.Select(a => a.Reference).FirstOrDefault(a => !string.IsNullOrEmpty(a));
            // A charge is its order charge at the job's quantity and price where they are
            // overridden; its VAT is at the job's own rate.
            var charges = job.SkipJobCharges.Where(a => a.Deleted == false && a.SkipOrderCharge != null)
                .Select(a => new { a.SkipOrderCharge.Product, Value = (a.OverrideQty ?? a.SkipOrderCharge.Qty ?? 0) * (a.PPU ?? a.SkipOrderCharge.PPU ?? 0) }).ToList();
            // A charge for quantity 2 at 25 with no override gives 50; an override quantity of 3
            // gives 75.
            decimal chargeNet = charges.Sum(a => a.Value);
            // The rate is the job's VAT over its net: net 100 and VAT 20 give 0.2, so 50 of
            // charges add 10.00 VAT; a null or zero net gives rate 0 and no VAT on charges.
            decimal vatRate = job.PaymentNett.HasValue && job.PaymentNett.Value != 0 ? (job.PaymentVatt ?? 0) / job.PaymentNett.Value : 0;
            // Math.Round on a decimal rounds halves to even, so 2.345 becomes 2.34.
            decimal chargeVat = Math.Round(chargeNet * vatRate, 2);
            // The code match ignores case, and a charge with no product counts toward the total.
            d.AdditionalChargesWOutPermit = charges.Where(a => a.Product == null || a.Product.Code.ToLower() != "permit").Sum(a => a.Value);
            d.PaymentNetIncExtraChrgs = (job.PaymentNett ?? 0) + chargeNet;
            d.PaymentVATIncExtraChrgs = (job.PaymentVatt ?? 0) + chargeVat;
            // With the figures above, 150 net and 30 VAT give a total of 180.
            d.PaymentTotalIncExtraChrgs = d.PaymentNetIncExtraChrgs + d.PaymentVATIncExtraChrgs;

            if (loadImages)
            {
                // ToArray copies the stored binary into new arrays.
                d.CustomerSignature = job.Signature1 != null ? job.Signature1.ToArray() : null;
                d.DriverSignature = job.Signature2 != null ? job.Signature2.ToArray() : null;
                d.Signature1 = d.CustomerSignature;
                d.Signature2 = d.DriverSignature;
                // Photos are read only when a store context is passed; each name takes the first
                // matching image.
                if (dcStore != null)
                {
                    var photos = dcStore.Images.Where(a => a.Deleted == false && a.Type == (int)StoreType.Skip && a.LookupId == job.Id && (a.Name == "Photo1" || a.Name == "Photo2"))
                        .Select(a => new { a.Name, a.ImageData }).ToList();
                    d.Photo1 = photos.Where(a => a.Name == "Photo1").Select(a => a.ImageData).FirstOrDefault();
                    d.Photo2 = photos.Where(a => a.Name == "Photo2").Select(a => a.ImageData).FirstOrDefault();
                }
            }

            return d;
        }

        // As GetSkipJobDetailed, with the tipping figures of the job's live transaction (its
        // weighbridge weights and times) where it has one.
        public static SkipJobDetails GetSkipJobDetailedByTransaction(long jobId, bool loadImages, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Deleted jobs are included here, unlike the default lookup.
            SkipJobDetails d = GetSkipJobDetailed(jobId, loadImages, true, dc, dcImage);
            if (d == null)
            {
                return null;
            }

            // The transaction with the highest id is taken as the live one.
            Transaction trans = dc.Transactions.Where(a => a.SkipTicketId == jobId && a.Deleted == false).OrderByDescending(a => a.Id).FirstOrDefault();
            if (trans != null)
            {
                // The ticket creation time, else the record's creation time.
                d.DateIn = trans.TicketCreated ?? trans.Created;
                d.Cancelled = trans.Cancelled;
                d.CancelledReason = trans.CancelledReason;
                // TimeStart is shown as a short time; TimeStop is copied as stored.
                d.TimeStart = trans.TimeStart.HasValue ? trans.TimeStart.Value.ToShortTimeString() : "";
                d.TimeStop = trans.TimeStop;
                d.WeighbridgeBatchTicketNo = trans.WeighbridgeBatchTicketNo;
                // The outlet code and tip ticket number from the transaction replace the job's
                // only when not empty.
                if (!string.IsNullOrEmpty(trans.TipOutletCode))
                {
                    d.TipOutletCode = trans.TipOutletCode;
                }
                if (!string.IsNullOrEmpty(trans.TippTicketNo))
                {
                    d.TipTicketNo = trans.TippTicketNo;
                }

                // The weighed item of the ticket gives the weights, their times and tallies.
                TransactionItem weighed = trans.TransactionItems.Where(a => a.Deleted == false && (a.Grossweight.HasValue || a.Netweight.HasValue)).OrderBy(a => a.Id).FirstOrDefault();
                // The first item by id that has a gross or net weight is used; later items are
                // ignored.
                if (weighed != null)
                {
                    d.TipGross = weighed.Grossweight;
                    d.TipTare = weighed.Tareweight;
                    // A null net on the item keeps the job's net from GetSkipJobDetailed.
                    d.TipNett = weighed.Netweight ?? d.TipNett;
                    d.TipGrossDateTime = weighed.GrossDateTime;
                    d.TipTareDateTime = weighed.TareDateTime;
                    d.GrossTallyNo = weighed.GrossTallyNo;
                    d.TareTallyNo = weighed.TareTallyNo;
                    d.WeighbridgeGrossWeight = weighed.Grossweight;
                    d.WeighbridgeTareWeight = weighed.Tareweight;
                    d.WeighbridgeNetWeight = weighed.Netweight;
                    // The item's unit code replaces the job's only when not empty.
                    if (!string.IsNullOrEmpty(weighed.TippUnitOfSaleCode))
                    {
                        d.TipUnitOfSaleCode = weighed.TippUnitOfSaleCode;
                    }
                }
            }

            // Called after the transaction overlay, so it is passed the details with those
            // figures.
            LoadWeighbridgeTicket(d, dc, dcImage);

            return d;
        }

        // Fills the weighbridge ticket of the job where the weighbridge part is built.
        static partial void LoadWeighbridgeTicket(SkipJobDetails details, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage);
    }
}
