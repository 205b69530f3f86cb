namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.StockEntity")]
	public partial class StockEntity : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _CurrentBayId;
		
		private EntityRef<Bay> _Bay;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<int> _CurrentLocationId;
		
		private EntityRef<Location> _Location;
		
		public StockEntity()
		{
			this._Bay = default(EntityRef<Bay>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Location = default(EntityRef<Location>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrentBayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CurrentBayId
		{
			get
			{
				return this._CurrentBayId;
			}
			set
			{
				if ((this._CurrentBayId != value))
				{
					if (this._Bay.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CurrentBayId = value;
					this.SendPropertyChanged("CurrentBayId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrentLocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CurrentLocationId
		{
			get
			{
				return this._CurrentLocationId;
			}
			set
			{
				if ((this._CurrentLocationId != value))
				{
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CurrentLocationId = value;
					this.SendPropertyChanged("CurrentLocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockEntity", Storage="_Bay", ThisKey="CurrentBayId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.StockEntities.Remove(this);
					}
					this._Bay.Entity = value;
					if ((value != null))
					{
						value.StockEntities.Add(this);
						this._CurrentBayId = value.Id;
					}
					else
					{
						this._CurrentBayId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bay");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_StockEntity", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.StockEntities.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.StockEntities.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_StockEntity", Storage="_Location", ThisKey="CurrentLocationId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.StockEntities.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.StockEntities.Add(this);
						this._CurrentLocationId = value.Id;
					}
					else
					{
						this._CurrentLocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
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
