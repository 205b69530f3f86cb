namespace Zalronia.DataBase {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TransactionItemComponent")]
	public class TransactionItemComponent : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private long _TransactionItemId;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private string _Name;
		
		private string _Description;
		
		private string _UnitOfSaleCode;
		
		private string _UnitOfSaleDescription;
		
		private System.Nullable<decimal> _ValueOf;
		
		private System.Nullable<decimal> _Quantity;
		
		private System.Nullable<decimal> _Cost;
		
		private System.Nullable<decimal> _Sell;
		
		private bool _Calculated;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private bool _Recyle;
		
		private System.Nullable<decimal> _RecycledPercentage;
		
		private System.Nullable<decimal> _RecycledAmount;
		
		private int _ProductId;
		
		private bool _PortalUpdateRequired;
		
		private System.Nullable<decimal> _QuantityUnit;
		
		private System.Nullable<decimal> _QuantityUnitRequested;
		
		private bool _EnergyRecovered;
		
		private System.Nullable<decimal> _EnergyRecoveredPercentage;
		
		private System.Nullable<decimal> _EnergyRecoveredAmount;
		
		private System.Nullable<decimal> _LandfilledAmount;
		
		private EntityRef<TransactionItem> _TransactionItem;
		
		public TransactionItemComponent()
		{
			this._TransactionItem = default(EntityRef<TransactionItem>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionItemId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long TransactionItemId
		{
			get
			{
				return this._TransactionItemId;
			}
			set
			{
				if ((this._TransactionItemId != value))
				{
					if (this._TransactionItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TransactionItemId = value;
					this.SendPropertyChanged("TransactionItemId");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string UnitOfSaleCode
		{
			get
			{
				return this._UnitOfSaleCode;
			}
			set
			{
				if ((this._UnitOfSaleCode != value))
				{
					this.SendPropertyChanging();
					this._UnitOfSaleCode = value;
					this.SendPropertyChanged("UnitOfSaleCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleDescription", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string UnitOfSaleDescription
		{
			get
			{
				return this._UnitOfSaleDescription;
			}
			set
			{
				if ((this._UnitOfSaleDescription != value))
				{
					this.SendPropertyChanging();
					this._UnitOfSaleDescription = value;
					this.SendPropertyChanged("UnitOfSaleDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ValueOf", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ValueOf
		{
			get
			{
				return this._ValueOf;
			}
			set
			{
				if ((this._ValueOf != value))
				{
					this.SendPropertyChanging();
					this._ValueOf = value;
					this.SendPropertyChanged("ValueOf");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Quantity", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Quantity
		{
			get
			{
				return this._Quantity;
			}
			set
			{
				if ((this._Quantity != value))
				{
					this.SendPropertyChanging();
					this._Quantity = value;
					this.SendPropertyChanged("Quantity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Cost
		{
			get
			{
				return this._Cost;
			}
			set
			{
				if ((this._Cost != value))
				{
					this.SendPropertyChanging();
					this._Cost = value;
					this.SendPropertyChanged("Cost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sell", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Sell
		{
			get
			{
				return this._Sell;
			}
			set
			{
				if ((this._Sell != value))
				{
					this.SendPropertyChanging();
					this._Sell = value;
					this.SendPropertyChanged("Sell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Calculated", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Calculated
		{
			get
			{
				return this._Calculated;
			}
			set
			{
				if ((this._Calculated != value))
				{
					this.SendPropertyChanging();
					this._Calculated = value;
					this.SendPropertyChanged("Calculated");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Recyle", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public bool Recyle
		{
			get
			{
				return this._Recyle;
			}
			set
			{
				if ((this._Recyle != value))
				{
					this.SendPropertyChanging();
					this._Recyle = value;
					this.SendPropertyChanged("Recyle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecycledPercentage", DbType="decimal(18, 2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RecycledPercentage
		{
			get
			{
				return this._RecycledPercentage;
			}
			set
			{
				if ((this._RecycledPercentage != value))
				{
					this.SendPropertyChanging();
					this._RecycledPercentage = value;
					this.SendPropertyChanged("RecycledPercentage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecycledAmount", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RecycledAmount
		{
			get
			{
				return this._RecycledAmount;
			}
			set
			{
				if ((this._RecycledAmount != value))
				{
					this.SendPropertyChanging();
					this._RecycledAmount = value;
					this.SendPropertyChanged("RecycledAmount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalUpdateRequired", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool PortalUpdateRequired
		{
			get
			{
				return this._PortalUpdateRequired;
			}
			set
			{
				if ((this._PortalUpdateRequired != value))
				{
					this.SendPropertyChanging();
					this._PortalUpdateRequired = value;
					this.SendPropertyChanged("PortalUpdateRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuantityUnit", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QuantityUnit
		{
			get
			{
				return this._QuantityUnit;
			}
			set
			{
				if ((this._QuantityUnit != value))
				{
					this.SendPropertyChanging();
					this._QuantityUnit = value;
					this.SendPropertyChanged("QuantityUnit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuantityUnitRequested", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QuantityUnitRequested
		{
			get
			{
				return this._QuantityUnitRequested;
			}
			set
			{
				if ((this._QuantityUnitRequested != value))
				{
					this.SendPropertyChanging();
					this._QuantityUnitRequested = value;
					this.SendPropertyChanged("QuantityUnitRequested");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnergyRecovered", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public bool EnergyRecovered
		{
			get
			{
				return this._EnergyRecovered;
			}
			set
			{
				if ((this._EnergyRecovered != value))
				{
					this.SendPropertyChanging();
					this._EnergyRecovered = value;
					this.SendPropertyChanged("EnergyRecovered");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnergyRecoveredPercentage", DbType="decimal(18, 2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> EnergyRecoveredPercentage
		{
			get
			{
				return this._EnergyRecoveredPercentage;
			}
			set
			{
				if ((this._EnergyRecoveredPercentage != value))
				{
					this.SendPropertyChanging();
					this._EnergyRecoveredPercentage = value;
					this.SendPropertyChanged("EnergyRecoveredPercentage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnergyRecoveredAmount", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> EnergyRecoveredAmount
		{
			get
			{
				return this._EnergyRecoveredAmount;
			}
			set
			{
				if ((this._EnergyRecoveredAmount != value))
				{
					this.SendPropertyChanging();
					this._EnergyRecoveredAmount = value;
					this.SendPropertyChanged("EnergyRecoveredAmount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LandfilledAmount", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> LandfilledAmount
		{
			get
			{
				return this._LandfilledAmount;
			}
			set
			{
				if ((this._LandfilledAmount != value))
				{
					this.SendPropertyChanging();
					this._LandfilledAmount = value;
					this.SendPropertyChanged("LandfilledAmount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_TransactionItemComponent", Storage="_TransactionItem", ThisKey="TransactionItemId", OtherKey="Id", IsForeignKey=true)]
		public TransactionItem TransactionItem
		{
			get
			{
				return this._TransactionItem.Entity;
			}
			set
			{
				TransactionItem previousValue = this._TransactionItem.Entity;
				if (((previousValue != value) 
							|| (this._TransactionItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TransactionItem.Entity = null;
						previousValue.TransactionItemComponents.Remove(this);
					}
					this._TransactionItem.Entity = value;
					if ((value != null))
					{
						value.TransactionItemComponents.Add(this);
						this._TransactionItemId = value.Id;
					}
					else
					{
						this._TransactionItemId = default(long);
					}
					this.SendPropertyChanged("TransactionItem");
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
