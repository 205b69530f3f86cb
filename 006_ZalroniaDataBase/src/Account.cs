namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Account")]
	public partial class Account : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _CustomerAccountId;
		
		private EntitySet<Outlet> _Outlets;
		
		private int _AccountId;
		
		private EntitySet<ProductEstimatedWeight> _ProductEstimatedWeights;
		
		private EntitySet<Permit> _Permits;
		
		private EntitySet<EmailRule> _EmailRules;
		
		private EntitySet<TradeSingleCharge> _TradeSingleCharges;
		
		private EntitySet<Price> _Prices;
		
		private EntitySet<TradeContract> _TradeContracts;
		
		private EntitySet<TradeContract> _TradeContracts1;
		
		private EntitySet<Quote> _Quotes;
		
		private EntitySet<Supplier> _Suppliers;
		
		public Account()
		{
			this._Outlets = new EntitySet<Outlet>(new Action<Outlet>(this.attach_Outlets), new Action<Outlet>(this.detach_Outlets));
			this._ProductEstimatedWeights = new EntitySet<ProductEstimatedWeight>(new Action<ProductEstimatedWeight>(this.attach_ProductEstimatedWeights), new Action<ProductEstimatedWeight>(this.detach_ProductEstimatedWeights));
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._EmailRules = new EntitySet<EmailRule>(new Action<EmailRule>(this.attach_EmailRules), new Action<EmailRule>(this.detach_EmailRules));
			this._TradeSingleCharges = new EntitySet<TradeSingleCharge>(new Action<TradeSingleCharge>(this.attach_TradeSingleCharges), new Action<TradeSingleCharge>(this.detach_TradeSingleCharges));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._TradeContracts = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts), new Action<TradeContract>(this.detach_TradeContracts));
			this._TradeContracts1 = new EntitySet<TradeContract>(new Action<TradeContract>(this.attach_TradeContracts1), new Action<TradeContract>(this.detach_TradeContracts1));
			this._Quotes = new EntitySet<Quote>(new Action<Quote>(this.attach_Quotes), new Action<Quote>(this.detach_Quotes));
			this._Suppliers = new EntitySet<Supplier>(new Action<Supplier>(this.attach_Suppliers), new Action<Supplier>(this.detach_Suppliers));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerAccountId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int CustomerAccountId
		{
			get
			{
				return this._CustomerAccountId;
			}
			set
			{
				if ((this._CustomerAccountId != value))
				{
					this.SendPropertyChanging();
					this._CustomerAccountId = value;
					this.SendPropertyChanged("CustomerAccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Outlet", Storage="_Outlets", ThisKey="CustomerAccountId", OtherKey="Id")]
		public EntitySet<Outlet> Outlets
		{
			get
			{
				return this._Outlets;
			}
			set
			{
				this._Outlets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_ProductEstimatedWeight", Storage="_ProductEstimatedWeights", ThisKey="AccountId", OtherKey="Id")]
		public EntitySet<ProductEstimatedWeight> ProductEstimatedWeights
		{
			get
			{
				return this._ProductEstimatedWeights;
			}
			set
			{
				this._ProductEstimatedWeights.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Permit", Storage="_Permits", ThisKey="AccountId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_EmailRule", Storage="_EmailRules", ThisKey="AccountId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeSingleCharge", Storage="_TradeSingleCharges", ThisKey="AccountId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Price", Storage="_Prices", ThisKey="AccountId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeContract", Storage="_TradeContracts", ThisKey="AccountId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_TradeContract1", Storage="_TradeContracts1", ThisKey="AccountId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Quote", Storage="_Quotes", ThisKey="AccountId", OtherKey="Id")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Supplier", Storage="_Suppliers", ThisKey="AccountId", OtherKey="Id")]
		public EntitySet<Supplier> Suppliers
		{
			get
			{
				return this._Suppliers;
			}
			set
			{
				this._Suppliers.Assign(value);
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
		
		private void attach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		private void attach_ProductEstimatedWeights(ProductEstimatedWeight entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_ProductEstimatedWeights(ProductEstimatedWeight entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		private void attach_EmailRules(EmailRule entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_EmailRules(EmailRule entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		private void attach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		private void attach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_TradeContracts(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		private void attach_TradeContracts1(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Account1 = this;
		}
		
		private void detach_TradeContracts1(TradeContract entity)
		{
			this.SendPropertyChanging();
			entity.Account1 = null;
		}
		
		private void attach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_Quotes(Quote entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
		
		private void attach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.Account = this;
		}
		
		private void detach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.Account = null;
		}
	}
}
