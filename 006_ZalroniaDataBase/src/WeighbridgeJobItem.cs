namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WeighbridgeJobItem")]
	public partial class WeighbridgeJobItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<long> _RMCJobItemId;
		
		private EntityRef<RMCJobItem> _RMCJobItem;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private System.Nullable<int> _BayId;
		
		private EntityRef<Bay> _Bay;
		
		private System.Nullable<long> _MaterialJobItemId;
		
		private EntityRef<MaterialJobItem> _MaterialJobItem;
		
		private EntitySet<MaterialJobItem> _MaterialJobItems;
		
		private System.Nullable<int> _PenId;
		
		private EntityRef<Pen> _Pen;
		
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<int> _PriceId;
		
		private EntityRef<Price> _Price;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<int> _TippingLocationId;
		
		private EntityRef<Location> _Location;
		
		private System.Nullable<long> _WeighbridgeJobId;
		
		private EntityRef<WeighbridgeJob> _WeighbridgeJob;
		
		private bool _Deleted;
		
		public WeighbridgeJobItem()
		{
			this._RMCJobItem = default(EntityRef<RMCJobItem>);
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._Bay = default(EntityRef<Bay>);
			this._MaterialJobItem = default(EntityRef<MaterialJobItem>);
			this._MaterialJobItems = new EntitySet<MaterialJobItem>(new Action<MaterialJobItem>(this.attach_MaterialJobItems), new Action<MaterialJobItem>(this.detach_MaterialJobItems));
			this._Pen = default(EntityRef<Pen>);
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Price = default(EntityRef<Price>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Location = default(EntityRef<Location>);
			this._WeighbridgeJob = default(EntityRef<WeighbridgeJob>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCJobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCJobItemId
		{
			get
			{
				return this._RMCJobItemId;
			}
			set
			{
				if ((this._RMCJobItemId != value))
				{
					if (this._RMCJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCJobItemId = value;
					this.SendPropertyChanged("RMCJobItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BayId
		{
			get
			{
				return this._BayId;
			}
			set
			{
				if ((this._BayId != value))
				{
					if (this._Bay.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BayId = value;
					this.SendPropertyChanged("BayId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobItemId
		{
			get
			{
				return this._MaterialJobItemId;
			}
			set
			{
				if ((this._MaterialJobItemId != value))
				{
					if (this._MaterialJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialJobItemId = value;
					this.SendPropertyChanged("MaterialJobItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PenId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PenId
		{
			get
			{
				return this._PenId;
			}
			set
			{
				if ((this._PenId != value))
				{
					if (this._Pen.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PenId = value;
					this.SendPropertyChanged("PenId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitId
		{
			get
			{
				return this._UnitId;
			}
			set
			{
				if ((this._UnitId != value))
				{
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitId = value;
					this.SendPropertyChanged("UnitId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippingLocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TippingLocationId
		{
			get
			{
				return this._TippingLocationId;
			}
			set
			{
				if ((this._TippingLocationId != value))
				{
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TippingLocationId = value;
					this.SendPropertyChanged("TippingLocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJobItem_WeighbridgeJobItem", Storage="_RMCJobItem", ThisKey="RMCJobItemId", OtherKey="Id", IsForeignKey=true)]
		public RMCJobItem RMCJobItem
		{
			get
			{
				return this._RMCJobItem.Entity;
			}
			set
			{
				RMCJobItem previousValue = this._RMCJobItem.Entity;
				if (((previousValue != value) 
							|| (this._RMCJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCJobItem.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._RMCJobItem.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._RMCJobItemId = value.Id;
					}
					else
					{
						this._RMCJobItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("RMCJobItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJobItem_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="WeighbridgeJobItemId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				this._RMCJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_WeighbridgeJobItem", Storage="_Bay", ThisKey="BayId", OtherKey="Id", IsForeignKey=true)]
		public Bay Bay
		{
			get
			{
				return this._Bay.Entity;
			}
			set
			{
				Bay previousValue = this._Bay.Entity;
				if (((previousValue != value) 
							|| (this._Bay.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Bay.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._Bay.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._BayId = value.Id;
					}
					else
					{
						this._BayId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bay");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJobItem_WeighbridgeJobItem", Storage="_MaterialJobItem", ThisKey="MaterialJobItemId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJobItem MaterialJobItem
		{
			get
			{
				return this._MaterialJobItem.Entity;
			}
			set
			{
				MaterialJobItem previousValue = this._MaterialJobItem.Entity;
				if (((previousValue != value) 
							|| (this._MaterialJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialJobItem.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._MaterialJobItem.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._MaterialJobItemId = value.Id;
					}
					else
					{
						this._MaterialJobItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJobItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJobItem_MaterialJobItem", Storage="_MaterialJobItems", ThisKey="Id", OtherKey="WeighbridgeJobItemId")]
		public EntitySet<MaterialJobItem> MaterialJobItems
		{
			get
			{
				return this._MaterialJobItems;
			}
			set
			{
				this._MaterialJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Pen_WeighbridgeJobItem", Storage="_Pen", ThisKey="PenId", OtherKey="Id", IsForeignKey=true)]
		public Pen Pen
		{
			get
			{
				return this._Pen.Entity;
			}
			set
			{
				Pen previousValue = this._Pen.Entity;
				if (((previousValue != value) 
							|| (this._Pen.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Pen.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._Pen.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._PenId = value.Id;
					}
					else
					{
						this._PenId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Pen");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_WeighbridgeJobItem", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_WeighbridgeJobItem", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_WeighbridgeJobItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._UnitId = value.Id;
					}
					else
					{
						this._UnitId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeJobItem", Storage="_Location", ThisKey="TippingLocationId", OtherKey="Id", IsForeignKey=true)]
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
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._TippingLocationId = value.Id;
					}
					else
					{
						this._TippingLocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeJobId
		{
			get
			{
				return this._WeighbridgeJobId;
			}
			set
			{
				if ((this._WeighbridgeJobId != value))
				{
					if (this._WeighbridgeJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WeighbridgeJobId = value;
					this.SendPropertyChanged("WeighbridgeJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_WeighbridgeJobItem", Storage="_WeighbridgeJob", ThisKey="WeighbridgeJobId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJob WeighbridgeJob
		{
			get
			{
				return this._WeighbridgeJob.Entity;
			}
			set
			{
				WeighbridgeJob previousValue = this._WeighbridgeJob.Entity;
				if (((previousValue != value) 
							|| (this._WeighbridgeJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WeighbridgeJob.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._WeighbridgeJob.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._WeighbridgeJobId = value.Id;
					}
					else
					{
						this._WeighbridgeJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJob");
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
		
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = this;
		}
		
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = null;
		}
		
		private void attach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = this;
		}
		
		private void detach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = null;
		}
	}
}
