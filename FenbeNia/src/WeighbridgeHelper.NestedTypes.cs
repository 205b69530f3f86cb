/*
 * Holds the data types nested in the partial WeighbridgeHelper class: options and settings for
 * getting tickets and completing jobs, rows for order and job lists, a ticket and its PDF
 * rendering model with line items, payment checkout figures, and the parameters for updating a job
 * item. Almost every member is a plain auto-property with no validation, so a new instance has the
 * language defaults: false for flags, null for strings, arrays and nullables, and zero for plain
 * numbers. The logic is in computed read-only properties. They turn stored values into display
 * strings, such as formatted dates, CSS display and background-color values, a joined access-time
 * range and a summed net weight. ManualWeightDetail keeps each weight next to its original, so its
 * change flags need no extra state.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        #region Get Tickets

        /// <summary>
        /// Top-level options for getting tickets. The constructor makes Settings start as an empty
        /// settings object rather than null, so callers can set its flags straight after
        /// construction.
        /// </summary>
        public class GetTickets_Params
        {
            /// <summary>
            /// Only Settings is initialised here and DebugMode stays false. If null is assigned to
            /// Settings later, readers of Settings see null again.
            /// </summary>
            public GetTickets_Params()
            {
                Settings = new GetTickets_Settings();
            }

            public bool DebugMode { get; set; }
            public GetTickets_Settings Settings { get; set; }
        }

        public class GetTickets_Settings
        {
            /// <summary>
            /// Modules has no initialiser, so it is null, not an empty array, until something
            /// assigns it; readers must handle null.
            /// </summary>
            public string[] Modules { get; set; }
            public bool ShowAcrossAllLocations { get; set; }
            public bool FullSearchTicketNo { get; set; }
            public bool HideSkipServiceJobs { get; set; }
            public bool HideMaterialsCompletionOnHold { get; set; }
            public bool AllowMaterialWithSupplier { get; set; }
            /// <summary>
            /// Nullable, so an unset company is null and stays distinct from an id of 0.
            /// </summary>
            public int? UserCompanyId { get; set; }
            public string DefaultProductCode { get; set; }
        }

        #endregion

        /// <summary>
        /// Pairs an account id with an address id. Both are plain ints, so an unset header reads as
        /// 0 for each rather than null.
        /// </summary>
        public class WeighbridgeItemSeperationHeader
        {
            public int AccountId { get; set; }
            public int AddressId { get; set; }
        }

        /// <summary>
        /// Option flags that all default to false. A freshly created instance has every option
        /// switched off until each one is set explicitly.
        /// </summary>
        public class WeighbridgeCompleteSettings
        {
            public bool ExtendedLogging { get; set; }
            public bool SaveBankDetailsOnComplete { get; set; }
            public bool AppendPvtNotesToJobs { get; set; }
            public bool PurchasingEnabled { get; set; }
            public bool AllowMaterialAddItems { get; set; }
            public bool SyncWeighbridgeItemsWithRMCItems { get; set; }
            public bool RMCAutoCompleteFromWeighbridge { get; set; }
            public bool AutoCreateTradeDisposal { get; set; }
            public bool StockControlEnabled { get; set; }
            public bool StockControlUseLoadNetWeight { get; set; }
            public bool RetrieveCompanyViaOutletForWeighbridge { get; set; }
        }

        /// <summary>
        /// One extra priced product line. UnitPrice is kept as text while Quantity is a nullable
        /// decimal, so nothing here checks that the price parses. An item with no quantity has
        /// Quantity null rather than 0.
        /// </summary>
        public class AdditionalItem
        {
            public long PriceId { get; set; }
            public int ProductId { get; set; }
            public string ProductCode { get; set; }
            public string ProductDesc { get; set; }
            public int UnitOfSaleId { get; set; }
            public string UnitOfSaleCode { get; set; }
            public string UnitOfSaleDesc { get; set; }
            public string UnitPrice { get; set; }
            public decimal? Quantity { get; set; }
        }

        /// <summary>
        /// Records both the original and the current gross and tare weights of a weighing, each
        /// with the input type that produced it, together with the account, vehicle, ticket,
        /// product and job it belongs to.
        /// </summary>
        public class ManualWeightDetail
        {
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string VehicleReg { get; set; }
            public long? TicketNo { get; set; }
            public string Product { get; set; }
            public int? OriginalGrossWeight { get; set; }
            public Zalronia.Core.Modules.Weighbridge.WeightInputType OriginalGrossInputType { get; set; }
            public int? GrossWeight { get; set; }
            public Zalronia.Core.Modules.Weighbridge.WeightInputType GrossInputType { get; set; }
            public int? OriginalTareWeight { get; set; }
            public Zalronia.Core.Modules.Weighbridge.WeightInputType OriginalTareInputType { get; set; }
            public int? TareWeight { get; set; }
            public Zalronia.Core.Modules.Weighbridge.WeightInputType TareInputType { get; set; }
            public Zalronia.DataBase.WeighbridgeJob Job { get; set; }

            /// <summary>
            /// Copies every argument into the matching property with no checks, so null weights and
            /// a null job are stored as given. Arguments interleave weight and input type, original
            /// before current and gross before tare; positional callers must keep that order.
            /// </summary>
            public ManualWeightDetail(string accountNo, string accountName, string vehicleReg, long? ticketNo, string product, int? origGrossWeight, Zalronia.Core.Modules.Weighbridge.WeightInputType origGrossInputType, int? grossWeight, Zalronia.Core.Modules.Weighbridge.WeightInputType grossInputType, int? origTareWeight, Zalronia.Core.Modules.Weighbridge.WeightInputType origTareInputType, int? tareWeight, Zalronia.Core.Modules.Weighbridge.WeightInputType tareInputType, Zalronia.DataBase.WeighbridgeJob job)
            {
                AccountNo = accountNo;
                AccountName = accountName;
                VehicleReg = vehicleReg;
                TicketNo = ticketNo;
                Product = product;
                OriginalGrossWeight = origGrossWeight;
                OriginalGrossInputType = origGrossInputType;
                GrossWeight = grossWeight;
                GrossInputType = grossInputType;
                OriginalTareWeight = origTareWeight;
                OriginalTareInputType = origTareInputType;
                TareWeight = tareWeight;
                TareInputType = tareInputType;
                Job = job;
            }

            #region Properties

            /// <summary>
            /// Uses the lifted != on int?, so two nulls count as equal. For example, null and null
            /// gives false, null and 5200 gives true, and 5200 and 5200 gives false. Only the
            /// weights are compared, so a change of input type alone never makes this true.
            /// </summary>
            public bool GrossIsDifferent
            {
                get { return OriginalGrossWeight != GrossWeight; }
            }

            /// <summary>
            /// Applies the same rule as GrossIsDifferent to the tare pair. For example, an original
            /// of 0 and a current value of null reads as different.
            /// </summary>
            public bool TareIsDifferent
            {
                get { return OriginalTareWeight != TareWeight; }
            }

            #endregion
        }

        /// <summary>
        /// Both ids are nullable, so either one can be absent independently of the other.
        /// </summary>
        public class WeighbridgeJobTypeIds
        {
            public long? MaterialJobId { get; set; }
            public long? SkipJobId { get; set; }
        }

        /// <summary>
        /// InvoiceId stays null until an id is assigned. TradeRounds is free text with no format
        /// enforced here.
        /// </summary>
        public class WeighbridgeJobComplete
        {
            public bool Complete { get; set; }
            public bool SendEmail { get; set; }
            public bool SendMaterialEmail { get; set; }
            public string EmailAddress { get; set; }
            public long? InvoiceId { get; set; }
            public string TradeRounds { get; set; }
        }

        /// <summary>
        /// Config and Id are both plain strings; this class does no parsing or validation of the
        /// configuration.
        /// </summary>
        public class WeighbridgeDevice
        {
            public string Name { get; set; }
            public string Config { get; set; }
            public string Id { get; set; }
        }

        /// <summary>
        /// Row model for an order list. The computed FirstDate and MultipleProducts properties turn
        /// stored values into display strings.
        /// </summary>
        public class OrderItem
        {
            public long? Id { get; set; }
            public string OrderNo { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public int? ProductId { get; set; }
            /// <summary>
            /// Formats FirstDateIn with ToShortDateString, which follows the current thread
            /// culture, so the same value can render differently per culture. An absent date yields
            /// an empty string, not null.
            /// </summary>
            public string FirstDate { get { return FirstDateIn.HasValue ? FirstDateIn.Value.ToShortDateString() : ""; } }
            public DateTime? FirstDateIn { get; set; }
            public decimal? OrderQty { get; set; }
            public decimal? RequestedQty { get; set; }
            public decimal? CompleteQty { get; set; }
            public decimal? Tonnage { get; set; }
            public int? JobsOS { get; set; }
            public Zalronia.Core.OperationJobType Type { get; set; }
            public string BackgroundColor { get; set; }
            public string ForegroundColor { get; set; }
            /// <summary>
            /// Returns a CSS display value: "block" when MultipleProductsDesc has text, and "none"
            /// when it is null or empty. An element styled with it is therefore visible only for
            /// rows that carry a description.
            /// </summary>
            public string MultipleProducts { get { return string.IsNullOrEmpty(MultipleProductsDesc) ? "none" : "block"; } }
            public string MultipleProductsDesc { get; set; }
            public string ShortNotes { get; set; }
        }

        /// <summary>
        /// Row model for a job list. The computed members derive date and time text from DateIn,
        /// the unit of sale, the access-time range and a background-color style from the status
        /// fields; all other members are stored as set.
        /// </summary>
        public class JobItem
        {
            public long Id { get; set; }
            public string AccountNo { get; set; }
            public string OrderNo { get; set; }
            public string DeliveryAddressShort { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string Zone { get; set; }
            public string Product { get; set; }
            public string ProductDescription { get; set; }
            public Zalronia.Core.OperationJobType Type { get; set; }
            /// <summary>
            /// Date, DateTime and Time each return an empty string when DateIn is null, and
            /// otherwise use the current culture's short date, general, or short time format.
            /// </summary>
            public string Date { get { return DateIn.HasValue ? DateIn.Value.ToShortDateString() : ""; } }
            public string DateTime { get { return DateIn.HasValue ? DateIn.Value.ToString() : ""; } }
            /// <summary>
            /// Unlike the other date views, this uses the fixed yyyy-MM-dd pattern and returns null
            /// rather than an empty string when DateIn is absent.
            /// </summary>
            public string DateCalender { get { return DateIn.HasValue ? DateIn.Value.ToString("yyyy-MM-dd") : null; } }
            public DateTime? DateIn { get; set; }
            public string Time { get { return DateIn.HasValue ? DateIn.Value.ToShortTimeString() : ""; } }
            public string Miles { get; set; }
            public string EstTimeToSite { get; set; }
            public string TimeEstZoneRate { get; set; }
            public string RequestedTime { get; set; }
            public string ShortNotes { get; set; }
            public string DisplayShortNotes { get; set; }
            public string Notes { get; set; }
            public string BackgroundColor { get; set; }
            public string ForegroundColor { get; set; }
            public string TicketNo { get; set; }
            public string Outlet { get; set; }
            public string Driver { get; set; }
            public string Vehicle { get; set; }
            /// <summary>
            /// Takes the first available source. That is UnitOfSaleIn when it has text, otherwise
            /// the short code SkipJobHelper.GetShortCodeJobType returns for UnitOfSaleIdIn,
            /// otherwise an empty string. A non-empty UnitOfSaleIn therefore wins even when an id
            /// is also set.
            /// </summary>
            public string UnitOfSale { get { if (!string.IsNullOrEmpty(UnitOfSaleIn)) { return UnitOfSaleIn; } if (UnitOfSaleIdIn.HasValue) { return SkipJobHelper.GetShortCodeJobType(UnitOfSaleIdIn.Value); } else { return ""; } } }
            public int? UnitOfSaleIdIn { get; set; }
            public string UnitOfSaleIn { get; set; }
            public string Price { get; set; }
            public decimal? PriceValue { get; set; }
            public string Nett { get { return string.Format("{0:C}", Price); } }
            public string Status { get; set; }
            public int? StatusId { get; set; }
            public string IsCash { get; set; }
            public string IsMobileComplete { get; set; }
            public string PaymentType { get; set; }
            public int JobItems { get; set; }
            public DateTime? LastModified { get; set; }
            public string LastModifiedBy { get; set; }
            public string FromAccessTime { get; set; }
            public string ToAccessTime { get; set; }
            /// <summary>
            /// Inserts " - " only when both access times are non-empty. For example, "08:00" and
            /// "17:00" give "08:00 - 17:00", and "08:00" alone gives "08:00". Both null give an
            /// empty string, because string.Format writes null arguments as nothing.
            /// </summary>
            public string AccessTimes { get { return string.Format("{0}{1}{2}", FromAccessTime, (FromAccessTime != null && FromAccessTime != "" && ToAccessTime != null && ToAccessTime != "" ? " - " : ""), ToAccessTime); } }
            /// <summary>
            /// Applies the same "none"/"block" CSS display rule as OrderItem, driven by
            /// MultipleProductsDesc.
            /// </summary>
            public string MultipleProducts { get { return string.IsNullOrEmpty(MultipleProductsDesc) ? "none" : "block"; } }
            public string MultipleProductsDesc { get; set; }
            public bool MobileReceived { get; set; }
            /// <summary>
            /// A plain int read two ways by StatusColor: first as a direct test against 1, and,
            /// when no mobile status is set, as a JobStatusType value.
            /// </summary>
            public int StatusColorIn { get; set; }
            /// <summary>
            /// When this has a value, StatusColor reads it as a MaterialHandHeldStatuses value, and
            /// the JobStatusType reading of StatusColorIn is skipped.
            /// </summary>
            public int? StatusMobileIn { get; set; }
            /// <summary>
            /// Builds an inline style declaration, "background-color:" followed by a configured
            /// colour with no trailing semicolon, or an empty string when no colour applies. The
            /// checks run in a fixed order: StatusColorIn equal to 1 first, then any mobile status,
            /// then the job status. Each switch falls back to the mobile-received colour when
            /// MobileReceived is true.
            /// </summary>
            public string StatusColor
            {
                get
                {
                    // Tested before StatusMobileIn, so a value of 1 returns the mobile-complete
                    // colour even when a mobile status is also present.
                    if (StatusColorIn == 1)
                    {
                        return "background-color:" + AppConfig.Value.Operation.MobileCompleteStatusColor;
                    }
                    else
                    {
                        // The cast below does not check that the number is a defined enum member;
                        // an undefined value simply reaches the default branch.
                        if (StatusMobileIn.HasValue)
                        {
                            switch ((FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses)StatusMobileIn.Value)
                            {
                                // Both route statuses share the on-route colour and both site
                                // statuses share the on-site colour, so the colour alone cannot
                                // tell collecting from delivering.
                                case FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToCollect:
                                    return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;
                                case FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnRouteToDeliver:
                                    return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;
                                case FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnCollectSite:
                                    return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;
                                case FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.OnDeliverSite:
                                    return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;
                                case FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.Complete:
                                    return "background-color:" + AppConfig.Value.Operation.MobileCompleteStatusColor;
                                case FenbeNia.External.ExternalMaterialJobHelper.MaterialHandHeldStatuses.Cancelled:
                                    return "background-color:" + AppConfig.Value.Operation.CancelledStatusColor;
                                default:
                                    // Reached for any other mobile status, including undefined
                                    // numbers. MobileReceived true gives the mobile-received
                                    // colour; false gives an empty string, so no style is applied.
                                    if (MobileReceived)
                                        return "background-color:" + AppConfig.Value.Operation.MobileReceived;
                                    else
                                        return "";
                            }
                        }
                        else
                        {
                            // Reached only when StatusMobileIn is null and StatusColorIn is not 1.
                            // The int is cast to JobStatusType without a range check.
                            switch ((Zalronia.Core.JobStatusType)StatusColorIn)
                            {
                                case Zalronia.Core.JobStatusType.EnRoute:
                                    return "background-color:" + AppConfig.Value.Operation.OnRouteStatusColor;
                                case Zalronia.Core.JobStatusType.OnSite:
                                    return "background-color:" + AppConfig.Value.Operation.OnSiteStatusColor;
                                case Zalronia.Core.JobStatusType.MobileComplete:
                                    return "background-color:" + AppConfig.Value.Operation.MobileCompleteStatusColor;
                                // Cancelled and Aborted share one colour through the stacked case
                                // labels.
                                case Zalronia.Core.JobStatusType.Cancelled:
                                case Zalronia.Core.JobStatusType.Aborted:
                                    return "background-color:" + AppConfig.Value.Operation.CancelledStatusColor;
                                default:
                                    // Uses the same fallback as the mobile switch: the
                                    // mobile-received colour when MobileReceived is true,
                                    // otherwise an empty string.
                                    if (MobileReceived)
                                        return "background-color:" + AppConfig.Value.Operation.MobileReceived;
                                    else
                                        return "";
                            }
                        }
                    }
                }
            }
            public string Customer { get; set; }
        }

        /// <summary>
        /// Ticket model carrying up to three optional linked ticket ids, free-text date and time
        /// fields, signatures as raw byte arrays and the job details object, alongside audit
        /// fields, payment figures and external references.
        /// </summary>
        public class WeighbridgeTicket
        {
            public long Id { get; set; }
            public Zalronia.Core.OperationJobType Type { get; set; }
            public Zalronia.Core.JobStatusType Status { get; set; }
            public long? SkipTicketId { get; set; }
            public long? MaterialTicketId { get; set; }
            public long? RMCTicketId { get; set; }
            /// <summary>
            /// The date, override date and time, and on-site and off-site times are all strings.
            /// Their format is whatever the code filling them uses, and nothing here parses them.
            /// </summary>
            public string Date { get; set; }
            public string OverrideDate { get; set; }
            public string OverrideTime { get; set; }
            public string TimeOnSite { get; set; }
            public string TimeOffSite { get; set; }
            public string TicketNo { get; set; }
            public string BatchTicketNo { get; set; }
            public string Vehicle { get; set; }
            public string Driver { get; set; }
            public string Haulier { get; set; }
            public string HaulierRef { get; set; }
            public string CustomerOrderNo { get; set; }
            public bool TTBC { get; set; }
            public bool PCV { get; set; }
            public string Notes { get; set; }
            public string NotesPrivate { get; set; }
            /// <summary>
            /// Signatures are held as raw bytes; null leaves the ticket without that signature.
            /// </summary>
            public byte[] DriverSignature { get; set; }
            public byte[] OperatorSignature { get; set; }
            public OperationsHelper.JobDetailsOut Details { get; set; }
            public DateTime? Created { get; set; }
            public string CreatedBy { get; set; }
            public DateTime? Edited { get; set; }
            public string EditedBy { get; set; }
            /// <summary>
            /// The three payment amounts beside this flag are nullable, so a ticket with no payment
            /// figures has null rather than zero.
            /// </summary>
            public bool CashSale { get; set; } //Payment
            public decimal? PaymentNet { get; set; } //Payment
            public decimal? PaymentVat { get; set; } //Payment
            public decimal? PaymentGross { get; set; } //Payment
            /// <summary>
            /// All payment-out fields are strings except the required flag, so the amount, dates
            /// and cheque number here are text.
            /// </summary>
            public string PaymentOutDate { get; set; }
            public bool PaymentOutRequired { get; set; }
            public string PaymentOutType { get; set; }
            public string PaymentOutValue { get; set; }
            public string PaymentOutCompletedDate { get; set; } 
            public string PaymentOutChequeNo { get; set; }
            public string WasteInConfirmationProductIds { get; set; }

            //External References
            public string ExtRef1 { get; set; }
            public string ExtRef2 { get; set; }
            public string ExtRef3 { get; set; }
            public string ExtRef4 { get; set; }
            public string ExtRef5 { get; set; }
        }
        /// <summary>
        /// Flattened model for rendering a ticket as a PDF: account, delivery, outlet and order
        /// details as strings, signature images, the line items and any associated images.
        /// </summary>
        public class WeighbridgePdfTicket
        {
            public long Id { get; set; }                                                                 
            public string Date { get; set; }                                                                 
            public string TimeOnSite { get; set; }                                                                 
            public string TimeOffSite { get; set; }                                                                 
            public string TicketNo { get; set; }                                                                 
            public bool CashSale { get; set; }                                                                 
            public string WeighbridgeBatchTicketNo { get; set; }                                                                 
            public string Vehicle { get; set; }                                                                 
            public string VehicleType { get; set; }                                                                 
            public string Driver { get; set; }                                                                 
            public bool? InternalSupplier { get; set; }                                                                 
            public bool IsProductNonFerrous { get; set; }  
            public string Notes { get; set; }

            //Deliver Contact
            public string ContactName { get; set; }                 
            public string ContactTel { get; set; }                 
    
            //Account
            public string AccountName { get; set; }                 
            public string AccountAddressLine1 { get; set; }                 
            public string AccountAddressLine2 { get; set; }                 
            public string AccountAddressLine3 { get; set; }                 
            public string AccountAddressLine4 { get; set; }                 
            public string AccountAddressCounty { get; set; }                 
            public string AccountAddressPostcode { get; set; }
            //Deliver Address
            public string DeliveryAddressNo { get; set; }                 
            public string DeliveryAddressName { get; set; }                 
            public string DeliveryAddressLine1 { get; set; }                 
            public string DeliveryAddressLine2 { get; set; }                 
            public string DeliveryAddressLine3 { get; set; }                 
            public string DeliveryAddressLine4 { get; set; }                 
            public string DeliveryAddressTown { get; set; }                 
            public string DeliveryAddressCounty { get; set; }                 
            public string DeliveryAddressPostcode { get; set; }

            //Signature Images
            public System.Drawing.Image OperatorSignature { get; set; }                 
            public System.Drawing.Image DriverSignature { get; set; }

            /// <summary>
            /// Must be set before TotalNetWeight is read. That getter enumerates Items directly,
            /// and LINQ throws ArgumentNullException on a null source.
            /// </summary>
            public System.Collections.Generic.List<WeighbridgeHelper.WeighbridgePdfTicketItem> Items { get; set; }

            //Outlet
            public string OutletCode { get; set; }                 
            public string OutletName { get; set; }                 
            public string OutletAddress1 { get; set; }                 
            public string OutletAddress2 { get; set; }                 
            public string OutletAddress3 { get; set; }                 
            public string OutletTown { get; set; }                 
            public string OutletPostcode { get; set; }                 
            public string OutletPhone { get; set; }                 
            public string OutletWasteCode { get; set; }                                                                  
            public string OutletWasteCodeIssuedBy { get; set; }                 
    
            //Order
            public string AccountNo { get; set; }                 
            public string AreaDescription { get; set; }                                                                  
            public decimal? Quantity { get; set; }                                                                  
            public string GrossWeight { get; set; }                                                                  
            public string TareWeight { get; set; }                                                                  
            public string NetWeight { get; set; }
            /// <summary>
            /// Sums NetWeightValue over the items that have one and converts the total with the
            /// current culture. For example, items of 1200.5, 800 and null give "2000.5". An empty
            /// list gives "0", because Sum over nullable decimals returns 0 when nothing is summed.
            /// The stored NetWeight string is separate and is not kept in step with this total.
            /// </summary>
            public string TotalNetWeight { get { return Convert.ToString(Items.Where(a => a.NetWeightValue.HasValue).Select(a => a.NetWeightValue).Sum()); } }                                                                    
            public string LocationCode { get; set; }                                                                    
            public string ContainerCode { get; set; }                                                                 
            public string ContainerDescription { get; set; }                                                                 
            public string CarrierReg { get; set; }                                                                 
            public string HaulierRef { get; set; }                                                                 
            public string HaulierName { get; set; }                                                                 
            public string SicCode { get; set; }                                                                 
            public string CustomerOrderNo { get; set; }                                                                 
            public string Direction { get; set; }                                                                 
            public string PenCode { get; set; }                                                                 
            public string ProductCode { get; set; }                                                                 
            public string ProductDescription { get; set; }                                                                 
            public string UnitOfSaleCode { get; set; }                                                                 
            public string UnitOfSaleDescription { get; set; }                                                                 
            public string EWCCode { get; set; }                                                                 
            public string WasteTypeCode { get; set; }                                                                 
            public string WasteTypeDescription { get; set; }                                                                 
            public string SkipTicketNo { get; set; }                                                                 
            public string MaterialTicketNo { get; set; }                                                                 
            public Zalronia.Core.OperationJobType Type { get; set; }                                                                 
            public string CreatedBy { get; set; }
            /// <summary>
            /// Nothing here initialises this list, so it is null until assigned.
            /// </summary>
            public System.Collections.Generic.List<System.Drawing.Image> AssociatedImages { get; set; }
        }

        /// <summary>
        /// One line item of a PDF ticket. Weights appear both as int? and as decimal? with
        /// timestamps, and prices both as display strings and as decimal values; no property keeps
        /// each pair consistent.
        /// </summary>
        public class WeighbridgePdfTicketItem
        {
            public long? Id { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public string UnitDescription { get; set; }
            public string Container { get; set; }
            public int? WeightTare { get; set; }                                                                                                    
            public int? WeightGross { get; set; }                                                                                                    
            public int? WeightNett { get; set; }                                                                                                    
            public decimal Qty { get; set; }                                                                                                    
            public string PPU { get; set; }                                                                                                    
            public string Net { get; set; }                                                                                                    
            public decimal NetValue { get; set; }                                                                                                    
            public string ItemPPU { get; set; }                                                                                                    
            public decimal ItemPPUValue { get; set; }
            public string ItemNet { get; set; }
            public decimal ItemNetValue { get; set; }
            public decimal? GrossWeightValue { get; set; }
            public DateTime? GrossWeightDateTime { get; set; }
            public decimal? TareWeightValue { get; set; }
            public DateTime? TareWeightDateTime { get; set; }
            /// <summary>
            /// TotalNetWeight on WeighbridgePdfTicket sums this field, not WeightNett, and skips
            /// items where it is null.
            /// </summary>
            public decimal? NetWeightValue { get; set; }
            public string ProductActivityCode { get; set; }
            public string ProductDescr { get; set; }
            public string WasteTypeCode { get; set; }
            public string WasteTypeDescription { get; set; }
            public string EWCode { get; set; }
            public Zalronia.Core.Transaction.ItemType TransItemType { get; set; }
            public string ContainerDescr { get; set; }
        }

        /// <summary>
        /// Payment figures, with each money amount held twice: as display text and as a decimal.
        /// Nothing here derives Outstanding from Gross and TotalTaken, so whoever fills the object
        /// must keep the text, the decimals and the totals in step.
        /// </summary>
        public class PreCompletePaymentCheckOut
        {
            public bool RequestPayment { get; set; }
            public bool IsCash { get; set; }
            public bool FullPaymentRequired { get; set; }
            public string Nett { get; set; }
            public decimal NettValue { get; set; }
            public string Vat { get; set; }
            public decimal VatValue { get; set; }
            public string Gross { get; set; }
            public decimal GrossValue { get; set; }
            public string TotalTaken { get; set; }
            public decimal TotalTakenValue { get; set; }
            public string Outstanding { get; set; }
            public decimal OutstandingValue { get; set; }
            public int? AccountId { get; set; }
            public bool OutletIsBuy { get; set; }
            public string CompanyCode { get; set; }
        }

        /// <summary>
        /// Small row for an unscheduled job. Date and Qty are nullable, and EstDispatchTime is free
        /// text.
        /// </summary>
        public class UnscheduledJobItem
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public DateTime? Date { get; set; }
            public decimal? Qty { get; set; }
            public string EstDispatchTime { get; set; }
        }

        /// <summary>
        /// Parameter object for updating one job item. Ids are typed, but most weights, prices, tax
        /// and haulage values are strings, so conversion and validation happen wherever these are
        /// consumed.
        /// </summary>
        public class UpdateJobItemParams
        {
            /// <summary>
            /// Empty constructor, so every property keeps its language default; for example,
            /// WeighbridgeJobId is 0 and all nullable ids are null.
            /// </summary>
            public UpdateJobItemParams()
            {
            }

            /// <summary>
            /// Nullable, while WeighbridgeJobId is a plain long. An unset item id is therefore
            /// null, but an unset job id reads as 0.
            /// </summary>
            public long? WeighbridgeJobItemId { get; set; }
            public long WeighbridgeJobId { get; set; }
            /// <summary>
            /// A string, unlike the numeric WeighbridgeJobItemId. The two are separate properties
            /// and nothing here links them.
            /// </summary>
            public string JobItemId { get; set; }
            public Zalronia.Core.OperationJobType Type { get; set; }
            public Zalronia.Core.Modules.Weighbridge.Direction Direction { get; set; }
            public int? ProductId { get; set; }
            public int? EwcCodeId { get; set; }
            public int? UnitId { get; set; }
            public int? ContainerId { get; set; }
            public int? PenId { get; set; }
            public int? SlumpId { get; set; }
            public int? LoadingPointId { get; set; }
            public decimal? Quantity { get; set; }
            public int? VehicleLoadPositionId { get; set; }
            public decimal? RequestedQuantity { get; set; }

            /// <summary>
            /// Value1 and Value2 are weights as text, each with its own WeightInputType property.
            /// The class does not tie them together, so setting a value leaves its type at the enum
            /// default unless that is set too.
            /// </summary>
            public string Value1 { get; set; }
            public Zalronia.Core.Modules.Weighbridge.WeightInputType InputTypeValue1 { get; set; }

            public string Value2 { get; set; }
            public Zalronia.Core.Modules.Weighbridge.WeightInputType InputTypeValue2 { get; set; }

            /// <summary>
            /// Stored as supplied and not computed from Value1 and Value2 here.
            /// </summary>
            public string NetWeight { get; set; }
            public string TareWeightFileDate { get; set; }
            public string TareWeightFileWeight { get; set; }
            /// <summary>
            /// The price fields are all strings, including the price id, level, modified marker and
            /// buy-or-sell indicator, so consumers must parse them.
            /// </summary>
            public string PPU { get; set; }
            public string PPUPriceId { get; set; }
            public string PPUPriceLevel { get; set; }
            public string PPUModified { get; set; }
            public string ProductPrice { get; set; }
            public string ProductPriceBuyOrSell { get; set; }
            public string Tax { get; set; }
            public string PaymentNet { get; set; }
            public string MinPrice { get; set; }
            public string MaxPrice { get; set; }
            public string OriginalPrice { get; set; }
            public string HaulBuyUnit { get; set; }
            public string HaulBuy { get; set; }
            public string HaulSellUnit { get; set; }
            public string HaulSell { get; set; }
            public string WeighbridgeTallyNo1 { get; set; }
            public string WeighbridgeTallyNo2 { get; set; }
            public string WeighbridgeDeviceId { get; set; }
            public string ContractNo { get; set; }

            /// <summary>
            /// Behaviour flags, all false on a new instance.
            /// </summary>
            public bool HaulagePartLoadFromPrice { get; set; }
            public bool GenerateWasteAnalysisTicket { get; set; }
            public bool FlatRate { get; set; }

            /// <summary>
            /// Nullable ids that stay null when unset.
            /// </summary>
            public int? PriceBandingId { get; set; }
            public int? BayId { get; set; }
        }
    }
}
