namespace Zalronia.DataBase {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Zone")]
	public class Zone : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;

		private string _CreatedBy;

		private System.Nullable<System.DateTime> _Created;

		private string _Code;

		private string _Description;

		private System.Nullable<System.DateTime> _LastModified;

		private string _LastModifiedUser;

		private bool _Deleted;

		private EntitySet<ZoneRate> _ZoneRates;

		private EntitySet<BatchTicket> _BatchTickets;

		private EntitySet<ZoneProduct> _ZoneProducts;

		private EntitySet<Price> _Prices;

		private EntitySet<ZonePostcode> _ZonePostcodes;

		private EntitySet<ProductZone> _ProductZones;

		private EntitySet<Quote> _Quotes;

		private EntitySet<TradeContractItem> _TradeContractItems;

		private EntitySet<SkipOrder> _SkipOrders;

		private EntitySet<Address> _Addresses;

		private EntitySet<ZoneSupplier> _ZoneSuppliers;

		private EntitySet<WeighbridgeTemplate> _WeighbridgeTemplates;

		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;

		private EntitySet<AddressOutletZone> _AddressOutletZones;

		private EntitySet<RMCOrder> _RMCOrders;

		private EntitySet<RMCOrderItem> _RMCOrderItems;

		private EntitySet<MaterialOrder> _MaterialOrders;
	
		public Zone()
		{
			this._ZoneRates = new EntitySet<ZoneRate>(new Action<ZoneRate>(this.attach_ZoneRates), new Action<ZoneRate>(this.detach_ZoneRates));
			this._BatchTickets = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets), new Action<BatchTicket>(this.detach_BatchTickets));
			this._ZoneProducts = new EntitySet<ZoneProduct>(new Action<ZoneProduct>(this.attach_ZoneProducts), new Action<ZoneProduct>(this.detach_ZoneProducts));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._ZonePostcodes = new EntitySet<ZonePostcode>(new Action<ZonePostcode>(this.attach_ZonePostcodes), new Action<ZonePostcode>(this.detach_ZonePostcodes));
			this._ProductZones = new EntitySet<ProductZone>(new Action<ProductZone>(this.attach_ProductZones), new Action<ProductZone>(this.detach_ProductZones));
			this._Quotes = new EntitySet<Quote>(new Action<Quote>(this.attach_Quotes), new Action<Quote>(this.detach_Quotes));
			this._TradeContractItems = new EntitySet<TradeContractItem>(new Action<TradeContractItem>(this.attach_TradeContractItems), new Action<TradeContractItem>(this.detach_TradeContractItems));
			this._SkipOrders = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders), new Action<SkipOrder>(this.detach_SkipOrders));
			this._Addresses = new EntitySet<Address>(new Action<Address>(this.attach_Addresses), new Action<Address>(this.detach_Addresses));
			this._ZoneSuppliers = new EntitySet<ZoneSupplier>(new Action<ZoneSupplier>(this.attach_ZoneSuppliers), new Action<ZoneSupplier>(this.detach_ZoneSuppliers));
			this._WeighbridgeTemplates = new EntitySet<WeighbridgeTemplate>(new Action<WeighbridgeTemplate>(this.attach_WeighbridgeTemplates), new Action<WeighbridgeTemplate>(this.detach_WeighbridgeTemplates));
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
			this._AddressOutletZones = new EntitySet<AddressOutletZone>(new Action<AddressOutletZone>(this.attach_AddressOutletZones), new Action<AddressOutletZone>(this.detach_AddressOutletZones));
			this._RMCOrders = new EntitySet<RMCOrder>(new Action<RMCOrder>(this.attach_RMCOrders), new Action<RMCOrder>(this.detach_RMCOrders));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._MaterialOrders = new EntitySet<MaterialOrder>(new Action<MaterialOrder>(this.attach_MaterialOrders), new Action<MaterialOrder>(this.detach_MaterialOrders));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_ZoneRate", Storage="_ZoneRates", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_BatchTicket", Storage="_BatchTickets", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_ZoneProduct", Storage="_ZoneProducts", ThisKey="Id", OtherKey="ZoneId")]
		public EntitySet<ZoneProduct> ZoneProducts
		{
			get
			{
				return this._ZoneProducts;
			}
			set
			{
				this._ZoneProducts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_Price", Storage="_Prices", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_ZonePostcode", Storage="_ZonePostcodes", ThisKey="Id", OtherKey="ZoneId")]
		public EntitySet<ZonePostcode> ZonePostcodes
		{
			get
			{
				return this._ZonePostcodes;
			}
			set
			{
				this._ZonePostcodes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_ProductZone", Storage="_ProductZones", ThisKey="Id", OtherKey="ZoneId")]
		public EntitySet<ProductZone> ProductZones
		{
			get
			{
				return this._ProductZones;
			}
			set
			{
				this._ProductZones.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_Quote", Storage="_Quotes", ThisKey="Id", OtherKey="ZoneId")]
		public EntitySet<Quote> Quotes
		{
			get
			{
				return this._Quotes;
			}
			set
			{
				this._Quotes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_TradeContractItem", Storage="_TradeContractItems", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_SkipOrder", Storage="_SkipOrders", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_Address", Storage="_Addresses", ThisKey="Id", OtherKey="ZoneId")]
		public EntitySet<Address> Addresses
		{
			get
			{
				return this._Addresses;
			}
			set
			{
				this._Addresses.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_ZoneSupplier", Storage="_ZoneSuppliers", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_WeighbridgeTemplate", Storage="_WeighbridgeTemplates", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_AddressOutletZone", Storage="_AddressOutletZones", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_RMCOrder", Storage="_RMCOrders", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="ZoneId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_MaterialOrder", Storage="_MaterialOrders", ThisKey="Id", OtherKey="ZoneId")]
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
		
		private void attach_ZoneRates(ZoneRate entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_ZoneRates(ZoneRate entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_ZoneProducts(ZoneProduct entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_ZoneProducts(ZoneProduct entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_ZonePostcodes(ZonePostcode entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_ZonePostcodes(ZonePostcode entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_ProductZones(ProductZone entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_ProductZones(ProductZone entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_Addresses(Address entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_Addresses(Address entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_ZoneSuppliers(ZoneSupplier entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_ZoneSuppliers(ZoneSupplier entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_WeighbridgeTemplates(WeighbridgeTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_WeighbridgeTemplates(WeighbridgeTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_AddressOutletZones(AddressOutletZone entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_AddressOutletZones(AddressOutletZone entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_RMCOrders(RMCOrder entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_RMCOrders(RMCOrder entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
		
		private void attach_MaterialOrders(MaterialOrder entity)
		{
			this.SendPropertyChanging();
			entity.Zone = this;
		}
		
		private void detach_MaterialOrders(MaterialOrder entity)
		{
			this.SendPropertyChanging();
			entity.Zone = null;
		}
	}
}
