namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.StockLog")]
	public partial class StockLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _BayId;
		
		private EntityRef<Bay> _Bay;
		
		private System.Nullable<int> _SourceBayId;
		
		private EntityRef<Bay> _Bay1;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		private System.Nullable<int> _StockEntityId;
		
		private EntityRef<StockEntity> _StockEntity;
		
		private System.Nullable<int> _StockItemId;
		
		private EntityRef<StockItem> _StockItem;
		
		public StockLog()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._Bay = default(EntityRef<Bay>);
			this._Bay1 = default(EntityRef<Bay>);
			this._Location = default(EntityRef<Location>);
			this._StockEntity = default(EntityRef<StockEntity>);
			this._StockItem = default(EntityRef<StockItem>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceBayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SourceBayId
		{
			get
			{
				return this._SourceBayId;
			}
			set
			{
				if ((this._SourceBayId != value))
				{
					if (this._Bay1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SourceBayId = value;
					this.SendPropertyChanged("SourceBayId");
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
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockEntityId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StockEntityId
		{
			get
			{
				return this._StockEntityId;
			}
			set
			{
				if ((this._StockEntityId != value))
				{
					if (this._StockEntity.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._StockEntityId = value;
					this.SendPropertyChanged("StockEntityId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StockItemId
		{
			get
			{
				return this._StockItemId;
			}
			set
			{
				if ((this._StockItemId != value))
				{
					if (this._StockItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._StockItemId = value;
					this.SendPropertyChanged("StockItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_StockLog", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.StockLogs.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.StockLogs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockLog", Storage="_Bay", ThisKey="BayId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.StockLogs.Remove(this);
					}
					this._Bay.Entity = value;
					if ((value != null))
					{
						value.StockLogs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockLog1", Storage="_Bay1", ThisKey="SourceBayId", OtherKey="Id", IsForeignKey=true)]
		public Bay Bay1
		{
			get
			{
				return this._Bay1.Entity;
			}
			set
			{
				Bay previousValue = this._Bay1.Entity;
				if (((previousValue != value) 
							|| (this._Bay1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Bay1.Entity = null;
						previousValue.StockLogs1.Remove(this);
					}
					this._Bay1.Entity = value;
					if ((value != null))
					{
						value.StockLogs1.Add(this);
						this._SourceBayId = value.Id;
					}
					else
					{
						this._SourceBayId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bay1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_StockLog", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.StockLogs.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.StockLogs.Add(this);
						this._LocationId = value.Id;
					}
					else
					{
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="StockEntity_StockLog", Storage="_StockEntity", ThisKey="StockEntityId", OtherKey="Id", IsForeignKey=true)]
		public StockEntity StockEntity
		{
			get
			{
				return this._StockEntity.Entity;
			}
			set
			{
				if ((this._StockEntity.Entity != value))
				{
					this.SendPropertyChanging();
					this._StockEntity.Entity = value;
					if ((value != null))
					{
						this._StockEntityId = value.Id;
					}
					else
					{
						this._StockEntityId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("StockEntity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="StockItem_StockLog", Storage="_StockItem", ThisKey="StockItemId", OtherKey="Id", IsForeignKey=true)]
		public StockItem StockItem
		{
			get
			{
				return this._StockItem.Entity;
			}
			set
			{
				if ((this._StockItem.Entity != value))
				{
					this.SendPropertyChanging();
					this._StockItem.Entity = value;
					if ((value != null))
					{
						this._StockItemId = value.Id;
					}
					else
					{
						this._StockItemId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("StockItem");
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
	}
}
