/*
 * Maps one row of the dbo.Supplier table to an object that LINQ to SQL can track, with one
 * property per column and further properties for rows of other tables that point at this supplier
 * or that it points at. Every column setter takes the same path: return at once if the value is
 * unchanged, call the partial ...Changing hook, raise PropertyChanging, write the field, raise
 * PropertyChanged with the property name, then call the ...Changed hook. The child collections are
 * EntitySet fields built in the constructor with attach and detach callbacks, which set each added
 * or removed child's Supplier to this object or to null. The parent references are EntityRef
 * fields. While one of them has a loaded or assigned entity, its key property cannot be set
 * directly. The VATCode, Account, Company and SupplierStatus setters keep the key field and the
 * parent's Suppliers collection in step.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Supplier")]
	public partial class Supplier : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument object with an empty property name is passed to every
		/// PropertyChanging listener, so raising that event allocates nothing. Listeners learn only
		/// that this entity is about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing field for the identity primary key. On a new object it stays 0 until an insert
		/// through LINQ to SQL reads the database value back (AutoSync.OnInsert on the Id mapping).
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// String fields such as this one start as null, which is written as NULL in their nullable
		/// nvarchar columns.
		/// </summary>
		private string _Code;
		
		private string _Name;
		
		private string _ShortName;
		
		private string _Address1;
		
		private string _Address2;
		
		private string _Address3;
		
		private string _Town;
		
		private string _County;
		
		private string _Postcode;
		
		/// <summary>
		/// This flag and the next five map to Bit NOT NULL columns. A new Supplier therefore stores
		/// false for each of them unless a caller sets it before insert.
		/// </summary>
		private bool _Live;
		
		private bool _Internal;
		
		private bool _GoodsProvider;
		
		private bool _Haulier;
		
		private bool _Agent;
		
		private bool _Spreader;
		
		private string _Notes;
		
		private string _DefaultPayCode;
		
		private string _WasteCarriersId;
		
		/// <summary>
		/// Nullable, so "no value" is kept as null and stored as NULL in the DateTime column. The
		/// value is not compared with any other date in this class.
		/// </summary>
		private System.Nullable<System.DateTime> _WCIdExpiry;
		
		private string _WCIdIssuedBy;
		
		/// <summary>
		/// A free-text column that is separate from the SupplierGroupId key and its
		/// SupplierGroupLookup reference; nothing here keeps the text and the key in agreement.
		/// </summary>
		private string _SupplierGroup;
		
		/// <summary>
		/// Three states: null, true or false. Code that reads the property has to handle null
		/// separately from false.
		/// </summary>
		private System.Nullable<bool> _SupplierSelfBill;
		
		private System.Nullable<int> _SelfBillNoOfTickets;
		
		/// <summary>
		/// Key fields like this one are written in two places: by their own public setter, and
		/// directly by the matching reference setter further down, which skips that setter's hooks
		/// and events.
		/// </summary>
		private System.Nullable<int> _VatCodeId;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<bool> _Invoicing;
		
		private bool _Deleted;
		
		/// <summary>
		/// Non-nullable DateTime. On a new object it holds default(DateTime), the minimum DateTime
		/// value, which is below the range of the SQL Server datetime type named in the mapping.
		/// Callers therefore set it, and _LastModified, before insert.
		/// </summary>
		private System.DateTime _Created;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedUser;
		
		private string _VatRegNo;
		
		private bool _NoPost;
		
		private System.Nullable<System.DateTime> _InsuranceDate;
		
		/// <summary>
		/// Maps to decimal(9,6): six digits after the point and three before it, so stored values
		/// lie between -999.999999 and 999.999999. For example, 51.507351 fits.
		/// </summary>
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		/// <summary>
		/// Insurance and InsuranceExpiry are plain strings; InsuranceDate is the only insurance
		/// value held as a date. Nothing in this class parses or checks them.
		/// </summary>
		private string _Insurance;
		
		private string _InsuranceExpiry;
		
		private string _Ref1;
		
		private string _Ref2;
		
		private string _Ref3;
		
		private bool _CreateInvoiceSelfBill;
		
		/// <summary>
		/// Key to a Company row, paired with the _Company reference below. The Company setter
		/// overwrites it directly.
		/// </summary>
		private System.Nullable<int> _CompanyId;
		
		private string _CodeLedger;
		
		/// <summary>
		/// Key to a SupplierStatus row, paired with the _SupplierStatus reference; the
		/// SupplierStatus setter overwrites it directly.
		/// </summary>
		private System.Nullable<int> _SupplierStatusId;
		
		private string _Ref4;
		
		private string _Ref5;
		
		private string _Ref6;
		
		/// <summary>
		/// This flag and the six Unit...Chargeable flags after it are plain bools in memory, so
		/// each one is false on a new object.
		/// </summary>
		private bool _UnitChargeOverride;
		
		private bool _UnitDelChargeableCash;
		
		private bool _UnitDelChargeableAccount;
		
		private bool _UnitExcChargeableCash;
		
		private bool _UnitExcChargeableAccount;
		
		private bool _UnitColChargeableCash;
		
		private bool _UnitColChargeableAccount;
		
		/// <summary>
		/// Nullable bool, unlike the Unit... flags above, so it can hold null as well as true and
		/// false.
		/// </summary>
		private System.Nullable<bool> _DoNotWeighWasteContainers;
		
		private string _Url;
		
		private string _Telephone;
		
		/// <summary>
		/// Key to a SupplierGroup row, paired with _SupplierGroupLookup. Unlike the other keys, no
		/// reference setter writes to it.
		/// </summary>
		private System.Nullable<int> _SupplierGroupId;
		
		private bool _SpreaderSelfBill;
		
		/// <summary>
		/// Child collections. Each is created once in the constructor and the field is never
		/// reassigned; the public setters only Assign into it, so the attach and detach callbacks
		/// stay wired for the life of the object.
		/// </summary>
		private EntitySet<Batch> _Batches;
		
		private EntitySet<ZoneRate> _ZoneRates;
		
		private EntitySet<BatchTicket> _BatchTickets;
		
		private EntitySet<WebPortalUser> _WebPortalUsers;
		
		private EntitySet<Price> _Prices;
		
		private EntitySet<SelfBillInvoice> _SelfBillInvoices;
		
		private EntitySet<TransactionItem> _TransactionItems;
		
		private EntitySet<Vehicle> _Vehicles;
		
		private EntitySet<TradeContractItem> _TradeContractItems;
		
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		private EntitySet<PurchaseOrder> _PurchaseOrders;
		
		private EntitySet<Contact> _Contacts;
		
		private EntitySet<QuoteItem> _QuoteItems;
		
		private EntitySet<SkipOrder> _SkipOrders;
		
		private EntitySet<SkipJob> _SkipJobs;
		
		private EntitySet<ZoneSupplier> _ZoneSuppliers;
		
		private EntitySet<TradeContract> _TradeContracts;
		
		private EntitySet<OutletWasteRatio> _OutletWasteRatios;
		
		private EntitySet<WeighbridgeTemplate> _WeighbridgeTemplates;
		
		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;
		
		private EntitySet<RMCOrder> _RMCOrders;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private EntitySet<RMCJob> _RMCJobs;
		
		private EntitySet<SupplierService> _SupplierServices;
		
		private EntitySet<SmartWasteWasteCarrier> _SmartWasteWasteCarriers;
		
		private EntitySet<MaterialOrder> _MaterialOrders;
		
		private EntitySet<HazOrder> _HazOrders;
		
		/// <summary>
		/// Last of the child collections; Outlet rows join to this supplier through their
		/// SupplierId member.
		/// </summary>
		private EntitySet<Outlet> _Outlets;
		
		/// <summary>
		/// References to a single parent row. default(EntityRef&lt;T&gt;) holds no entity and
		/// reports no loaded or assigned value, which the key setters test before allowing a direct
		/// change.
		/// </summary>
		private EntityRef<VATCode> _VATCode;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Company> _Company;
		
		private EntityRef<SupplierStatus> _SupplierStatus;
		
		/// <summary>
		/// Holds the SupplierGroup row named by _SupplierGroupId, and so is distinct from the
		/// _SupplierGroup text field. Its setter follows a shorter path than the other references.
		/// </summary>
		private EntityRef<SupplierGroup> _SupplierGroupLookup;
		
    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks that another part of this partial class may implement. Under C# rules, calls
    /// to a partial method that has no implementing declaration are not made, so the calls in the
    /// setters do nothing unless someone implements them. OnCreated runs at the end of the
    /// constructor.
    /// </summary>
    partial void OnCreated();
    /// <summary>
    /// Each ...Changing hook receives the new value while the field still holds the old one; each
    /// ...Changed hook runs after the field and the PropertyChanged event. An exception thrown from
    /// a Changing hook stops the setter before any event is raised or any field is written.
    /// </summary>
    partial void OnIdChanging(int value);
    partial void OnIdChanged();
    partial void OnCodeChanging(string value);
    partial void OnCodeChanged();
    partial void OnNameChanging(string value);
    partial void OnNameChanged();
    partial void OnShortNameChanging(string value);
    partial void OnShortNameChanged();
    partial void OnAddress1Changing(string value);
    partial void OnAddress1Changed();
    partial void OnAddress2Changing(string value);
    partial void OnAddress2Changed();
    partial void OnAddress3Changing(string value);
    partial void OnAddress3Changed();
    partial void OnTownChanging(string value);
    partial void OnTownChanged();
    partial void OnCountyChanging(string value);
    partial void OnCountyChanged();
    partial void OnPostcodeChanging(string value);
    partial void OnPostcodeChanged();
    partial void OnLiveChanging(bool value);
    partial void OnLiveChanged();
    partial void OnInternalChanging(bool value);
    partial void OnInternalChanged();
    partial void OnGoodsProviderChanging(bool value);
    partial void OnGoodsProviderChanged();
    partial void OnHaulierChanging(bool value);
    partial void OnHaulierChanged();
    partial void OnAgentChanging(bool value);
    partial void OnAgentChanged();
    partial void OnSpreaderChanging(bool value);
    partial void OnSpreaderChanged();
    partial void OnNotesChanging(string value);
    partial void OnNotesChanged();
    partial void OnDefaultPayCodeChanging(string value);
    partial void OnDefaultPayCodeChanged();
    partial void OnWasteCarriersIdChanging(string value);
    partial void OnWasteCarriersIdChanged();
    /// <summary>
    /// Nullable hook parameters get null when the property is being cleared.
    /// </summary>
    partial void OnWCIdExpiryChanging(System.Nullable<System.DateTime> value);
    partial void OnWCIdExpiryChanged();
    partial void OnWCIdIssuedByChanging(string value);
    partial void OnWCIdIssuedByChanged();
    partial void OnSupplierGroupChanging(string value);
    partial void OnSupplierGroupChanged();
    partial void OnSupplierSelfBillChanging(System.Nullable<bool> value);
    partial void OnSupplierSelfBillChanged();
    partial void OnSelfBillNoOfTicketsChanging(System.Nullable<int> value);
    partial void OnSelfBillNoOfTicketsChanged();
    /// <summary>
    /// The hooks for VatCodeId, AccountId, CompanyId and SupplierStatusId run only when the key
    /// property itself is set. Setting the matching reference property writes the key field
    /// directly and does not call them.
    /// </summary>
    partial void OnVatCodeIdChanging(System.Nullable<int> value);
    partial void OnVatCodeIdChanged();
    partial void OnAccountIdChanging(System.Nullable<int> value);
    partial void OnAccountIdChanged();
    partial void OnInvoicingChanging(System.Nullable<bool> value);
    partial void OnInvoicingChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnCreatedChanging(System.DateTime value);
    partial void OnCreatedChanged();
    partial void OnLastModifiedChanging(System.DateTime value);
    partial void OnLastModifiedChanged();
    partial void OnLastModifiedUserChanging(string value);
    partial void OnLastModifiedUserChanged();
    partial void OnVatRegNoChanging(string value);
    partial void OnVatRegNoChanged();
    partial void OnNoPostChanging(bool value);
    partial void OnNoPostChanged();
    partial void OnInsuranceDateChanging(System.Nullable<System.DateTime> value);
    partial void OnInsuranceDateChanged();
    partial void OnLatitudeChanging(System.Nullable<decimal> value);
    partial void OnLatitudeChanged();
    partial void OnLongitudeChanging(System.Nullable<decimal> value);
    partial void OnLongitudeChanged();
    partial void OnInsuranceChanging(string value);
    partial void OnInsuranceChanged();
    partial void OnInsuranceExpiryChanging(string value);
    partial void OnInsuranceExpiryChanged();
    partial void OnRef1Changing(string value);
    partial void OnRef1Changed();
    partial void OnRef2Changing(string value);
    partial void OnRef2Changed();
    partial void OnRef3Changing(string value);
    partial void OnRef3Changed();
    partial void OnCreateInvoiceSelfBillChanging(bool value);
    partial void OnCreateInvoiceSelfBillChanged();
    /// <summary>
    /// CompanyId hooks: as with the other key hooks, they are skipped when the key changes through
    /// the Company reference.
    /// </summary>
    partial void OnCompanyIdChanging(System.Nullable<int> value);
    partial void OnCompanyIdChanged();
    partial void OnCodeLedgerChanging(string value);
    partial void OnCodeLedgerChanged();
    partial void OnSupplierStatusIdChanging(System.Nullable<int> value);
    partial void OnSupplierStatusIdChanged();
    partial void OnRef4Changing(string value);
    partial void OnRef4Changed();
    partial void OnRef5Changing(string value);
    partial void OnRef5Changed();
    partial void OnRef6Changing(string value);
    partial void OnRef6Changed();
    partial void OnUnitChargeOverrideChanging(bool value);
    partial void OnUnitChargeOverrideChanged();
    partial void OnUnitDelChargeableCashChanging(bool value);
    partial void OnUnitDelChargeableCashChanged();
    partial void OnUnitDelChargeableAccountChanging(bool value);
    partial void OnUnitDelChargeableAccountChanged();
    partial void OnUnitExcChargeableCashChanging(bool value);
    partial void OnUnitExcChargeableCashChanged();
    partial void OnUnitExcChargeableAccountChanging(bool value);
    partial void OnUnitExcChargeableAccountChanged();
    partial void OnUnitColChargeableCashChanging(bool value);
    partial void OnUnitColChargeableCashChanged();
    partial void OnUnitColChargeableAccountChanging(bool value);
    partial void OnUnitColChargeableAccountChanged();
    partial void OnDoNotWeighWasteContainersChanging(System.Nullable<bool> value);
    partial void OnDoNotWeighWasteContainersChanged();
    partial void OnUrlChanging(string value);
    partial void OnUrlChanged();
    partial void OnTelephoneChanging(string value);
    partial void OnTelephoneChanged();
    /// <summary>
    /// SupplierGroupId hooks run for every effective change of that key, because no reference
    /// setter writes the field.
    /// </summary>
    partial void OnSupplierGroupIdChanging(System.Nullable<int> value);
    partial void OnSupplierGroupIdChanged();
    /// <summary>
    /// SpreaderSelfBill is the last column, and these are the last hooks.
    /// </summary>
    partial void OnSpreaderSelfBillChanging(bool value);
    partial void OnSpreaderSelfBillChanged();
    #endregion
		
		/// <summary>
		/// Creates all child collections before OnCreated runs, so an OnCreated implementation can
		/// already add children and trigger their attach callbacks. The references start empty.
		/// </summary>
		public Supplier()
		{
			// The first action runs when a Batch is added to this set and the second when one is
			// removed. Both are private methods at the end of the class, and every collection
			// below is wired the same way to its own pair.
			this._Batches = new EntitySet<Batch>(new Action<Batch>(this.attach_Batches), new Action<Batch>(this.detach_Batches));
			this._ZoneRates = new EntitySet<ZoneRate>(new Action<ZoneRate>(this.attach_ZoneRates), new Action<ZoneRate>(this.detach_ZoneRates));
			this._BatchTickets = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets), new Action<BatchTicket>(this.detach_BatchTickets));
			this._WebPortalUsers = new EntitySet<WebPortalUser>(new Action<WebPortalUser>(this.attach_WebPortalUsers), new Action<WebPortalUser>(this.detach_WebPortalUsers));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._SelfBillInvoices = new EntitySet<SelfBillInvoice>(new Action<SelfBillInvoice>(this.attach_SelfBillInvoices), new Action<SelfBillInvoice>(this.detach_SelfBillInvoices));
			// TransactionItems is wired like the rest, although its rows join through
			// PurchaseSupplierId rather than SupplierId.
			this._TransactionItems = new EntitySet<TransactionItem>(new Action<TransactionItem>(this.attach_TransactionItems), new Action<TransactionItem>(this.detach_TransactionItems));
			this._Vehicles = new EntitySet<Vehicle>(new Action<Vehicle>(this.attach_Vehicles), new Action<Vehicle>(this.detach_Vehicles));
			this._TradeContractItems = new EntitySet<TradeContractItem>(new Action<TradeContractItem>(this.attach_TradeContractItems), new Action<TradeContractItem>(this.detach_TradeContractItems));
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._PurchaseOrders = new EntitySet<PurchaseOrder>(new Action<PurchaseOrder>(this.attach_PurchaseOrders), new Action<PurchaseOrder>(this.detach_PurchaseOrders));
			this._Contacts = new EntitySet<Contact>(new Action<Contact>(this.attach_Contacts), new Action<Contact>(this.detach_Contacts));
			this._QuoteItems = new EntitySet<QuoteItem>(new Action<QuoteItem>(this.attach_QuoteItems), new Action<QuoteItem>(this.detach_QuoteItems));
			this._SkipOrders = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders), new Action<SkipOrder>(this.detach_SkipOrders));
			this._SkipJobs = new EntitySet<SkipJob>(new Action<SkipJob>(this.attach_SkipJobs), new Action<SkipJob>(this.detach_SkipJobs));
			this._ZoneSuppliers = new EntitySet<ZoneSupplier>(new Action<ZoneSupplier>(this.attach_ZoneSuppliers), new Action<ZoneSupplier>(this.detach_ZoneSuppliers));
			this._TradeContracts = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts), new Action<TradeContract>(this.detach_TradeContracts));
			this._OutletWasteRatios = new EntitySet<OutletWasteRatio>(new Action<OutletWasteRatio>(this.attach_OutletWasteRatios), new Action<OutletWasteRatio>(this.detach_OutletWasteRatios));
			// The weighbridge sets are wired the same way; their association mappings name the
			// child key HualierId.
			this._WeighbridgeTemplates = new EntitySet<WeighbridgeTemplate>(new Action<WeighbridgeTemplate>(this.attach_WeighbridgeTemplates), new Action<WeighbridgeTemplate>(this.detach_WeighbridgeTemplates));
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
			this._RMCOrders = new EntitySet<RMCOrder>(new Action<RMCOrder>(this.attach_RMCOrders), new Action<RMCOrder>(this.detach_RMCOrders));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._RMCJobs = new EntitySet<RMCJob>(new Action<RMCJob>(this.attach_RMCJobs), new Action<RMCJob>(this.detach_RMCJobs));
			this._SupplierServices = new EntitySet<SupplierService>(new Action<SupplierService>(this.attach_SupplierServices), new Action<SupplierService>(this.detach_SupplierServices));
			this._SmartWasteWasteCarriers = new EntitySet<SmartWasteWasteCarrier>(new Action<SmartWasteWasteCarrier>(this.attach_SmartWasteWasteCarriers), new Action<SmartWasteWasteCarrier>(this.detach_SmartWasteWasteCarriers));
			this._MaterialOrders = new EntitySet<MaterialOrder>(new Action<MaterialOrder>(this.attach_MaterialOrders), new Action<MaterialOrder>(this.detach_MaterialOrders));
			this._HazOrders = new EntitySet<HazOrder>(new Action<HazOrder>(this.attach_HazOrders), new Action<HazOrder>(this.detach_HazOrders));
			// The last child collection.
			this._Outlets = new EntitySet<Outlet>(new Action<Outlet>(this.attach_Outlets), new Action<Outlet>(this.detach_Outlets));
			// These assignments store the same empty value the fields already had, leaving each
			// reference with no loaded or assigned entity.
			this._VATCode = default(EntityRef<VATCode>);
			this._Account = default(EntityRef<Account>);
			this._Company = default(EntityRef<Company>);
			this._SupplierStatus = default(EntityRef<SupplierStatus>);
			this._SupplierGroupLookup = default(EntityRef<SupplierGroup>);
			// Runs last, after every field above has been initialised.
			OnCreated();
		}
		
		/// <summary>
		/// Identity primary key generated by the database. UpdateCheck.Never on this and every
		/// other column here means no column takes part in LINQ to SQL's optimistic concurrency
		/// check when a row is updated.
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
				// The guard means that assigning the current value raises no events and runs no
				// hooks, so the object is not reported as changed.
				if ((this._Id != value))
				{
					// The hook and PropertyChanging come before the write, so listeners see the
					// entity in its old state; PropertyChanged and the Changed hook come after it,
					// when the new value can already be read.
					this.OnIdChanging(value);
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
		/// <summary>
		/// nvarchar(50). The setter does not check length; the 50-character limit belongs only to
		/// the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				// For strings, != compares contents, so an equal string from another instance
				// counts as no change, while null and "" count as different values.
				if ((this._Code != value))
				{
					this.OnCodeChanging(value);
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
					this.OnCodeChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX), so the column imposes no practical length limit, unlike ShortName's 200.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.OnNameChanging(value);
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
					this.OnNameChanged();
				}
			}
		}
		
		/// <summary>
		/// ShortName, the Address lines, Town and County all map to nvarchar(200).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShortName", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
		public string ShortName
		{
			get
			{
				return this._ShortName;
			}
			set
			{
				if ((this._ShortName != value))
				{
					this.OnShortNameChanging(value);
					this.SendPropertyChanging();
					this._ShortName = value;
					this.SendPropertyChanged("ShortName");
					this.OnShortNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address1", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnAddress1Changing(value);
					this.SendPropertyChanging();
					this._Address1 = value;
					this.SendPropertyChanged("Address1");
					this.OnAddress1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address2", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnAddress2Changing(value);
					this.SendPropertyChanging();
					this._Address2 = value;
					this.SendPropertyChanged("Address2");
					this.OnAddress2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address3", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnAddress3Changing(value);
					this.SendPropertyChanging();
					this._Address3 = value;
					this.SendPropertyChanged("Address3");
					this.OnAddress3Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Town", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnTownChanging(value);
					this.SendPropertyChanging();
					this._Town = value;
					this.SendPropertyChanged("Town");
					this.OnTownChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_County", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
		public string County
		{
			get
			{
				return this._County;
			}
			set
			{
				if ((this._County != value))
				{
					this.OnCountyChanging(value);
					this.SendPropertyChanging();
					this._County = value;
					this.SendPropertyChanged("County");
					this.OnCountyChanged();
				}
			}
		}
		
		/// <summary>
		/// nvarchar(50). No format is checked here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.OnPostcodeChanging(value);
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
					this.OnPostcodeChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL; the in-memory value is always true or false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Live", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Live
		{
			get
			{
				return this._Live;
			}
			set
			{
				if ((this._Live != value))
				{
					this.OnLiveChanging(value);
					this.SendPropertyChanging();
					this._Live = value;
					this.SendPropertyChanged("Live");
					this.OnLiveChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Internal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Internal
		{
			get
			{
				return this._Internal;
			}
			set
			{
				if ((this._Internal != value))
				{
					this.OnInternalChanging(value);
					this.SendPropertyChanging();
					this._Internal = value;
					this.SendPropertyChanged("Internal");
					this.OnInternalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GoodsProvider", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool GoodsProvider
		{
			get
			{
				return this._GoodsProvider;
			}
			set
			{
				if ((this._GoodsProvider != value))
				{
					this.OnGoodsProviderChanging(value);
					this.SendPropertyChanging();
					this._GoodsProvider = value;
					this.SendPropertyChanged("GoodsProvider");
					this.OnGoodsProviderChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Haulier", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Haulier
		{
			get
			{
				return this._Haulier;
			}
			set
			{
				if ((this._Haulier != value))
				{
					this.OnHaulierChanging(value);
					this.SendPropertyChanging();
					this._Haulier = value;
					this.SendPropertyChanged("Haulier");
					this.OnHaulierChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Agent", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Agent
		{
			get
			{
				return this._Agent;
			}
			set
			{
				if ((this._Agent != value))
				{
					this.OnAgentChanging(value);
					this.SendPropertyChanging();
					this._Agent = value;
					this.SendPropertyChanged("Agent");
					this.OnAgentChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Spreader", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Spreader
		{
			get
			{
				return this._Spreader;
			}
			set
			{
				if ((this._Spreader != value))
				{
					this.OnSpreaderChanging(value);
					this.SendPropertyChanging();
					this._Spreader = value;
					this.SendPropertyChanged("Spreader");
					this.OnSpreaderChanged();
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX), like Name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.OnNotesChanging(value);
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
					this.OnNotesChanged();
				}
			}
		}
		
		/// <summary>
		/// nvarchar(50); the value is not checked against any list here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultPayCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string DefaultPayCode
		{
			get
			{
				return this._DefaultPayCode;
			}
			set
			{
				if ((this._DefaultPayCode != value))
				{
					this.OnDefaultPayCodeChanging(value);
					this.SendPropertyChanging();
					this._DefaultPayCode = value;
					this.SendPropertyChanged("DefaultPayCode");
					this.OnDefaultPayCodeChanged();
				}
			}
		}
		
		/// <summary>
		/// nvarchar(200). WCIdExpiry and WCIdIssuedBy are separate columns, and nothing here ties
		/// their values to this one.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteCarriersId", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
		public string WasteCarriersId
		{
			get
			{
				return this._WasteCarriersId;
			}
			set
			{
				if ((this._WasteCarriersId != value))
				{
					this.OnWasteCarriersIdChanging(value);
					this.SendPropertyChanging();
					this._WasteCarriersId = value;
					this.SendPropertyChanged("WasteCarriersId");
					this.OnWasteCarriersIdChanged();
				}
			}
		}
		
		/// <summary>
		/// For Nullable&lt;DateTime&gt;, != is true when exactly one side is null or both have
		/// different values. Null to null is no change, and no events fire.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WCIdExpiry", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> WCIdExpiry
		{
			get
			{
				return this._WCIdExpiry;
			}
			set
			{
				if ((this._WCIdExpiry != value))
				{
					this.OnWCIdExpiryChanging(value);
					this.SendPropertyChanging();
					this._WCIdExpiry = value;
					this.SendPropertyChanged("WCIdExpiry");
					this.OnWCIdExpiryChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WCIdIssuedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string WCIdIssuedBy
		{
			get
			{
				return this._WCIdIssuedBy;
			}
			set
			{
				if ((this._WCIdIssuedBy != value))
				{
					this.OnWCIdIssuedByChanging(value);
					this.SendPropertyChanging();
					this._WCIdIssuedBy = value;
					this.SendPropertyChanged("WCIdIssuedBy");
					this.OnWCIdIssuedByChanged();
				}
			}
		}
		
		/// <summary>
		/// Text column, independent of SupplierGroupId and SupplierGroupLookup.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierGroup", DbType="NVarChar(200)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierGroup
		{
			get
			{
				return this._SupplierGroup;
			}
			set
			{
				if ((this._SupplierGroup != value))
				{
					this.OnSupplierGroupChanging(value);
					this.SendPropertyChanging();
					this._SupplierGroup = value;
					this.SendPropertyChanged("SupplierGroup");
					this.OnSupplierGroupChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierSelfBill", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> SupplierSelfBill
		{
			get
			{
				return this._SupplierSelfBill;
			}
			set
			{
				// Lifted comparison: changing null to false counts as a change and raises events,
				// even though both may read as "not set" to a caller.
				if ((this._SupplierSelfBill != value))
				{
					this.OnSupplierSelfBillChanging(value);
					this.SendPropertyChanging();
					this._SupplierSelfBill = value;
					this.SendPropertyChanged("SupplierSelfBill");
					this.OnSupplierSelfBillChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable int. The setter accepts any value, including zero or negatives; no range is
		/// checked here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfBillNoOfTickets", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SelfBillNoOfTickets
		{
			get
			{
				return this._SelfBillNoOfTickets;
			}
			set
			{
				if ((this._SelfBillNoOfTickets != value))
				{
					this.OnSelfBillNoOfTicketsChanging(value);
					this.SendPropertyChanging();
					this._SelfBillNoOfTickets = value;
					this.SendPropertyChanged("SelfBillNoOfTickets");
					this.OnSelfBillNoOfTicketsChanged();
				}
			}
		}
		
		/// <summary>
		/// Key to a VATCode row. A direct set is allowed only while the VATCode reference has never
		/// been loaded or assigned; after that, the key has to be changed through the VATCode
		/// property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VatCodeId
		{
			get
			{
				return this._VatCodeId;
			}
			set
			{
				if ((this._VatCodeId != value))
				{
					// Example: once VATCode has been read from an attached context or assigned,
					// setting VatCodeId from 3 to 4 throws, and the field keeps 3. Setting it to 3
					// again does not throw, because the outer equality test fails first.
					if (this._VATCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnVatCodeIdChanging(value);
					this.SendPropertyChanging();
					this._VatCodeId = value;
					this.SendPropertyChanged("VatCodeId");
					this.OnVatCodeIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Key to an Account row, under the same rule as VatCodeId, here tied to the Account
		/// reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					// The test runs before the hook and events, so a rejected change leaves no
					// trace on listeners.
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnAccountIdChanging(value);
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
					this.OnAccountIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable bit, so three states, like SupplierSelfBill.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Invoicing", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Invoicing
		{
			get
			{
				return this._Invoicing;
			}
			set
			{
				if ((this._Invoicing != value))
				{
					this.OnInvoicingChanging(value);
					this.SendPropertyChanging();
					this._Invoicing = value;
					this.SendPropertyChanged("Invoicing");
					this.OnInvoicingChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag. This class does not filter rows by it; queries elsewhere have to do
		/// so if needed.
		/// </summary>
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
					this.OnDeletedChanging(value);
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
					this.OnDeletedChanged();
				}
			}
		}
		
		/// <summary>
		/// Required DateTime. The setter does not fill it in automatically; the caller supplies the
		/// value.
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
				if ((this._Created != value))
				{
					this.OnCreatedChanging(value);
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
					this.OnCreatedChanged();
				}
			}
		}
		
		/// <summary>
		/// Not updated by this class when other properties change; callers that need it current
		/// have to set it together with LastModifiedUser.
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
				if ((this._LastModified != value))
				{
					this.OnLastModifiedChanging(value);
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
					this.OnLastModifiedChanged();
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
					this.OnLastModifiedUserChanging(value);
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
					this.OnLastModifiedUserChanged();
				}
			}
		}
		
		/// <summary>
		/// nvarchar(250); no format is checked.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatRegNo", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string VatRegNo
		{
			get
			{
				return this._VatRegNo;
			}
			set
			{
				if ((this._VatRegNo != value))
				{
					this.OnVatRegNoChanging(value);
					this.SendPropertyChanging();
					this._VatRegNo = value;
					this.SendPropertyChanged("VatRegNo");
					this.OnVatRegNoChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag, false on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoPost", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool NoPost
		{
			get
			{
				return this._NoPost;
			}
			set
			{
				if ((this._NoPost != value))
				{
					this.OnNoPostChanging(value);
					this.SendPropertyChanging();
					this._NoPost = value;
					this.SendPropertyChanged("NoPost");
					this.OnNoPostChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable datetime; the lowercase "datetime" in the mapping is the same SQL Server type
		/// as "DateTime" elsewhere.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InsuranceDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> InsuranceDate
		{
			get
			{
				return this._InsuranceDate;
			}
			set
			{
				if ((this._InsuranceDate != value))
				{
					this.OnInsuranceDateChanging(value);
					this.SendPropertyChanging();
					this._InsuranceDate = value;
					this.SendPropertyChanged("InsuranceDate");
					this.OnInsuranceDateChanged();
				}
			}
		}
		
		/// <summary>
		/// decimal(9,6): the in-memory decimal can hold more digits or a larger magnitude than the
		/// column can store.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Latitude", DbType="decimal(9,6)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Latitude
		{
			get
			{
				return this._Latitude;
			}
			set
			{
				if ((this._Latitude != value))
				{
					this.OnLatitudeChanging(value);
					this.SendPropertyChanging();
					this._Latitude = value;
					this.SendPropertyChanged("Latitude");
					this.OnLatitudeChanged();
				}
			}
		}
		
		/// <summary>
		/// Same column type and setter path as Latitude.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Longitude", DbType="decimal(9,6)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Longitude
		{
			get
			{
				return this._Longitude;
			}
			set
			{
				if ((this._Longitude != value))
				{
					this.OnLongitudeChanging(value);
					this.SendPropertyChanging();
					this._Longitude = value;
					this.SendPropertyChanged("Longitude");
					this.OnLongitudeChanged();
				}
			}
		}
		
		/// <summary>
		/// Free-text nvarchar(250), not linked to InsuranceDate.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Insurance", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Insurance
		{
			get
			{
				return this._Insurance;
			}
			set
			{
				if ((this._Insurance != value))
				{
					this.OnInsuranceChanging(value);
					this.SendPropertyChanging();
					this._Insurance = value;
					this.SendPropertyChanged("Insurance");
					this.OnInsuranceChanged();
				}
			}
		}
		
		/// <summary>
		/// A string column, so no date parsing or ordering applies to it here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InsuranceExpiry", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string InsuranceExpiry
		{
			get
			{
				return this._InsuranceExpiry;
			}
			set
			{
				if ((this._InsuranceExpiry != value))
				{
					this.OnInsuranceExpiryChanging(value);
					this.SendPropertyChanging();
					this._InsuranceExpiry = value;
					this.SendPropertyChanged("InsuranceExpiry");
					this.OnInsuranceExpiryChanged();
				}
			}
		}
		
		/// <summary>
		/// Ref1 to Ref6 are unrestricted nvarchar(max) text columns with identical setters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref1", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string Ref1
		{
			get
			{
				return this._Ref1;
			}
			set
			{
				if ((this._Ref1 != value))
				{
					this.OnRef1Changing(value);
					this.SendPropertyChanging();
					this._Ref1 = value;
					this.SendPropertyChanged("Ref1");
					this.OnRef1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref2", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string Ref2
		{
			get
			{
				return this._Ref2;
			}
			set
			{
				if ((this._Ref2 != value))
				{
					this.OnRef2Changing(value);
					this.SendPropertyChanging();
					this._Ref2 = value;
					this.SendPropertyChanged("Ref2");
					this.OnRef2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref3", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string Ref3
		{
			get
			{
				return this._Ref3;
			}
			set
			{
				if ((this._Ref3 != value))
				{
					this.OnRef3Changing(value);
					this.SendPropertyChanging();
					this._Ref3 = value;
					this.SendPropertyChanged("Ref3");
					this.OnRef3Changed();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false on a new object. It is separate from the nullable SupplierSelfBill
		/// flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateInvoiceSelfBill", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreateInvoiceSelfBill
		{
			get
			{
				return this._CreateInvoiceSelfBill;
			}
			set
			{
				if ((this._CreateInvoiceSelfBill != value))
				{
					this.OnCreateInvoiceSelfBillChanging(value);
					this.SendPropertyChanging();
					this._CreateInvoiceSelfBill = value;
					this.SendPropertyChanged("CreateInvoiceSelfBill");
					this.OnCreateInvoiceSelfBillChanged();
				}
			}
		}
		
		/// <summary>
		/// Key to a Company row, under the same rule as VatCodeId, here tied to the Company
		/// reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					// Throws once the Company reference has been loaded or assigned; to change it,
					// assign a different Company instead.
					if (this._Company.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnCompanyIdChanging(value);
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
					this.OnCompanyIdChanged();
				}
			}
		}
		
		/// <summary>
		/// nvarchar(50) text; no link to any ledger table is mapped here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CodeLedger", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string CodeLedger
		{
			get
			{
				return this._CodeLedger;
			}
			set
			{
				if ((this._CodeLedger != value))
				{
					this.OnCodeLedgerChanging(value);
					this.SendPropertyChanging();
					this._CodeLedger = value;
					this.SendPropertyChanged("CodeLedger");
					this.OnCodeLedgerChanged();
				}
			}
		}
		
		/// <summary>
		/// Key to a SupplierStatus row, tied to the SupplierStatus reference in the same way.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierStatusId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierStatusId
		{
			get
			{
				return this._SupplierStatusId;
			}
			set
			{
				if ((this._SupplierStatusId != value))
				{
					// Same guard: once a SupplierStatus has been read or assigned, direct changes
					// to the key throw.
					if (this._SupplierStatus.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSupplierStatusIdChanging(value);
					this.SendPropertyChanging();
					this._SupplierStatusId = value;
					this.SendPropertyChanged("SupplierStatusId");
					this.OnSupplierStatusIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Ref4 to Ref6 repeat the Ref1 pattern.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref4", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string Ref4
		{
			get
			{
				return this._Ref4;
			}
			set
			{
				if ((this._Ref4 != value))
				{
					this.OnRef4Changing(value);
					this.SendPropertyChanging();
					this._Ref4 = value;
					this.SendPropertyChanged("Ref4");
					this.OnRef4Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref5", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string Ref5
		{
			get
			{
				return this._Ref5;
			}
			set
			{
				if ((this._Ref5 != value))
				{
					this.OnRef5Changing(value);
					this.SendPropertyChanging();
					this._Ref5 = value;
					this.SendPropertyChanged("Ref5");
					this.OnRef5Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref6", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string Ref6
		{
			get
			{
				return this._Ref6;
			}
			set
			{
				if ((this._Ref6 != value))
				{
					this.OnRef6Changing(value);
					this.SendPropertyChanging();
					this._Ref6 = value;
					this.SendPropertyChanged("Ref6");
					this.OnRef6Changed();
				}
			}
		}
		
		/// <summary>
		/// Plain bool property over a bit column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitChargeOverride", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool UnitChargeOverride
		{
			get
			{
				return this._UnitChargeOverride;
			}
			set
			{
				if ((this._UnitChargeOverride != value))
				{
					this.OnUnitChargeOverrideChanging(value);
					this.SendPropertyChanging();
					this._UnitChargeOverride = value;
					this.SendPropertyChanged("UnitChargeOverride");
					this.OnUnitChargeOverrideChanged();
				}
			}
		}
		
		/// <summary>
		/// The next six properties are Cash and Account variants of three flags (Del, Exc, Col),
		/// each one a plain bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitDelChargeableCash", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool UnitDelChargeableCash
		{
			get
			{
				return this._UnitDelChargeableCash;
			}
			set
			{
				if ((this._UnitDelChargeableCash != value))
				{
					this.OnUnitDelChargeableCashChanging(value);
					this.SendPropertyChanging();
					this._UnitDelChargeableCash = value;
					this.SendPropertyChanged("UnitDelChargeableCash");
					this.OnUnitDelChargeableCashChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitDelChargeableAccount", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool UnitDelChargeableAccount
		{
			get
			{
				return this._UnitDelChargeableAccount;
			}
			set
			{
				if ((this._UnitDelChargeableAccount != value))
				{
					this.OnUnitDelChargeableAccountChanging(value);
					this.SendPropertyChanging();
					this._UnitDelChargeableAccount = value;
					this.SendPropertyChanged("UnitDelChargeableAccount");
					this.OnUnitDelChargeableAccountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitExcChargeableCash", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool UnitExcChargeableCash
		{
			get
			{
				return this._UnitExcChargeableCash;
			}
			set
			{
				if ((this._UnitExcChargeableCash != value))
				{
					this.OnUnitExcChargeableCashChanging(value);
					this.SendPropertyChanging();
					this._UnitExcChargeableCash = value;
					this.SendPropertyChanged("UnitExcChargeableCash");
					this.OnUnitExcChargeableCashChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitExcChargeableAccount", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool UnitExcChargeableAccount
		{
			get
			{
				return this._UnitExcChargeableAccount;
			}
			set
			{
				if ((this._UnitExcChargeableAccount != value))
				{
					this.OnUnitExcChargeableAccountChanging(value);
					this.SendPropertyChanging();
					this._UnitExcChargeableAccount = value;
					this.SendPropertyChanged("UnitExcChargeableAccount");
					this.OnUnitExcChargeableAccountChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitColChargeableCash", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool UnitColChargeableCash
		{
			get
			{
				return this._UnitColChargeableCash;
			}
			set
			{
				if ((this._UnitColChargeableCash != value))
				{
					this.OnUnitColChargeableCashChanging(value);
					this.SendPropertyChanging();
					this._UnitColChargeableCash = value;
					this.SendPropertyChanged("UnitColChargeableCash");
					this.OnUnitColChargeableCashChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitColChargeableAccount", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool UnitColChargeableAccount
		{
			get
			{
				return this._UnitColChargeableAccount;
			}
			set
			{
				if ((this._UnitColChargeableAccount != value))
				{
					this.OnUnitColChargeableAccountChanging(value);
					this.SendPropertyChanging();
					this._UnitColChargeableAccount = value;
					this.SendPropertyChanged("UnitColChargeableAccount");
					this.OnUnitColChargeableAccountChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable, so callers must decide how to treat null separately from false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DoNotWeighWasteContainers", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> DoNotWeighWasteContainers
		{
			get
			{
				return this._DoNotWeighWasteContainers;
			}
			set
			{
				if ((this._DoNotWeighWasteContainers != value))
				{
					this.OnDoNotWeighWasteContainersChanging(value);
					this.SendPropertyChanging();
					this._DoNotWeighWasteContainers = value;
					this.SendPropertyChanged("DoNotWeighWasteContainers");
					this.OnDoNotWeighWasteContainersChanged();
				}
			}
		}
		
		/// <summary>
		/// nvarchar(255); nothing checks that the text is a well-formed address.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Url", DbType="nvarchar(255)", UpdateCheck=UpdateCheck.Never)]
		public string Url
		{
			get
			{
				return this._Url;
			}
			set
			{
				if ((this._Url != value))
				{
					this.OnUrlChanging(value);
					this.SendPropertyChanging();
					this._Url = value;
					this.SendPropertyChanged("Url");
					this.OnUrlChanged();
				}
			}
		}
		
		/// <summary>
		/// nvarchar(20), the shortest string column here. The setter does not check length or
		/// format.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Telephone", DbType="nvarchar(20)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnTelephoneChanging(value);
					this.SendPropertyChanging();
					this._Telephone = value;
					this.SendPropertyChanged("Telephone");
					this.OnTelephoneChanged();
				}
			}
		}
		
		/// <summary>
		/// Key to a SupplierGroup row. It throws once SupplierGroupLookup has a loaded or assigned
		/// value, but since that setter never writes this field, the two can disagree in memory.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierGroupId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierGroupId
		{
			get
			{
				return this._SupplierGroupId;
			}
			set
			{
				if ((this._SupplierGroupId != value))
				{
					// Example: after SupplierGroupLookup is assigned any group, setting
					// SupplierGroupId from 2 to 5 throws, and the field keeps 2.
					if (this._SupplierGroupLookup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSupplierGroupIdChanging(value);
					this.SendPropertyChanging();
					this._SupplierGroupId = value;
					this.SendPropertyChanged("SupplierGroupId");
					this.OnSupplierGroupIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Last column: Bit NOT NULL, false on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreaderSelfBill", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SpreaderSelfBill
		{
			get
			{
				return this._SpreaderSelfBill;
			}
			set
			{
				if ((this._SpreaderSelfBill != value))
				{
					this.OnSpreaderSelfBillChanging(value);
					this.SendPropertyChanging();
					this._SpreaderSelfBill = value;
					this.SendPropertyChanged("SpreaderSelfBill");
					this.OnSpreaderSelfBillChanged();
				}
			}
		}
		
		/// <summary>
		/// Rows of Batch whose SupplierId member equals this supplier's Id. The getter always
		/// returns the same set object; with an attached DataContext, LINQ to SQL fills it on first
		/// use by default.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Batch", Storage="_Batches", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<Batch> Batches
		{
			get
			{
				return this._Batches;
			}
			set
			{
				// Assign changes the contents of the existing set rather than replacing the field,
				// so the callbacks registered in the constructor keep running for the items that
				// move in or out.
				this._Batches.Assign(value);
			}
		}
		
		/// <summary>
		/// Joined through the child's HaulierId member rather than SupplierId. BatchTickets,
		/// MaterialOrderItems, RMCOrderItems and RMCJobs join the same way.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_ZoneRate", Storage="_ZoneRates", ThisKey="Id", OtherKey="HaulierId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_BatchTicket", Storage="_BatchTickets", ThisKey="Id", OtherKey="HaulierId")]
		public EntitySet<BatchTicket> BatchTickets
		{
			get
			{
				return this._BatchTickets;
			}
			set
			{
				this._BatchTickets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_WebPortalUser", Storage="_WebPortalUsers", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<WebPortalUser> WebPortalUsers
		{
			get
			{
				return this._WebPortalUsers;
			}
			set
			{
				this._WebPortalUsers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Price", Storage="_Prices", ThisKey="Id", OtherKey="SupplierId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SelfBillInvoice", Storage="_SelfBillInvoices", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<SelfBillInvoice> SelfBillInvoices
		{
			get
			{
				return this._SelfBillInvoices;
			}
			set
			{
				this._SelfBillInvoices.Assign(value);
			}
		}
		
		/// <summary>
		/// Joined through PurchaseSupplierId on TransactionItem, although the attach callback still
		/// sets that child's Supplier property.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_TransactionItem", Storage="_TransactionItems", ThisKey="Id", OtherKey="PurchaseSupplierId")]
		public EntitySet<TransactionItem> TransactionItems
		{
			get
			{
				return this._TransactionItems;
			}
			set
			{
				this._TransactionItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Vehicle", Storage="_Vehicles", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<Vehicle> Vehicles
		{
			get
			{
				return this._Vehicles;
			}
			set
			{
				this._Vehicles.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_TradeContractItem", Storage="_TradeContractItems", ThisKey="Id", OtherKey="SupplierId")]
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
		
		/// <summary>
		/// Joined through HaulierId, like ZoneRates.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="HaulierId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_PurchaseOrder", Storage="_PurchaseOrders", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<PurchaseOrder> PurchaseOrders
		{
			get
			{
				return this._PurchaseOrders;
			}
			set
			{
				this._PurchaseOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Contact", Storage="_Contacts", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<Contact> Contacts
		{
			get
			{
				return this._Contacts;
			}
			set
			{
				this._Contacts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_QuoteItem", Storage="_QuoteItems", ThisKey="Id", OtherKey="SupplierId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SkipOrder", Storage="_SkipOrders", ThisKey="Id", OtherKey="SupplierId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SkipJob", Storage="_SkipJobs", ThisKey="Id", OtherKey="SupplierId")]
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
		
		/// <summary>
		/// ZoneSupplier rows join through SupplierId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_ZoneSupplier", Storage="_ZoneSuppliers", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<ZoneSupplier> ZoneSuppliers
		{
			get
			{
				return this._ZoneSuppliers;
			}
			set
			{
				this._ZoneSuppliers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_TradeContract", Storage="_TradeContracts", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<TradeContract> TradeContracts
		{
			get
			{
				return this._TradeContracts;
			}
			set
			{
				this._TradeContracts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_OutletWasteRatio", Storage="_OutletWasteRatios", ThisKey="Id", OtherKey="SupplierId")]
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
		/// OtherKey names the member on WeighbridgeTemplate as it is spelt there, HualierId; the
		/// mapping matches by that exact name, so renaming either side breaks the association.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_WeighbridgeTemplate", Storage="_WeighbridgeTemplates", ThisKey="Id", OtherKey="HualierId")]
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
		
		/// <summary>
		/// Same HualierId key name as WeighbridgeTemplates.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="HualierId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_RMCOrder", Storage="_RMCOrders", ThisKey="Id", OtherKey="SupplierId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="HaulierId")]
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
		
		/// <summary>
		/// Joined through HaulierId on RMCJob.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_RMCJob", Storage="_RMCJobs", ThisKey="Id", OtherKey="HaulierId")]
		public EntitySet<RMCJob> RMCJobs
		{
			get
			{
				return this._RMCJobs;
			}
			set
			{
				this._RMCJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SupplierService", Storage="_SupplierServices", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<SupplierService> SupplierServices
		{
			get
			{
				return this._SupplierServices;
			}
			set
			{
				this._SupplierServices.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SmartWasteWasteCarrier", Storage="_SmartWasteWasteCarriers", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<SmartWasteWasteCarrier> SmartWasteWasteCarriers
		{
			get
			{
				return this._SmartWasteWasteCarriers;
			}
			set
			{
				this._SmartWasteWasteCarriers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_MaterialOrder", Storage="_MaterialOrders", ThisKey="Id", OtherKey="SupplierId")]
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
		
		/// <summary>
		/// Joined through TransportHaulierId on HazOrder, the only association here that uses that
		/// key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_HazOrder", Storage="_HazOrders", ThisKey="Id", OtherKey="TransportHaulierId")]
		public EntitySet<HazOrder> HazOrders
		{
			get
			{
				return this._HazOrders;
			}
			set
			{
				this._HazOrders.Assign(value);
			}
		}
		
		/// <summary>
		/// Outlet rows join through SupplierId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Outlet", Storage="_Outlets", ThisKey="Id", OtherKey="SupplierId")]
		public EntitySet<Outlet> Outlets
		{
			get
			{
				return this._Outlets;
			}
			set
			{
				this._Outlets.Assign(value);
			}
		}
		
		/// <summary>
		/// Parent reference over VatCodeId. IsForeignKey marks this side as holding the key, so the
		/// setter keeps VatCodeId and the VATCode's Suppliers collection in line with the entity it
		/// stores.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_Supplier", Storage="_VATCode", ThisKey="VatCodeId", OtherKey="Id", IsForeignKey=true)]
		public VATCode VATCode
		{
			get
			{
				return this._VATCode.Entity;
			}
			set
			{
				VATCode previousValue = this._VATCode.Entity;
				// The second test lets the first assignment through even when the values match.
				// For example, on a new Supplier, setting VATCode = null still clears VatCodeId
				// and marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._VATCode.HasLoadedOrAssignedValue == false)))
				{
					// Raised once, before either collection or the key changes, so listeners see
					// the old state.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old parent's collection is touched.
						// If that removal calls back into this setter with null, the call finds
						// nothing to change and returns instead of recursing.
						this._VATCode.Entity = null;
						previousValue.Suppliers.Remove(this);
					}
					this._VATCode.Entity = value;
					if ((value != null))
					{
						// Adding to the new parent's collection after the reference is stored
						// means that a callback which sets VATCode to the same value again finds
						// no change.
						value.Suppliers.Add(this);
						// The key field is written directly from value.Id as it is at this moment,
						// without the VatCodeId hooks or a "VatCodeId" PropertyChanged event.
						this._VatCodeId = value.Id;
					}
					else
					{
						// A null parent leaves a null key, written as NULL in the nullable Int
						// column.
						this._VatCodeId = default(Nullable<int>);
					}
					// Only "VATCode" is announced, even though the key value may have changed as
					// well.
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		/// <summary>
		/// Same path as VATCode, applied to Account, its Suppliers collection and AccountId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Supplier", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				// Example: with Account A loaded, setting Account = B runs the steps; setting
				// Account = A again does nothing.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared first for the same reason as in the VATCode setter: a callback
						// from the removal sees no change.
						this._Account.Entity = null;
						previousValue.Suppliers.Remove(this);
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						value.Suppliers.Add(this);
						// AccountId follows the new parent's Id directly, with no AccountId hooks
						// or events.
						this._AccountId = value.Id;
					}
					else
					{
						// Clearing Account also clears AccountId.
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		/// <summary>
		/// Same path as VATCode, applied to Company, its Suppliers collection and CompanyId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Supplier", Storage="_Company", ThisKey="CompanyId", OtherKey="Id", IsForeignKey=true)]
		public Company Company
		{
			get
			{
				return this._Company.Entity;
			}
			set
			{
				Company previousValue = this._Company.Entity;
				if (((previousValue != value) 
							|| (this._Company.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before the old Company's collection is updated, so a callback
						// cannot loop.
						this._Company.Entity = null;
						previousValue.Suppliers.Remove(this);
					}
					this._Company.Entity = value;
					if ((value != null))
					{
						value.Suppliers.Add(this);
						// The CompanyId field is overwritten directly, which is why the CompanyId
						// setter refuses direct changes once this reference is in use.
						this._CompanyId = value.Id;
					}
					else
					{
						this._CompanyId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Company");
				}
			}
		}
		
		/// <summary>
		/// Same path as VATCode, applied to SupplierStatus, its Suppliers collection and
		/// SupplierStatusId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SupplierStatus_Supplier", Storage="_SupplierStatus", ThisKey="SupplierStatusId", OtherKey="Id", IsForeignKey=true)]
		public SupplierStatus SupplierStatus
		{
			get
			{
				return this._SupplierStatus.Entity;
			}
			set
			{
				SupplierStatus previousValue = this._SupplierStatus.Entity;
				if (((previousValue != value) 
							|| (this._SupplierStatus.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Same ordering as the other references: clear the reference, then remove
						// this supplier from the old status's collection.
						this._SupplierStatus.Entity = null;
						previousValue.Suppliers.Remove(this);
					}
					this._SupplierStatus.Entity = value;
					if ((value != null))
					{
						value.Suppliers.Add(this);
						// The key follows the new status's Id, or becomes null in the else branch.
						this._SupplierStatusId = value.Id;
					}
					else
					{
						this._SupplierStatusId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SupplierStatus");
				}
			}
		}
		
		/// <summary>
		/// Reference to the SupplierGroup row named by SupplierGroupId. Its setter changes only the
		/// stored entity: it neither writes SupplierGroupId nor touches any collection on the
		/// group.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SupplierGroup_Supplier", Storage="_SupplierGroupLookup", ThisKey="SupplierGroupId", OtherKey="Id", IsForeignKey=true)]
		public SupplierGroup SupplierGroupLookup
		{
			get
			{
				return this._SupplierGroupLookup.Entity;
			}
			set
			{
				SupplierGroup previousValue = this._SupplierGroupLookup.Entity;
				// Only identity is compared. For example, on a new object, assigning null matches
				// the empty reference and does nothing, so the reference stays unassigned and
				// SupplierGroupId remains directly settable.
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					// Any assignment that does run leaves the reference holding an assigned value.
					// From then on, the SupplierGroupId setter throws on any change.
					this._SupplierGroupLookup.Entity = value;
					this.SendPropertyChanged("SupplierGroupLookup");
				}
			}
		}
		
		/// <summary>
		/// Raised before a value changes, always with the shared empty-name arguments from
		/// emptyChangingEventArgs.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a value changes, with the property's name, or the reference property's name
		/// for parent links.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can change how the notice is sent. With no subscriber it does
		/// nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new arguments per call, unlike SendPropertyChanging, because each notice
		/// carries a property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a Batch is added to Batches. It first marks this supplier as changing, then
		/// points the child's Supplier at this object so the child's side of the link agrees with
		/// the collection.
		/// </summary>
		private void attach_Batches(Batch entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		/// <summary>
		/// Runs when a Batch is removed from Batches. It marks this supplier as changing and sets
		/// the child's Supplier to null.
		/// </summary>
		private void detach_Batches(Batch entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Same pattern for ZoneRates: the child's Supplier is set, although the association key on
		/// ZoneRate is HaulierId.
		/// </summary>
		private void attach_ZoneRates(ZoneRate entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_ZoneRates(ZoneRate entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Same pattern for BatchTickets, whose rows join through HaulierId.
		/// </summary>
		private void attach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_WebPortalUsers(WebPortalUser entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_WebPortalUsers(WebPortalUser entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Same pattern for Prices.
		/// </summary>
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_SelfBillInvoices(SelfBillInvoice entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_SelfBillInvoices(SelfBillInvoice entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// The child's property is still Supplier, even though TransactionItems join through
		/// PurchaseSupplierId.
		/// </summary>
		private void attach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		/// <summary>
		/// Removal from TransactionItems clears that child's Supplier.
		/// </summary>
		private void detach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_Vehicles(Vehicle entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_Vehicles(Vehicle entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_PurchaseOrders(PurchaseOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_PurchaseOrders(PurchaseOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Same pattern for Contacts.
		/// </summary>
		private void attach_Contacts(Contact entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_Contacts(Contact entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_ZoneSuppliers(ZoneSupplier entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_ZoneSuppliers(ZoneSupplier entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_OutletWasteRatios(OutletWasteRatio entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_OutletWasteRatios(OutletWasteRatio entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Same pattern for WeighbridgeTemplates, whose mapping uses the HualierId key.
		/// </summary>
		private void attach_WeighbridgeTemplates(WeighbridgeTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_WeighbridgeTemplates(WeighbridgeTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Same pattern for WeighbridgeJobs, also keyed by HualierId.
		/// </summary>
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_RMCOrders(RMCOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_RMCOrders(RMCOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Same pattern for RMCJobs, keyed by HaulierId.
		/// </summary>
		private void attach_RMCJobs(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_RMCJobs(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_SupplierServices(SupplierService entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_SupplierServices(SupplierService entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_SmartWasteWasteCarriers(SmartWasteWasteCarrier entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_SmartWasteWasteCarriers(SmartWasteWasteCarrier entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		private void attach_MaterialOrders(MaterialOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		private void detach_MaterialOrders(MaterialOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Same pattern for HazOrders, keyed by TransportHaulierId.
		/// </summary>
		private void attach_HazOrders(HazOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		/// <summary>
		/// Removal from HazOrders sets the child's Supplier to null.
		/// </summary>
		private void detach_HazOrders(HazOrder entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
		
		/// <summary>
		/// Last attach callback, for Outlets, with the same two steps as the rest.
		/// </summary>
		private void attach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = this;
		}
		
		/// <summary>
		/// Last detach callback: SendPropertyChanging first, then the Outlet's Supplier is set to
		/// null.
		/// </summary>
		private void detach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Supplier = null;
		}
	}
}
