namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Address")]
	public partial class Address : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private long _AddressId;
		
		private EntitySet<InvoiceItem> _InvoiceItems;
		
		private EntitySet<Permit> _Permits;
		
		private EntitySet<EmailRule> _EmailRules;
		
		private EntitySet<AddressHaulageRate> _AddressHaulageRates;
		
		private EntitySet<TradeSingleCharge> _TradeSingleCharges;
		
		private EntitySet<Price> _Prices;
		
		private EntitySet<TradeContract> _TradeContracts;
		
		private EntitySet<TradeContract> _TradeContracts1;
		
		private int _DeliveryAddressId;
		
		private EntitySet<Quote> _Quotes;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		public Address()
		{
			this._InvoiceItems = new EntitySet<InvoiceItem>(new Action<InvoiceItem>(this.attach_InvoiceItems), new Action<InvoiceItem>(this.detach_InvoiceItems));
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._EmailRules = new EntitySet<EmailRule>(new Action<EmailRule>(this.attach_EmailRules), new Action<EmailRule>(this.detach_EmailRules));
			this._AddressHaulageRates = new EntitySet<AddressHaulageRate>(new Action<AddressHaulageRate>(this.attach_AddressHaulageRates), new Action<AddressHaulageRate>(this.detach_AddressHaulageRates));
			this._TradeSingleCharges = new EntitySet<TradeSingleCharge>(new Action<TradeSingleCharge>(this.attach_TradeSingleCharges), new Action<TradeSingleCharge>(this.detach_TradeSingleCharges));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._TradeContracts = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts), new Action<TradeContract>(this.detach_TradeContracts));
			this._TradeContracts1 = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts1), new Action<TradeContract>(this.detach_TradeContracts1));
			this._Quotes = new EntitySet<Quote>(new Action<Quote>(this.attach_Quotes), new Action<Quote>(this.detach_Quotes));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int DeliveryAddressId
		{
			get
			{
				return this._DeliveryAddressId;
			}
			set
			{
				if ((this._DeliveryAddressId != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressId = value;
					this.SendPropertyChanged("DeliveryAddressId");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_InvoiceItem", Storage="_InvoiceItems", ThisKey="AddressId", OtherKey="Id")]
		public EntitySet<InvoiceItem> InvoiceItems
		{
			get
			{
				return this._InvoiceItems;
			}
			set
			{
				this._InvoiceItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Permit", Storage="_Permits", ThisKey="AddressId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_EmailRule", Storage="_EmailRules", ThisKey="AddressId", OtherKey="Id")]
		public EntitySet<EmailRule> EmailRules
		{
			get
			{
				return this._EmailRules;
			}
			set
			{
				this._EmailRules.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_AddressHaulageRate", Storage="_AddressHaulageRates", ThisKey="AddressId", OtherKey="Id")]
		public EntitySet<AddressHaulageRate> AddressHaulageRates
		{
			get
			{
				return this._AddressHaulageRates;
			}
			set
			{
				this._AddressHaulageRates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeSingleCharge", Storage="_TradeSingleCharges", ThisKey="AddressId", OtherKey="Id")]
		public EntitySet<TradeSingleCharge> TradeSingleCharges
		{
			get
			{
				return this._TradeSingleCharges;
			}
			set
			{
				this._TradeSingleCharges.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Price", Storage="_Prices", ThisKey="AddressId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeContract", Storage="_TradeContracts", ThisKey="AddressId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_TradeContract1", Storage="_TradeContracts1", ThisKey="AddressId", OtherKey="Id")]
		public EntitySet<TradeContract> TradeContracts1
		{
			get
			{
				return this._TradeContracts1;
			}
			set
			{
				this._TradeContracts1.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Quote", Storage="_Quotes", ThisKey="DeliveryAddressId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_Address", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Addresses.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.Addresses.Add(this);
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
		
		private void attach_InvoiceItems(InvoiceItem entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_InvoiceItems(InvoiceItem entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_EmailRules(EmailRule entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_EmailRules(EmailRule entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_AddressHaulageRates(AddressHaulageRate entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_AddressHaulageRates(AddressHaulageRate entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
		
		private void attach_TradeContracts1(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Address1 = this;
		}
		
		private void detach_TradeContracts1(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Address1 = null;
		}
		
		private void attach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Address = this;
		}
		
		private void detach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Address = null;
		}
	}
}
