/*
 * Defines the view models for the RMC dispatch overview, order line pricing, product details,
 * dispatch creation and creating an order from a price. OrderInputProductPriceVM combines an
 * OrderInputProductVM, which holds an OrderInputProductCemContVM, with an OrderInputPriceVM. Their
 * constructors build these children, so a fresh instance never starts with null nested objects.
 * OrderInputPriceVM seeds its quantity and margin from application configuration.
 * DispatchOverviewVM holds the job rows and three sets of load, tonnes and time totals. Its RMCJob
 * rows expose display strings that are computed from nullable source values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using FenbeNia.Modules.RMC;
using RMCDispatchOverviewHelper = FenbeNia.Modules.Materials.DispatchOverviewHelper;
using Core = Zalronia.Core;

namespace FenbeNia.Models.Modules.RMC
{
    public class DispatchOverviewVM : BaseVM
    {

        /// <summary>
        /// Only Jobs is created here, and Hours stays null until assigned, so code reading a fresh
        /// instance must check Hours before iterating.
        /// </summary>
        public DispatchOverviewVM()
        {
            Jobs = new List<RMCJob>();
        }

        public long? OrderId { get; set; }
        
        public List<RMCJob> Jobs { get; set; }

        public List<RMCDispatchOverviewHelper.DispatchOverviewHourObject> Hours { get; set; }

        /// <summary>
        /// The Summary, Schedule and UnSchedule groups each hold a load count, tonnes and a time
        /// already formatted as text. The int load counts default to 0, while tonnes are nullable
        /// and can be left unset.
        /// </summary>
        public int SummaryLoads { get; set; }
        public decimal? SummaryTonnes { get; set; }
        public string SummaryTime { get; set; }

        public int ScheduleLoads { get; set; }
        public decimal? ScheduleTonnes { get; set; }
        public string ScheduleTime { get; set; }

        public int UnScheduleLoads { get; set; }
        public decimal? UnScheduleTonnes { get; set; }
        public string UnScheduleTime { get; set; }

        /// <summary>
        /// One row of the dispatch overview. Date, Time and TotalPayment are read-only strings
        /// derived from other members, so only their source properties are ever assigned.
        /// </summary>
        public class RMCJob
        {
            public long Id { get; set; }
            public string TicketNo { get; set; }
            public DateTime? DateTime { get; set; }
            /// <summary>
            /// Date and Time use the current thread culture's short formats, and a null DateTime
            /// yields empty strings rather than an exception.
            /// </summary>
            public string Date { get { return DateTime.HasValue ? DateTime.Value.ToShortDateString() : ""; } }
            public string Time { get { return DateTime.HasValue ? DateTime.Value.ToShortTimeString() : ""; } }
            public string AccountCode { get; set; }
            public string DeliveryName { get; set; }
            public string DeliveryLine1 { get; set; }
            public string DeliveryPostcode { get; set; }
            public string OrderNo { get; set; }
            public string Product { get; set; }
            public string Outlet { get; set; }
            public int? OutletId { get; set; }
            public string Zone { get; set; }
            public int? ZoneId { get; set; }
            public decimal? Qty { get; set; }
            public string AggregateType { get; set; }
            public string AggregateSize { get; set; }
            public string MixType { get; set; }
            public string MinCementContent { get; set; }
            public string WaterCemenetContent { get; set; }
            public string Slump { get; set; }
            public string TimeOnSite { get; set; }
            public string BatchCode { get; set; }
            public string ShortNotes { get; set; }
            public string Notes { get; set; }
            public string TimeEstZoneRate { get; set; }

            public string StatusColorHex { get; set; }

            public string BackgroundColor { get; set; }
            public string ForegroundColor { get; set; }
            
            //Actions
            public string WBLink { get; set; }

            //Order info
            public int? AddressId { get; set; }
            public int? AccountId { get; set; }
            public string Vehicle { get; set; }
            public string EstTimeOverride { get; set; }
            public int Loads { get; set; }

            //System info
            public string PlantLastResponse { get; set; }

            //Links
            public string PlantLink { get; set; }

            /// <summary>
            /// Formats the net payment with the culture currency format. With In 100 and refunds 20
            /// the result is 80, shown as £80.00 under en-GB. With refunds null, the full 100 is
            /// shown. With In null the result is empty even when refunds have a value.
            /// </summary>
            public string TotalPayment { get
            {
                if (TotalPaymentIn.HasValue)
                {
                    if (TotalPaymentRefundsIn.HasValue)
                    {
                        return (string.Format("{0:C}", TotalPaymentIn - TotalPaymentRefundsIn));
                    }
                    else
                    {
                        return (string.Format("{0:C}", TotalPaymentIn));
                    }
                }
                else
                {
                    return "";
                }
            } }
            /// <summary>
            /// These raw amounts feed TotalPayment, and only TotalPaymentIn decides whether
            /// anything is shown.
            /// </summary>
            public decimal? TotalPaymentIn { get; set; }
            public decimal? TotalPaymentRefundsIn { get; set; }
        }
    }

    /// <summary>
    /// Price fields for one order line, split into sale pricing (product and haulage cost and sell
    /// per unit and in total, plus margin) and cash pricing fields.
    /// </summary>
    public class OrderInputPriceVM : BaseVM
    {
        /// <summary>
        /// Seeds Qty and Margin from the RMC configuration, so any new instance starts from those
        /// defaults. This includes one a model binder creates before applying posted values. Posted
        /// values then overwrite them, and fields that are not posted keep the configured defaults.
        /// </summary>
        public OrderInputPriceVM()
        {
            Qty = AppConfig.Value.RMC.DefaultQty;
            Margin = AppConfig.Value.RMC.Margin;
        }

        public long? OrderId { get; set; }

        public string Product { get; set; }
        public string ProductExtra { get; set; }
        public string Unit { get; set; }
        public string Outlet { get; set; }

        #region SalePricing
        public bool ShowPriceFields { get; set; }

        /// <summary>
        /// UIHint makes MVC templated helpers render these amounts with the "Currency" display and
        /// editor templates.
        /// </summary>
        [UIHint("Currency")]
        public decimal? ProductCostUnit { get; set; }
        
        [UIHint("Currency")]
        public decimal? ProductCostTotal { get; set; }

        [UIHint("Currency")]
        public decimal? ProductSellUnit { get; set; }
        
        [UIHint("Currency")]
        public decimal? ProductSellTotal { get; set; }

        [UIHint("Currency")]
        public decimal? HaulageCostUnit { get; set; }

        [UIHint("Currency")]
        public decimal? HaulageCostTotal { get; set; }

        [UIHint("Currency")]
        public decimal? HaulageSellUnit { get; set; }

        [UIHint("Currency")]
        public decimal? HaulageSellTotal { get; set; }

        [UIHint("Currency")]
        public decimal? Margin { get; set; }
        
        public string CustomerOrderRef { get; set; }
        #endregion

        #region CashPriceing
        [UIHint("Currency")]
        public decimal? PPU { get; set; }

        [UIHint("Currency")]
        public decimal? ProductPriceFixedMix { get; set; }

        /// <summary>
        /// Qty is preset from configuration by the constructor, while Loads has no default and
        /// stays null until set.
        /// </summary>
        public decimal? Qty { get; set; }
        public int? Loads { get; set; }

        [UIHint("Currency")]
        public decimal? Nett { get; set; }

        [UIHint("Currency")]
        public decimal? Vat { get; set; }

        [UIHint("Currency")]
        public decimal? Total { get; set; }

        public string VatCode { get; set; }

        #endregion
    }

    /// <summary>
    /// Cement content figures for one product. They are nullable ints, so an unset value stays
    /// distinct from zero.
    /// </summary>
    public class OrderInputProductCemContVM : BaseVM
    {
        public OrderInputProductCemContVM()
        {
        }

        public long? OrderId { get; set; }
        public long? ProductId { get; set; }

        public int? MixMCC { get; set; }
        public int? CustSpecMCC { get; set; }
        public int? WCRCem { get; set; }
        public int? NewtonCem { get; set; }
        public int? AtualCemCont { get; set; }
    }

    /// <summary>
    /// Wraps one product line and its price. The constructor builds both children, so Price holds
    /// the configured Qty and Margin defaults as soon as this object exists.
    /// </summary>
    public class OrderInputProductPriceVM : BaseVM
    {
        public OrderInputProductPriceVM()
        {
            Product = new OrderInputProductVM();
            Price = new OrderInputPriceVM();
        }

        public long? OrderId { get; set; }
        public long? OrderItemId { get; set; }
        public bool CashSale { get; set; }

        public Core.RMCPriceCalcFieldType CalculationChangeField { get; set; }

        public OrderInputProductVM Product { get; set; }
        public OrderInputPriceVM Price { get; set; }
        public int? ZoneId { get; set; }

        public bool IsNewProduct { get; set; }
    }

    public class OrderInputProductVM : BaseVM
    {
        /// <summary>
        /// Creates the cement content object and both lists up front so views can read or append
        /// without null checks. IsExtraProduct is set to false explicitly, which is also the bool
        /// default.
        /// </summary>
        public OrderInputProductVM()
        {
            CemContent = new OrderInputProductCemContVM();
            Items = new List<PolynomialItem>();
            IsExtraProduct = false;
            FieldLevelUpdates = new List<FieldLevelUpdatesVM>();
        }

        public string Product { get; set; }
        public string ProductDescription { get; set; }
        public string Outlet { get; set; }

        public string ConcreteGrade { get; set; }
        public string MixClassification { get; set; }
        public string ConformityDescription { get; set; }

        public string AggregateType { get; set; }
        public string AggregateSize { get; set; }
        public string CementType { get; set; }

        public string SlumpClass { get; set; }
        public string Slump { get; set; }

        public string WaterCementRatio { get; set; }
        public string MixType { get; set; }
        public string MixTypeDescription { get; set; }

        public string Status { get; set; }

        public decimal? NewtonStrength { get; set; }

        public string BatchBookRef { get; set; }
        public bool BatchBookExists { get; set; }

        public bool IsExtraProduct { get; set; }

        public bool FixedMix { get; set; }
        public string Notes { get; set; }
        public string PrivateNotes { get; set; }
        public bool AppendNotesToOrder { get; set; }

        public OrderInputProductCemContVM CemContent { get; set; }
        public List<PolynomialItem> Items { get; set; }
        public List<FieldLevelUpdatesVM> FieldLevelUpdates { get; set; }
    }

    public class CreateDispatchVM : BaseVM
    {
        /// <summary>
        /// Creates the item list, payment details and job id list so a fresh form has empty,
        /// non-null collections, and CreatedViaWeighbridge starts false.
        /// </summary>
        public CreateDispatchVM()
        {
            OrderItems = new List<OrderInputItemsVM>();
            Payment = new Finance.PaymentDetailsVM();
            JobIds = new List<long>();
            CreatedViaWeighbridge = false;
        }

        //Main info
        public long? OrderId { get; set; }
        public string Guid { get; set; }
        /// <summary>
        /// Validation marks the model invalid when OrderNo is missing or empty, so
        /// ModelState.IsValid stays false until it is supplied.
        /// </summary>
        [Required]
        public string OrderNo { get; set; }
        public bool CashSale { get; set; }
        public string DateOrder { get; set; }

        //Account Invoice Info
        public int? AccountId { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }

        //Account Delivery Address Info
        public int? AddressId { get; set; }
        public string AddressNo { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressPostcode { get; set; }
        public string Address { get; set; }

        //More Info
        public string LoadSize { get; set; }
        public bool SplitAdditionAlItems { get; set; }
        public string CustomerOrderNo { get; set; }
        public string NoOfTrans { get; set; }
        public string DispatchDate { get; set; }
        public string TimeOfFirstLoad { get; set; }
        public string TimeBetweenLoads { get; set; }
        public bool TBC { get; set; }

        public bool EnablePlus { get; set; }
        
        public string EstTimeToSiteOverride { get; set; }
        public string EstTimeOverride { get; set; }

        //Concrete Info
        public string Slump { get; set; }
        public string BatchBookRef { get; set; }

        /// <summary>
        /// The haulage cost is held as text, like the nett, VAT and gross values below, so any
        /// arithmetic on it needs parsing first.
        /// </summary>
        [UIHint("Currency")]
        public string HaulageTotalCost { get; set; }
        public string Outlet { get; set; }
        public string PrivateNotes { get; set; }
        public string ShortNotes { get; set; }
        public string Notes { get; set; }

        //Total
        public string NettValue { get; set; }
        public string VattValue { get; set; }
        public string GrossValue { get; set; }

        public string ItemComments { get; set; }

        public string ConfirmationMessage { get; set; }
        public string CompanyCode { get; set; }

        public bool CreatedViaWeighbridge { get; set; }

        public List<OrderInputItemsVM> OrderItems { get; set; }
        public Finance.PaymentDetailsVM Payment { get; set; }

        /// <summary>
        /// Starts as an empty list so ids can be added without a null check.
        /// </summary>
        public List<long> JobIds { get; set; }

        public string VehicleType { get; set; }
    }

    /// <summary>
    /// Data for creating an order with a single line straight from a price list entry; the
    /// account, address, product, outlet and unit are taken from the price.
    /// </summary>
    public class CreateOrderFromPriceVM : BaseVM
    {
        /// <summary>
        /// The constructor sets nothing, so SubItemProducts stays null until assigned and PriceId
        /// is 0 when no value is bound.
        /// </summary>
        public CreateOrderFromPriceVM()
        {
        }

        public long PriceId { get; set; }
        public long? OrderId { get; set; }
        public string DateOrder { get; set; }

        //Account Invoice Info
        public int? AccountId { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }

        //Account Delivery Address Info
        public int? AddressId { get; set; }
        public string AddressNo { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressPostcode { get; set; }
        public string Address { get; set; }

        //Product Info
        public int? ProductId { get; set; }
        public string ProductDescription { get; set; }
        public int? OutletId { get; set; }
        public string Outlet { get; set; }
        public int? UnitId { get; set; }
        public string Unit { get; set; }
        public decimal? Qty { get; set; }
        public int? CustSpecMCC { get; set; }

        //More Info
        public string CustomerOrderNo { get; set; }
        public string HaulageCode { get; set; }
        public string PrivateNotes { get; set; }
        public string Notes { get; set; }

        public List<AngularRMCMixWizardHelper.SearchResults> SubItemProducts { get; set; }
    }
}
