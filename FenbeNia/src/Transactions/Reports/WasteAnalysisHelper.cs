/*
 * Turns live transaction item components into waste report rows and per-split report sections.
 * FilterReportData builds a database query with optional filters. GetReportData runs that query
 * into a list of WasteData, then drops the rows of items that another row names as its original,
 * unless some row also names them as credited. WrapEachReport takes distinct split value sets from
 * a supplied row list according to groupBy and fills one WasteDataWrapper per set: containers and
 * movements run the query again through GetSplitRows, while the recycling, waste type, diversion,
 * destination and carrier summaries narrow the supplied list in memory. The two sources agree only
 * when the supplied rows were built with the same filter arguments that WrapEachReport receives.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Core.Transaction;

namespace FenbeNia.Transactions.Reports
{
    public partial class WasteAnalysisHelper
    {
        /// <summary>
        /// One report row per transaction item component. FilterReportData fills it from the
        /// component, its item and transaction, the component's product, the item's product as a
        /// container, the item's outlet and the transaction's haulier supplier. Every summary below
        /// groups and sums these rows.
        /// </summary>
        public class WasteData
        {
            public long TIId { get; set; }
            public long TICId { get; set; }
            public string ContainerCode { get; set; }
            public string ProductCode { get; set; }
            public string ProductEWC { get; set; }
            public string AreaCode { get; set; }
            public string UnitOfSaleCode { get; set; }
            public string UnitOfSaleDescription { get; set; }
            public string MapColour { get; set; }
            public string ProductDescription { get; set; }
            /// <summary>
            /// Copied from the product's Recycled flag, which may be null. ExcludeNonRecyclables
            /// keeps only rows where it is true.
            /// </summary>
            public bool? ProductRecycled { get; set; }
            /// <summary>
            /// Filled from the component's RecycledPercentage, not from the product, so one product
            /// can carry different percentages on different rows.
            /// </summary>
            public decimal? ProductRecyclePercentage { get; set; }
            /// <summary>
            /// The product's Conversion. The summaries divide tonnes, or in the component classes
            /// the row weight, by it to get volume, and treat zero as giving 0.
            /// </summary>
            public decimal? ProductConversion { get; set; }
            public bool EnergyRecovery { get; set; }
            /// <summary>
            /// These three are non-nullable because FilterReportData replaces a null component
            /// value with 0.
            /// </summary>
            public decimal EnergyRecoveryPercentage { get; set; }
            public decimal EnergyRecoveryAmount { get; set; }
            /// <summary>
            /// Landfilled weight in the same unit as NettWeight. GetWasteTypesRemoved adds it to
            /// the recycled and recovered amounts to get WastePercentage.
            /// </summary>
            public decimal LandfilledAmount { get; set; }
            public decimal? RecycleAmount { get; set; }
            /// <summary>
            /// The component's Quantity, in the unit that the summaries divide by 1000 to show
            /// tonnes. Example: 2500 gives 2.5 tonnes.
            /// </summary>
            public decimal? NettWeight { get; set; }
            public long? TransactionId { get; set; }
            public long? TransactionItemId { get; set; }
            public int? AddressId { get; set; }
            public long? AccountId { get; set; }
            /// <summary>
            /// The transaction's timestamp. The from and to date filters compare against it, and
            /// the movement lists sort by it.
            /// </summary>
            public DateTime? EventTimeStamp { get; set; }
            public int? EventTypeId { get; set; }
            public string TicketNo { get; set; }
            public string CompanyCode { get; set; }
            public string AccountCode { get; set; }
            public string CollectionAddressNo { get; set; }
            /// <summary>
            /// Paired with CollectionAddressNo as "No Name", joined by one space, to form the site
            /// text of the split value sets.
            /// </summary>
            public string CollectionAddresssName { get; set; }
            public string CollectionAddress1 { get; set; }
            public string WasteType { get; set; }
            public string TippTicketNo { get; set; }
            /// <summary>
            /// Null when the item's product had no matching row in the left join. Otherwise it is
            /// that product's Container flag.
            /// </summary>
            public bool?  IsContainer { get; set; }
            public string ActivityType { get; set; }

            /// <summary>
            /// True only when an outlet was joined and its ExternalOutlet flag is true. A missing
            /// outlet gives false.
            /// </summary>
            public bool OutletExternal { get; set; }
            public string OutletCode { get; set; }
            public string OutletName { get; set; }
            public string OutletAddressLine1 { get; set; }
            public string OutletAddressLine2 { get; set; }
            public string OutletAddressLine3 { get; set; }
            public string OutletPostcode { get; set; }

            /// <summary>
            /// The outlet's WasteCode. It is null when no outlet row was joined.
            /// </summary>
            public string FacilityNo { get; set; }

            public string CarrierCode { get; set; }
            public string CarrierName { get; set; }
            /// <summary>
            /// The haulier supplier's WasteCarriersId. GetWasteCarriers drops rows where this is
            /// null or empty.
            /// </summary>
            public string CarrierLicenseNo { get; set; }
            public DateTime? CarrierExpiryDate { get; set; }

            /// <summary>
            /// The transaction's HaulierId. GetWasteDestinations looks suppliers up by it to read
            /// their reference strings.
            /// </summary>
            public int? SupplierId { get; set; }

            public string CustOrderNo { get; set; }

            /// <summary>
            /// Copied from the item's EstimatedWeight.
            /// </summary>
            public decimal? EstRatio { get; set; }

            /// <summary>
            /// True only when the product's Recycled flag is true. Null counts as false.
            /// </summary>
            public bool RecyledProduct { get; set; }
            /// <summary>
            /// Volume of one container, taken from the item's product. It is 0 when there is no
            /// such product or it has no volume. Consumers multiply it by QtyMultiplier.
            /// </summary>
            public decimal ContainerVolume { get; set; }

            public bool Hazardous { get; set; }
            public bool AccountInternal { get; set; }

            /// <summary>
            /// The item's Quantity, but only when the item has HasQtyMultiplier set. Otherwise it
            /// is null, and every consumer here treats null as a multiplier of 1.
            /// </summary>
            public decimal? QtyMultiplier { get; set; }

            /// <summary>
            /// The item this row's item points back to. GetReportData removes that earlier item's
            /// rows unless it is also named as credited.
            /// </summary>
            public long? OriginalTransactionItemId { get; set; }

            /// <summary>
            /// The item this row's item credits. Ids listed here protect the matching original
            /// item's rows from removal.
            /// </summary>
            public long? CreditingTransactionItemId { get; set; }


        }


        

        /// <summary>
        /// One row per product group from GetWasteTypesRemoved. Weight, Recycled and RDF are
        /// tonnes, and the CM3 values are those tonnes divided by the product's conversion.
        /// </summary>
        public class WasteTypeRemoved
        {
            public string Code { get; set; }
            public string Description { get; set; }
            public string MapColour { get; set; }
            public string EWCcode { get; set; }
            public decimal? CM3 { get; set; }
            public decimal? Weight { get; set; }
            public decimal? Recycled { get; set; }
            /// <summary>
            /// The group's recycled, recovered and landfilled weight as a percentage of the total
            /// NettWeight of the whole split, not of the group.
            /// </summary>
            public decimal? WastePercentage { get; set; }

            public decimal? CM3Recycled { get; set; }
            public decimal? RDF { get; set; }
            public decimal? CM3RDF { get; set; }
            /// <summary>
            /// Sum of the single-container volumes of the group's rows, with no quantity multiplier
            /// applied.
            /// </summary>
            public decimal ContainerVolume { get; set; }
            public decimal? CM3Landfilled
            {
                get
                {
                    // Lifted arithmetic: if CM3, CM3Recycled or CM3RDF is null, the result is
                    // null. Example: 10 - (4 + 2) = 4.
                    return CM3 - (CM3Recycled + CM3RDF);
                }
            }

        }

        /// <summary>
        /// A movement line built by GetWasteMovement. Grouped output reuses the first movement of
        /// each group and writes the summed values back into it.
        /// </summary>
        public class WasteMovement
        {
            public long? TransactionItemId { get; set; }

            public long? AccountId { get; set; }
            public long? AddressId { get; set; }
            public string AddressNo { get; set; }
            public DateTime? Date { get; set; }
            public string TicketNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public string Account { get; set; }
            /// <summary>
            /// Starts as "", so Address reads as AddressName until a non-empty address is stored.
            /// </summary>
            private string _Address = "";
            public string Address
            {
                // When no address has been set, or it was set to empty, the site name is returned
                // instead.
                get { return !string.IsNullOrEmpty(this._Address) ? this._Address : this.AddressName; }
                set { this._Address = value; }
            }
            public string AddressName { get; set; }
            public string PostCode { get; set; }
            public string ContainerType { get; set; }
            public string MovementType { get; set; }
            public string Material { get; set; }
            public string MaterialDescription { get; set; }
            public string EWC { get; set; }
            public string TippTicketNo { get; set; }
            public decimal? NettWeight { get; set; }
            /// <summary>
            /// Null when the item has no multiplier. When movements are grouped, this becomes the
            /// sum of their multipliers, with null counted as 1.
            /// </summary>
            public decimal? QtyMultiplier { get; set; }
            /// <summary>
            /// Set to 1 for each ungrouped movement, and to the number of movements in a group when
            /// grouped.
            /// </summary>
            public int TicketCount { get; set; }
            public string VehicleReg { get; set; }
            public List<WasteMovementComponent> Components { get; set; }

        }

        /// <summary>
        /// One line from GetWasteMovementDetailed, with container volumes, volume from components
        /// and weight in tonnes.
        /// </summary>
        public class WasteMovementDetailed
        {
            public long TransItemId { get; set; }
            public DateTime? Date { get; set; }
            public string Container { get; set; }
            /// <summary>
            /// Volume of one container. ContainerVolume is this times the quantity multiplier.
            /// Example: 1.1 × 3 = 3.3.
            /// </summary>
            public decimal SingleContainerVolume { get; set; }
            public decimal ContainerVolume { get; set; }
            public string ContainerEWC { get; set; }
            public string Movement { get; set; }
            public string TicketNo { get; set; }
            /// <summary>
            /// Sum of the components' CM3Total values, each being that component's weight divided
            /// by its conversion.
            /// </summary>
            public decimal M3 { get; set; }
            /// <summary>
            /// Sum of the components' NettWeight divided by 1000. Example: 500 + 700 gives 1.2.
            /// </summary>
            public decimal Weight { get; set; }
            public decimal Quantity { get; set; }
            public string CustomerOrderNo { get; set; }
            public List<WasteMovementComponent> Components { get; set; }

        }

        /// <summary>
        /// A movement line whose weight is not stored but computed from its components on each
        /// read.
        /// </summary>
        public class WasteMovementB
        {
            public long? TransactionItemId { get; set; }
            public long? AccountId { get; set; }
            public long? AddressId { get; set; }
            public DateTime? Date { get; set; }
            public string TicketNo { get; set; }
            public string AccountNo { get; set; }
            public string AccountName { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string PostCode { get; set; }
            public string ContainerType { get; set; }
            public string ContainerTypeDesc { get; set; }
            public string VehicleReg { get; set; }
            public string MovementType { get; set; }
            public string Material { get; set; }
            public string EWC { get; set; }
            public decimal Qty { get; set; }
            public decimal? QtyMultiplier { get; set; }
            public string Unit { get; set; }
            public string TippTicketNo { get; set; }
            public string CustomerOrderNo { get; set; }
            public List<WasteMovementComponent> Components { get; set; }
            /// <summary>
            /// Sums the components on every read. The constructor starts Components as an empty
            /// list, so the total is 0 until components are added.
            /// </summary>
            public decimal NettWeight { get { return Components.Sum(w => w.NettWeight); } }

            /// <summary>
            /// The list is created here so NettWeight can be summed on a fresh object. Setting
            /// Components to null afterwards makes NettWeight throw when read.
            /// </summary>
            public WasteMovementB()
            {
                this.Components = new List<WasteMovementComponent>();
            }
        }

        /// <summary>
        /// One component of a movement. GetComponents builds one from each WasteData row, with
        /// nulls replaced by 0. The CM3 properties divide a weight by Conversion and guard against
        /// zero.
        /// </summary>
        public class WasteMovementComponent
        {
            public string EWCCode { get; set; }
            public string EWCDesc { get; set; }
            public string Unit { get; set; }
            public decimal NettWeight { get; set; }
            public int ProductId { get; set; }
            public string ProductCode { get; set; }
            public string ProductName { get; set; }
            public string ProductReportGroup { get; set; }
            public decimal Conversion { get; set; }
            /// <summary>
            /// Qty is the nett weight under another name and has no setter.
            /// </summary>
            public decimal Qty { get { return NettWeight; } }
            public decimal RecyclePercentage { get; set; }
            /// <summary>
            /// The row's RecycleAmount, in the same unit as NettWeight. CM3Recycled divides it by
            /// Conversion.
            /// </summary>
            public decimal WeightRecycled { get; set; }

            public decimal? EstRatio { get; set; }

            public decimal CM3Total
            {
                // Both guards return 0 instead of dividing. A zero Conversion would otherwise
                // throw DivideByZeroException. Example: 500 / 250 = 2.
                get { return (NettWeight != 0 && Conversion != 0) ? NettWeight / Conversion : 0; }
            }
            public decimal CM3Recycled
            {
                // Same guards as CM3Total. Example: 300 / 250 = 1.2.
                get { return (WeightRecycled != 0 && Conversion != 0) ? WeightRecycled / Conversion : 0; }
            }

            public decimal? ValueOf { get; set; }

            public decimal EnergyRecoveryPercentage { get; set; }
            /// <summary>
            /// GetComponents fills this and EnergyRecoveryAmount with the same row value.
            /// </summary>
            public decimal WeightEnergyRecovered { get; set; }
            public decimal CM3EnergyRecovered
            {
                // Same guards as CM3Total, applied to the weight recovered as energy.
                get { return (WeightEnergyRecovered != 0 && Conversion != 0) ? WeightEnergyRecovered / Conversion : 0; }
            }

            public decimal? EnergyRecoveryAmount { get; set; }

        }

        /// <summary>
        /// Holds kilogram totals per product and ticket from GetRecyclingSummary. The getters
        /// derive tonnes and cubic metres from them. The tonne values are cached, so the KG setters
        /// must run before the first read.
        /// </summary>
        public class RecyclingSummary
        {
            public string TicketNo { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
            public string MapColour { get; set; }
            public decimal? Conversion { get; set; }
            /// <summary>
            /// Filled with the group's summed NettWeight.
            /// </summary>
            public decimal? WeightKG { get; set; }
            /// <summary>
            /// Cache for Weight. Null means it has not been computed yet.
            /// </summary>
            private decimal? _Weight { get; set; }
            public decimal? Weight
            {
                get
                {
                    // Converts kilograms to tonnes and caches the result on first read. Later
                    // changes to WeightKG are not picked up. Example: 2500 kg gives 2.5.
                    if (!_Weight.HasValue) _Weight = WeightKG == 0 || WeightKG == null ? 0 : WeightKG / 1000;
                    return _Weight;
                }
            }
            public decimal? M3
            {
                get
                {
                    // Tonnes divided by Conversion. A zero or null weight or conversion gives 0,
                    // not null. Example: 2.5 / 0.5 = 5.
                    return Weight == 0 || Weight == null || Conversion == 0 || Conversion == null ? 0 : Weight / Conversion;
                }
            }
            /// <summary>
            /// Filled with the group's summed RecycleAmount, where nulls count as 0.
            /// </summary>
            public decimal? RecycledAmountKG { get; set; }
            private decimal? _RecycleAmount { get; set; }
            public decimal? RecycleAmount
            {
                get
                {
                    // Same kg-to-tonnes cache as Weight. It is fixed once read.
                    if (!_RecycleAmount.HasValue) _RecycleAmount = RecycledAmountKG == 0 || RecycledAmountKG == null ? 0 : RecycledAmountKG / 1000;
                    return _RecycleAmount;
                }
            }
            public decimal? RecycleAmountM3
            {
                get
                {
                    // Same zero and null rules as M3. Example: 0.5 / 0.5 = 1.
                    return RecycleAmount == 0 || RecycleAmount == null || Conversion == 0 || Conversion == null ? 0 : RecycleAmount / Conversion;
                }
            }

            /// <summary>
            /// Filled with the group's summed EnergyRecoveryAmount.
            /// </summary>
            public decimal? RDFAmountKG { get; set; }
            private decimal? _RDFAmount { get; set; }
            public decimal? RDFAmount
            {
                get
                {
                    // Same kg-to-tonnes cache as Weight, applied to the energy-recovery amount.
                    if (!_RDFAmount.HasValue) _RDFAmount = RDFAmountKG == 0 || RDFAmountKG == null ? 0 : RDFAmountKG / 1000;
                    return _RDFAmount;
                }
            }
            public decimal? RDFAmountM3
            {
                get
                {
                    // Same zero and null rules as M3, applied to the energy-recovery tonnes.
                    return RDFAmount == 0 || RDFAmount == null || Conversion == 0 || Conversion == null ? 0 : RDFAmount / Conversion;
                }
            }
        }

        /// <summary>
        /// Tonnes per product group from GetWasteDivertedFromLandfill.
        /// </summary>
        public class WasteDivertedFromLandfill
        {
            public string Code { get; set; }
            public string Description { get; set; }
            public string MapColour { get; set; }
            public decimal? RecycledAmount { get; set; }
            public decimal? RDFAmount { get; set; }
            /// <summary>
            /// Recycled plus energy-recovered tonnes for the group, where a null recycle amount
            /// counts as 0.
            /// </summary>
            public decimal? DivertedAmount { get; set; }
        }

        /// <summary>
        /// WrapEachReport sets exactly one of the flags. When SplitNothing is set, the summary
        /// filters leave the data unchanged.
        /// </summary>
        public class SplitByItem
        {
            /// <summary>
            /// Copied from the value set. It is compared only when ByAccountAddressCustOrderNo is
            /// set.
            /// </summary>
            public long? AccountId { get; set; }
            /// <summary>
            /// Compared by the three address-based modes using lifted equality, so a null matches
            /// rows whose AddressId is also null.
            /// </summary>
            public int? AddressId { get; set; }
            public bool SplitNothing = false;
            public bool ByCustOrderNo = false;
            public bool ByAddressNo = false;
            public bool ByAddressCustOrderNo = false;
            public bool ByAccountAddressCustOrderNo = false;
            /// <summary>
            /// What the value holds depends on the flag: the customer order number ("" for none)
            /// for ByCustOrderNo, the "No Name" site text for the address modes, and the account
            /// code for ByAccountAddressCustOrderNo. WrapEachReport may overwrite these defaults
            /// with null.
            /// </summary>
            public string Value1 = "";
            public string Value2 = "";
            public string Value3 = "";

        }

        /// <summary>
        /// One distinct combination of split values. Which fields are filled depends on the groupBy
        /// case that built it.
        /// </summary>
        public class SplitByValueSet
        {
            /// <summary>
            /// Filled by the groupBy switch in WrapEachReport. Fields a case leaves unset stay
            /// null.
            /// </summary>
            public string Value1 { get; set; }
            public string Value2 { get; set; }
            public string Value3 { get; set; }

            public long? AccountId { get; set; }
            public int? AddressId { get; set; }
        }

        /// <summary>
        /// One row per container, unit, account, site and order combination from GetContainers.
        /// </summary>
        public class ContainerUsed
        {
            public string ProductCode { get; set; }
            public string UnitOfSaleCode { get; set; }
            public string Account { get; set; }
            public string AddressNo { get; set; }
            public string CustOrderNo { get; set; }
            /// <summary>
            /// Sum of single-container volume times multiplier, with a null multiplier counted as
            /// 1.
            /// </summary>
            public decimal Volume { get; set; }
            public decimal Quantity { get; set; }

            public long? AccountId { get; set; }
            public int? AddressId { get; set; }
            /// <summary>
            /// Summed row weights divided by 1000.
            /// </summary>
            public decimal? ComponentTonnes { get; set; }
        }



        /// <summary>
        /// One row per product group. GetRecycleOverviewActual fills totals and averages.
        /// GetRecycleOverviewBasic fills only code, description, colour and percentage.
        /// </summary>
        public class RecycleOverview
        {
            public string Code { get; set; }
            public string Description { get; set; }
            public string MapColour { get; set; }
            /// <summary>
            /// Summed RecycleAmount for the group, with nulls counted as 0.
            /// </summary>
            public decimal? TotalRecycleAmount { get; set; }
            public decimal? TotalQuantity { get; set; }
            /// <summary>
            /// Average over the group's rows, in which rows with a null percentage still count in
            /// the divisor.
            /// </summary>
            public decimal? RecyclePercentage { get; set; }
            public bool EnergyRecovery { get; set; }
            public decimal EnergyRecoveryPercentage { get; set; }
            public decimal TotalEnergyRecoveryAmount { get; set; }
            public string EWC { get; set; }

            /// <summary>
            /// Summed LandfilledAmount for the group, in the same unit as NettWeight.
            /// </summary>
            public decimal? LandfilledAmount { get; set; }
            public decimal? Diverted
            {
                get
                {
                    // If RecyclePercentage is null, Diverted is null. Example: 60 + 25 = 85.
                    return this.RecyclePercentage + this.EnergyRecoveryPercentage;
                }
            }
        }

        /// <summary>
        /// One location and facility pair parsed from a supplier reference string by
        /// ExtractWasteDestinationFromSupplierString.
        /// </summary>
        public class WasteDestination
        {
            public string Location { get; set; }
            public string FacilityNo { get; set; }
        }

        /// <summary>
        /// One carrier, either taken from the report rows' haulier fields or appended from
        /// suppliers with code "OWN".
        /// </summary>
        public class WasteCarrier
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public string RegistrationNo { get; set; }
            public DateTime? ExpiryDate { get; set; }
        }

        /// <summary>
        /// One per split value set. Each collection is built from that set's rows only.
        /// </summary>
        public class WasteDataWrapper
        {
            /// <summary>
            /// Built by GetContainers from a fresh query narrowed by SplitBy.
            /// </summary>
            public IEnumerable<ContainerUsed> ContainersUsed { get; set; }
            /// <summary>
            /// Null for templates "3" and "4", which fill DetailedWasteMovement instead.
            /// </summary>
            public IEnumerable<WasteMovement> WasteMovement { get; set; }
            public IEnumerable<WasteMovementDetailed> DetailedWasteMovement { get; set; }
            public IEnumerable<RecycleOverview> RecycleOverview { get; set; }
            public IEnumerable<WasteTypeRemoved> WasteTypesRemoved { get; set; }
            public IEnumerable<RecyclingSummary> RecyclingSummary { get; set; }
            public IEnumerable<WasteDivertedFromLandfill> DivertedFromLandfill { get; set; }
            public IEnumerable<WasteDestination> WasteDestinations { get; set; }
            public IEnumerable<WasteCarrier> WasteCarriers { get; set; }
            /// <summary>
            /// The split that produced this wrapper, so the caller can tell which value set it
            /// covers.
            /// </summary>
            public SplitByItem SplitBy { get; set; }

        }


        /// <summary>
        /// Single-address form. It returns exactly what the list overload returns for that
        /// one-element list.
        /// </summary>
        public static List<WasteData> GetReportData(
            string _CompanyCode, 
            string _TicketNo, 
            DateTime? _FromDate, 
            DateTime? _ToDate, 
            string _AccountCode, 
            int? _AddressId,
            string _OutletCode, 
            string _SupplierCode, 
            bool ExcludeNonRecyclables, 
            string _ProductCode,
            string _AreaCode, 
            int _Hazardous, 
            string _AccountType,
            EventType? reportOnEventType,
            ZalroniaDataContext dc
            )
        {
            // The address is always wrapped, so a null _AddressId reaches the list overload as a
            // list with one null element, not as an empty list.
            return GetReportData(_CompanyCode, _TicketNo, _FromDate, _ToDate, _AccountCode, new List<int?> { _AddressId }, _OutletCode, _SupplierCode, ExcludeNonRecyclables, _ProductCode, _AreaCode, _Hazardous, _AccountType, reportOnEventType, dc);
        }

        /// <summary>
        /// Runs FilterReportData and copies each row into a new WasteData, so the in-memory filters
        /// that callers apply never touch the database. It then removes superseded items as
        /// described below.
        /// </summary>
        public static List<WasteData> GetReportData(
            string _CompanyCode, 
            string _TicketNo, 
            DateTime? _FromDate, 
            DateTime? _ToDate, 
            string _AccountCode, 
            List<int?> _AddressIds,
            string _OutletCode, 
            string _SupplierCode, 
            bool ExcludeNonRecyclables, 
            string _ProductCode,
            string _AreaCode, 
            int _Hazardous, 
            string _AccountType,
            EventType? reportOnEventType,
            ZalroniaDataContext dc
            )
        {
            // ToList turns the filtered rows into an in-memory list of fresh WasteData objects.
            // The credit removal below runs on this list, not on the query.
            List<WasteData> sqlResult = FilterReportData(
                            _CompanyCode,
                            _TicketNo,
                            _FromDate, 
                            _ToDate, 
                            _AccountCode, 
                            _AddressIds,
                            _OutletCode, 
                            _SupplierCode, 
                            ExcludeNonRecyclables, 
                            _ProductCode,
                            _AreaCode, 
                            _Hazardous, 
                            _AccountType,
                            reportOnEventType,
                            dc
                            )
                .Select(data => new WasteData()
                {
                    AccountCode = data.AccountCode,
                    AccountId = data.AccountId,
                    AddressId = data.AddressId,
                    CollectionAddressNo = data.CollectionAddressNo,
                    CollectionAddresssName = data.CollectionAddresssName,
                    CollectionAddress1 = data.CollectionAddress1,
                    EventTimeStamp = data.EventTimeStamp,
                    MapColour = data.MapColour,
                    ProductCode = data.ProductCode,
                    ProductConversion = data.ProductConversion,
                    ProductDescription = data.ProductDescription,
                    ProductEWC = data.ProductEWC,
                    TicketNo = data.TicketNo,
                    TippTicketNo = data.TippTicketNo,
                    TransactionId = data.TransactionId,
                    TransactionItemId = data.TransactionItemId,
                    UnitOfSaleCode = data.UnitOfSaleCode,
                    UnitOfSaleDescription = data.UnitOfSaleDescription,
                    WasteType = data.WasteType,
                    IsContainer = data.IsContainer,
                    ActivityType = data.ActivityType,
                    OutletExternal = data.OutletExternal,
                    OutletName = data.OutletName,
                    OutletAddressLine1 = data.OutletAddressLine1,
                    OutletAddressLine2 = data.OutletAddressLine2,
                    OutletAddressLine3 = data.OutletAddressLine3,
                    OutletPostcode = data.OutletPostcode,
                    FacilityNo = data.FacilityNo,
                    CarrierCode = data.CarrierCode,
                    CarrierName = data.CarrierName,
                    CarrierLicenseNo = data.CarrierLicenseNo,
                    CarrierExpiryDate = data.CarrierExpiryDate,
                    SupplierId = data.SupplierId,
                    CustOrderNo = data.CustOrderNo,
                    EstRatio = data.EstRatio,
                    RecyledProduct = data.RecyledProduct,
                    ContainerVolume = data.ContainerVolume,
                    Hazardous = data.Hazardous,
                    QtyMultiplier = data.QtyMultiplier,
                    NettWeight = data.NettWeight,
                    ProductRecycled = data.ProductRecycled,
                    ProductRecyclePercentage = data.ProductRecyclePercentage,
                    RecycleAmount = data.RecycleAmount,
                    EnergyRecovery = data.EnergyRecovery,
                    EnergyRecoveryPercentage = data.EnergyRecoveryPercentage,
                    EnergyRecoveryAmount = data.EnergyRecoveryAmount,
                    LandfilledAmount = data.LandfilledAmount,
                    OriginalTransactionItemId = data.OriginalTransactionItemId,
                    CreditingTransactionItemId = data.CreditingTransactionItemId,

                }).ToList();

            // A row that carries OriginalTransactionItemId points back to an earlier item, and
            // that earlier item's row is removed from the list. Example: row 10 is a collection
            // and row 11 has OriginalTransactionItemId 10, so row 10 is removed and row 11 stays.
            // Row 10 is kept only if some row also lists 10 as its CreditingTransactionItemId.
            List<long> creditTransItemIds = sqlResult.Where(x => x.CreditingTransactionItemId.HasValue).Select(x => x.CreditingTransactionItemId.Value).ToList();
            List<long> itemsToRemove = sqlResult.Where(x => x.OriginalTransactionItemId.HasValue && !creditTransItemIds.Contains(x.OriginalTransactionItemId.Value)).OrderBy(x => x.TransactionItemId).Select(x => x.OriginalTransactionItemId.Value).ToList();
            // The ids are matched against TransactionItemId, so an id with no row in the list
            // removes nothing. Sorting the list does not change which rows are removed.
            foreach (long itemId in itemsToRemove)
            {
                sqlResult.RemoveAll(y => y.TransactionItemId == itemId);
            }

            // No ordering is applied anywhere in the query, so the row order is whatever the
            // database returns. WrapEachReport's value sets and reports follow that order.
            return sqlResult;
        }

        /// <summary>
        /// The report's rows: one per live component of a live transaction item on a live
        /// transaction, with its product's recycling data, the item's outlet and the transaction's
        /// carrier. Empty text filters and a list without address ids filter nothing; the dates
        /// take whole days. hazardous is 0 for all, 1 for hazardous products only, 2 for the
        /// others; accountType is "internal", "external" or anything else for both.
        /// </summary>
        public static IQueryable<WasteData> FilterReportData(
            string _CompanyCode,
            string _TicketNo,
            DateTime? _FromDate,
            DateTime? _ToDate,
            string _AccountCode,
            List<int?> _AddressIds,
            string _OutletCode,
            string _SupplierCode,
            bool ExcludeNonRecyclables,
            string _ProductCode,
            string _AreaCode,
            int _Hazardous,
            string _AccountType,
            EventType? reportOnEventType,
            ZalroniaDataContext dc
            )
        {
            // The product join is an inner join, so a component whose ProductId matches no product
            // is left out. The container, outlet and supplier joins use DefaultIfEmpty, so they
            // become left joins that yield null when nothing matches. The int? casts let the
            // nullable foreign keys be compared. Deleted rows are excluded at the component, item
            // and transaction levels.
            var rows = from tic in dc.TransactionItemComponents
                       join p in dc.Products on tic.ProductId equals p.Id
                       join container in dc.Products on tic.TransactionItem.ProductId equals (int?)container.Id into containers
                       from container in containers.DefaultIfEmpty()
                       join o in dc.Outlets on tic.TransactionItem.OutletId equals (int?)o.Id into outlets
                       from o in outlets.DefaultIfEmpty()
                       join s in dc.Suppliers on tic.TransactionItem.Transaction.HaulierId equals (int?)s.Id into suppliers
                       from s in suppliers.DefaultIfEmpty()
                       where tic.Deleted == false && tic.TransactionItem.Deleted == false && tic.TransactionItem.Transaction.Deleted == false
                       select new { tic, ti = tic.TransactionItem, t = tic.TransactionItem.Transaction, p, container, o, s };

            // Each filter below adds another Where to the same IQueryable, and nothing is sent to
            // the database until a caller enumerates it. A null or empty text argument adds no
            // condition.
            if (!string.IsNullOrEmpty(_CompanyCode))
            {
                rows = rows.Where(r => r.ti.CompanyCode == _CompanyCode);
            }
            if (!string.IsNullOrEmpty(_TicketNo))
            {
                rows = rows.Where(r => r.t.TicketNo == _TicketNo);
            }
            if (_FromDate.HasValue)
            {
                // Only the date part of the start is kept, so a time of 14:30 still includes that
                // whole day from midnight.
                DateTime from = _FromDate.Value.Date;
                rows = rows.Where(r => r.t.EventTimestamp >= from);
            }
            if (_ToDate.HasValue)
            {
                // The end becomes midnight of the next day, compared with strict less-than.
                // Example: a to date of the 5th at 09:00 keeps everything before the 6th at 00:00,
                // so the whole of the 5th is included.
                DateTime to = _ToDate.Value.Date.AddDays(1);
                rows = rows.Where(r => r.t.EventTimestamp < to);
            }
            if (!string.IsNullOrEmpty(_AccountCode))
            {
                rows = rows.Where(r => r.t.AccountCode == _AccountCode);
            }
            // Null entries are dropped first, so a list holding only null, which the
            // single-address overloads pass for no address, applies no address filter at all. A
            // null list behaves the same.
            List<int?> addressIds = (_AddressIds ?? new List<int?>()).Where(a => a.HasValue).ToList();
            if (addressIds.Count > 0)
            {
                // Contains on a local list becomes an IN condition over the transaction's
                // AddressId.
                rows = rows.Where(r => addressIds.Contains(r.t.AddressId));
            }
            if (!string.IsNullOrEmpty(_OutletCode))
            {
                rows = rows.Where(r => r.ti.OutletCode == _OutletCode);
            }
            if (!string.IsNullOrEmpty(_SupplierCode))
            {
                rows = rows.Where(r => r.t.HaulierCode == _SupplierCode);
            }
            // Comparing with true excludes products whose Recycled flag is null as well as those
            // where it is false.
            if (ExcludeNonRecyclables)
            {
                rows = rows.Where(r => r.p.Recycled == true);
            }
            if (!string.IsNullOrEmpty(_ProductCode))
            {
                rows = rows.Where(r => r.ti.ProductCode == _ProductCode);
            }
            if (!string.IsNullOrEmpty(_AreaCode))
            {
                rows = rows.Where(r => r.ti.AreaCode == _AreaCode);
            }
            // Any value other than 1 or 2, including 0, adds no hazardous condition.
            if (_Hazardous == 1)
            {
                rows = rows.Where(r => r.p.Hazardous);
            }
            else if (_Hazardous == 2)
            {
                rows = rows.Where(r => !r.p.Hazardous);
            }
            // Matched case-insensitively, with null treated as "". Any other text applies no
            // account condition.
            if ((_AccountType ?? "").ToLower() == "internal")
            {
                rows = rows.Where(r => r.t.Account != null && r.t.Account.Internal);
            }
            else if ((_AccountType ?? "").ToLower() == "external")
            {
                // A transaction with no account counts as external.
                rows = rows.Where(r => r.t.Account == null || !r.t.Account.Internal);
            }
            if (reportOnEventType.HasValue)
            {
                // The enum is turned into its int value before the lambda, so the query compares
                // EventTypeId with a plain number.
                int eventTypeId = (int)reportOnEventType.Value;
                rows = rows.Where(r => r.t.EventTypeId == eventTypeId);
            }

            // The projection runs in the database. The EWC falls back to the item's own code when
            // the product has none, and the outlet name falls back to the item's Outlet text when
            // no outlet was joined. Nullable energy and landfill amounts become 0.
            return rows.Select(r => new WasteData
            {
                TIId = r.ti.Id,
                TICId = r.tic.Id,
                ContainerCode = r.ti.ProductCode,
                ProductCode = r.p.Code,
                ProductEWC = r.p.EWCCode != null ? r.p.EWCCode.Code : r.ti.EWCCode,
                AreaCode = r.ti.AreaCode,
                UnitOfSaleCode = r.ti.UnitOfSaleCode,
                UnitOfSaleDescription = r.ti.UnitOfSaleDescription,
                MapColour = r.p.MapColour,
                ProductDescription = r.p.Description,
                ProductRecycled = r.p.Recycled,
                ProductRecyclePercentage = r.tic.RecycledPercentage,
                ProductConversion = r.p.Conversion,
                EnergyRecovery = r.tic.EnergyRecovered,
                EnergyRecoveryPercentage = r.tic.EnergyRecoveredPercentage ?? 0,
                EnergyRecoveryAmount = r.tic.EnergyRecoveredAmount ?? 0,
                LandfilledAmount = r.tic.LandfilledAmount ?? 0,
                RecycleAmount = r.tic.RecycledAmount,
                NettWeight = r.tic.Quantity,
                TransactionId = r.t.Id,
                TransactionItemId = r.ti.Id,
                AddressId = r.t.AddressId,
                AccountId = r.t.AccountId,
                EventTimeStamp = r.t.EventTimestamp,
                EventTypeId = r.t.EventTypeId,
                TicketNo = r.t.TicketNo,
                CompanyCode = r.ti.CompanyCode,
                AccountCode = r.t.AccountCode,
                CollectionAddressNo = r.t.CollectionAddressNo,
                CollectionAddresssName = r.t.CollectionAddressName,
                CollectionAddress1 = r.t.CollectionAddress1,
                WasteType = r.ti.WasteType,
                TippTicketNo = r.t.TippTicketNo,
                IsContainer = r.container != null ? (bool?)r.container.Container : null,
                ActivityType = r.ti.ActivityCode,
                OutletExternal = r.o != null && r.o.ExternalOutlet == true,
                OutletCode = r.ti.OutletCode,
                OutletName = r.o != null ? r.o.Name : r.ti.Outlet,
                OutletAddressLine1 = r.o != null ? r.o.Address1 : null,
                OutletAddressLine2 = r.o != null ? r.o.Address2 : null,
                OutletAddressLine3 = r.o != null ? r.o.Address3 : null,
                OutletPostcode = r.o != null ? r.o.Postcode : null,
                FacilityNo = r.o != null ? r.o.WasteCode : null,
                CarrierCode = r.t.HaulierCode,
                CarrierName = r.t.HaulierName,
                CarrierLicenseNo = r.s != null ? r.s.WasteCarriersId : null,
                CarrierExpiryDate = r.s != null ? r.s.WCIdExpiry : null,
                SupplierId = r.t.HaulierId,
                CustOrderNo = r.t.CustomerOrderNo,
                EstRatio = r.ti.EstimatedWeight,
                RecyledProduct = r.p.Recycled == true,
                ContainerVolume = r.container != null ? (r.container.Volume ?? 0) : 0,
                Hazardous = r.p.Hazardous,
                AccountInternal = r.t.Account != null && r.t.Account.Internal,
                QtyMultiplier = r.ti.HasQtyMultiplier ? r.ti.Quantity : null,
                OriginalTransactionItemId = r.ti.OriginalTransactionItemId,
                CreditingTransactionItemId = r.ti.CreditTransactionItemId
            });
        }

        /// <summary>
        /// Keeps the rows of one split value set, by the same rules as the summaries.
        /// </summary>
        private static List<WasteData> FilterBySplit(List<WasteData> wasteData, SplitByItem splitByItem)
        {
            // A null splitByItem, or a split with only SplitNothing set, returns the list
            // unchanged. Each set flag replaces the list with a narrowed copy.
            if (splitByItem != null)
            {
                if (splitByItem.ByCustOrderNo)
                {
                    // An empty Value1 matches rows with a null or empty order number. The
                    // custorderno value sets turn null into "", so both kinds fall into that set.
                    wasteData = wasteData.Where(x => splitByItem.Value1 == "" ? x.CustOrderNo == null || x.CustOrderNo == "" : x.CustOrderNo == splitByItem.Value1).ToList();
                }
                if (splitByItem.ByAddressNo)
                {
                    // Lifted int? equality, so a split AddressId of null keeps the rows that have
                    // no address.
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId).ToList();
                }
                if (splitByItem.ByAddressCustOrderNo)
                {
                    // Plain equality on CustOrderNo, so a null Value2 matches only null order
                    // numbers, not empty ones.
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value2).ToList();
                }
                if (splitByItem.ByAccountAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AccountId == splitByItem.AccountId && x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value3).ToList();
                }
            }
            return wasteData;
        }

        /// <summary>
        /// The report's rows for one split value set, components of one item together.
        /// </summary>
        private static List<WasteData> GetSplitRows(string _CompanyCode, string _TicketNo, DateTime? _FromDate, DateTime? _ToDate, string _AccountCode, List<int?> _AddressIds,
            string _OutletCode, string _SupplierCode, bool _ExcludeNonRecyclables, SplitByItem splitByItem, string _ProductCode, string _AreaCode, int _Hazardous,
            string _AccountType, EventType? reportOnEventType, ZalroniaDataContext dc)
        {
            // Every call runs the whole database query again. WrapEachReport calls this once
            // through GetContainers and once through a movement method, so each value set costs
            // two queries.
            var rows = GetReportData(_CompanyCode, _TicketNo, _FromDate, _ToDate, _AccountCode, _AddressIds, _OutletCode, _SupplierCode,
                _ExcludeNonRecyclables, _ProductCode, _AreaCode, _Hazardous, _AccountType, reportOnEventType, dc);
            return FilterBySplit(rows, splitByItem);
        }

        /// <summary>
        /// One component per row, in the rows' order. Null weight, conversion, recycle percentage
        /// and recycle amount become 0, which makes the CM3 getters return 0 for them.
        /// </summary>
        private static List<WasteMovementComponent> GetComponents(IEnumerable<WasteData> itemRows)
        {
            return itemRows.Select(x => new WasteMovementComponent
            {
                EWCCode = x.ProductEWC,
                Unit = x.UnitOfSaleCode,
                NettWeight = x.NettWeight ?? 0,
                ProductCode = x.ProductCode,
                ProductName = x.ProductDescription,
                Conversion = x.ProductConversion ?? 0,
                RecyclePercentage = x.ProductRecyclePercentage ?? 0,
                WeightRecycled = x.RecycleAmount ?? 0,
                EstRatio = x.EstRatio,
                EnergyRecoveryPercentage = x.EnergyRecoveryPercentage,
                WeightEnergyRecovered = x.EnergyRecoveryAmount,
                EnergyRecoveryAmount = x.EnergyRecoveryAmount
            }).ToList();
        }


        /// <summary>
        /// Single-address form of WrapEachReport. Apart from the address list, its arguments are
        /// passed through unchanged.
        /// </summary>
        public static List<WasteDataWrapper> WrapEachReport(
            string templateId, 
            string groupBy,             
            List<WasteData> wasteData, 
            string companyCode, 
            string ticketNo, 
            DateTime? fromDate,
            DateTime? toDate, 
            string accountNo, 
            int? addressId, 
            string outletCode, 
            string supplierCode,
            bool excludeNonRecyclables, 
            string productCode, 
            string areaCode, 
            int _Hazardous, 
            string _AccountType, 
            EventType? reportOnEventType,
            bool groupWasteMovement,
            ZalroniaDataContext dc)
        {
            // A null addressId becomes an empty list here. The single-address overloads of
            // GetReportData, GetContainers, GetWasteMovement and GetWasteMovementDetailed instead
            // wrap it as a list holding one null.
            return WrapEachReport(
                templateId, 
                groupBy , 
                wasteData, 
                companyCode, 
                ticketNo, 
                fromDate,
                toDate, 
                accountNo, 
                addressId.HasValue ? new List<int?> { Convert.ToInt32(addressId.Value) } : new List<int?>(), 
                outletCode, 
                supplierCode,
                excludeNonRecyclables, 
                productCode, 
                areaCode, 
                _Hazardous,
                _AccountType,
                reportOnEventType,
                groupWasteMovement,
                dc
                );
        }

        /// <summary>
        /// Builds one wrapper per split value set. groupBy is matched case-insensitively, and
        /// templateId chooses between the detailed and plain movement forms. The value sets and the
        /// in-memory summaries come from wasteData, while containers and movements come from fresh
        /// queries that use the filter arguments.
        /// </summary>
        public static List<WasteDataWrapper> WrapEachReport(
            string templateId, 
            string groupBy, 
            List<WasteData> wasteData,
            string companyCode, 
            string ticketNo, 
            DateTime? fromDate, 
            DateTime? toDate, 
            string accountNo,
            List<int?> addressIds, 
            string outletCode, 
            string supplierCode, 
            bool excludeNonRecyclables,
            string productCode, 
            string areaCode, 
            int _Hazardous, 
            string _AccountType,
            EventType? reportOnEventType,
            bool groupWasteMovement,
            ZalroniaDataContext dc)
        {
            // Every switch branch assigns this, so it is never null when the loop runs.
            List<SplitByValueSet> recs = null;
            List<WasteDataWrapper> resultToReturn = new List<WasteDataWrapper>();

            // Each distinct value set becomes one report. GroupBy keeps the order in which keys
            // first appear, so reports come out in data order. The default case yields one empty
            // set, which gives a single report over all rows.
            switch ((groupBy ?? "").ToLower())
            {
                case "accountaddressorderno":
                    // Sets are distinct on account code, site text, order number, account id and
                    // address id. Null parts concatenate as "", so a missing site name gives "12
                    // ". Of each group only the first value set is kept.
                    recs = wasteData
                        .Select(d => {
                            return new SplitByValueSet
                            {
                                Value1 = d.AccountCode,
                                Value2 = d.CollectionAddressNo + " " + d.CollectionAddresssName,
                                Value3 = d.CustOrderNo,
                                AccountId = d.AccountId,
                                AddressId = d.AddressId
                            };
                        })
                        .GroupBy(x => new { x.Value1, x.Value2, x.Value3, x.AccountId, x.AddressId })
                        .Select(y => y.First())
                        .ToList();
                    break;

                case "siteaddresscustorderno":
                    // AccountId and Value3 stay null here. The matching filters compare only
                    // AddressId and Value2.
                    recs = wasteData
                        .Select(d => {
                            return new SplitByValueSet
                            {
                                Value1 = d.CollectionAddressNo + " " + d.CollectionAddresssName,
                                Value2 = d.CustOrderNo,
                                AddressId = d.AddressId
                            };
                        })
                        .GroupBy(x => new { x.Value1, x.Value2, x.AddressId })
                        .Select(y => y.First())
                        .ToList();
                    break;

                case "siteaddressno":
                    // Value2 is set to "" and is not used by the ByAddressNo filters, which
                    // compare only AddressId.
                    recs = wasteData
                        .Select(d =>
                        {
                            return new SplitByValueSet
                            {
                                Value1 = d.CollectionAddressNo + " " + d.CollectionAddresssName,
                                Value2 = "",
                                AddressId = d.AddressId
                            };
                        })
                        .GroupBy(x => new { x.Value1, x.AddressId })
                        .Select(y => y.First())
                        .ToList();
                    break;

                case "custorderno":
                    // Null order numbers become "" so they group with empty ones. Example: orders
                    // "A", null, "" and "A" give two sets, "A" and "".
                    recs = wasteData
                        .Select(d =>
                        {
                            return new SplitByValueSet
                            {
                                Value1 = d.CustOrderNo == null ? "" : d.CustOrderNo,
                                Value2 = "",
                            };
                        })
                        .GroupBy(x => x.Value1)
                        .Select(y => y.First())
                        .ToList();
                    break;

                default:
                    // A single set with every value null, so the loop builds one wrapper whose
                    // filters leave all rows in.
                    recs = new List<SplitByValueSet>();
                    recs.Add(new SplitByValueSet());
                    break;
            }

            // When wasteData is empty and groupBy names a split, recs is empty and no wrapper is
            // returned. The default case always yields exactly one.
            foreach (SplitByValueSet rec in recs)
            {
                // A fresh split per set, so flags from one set never carry over to the next.
                SplitByItem splitByItem = new SplitByItem();
                // These comparisons lower-case groupBy, as the switch above does. A groupBy that
                // matches no case ends in SplitNothing.
                if ((groupBy ?? "").ToLower() == "custorderno") { splitByItem.ByCustOrderNo = true; }
                else if ((groupBy ?? "").ToLower() == "siteaddressno") { splitByItem.ByAddressNo = true; }
                else if ((groupBy ?? "").ToLower() == "siteaddresscustorderno") { splitByItem.ByAddressCustOrderNo = true; }
                else if ((groupBy ?? "").ToLower() == "accountaddressorderno") { splitByItem.ByAccountAddressCustOrderNo = true; }
                else { splitByItem.SplitNothing = true; }
                // The values come from the set and may be null, replacing SplitByItem's ""
                // defaults. In the default case all three become null.
                splitByItem.Value1 = rec.Value1;
                splitByItem.Value2 = rec.Value2;
                splitByItem.Value3 = rec.Value3;
                splitByItem.AccountId = rec.AccountId;
                splitByItem.AddressId = rec.AddressId;

                // Each wrapper owns its own lists. Nothing is shared between value sets except
                // wasteData and dc.
                WasteDataWrapper wrapperObj = new WasteDataWrapper();
                // Containers and movements are queried again with the report filters plus
                // splitByItem. The summaries below filter the wasteData already passed in.
                wrapperObj.ContainersUsed = GetContainers(
                    companyCode, 
                    ticketNo, 
                    fromDate, 
                    toDate, 
                    accountNo, 
                    addressIds, 
                    outletCode, 
                    supplierCode, 
                    excludeNonRecyclables, 
                    splitByItem,
                    productCode, 
                    areaCode, 
                    _Hazardous, 
                    _AccountType, 
                    reportOnEventType,
                    dc);

                // Only templates "3" and "4" fill DetailedWasteMovement, WasteDestinations and
                // WasteCarriers, and they leave WasteMovement null. Every other template gets
                // WasteMovement only.
                if (templateId == "3" || templateId == "4")
                {
                    wrapperObj.DetailedWasteMovement = GetWasteMovementDetailed(
                    companyCode,
                    ticketNo,
                    fromDate,
                    toDate,
                    accountNo,
                    addressIds,
                    outletCode,
                    supplierCode,
                    excludeNonRecyclables,
                    splitByItem,
                    productCode,
                    areaCode,
                    _Hazardous,
                    _AccountType,
                    reportOnEventType,
                    dc);

                    // Unlike the movements, these read the supplied wasteData and narrow it in
                    // memory. GetWasteDestinations also queries suppliers through dc.
                    wrapperObj.WasteDestinations = GetWasteDestinations(wasteData, splitByItem, dc);
                    wrapperObj.WasteCarriers = GetWasteCarriers(wasteData, splitByItem, dc);
                }
                else
                {
                    wrapperObj.WasteMovement = GetWasteMovement(
                        companyCode, 
                        ticketNo, 
                        fromDate, 
                        toDate, 
                        accountNo, 
                        addressIds, 
                        outletCode, 
                        supplierCode, 
                        excludeNonRecyclables, 
                        splitByItem,
                        productCode,
                        areaCode, 
                        _Hazardous, 
                        _AccountType, 
                        reportOnEventType,
                        groupWasteMovement,
                        dc);
                }

                // These summaries narrow wasteData in memory by the same split rules, so they only
                // see rows that survived the credit removal in GetReportData.
                wrapperObj.RecycleOverview = GetRecycleOverviewActual(wasteData, splitByItem);
                wrapperObj.WasteTypesRemoved = GetWasteTypesRemoved(wasteData, splitByItem);
                wrapperObj.RecyclingSummary = GetRecyclingSummary(wasteData, splitByItem);
                wrapperObj.DivertedFromLandfill = GetWasteDivertedFromLandfill(wasteData, splitByItem);
                // Stored so the caller can label each wrapper with its split values.
                wrapperObj.SplitBy = splitByItem;

                resultToReturn.Add(wrapperObj);
            }

            // Wrappers are in the same order as recs, which follows the first appearance of each
            // value set in wasteData.
            return resultToReturn;
        }

        /// <summary>
        /// Single-address form of GetContainers. It returns exactly what the list overload returns
        /// for that one-element list.
        /// </summary>
        public static List<ContainerUsed> GetContainers(
            string _CompanyCode, 
            string _TicketNo, 
            DateTime? _FromDate, 
            DateTime? _ToDate, 
            string _AccountCode,
            int? _AddressId,
            string _OutletCode, 
            string _SupplierCode, 
            bool _ExcludeNonRecyclables, 
            SplitByItem splitByItem,
            string _ProductCode, 
            string _AreaCode, 
            int _Hazardous, 
            string _AccountType, 
            EventType? reportOnEventType,
            ZalroniaDataContext dc)
        {
            // A null _AddressId becomes a one-element list holding null.
            return GetContainers(_CompanyCode, _TicketNo, _FromDate, _ToDate, _AccountCode, new List<int?> { _AddressId }, _OutletCode, _SupplierCode, 
                _ExcludeNonRecyclables, splitByItem, _ProductCode, _AreaCode, _Hazardous, _AccountType, reportOnEventType, dc);
        }

        /// <summary>
        /// The containers lifted for one split value set: per container product, unit of sale,
        /// account, site and customer order number, the lifts (times their quantity multiplier),
        /// their volume and the tonnes of their components.
        /// </summary>
        public static List<ContainerUsed> GetContainers(
            string _CompanyCode, 
            string _TicketNo, 
            DateTime? _FromDate, 
            DateTime? _ToDate, 
            string _AccountCode,
            List<int?> _AddressIds,
            string _OutletCode, 
            string _SupplierCode, 
            bool _ExcludeNonRecyclables, 
            SplitByItem splitByItem,
            string _ProductCode, 
            string _AreaCode, 
            int _Hazardous, 
            string _AccountType, 
            EventType? reportOnEventType,
            ZalroniaDataContext dc)
        {
            // Rows are grouped by TIId. Each group keeps its first row for the descriptive fields
            // and sums NettWeight, with null as 0, into Weight.
            var items = GetSplitRows(_CompanyCode, _TicketNo, _FromDate, _ToDate, _AccountCode, _AddressIds, _OutletCode, _SupplierCode,
                    _ExcludeNonRecyclables, splitByItem, _ProductCode, _AreaCode, _Hazardous, _AccountType, reportOnEventType, dc)
                .GroupBy(x => x.TIId)
                .Select(grp => new { Item = grp.First(), Weight = grp.Sum(x => x.NettWeight ?? 0) });

            // The second grouping totals per container, unit, account, site, order and ids.
            // Example: multipliers 2, null and 3 on a 1.1 container give Quantity 6 and Volume
            // 6.6, and weights of 1000 and 1500 give ComponentTonnes 2.5.
            return items.GroupBy(x => new { x.Item.ContainerCode, x.Item.UnitOfSaleCode, x.Item.AccountCode, x.Item.CollectionAddressNo, x.Item.CustOrderNo, x.Item.AccountId, x.Item.AddressId })
                .Select(grp => new ContainerUsed
                {
                    ProductCode = grp.Key.ContainerCode,
                    UnitOfSaleCode = grp.Key.UnitOfSaleCode,
                    Account = grp.Key.AccountCode,
                    AddressNo = grp.Key.CollectionAddressNo,
                    CustOrderNo = grp.Key.CustOrderNo,
                    AccountId = grp.Key.AccountId,
                    AddressId = grp.Key.AddressId,
                    Quantity = grp.Sum(x => x.Item.QtyMultiplier ?? 1),
                    Volume = grp.Sum(x => x.Item.ContainerVolume * (x.Item.QtyMultiplier ?? 1)),
                    ComponentTonnes = grp.Sum(x => x.Weight) / 1000
                }).ToList();
        }

        /// <summary>
        /// Lists distinct products with their recycle percentage only; no weights are summed. The
        /// result is deferred until enumerated.
        /// </summary>
        public static IEnumerable<RecycleOverview> GetRecycleOverviewBasic(List<WasteData> wasteData)
        {
            // The key includes the recycle percentage, so one product seen with two different
            // percentages yields two rows.
            return wasteData.GroupBy(data => new { data.ProductCode, data.MapColour, data.ProductDescription, data.ProductRecyclePercentage })
                .Select(grp => new RecycleOverview
                {
                    Code = grp.Key.ProductCode,
                    Description = grp.Key.ProductDescription,
                    MapColour = grp.Key.MapColour,
                    RecyclePercentage = grp.Key.ProductRecyclePercentage
                });
        }

        /// <summary>
        /// Per-product recycling, energy recovery and landfill totals for one split value set.
        /// </summary>
        public static List<RecycleOverview> GetRecycleOverviewActual(List<WasteData> wasteData, SplitByItem splitByItem)
        {
            // Same narrowing as FilterBySplit, repeated here on the supplied list.
            if (splitByItem != null)
            {
                if (splitByItem.ByCustOrderNo)
                {
                    // Each set flag narrows the list in turn. Only one flag is set in practice, so
                    // at most one filter applies.
                    wasteData = wasteData.Where(x => splitByItem.Value1 == "" ? x.CustOrderNo == null || x.CustOrderNo == "" : x.CustOrderNo == splitByItem.Value1).ToList();
                }
                if (splitByItem.ByAddressNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId).ToList();
                }
                if (splitByItem.ByAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value2).ToList();
                }
                if (splitByItem.ByAccountAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AccountId == splitByItem.AccountId && x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value3).ToList();
                }
            }

            // The key includes EnergyRecovery and EWC, so one product with differing flags or
            // codes gives separate rows. The percentages are averaged per row, and null
            // percentages count in the divisor. Example: 80, 60 and null give 140 / 3 ≈ 46.67.
            List<RecycleOverview> resultsToReturn = wasteData.GroupBy(data => new { data.ProductCode, data.MapColour, data.ProductDescription, data.EnergyRecovery, data.ProductEWC })
                .OrderBy(grp => grp.Key.ProductDescription) // Alphabetise by Product Description
                .Select(grp => new RecycleOverview
                {
                    Code = grp.Key.ProductCode,
                    Description = grp.Key.ProductDescription,
                    MapColour = grp.Key.MapColour,
                    TotalQuantity = grp.Sum(x => x.NettWeight ?? 0),
                    TotalRecycleAmount = grp.Sum(x => x.RecycleAmount ?? 0),
                    RecyclePercentage = grp.Sum(x => x.ProductRecyclePercentage ?? 0) == 0 ? 0 : grp.Sum(x => x.ProductRecyclePercentage) / grp.Count(),
                    EnergyRecovery = grp.Key.EnergyRecovery,
                    EnergyRecoveryPercentage = grp.Sum(x => x.EnergyRecoveryPercentage) == 0 ? 0 : grp.Sum(x => x.EnergyRecoveryPercentage) / grp.Count(),
                    TotalEnergyRecoveryAmount = grp.Sum(x => x.EnergyRecoveryAmount),
                    EWC = grp.Key.ProductEWC,
                    LandfilledAmount = grp.Sum(x => x.LandfilledAmount)
                }).ToList();

            // Worked example of the energy average: rows with 0 and 50 give 50 / 2 = 25. The
            // quantity, recycle, energy and landfill totals are plain sums in the rows' unit, not
            // tonnes.
            return resultsToReturn;
        }

        /// <summary>
        /// Per-product, per-ticket weights in kilograms. The tonne and m³ values are derived by
        /// RecyclingSummary itself.
        /// </summary>
        public static List<RecyclingSummary> GetRecyclingSummary(List<WasteData> wasteData, SplitByItem splitByItem)
        {
            // Same narrowing as FilterBySplit, applied to the supplied list before grouping.
            if (splitByItem != null)
            {
                if (splitByItem.ByCustOrderNo)
                {
                    wasteData = wasteData.Where(x => splitByItem.Value1 == "" ? x.CustOrderNo == null || x.CustOrderNo == "" : x.CustOrderNo == splitByItem.Value1).ToList();
                }
                if (splitByItem.ByAddressNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId).ToList();
                }
                if (splitByItem.ByAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value2).ToList();
                }
                if (splitByItem.ByAccountAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AccountId == splitByItem.AccountId && x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value3).ToList();
                }
            }

            // TicketNo is part of the key, so each product gets one row per ticket. OrderBy is
            // stable, so tickets keep their data order within a product.
            var resultToReturn = wasteData.GroupBy(data => new { data.ProductCode, data.MapColour, data.ProductDescription, data.ProductConversion, data.TicketNo })
                .OrderBy(grp => grp.Key.ProductDescription) // Alphabetise by Product Description
                .Select(grp => new RecyclingSummary
                {
                    TicketNo = grp.Key.TicketNo,
                    Code = grp.Key.ProductCode,
                    Description = grp.Key.ProductDescription,
                    MapColour = grp.Key.MapColour,
                    Conversion = grp.Key.ProductConversion,
                    WeightKG = grp.Sum(x => x.NettWeight ?? 0),
                    RecycledAmountKG = grp.Sum(x => x.RecycleAmount ?? 0),
                    RDFAmountKG = grp.Sum(x => x.EnergyRecoveryAmount)
                });


            // ToList runs the grouping once. Each RecyclingSummary then derives and caches its
            // tonne values on first read.
            return resultToReturn.ToList();
        }

        /// <summary>
        /// Single-address form of GetWasteMovement. It returns exactly what the list overload
        /// returns for that one-element list.
        /// </summary>
        public static List<WasteMovement> GetWasteMovement(
            string _CompanyCode, 
            string _TicketNo, 
            DateTime? _FromDate, 
            DateTime? _ToDate, 
            string _AccountCode, 
            int? _AddressId, 
            string _OutletCode, 
            string _SupplierCode, 
            bool _ExcludeNonRecyclables, 
            SplitByItem splitByItem,
            string _ProductCode, 
            string _AreaCode, 
            int _Hazardous, 
            string _AccountType, 
            EventType? reportOnEventType,
            bool groupWasteMovement,
            ZalroniaDataContext dc)
        {
            // A null _AddressId becomes a one-element list holding null.
            return GetWasteMovement(_CompanyCode, _TicketNo, _FromDate, _ToDate, _AccountCode, new List<int?> { _AddressId }, _OutletCode, _SupplierCode, 
                _ExcludeNonRecyclables, splitByItem, _ProductCode, _AreaCode, _Hazardous, _AccountType, reportOnEventType, groupWasteMovement, dc);
        }

        /// <summary>
        /// The waste movements of one split value set: one per transaction item, with its
        /// components. With groupWasteMovement, movements of one day, site, container and
        /// movement type are put together, their weights summed and their tickets counted.
        /// </summary>
        public static List<WasteMovement> GetWasteMovement(
            string _CompanyCode, 
            string _TicketNo, 
            DateTime? _FromDate, 
            DateTime? _ToDate, 
            string _AccountCode, 
            List<int?> _AddressIds, 
            string _OutletCode, 
            string _SupplierCode, 
            bool _ExcludeNonRecyclables, 
            SplitByItem splitByItem,
            string _ProductCode, 
            string _AreaCode, 
            int _Hazardous, 
            string _AccountType, 
            EventType? reportOnEventType,
            bool groupWasteMovement,
            ZalroniaDataContext dc)
        {
            // Rows are grouped by TIId. The first row of a group supplies the movement's fields,
            // and every row of the group becomes a component. Sorting by Date puts movements
            // without a date first.
            var movements = GetSplitRows(_CompanyCode, _TicketNo, _FromDate, _ToDate, _AccountCode, _AddressIds, _OutletCode, _SupplierCode,
                    _ExcludeNonRecyclables, splitByItem, _ProductCode, _AreaCode, _Hazardous, _AccountType, reportOnEventType, dc)
                .GroupBy(x => x.TIId)
                .Select(grp =>
                {
                    var item = grp.First();
                    return new WasteMovement
                    {
                        TransactionItemId = item.TransactionItemId,
                        AccountId = item.AccountId,
                        AddressId = item.AddressId,
                        AddressNo = item.CollectionAddressNo,
                        Date = item.EventTimeStamp,
                        TicketNo = item.TicketNo,
                        CustomerOrderNo = item.CustOrderNo,
                        Account = item.AccountCode,
                        Address = item.CollectionAddress1,
                        AddressName = item.CollectionAddresssName,
                        ContainerType = item.ContainerCode,
                        MovementType = item.ActivityType,
                        Material = item.WasteType,
                        EWC = item.ProductEWC,
                        TippTicketNo = item.TippTicketNo,
                        NettWeight = grp.Sum(x => x.NettWeight ?? 0),
                        QtyMultiplier = item.QtyMultiplier,
                        TicketCount = 1,
                        Components = GetComponents(grp)
                    };
                })
                .OrderBy(x => x.Date)
                .ToList();

            // Ungrouped output is the date-sorted list as built.
            if (!groupWasteMovement)
            {
                return movements;
            }

            // The key uses the calendar day, so times within one day merge. Groups come out in
            // first-appearance order, which follows the date sort. The first movement of each
            // group is changed in place and keeps its own ticket, order and address fields.
            // Example: 500 and 700 kg with multipliers null and 2 give 1200, 3 and TicketCount 2.
            return movements.GroupBy(x => new { Day = x.Date.HasValue ? x.Date.Value.Date : (DateTime?)null, x.AccountId, x.AddressId, x.ContainerType, x.MovementType })
                .Select(grp =>
                {
                    var first = grp.First();
                    first.NettWeight = grp.Sum(x => x.NettWeight ?? 0);
                    // A null multiplier counts as 1, so the result is never null. Two movements
                    // without multipliers give 2.
                    first.QtyMultiplier = grp.Sum(x => x.QtyMultiplier ?? 1);
                    first.TicketCount = grp.Count();
                    // Components of all merged movements are concatenated in group order.
                    first.Components = grp.SelectMany(x => x.Components).ToList();
                    return first;
                })
                .ToList();
        }

        /// <summary>
        /// Single-address form of GetWasteMovementDetailed. It returns exactly what the list
        /// overload returns for that one-element list.
        /// </summary>
        public static IEnumerable<WasteMovementDetailed> GetWasteMovementDetailed(
            string _CompanyCode, 
            string _TicketNo, 
            DateTime? _FromDate,
            DateTime? _ToDate, 
            string _AccountCode, 
            int? _AddressId, 
            string _OutletCode,
            string _SupplierCode, 
            bool _ExcludeNonRecyclables, 
            SplitByItem splitByItem,
            string _ProductCode,
            string _AreaCode, 
            int _Hazardous, 
            string _AccountType, 
            EventType? reportOnEventType,
            ZalroniaDataContext dc)
        {
            // A null _AddressId becomes a one-element list holding null.
            return GetWasteMovementDetailed(_CompanyCode, _TicketNo, _FromDate, _ToDate, _AccountCode, new List<int?> { _AddressId }, _OutletCode, _SupplierCode, 
                _ExcludeNonRecyclables, splitByItem, _ProductCode, _AreaCode, _Hazardous, _AccountType, reportOnEventType, dc);
        }

        /// <summary>
        /// The waste movements of one split value set, one per transaction item, with the
        /// container's volume (one container and all lifted), cubic metres and weight in tonnes.
        /// </summary>
        public static IEnumerable<WasteMovementDetailed> GetWasteMovementDetailed(
            string _CompanyCode, 
            string _TicketNo, 
            DateTime? _FromDate,
            DateTime? _ToDate, 
            string _AccountCode, 
            List<int?> _AddressIds, 
            string _OutletCode,
            string _SupplierCode, 
            bool _ExcludeNonRecyclables, 
            SplitByItem splitByItem,
            string _ProductCode,
            string _AreaCode, 
            int _Hazardous, 
            string _AccountType, 
            EventType? reportOnEventType,
            ZalroniaDataContext dc)
        {
            // Rows are grouped by TIId. The first row supplies the descriptive fields, and all
            // rows of the group become components. The list is sorted by date, with null dates
            // first.
            return GetSplitRows(_CompanyCode, _TicketNo, _FromDate, _ToDate, _AccountCode, _AddressIds, _OutletCode, _SupplierCode,
                    _ExcludeNonRecyclables, splitByItem, _ProductCode, _AreaCode, _Hazardous, _AccountType, reportOnEventType, dc)
                .GroupBy(x => x.TIId)
                .Select(grp =>
                {
                    var item = grp.First();
                    var components = GetComponents(grp);
                    // A null multiplier means a single lift, so the quantity is 1.
                    decimal quantity = item.QtyMultiplier ?? 1;
                    return new WasteMovementDetailed
                    {
                        TransItemId = item.TIId,
                        Date = item.EventTimeStamp,
                        Container = item.ContainerCode,
                        SingleContainerVolume = item.ContainerVolume,
                        ContainerVolume = item.ContainerVolume * quantity,
                        ContainerEWC = item.ProductEWC,
                        Movement = item.ActivityType,
                        TicketNo = item.TicketNo,
                        M3 = components.Sum(x => x.CM3Total),
                        Weight = components.Sum(x => x.NettWeight) / 1000,
                        Quantity = quantity,
                        CustomerOrderNo = item.CustOrderNo,
                        Components = components
                    };
                })
                .OrderBy(x => x.Date)
                .ToList();
        }

        /// <summary>
        /// Per-product weights and volumes in tonnes and CM3 for one split value set.
        /// </summary>
        public static List<WasteTypeRemoved> GetWasteTypesRemoved(List<WasteData> wasteData, SplitByItem splitByItem)
        {
            // Same narrowing as FilterBySplit, applied to the supplied list before grouping.
            if (splitByItem != null)
            {
                if (splitByItem.ByCustOrderNo)
                {
                    wasteData = wasteData.Where(x => splitByItem.Value1 == "" ? x.CustOrderNo == null || x.CustOrderNo == "" : x.CustOrderNo == splitByItem.Value1).ToList();
                }
                if (splitByItem.ByAddressNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId).ToList();
                }
                if (splitByItem.ByAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value2).ToList();
                }
                if (splitByItem.ByAccountAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AccountId == splitByItem.AccountId && x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value3).ToList();
                }
            }

            // Groups are keyed on EnergyRecovery and conversion as well as product, so one product
            // with two conversions gives two rows. Because ToList runs after the narrowing above,
            // wasteData inside the lambda is already the split's rows.
            var resultToReturn = wasteData.GroupBy(data => new { data.EnergyRecovery, data.ProductCode, data.ProductDescription, data.ProductEWC, data.ProductConversion, data.MapColour })
                .OrderBy(grp => grp.Key.ProductDescription) // Alphabetise by Product Description
                .Select(grp => {
                    // NettWeight, RecycleAmount and EnergyRecoveryAmount are divided by 1000 to
                    // give tonnes, and the tonnes are divided by ProductConversion to give CM3. A
                    // null ProductConversion makes every CM3 value null. A zero one gives 0.
                    int kgConversionFactor = 1000;
                    // WastePercentage example: a group with recycled 300, recovered 100 and
                    // landfilled 200 out of a split total of 2000 gives 600 / 2000 × 100 = 30. A
                    // split total of 0 gives 0.
                    int percentageFactor = 100;
                    WasteTypeRemoved ret = new WasteTypeRemoved 
                    {
                        Code = grp.Key.ProductCode,
                        Description = grp.Key.ProductDescription,
                        MapColour = grp.Key.MapColour,
                        EWCcode = grp.Key.ProductEWC,
                        CM3 = grp.Key.ProductConversion == 0 ? 0m : grp.Sum(x => (x.NettWeight / kgConversionFactor)) / grp.Key.ProductConversion,
                        Weight = grp.Sum(x => (x.NettWeight / kgConversionFactor)),
                        RDF = grp.Sum(x => x.EnergyRecoveryAmount) / 1000,
                        CM3RDF = grp.Key.ProductConversion == 0 ? 0m : grp.Sum(x => x.EnergyRecoveryAmount) / 1000 / grp.Key.ProductConversion,
                        Recycled = grp.Sum(x => x.RecycleAmount) / kgConversionFactor,
                        CM3Recycled = grp.Key.ProductConversion == 0 ? 0m : (grp.Sum(x => x.RecycleAmount) / kgConversionFactor) / grp.Key.ProductConversion,
                        WastePercentage = wasteData.Sum(x => x.NettWeight) == 0 ? 0 : ((grp.Sum(x => (x.RecycleAmount ?? 0) + x.EnergyRecoveryAmount + x.LandfilledAmount) / wasteData.Sum(x => x.NettWeight)) * percentageFactor),
                    };

                    // Summed per group across all rows, with no division.
                    ret.ContainerVolume = grp.Sum(x => x.ContainerVolume);

                    return ret;
                        });

            // Groups are ordered by description. Groups with the same description keep their
            // first-appearance order.
            return resultToReturn.ToList();
        }

        /// <summary>
        /// Per-product tonnes recycled, recovered as energy, and their combined diverted total.
        /// </summary>
        public static List<WasteDivertedFromLandfill> GetWasteDivertedFromLandfill(List<WasteData> wasteData, SplitByItem splitByItem)
        {
            // Same narrowing as FilterBySplit, applied to the supplied list before grouping.
            if (splitByItem != null)
            {
                if (splitByItem.ByCustOrderNo)
                {
                    wasteData = wasteData.Where(x => splitByItem.Value1 == "" ? x.CustOrderNo == null || x.CustOrderNo == "" : x.CustOrderNo == splitByItem.Value1).ToList();
                }
                if (splitByItem.ByAddressNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId).ToList();
                }
                if (splitByItem.ByAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value2).ToList();
                }
                if (splitByItem.ByAccountAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AccountId == splitByItem.AccountId && x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value3).ToList();
                }
            }

            var resultToReturn = wasteData.GroupBy(data => new { data.ProductCode, data.ProductDescription, data.MapColour, data.EnergyRecovery })
                .OrderBy(grp => grp.Key.ProductDescription) // Alphabetise by Product Description
                .Select(grp =>
                {
                    // Each row's amount is divided by 1000 before summing for the recycled and
                    // recovered tonnes. Null recycle amounts are skipped by Sum.
                    int conversionFactor = 1000;
                    WasteDivertedFromLandfill ret = new WasteDivertedFromLandfill
                    {
                        Code = grp.Key.ProductCode,
                        Description = grp.Key.ProductDescription,
                        MapColour = grp.Key.MapColour,
                        RecycledAmount = grp.Sum(x => x.RecycleAmount / conversionFactor),
                        RDFAmount = grp.Sum(x => x.EnergyRecoveryAmount / conversionFactor),
                        DivertedAmount = grp.Sum(x => x.EnergyRecoveryAmount + (x.RecycleAmount ?? 0)) / conversionFactor
                    };

                    // Example: recovered 200 and recycled 300 give RDFAmount 0.2, RecycledAmount
                    // 0.3 and DivertedAmount 0.5.
                    return ret;
                });

            return resultToReturn.ToList();
        }

        /// <summary>
        /// Destinations come from the references of the suppliers that appear in the split's rows.
        /// The database is queried once per supplier.
        /// </summary>
        public static IEnumerable<WasteDestination> GetWasteDestinations(List<WasteData> wasteData, SplitByItem splitByItem, ZalroniaDataContext dc)
        {
            if (splitByItem != null)
            {
                // An else-if chain where the other summaries use separate ifs. Only one flag is
                // ever set, so the result is the same.
                if (splitByItem.ByCustOrderNo)
                {
                    wasteData = wasteData.Where(x => splitByItem.Value1 == "" ? x.CustOrderNo == null || x.CustOrderNo == "" : x.CustOrderNo == splitByItem.Value1).ToList();
                }
                else if (splitByItem.ByAddressNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId).ToList();
                }
                else if (splitByItem.ByAddressCustOrderNo)
                {
                    wasteData = wasteData.Where(x => x.AddressId == splitByItem.AddressId && x.CustOrderNo == splitByItem.Value2).ToList();
                }
                else if (splitByItem.ByAccountAddressCustOrderNo)
                {
                    // Matches on account code and address number and name strings, not on the ids
                    // used by the other summaries.
                    wasteData = wasteData.Where(x => x.AccountCode == splitByItem.Value1 && x.CollectionAddressNo + " " + x.CollectionAddresssName == splitByItem.Value2 && x.CustOrderNo == splitByItem.Value3).ToList();
                }
            }

            List<WasteDestination> resultToReturn = new List<WasteDestination>();

            // The HasValue filter makes the cast to int safe. Distinct means each supplier is
            // looked up once, but equal references from different suppliers are not merged.
            foreach (int supplierId in wasteData.Where(a => a.SupplierId.HasValue).Select(a => a.SupplierId).Distinct())
            {
                // Suppliers are read one by one through SupplierHelper. A null result skips that
                // supplier.
                var supplier = SupplierHelper.GetSupplierFromId(supplierId, dc);

                if (supplier != null)
                {
                    // Ref1, Ref2 and Ref3 are each read as an optional destination, in that order.
                    // Empty ones are skipped.
                    if (!String.IsNullOrEmpty(supplier.Ref1))
                    {
                        WasteDestination res = ExtractWasteDestinationFromSupplierString(supplier.Ref1);
                        if (res != null)
                        {
                            resultToReturn.Add(res);
                        }
                    }

                    if (!String.IsNullOrEmpty(supplier.Ref2))
                    {
                        WasteDestination res = ExtractWasteDestinationFromSupplierString(supplier.Ref2);
                        if (res != null)
                        {
                            resultToReturn.Add(res);
                        }
                    }

                    if (!String.IsNullOrEmpty(supplier.Ref3))
                    {
                        WasteDestination res = ExtractWasteDestinationFromSupplierString(supplier.Ref3);
                        if (res != null)
                        {
                            resultToReturn.Add(res);
                        }
                    }
                }
            }

            // Destinations are in supplier order, and Ref1 to Ref3 keep their order within each
            // supplier. Duplicates are not removed.
            return resultToReturn;
        }

        /// <summary>
        /// Turns one reference string into a destination, or returns null when it has no hyphen.
        /// </summary>
        private static WasteDestination ExtractWasteDestinationFromSupplierString(string reference)
        {
            // Expects "Location-FacilityNo". Example: "Site A-F12" gives Location "Site A" and
            // FacilityNo "F12". Only the first two parts are used. A string with no hyphen returns
            // null and is skipped.
            string[] references = reference.Split('-');
            if (references.Count() > 1)
            {
                return new WasteDestination { Location = references[0], FacilityNo = references[1] };
            }

            return null;
        }

        /// <summary>
        /// Licensed carriers seen in the split's rows, one per carrier code.
        /// </summary>
        public static List<WasteCarrier> GetWasteCarriers(List<WasteData> wasteData, SplitByItem splitByItem, ZalroniaDataContext dc)
        {
            // Rows without a licence number are dropped. A null splitByItem, or an unset flag,
            // disables that flag's condition.
            var carRef = wasteData.Where(data =>
                                            data.CarrierLicenseNo != null && data.CarrierLicenseNo != ""
                                            && (splitByItem == null || !splitByItem.ByCustOrderNo || (splitByItem.Value1 == "" ? data.CustOrderNo == null || data.CustOrderNo == "" : data.CustOrderNo == splitByItem.Value1))
                                            && (splitByItem == null || !splitByItem.ByAddressNo || data.AddressId == splitByItem.AddressId)
                                            && (splitByItem == null || !splitByItem.ByAddressCustOrderNo || (data.AddressId == splitByItem.AddressId && data.CustOrderNo == splitByItem.Value2))
                                            && (splitByItem == null || !splitByItem.ByAccountAddressCustOrderNo || (data.AccountId == splitByItem.AccountId && data.AddressId == splitByItem.AddressId && data.CustOrderNo == splitByItem.Value3))
                                            )
                                .Select(data => new WasteCarrier
                                {

                                    Code = data.CarrierCode,
                                    Name = data.CarrierName,
                                    RegistrationNo = data.CarrierLicenseNo,
                                    ExpiryDate = data.CarrierExpiryDate
                                });

            // One entry per carrier code. The first row seen for each code supplies the name,
            // licence and expiry.
            var groupCarRef = carRef.ToList().GroupBy(y => y.Code).Select(z => z.FirstOrDefault()).ToList();

            // Only for this company code setting, the suppliers with code "OWN" that are not
            // deleted are appended. They may repeat a code already in the list.
            if(groupCarRef != null && SettingsHelper.LoadSetting("companycode", dc).ToUpper() == "AWS")
            {
                // These supplier rows come straight from the database, so they skip the split and
                // licence filters and are appended after the grouped carriers.
                groupCarRef.AddRange((from own in dc.Suppliers where own.Code == "OWN" && own.Deleted == false select new WasteCarrier
                                {

                                    Code = own.Code,
                                    Name = own.Name,
                                    RegistrationNo = own.WasteCarriersId,
                                    ExpiryDate = own.WCIdExpiry
                                }).ToList());
            }


            // The list holds the grouped carriers in first-appearance order, followed by any
            // appended "OWN" suppliers.
            return groupCarRef;
        }
    }
}
