/*
 * Maps one row of dbo.Outlet to an object that LINQ to SQL can load, track and save. It has one
 * property per column, one EntitySet per child relation and one EntityRef per parent relation.
 * Each column setter skips equal values, raises PropertyChanging, writes the field and then raises
 * PropertyChanged, so a DataContext can record the original values before the first change. The
 * constructor gives every child set an attach callback and a detach callback that point the
 * child's reference back here. The five parent-reference setters keep the foreign key, the
 * reference and the parent's Outlets set in step. IsExternal and TrafficDirection are unmapped
 * values worked out from two flags and the linked activity code.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using Zalronia.Core.External;

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Each instance maps one row of dbo.Outlet. Every column is mapped with UpdateCheck.Never, so
	/// no column takes part in LINQ to SQL's optimistic concurrency check. An update writes its
	/// values regardless of what another user saved since the row was read.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Outlet")]
	public class Outlet : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name. Every PropertyChanging raised by this
		/// class carries no property name. LINQ to SQL only needs to hear that the entity is about
		/// to change, so no new args object is created per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Storage names this field in the Id mapping, so LINQ to SQL writes loaded and generated
		/// values straight into it without calling the setter, and no change events fire for them.
		/// The same holds for every field named by a Storage argument further down.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Mapped to NVarChar(50). The class itself does no length check, so a longer value is held
		/// here unchanged until the database sees it on submit.
		/// </summary>
		private string _Code;
		
		/// <summary>
		/// NVarChar(MAX), so the column sets no practical length limit on this text.
		/// </summary>
		private string _Name;
		
		/// <summary>
		/// A plain nullable key with no EntityRef in this class, so unlike LocationId its setter
		/// never throws.
		/// </summary>
		private System.Nullable<int> _ProductTypeId;
		
		/// <summary>
		/// Read by IsExternal together with _ExternalOutlet. The two flags are stored
		/// independently, and nothing in this class keeps them consistent with each other.
		/// </summary>
		private System.Nullable<bool> _Internal;
		
		/// <summary>
		/// Key that shares its meaning with _Location. Once _Location holds a loaded or assigned
		/// value, only the Location setter may change this field.
		/// </summary>
		private System.Nullable<int> _LocationId;
		
		/// <summary>
		/// Address1 to Address3, Town and Postcode are all NVarChar(MAX) text, and this class
		/// applies no checks or formatting to any of them.
		/// </summary>
		private string _Address1;
		
		private string _Address2;
		
		private string _Address3;
		
		private string _Town;
		
		private string _Postcode;
		
		/// <summary>
		/// Held as decimal rather than double, so a value such as 51.123456 is kept exactly as
		/// written until it reaches the column.
		/// </summary>
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		private string _CostCentre;
		
		/// <summary>
		/// Key behind _ActivityCode. TrafficDirection depends on the code that this key points to,
		/// not on the number itself.
		/// </summary>
		private System.Nullable<int> _ActivityId;
		
		private string _WasteCode;
		
		/// <summary>
		/// For IsExternal, a stored false and a null both leave this flag without effect, and the
		/// decision then rests on Internal.
		/// </summary>
		private System.Nullable<bool> _ExternalOutlet;
		
		/// <summary>
		/// Key behind _Supplier. The Supplier setter writes this field directly, so the key can
		/// change without any SupplierId changed event.
		/// </summary>
		private System.Nullable<int> _SupplierId;
		
		/// <summary>
		/// Key behind _Account. The association's ThisKey names CustomerAccountId, so assigning the
		/// Account property rewrites this field.
		/// </summary>
		private System.Nullable<int> _CustomerAccountId;
		
		private string _Telephone;
		
		/// <summary>
		/// The three nominal code fields hold NVarChar(50) text. The Cash variants further down are
		/// separate columns with their own values and shorter limits.
		/// </summary>
		private string _NominalAccountCode;
		
		private string _NominalCostCentreCode;
		
		private string _NominalDepartmentCode;
		
		/// <summary>
		/// Nullable int with no range check here, so zero, negative and null values are all stored
		/// as given.
		/// </summary>
		private System.Nullable<int> _WasteLevel;
		
		private string _InvoiceName;
		
		/// <summary>
		/// NVarChar(3), the narrowest text column on this row apart from the one-character Type.
		/// </summary>
		private string _TicketPrefix;
		
		/// <summary>
		/// Backs the Group property, whose column is written as [Group] in the mapping.
		/// </summary>
		private string _Group;
		
		/// <summary>
		/// Nullable int with no lookup in this class. Callers decide what each stored number
		/// selects.
		/// </summary>
		private System.Nullable<int> _TicketLayout;
		
		/// <summary>
		/// Non-nullable flags such as this one start false on a new instance, so an insert writes 0
		/// for each of them unless it is set first.
		/// </summary>
		private bool _IsDefaultActivity;
		
		private bool _IsDefaultSkipOrder;
		
		private bool _IsDefaultMaterialOrder;
		
		/// <summary>
		/// Stored flag only. Nothing in this class reads it, so the child sets and the computed
		/// properties behave the same for a row marked deleted.
		/// </summary>
		private bool _Deleted;
		
		/// <summary>
		/// Apart from its own setter, no code in this class assigns it, so callers must supply the
		/// value.
		/// </summary>
		private System.DateTime _Created;
		
		/// <summary>
		/// Only its setter assigns it. Changing another column does not update this value
		/// automatically.
		/// </summary>
		private System.DateTime _LastModified;
		
		/// <summary>
		/// Text with no link to any user entity in this class, filled only by callers.
		/// </summary>
		private string _LastModifiedUser;
		
		private bool _PushToHandheld;
		
		/// <summary>
		/// Nullable int behind the Order property. Null and zero are distinct values to the setter.
		/// </summary>
		private System.Nullable<int> _Order;
		
		/// <summary>
		/// First of three cash nominal fields, each limited to 25 characters by its column.
		/// </summary>
		private string _NominalAccountCodeCash;
		
		private string _NominalCostCentreCodeCash;
		
		private string _NominalDepartmentCodeCash;
		
		private string _LicenseIssuedBy;
		
		private bool _Taxable;
		
		private bool _IsDefaultWeighbridgeLocation;
		
		private bool _AsphaltProducts;
		
		private bool _IncludeOpsTippedAt;
		
		/// <summary>
		/// Nullable int kept beside _BatchTicketNoPreFix and _BatchTicketNoRequired. Nothing in
		/// this class increments or checks it.
		/// </summary>
		private System.Nullable<int> _BatchTicketNo;
		
		private string _BatchTicketNoPreFix;
		
		private bool _BatchTicketNoRequired;
		
		/// <summary>
		/// Starts as null on a new instance, because string fields have no other default.
		/// </summary>
		private string _Type;

		private bool _MobileSite;
		
		private bool _RestrictWeighbridgeProductSelection;
		
		private System.Nullable<int> _FacilityTypeId;
		
		/// <summary>
		/// Maps a Bit NOT NULL column, so it holds only true or false.
		/// </summary>
		private bool _EARegionalTypeId;
		
		private bool _IncludeOpsMaterialSwitch;
		
		/// <summary>
		/// Key behind _Company. It can be set directly only while _Company is still unloaded and
		/// unassigned.
		/// </summary>
		private System.Nullable<int> _CompanyId;
		
		private string _Plant;
		
		private string _WeighbridgeQuestionnaireId;
		
		private bool _PortalEnabled;
		
		/// <summary>
		/// Nullable int with no EntityRef in this class, so setting it never throws.
		/// </summary>
		private System.Nullable<int> _ExternalSystemId;
		
		private string _OutletNo;
		
		private string _ExternalRef1;
		
		private string _ExternalRef2;
		
		private string _ExternalRef3;
		
		private bool _IsDefaultActionEventForSkipOrder;

		private bool _RestrictWeighbridgeProductSelectionExcludeActivity;

		private string _CreatedBy;

		private string _ThirdPartyContractNo;

		private bool _IsDefaultRMCOrder;
		
		private bool _DoNotEverRequireOutboundWeightsOnAHandheld;
		
		private bool _IsLandfill;
		
		private string _LandfillTaxRegNo;
		
		/// <summary>
		/// Held as a string of up to 50 characters, not as a date type.
		/// </summary>
		private string _LandfillTaxRegNoIssueDate;
		
		private bool _AcceptHazardousWaste;
		
		private string _InvoicePrefix;
		
		private bool _IsDefaultHazOrder;
		
		private bool _SendOutboundLoadingLists;
		
		private string _Fax;
		
		private string _ContactEmail;
		
		/// <summary>
		/// Nullable bool, so it has three states: true, false and not set.
		/// </summary>
		private System.Nullable<bool> _AllowStockProcessing;
		
		/// <summary>
		/// Created once in the constructor and never replaced. The Batches setter only changes its
		/// contents through Assign.
		/// </summary>
		private EntitySet<Batch> _Batches;
		
		private EntitySet<TaxExcemptionCertificate> _TaxExcemptionCertificates;
		
		private EntitySet<ZoneRate> _ZoneRates;
		
		private EntitySet<BatchTicket> _BatchTickets;
		
		/// <summary>
		/// A second set of BatchTicket, separate from _BatchTickets. A ticket whose OutletId and
		/// MerchFromOutletId both match this site's Id belongs to both sets.
		/// </summary>
		private EntitySet<BatchTicket> _BatchTickets1;
		
		private EntitySet<PriceUpdateRun> _PriceUpdateRuns;
		
		private EntitySet<Price> _Prices;
		
		private EntitySet<SkipOrderCharge> _SkipOrderCharges;
		
		private EntitySet<OutletPostcode> _OutletPostcodes;
		
		private EntitySet<AddressHaulageRate> _AddressHaulageRates;
		
		/// <summary>
		/// Holds the products whose DefaultOutletId is this site's Id.
		/// </summary>
		private EntitySet<Product> _Products;

		private EntitySet<MaterialJob> _MaterialJobs;

		/// <summary>
		/// A second MaterialJob set, for the TippOutletId relation. A job whose two keys both match
		/// this site appears in both sets.
		/// </summary>
		private EntitySet<MaterialJob> _MaterialJobs1;

		private EntitySet<TradeContractItem> _TradeContractItems;
		
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		private EntitySet<QuoteItem> _QuoteItems;
		
		private EntitySet<SkipOrder> _SkipOrders;
		
		/// <summary>
		/// Keyed on TippOutletId, unlike _SkipOrders, which uses OutletId.
		/// </summary>
		private EntitySet<SkipJob> _SkipJobs;
		
		private EntitySet<StockLog> _StockLogs;
		
		private EntitySet<OutletComponent> _OutletComponents;
		
		private EntitySet<DocRunTracker> _DocRunTrackers;
		
		private EntitySet<OutletWasteRatio> _OutletWasteRatios;
		
		private EntitySet<TradeDisposal> _TradeDisposals;
		
		private EntitySet<WeighbridgeContract> _WeighbridgeContracts;
		
		private EntitySet<QuotePriceItem> _QuotePriceItems;
		
		private EntitySet<OutletProduct> _OutletProducts;
		
		private EntitySet<RoundTemplate> _RoundTemplates;
		
		private EntitySet<LoadingPoint> _LoadingPoints;
		
		private EntitySet<WeighbridgeTemplate> _WeighbridgeTemplates;

		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;
		
		private EntitySet<RMCWaterCementRatio> _RMCWaterCementRatios;
		
		private EntitySet<RMCNewtonStrengthChart> _RMCNewtonStrengthCharts;
		
		private EntitySet<WasteActivity> _WasteActivities;
		
		private EntitySet<OutletPreTreatment> _OutletPreTreatments;
		
		private EntitySet<AddressOutletZone> _AddressOutletZones;
		
		private EntitySet<RoyaltyPercentage> _RoyaltyPercentages;
		
		private EntitySet<AddressOutletProductCompany> _AddressOutletProductCompanies;
		
		private EntitySet<RMCBatchBook> _RMCBatchBooks;
		
		private EntitySet<RMCOrder> _RMCOrders;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private EntitySet<RMCJob> _RMCJobs;

		/// <summary>
		/// A second RMCJob set, for the TippOutletId relation, kept apart from _RMCJobs.
		/// </summary>
		private EntitySet<RMCJob> _RMCJobs1;

		private EntitySet<OutletLicence> _OutletLicences;

		private EntitySet<BayOutlet> _BayOutlets;

		private EntitySet<BatchPlant> _BatchPlants;

		private EntitySet<BatchPlantOutlet> _BatchPlantOutlets;
		
		private EntitySet<SmartWasteWasteDestination> _SmartWasteWasteDestinations;
		
		private EntitySet<MaterialOrder> _MaterialOrders;
		
		private EntitySet<AddressOutlet> _AddressOutlets;
		
		private EntitySet<VehicleGreyList> _VehicleGreyLists;
		
		private EntitySet<SolderiaJob> _SolderiaJobs;
		
		private EntitySet<EALocationOutlet> _EALocationOutlets;
		
		private EntitySet<HazOrderItem> _HazOrderItems;
		
		private EntitySet<HazJobWasteStreamOffShore> _HazJobWasteStreamOffShores;

		/// <summary>
		/// Last of the child sets. Each one has a matching attach and detach method at the end of
		/// the class.
		/// </summary>
		private EntitySet<ProductCharge> _ProductCharges;
		
		/// <summary>
		/// Reference to the parent company. It starts as the default struct and is changed only
		/// through the Company property.
		/// </summary>
		private EntityRef<Company> _Company;

		/// <summary>
		/// Keyed on CustomerAccountId, so it and that field must agree.
		/// </summary>
		private EntityRef<Account> _Account;

		private EntityRef<Location> _Location;

		private EntityRef<Supplier> _Supplier;

		/// <summary>
		/// Read by TrafficDirection through the ActivityCode property.
		/// </summary>
		private EntityRef<ActivityCode> _ActivityCode;

		/// <summary>
		/// A site counts as external when ExternalOutlet is explicitly true or Internal is
		/// explicitly false. The two nullable flags are checked independently, and a null in either
		/// one never makes the site external by itself. Examples: ExternalOutlet null and Internal
		/// false gives true. Both null gives false. ExternalOutlet false and Internal true gives
		/// false. ExternalOutlet false and Internal false gives true, because the Internal test
		/// alone is enough.
		/// </summary>
		public bool IsExternal
        {
            // Reads both flags through their properties, which only return fields, so this getter
            // raises no events and runs no query.
            get
            {
				// Starts as false, so a row with neither flag set is treated as not external.
				bool _returnBool = false;

				// Lifted comparisons on bool? are false when the value is null. So "== true"
				// matches only a stored 1 and "== false" matches only a stored 0.
				if (ExternalOutlet == true || Internal == false)
				{
					_returnBool = true;
				}

				// Not mapped to a column, so LINQ to SQL cannot translate it inside a query. It
				// works only on loaded objects.
				return _returnBool;
            }
        }

		/// <summary>
		/// Works out the direction from the linked ActivityCode's Code. Only the codes "I" and "W"
		/// give Inbound. Any other code, or no linked ActivityCode, returns whatever a newly
		/// constructed TrafficDirection holds.
		/// </summary>
		public TrafficDirection TrafficDirection
		{
			// Builds its result on every read and caches nothing, so a changed ActivityCode shows
			// on the next read.
			get
			{
				// This is the result whenever the activity code does not match, including when
				// ActivityId is null.
				TrafficDirection _direction = new TrafficDirection();

				// Reading ActivityCode goes through the EntityRef. On an entity attached to a
				// DataContext with deferred loading, this can run a query the first time it is
				// read.
				if (ActivityCode != null)
				{
					// The comparison ignores surrounding whitespace and case. " w " and "i" both
					// give Inbound, but "IW" does not. A loaded ActivityCode is assumed to have a
					// non-null Code, because Trim is called on it directly.
					if (ActivityCode.Code.Trim().ToUpper() == "I" || ActivityCode.Code.Trim().ToUpper() == "W")
					{
						// This is the only branch that changes the result from its default.
						_direction = TrafficDirection.Inbound;
					}
				}

				// Unmapped like IsExternal, so it cannot appear in a query that LINQ to SQL
				// translates to SQL.
				return _direction;
			}
		}
			
		/// <summary>
		/// Sets every child collection up with attach and detach callbacks, so adding or removing a
		/// child also sets that child's reference back to this site. The collections are therefore
		/// never null on a new instance.
		/// </summary>
		public Outlet()
		{
			// EntitySet calls the first callback when an item is added and the second when one is
			// removed.
			this._Batches = new EntitySet<Batch>(new Action<Batch>(this.attach_Batches), new Action<Batch>(this.detach_Batches));
			// Every set built below takes the same two-callback form. Without the callbacks,
			// children added to a set would not get their reference back to this site.
			this._TaxExcemptionCertificates = new EntitySet<TaxExcemptionCertificate>(new Action<TaxExcemptionCertificate>(this.attach_TaxExcemptionCertificates), new Action<TaxExcemptionCertificate>(this.detach_TaxExcemptionCertificates));
			this._ZoneRates = new EntitySet<ZoneRate>(new Action<ZoneRate>(this.attach_ZoneRates), new Action<ZoneRate>(this.detach_ZoneRates));
			this._BatchTickets = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets), new Action<BatchTicket>(this.detach_BatchTickets));
			// Takes the BatchTickets1 callbacks, which write Outlet1. Swapping them with the line
			// above would mix up the OutletId and MerchFromOutletId relations.
			this._BatchTickets1 = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets1), new Action<BatchTicket>(this.detach_BatchTickets1));
			this._PriceUpdateRuns = new EntitySet<PriceUpdateRun>(new Action<PriceUpdateRun>(this.attach_PriceUpdateRuns), new Action<PriceUpdateRun>(this.detach_PriceUpdateRuns));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._SkipOrderCharges = new EntitySet<SkipOrderCharge>(new Action<SkipOrderCharge>(this.attach_SkipOrderCharges), new Action<SkipOrderCharge>(this.detach_SkipOrderCharges));
			this._OutletPostcodes = new EntitySet<OutletPostcode>(new Action<OutletPostcode>(this.attach_OutletPostcodes), new Action<OutletPostcode>(this.detach_OutletPostcodes));
			this._AddressHaulageRates = new EntitySet<AddressHaulageRate>(new Action<AddressHaulageRate>(this.attach_AddressHaulageRates), new Action<AddressHaulageRate>(this.detach_AddressHaulageRates));
			// Products are joined on DefaultOutletId, yet these callbacks still set the product's
			// Outlet reference.
			this._Products = new EntitySet<Product>(new Action<Product>(this.attach_Products), new Action<Product>(this.detach_Products));
			this._MaterialJobs = new EntitySet<MaterialJob>(new Action<MaterialJob>(this.attach_MaterialJobs), new Action<MaterialJob>(this.detach_MaterialJobs));
			// The second MaterialJob set has its own callbacks, which write Outlet1 rather than
			// Outlet.
			this._MaterialJobs1 = new EntitySet<MaterialJob>(new Action<MaterialJob>(this.attach_MaterialJobs1), new Action<MaterialJob>(this.detach_MaterialJobs1));
			this._TradeContractItems = new EntitySet<TradeContractItem>(new Action<TradeContractItem>(this.attach_TradeContractItems), new Action<TradeContractItem>(this.detach_TradeContractItems));
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._QuoteItems = new EntitySet<QuoteItem>(new Action<QuoteItem>(this.attach_QuoteItems), new Action<QuoteItem>(this.detach_QuoteItems));
			this._SkipOrders = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders), new Action<SkipOrder>(this.detach_SkipOrders));
			this._SkipJobs = new EntitySet<SkipJob>(new Action<SkipJob>(this.attach_SkipJobs), new Action<SkipJob>(this.detach_SkipJobs));
			this._StockLogs = new EntitySet<StockLog>(new Action<StockLog>(this.attach_StockLogs), new Action<StockLog>(this.detach_StockLogs));
			this._OutletComponents = new EntitySet<OutletComponent>(new Action<OutletComponent>(this.attach_OutletComponents), new Action<OutletComponent>(this.detach_OutletComponents));
			this._DocRunTrackers = new EntitySet<DocRunTracker>(new Action<DocRunTracker>(this.attach_DocRunTrackers), new Action<DocRunTracker>(this.detach_DocRunTrackers));
			this._OutletWasteRatios = new EntitySet<OutletWasteRatio>(new Action<OutletWasteRatio>(this.attach_OutletWasteRatios), new Action<OutletWasteRatio>(this.detach_OutletWasteRatios));
			// TradeDisposals are joined on DisposalOutletId, and their callbacks write the
			// disposal's Outlet reference.
			this._TradeDisposals = new EntitySet<TradeDisposal>(new Action<TradeDisposal>(this.attach_TradeDisposals), new Action<TradeDisposal>(this.detach_TradeDisposals));
			this._WeighbridgeContracts = new EntitySet<WeighbridgeContract>(new Action<WeighbridgeContract>(this.attach_WeighbridgeContracts), new Action<WeighbridgeContract>(this.detach_WeighbridgeContracts));
			this._QuotePriceItems = new EntitySet<QuotePriceItem>(new Action<QuotePriceItem>(this.attach_QuotePriceItems), new Action<QuotePriceItem>(this.detach_QuotePriceItems));
			this._OutletProducts = new EntitySet<OutletProduct>(new Action<OutletProduct>(this.attach_OutletProducts), new Action<OutletProduct>(this.detach_OutletProducts));
			this._RoundTemplates = new EntitySet<RoundTemplate>(new Action<RoundTemplate>(this.attach_RoundTemplates), new Action<RoundTemplate>(this.detach_RoundTemplates));
			this._LoadingPoints = new EntitySet<LoadingPoint>(new Action<LoadingPoint>(this.attach_LoadingPoints), new Action<LoadingPoint>(this.detach_LoadingPoints));
			this._WeighbridgeTemplates = new EntitySet<WeighbridgeTemplate>(new Action<WeighbridgeTemplate>(this.attach_WeighbridgeTemplates), new Action<WeighbridgeTemplate>(this.detach_WeighbridgeTemplates));
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
			this._RMCWaterCementRatios = new EntitySet<RMCWaterCementRatio>(new Action<RMCWaterCementRatio>(this.attach_RMCWaterCementRatios), new Action<RMCWaterCementRatio>(this.detach_RMCWaterCementRatios));
			this._RMCNewtonStrengthCharts = new EntitySet<RMCNewtonStrengthChart>(new Action<RMCNewtonStrengthChart>(this.attach_RMCNewtonStrengthCharts), new Action<RMCNewtonStrengthChart>(this.detach_RMCNewtonStrengthCharts));
			this._WasteActivities = new EntitySet<WasteActivity>(new Action<WasteActivity>(this.attach_WasteActivities), new Action<WasteActivity>(this.detach_WasteActivities));
			this._OutletPreTreatments = new EntitySet<OutletPreTreatment>(new Action<OutletPreTreatment>(this.attach_OutletPreTreatments), new Action<OutletPreTreatment>(this.detach_OutletPreTreatments));
			this._AddressOutletZones = new EntitySet<AddressOutletZone>(new Action<AddressOutletZone>(this.attach_AddressOutletZones), new Action<AddressOutletZone>(this.detach_AddressOutletZones));
			this._RoyaltyPercentages = new EntitySet<RoyaltyPercentage>(new Action<RoyaltyPercentage>(this.attach_RoyaltyPercentages), new Action<RoyaltyPercentage>(this.detach_RoyaltyPercentages));
			this._AddressOutletProductCompanies = new EntitySet<AddressOutletProductCompany>(new Action<AddressOutletProductCompany>(this.attach_AddressOutletProductCompanies), new Action<AddressOutletProductCompany>(this.detach_AddressOutletProductCompanies));
			this._RMCBatchBooks = new EntitySet<RMCBatchBook>(new Action<RMCBatchBook>(this.attach_RMCBatchBooks), new Action<RMCBatchBook>(this.detach_RMCBatchBooks));
			this._RMCOrders = new EntitySet<RMCOrder>(new Action<RMCOrder>(this.attach_RMCOrders), new Action<RMCOrder>(this.detach_RMCOrders));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._RMCJobs = new EntitySet<RMCJob>(new Action<RMCJob>(this.attach_RMCJobs), new Action<RMCJob>(this.detach_RMCJobs));
			// The RMCJobs1 callbacks write Outlet1, which keeps these jobs apart from those in
			// RMCJobs.
			this._RMCJobs1 = new EntitySet<RMCJob>(new Action<RMCJob>(this.attach_RMCJobs1), new Action<RMCJob>(this.detach_RMCJobs1));
			this._OutletLicences = new EntitySet<OutletLicence>(new Action<OutletLicence>(this.attach_OutletLicences), new Action<OutletLicence>(this.detach_OutletLicences));
			this._BayOutlets = new EntitySet<BayOutlet>(new Action<BayOutlet>(this.attach_BayOutlets), new Action<BayOutlet>(this.detach_BayOutlets));
			this._BatchPlants = new EntitySet<BatchPlant>(new Action<BatchPlant>(this.attach_BatchPlants), new Action<BatchPlant>(this.detach_BatchPlants));
			this._BatchPlantOutlets = new EntitySet<BatchPlantOutlet>(new Action<BatchPlantOutlet>(this.attach_BatchPlantOutlets), new Action<BatchPlantOutlet>(this.detach_BatchPlantOutlets));
			this._SmartWasteWasteDestinations = new EntitySet<SmartWasteWasteDestination>(new Action<SmartWasteWasteDestination>(this.attach_SmartWasteWasteDestinations), new Action<SmartWasteWasteDestination>(this.detach_SmartWasteWasteDestinations));
			this._MaterialOrders = new EntitySet<MaterialOrder>(new Action<MaterialOrder>(this.attach_MaterialOrders), new Action<MaterialOrder>(this.detach_MaterialOrders));
			this._AddressOutlets = new EntitySet<AddressOutlet>(new Action<AddressOutlet>(this.attach_AddressOutlets), new Action<AddressOutlet>(this.detach_AddressOutlets));
			this._VehicleGreyLists = new EntitySet<VehicleGreyList>(new Action<VehicleGreyList>(this.attach_VehicleGreyLists), new Action<VehicleGreyList>(this.detach_VehicleGreyLists));
			this._SolderiaJobs = new EntitySet<SolderiaJob>(new Action<SolderiaJob>(this.attach_SolderiaJobs), new Action<SolderiaJob>(this.detach_SolderiaJobs));
			this._EALocationOutlets = new EntitySet<EALocationOutlet>(new Action<EALocationOutlet>(this.attach_EALocationOutlets), new Action<EALocationOutlet>(this.detach_EALocationOutlets));
			this._HazOrderItems = new EntitySet<HazOrderItem>(new Action<HazOrderItem>(this.attach_HazOrderItems), new Action<HazOrderItem>(this.detach_HazOrderItems));
			this._HazJobWasteStreamOffShores = new EntitySet<HazJobWasteStreamOffShore>(new Action<HazJobWasteStreamOffShore>(this.attach_HazJobWasteStreamOffShores), new Action<HazJobWasteStreamOffShore>(this.detach_HazJobWasteStreamOffShores));
			// After this line every child set is non-null and empty. Nothing is loaded until a
			// DataContext gives the sets a source.
			this._ProductCharges = new EntitySet<ProductCharge>(new Action<ProductCharge>(this.attach_ProductCharges), new Action<ProductCharge>(this.detach_ProductCharges));
			// A default EntityRef has neither loaded nor been assigned a value. The key setters
			// rely on this to allow raw key changes on a new instance.
			this._Company = default(EntityRef<Company>);
			this._Account = default(EntityRef<Account>);
			this._Location = default(EntityRef<Location>);
			this._Supplier = default(EntityRef<Supplier>);
			// Until ActivityCode is read or assigned, ActivityId can still be set directly without
			// an exception.
			this._ActivityCode = default(EntityRef<ActivityCode>);
		}
		
		/// <summary>
		/// The database generates the key on insert. AutoSync.OnInsert reads it back after
		/// SubmitChanges, and until then a new instance has Id 0. UpdateCheck.Never keeps the key
		/// out of update conditions.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// The equality test means assigning the current value raises no events. The entity
				// is not marked as changed in that case.
				if ((this._Id != value))
				{
					// Must come before the field write, so the original value is captured first.
					this.SendPropertyChanging();
					this._Id = value;
					// The name passed here is a literal string. Renaming the property without
					// changing this string would leave listeners with the old name. The same
					// applies to every setter in the class.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				// string != compares by value and case. So "ab" over "AB" is a change, while an
				// equal string held in a different instance is not.
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				// null and "" are unequal to this test, so switching between them raises both
				// events.
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductTypeId
		{
			get
			{
				return this._ProductTypeId;
			}
			set
			{
				// Lifted != on int?: null to 5 and 5 to null are changes, but null to null is not.
				if ((this._ProductTypeId != value))
				{
					this.SendPropertyChanging();
					this._ProductTypeId = value;
					this.SendPropertyChanged("ProductTypeId");
				}
			}
		}
		
		/// <summary>
		/// Nullable, and IsExternal treats null here differently from false. Only an explicit false
		/// makes the site external.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Internal", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Internal
		{
			get
			{
				return this._Internal;
			}
			set
			{
				// Changing null to false counts as a change. When ExternalOutlet is not true, it
				// also flips IsExternal from false to true.
				if ((this._Internal != value))
				{
					this.SendPropertyChanging();
					this._Internal = value;
					// No event names IsExternal, so views bound to that value need their own
					// refresh after this fires.
					this.SendPropertyChanged("Internal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					// Once the Location reference has been loaded or assigned, the raw key can no
					// longer be changed here. Change the Location property instead. This keeps
					// LocationId and Location from pointing at different rows.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						// Thrown before SendPropertyChanging, so a refused write leaves the field
						// unchanged and nothing is reported to the tracker.
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address1
		{
			get
			{
				return this._Address1;
			}
			set
			{
				if ((this._Address1 != value))
				{
					this.SendPropertyChanging();
					this._Address1 = value;
					this.SendPropertyChanged("Address1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address2
		{
			get
			{
				return this._Address2;
			}
			set
			{
				if ((this._Address2 != value))
				{
					this.SendPropertyChanging();
					this._Address2 = value;
					this.SendPropertyChanged("Address2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address3
		{
			get
			{
				return this._Address3;
			}
			set
			{
				if ((this._Address3 != value))
				{
					this.SendPropertyChanging();
					this._Address3 = value;
					this.SendPropertyChanged("Address3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Town", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Town
		{
			get
			{
				return this._Town;
			}
			set
			{
				if ((this._Town != value))
				{
					this.SendPropertyChanging();
					this._Town = value;
					this.SendPropertyChanged("Town");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				// The value is stored exactly as given, with no trimming or case change, spaces
				// included.
				if ((this._Postcode != value))
				{
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
				}
			}
		}
		
		/// <summary>
		/// Decimal(9,6) leaves three digits before the point and six after. A value such as
		/// 51.123456 fits, but a number of 1000 or more does not fit the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Latitude", DbType="Decimal(9,6)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Latitude
		{
			get
			{
				return this._Latitude;
			}
			set
			{
				// decimal compares numerically, so writing 51.100000 over 51.1 is not a change
				// even though the scale differs.
				if ((this._Latitude != value))
				{
					this.SendPropertyChanging();
					this._Latitude = value;
					this.SendPropertyChanged("Latitude");
				}
			}
		}
		
		/// <summary>
		/// Same Decimal(9,6) limits as Latitude.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Longitude", DbType="Decimal(9,6)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Longitude
		{
			get
			{
				return this._Longitude;
			}
			set
			{
				// Same numeric test as Latitude: -0.5 and -0.500000 count as equal and raise
				// nothing.
				if ((this._Longitude != value))
				{
					this.SendPropertyChanging();
					this._Longitude = value;
					this.SendPropertyChanged("Longitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CostCentre", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CostCentre
		{
			get
			{
				return this._CostCentre;
			}
			set
			{
				if ((this._CostCentre != value))
				{
					this.SendPropertyChanging();
					this._CostCentre = value;
					this.SendPropertyChanged("CostCentre");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ActivityId
		{
			get
			{
				return this._ActivityId;
			}
			set
			{
				if ((this._ActivityId != value))
				{
					// Same rule as LocationId. After ActivityCode has been loaded or assigned, set
					// ActivityCode instead of ActivityId. Writing the same value does not throw,
					// because the equality check comes first.
					if (this._ActivityCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ActivityId = value;
					// Only the key is reported here. No event names ActivityCode or
					// TrafficDirection on this path.
					this.SendPropertyChanged("ActivityId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteCode", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string WasteCode
		{
			get
			{
				return this._WasteCode;
			}
			set
			{
				if ((this._WasteCode != value))
				{
					this.SendPropertyChanging();
					this._WasteCode = value;
					this.SendPropertyChanged("WasteCode");
				}
			}
		}
		
		/// <summary>
		/// Nullable. Only an explicit true makes IsExternal return true.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalOutlet", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> ExternalOutlet
		{
			get
			{
				return this._ExternalOutlet;
			}
			set
			{
				// Changing false to null raises both events but leaves IsExternal as it was,
				// because neither value counts as true.
				if ((this._ExternalOutlet != value))
				{
					this.SendPropertyChanging();
					this._ExternalOutlet = value;
					this.SendPropertyChanged("ExternalOutlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierId
		{
			get
			{
				return this._SupplierId;
			}
			set
			{
				if ((this._SupplierId != value))
				{
					// Same rule: once Supplier is loaded or assigned, change the supplier through
					// Supplier.
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SupplierId = value;
					// Raised only for SupplierId. Anything bound to Supplier gets no event from
					// this path.
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerAccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CustomerAccountId
		{
			get
			{
				return this._CustomerAccountId;
			}
			set
			{
				if ((this._CustomerAccountId != value))
				{
					// Same rule for the Account reference, which is keyed on this column.
					if (this._Account.HasLoadedOrAssignedValue)
					{
						// Same exception type as the other key setters. A caller that meets it has
						// to change the account through Account instead.
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CustomerAccountId = value;
					this.SendPropertyChanged("CustomerAccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Telephone", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Telephone
		{
			get
			{
				return this._Telephone;
			}
			set
			{
				if ((this._Telephone != value))
				{
					this.SendPropertyChanging();
					this._Telephone = value;
					this.SendPropertyChanged("Telephone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalAccountCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string NominalAccountCode
		{
			get
			{
				return this._NominalAccountCode;
			}
			set
			{
				if ((this._NominalAccountCode != value))
				{
					this.SendPropertyChanging();
					this._NominalAccountCode = value;
					this.SendPropertyChanged("NominalAccountCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalCostCentreCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string NominalCostCentreCode
		{
			get
			{
				return this._NominalCostCentreCode;
			}
			set
			{
				if ((this._NominalCostCentreCode != value))
				{
					this.SendPropertyChanging();
					this._NominalCostCentreCode = value;
					this.SendPropertyChanged("NominalCostCentreCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalDepartmentCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string NominalDepartmentCode
		{
			get
			{
				return this._NominalDepartmentCode;
			}
			set
			{
				if ((this._NominalDepartmentCode != value))
				{
					this.SendPropertyChanging();
					this._NominalDepartmentCode = value;
					this.SendPropertyChanged("NominalDepartmentCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteLevel", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteLevel
		{
			get
			{
				return this._WasteLevel;
			}
			set
			{
				if ((this._WasteLevel != value))
				{
					this.SendPropertyChanging();
					this._WasteLevel = value;
					this.SendPropertyChanged("WasteLevel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceName", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string InvoiceName
		{
			get
			{
				return this._InvoiceName;
			}
			set
			{
				if ((this._InvoiceName != value))
				{
					this.SendPropertyChanging();
					this._InvoiceName = value;
					this.SendPropertyChanged("InvoiceName");
				}
			}
		}
		
		/// <summary>
		/// The column holds at most three characters, and a longer prefix will not fit the column
		/// on submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketPrefix", DbType="NVarChar(3)", UpdateCheck=UpdateCheck.Never)]
		public string TicketPrefix
		{
			get
			{
				return this._TicketPrefix;
			}
			set
			{
				// Length is not checked here. A four-character value is accepted by the setter and
				// raises both events.
				if ((this._TicketPrefix != value))
				{
					this.SendPropertyChanging();
					this._TicketPrefix = value;
					this.SendPropertyChanged("TicketPrefix");
				}
			}
		}
		
		/// <summary>
		/// Group is a reserved word in SQL, so the column name is bracketed to keep the generated
		/// SQL valid.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Group]", Storage="_Group", DbType="NVarChar(20)", UpdateCheck=UpdateCheck.Never)]
		public string Group
		{
			get
			{
				return this._Group;
			}
			set
			{
				if ((this._Group != value))
				{
					this.SendPropertyChanging();
					this._Group = value;
					// The event carries the property name Group, not the bracketed column name
					// from the mapping.
					this.SendPropertyChanged("Group");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketLayout", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TicketLayout
		{
			get
			{
				return this._TicketLayout;
			}
			set
			{
				if ((this._TicketLayout != value))
				{
					this.SendPropertyChanging();
					this._TicketLayout = value;
					this.SendPropertyChanged("TicketLayout");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDefaultActivity", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsDefaultActivity
		{
			get
			{
				return this._IsDefaultActivity;
			}
			set
			{
				// bool != is an exact test. Setting true twice raises events only the first time.
				if ((this._IsDefaultActivity != value))
				{
					this.SendPropertyChanging();
					this._IsDefaultActivity = value;
					this.SendPropertyChanged("IsDefaultActivity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDefaultSkipOrder", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsDefaultSkipOrder
		{
			get
			{
				return this._IsDefaultSkipOrder;
			}
			set
			{
				if ((this._IsDefaultSkipOrder != value))
				{
					this.SendPropertyChanging();
					this._IsDefaultSkipOrder = value;
					this.SendPropertyChanged("IsDefaultSkipOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDefaultMaterialOrder", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsDefaultMaterialOrder
		{
			get
			{
				return this._IsDefaultMaterialOrder;
			}
			set
			{
				if ((this._IsDefaultMaterialOrder != value))
				{
					this.SendPropertyChanging();
					this._IsDefaultMaterialOrder = value;
					this.SendPropertyChanged("IsDefaultMaterialOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Deleted
		{
			get
			{
				return this._Deleted;
			}
			set
			{
				if ((this._Deleted != value))
				{
					// Setting Deleted changes only this field. The row stays in its parents' sets,
					// and its own child sets keep their items.
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL and a non-nullable DateTime. A new instance holds DateTime.MinValue, which is
		/// below the earliest value SQL datetime accepts, so this must be set before insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				// DateTime != compares ticks only. A value that differs only in Kind counts as
				// equal and raises nothing.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		/// <summary>
		/// Same rule as Created: set it before insert, or the default DateTime.MinValue will not
		/// fit a SQL datetime column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				// Other setters do not touch this field. Changing any other column leaves
				// LastModified as it was unless the caller writes it too.
				if ((this._LastModified != value))
				{
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PushToHandheld", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PushToHandheld
		{
			get
			{
				return this._PushToHandheld;
			}
			set
			{
				if ((this._PushToHandheld != value))
				{
					this.SendPropertyChanging();
					this._PushToHandheld = value;
					this.SendPropertyChanged("PushToHandheld");
				}
			}
		}
		
		/// <summary>
		/// Order is a reserved word in SQL, so the column name is bracketed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Order]", Storage="_Order", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				if ((this._Order != value))
				{
					this.SendPropertyChanging();
					this._Order = value;
					// The event names Order. The bracketed [Order] appears only in the column
					// mapping.
					this.SendPropertyChanged("Order");
				}
			}
		}
		
		/// <summary>
		/// The cash nominal codes allow 25 characters. The matching non-cash codes allow 50.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalAccountCodeCash", DbType="NVarChar(25)", UpdateCheck=UpdateCheck.Never)]
		public string NominalAccountCodeCash
		{
			get
			{
				return this._NominalAccountCodeCash;
			}
			set
			{
				if ((this._NominalAccountCodeCash != value))
				{
					this.SendPropertyChanging();
					this._NominalAccountCodeCash = value;
					this.SendPropertyChanged("NominalAccountCodeCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalCostCentreCodeCash", DbType="NVarChar(25)", UpdateCheck=UpdateCheck.Never)]
		public string NominalCostCentreCodeCash
		{
			get
			{
				return this._NominalCostCentreCodeCash;
			}
			set
			{
				if ((this._NominalCostCentreCodeCash != value))
				{
					this.SendPropertyChanging();
					this._NominalCostCentreCodeCash = value;
					this.SendPropertyChanged("NominalCostCentreCodeCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalDepartmentCodeCash", DbType="NVarChar(25)", UpdateCheck=UpdateCheck.Never)]
		public string NominalDepartmentCodeCash
		{
			get
			{
				return this._NominalDepartmentCodeCash;
			}
			set
			{
				if ((this._NominalDepartmentCodeCash != value))
				{
					this.SendPropertyChanging();
					this._NominalDepartmentCodeCash = value;
					this.SendPropertyChanged("NominalDepartmentCodeCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenseIssuedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LicenseIssuedBy
		{
			get
			{
				return this._LicenseIssuedBy;
			}
			set
			{
				if ((this._LicenseIssuedBy != value))
				{
					this.SendPropertyChanging();
					this._LicenseIssuedBy = value;
					this.SendPropertyChanged("LicenseIssuedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Taxable", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Taxable
		{
			get
			{
				return this._Taxable;
			}
			set
			{
				if ((this._Taxable != value))
				{
					this.SendPropertyChanging();
					this._Taxable = value;
					this.SendPropertyChanged("Taxable");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDefaultWeighbridgeLocation", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsDefaultWeighbridgeLocation
		{
			get
			{
				return this._IsDefaultWeighbridgeLocation;
			}
			set
			{
				if ((this._IsDefaultWeighbridgeLocation != value))
				{
					this.SendPropertyChanging();
					this._IsDefaultWeighbridgeLocation = value;
					this.SendPropertyChanged("IsDefaultWeighbridgeLocation");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AsphaltProducts", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AsphaltProducts
		{
			get
			{
				return this._AsphaltProducts;
			}
			set
			{
				if ((this._AsphaltProducts != value))
				{
					this.SendPropertyChanging();
					this._AsphaltProducts = value;
					this.SendPropertyChanged("AsphaltProducts");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeOpsTippedAt", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IncludeOpsTippedAt
		{
			get
			{
				return this._IncludeOpsTippedAt;
			}
			set
			{
				if ((this._IncludeOpsTippedAt != value))
				{
					this.SendPropertyChanging();
					this._IncludeOpsTippedAt = value;
					this.SendPropertyChanged("IncludeOpsTippedAt");
				}
			}
		}
		
		/// <summary>
		/// Nullable number. It is held alongside BatchTicketNoPreFix and BatchTicketNoRequired, and
		/// this class does not combine them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchTicketNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BatchTicketNo
		{
			get
			{
				return this._BatchTicketNo;
			}
			set
			{
				// Any int is accepted here, negative ones included. Nothing keeps it in step with
				// BatchTicketNoRequired.
				if ((this._BatchTicketNo != value))
				{
					this.SendPropertyChanging();
					this._BatchTicketNo = value;
					this.SendPropertyChanged("BatchTicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchTicketNoPreFix", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string BatchTicketNoPreFix
		{
			get
			{
				return this._BatchTicketNoPreFix;
			}
			set
			{
				if ((this._BatchTicketNoPreFix != value))
				{
					this.SendPropertyChanging();
					this._BatchTicketNoPreFix = value;
					this.SendPropertyChanged("BatchTicketNoPreFix");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchTicketNoRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool BatchTicketNoRequired
		{
			get
			{
				return this._BatchTicketNoRequired;
			}
			set
			{
				if ((this._BatchTicketNoRequired != value))
				{
					this.SendPropertyChanging();
					this._BatchTicketNoRequired = value;
					this.SendPropertyChanged("BatchTicketNoRequired");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL with CanBeNull=false. A value must be set before insert, and the column holds a
		/// single character.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="VarChar(1) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				// null and "" differ here. So assigning "" to a new instance raises both events
				// and replaces the initial null.
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileSite", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MobileSite
		{
			get
			{
				return this._MobileSite;
			}
			set
			{
				if ((this._MobileSite != value))
				{
					this.SendPropertyChanging();
					this._MobileSite = value;
					this.SendPropertyChanged("MobileSite");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RestrictWeighbridgeProductSelection", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool RestrictWeighbridgeProductSelection
		{
			get
			{
				return this._RestrictWeighbridgeProductSelection;
			}
			set
			{
				if ((this._RestrictWeighbridgeProductSelection != value))
				{
					this.SendPropertyChanging();
					this._RestrictWeighbridgeProductSelection = value;
					this.SendPropertyChanged("RestrictWeighbridgeProductSelection");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_FacilityTypeId", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
		public System.Nullable<int> FacilityTypeId
		{
			get
			{
				return this._FacilityTypeId;
			}
			set
			{
				// No EntityRef in this class uses this key, so the setter never throws.
				if ((this._FacilityTypeId != value))
				{
					this.SendPropertyChanging();
					this._FacilityTypeId = value;
					this.SendPropertyChanged("FacilityTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EARegionalTypeId", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EARegionalTypeId
		{
			get
			{
				return this._EARegionalTypeId;
			}
			set
			{
				if ((this._EARegionalTypeId != value))
				{
					this.SendPropertyChanging();
					this._EARegionalTypeId = value;
					this.SendPropertyChanged("EARegionalTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeOpsMaterialSwitch", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IncludeOpsMaterialSwitch
		{
			get
			{
				return this._IncludeOpsMaterialSwitch;
			}
			set
			{
				if ((this._IncludeOpsMaterialSwitch != value))
				{
					this.SendPropertyChanging();
					this._IncludeOpsMaterialSwitch = value;
					this.SendPropertyChanged("IncludeOpsMaterialSwitch");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				if ((this._CompanyId != value))
				{
					// Same rule: once Company is loaded or assigned, change it through Company.
					if (this._Company.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					// Writes only the key. The Company reference and every company's Outlets set
					// are left untouched by this path.
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Plant", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Plant
		{
			get
			{
				return this._Plant;
			}
			set
			{
				if ((this._Plant != value))
				{
					this.SendPropertyChanging();
					this._Plant = value;
					this.SendPropertyChanged("Plant");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeQuestionnaireId", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string WeighbridgeQuestionnaireId
		{
			get
			{
				return this._WeighbridgeQuestionnaireId;
			}
			set
			{
				if ((this._WeighbridgeQuestionnaireId != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeQuestionnaireId = value;
					this.SendPropertyChanged("WeighbridgeQuestionnaireId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalEnabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PortalEnabled
		{
			get
			{
				return this._PortalEnabled;
			}
			set
			{
				if ((this._PortalEnabled != value))
				{
					this.SendPropertyChanging();
					this._PortalEnabled = value;
					this.SendPropertyChanged("PortalEnabled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalSystemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExternalSystemId
		{
			get
			{
				return this._ExternalSystemId;
			}
			set
			{
				if ((this._ExternalSystemId != value))
				{
					this.SendPropertyChanging();
					this._ExternalSystemId = value;
					this.SendPropertyChanged("ExternalSystemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletNo", DbType="NVarChar(20)", UpdateCheck=UpdateCheck.Never)]
		public string OutletNo
		{
			get
			{
				return this._OutletNo;
			}
			set
			{
				// NVarChar(20) text. Nothing here checks that it is unique or non-empty.
				if ((this._OutletNo != value))
				{
					this.SendPropertyChanging();
					this._OutletNo = value;
					this.SendPropertyChanged("OutletNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef1", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef1
		{
			get
			{
				return this._ExternalRef1;
			}
			set
			{
				// ExternalRef1 to ExternalRef3 are independent 250-character fields with identical
				// setters.
				if ((this._ExternalRef1 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef1 = value;
					this.SendPropertyChanged("ExternalRef1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef2", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef2
		{
			get
			{
				return this._ExternalRef2;
			}
			set
			{
				if ((this._ExternalRef2 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef2 = value;
					this.SendPropertyChanged("ExternalRef2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef3", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef3
		{
			get
			{
				return this._ExternalRef3;
			}
			set
			{
				if ((this._ExternalRef3 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef3 = value;
					this.SendPropertyChanged("ExternalRef3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDefaultActionEventForSkipOrder", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsDefaultActionEventForSkipOrder
		{
			get
			{
				return this._IsDefaultActionEventForSkipOrder;
			}
			set
			{
				if ((this._IsDefaultActionEventForSkipOrder != value))
				{
					this.SendPropertyChanging();
					this._IsDefaultActionEventForSkipOrder = value;
					this.SendPropertyChanged("IsDefaultActionEventForSkipOrder");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RestrictWeighbridgeProductSelectionExcludeActivity", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
		public bool RestrictWeighbridgeProductSelectionExcludeActivity
		{
			get
			{
				return this._RestrictWeighbridgeProductSelectionExcludeActivity;
			}
			set
			{
				if ((this._RestrictWeighbridgeProductSelectionExcludeActivity != value))
				{
					this.SendPropertyChanging();
					this._RestrictWeighbridgeProductSelectionExcludeActivity = value;
					this.SendPropertyChanged("RestrictWeighbridgeProductSelectionExcludeActivity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				if ((this._CreatedBy != value))
				{
					// Not filled in automatically when the row is created, so callers must set it.
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyContractNo", DbType="NVarChar(300)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyContractNo
		{
			get
			{
				return this._ThirdPartyContractNo;
			}
			set
			{
				if ((this._ThirdPartyContractNo != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyContractNo = value;
					this.SendPropertyChanged("ThirdPartyContractNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDefaultRMCOrder", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsDefaultRMCOrder
		{
			get
			{
				return this._IsDefaultRMCOrder;
			}
			set
			{
				if ((this._IsDefaultRMCOrder != value))
				{
					this.SendPropertyChanging();
					this._IsDefaultRMCOrder = value;
					this.SendPropertyChanged("IsDefaultRMCOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DoNotEverRequireOutboundWeightsOnAHandheld", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool DoNotEverRequireOutboundWeightsOnAHandheld
		{
			get
			{
				return this._DoNotEverRequireOutboundWeightsOnAHandheld;
			}
			set
			{
				if ((this._DoNotEverRequireOutboundWeightsOnAHandheld != value))
				{
					this.SendPropertyChanging();
					this._DoNotEverRequireOutboundWeightsOnAHandheld = value;
					this.SendPropertyChanged("DoNotEverRequireOutboundWeightsOnAHandheld");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsLandfill", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsLandfill
		{
			get
			{
				return this._IsLandfill;
			}
			set
			{
				// No link to LandfillTaxRegNo or its issue date is enforced here. Each one is set
				// on its own.
				if ((this._IsLandfill != value))
				{
					this.SendPropertyChanging();
					this._IsLandfill = value;
					this.SendPropertyChanged("IsLandfill");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LandfillTaxRegNo", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string LandfillTaxRegNo
		{
			get
			{
				return this._LandfillTaxRegNo;
			}
			set
			{
				if ((this._LandfillTaxRegNo != value))
				{
					this.SendPropertyChanging();
					this._LandfillTaxRegNo = value;
					this.SendPropertyChanged("LandfillTaxRegNo");
				}
			}
		}
		
		/// <summary>
		/// Stored as text rather than a date, so no date checking happens here. Callers choose the
		/// format.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LandfillTaxRegNoIssueDate", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string LandfillTaxRegNoIssueDate
		{
			get
			{
				return this._LandfillTaxRegNoIssueDate;
			}
			set
			{
				// Compared as text, so the same day written in two ways counts as a change.
				if ((this._LandfillTaxRegNoIssueDate != value))
				{
					this.SendPropertyChanging();
					this._LandfillTaxRegNoIssueDate = value;
					this.SendPropertyChanged("LandfillTaxRegNoIssueDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AcceptHazardousWaste", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AcceptHazardousWaste
		{
			get
			{
				return this._AcceptHazardousWaste;
			}
			set
			{
				if ((this._AcceptHazardousWaste != value))
				{
					this.SendPropertyChanging();
					this._AcceptHazardousWaste = value;
					this.SendPropertyChanged("AcceptHazardousWaste");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoicePrefix", DbType="NVarChar(10)", UpdateCheck=UpdateCheck.Never)]
		public string InvoicePrefix
		{
			get
			{
				return this._InvoicePrefix;
			}
			set
			{
				// NVarChar(10), wider than the three characters of TicketPrefix.
				if ((this._InvoicePrefix != value))
				{
					this.SendPropertyChanging();
					this._InvoicePrefix = value;
					this.SendPropertyChanged("InvoicePrefix");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDefaultHazOrder", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsDefaultHazOrder
		{
			get
			{
				return this._IsDefaultHazOrder;
			}
			set
			{
				if ((this._IsDefaultHazOrder != value))
				{
					this.SendPropertyChanging();
					this._IsDefaultHazOrder = value;
					this.SendPropertyChanged("IsDefaultHazOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SendOutboundLoadingLists", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool SendOutboundLoadingLists
		{
			get
			{
				return this._SendOutboundLoadingLists;
			}
			set
			{
				if ((this._SendOutboundLoadingLists != value))
				{
					this.SendPropertyChanging();
					this._SendOutboundLoadingLists = value;
					this.SendPropertyChanged("SendOutboundLoadingLists");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fax", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Fax
		{
			get
			{
				return this._Fax;
			}
			set
			{
				if ((this._Fax != value))
				{
					this.SendPropertyChanging();
					this._Fax = value;
					this.SendPropertyChanged("Fax");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactEmail", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string ContactEmail
		{
			get
			{
				return this._ContactEmail;
			}
			set
			{
				// No format check. Any string, null included, is stored.
				if ((this._ContactEmail != value))
				{
					this.SendPropertyChanging();
					this._ContactEmail = value;
					this.SendPropertyChanged("ContactEmail");
				}
			}
		}
		
		/// <summary>
		/// Nullable, so an unset value reads as null rather than false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AllowStockProcessing", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> AllowStockProcessing
		{
			get
			{
				return this._AllowStockProcessing;
			}
			set
			{
				// Changing null to false is a change here, unlike a plain bool field whose default
				// is already false.
				if ((this._AllowStockProcessing != value))
				{
					this.SendPropertyChanging();
					this._AllowStockProcessing = value;
					this.SendPropertyChanged("AllowStockProcessing");
				}
			}
		}
		
		/// <summary>
		/// Children whose OutletId matches this site's Id. The same OutletId pattern holds for
		/// every set below unless its comment names a different key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_Batch", Storage="_Batches", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<Batch> Batches
		{
			get
			{
				// Returns the single EntitySet created in the constructor. With deferred loading,
				// enumerating it can load the children the first time.
				return this._Batches;
			}
			set
			{
				// Assign replaces the contents of the existing EntitySet rather than the instance.
				// Added and removed items still pass through the attach and detach callbacks.
				this._Batches.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_TaxExcemptionCertificate", Storage="_TaxExcemptionCertificates", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<TaxExcemptionCertificate> TaxExcemptionCertificates
		{
			get
			{
				return this._TaxExcemptionCertificates;
			}
			set
			{
				this._TaxExcemptionCertificates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_ZoneRate", Storage="_ZoneRates", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<ZoneRate> ZoneRates
		{
			get
			{
				return this._ZoneRates;
			}
			set
			{
				this._ZoneRates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_BatchTicket", Storage="_BatchTickets", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<BatchTicket> BatchTickets
		{
			get
			{
				return this._BatchTickets;
			}
			set
			{
				// BatchTickets holds the tickets whose OutletId is this site. BatchTickets1 below
				// holds those whose MerchFromOutletId is.
				this._BatchTickets.Assign(value);
			}
		}
		
		/// <summary>
		/// A second relation to BatchTicket, joined on MerchFromOutletId rather than OutletId. Its
		/// callbacks set the ticket's Outlet1 reference, not Outlet.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_BatchTicket1", Storage="_BatchTickets1", ThisKey="Id", OtherKey="MerchFromOutletId")]
		public EntitySet<BatchTicket> BatchTickets1
		{
			get
			{
				return this._BatchTickets1;
			}
			set
			{
				// Assigning a list here runs attach_BatchTickets1 for each added ticket, so each
				// one ends up with Outlet1 pointing at this site.
				this._BatchTickets1.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_PriceUpdateRun", Storage="_PriceUpdateRuns", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<PriceUpdateRun> PriceUpdateRuns
		{
			get
			{
				return this._PriceUpdateRuns;
			}
			set
			{
				this._PriceUpdateRuns.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_Price", Storage="_Prices", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<Price> Prices
		{
			get
			{
				return this._Prices;
			}
			set
			{
				this._Prices.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SkipOrderCharge", Storage="_SkipOrderCharges", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<SkipOrderCharge> SkipOrderCharges
		{
			get
			{
				return this._SkipOrderCharges;
			}
			set
			{
				this._SkipOrderCharges.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_OutletPostcode", Storage="_OutletPostcodes", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<OutletPostcode> OutletPostcodes
		{
			get
			{
				return this._OutletPostcodes;
			}
			set
			{
				this._OutletPostcodes.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_AddressHaulageRate", Storage="_AddressHaulageRates", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<AddressHaulageRate> AddressHaulageRates
		{
			get
			{
				return this._AddressHaulageRates;
			}
			set
			{
				this._AddressHaulageRates.Assign(value);
			}
		}
		
		/// <summary>
		/// Joined on the product's DefaultOutletId rather than OutletId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_Product", Storage="_Products", ThisKey="Id", OtherKey="DefaultOutletId")]
		public EntitySet<Product> Products
		{
			get
			{
				return this._Products;
			}
			set
			{
				// Assigning a list here sets each added product's Outlet reference through
				// attach_Products, although the join is on DefaultOutletId.
				this._Products.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialJob", Storage="_MaterialJobs", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<MaterialJob> MaterialJobs
		{
			get
			{
				return this._MaterialJobs;
			}
			set
			{
				this._MaterialJobs.Assign(value);
			}
		}

		/// <summary>
		/// A second relation to MaterialJob, joined on TippOutletId. Its callbacks set Outlet1,
		/// while MaterialJobs uses Outlet.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialJob1", Storage="_MaterialJobs1", ThisKey="Id", OtherKey="TippOutletId")]
		public EntitySet<MaterialJob> MaterialJobs1
		{
			get
			{
				return this._MaterialJobs1;
			}
			set
			{
				this._MaterialJobs1.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_TradeContractItem", Storage="_TradeContractItems", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<TradeContractItem> TradeContractItems
		{
			get
			{
				return this._TradeContractItems;
			}
			set
			{
				this._TradeContractItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this._MaterialOrderItems;
			}
			set
			{
				this._MaterialOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_QuoteItem", Storage="_QuoteItems", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<QuoteItem> QuoteItems
		{
			get
			{
				return this._QuoteItems;
			}
			set
			{
				this._QuoteItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SkipOrder", Storage="_SkipOrders", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<SkipOrder> SkipOrders
		{
			get
			{
				return this._SkipOrders;
			}
			set
			{
				this._SkipOrders.Assign(value);
			}
		}
		
		/// <summary>
		/// Joined on the job's TippOutletId, yet its callbacks set the job's Outlet reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SkipJob", Storage="_SkipJobs", ThisKey="Id", OtherKey="TippOutletId")]
		public EntitySet<SkipJob> SkipJobs
		{
			get
			{
				return this._SkipJobs;
			}
			set
			{
				this._SkipJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_StockLog", Storage="_StockLogs", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<StockLog> StockLogs
		{
			get
			{
				return this._StockLogs;
			}
			set
			{
				this._StockLogs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_OutletComponent", Storage="_OutletComponents", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<OutletComponent> OutletComponents
		{
			get
			{
				return this._OutletComponents;
			}
			set
			{
				this._OutletComponents.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_DocRunTracker", Storage="_DocRunTrackers", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<DocRunTracker> DocRunTrackers
		{
			get
			{
				return this._DocRunTrackers;
			}
			set
			{
				this._DocRunTrackers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_OutletWasteRatio", Storage="_OutletWasteRatios", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<OutletWasteRatio> OutletWasteRatios
		{
			get
			{
				return this._OutletWasteRatios;
			}
			set
			{
				this._OutletWasteRatios.Assign(value);
			}
		}
		
		/// <summary>
		/// Joined on DisposalOutletId rather than OutletId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_TradeDisposal", Storage="_TradeDisposals", ThisKey="Id", OtherKey="DisposalOutletId")]
		public EntitySet<TradeDisposal> TradeDisposals
		{
			get
			{
				return this._TradeDisposals;
			}
			set
			{
				// Disposals assigned here get their Outlet reference from attach_TradeDisposals,
				// though the join uses DisposalOutletId.
				this._TradeDisposals.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_WeighbridgeContract", Storage="_WeighbridgeContracts", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<WeighbridgeContract> WeighbridgeContracts
		{
			get
			{
				return this._WeighbridgeContracts;
			}
			set
			{
				this._WeighbridgeContracts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_QuotePriceItem", Storage="_QuotePriceItems", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<QuotePriceItem> QuotePriceItems
		{
			get
			{
				return this._QuotePriceItems;
			}
			set
			{
				this._QuotePriceItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_OutletProduct", Storage="_OutletProducts", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<OutletProduct> OutletProducts
		{
			get
			{
				return this._OutletProducts;
			}
			set
			{
				this._OutletProducts.Assign(value);
			}
		}
		
		/// <summary>
		/// Joined on the template's DefaultTipOutletId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RoundTemplate", Storage="_RoundTemplates", ThisKey="Id", OtherKey="DefaultTipOutletId")]
		public EntitySet<RoundTemplate> RoundTemplates
		{
			get
			{
				return this._RoundTemplates;
			}
			set
			{
				// Templates assigned here get their Outlet reference, even though the join is on
				// DefaultTipOutletId.
				this._RoundTemplates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_LoadingPoint", Storage="_LoadingPoints", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<LoadingPoint> LoadingPoints
		{
			get
			{
				return this._LoadingPoints;
			}
			set
			{
				this._LoadingPoints.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_WeighbridgeTemplate", Storage="_WeighbridgeTemplates", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<WeighbridgeTemplate> WeighbridgeTemplates
		{
			get
			{
				return this._WeighbridgeTemplates;
			}
			set
			{
				this._WeighbridgeTemplates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<WeighbridgeJob> WeighbridgeJobs
		{
			get
			{
				return this._WeighbridgeJobs;
			}
			set
			{
				this._WeighbridgeJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCWaterCementRatio", Storage="_RMCWaterCementRatios", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<RMCWaterCementRatio> RMCWaterCementRatios
		{
			get
			{
				return this._RMCWaterCementRatios;
			}
			set
			{
				this._RMCWaterCementRatios.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCNewtonStrengthChart", Storage="_RMCNewtonStrengthCharts", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<RMCNewtonStrengthChart> RMCNewtonStrengthCharts
		{
			get
			{
				return this._RMCNewtonStrengthCharts;
			}
			set
			{
				this._RMCNewtonStrengthCharts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_WasteActivity", Storage="_WasteActivities", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<WasteActivity> WasteActivities
		{
			get
			{
				return this._WasteActivities;
			}
			set
			{
				this._WasteActivities.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_OutletPreTreatment", Storage="_OutletPreTreatments", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<OutletPreTreatment> OutletPreTreatments
		{
			get
			{
				return this._OutletPreTreatments;
			}
			set
			{
				this._OutletPreTreatments.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_AddressOutletZone", Storage="_AddressOutletZones", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<AddressOutletZone> AddressOutletZones
		{
			get
			{
				return this._AddressOutletZones;
			}
			set
			{
				this._AddressOutletZones.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RoyaltyPercentage", Storage="_RoyaltyPercentages", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<RoyaltyPercentage> RoyaltyPercentages
		{
			get
			{
				return this._RoyaltyPercentages;
			}
			set
			{
				this._RoyaltyPercentages.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_AddressOutletProductCompany", Storage="_AddressOutletProductCompanies", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<AddressOutletProductCompany> AddressOutletProductCompanies
		{
			get
			{
				return this._AddressOutletProductCompanies;
			}
			set
			{
				this._AddressOutletProductCompanies.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCBatchBook", Storage="_RMCBatchBooks", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<RMCBatchBook> RMCBatchBooks
		{
			get
			{
				return this._RMCBatchBooks;
			}
			set
			{
				this._RMCBatchBooks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCOrder", Storage="_RMCOrders", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<RMCOrder> RMCOrders
		{
			get
			{
				return this._RMCOrders;
			}
			set
			{
				this._RMCOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<RMCOrderItem> RMCOrderItems
		{
			get
			{
				return this._RMCOrderItems;
			}
			set
			{
				this._RMCOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCJob", Storage="_RMCJobs", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<RMCJob> RMCJobs
		{
			get
			{
				return this._RMCJobs;
			}
			set
			{
				// RMCJobs holds jobs by OutletId. Jobs tipped at this site are held in RMCJobs1.
				this._RMCJobs.Assign(value);
			}
		}

		/// <summary>
		/// A second relation to RMCJob, joined on TippOutletId. Its callbacks set Outlet1, while
		/// RMCJobs uses Outlet.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCJob1", Storage="_RMCJobs1", ThisKey="Id", OtherKey="TippOutletId")]
		public EntitySet<RMCJob> RMCJobs1
		{
			get
			{
				return this._RMCJobs1;
			}
			set
			{
				this._RMCJobs1.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_OutletLicence", Storage="_OutletLicences", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<OutletLicence> OutletLicences
		{
			get
			{
				return this._OutletLicences;
			}
			set
			{
				this._OutletLicences.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_BayOutlet", Storage="_BayOutlets", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<BayOutlet> BayOutlets
		{
			get
			{
				return this._BayOutlets;
			}
			set
			{
				this._BayOutlets.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_BatchPlant", Storage="_BatchPlants", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<BatchPlant> BatchPlants
		{
			get
			{
				return this._BatchPlants;
			}
			set
			{
				this._BatchPlants.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_BatchPlantOutlet", Storage="_BatchPlantOutlets", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<BatchPlantOutlet> BatchPlantOutlets
		{
			get
			{
				return this._BatchPlantOutlets;
			}
			set
			{
				this._BatchPlantOutlets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SmartWasteWasteDestination", Storage="_SmartWasteWasteDestinations", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<SmartWasteWasteDestination> SmartWasteWasteDestinations
		{
			get
			{
				return this._SmartWasteWasteDestinations;
			}
			set
			{
				this._SmartWasteWasteDestinations.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialOrder", Storage="_MaterialOrders", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<MaterialOrder> MaterialOrders
		{
			get
			{
				return this._MaterialOrders;
			}
			set
			{
				this._MaterialOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_AddressOutlet", Storage="_AddressOutlets", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<AddressOutlet> AddressOutlets
		{
			get
			{
				return this._AddressOutlets;
			}
			set
			{
				this._AddressOutlets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_VehicleGreyList", Storage="_VehicleGreyLists", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<VehicleGreyList> VehicleGreyLists
		{
			get
			{
				return this._VehicleGreyLists;
			}
			set
			{
				this._VehicleGreyLists.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SolderiaJob", Storage="_SolderiaJobs", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<SolderiaJob> SolderiaJobs
		{
			get
			{
				return this._SolderiaJobs;
			}
			set
			{
				this._SolderiaJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_EALocationOutlet", Storage="_EALocationOutlets", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<EALocationOutlet> EALocationOutlets
		{
			get
			{
				return this._EALocationOutlets;
			}
			set
			{
				this._EALocationOutlets.Assign(value);
			}
		}
		
		/// <summary>
		/// Joined on the item's DisposalSiteId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_HazOrderItem", Storage="_HazOrderItems", ThisKey="Id", OtherKey="DisposalSiteId")]
		public EntitySet<HazOrderItem> HazOrderItems
		{
			get
			{
				return this._HazOrderItems;
			}
			set
			{
				// Items assigned here have their Outlet reference set, though the join uses
				// DisposalSiteId.
				this._HazOrderItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Joined on DeliverySiteId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_HazJobWasteStreamOffShore", Storage="_HazJobWasteStreamOffShores", ThisKey="Id", OtherKey="DeliverySiteId")]
		public EntitySet<HazJobWasteStreamOffShore> HazJobWasteStreamOffShores
		{
			get
			{
				return this._HazJobWasteStreamOffShores;
			}
			set
			{
				// Entries assigned here get their Outlet reference from
				// attach_HazJobWasteStreamOffShores, while the join itself is on DeliverySiteId.
				this._HazJobWasteStreamOffShores.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_ProductCharge", Storage="_ProductCharges", ThisKey="Id", OtherKey="OutletId")]
		public EntitySet<ProductCharge> ProductCharges
		{
			get
			{
				return this._ProductCharges;
			}
			set
			{
				// The last child set. Like all the others, its getter never returns null.
				this._ProductCharges.Assign(value);
			}
		}
		
		/// <summary>
		/// Navigation side of the CompanyId key. Setting this keeps CompanyId, this reference and
		/// the Company's Outlets collection in step. Change the company here rather than through
		/// CompanyId once the reference has been loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Outlet", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				// On a new instance with no DataContext this returns null, because the default
				// EntityRef holds nothing.
				return this._Company.Entity;
			}
			set
			{
				Company previousValue = this._Company.Entity;
				// The second test lets an assignment go through even when the value equals the
				// current one, as long as the reference was never loaded or assigned. Assigning
				// null to an unloaded reference therefore still marks it as assigned and clears
				// CompanyId.
				if (((previousValue != value) 
							|| (this._Company.HasLoadedOrAssignedValue == false)))
				{
					// Raised before any field changes, so the change tracker records the original
					// CompanyId before it is overwritten.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old company's collection is touched.
						// If that collection's remove callback sets this property back to null,
						// the guard above then sees no change, and the two setters do not call
						// each other in a loop.
						this._Company.Entity = null;
						previousValue.Outlets.Remove(this);
					}
					// The new reference is stored before it is added to the new company's Outlets.
					// An add callback that assigns this property again will then find the same
					// value already in place and do nothing.
					this._Company.Entity = value;
					if ((value != null))
					{
						value.Outlets.Add(this);
						// Copies the parent's key. A company not yet inserted still has Id 0 at
						// this point. LINQ to SQL takes the key from the reference when changes
						// are submitted.
						this._CompanyId = value.Id;
					}
					else
					{
						// Removing the company also clears the key, so the row is saved with a
						// null CompanyId.
						this._CompanyId = default(Nullable<int>);
					}
					// Raised after CompanyId is written, so a handler that reads CompanyId sees
					// the new key. CompanyId raises no event of its own here.
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		/// <summary>
		/// Navigation side of CustomerAccountId, not of a column called AccountId. The ordering
		/// rules are the same as for Company: clear the reference, detach from the old Outlets,
		/// store the new one, attach, then copy the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Outlet", Storage="_Account", ThisKey="CustomerAccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				// Proceeds on a real change, or on any assignment while the reference is still
				// unloaded. Assigning null in that state marks the reference as assigned and nulls
				// CustomerAccountId.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Example: moving from account 3 to account 8 removes this site from account
					// 3's Outlets, adds it to account 8's Outlets, and leaves CustomerAccountId at
					// 8.
					if ((previousValue != null))
					{
						// Cleared before the old Account's Outlets.Remove, so any callback that
						// writes back here finds nothing left to change.
						this._Account.Entity = null;
						previousValue.Outlets.Remove(this);
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						value.Outlets.Add(this);
						// CustomerAccountId is written from the account's Id. It is 0 if the
						// account has not been inserted yet.
						this._CustomerAccountId = value.Id;
					}
					else
					{
						this._CustomerAccountId = default(Nullable<int>);
					}
					// Only Account is named in the event, and CustomerAccountId changes without
					// one.
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		/// <summary>
		/// Navigation side of LocationId. It follows the same ordering as Company so that the key,
		/// the reference and Location.Outlets never disagree after a set.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Outlet", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				Location previousValue = this._Location.Entity;
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					// One PropertyChanging covers both the key and the reference, and both change
					// below.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Emptied before leaving the old location's collection, so a write-back
						// from that collection is a no-op.
						this._Location.Entity = null;
						previousValue.Outlets.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.Outlets.Add(this);
						// Example: moving from Location 4 to Location 9 gives LocationId 9, with
						// this site now in location 9's Outlets and gone from location 4's.
						this._LocationId = value.Id;
					}
					else
					{
						// A null location leaves LocationId null on save.
						this._LocationId = default(Nullable<int>);
					}
					// No LocationId event is raised, so bindings on the key need this Location
					// event to refresh.
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		/// <summary>
		/// Navigation side of SupplierId. It follows the same ordering as Company.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Outlet", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				// Example: assigning null while Supplier is unloaded still enters this block,
				// marks the reference as assigned and clears SupplierId. Any later write of a
				// different SupplierId then throws.
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Emptied before the old supplier's Outlets.Remove, for the same reason as
						// in Company.
						this._Supplier.Entity = null;
						previousValue.Outlets.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.Outlets.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						// A null supplier leaves SupplierId null on save.
						this._SupplierId = default(Nullable<int>);
					}
					// Named Supplier only. The SupplierId written above raises no event of its
					// own.
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// Navigation side of ActivityId. TrafficDirection reads this reference, so changing it
		/// changes the computed direction.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityCode_Outlet", Storage="_ActivityCode", ThisKey="ActivityId", OtherKey="Id", IsForeignKey=true)]
		public ActivityCode ActivityCode
		{
			get
			{
				// TrafficDirection reads this getter up to three times per call, once for the null
				// check and up to twice for the code.
				return this._ActivityCode.Entity;
			}
			set
			{
				ActivityCode previousValue = this._ActivityCode.Entity;
				if (((previousValue != value) 
							|| (this._ActivityCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Emptied before the old activity code's Outlets.Remove, for the same
						// reason as in Company.
						this._ActivityCode.Entity = null;
						previousValue.Outlets.Remove(this);
					}
					this._ActivityCode.Entity = value;
					if ((value != null))
					{
						// Example: switching to a code whose Code is "W" makes the next
						// TrafficDirection read return Inbound. Switching to null returns the
						// default again.
						value.Outlets.Add(this);
						// ActivityId follows the new code. Setting ActivityId directly after this
						// point throws.
						this._ActivityId = value.Id;
					}
					else
					{
						this._ActivityId = default(Nullable<int>);
					}
					// No event names TrafficDirection, so views of that value must refresh on this
					// ActivityCode event.
					this.SendPropertyChanged("ActivityCode");
				}
			}
		}
		
		/// <summary>
		/// Raised by every column setter, every reference setter and every attach and detach
		/// callback, always with the shared empty-name args.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised with the property's name after a successful write. It is not raised by attach and
		/// detach callbacks, nor for keys written inside the reference setters.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// LINQ to SQL listens for this event to take a copy of the original values the first time
		/// the entity changes. For that reason every setter raises it before writing the field.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// With no subscriber, for example on an entity never attached to a DataContext, the
			// call does nothing.
			if ((this.PropertyChanging != null))
			{
				// Listeners cannot tell which property is changing, because the shared args have
				// an empty name.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike PropertyChanging, this carries the property name. A new args object is created on
		/// each call.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object per call. When there is no subscriber, none is created.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the Batches set when a batch is added. It raises PropertyChanging on this site
		/// first, then points the batch's Outlet reference here. Every attach method below follows
		/// the same order.
		/// </summary>
		private void attach_Batches(Batch entity)
		{
			this.SendPropertyChanging();
			// PropertyChanging fires on this site even though no field of this site changes. Only
			// the child's reference is written.
			entity.Outlet = this;
		}
		
		/// <summary>
		/// Called when a batch leaves the set. It clears the batch's Outlet reference, and the same
		/// pattern applies to every detach method below.
		/// </summary>
		private void detach_Batches(Batch entity)
		{
			this.SendPropertyChanging();
			// This only clears the batch's reference. The method does not delete the batch itself.
			entity.Outlet = null;
		}
		
		private void attach_TaxExcemptionCertificates(TaxExcemptionCertificate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_TaxExcemptionCertificates(TaxExcemptionCertificate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_ZoneRates(ZoneRate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_ZoneRates(ZoneRate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			// Sets Outlet, which ties the ticket to this site through OutletId. The
			// MerchFromOutletId side is handled by the BatchTickets1 callbacks.
			entity.Outlet = this;
		}
		
		private void detach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		/// <summary>
		/// Serves the MerchFromOutletId relation, so it writes Outlet1. Writing Outlet here would
		/// move the ticket into the other set.
		/// </summary>
		private void attach_BatchTickets1(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Outlet1 = this;
		}
		
		/// <summary>
		/// Clears Outlet1 only. The ticket's Outlet reference is left as it was.
		/// </summary>
		private void detach_BatchTickets1(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Outlet1 = null;
		}
		
		private void attach_PriceUpdateRuns(PriceUpdateRun entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_PriceUpdateRuns(PriceUpdateRun entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_SkipOrderCharges(SkipOrderCharge entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_SkipOrderCharges(SkipOrderCharge entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}

		private void attach_OutletPostcodes(OutletPostcode entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_OutletPostcodes(OutletPostcode entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_AddressHaulageRates(AddressHaulageRate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_AddressHaulageRates(AddressHaulageRate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_Products(Product entity)
		{
			this.SendPropertyChanging();
			// Writes Outlet although the Products relation joins on DefaultOutletId.
			entity.Outlet = this;
		}
		
		private void detach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
	
		private void attach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			// Writes Outlet for the OutletId relation. The tipping relation uses Outlet1 in the
			// callbacks below.
			entity.Outlet = this;
		}
		
		private void detach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		/// <summary>
		/// Serves the TippOutletId relation of MaterialJob, so it writes Outlet1.
		/// </summary>
		private void attach_MaterialJobs1(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet1 = this;
		}
		
		/// <summary>
		/// Clears Outlet1 only. The job's Outlet reference is left as it was.
		/// </summary>
		private void detach_MaterialJobs1(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet1 = null;
		}
		
		private void attach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		/// <summary>
		/// Although SkipJobs is keyed on TippOutletId, this writes the job's Outlet reference.
		/// </summary>
		private void attach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			// Clears Outlet, the same reference that attach_SkipJobs set.
			entity.Outlet = null;
		}
		
		private void attach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_OutletComponents(OutletComponent entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_OutletComponents(OutletComponent entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_DocRunTrackers(DocRunTracker entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_DocRunTrackers(DocRunTracker entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_OutletWasteRatios(OutletWasteRatio entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_OutletWasteRatios(OutletWasteRatio entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_TradeDisposals(TradeDisposal entity)
		{
			this.SendPropertyChanging();
			// Writes Outlet although the TradeDisposals relation joins on DisposalOutletId.
			entity.Outlet = this;
		}
		
		private void detach_TradeDisposals(TradeDisposal entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_WeighbridgeContracts(WeighbridgeContract entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_WeighbridgeContracts(WeighbridgeContract entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_QuotePriceItems(QuotePriceItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_QuotePriceItems(QuotePriceItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_OutletProducts(OutletProduct entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_OutletProducts(OutletProduct entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			// Writes Outlet although the RoundTemplates relation joins on DefaultTipOutletId.
			entity.Outlet = this;
		}
		
		private void detach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_LoadingPoints(LoadingPoint entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_LoadingPoints(LoadingPoint entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_WeighbridgeTemplates(WeighbridgeTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_WeighbridgeTemplates(WeighbridgeTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}

		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_RMCWaterCementRatios(RMCWaterCementRatio entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_RMCWaterCementRatios(RMCWaterCementRatio entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_RMCNewtonStrengthCharts(RMCNewtonStrengthChart entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_RMCNewtonStrengthCharts(RMCNewtonStrengthChart entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_WasteActivities(WasteActivity entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_WasteActivities(WasteActivity entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_OutletPreTreatments(OutletPreTreatment entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_OutletPreTreatments(OutletPreTreatment entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_AddressOutletZones(AddressOutletZone entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_AddressOutletZones(AddressOutletZone entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_RoyaltyPercentages(RoyaltyPercentage entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_RoyaltyPercentages(RoyaltyPercentage entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_AddressOutletProductCompanies(AddressOutletProductCompany entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_AddressOutletProductCompanies(AddressOutletProductCompany entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_RMCBatchBooks(RMCBatchBook entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_RMCBatchBooks(RMCBatchBook entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_RMCOrders(RMCOrder entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_RMCOrders(RMCOrder entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}

		private void attach_RMCJobs(RMCJob entity)
		{
			this.SendPropertyChanging();
			// Writes Outlet for the OutletId relation. Jobs tipped here are handled by the
			// RMCJobs1 callbacks, which write Outlet1.
			entity.Outlet = this;
		}
		
		private void detach_RMCJobs(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		/// <summary>
		/// Serves the TippOutletId relation of RMCJob, so it writes Outlet1.
		/// </summary>
		private void attach_RMCJobs1(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet1 = this;
		}
		
		/// <summary>
		/// Clears Outlet1 only. The job's Outlet reference is left as it was.
		/// </summary>
		private void detach_RMCJobs1(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet1 = null;
		}
		
		private void attach_OutletLicences(OutletLicence entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_OutletLicences(OutletLicence entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_BayOutlets(BayOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_BayOutlets(BayOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}

		private void attach_BatchPlants(BatchPlant entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_BatchPlants(BatchPlant entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}

		private void attach_BatchPlantOutlets(BatchPlantOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_BatchPlantOutlets(BatchPlantOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_SmartWasteWasteDestinations(SmartWasteWasteDestination entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_SmartWasteWasteDestinations(SmartWasteWasteDestination entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_MaterialOrders(MaterialOrder entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_MaterialOrders(MaterialOrder entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_AddressOutlets(AddressOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_AddressOutlets(AddressOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_VehicleGreyLists(VehicleGreyList entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_VehicleGreyLists(VehicleGreyList entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_SolderiaJobs(SolderiaJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_SolderiaJobs(SolderiaJob entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_EALocationOutlets(EALocationOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_EALocationOutlets(EALocationOutlet entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_HazOrderItems(HazOrderItem entity)
		{
			this.SendPropertyChanging();
			// Writes Outlet although the HazOrderItems relation joins on DisposalSiteId.
			entity.Outlet = this;
		}
		
		private void detach_HazOrderItems(HazOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}
		
		private void attach_HazJobWasteStreamOffShores(HazJobWasteStreamOffShore entity)
		{
			this.SendPropertyChanging();
			// Writes Outlet although the relation joins on DeliverySiteId.
			entity.Outlet = this;
		}
		
		private void detach_HazJobWasteStreamOffShores(HazJobWasteStreamOffShore entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = null;
		}

		private void attach_ProductCharges(ProductCharge entity)
		{
			this.SendPropertyChanging();
			entity.Outlet = this;
		}
		
		private void detach_ProductCharges(ProductCharge entity)
		{
			this.SendPropertyChanging();
			// Last callback pair. A new child relation needs a field, a constructor line, a mapped
			// property and a pair of callbacks like this one, all kept in the same order.
			entity.Outlet = null;
		}
	}
}
