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
	}
}
