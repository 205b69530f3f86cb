namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SkipOrder")]
	public partial class SkipOrder : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private EntitySet<SkipRentalChargeItem> _SkipRentalChargeItems;
		
		private EntitySet<DutyofCare> _DutyofCares;
		
		private EntitySet<Permit> _Permits;
		
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<int> _ColPriceId;
		
		private EntityRef<Price> _Price;
		
		private System.Nullable<int> _DelPriceId;
		
		private EntityRef<Price> _Price1;
		
		private System.Nullable<int> _ExcPriceId;
		
		private EntityRef<Price> _Price2;
		
		private System.Nullable<int> _RepPriceId;
		
		private EntityRef<Price> _Price3;
		
		private System.Nullable<int> _TonPriceId;
		
		private EntityRef<Price> _Price4;
		
		private System.Nullable<int> _WLPriceId;
		
		private EntityRef<Price> _Price5;
		
		private EntityRef<HazOrder> _HazOrders;
		
		private System.Nullable<int> _QuouteId;
		
		private EntityRef<Quote> _Quote;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		private System.Nullable<decimal> _CollectionPrice;
		
		private System.Nullable<int> _ContainerId;
		
		private bool _Deleted;
		
		private string _DeliveryAddressCounty;
		
		private string _DeliveryAddressLine1;
		
		private string _DeliveryAddressLine2;
		
		private string _DeliveryAddressLine3;
		
		private string _DeliveryAddressLine4;
		
		private string _DeliveryAddressName;
		
		private string _DeliveryAddressPostcode;
		
		private System.Nullable<decimal> _DeliveryPrice;
		
		private System.Nullable<decimal> _ExchangePrice;
		
		private string _ExternalRef3;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		private string _OrderNo;
		
		private bool _PortalCreated;
		
		private System.Nullable<decimal> _RepositionPrice;
		
		private System.Nullable<int> _Status;
		
		private System.Nullable<decimal> _TonnageCharge;
		
		private System.Nullable<decimal> _TonnageOverTNS;
		
		private System.Nullable<decimal> _WaitandLoadPrice;
		
		private EntitySet<SkipJob> _SkipJobs;
		
		private System.Nullable<int> _AccountId;
		
		private EntityRef<Account> _Account;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		private bool _CashSale;
		
		private string _ContainerNo;
		
		private string _DeliveryAddressNo;
		
		private string _OrderedByTel;
		
		private bool _PermitRequired;
		
		private string _WastePremisesCode;
		
		private System.Nullable<int> _WasteTypeId;
		
		private EntityRef<Product> _Product1;
		
		private System.Nullable<int> _SicCodeId;
		
		private EntityRef<SicCode> _SicCode;
		
		public SkipOrder()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._SkipRentalChargeItems = new EntitySet<SkipRentalChargeItem>(new Action<SkipRentalChargeItem>(this.attach_SkipRentalChargeItems), new Action<SkipRentalChargeItem>(this.detach_SkipRentalChargeItems));
			this._DutyofCares = new EntitySet<DutyofCare>(new Action<DutyofCare>(this.attach_DutyofCares), new Action<DutyofCare>(this.detach_DutyofCares));
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Price = default(EntityRef<Price>);
			this._Price1 = default(EntityRef<Price>);
			this._Price2 = default(EntityRef<Price>);
			this._Price3 = default(EntityRef<Price>);
			this._Price4 = default(EntityRef<Price>);
			this._Price5 = default(EntityRef<Price>);
			this._HazOrders = default(EntityRef<HazOrder>);
			this._Quote = default(EntityRef<Quote>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Zone = default(EntityRef<Zone>);
			this._SkipJobs = new EntitySet<SkipJob>(new Action<SkipJob>(this.attach_SkipJobs), new Action<SkipJob>(this.detach_SkipJobs));
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._Product = default(EntityRef<Product>);
			this._Product1 = default(EntityRef<Product>);
			this._SicCode = default(EntityRef<SicCode>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ColPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ColPriceId
		{
			get
			{
				return this._ColPriceId;
			}
			set
			{
				if ((this._ColPriceId != value))
				{
					if (this._Price.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ColPriceId = value;
					this.SendPropertyChanged("ColPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DelPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DelPriceId
		{
			get
			{
				return this._DelPriceId;
			}
			set
			{
				if ((this._DelPriceId != value))
				{
					if (this._Price1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DelPriceId = value;
					this.SendPropertyChanged("DelPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExcPriceId
		{
			get
			{
				return this._ExcPriceId;
			}
			set
			{
				if ((this._ExcPriceId != value))
				{
					if (this._Price2.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ExcPriceId = value;
					this.SendPropertyChanged("ExcPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RepPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RepPriceId
		{
			get
			{
				return this._RepPriceId;
			}
			set
			{
				if ((this._RepPriceId != value))
				{
					if (this._Price3.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RepPriceId = value;
					this.SendPropertyChanged("RepPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TonPriceId
		{
			get
			{
				return this._TonPriceId;
			}
			set
			{
				if ((this._TonPriceId != value))
				{
					if (this._Price4.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TonPriceId = value;
					this.SendPropertyChanged("TonPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WLPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WLPriceId
		{
			get
			{
				return this._WLPriceId;
			}
			set
			{
				if ((this._WLPriceId != value))
				{
					if (this._Price5.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WLPriceId = value;
					this.SendPropertyChanged("WLPriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuouteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuouteId
		{
			get
			{
				return this._QuouteId;
			}
			set
			{
				if ((this._QuouteId != value))
				{
					if (this._Quote.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuouteId = value;
					this.SendPropertyChanged("QuouteId");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SkipOrder", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.SkipOrders.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipRentalChargeItem", Storage="_SkipRentalChargeItems", ThisKey="Id", OtherKey="OrderId")]
		public EntitySet<SkipRentalChargeItem> SkipRentalChargeItems
		{
			get
			{
				return this._SkipRentalChargeItems;
			}
			set
			{
				this._SkipRentalChargeItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_DutyofCare", Storage="_DutyofCares", ThisKey="Id", OtherKey="SkipOrderId")]
		public EntitySet<DutyofCare> DutyofCares
		{
			get
			{
				return this._DutyofCares;
			}
			set
			{
				this._DutyofCares.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_Permit", Storage="_Permits", ThisKey="Id", OtherKey="SkipOrderId")]
		public EntitySet<Permit> Permits
		{
			get
			{
				return this._Permits;
			}
			set
			{
				this._Permits.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_SkipOrder", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipOrders.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder", Storage="_Price", ThisKey="ColPriceId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipOrders.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
						this._ColPriceId = value.Id;
					}
					else
					{
						this._ColPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder1", Storage="_Price1", ThisKey="DelPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price1
		{
			get
			{
				return this._Price1.Entity;
			}
			set
			{
				Price previousValue = this._Price1.Entity;
				if (((previousValue != value) 
							|| (this._Price1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price1.Entity = null;
						previousValue.SkipOrders1.Remove(this);
					}
					this._Price1.Entity = value;
					if ((value != null))
					{
						value.SkipOrders1.Add(this);
						this._DelPriceId = value.Id;
					}
					else
					{
						this._DelPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder2", Storage="_Price2", ThisKey="ExcPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price2
		{
			get
			{
				return this._Price2.Entity;
			}
			set
			{
				Price previousValue = this._Price2.Entity;
				if (((previousValue != value) 
							|| (this._Price2.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price2.Entity = null;
						previousValue.SkipOrders2.Remove(this);
					}
					this._Price2.Entity = value;
					if ((value != null))
					{
						value.SkipOrders2.Add(this);
						this._ExcPriceId = value.Id;
					}
					else
					{
						this._ExcPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder3", Storage="_Price3", ThisKey="RepPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price3
		{
			get
			{
				return this._Price3.Entity;
			}
			set
			{
				Price previousValue = this._Price3.Entity;
				if (((previousValue != value) 
							|| (this._Price3.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price3.Entity = null;
						previousValue.SkipOrders3.Remove(this);
					}
					this._Price3.Entity = value;
					if ((value != null))
					{
						value.SkipOrders3.Add(this);
						this._RepPriceId = value.Id;
					}
					else
					{
						this._RepPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder4", Storage="_Price4", ThisKey="TonPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price4
		{
			get
			{
				return this._Price4.Entity;
			}
			set
			{
				Price previousValue = this._Price4.Entity;
				if (((previousValue != value) 
							|| (this._Price4.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price4.Entity = null;
						previousValue.SkipOrders4.Remove(this);
					}
					this._Price4.Entity = value;
					if ((value != null))
					{
						value.SkipOrders4.Add(this);
						this._TonPriceId = value.Id;
					}
					else
					{
						this._TonPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder5", Storage="_Price5", ThisKey="WLPriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price5
		{
			get
			{
				return this._Price5.Entity;
			}
			set
			{
				Price previousValue = this._Price5.Entity;
				if (((previousValue != value) 
							|| (this._Price5.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price5.Entity = null;
						previousValue.SkipOrders5.Remove(this);
					}
					this._Price5.Entity = value;
					if ((value != null))
					{
						value.SkipOrders5.Add(this);
						this._WLPriceId = value.Id;
					}
					else
					{
						this._WLPriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price5");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_HazOrder", Storage="_HazOrders", ThisKey="Id", OtherKey="SkipOrderId", IsUnique=true, IsForeignKey=false)]
		public HazOrder HazOrders
		{
			get
			{
				return this._HazOrders.Entity;
			}
			set
			{
				HazOrder previousValue = this._HazOrders.Entity;
				if (((previousValue != value) 
							|| (this._HazOrders.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazOrders.Entity = null;
						previousValue.SkipOrder = null;
					}
					this._HazOrders.Entity = value;
					if ((value != null))
					{
						value.SkipOrder = this;
					}
					this.SendPropertyChanged("HazOrders");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_SkipOrder", Storage="_Quote", ThisKey="QuouteId", OtherKey="Id", IsForeignKey=true)]
		public Quote Quote
		{
			get
			{
				return this._Quote.Entity;
			}
			set
			{
				Quote previousValue = this._Quote.Entity;
				if (((previousValue != value) 
							|| (this._Quote.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Quote.Entity = null;
						previousValue.SkipOrders.Remove(this);
					}
					this._Quote.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
						this._QuouteId = value.Id;
					}
					else
					{
						this._QuouteId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Quote");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SkipOrder", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipOrders.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_SkipOrder", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipOrders.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.SkipOrders.Add(this);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CollectionPrice
		{
			get
			{
				return this._CollectionPrice;
			}
			set
			{
				if ((this._CollectionPrice != value))
				{
					this.SendPropertyChanging();
					this._CollectionPrice = value;
					this.SendPropertyChanged("CollectionPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContainerId
		{
			get
			{
				return this._ContainerId;
			}
			set
			{
				if ((this._ContainerId != value))
				{
					this.SendPropertyChanging();
					this._ContainerId = value;
					this.SendPropertyChanged("ContainerId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressCounty
		{
			get
			{
				return this._DeliveryAddressCounty;
			}
			set
			{
				if ((this._DeliveryAddressCounty != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressCounty = value;
					this.SendPropertyChanged("DeliveryAddressCounty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine1
		{
			get
			{
				return this._DeliveryAddressLine1;
			}
			set
			{
				if ((this._DeliveryAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine1 = value;
					this.SendPropertyChanged("DeliveryAddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine2
		{
			get
			{
				return this._DeliveryAddressLine2;
			}
			set
			{
				if ((this._DeliveryAddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine2 = value;
					this.SendPropertyChanged("DeliveryAddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine3
		{
			get
			{
				return this._DeliveryAddressLine3;
			}
			set
			{
				if ((this._DeliveryAddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine3 = value;
					this.SendPropertyChanged("DeliveryAddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine4
		{
			get
			{
				return this._DeliveryAddressLine4;
			}
			set
			{
				if ((this._DeliveryAddressLine4 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine4 = value;
					this.SendPropertyChanged("DeliveryAddressLine4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressName
		{
			get
			{
				return this._DeliveryAddressName;
			}
			set
			{
				if ((this._DeliveryAddressName != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressName = value;
					this.SendPropertyChanged("DeliveryAddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressPostcode
		{
			get
			{
				return this._DeliveryAddressPostcode;
			}
			set
			{
				if ((this._DeliveryAddressPostcode != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressPostcode = value;
					this.SendPropertyChanged("DeliveryAddressPostcode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> DeliveryPrice
		{
			get
			{
				return this._DeliveryPrice;
			}
			set
			{
				if ((this._DeliveryPrice != value))
				{
					this.SendPropertyChanging();
					this._DeliveryPrice = value;
					this.SendPropertyChanged("DeliveryPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExchangePrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ExchangePrice
		{
			get
			{
				return this._ExchangePrice;
			}
			set
			{
				if ((this._ExchangePrice != value))
				{
					this.SendPropertyChanging();
					this._ExchangePrice = value;
					this.SendPropertyChanged("ExchangePrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastModified
		{
			get
			{
				return this._LastModified;
			}
			set
			{
				if ((this._LastModified != value))
				{
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedBy
		{
			get
			{
				return this._LastModifiedBy;
			}
			set
			{
				if ((this._LastModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Latitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._Latitude = value;
					this.SendPropertyChanged("Latitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Longitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._Longitude = value;
					this.SendPropertyChanged("Longitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderNo
		{
			get
			{
				return this._OrderNo;
			}
			set
			{
				if ((this._OrderNo != value))
				{
					this.SendPropertyChanging();
					this._OrderNo = value;
					this.SendPropertyChanged("OrderNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PortalCreated
		{
			get
			{
				return this._PortalCreated;
			}
			set
			{
				if ((this._PortalCreated != value))
				{
					this.SendPropertyChanging();
					this._PortalCreated = value;
					this.SendPropertyChanged("PortalCreated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RepositionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RepositionPrice
		{
			get
			{
				return this._RepositionPrice;
			}
			set
			{
				if ((this._RepositionPrice != value))
				{
					this.SendPropertyChanging();
					this._RepositionPrice = value;
					this.SendPropertyChanged("RepositionPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageCharge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageCharge
		{
			get
			{
				return this._TonnageCharge;
			}
			set
			{
				if ((this._TonnageCharge != value))
				{
					this.SendPropertyChanging();
					this._TonnageCharge = value;
					this.SendPropertyChanged("TonnageCharge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageOverTNS", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageOverTNS
		{
			get
			{
				return this._TonnageOverTNS;
			}
			set
			{
				if ((this._TonnageOverTNS != value))
				{
					this.SendPropertyChanging();
					this._TonnageOverTNS = value;
					this.SendPropertyChanged("TonnageOverTNS");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitandLoadPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaitandLoadPrice
		{
			get
			{
				return this._WaitandLoadPrice;
			}
			set
			{
				if ((this._WaitandLoadPrice != value))
				{
					this.SendPropertyChanging();
					this._WaitandLoadPrice = value;
					this.SendPropertyChanged("WaitandLoadPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipJob", Storage="_SkipJobs", ThisKey="Id", OtherKey="OrderId")]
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
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_SkipOrder", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_SkipOrder", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipOrder", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashSale", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CashSale
		{
			get
			{
				return this._CashSale;
			}
			set
			{
				if ((this._CashSale != value))
				{
					this.SendPropertyChanging();
					this._CashSale = value;
					this.SendPropertyChanged("CashSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContainerNo
		{
			get
			{
				return this._ContainerNo;
			}
			set
			{
				if ((this._ContainerNo != value))
				{
					this.SendPropertyChanging();
					this._ContainerNo = value;
					this.SendPropertyChanged("ContainerNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressNo
		{
			get
			{
				return this._DeliveryAddressNo;
			}
			set
			{
				if ((this._DeliveryAddressNo != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressNo = value;
					this.SendPropertyChanged("DeliveryAddressNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedByTel
		{
			get
			{
				return this._OrderedByTel;
			}
			set
			{
				if ((this._OrderedByTel != value))
				{
					this.SendPropertyChanging();
					this._OrderedByTel = value;
					this.SendPropertyChanged("OrderedByTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PermitRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PermitRequired
		{
			get
			{
				return this._PermitRequired;
			}
			set
			{
				if ((this._PermitRequired != value))
				{
					this.SendPropertyChanging();
					this._PermitRequired = value;
					this.SendPropertyChanged("PermitRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WastePremisesCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WastePremisesCode
		{
			get
			{
				return this._WastePremisesCode;
			}
			set
			{
				if ((this._WastePremisesCode != value))
				{
					this.SendPropertyChanging();
					this._WastePremisesCode = value;
					this.SendPropertyChanged("WastePremisesCode");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipOrder1", Storage="_Product1", ThisKey="WasteTypeId", OtherKey="Id", IsForeignKey=true)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SicCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SicCodeId
		{
			get
			{
				return this._SicCodeId;
			}
			set
			{
				if ((this._SicCodeId != value))
				{
					if (this._SicCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SicCodeId = value;
					this.SendPropertyChanged("SicCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SicCode_SkipOrder", Storage="_SicCode", ThisKey="SicCodeId", OtherKey="Id", IsForeignKey=true)]
		public SicCode SicCode
		{
			get
			{
				return this._SicCode.Entity;
			}
			set
			{
				SicCode previousValue = this._SicCode.Entity;
				if (((previousValue != value) 
							|| (this._SicCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SicCode.Entity = null;
					}
					this._SicCode.Entity = value;
					if ((value != null))
					{
						this._SicCodeId = value.Id;
					}
					else
					{
						this._SicCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SicCode");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_SkipRentalChargeItems(SkipRentalChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		private void detach_SkipRentalChargeItems(SkipRentalChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
		
		private void attach_DutyofCares(DutyofCare entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		private void detach_DutyofCares(DutyofCare entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
		
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
		
		private void attach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = this;
		}
		
		private void detach_SkipJobs(SkipJob entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrder = null;
		}
	}
}
