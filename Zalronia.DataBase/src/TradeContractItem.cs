/*
 * Maps one row of dbo.TradeContractItem for LINQ to SQL: a column property per field, a reference
 * property per foreign key and an EntitySet per child table. Scalar setters raise
 * PropertyChanging, write the field and raise PropertyChanged only when the value differs, which
 * lets a DataContext snapshot originals and find changed rows. Each foreign-key field shares state
 * with its reference: setting the reference copies the referenced Id into the key, and once the
 * reference is loaded or assigned the key setter refuses direct changes. Child sets call private
 * attach and detach methods that point each added or removed child at this item or away from it.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TradeContractItem")]
	public partial class TradeContractItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared PropertyChanging argument with an empty property name is reused for every
		/// change. Handlers learn that the entity is about to change but not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Each nullable key field, such as _OutletId, is paired with an EntityRef, such as
		/// _Outlet. The key holds the raw column value and the reference holds the loaded object;
		/// the Outlet setter writes both together.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<int> _PriceId;
		
		private EntityRef<Price> _Price;
		
		/// <summary>
		/// ContractId pairs with _TradeContract even though the names differ; the association
		/// attribute on TradeContract links them.
		/// </summary>
		private System.Nullable<int> _ContractId;
		
		private EntityRef<TradeContract> _TradeContract;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<int> _RoundTemplateId;
		
		private EntityRef<RoundTemplate> _RoundTemplate;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		/// <summary>
		/// Decimal fields map to Decimal(18,2) columns, which keep two digits after the point and
		/// at most sixteen before it.
		/// </summary>
		private System.Nullable<decimal> _CHPBWAbove;
		
		private System.Nullable<decimal> _CHPBWRate;
		
		private bool _CreateInvoiceData;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _CustomerOrderNo;
		
		private bool _Deleted;
		
		private bool _ExcludeFromDOC;
		
		private string _ExternalReference;
		
		/// <summary>
		/// Frequency, WeekNo and the other NVarChar(MAX) strings are stored as free text, and
		/// nothing in this class parses them.
		/// </summary>
		private string _Frequency;
		
		private string _ModifiedBy;
		
		private System.Nullable<System.DateTime> _ModifiedDate;
		
		private string _Notes;
		
		private System.Nullable<decimal> _PBWAbove;
		
		/// <summary>
		/// A char defaults to '\0', so a new item holds that value in PBWBuyOrSell until a caller
		/// sets it, and that is what an insert sends to the NOT NULL column.
		/// </summary>
		private char _PBWBuyOrSell;
		
		private System.Nullable<decimal> _PBWRate;
		
		private bool _PayByWeight;
		
		private System.Nullable<decimal> _PricePerUnit;
		
		private System.Nullable<decimal> _ProdPrice;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<decimal> _ProductPriceCH;
		
		private System.Nullable<decimal> _Qty;
		
		private System.Nullable<int> _QtyOfBins;
		
		private System.Nullable<int> _SalesRepId;
		
		private System.Nullable<System.DateTime> _ScheduleStartDate;
		
		private System.Nullable<int> _ScheduleWeeks;
		
		private System.Nullable<System.DateTime> _ScheduledFor;
		
		private System.Nullable<System.DateTime> _SelfChargeUptoDate;
		
		private bool _SelfContainedCharge;
		
		private System.Nullable<int> _VatCodeId;
		
		private System.Nullable<int> _WasteTypeId;
		
		/// <summary>
		/// _Product and _Product1 both hold Product objects but over different keys: _Product
		/// follows _ProductId and _Product1 follows _WasteTypeId.
		/// </summary>
		private EntityRef<Product> _Product;
		
		private bool _CertificateOfDestructionRequired;
		
		private System.Nullable<int> _EmptyMinCount;
		
		private System.Nullable<int> _EmptyMinCountBy;
		
		private System.Nullable<decimal> _HaulPrice;
		
		private System.Nullable<System.DateTime> _LastRentalDate;
		
		private System.Nullable<decimal> _MaxPrice;
		
		private System.Nullable<decimal> _OverridePricePerUnit;
		
		private System.Nullable<int> _OverridePricePerUnitFrequency;
		
		private System.Nullable<bool> _PBWByCompletedBins;
		
		private System.Nullable<System.DateTime> _PBWChargeUpToDate;
		
		private bool _PBWIncludeZeroWeightCollections;
		
		private bool _PBWPayPerTon;
		
		private System.Nullable<int> _PBWTimePeriod;
		
		private bool _ReceiptRequired;
		
		private System.Nullable<System.DateTime> _ScheduledDate;
		
		private bool _SignatureRequired;
		
		private System.Nullable<int> _SingleRecordQty;
		
		private string _WeekNo;
		
		/// <summary>
		/// Child collections are loaded through keys on the child tables that point at this item's
		/// Id. Each set is created once in the constructor, and afterwards only its contents
		/// change.
		/// </summary>
		private EntitySet<ActionEvent> _ActionEvents;
		
		private EntitySet<Collection> _Collections;
		
		private EntitySet<PriceBanding> _PriceBandings;
		
		private EntitySet<ProductContract> _ProductContracts;
		
		private EntityRef<Product> _Product1;
		
		private bool _EmptyEnabled;
		
		private EntitySet<Suspension> _Suspensions;
		
		private EntitySet<TradeContractItemLink> _TradeContractItemLinks1;
		
		private bool _BeenScheduled;
		
		private bool _CreateZeroValueInvoiceData;
		
		private System.Nullable<decimal> _EmptyPPU;
		
		private bool _EmptyPPUAsPercentage;
		
		private bool _ExcludeAutoAgencyCompletion;
		
		private bool _GroupedImport;
		
		private string _InternalNotes;
		
		private System.Nullable<int> _LinkedBuildType;
		
		private System.Nullable<int> _MaxCollections;
		
		private bool _ModifiedFlag;
		
		private string _PBWEmail;
		
		private System.Nullable<int> _PriceCHId;
		
		private System.Nullable<int> _ProductCompleteId;
		
		private System.Nullable<decimal> _ProductCompletePPU;
		
		private System.Nullable<int> _ReimburseLevel;
		
		private bool _ReimburseUncollected;
		
		private System.Nullable<decimal> _Revenue;
		
		private string _VATCode;
		
		private System.Nullable<decimal> _WeeklyValue;
		
		/// <summary>
		/// _SalesRep is the reference behind _SalesRepId and is declared after all other fields.
		/// </summary>
		private EntityRef<SalesRep> _SalesRep;
		
		/// <summary>
		/// Default EntityRef values are neither loaded nor assigned. Each key setter can therefore
		/// change its key freely until the matching reference is loaded or assigned.
		/// </summary>
		public TradeContractItem()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Price = default(EntityRef<Price>);
			this._TradeContract = default(EntityRef<TradeContract>);
			this._Supplier = default(EntityRef<Supplier>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._RoundTemplate = default(EntityRef<RoundTemplate>);
			this._Zone = default(EntityRef<Zone>);
			this._Product = default(EntityRef<Product>);
			// Each EntitySet gets the attach and detach callbacks for its child type. Add and
			// Remove on the set therefore also update the child's TradeContractItem reference.
			this._ActionEvents = new EntitySet<ActionEvent>(new Action<ActionEvent>(this.attach_ActionEvents), new Action<ActionEvent>(this.detach_ActionEvents));
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._PriceBandings = new EntitySet<PriceBanding>(new Action<PriceBanding>(this.attach_PriceBandings), new Action<PriceBanding>(this.detach_PriceBandings));
			this._ProductContracts = new EntitySet<ProductContract>(new Action<ProductContract>(this.attach_ProductContracts), new Action<ProductContract>(this.detach_ProductContracts));
			this._Product1 = default(EntityRef<Product>);
			this._Suspensions = new EntitySet<Suspension>(new Action<Suspension>(this.attach_Suspensions), new Action<Suspension>(this.detach_Suspensions));
			this._TradeContractItemLinks1 = new EntitySet<TradeContractItemLink>(new Action<TradeContractItemLink>(this.attach_TradeContractItemLinks1), new Action<TradeContractItemLink>(this.detach_TradeContractItemLinks1));
			this._SalesRep = default(EntityRef<SalesRep>);
		}
		
		/// <summary>
		/// The database generates this identity primary key, and AutoSync.OnInsert reads it back
		/// after an insert. Because Storage names _Id, the value lands in the field without passing
		/// through this setter or raising its events.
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
				// Every scalar setter below uses the same guard: an equal value raises no events,
				// so assigning 7 when Id is 7 does nothing.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Raw key for the Outlet association; it is null when the item has no outlet.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OutletId
		{
			get
			{
				return this._OutletId;
			}
			set
			{
				if ((this._OutletId != value))
				{
					// Once _Outlet is loaded or assigned, changing the key alone would leave it
					// naming a different row than Outlet, so the setter throws. Assign Outlet
					// instead, which updates this key too. Assigning the same key value never
					// reaches this check.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EWCCodeId
		{
			get
			{
				return this._EWCCodeId;
			}
			set
			{
				if ((this._EWCCodeId != value))
				{
					if (this._EWCCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceId
		{
			get
			{
				return this._PriceId;
			}
			set
			{
				if ((this._PriceId != value))
				{
					if (this._Price.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PriceId = value;
					this.SendPropertyChanged("PriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContractId
		{
			get
			{
				return this._ContractId;
			}
			set
			{
				if ((this._ContractId != value))
				{
					if (this._TradeContract.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ContractId = value;
					this.SendPropertyChanged("ContractId");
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
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				if ((this._UnitOfSaleId != value))
				{
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundTemplateId
		{
			get
			{
				return this._RoundTemplateId;
			}
			set
			{
				if ((this._RoundTemplateId != value))
				{
					if (this._RoundTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundTemplateId = value;
					this.SendPropertyChanged("RoundTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ZoneId
		{
			get
			{
				return this._ZoneId;
			}
			set
			{
				if ((this._ZoneId != value))
				{
					if (this._Zone.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ZoneId = value;
					this.SendPropertyChanged("ZoneId");
				}
			}
		}
		
		/// <summary>
		/// Reference side of the OutletId key: ThisKey OutletId is matched against Outlet.Id, and
		/// IsForeignKey marks this item as the row holding the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_TradeContractItem", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				// The old Outlet is captured before anything changes so it can be taken out of its
				// list afterwards.
				Outlet previousValue = this._Outlet.Entity;
				// The second condition lets an assignment proceed when the reference was never
				// loaded or assigned, even if the values compare equal. For example, setting null
				// on a fresh item still marks the reference as assigned and clears the key.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					// Raised before anything is touched, so a tracker listening for it can record
					// the original state first.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this item is removed from the old
						// Outlet's list. If that removal leads back into this setter with null,
						// the guard above sees no change and stops.
						this._Outlet.Entity = null;
						previousValue.TradeContractItems.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// This runs after _Outlet already holds value, so a round trip into this
						// setter with the same Outlet finds nothing to do.
						value.TradeContractItems.Add(this);
						// The key is copied from the object: an Outlet whose Id is 42 sets
						// _OutletId to 42, and null sets it to null. An Outlet not yet inserted
						// passes whatever its Id holds now, for example 0. The field is written
						// directly, so only an Outlet change event is raised, not an OutletId one.
						this._OutletId = value.Id;
					}
					else
					{
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// EWCCode follows the same two-sided pattern over EWCCodeId: this item is removed from the
		/// old EWCCode's TradeContractItems and added to the new one's.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_TradeContractItem", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._EWCCode.Entity = null;
						previousValue.TradeContractItems.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.TradeContractItems.Add(this);
						this._EWCCodeId = value.Id;
					}
					else
					{
						this._EWCCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		/// <summary>
		/// Price follows the same two-sided pattern over PriceId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_TradeContractItem", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price
		{
			get
			{
				return this._Price.Entity;
			}
			set
			{
				Price previousValue = this._Price.Entity;
				if (((previousValue != value) 
							|| (this._Price.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price.Entity = null;
						previousValue.TradeContractItems.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.TradeContractItems.Add(this);
						this._PriceId = value.Id;
					}
					else
					{
						this._PriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		/// <summary>
		/// The key behind TradeContract is ContractId, not TradeContractId. This setter writes
		/// _ContractId, and the ContractId setter guards against _TradeContract.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_TradeContractItem", Storage="_TradeContract", ThisKey="ContractId", OtherKey="Id", IsForeignKey=true)]
		public TradeContract TradeContract
		{
			get
			{
				return this._TradeContract.Entity;
			}
			set
			{
				TradeContract previousValue = this._TradeContract.Entity;
				if (((previousValue != value) 
							|| (this._TradeContract.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContract.Entity = null;
						previousValue.TradeContractItems.Remove(this);
					}
					this._TradeContract.Entity = value;
					if ((value != null))
					{
						value.TradeContractItems.Add(this);
						this._ContractId = value.Id;
					}
					else
					{
						this._ContractId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("TradeContract");
				}
			}
		}
		
		/// <summary>
		/// Supplier, UnitOfSale, RoundTemplate and Zone below repeat the Outlet pattern, each over
		/// its own Id key and each keeping the other side's TradeContractItems list in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_TradeContractItem", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						previousValue.TradeContractItems.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.TradeContractItems.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_TradeContractItem", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.TradeContractItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.TradeContractItems.Add(this);
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						this._UnitOfSaleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_TradeContractItem", Storage="_RoundTemplate", ThisKey="RoundTemplateId", OtherKey="Id", IsForeignKey=true)]
		public RoundTemplate RoundTemplate
		{
			get
			{
				return this._RoundTemplate.Entity;
			}
			set
			{
				RoundTemplate previousValue = this._RoundTemplate.Entity;
				if (((previousValue != value) 
							|| (this._RoundTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RoundTemplate.Entity = null;
						previousValue.TradeContractItems.Remove(this);
					}
					this._RoundTemplate.Entity = value;
					if ((value != null))
					{
						value.TradeContractItems.Add(this);
						this._RoundTemplateId = value.Id;
					}
					else
					{
						this._RoundTemplateId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RoundTemplate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_TradeContractItem", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
		public Zone Zone
		{
			get
			{
				return this._Zone.Entity;
			}
			set
			{
				Zone previousValue = this._Zone.Entity;
				if (((previousValue != value) 
							|| (this._Zone.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Zone.Entity = null;
						previousValue.TradeContractItems.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.TradeContractItems.Add(this);
						this._ZoneId = value.Id;
					}
					else
					{
						this._ZoneId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Zone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHPBWAbove", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHPBWAbove
		{
			get
			{
				return this._CHPBWAbove;
			}
			set
			{
				if ((this._CHPBWAbove != value))
				{
					this.SendPropertyChanging();
					this._CHPBWAbove = value;
					this.SendPropertyChanged("CHPBWAbove");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHPBWRate", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHPBWRate
		{
			get
			{
				return this._CHPBWRate;
			}
			set
			{
				if ((this._CHPBWRate != value))
				{
					this.SendPropertyChanging();
					this._CHPBWRate = value;
					this.SendPropertyChanged("CHPBWRate");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flags map to non-nullable bools and start false on a new item, so an insert
		/// writes false unless a caller sets them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateInvoiceData", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreateInvoiceData
		{
			get
			{
				return this._CreateInvoiceData;
			}
			set
			{
				if ((this._CreateInvoiceData != value))
				{
					this.SendPropertyChanging();
					this._CreateInvoiceData = value;
					this.SendPropertyChanged("CreateInvoiceData");
				}
			}
		}
		
		/// <summary>
		/// Created, CreatedBy, ModifiedBy and ModifiedDate are plain columns that these setters
		/// store exactly as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		/// <summary>
		/// For strings, != compares contents, so assigning an equal but separate string raises no
		/// events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderNo
		{
			get
			{
				return this._CustomerOrderNo;
			}
			set
			{
				if ((this._CustomerOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderNo = value;
					this.SendPropertyChanged("CustomerOrderNo");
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
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcludeFromDOC", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ExcludeFromDOC
		{
			get
			{
				return this._ExcludeFromDOC;
			}
			set
			{
				if ((this._ExcludeFromDOC != value))
				{
					this.SendPropertyChanging();
					this._ExcludeFromDOC = value;
					this.SendPropertyChanged("ExcludeFromDOC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference
		{
			get
			{
				return this._ExternalReference;
			}
			set
			{
				if ((this._ExternalReference != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference = value;
					this.SendPropertyChanged("ExternalReference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Frequency", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Frequency
		{
			get
			{
				return this._Frequency;
			}
			set
			{
				if ((this._Frequency != value))
				{
					this.SendPropertyChanging();
					this._Frequency = value;
					this.SendPropertyChanged("Frequency");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ModifiedBy
		{
			get
			{
				return this._ModifiedBy;
			}
			set
			{
				if ((this._ModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._ModifiedBy = value;
					this.SendPropertyChanged("ModifiedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModifiedDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ModifiedDate
		{
			get
			{
				return this._ModifiedDate;
			}
			set
			{
				if ((this._ModifiedDate != value))
				{
					this.SendPropertyChanging();
					this._ModifiedDate = value;
					this.SendPropertyChanged("ModifiedDate");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWAbove", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PBWAbove
		{
			get
			{
				return this._PBWAbove;
			}
			set
			{
				if ((this._PBWAbove != value))
				{
					this.SendPropertyChanging();
					this._PBWAbove = value;
					this.SendPropertyChanged("PBWAbove");
				}
			}
		}
		
		/// <summary>
		/// A single character in an NChar(1) column. Comparison is exact, so 'B' and 'b' count as
		/// different values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWBuyOrSell", DbType="NChar(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public char PBWBuyOrSell
		{
			get
			{
				return this._PBWBuyOrSell;
			}
			set
			{
				if ((this._PBWBuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._PBWBuyOrSell = value;
					this.SendPropertyChanged("PBWBuyOrSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWRate", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PBWRate
		{
			get
			{
				return this._PBWRate;
			}
			set
			{
				if ((this._PBWRate != value))
				{
					this.SendPropertyChanging();
					this._PBWRate = value;
					this.SendPropertyChanged("PBWRate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PayByWeight", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PayByWeight
		{
			get
			{
				return this._PayByWeight;
			}
			set
			{
				if ((this._PayByWeight != value))
				{
					this.SendPropertyChanging();
					this._PayByWeight = value;
					this.SendPropertyChanged("PayByWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerUnit", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PricePerUnit
		{
			get
			{
				return this._PricePerUnit;
			}
			set
			{
				if ((this._PricePerUnit != value))
				{
					this.SendPropertyChanging();
					this._PricePerUnit = value;
					this.SendPropertyChanged("PricePerUnit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProdPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProdPrice
		{
			get
			{
				return this._ProdPrice;
			}
			set
			{
				if ((this._ProdPrice != value))
				{
					this.SendPropertyChanging();
					this._ProdPrice = value;
					this.SendPropertyChanged("ProdPrice");
				}
			}
		}
		
		/// <summary>
		/// Raw key for Product. Direct changes are refused once _Product is loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					// This is checked against _Product, not _Product1; _Product1 guards
					// WasteTypeId instead.
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPriceCH", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductPriceCH
		{
			get
			{
				return this._ProductPriceCH;
			}
			set
			{
				if ((this._ProductPriceCH != value))
				{
					this.SendPropertyChanging();
					this._ProductPriceCH = value;
					this.SendPropertyChanged("ProductPriceCH");
				}
			}
		}
		
		/// <summary>
		/// Qty keeps two decimal places, while QtyOfBins and SingleRecordQty are whole-number Int
		/// columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Qty
		{
			get
			{
				return this._Qty;
			}
			set
			{
				if ((this._Qty != value))
				{
					this.SendPropertyChanging();
					this._Qty = value;
					this.SendPropertyChanged("Qty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyOfBins", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QtyOfBins
		{
			get
			{
				return this._QtyOfBins;
			}
			set
			{
				if ((this._QtyOfBins != value))
				{
					this.SendPropertyChanging();
					this._QtyOfBins = value;
					this.SendPropertyChanged("QtyOfBins");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesRepId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SalesRepId
		{
			get
			{
				return this._SalesRepId;
			}
			set
			{
				if ((this._SalesRepId != value))
				{
					// Guarded by the _SalesRep reference declared at the end of the field list.
					if (this._SalesRep.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SalesRepId = value;
					this.SendPropertyChanged("SalesRepId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleStartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ScheduleStartDate
		{
			get
			{
				return this._ScheduleStartDate;
			}
			set
			{
				if ((this._ScheduleStartDate != value))
				{
					this.SendPropertyChanging();
					this._ScheduleStartDate = value;
					this.SendPropertyChanged("ScheduleStartDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleWeeks", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleWeeks
		{
			get
			{
				return this._ScheduleWeeks;
			}
			set
			{
				if ((this._ScheduleWeeks != value))
				{
					this.SendPropertyChanging();
					this._ScheduleWeeks = value;
					this.SendPropertyChanged("ScheduleWeeks");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledFor", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ScheduledFor
		{
			get
			{
				return this._ScheduledFor;
			}
			set
			{
				if ((this._ScheduledFor != value))
				{
					this.SendPropertyChanging();
					this._ScheduledFor = value;
					this.SendPropertyChanged("ScheduledFor");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfChargeUptoDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SelfChargeUptoDate
		{
			get
			{
				return this._SelfChargeUptoDate;
			}
			set
			{
				if ((this._SelfChargeUptoDate != value))
				{
					this.SendPropertyChanging();
					this._SelfChargeUptoDate = value;
					this.SendPropertyChanged("SelfChargeUptoDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfContainedCharge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SelfContainedCharge
		{
			get
			{
				return this._SelfContainedCharge;
			}
			set
			{
				if ((this._SelfContainedCharge != value))
				{
					this.SendPropertyChanging();
					this._SelfContainedCharge = value;
					this.SendPropertyChanged("SelfContainedCharge");
				}
			}
		}
		
		/// <summary>
		/// VatCodeId has no reference property, so any value can be set at any time. The separate
		/// VATCode string column is stored independently, and nothing here keeps the two
		/// consistent.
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
					this.SendPropertyChanging();
					this._VatCodeId = value;
					this.SendPropertyChanged("VatCodeId");
				}
			}
		}
		
		/// <summary>
		/// WasteTypeId is the key for Product1, so it names a Product row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					// The guard tests _Product1 because that reference is mapped over WasteTypeId.
					if (this._Product1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		/// <summary>
		/// Product reference over ProductId. Unlike Outlet, this setter adds and removes nothing on
		/// the Product side; only the reference and the key change.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_TradeContractItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing and then assigning leaves _Product marked as assigned even when
						// value is null. From then on, direct ProductId changes throw.
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						// A Product with Id 9 sets _ProductId to 9; null clears it.
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CertificateOfDestructionRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CertificateOfDestructionRequired
		{
			get
			{
				return this._CertificateOfDestructionRequired;
			}
			set
			{
				if ((this._CertificateOfDestructionRequired != value))
				{
					this.SendPropertyChanging();
					this._CertificateOfDestructionRequired = value;
					this.SendPropertyChanged("CertificateOfDestructionRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmptyMinCount", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EmptyMinCount
		{
			get
			{
				return this._EmptyMinCount;
			}
			set
			{
				if ((this._EmptyMinCount != value))
				{
					this.SendPropertyChanging();
					this._EmptyMinCount = value;
					this.SendPropertyChanged("EmptyMinCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmptyMinCountBy", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EmptyMinCountBy
		{
			get
			{
				return this._EmptyMinCountBy;
			}
			set
			{
				if ((this._EmptyMinCountBy != value))
				{
					this.SendPropertyChanging();
					this._EmptyMinCountBy = value;
					this.SendPropertyChanged("EmptyMinCountBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulPrice
		{
			get
			{
				return this._HaulPrice;
			}
			set
			{
				if ((this._HaulPrice != value))
				{
					this.SendPropertyChanging();
					this._HaulPrice = value;
					this.SendPropertyChanged("HaulPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastRentalDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastRentalDate
		{
			get
			{
				return this._LastRentalDate;
			}
			set
			{
				if ((this._LastRentalDate != value))
				{
					this.SendPropertyChanging();
					this._LastRentalDate = value;
					this.SendPropertyChanged("LastRentalDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MaxPrice
		{
			get
			{
				return this._MaxPrice;
			}
			set
			{
				if ((this._MaxPrice != value))
				{
					this.SendPropertyChanging();
					this._MaxPrice = value;
					this.SendPropertyChanged("MaxPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OverridePricePerUnit", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OverridePricePerUnit
		{
			get
			{
				return this._OverridePricePerUnit;
			}
			set
			{
				if ((this._OverridePricePerUnit != value))
				{
					this.SendPropertyChanging();
					this._OverridePricePerUnit = value;
					this.SendPropertyChanged("OverridePricePerUnit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OverridePricePerUnitFrequency", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OverridePricePerUnitFrequency
		{
			get
			{
				return this._OverridePricePerUnitFrequency;
			}
			set
			{
				if ((this._OverridePricePerUnitFrequency != value))
				{
					this.SendPropertyChanging();
					this._OverridePricePerUnitFrequency = value;
					this.SendPropertyChanged("OverridePricePerUnitFrequency");
				}
			}
		}
		
		/// <summary>
		/// A nullable bool over a nullable bit has three states: null, false and true. Going from
		/// null to false counts as a change and raises events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWByCompletedBins", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> PBWByCompletedBins
		{
			get
			{
				return this._PBWByCompletedBins;
			}
			set
			{
				if ((this._PBWByCompletedBins != value))
				{
					this.SendPropertyChanging();
					this._PBWByCompletedBins = value;
					this.SendPropertyChanged("PBWByCompletedBins");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWChargeUpToDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PBWChargeUpToDate
		{
			get
			{
				return this._PBWChargeUpToDate;
			}
			set
			{
				if ((this._PBWChargeUpToDate != value))
				{
					this.SendPropertyChanging();
					this._PBWChargeUpToDate = value;
					this.SendPropertyChanged("PBWChargeUpToDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWIncludeZeroWeightCollections", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PBWIncludeZeroWeightCollections
		{
			get
			{
				return this._PBWIncludeZeroWeightCollections;
			}
			set
			{
				if ((this._PBWIncludeZeroWeightCollections != value))
				{
					this.SendPropertyChanging();
					this._PBWIncludeZeroWeightCollections = value;
					this.SendPropertyChanged("PBWIncludeZeroWeightCollections");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWPayPerTon", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PBWPayPerTon
		{
			get
			{
				return this._PBWPayPerTon;
			}
			set
			{
				if ((this._PBWPayPerTon != value))
				{
					this.SendPropertyChanging();
					this._PBWPayPerTon = value;
					this.SendPropertyChanged("PBWPayPerTon");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWTimePeriod", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PBWTimePeriod
		{
			get
			{
				return this._PBWTimePeriod;
			}
			set
			{
				if ((this._PBWTimePeriod != value))
				{
					this.SendPropertyChanging();
					this._PBWTimePeriod = value;
					this.SendPropertyChanged("PBWTimePeriod");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReceiptRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ReceiptRequired
		{
			get
			{
				return this._ReceiptRequired;
			}
			set
			{
				if ((this._ReceiptRequired != value))
				{
					this.SendPropertyChanging();
					this._ReceiptRequired = value;
					this.SendPropertyChanged("ReceiptRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ScheduledDate
		{
			get
			{
				return this._ScheduledDate;
			}
			set
			{
				if ((this._ScheduledDate != value))
				{
					this.SendPropertyChanging();
					this._ScheduledDate = value;
					this.SendPropertyChanged("ScheduledDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SignatureRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SignatureRequired
		{
			get
			{
				return this._SignatureRequired;
			}
			set
			{
				if ((this._SignatureRequired != value))
				{
					this.SendPropertyChanging();
					this._SignatureRequired = value;
					this.SendPropertyChanged("SignatureRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SingleRecordQty", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SingleRecordQty
		{
			get
			{
				return this._SingleRecordQty;
			}
			set
			{
				if ((this._SingleRecordQty != value))
				{
					this.SendPropertyChanging();
					this._SingleRecordQty = value;
					this.SendPropertyChanged("SingleRecordQty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeekNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WeekNo
		{
			get
			{
				return this._WeekNo;
			}
			set
			{
				if ((this._WeekNo != value))
				{
					this.SendPropertyChanging();
					this._WeekNo = value;
					this.SendPropertyChanged("WeekNo");
				}
			}
		}
		
		/// <summary>
		/// Children are the ActionEvent rows whose TradeContractItemId equals this Id. There is no
		/// IsForeignKey here because the key sits on the child.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_ActionEvent", Storage="_ActionEvents", ThisKey="Id", OtherKey="TradeContractItemId")]
		public EntitySet<ActionEvent> ActionEvents
		{
			get
			{
				return this._ActionEvents;
			}
			set
			{
				// Assign replaces the set's contents rather than swapping the field, so the attach
				// and detach callbacks run for children that enter or leave.
				this._ActionEvents.Assign(value);
			}
		}
		
		/// <summary>
		/// Collection rows keyed by TradeContractItemId, kept in step through attach_Collections
		/// and detach_Collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_Collection", Storage="_Collections", ThisKey="Id", OtherKey="TradeContractItemId")]
		public EntitySet<Collection> Collections
		{
			get
			{
				return this._Collections;
			}
			set
			{
				this._Collections.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_PriceBanding", Storage="_PriceBandings", ThisKey="Id", OtherKey="TradeContractItemId")]
		public EntitySet<PriceBanding> PriceBandings
		{
			get
			{
				return this._PriceBandings;
			}
			set
			{
				this._PriceBandings.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_ProductContract", Storage="_ProductContracts", ThisKey="Id", OtherKey="TradeContractItemId")]
		public EntitySet<ProductContract> ProductContracts
		{
			get
			{
				return this._ProductContracts;
			}
			set
			{
				this._ProductContracts.Assign(value);
			}
		}
		
		/// <summary>
		/// Second Product reference, mapped over WasteTypeId. Like Product, it touches no list on
		/// the Product side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_TradeContractItem1", Storage="_Product1", ThisKey="WasteTypeId", OtherKey="Id", IsForeignKey=true)]
		public Product Product1
		{
			get
			{
				return this._Product1.Entity;
			}
			set
			{
				Product previousValue = this._Product1.Entity;
				if (((previousValue != value) 
							|| (this._Product1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product1.Entity = null;
					}
					this._Product1.Entity = value;
					if ((value != null))
					{
						// A Product with Id 15 assigned here sets WasteTypeId to 15 and leaves
						// ProductId unchanged.
						this._WasteTypeId = value.Id;
					}
					else
					{
						this._WasteTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmptyEnabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EmptyEnabled
		{
			get
			{
				return this._EmptyEnabled;
			}
			set
			{
				if ((this._EmptyEnabled != value))
				{
					this.SendPropertyChanging();
					this._EmptyEnabled = value;
					this.SendPropertyChanged("EmptyEnabled");
				}
			}
		}
		
		/// <summary>
		/// Suspension rows keyed by TradeContractItemId on the child, kept in step through the
		/// suspension callbacks.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_Suspension", Storage="_Suspensions", ThisKey="Id", OtherKey="TradeContractItemId")]
		public EntitySet<Suspension> Suspensions
		{
			get
			{
				return this._Suspensions;
			}
			set
			{
				this._Suspensions.Assign(value);
			}
		}
		
		/// <summary>
		/// TradeContractItemLink rows whose TradeContractItemId equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_TradeContractItemLink", Storage="_TradeContractItemLinks1", ThisKey="Id", OtherKey="TradeContractItemId")]
		public EntitySet<TradeContractItemLink> TradeContractItemLinks1
		{
			get
			{
				return this._TradeContractItemLinks1;
			}
			set
			{
				this._TradeContractItemLinks1.Assign(value);
			}
		}
		
		/// <summary>
		/// From here on, the column attributes set no UpdateCheck, so LINQ to SQL uses its default,
		/// UpdateCheck.Always. On SubmitChanges the original values of these columns go into the
		/// UPDATE's WHERE clause. If another writer has changed any of them, the update raises a
		/// change conflict instead of overwriting the row. The earlier columns use Never and are
		/// not compared.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BeenScheduled", DbType="Bit NOT NULL")]
		public bool BeenScheduled
		{
			get
			{
				return this._BeenScheduled;
			}
			set
			{
				if ((this._BeenScheduled != value))
				{
					this.SendPropertyChanging();
					this._BeenScheduled = value;
					this.SendPropertyChanged("BeenScheduled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateZeroValueInvoiceData", DbType="Bit NOT NULL")]
		public bool CreateZeroValueInvoiceData
		{
			get
			{
				return this._CreateZeroValueInvoiceData;
			}
			set
			{
				if ((this._CreateZeroValueInvoiceData != value))
				{
					this.SendPropertyChanging();
					this._CreateZeroValueInvoiceData = value;
					this.SendPropertyChanged("CreateZeroValueInvoiceData");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmptyPPU", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> EmptyPPU
		{
			get
			{
				return this._EmptyPPU;
			}
			set
			{
				if ((this._EmptyPPU != value))
				{
					this.SendPropertyChanging();
					this._EmptyPPU = value;
					this.SendPropertyChanged("EmptyPPU");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmptyPPUAsPercentage", DbType="Bit NOT NULL")]
		public bool EmptyPPUAsPercentage
		{
			get
			{
				return this._EmptyPPUAsPercentage;
			}
			set
			{
				if ((this._EmptyPPUAsPercentage != value))
				{
					this.SendPropertyChanging();
					this._EmptyPPUAsPercentage = value;
					this.SendPropertyChanged("EmptyPPUAsPercentage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcludeAutoAgencyCompletion", DbType="Bit NOT NULL")]
		public bool ExcludeAutoAgencyCompletion
		{
			get
			{
				return this._ExcludeAutoAgencyCompletion;
			}
			set
			{
				if ((this._ExcludeAutoAgencyCompletion != value))
				{
					this.SendPropertyChanging();
					this._ExcludeAutoAgencyCompletion = value;
					this.SendPropertyChanged("ExcludeAutoAgencyCompletion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GroupedImport", DbType="Bit NOT NULL")]
		public bool GroupedImport
		{
			get
			{
				return this._GroupedImport;
			}
			set
			{
				if ((this._GroupedImport != value))
				{
					this.SendPropertyChanging();
					this._GroupedImport = value;
					this.SendPropertyChanged("GroupedImport");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InternalNotes", DbType="NVarChar(MAX)")]
		public string InternalNotes
		{
			get
			{
				return this._InternalNotes;
			}
			set
			{
				if ((this._InternalNotes != value))
				{
					this.SendPropertyChanging();
					this._InternalNotes = value;
					this.SendPropertyChanged("InternalNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LinkedBuildType", DbType="Int")]
		public System.Nullable<int> LinkedBuildType
		{
			get
			{
				return this._LinkedBuildType;
			}
			set
			{
				if ((this._LinkedBuildType != value))
				{
					this.SendPropertyChanging();
					this._LinkedBuildType = value;
					this.SendPropertyChanged("LinkedBuildType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxCollections", DbType="Int")]
		public System.Nullable<int> MaxCollections
		{
			get
			{
				return this._MaxCollections;
			}
			set
			{
				if ((this._MaxCollections != value))
				{
					this.SendPropertyChanging();
					this._MaxCollections = value;
					this.SendPropertyChanged("MaxCollections");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModifiedFlag", DbType="Bit NOT NULL")]
		public bool ModifiedFlag
		{
			get
			{
				return this._ModifiedFlag;
			}
			set
			{
				if ((this._ModifiedFlag != value))
				{
					this.SendPropertyChanging();
					this._ModifiedFlag = value;
					this.SendPropertyChanged("ModifiedFlag");
				}
			}
		}
		
		/// <summary>
		/// The column holds at most 250 characters, and the setter does not check the length
		/// against it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWEmail", DbType="NVarChar(250)")]
		public string PBWEmail
		{
			get
			{
				return this._PBWEmail;
			}
			set
			{
				if ((this._PBWEmail != value))
				{
					this.SendPropertyChanging();
					this._PBWEmail = value;
					this.SendPropertyChanged("PBWEmail");
				}
			}
		}
		
		/// <summary>
		/// PriceCHId and ProductCompleteId are plain Int columns with no reference property. Unlike
		/// PriceId, they are never checked against a loaded object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceCHId", DbType="Int")]
		public System.Nullable<int> PriceCHId
		{
			get
			{
				return this._PriceCHId;
			}
			set
			{
				if ((this._PriceCHId != value))
				{
					this.SendPropertyChanging();
					this._PriceCHId = value;
					this.SendPropertyChanged("PriceCHId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductCompleteId", DbType="Int")]
		public System.Nullable<int> ProductCompleteId
		{
			get
			{
				return this._ProductCompleteId;
			}
			set
			{
				if ((this._ProductCompleteId != value))
				{
					this.SendPropertyChanging();
					this._ProductCompleteId = value;
					this.SendPropertyChanged("ProductCompleteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductCompletePPU", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> ProductCompletePPU
		{
			get
			{
				return this._ProductCompletePPU;
			}
			set
			{
				if ((this._ProductCompletePPU != value))
				{
					this.SendPropertyChanging();
					this._ProductCompletePPU = value;
					this.SendPropertyChanged("ProductCompletePPU");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReimburseLevel", DbType="Int")]
		public System.Nullable<int> ReimburseLevel
		{
			get
			{
				return this._ReimburseLevel;
			}
			set
			{
				if ((this._ReimburseLevel != value))
				{
					this.SendPropertyChanging();
					this._ReimburseLevel = value;
					this.SendPropertyChanged("ReimburseLevel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReimburseUncollected", DbType="Bit NOT NULL")]
		public bool ReimburseUncollected
		{
			get
			{
				return this._ReimburseUncollected;
			}
			set
			{
				if ((this._ReimburseUncollected != value))
				{
					this.SendPropertyChanging();
					this._ReimburseUncollected = value;
					this.SendPropertyChanged("ReimburseUncollected");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Revenue", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> Revenue
		{
			get
			{
				return this._Revenue;
			}
			set
			{
				if ((this._Revenue != value))
				{
					this.SendPropertyChanging();
					this._Revenue = value;
					this.SendPropertyChanged("Revenue");
				}
			}
		}
		
		/// <summary>
		/// At most 50 characters, and stored apart from VatCodeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATCode", DbType="NVarChar(50)")]
		public string VATCode
		{
			get
			{
				return this._VATCode;
			}
			set
			{
				if ((this._VATCode != value))
				{
					this.SendPropertyChanging();
					this._VATCode = value;
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeeklyValue", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> WeeklyValue
		{
			get
			{
				return this._WeeklyValue;
			}
			set
			{
				if ((this._WeeklyValue != value))
				{
					this.SendPropertyChanging();
					this._WeeklyValue = value;
					this.SendPropertyChanged("WeeklyValue");
				}
			}
		}
		
		/// <summary>
		/// SalesRep reference over SalesRepId. Like Product, it updates only this side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_TradeContractItem", Storage="_SalesRep", ThisKey="SalesRepId", OtherKey="Id", IsForeignKey=true)]
		public SalesRep SalesRep
		{
			get
			{
				return this._SalesRep.Entity;
			}
			set
			{
				SalesRep previousValue = this._SalesRep.Entity;
				if (((previousValue != value) 
							|| (this._SalesRep.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SalesRep.Entity = null;
					}
					this._SalesRep.Entity = value;
					if ((value != null))
					{
						// A SalesRep with Id 3 sets SalesRepId to 3. Because _SalesRep is now
						// assigned, SalesRepId can then change only through this property.
						this._SalesRepId = value.Id;
					}
					else
					{
						this._SalesRepId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SalesRep");
				}
			}
		}
		
		/// <summary>
		/// Raised by every setter. LINQ to SQL subscribes to PropertyChanging to copy original
		/// values before the first change.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Shared by all setters and the attach and detach callbacks. It is virtual, so a subclass
		/// can intercept every change, and it does nothing when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new argument carries the property name, for example "Outlet" from the reference setter
		/// rather than "OutletId".
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by _ActionEvents when an ActionEvent is added: this item raises PropertyChanging,
		/// then becomes the child's TradeContractItem.
		/// </summary>
		private void attach_ActionEvents(ActionEvent entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = this;
		}
		
		/// <summary>
		/// Called on removal: the child's TradeContractItem is set to null, which detaches the
		/// child without deleting it.
		/// </summary>
		private void detach_ActionEvents(ActionEvent entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = null;
		}
		
		/// <summary>
		/// Same attach step for Collection children added to _Collections.
		/// </summary>
		private void attach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = this;
		}
		
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = null;
		}
		
		/// <summary>
		/// Same attach step for PriceBanding children.
		/// </summary>
		private void attach_PriceBandings(PriceBanding entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = this;
		}
		
		private void detach_PriceBandings(PriceBanding entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = null;
		}
		
		private void attach_ProductContracts(ProductContract entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = this;
		}
		
		private void detach_ProductContracts(ProductContract entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = null;
		}
		
		/// <summary>
		/// Same attach step for Suspension children.
		/// </summary>
		private void attach_Suspensions(Suspension entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = this;
		}
		
		private void detach_Suspensions(Suspension entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = null;
		}
		
		/// <summary>
		/// Same attach step for TradeContractItemLink children; the child's property is named
		/// TradeContractItem like the others.
		/// </summary>
		private void attach_TradeContractItemLinks1(TradeContractItemLink entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = this;
		}
		
		/// <summary>
		/// Removal from _TradeContractItemLinks1 clears the child's TradeContractItem, matching the
		/// other detach callbacks.
		/// </summary>
		private void detach_TradeContractItemLinks1(TradeContractItemLink entity)
		{
			this.SendPropertyChanging();
			entity.TradeContractItem = null;
		}
	}
}
