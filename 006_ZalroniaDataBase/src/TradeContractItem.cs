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
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<int> _PriceId;
		
		private EntityRef<Price> _Price;
		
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_TradeContractItem", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.TradeContractItems.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.TradeContractItems.Add(this);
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
