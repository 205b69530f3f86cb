/*
 * Maps one row of the dbo.UnitOfSale table onto a LINQ to SQL entity, with scalar properties for
 * its columns and EntitySet collections for the child rows that point back to it by key. Each
 * scalar setter ignores assignments that do not change the value. For a real change it raises
 * PropertyChanging, stores the new value and then raises PropertyChanged with the property's name,
 * so a DataContext can track edits. Adding a child to one of the collections, or removing it, runs
 * a private attach or detach callback. The callback raises PropertyChanging on this object and
 * then sets or clears the child's UnitOfSale reference, so both sides of the relationship agree.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The Table attribute binds the class to dbo.UnitOfSale for queries and for inserts, updates
	/// and deletes submitted through a DataContext. Both notification interfaces are implemented so
	/// change tracking can rely on events rather than comparing copies of every loaded object.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.UnitOfSale")]
	public class UnitOfSale : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// A single shared instance is reused for every PropertyChanging event, so no allocation is
		/// made per change. Its property name is empty, which means handlers learn only that
		/// something on this object is about to change, never which property it is.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing store for the identity key. The Column attribute on Id names this field as its
		/// Storage, so LINQ to SQL reads and writes the field directly during materialization and
		/// identity sync instead of going through the setter.
		/// </summary>
		private int _Id;
		
		private string _Code;
		
		private string _Description;
		
		/// <summary>
		/// Nullable bools hold three states, because the column allows NULL: null, true and false.
		/// Null is a distinct value here and never means false.
		/// </summary>
		private System.Nullable<bool> _ChargeableCash;
		
		private System.Nullable<bool> _ChargeableAccount;
		
		private System.Nullable<bool> _UnitPer;
		
		/// <summary>
		/// A plain bool, because the OneOffCollection column is declared Bit NOT NULL.
		/// </summary>
		private bool _OneOffCollection;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private string _DefaultLoadSize;
		
		private bool _HaulageUseConversionFactor;
		
		private bool _TradeSchedulerExclude;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private bool _InvoiceIncludeOverride;
		
		private string _QuoteConvertedUnitCode;
		
		private bool _IsLoad;
		
		private System.Nullable<int> _Action;
		
		private bool _ChargeWeighbridgePartLoad;
		
		/// <summary>
		/// Each EntitySet field holds the children whose foreign-key column matches this row's Id.
		/// The field is created once in the constructor and is never replaced, because the
		/// collection property setters copy items into it with Assign.
		/// </summary>
		private EntitySet<Batch> _Batches;
		
		private EntitySet<TaxExcemptionCertificate> _TaxExcemptionCertificates;
		
		private EntitySet<BatchTicket> _BatchTickets;
		
		private EntitySet<TradeSingleCharge> _TradeSingleCharges;
		
		private EntitySet<Price> _Prices;
		
		private EntitySet<SkipOrderCharge> _SkipOrderCharges;
		
		private EntitySet<Product> _Products;
		
		private EntitySet<TradeContractItem> _TradeContractItems;
		
		private EntitySet<ActionEvent> _ActionEvents;
		
		private EntitySet<MaterialJobItem> _MaterialJobItems;
		
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		private EntitySet<ProductComponent> _ProductComponents;
		
		private EntitySet<QuoteItem> _QuoteItems;
		
		private EntitySet<StockItem> _StockItems;
		
		private EntitySet<Collection> _Collections;
		
		private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;
		
		private EntitySet<QuotePriceItem> _QuotePriceItems;
		
		private EntitySet<WeighbridgeTemplateItem> _WeighbridgeTemplateItems;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private EntitySet<RMCOrderItemItem> _RMCOrderItemItems;
		
		private EntitySet<RMCJobItemItem> _RMCJobItemItems;
		
		private EntitySet<RoundCost> _RoundCosts;
		
		private EntitySet<HazOrderItem> _HazOrderItems;
		
		private EntitySet<HazJobWasteStreamOffShore> _HazJobWasteStreamOffShores;
		
		private EntitySet<ProductCharge> _ProductCharges;
		
		private EntitySet<StockEntity> _StockEntities;
		
		/// <summary>
		/// Every EntitySet is built here with its own pair of attach and detach callbacks. The
		/// getters return these fields directly and the setters call Assign on them, so they must
		/// all exist before any property is used. Inside this class the generic Action&lt;T&gt;
		/// still resolves to the System delegate type, because the non-generic Action property is
		/// not considered for a name with type arguments.
		/// </summary>
		public UnitOfSale()
		{
			// The first delegate runs when a Batch is added to the set and the second runs when
			// one is removed. Together they keep each Batch's UnitOfSale reference consistent with
			// the set's contents.
			this._Batches = new EntitySet<Batch>(new Action<Batch>(this.attach_Batches), new Action<Batch>(this.detach_Batches));
			this._TaxExcemptionCertificates = new EntitySet<TaxExcemptionCertificate>(new Action<TaxExcemptionCertificate>(this.attach_TaxExcemptionCertificates), new Action<TaxExcemptionCertificate>(this.detach_TaxExcemptionCertificates));
			this._BatchTickets = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets), new Action<BatchTicket>(this.detach_BatchTickets));
			this._TradeSingleCharges = new EntitySet<TradeSingleCharge>(new Action<TradeSingleCharge>(this.attach_TradeSingleCharges), new Action<TradeSingleCharge>(this.detach_TradeSingleCharges));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._SkipOrderCharges = new EntitySet<SkipOrderCharge>(new Action<SkipOrderCharge>(this.attach_SkipOrderCharges), new Action<SkipOrderCharge>(this.detach_SkipOrderCharges));
			this._Products = new EntitySet<Product>(new Action<Product>(this.attach_Products), new Action<Product>(this.detach_Products));
			this._TradeContractItems = new EntitySet<TradeContractItem>(new Action<TradeContractItem>(this.attach_TradeContractItems), new Action<TradeContractItem>(this.detach_TradeContractItems));
			this._ActionEvents = new EntitySet<ActionEvent>(new Action<ActionEvent>(this.attach_ActionEvents), new Action<ActionEvent>(this.detach_ActionEvents));
			this._MaterialJobItems = new EntitySet<MaterialJobItem>(new Action<MaterialJobItem>(this.attach_MaterialJobItems), new Action<MaterialJobItem>(this.detach_MaterialJobItems));
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._ProductComponents = new EntitySet<ProductComponent>(new Action<ProductComponent>(this.attach_ProductComponents), new Action<ProductComponent>(this.detach_ProductComponents));
			this._QuoteItems = new EntitySet<QuoteItem>(new Action<QuoteItem>(this.attach_QuoteItems), new Action<QuoteItem>(this.detach_QuoteItems));
			this._StockItems = new EntitySet<StockItem>(new Action<StockItem>(this.attach_StockItems), new Action<StockItem>(this.detach_StockItems));
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._QuotePriceItems = new EntitySet<QuotePriceItem>(new Action<QuotePriceItem>(this.attach_QuotePriceItems), new Action<QuotePriceItem>(this.detach_QuotePriceItems));
			this._WeighbridgeTemplateItems = new EntitySet<WeighbridgeTemplateItem>(new Action<WeighbridgeTemplateItem>(this.attach_WeighbridgeTemplateItems), new Action<WeighbridgeTemplateItem>(this.detach_WeighbridgeTemplateItems));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._RMCOrderItemItems = new EntitySet<RMCOrderItemItem>(new Action<RMCOrderItemItem>(this.attach_RMCOrderItemItems), new Action<RMCOrderItemItem>(this.detach_RMCOrderItemItems));
			this._RMCJobItemItems = new EntitySet<RMCJobItemItem>(new Action<RMCJobItemItem>(this.attach_RMCJobItemItems), new Action<RMCJobItemItem>(this.detach_RMCJobItemItems));
			this._RoundCosts = new EntitySet<RoundCost>(new Action<RoundCost>(this.attach_RoundCosts), new Action<RoundCost>(this.detach_RoundCosts));
			this._HazOrderItems = new EntitySet<HazOrderItem>(new Action<HazOrderItem>(this.attach_HazOrderItems), new Action<HazOrderItem>(this.detach_HazOrderItems));
			this._HazJobWasteStreamOffShores = new EntitySet<HazJobWasteStreamOffShore>(new Action<HazJobWasteStreamOffShore>(this.attach_HazJobWasteStreamOffShores), new Action<HazJobWasteStreamOffShore>(this.detach_HazJobWasteStreamOffShores));
			this._ProductCharges = new EntitySet<ProductCharge>(new Action<ProductCharge>(this.attach_ProductCharges), new Action<ProductCharge>(this.detach_ProductCharges));
			// This is the last collection wired up. Each EntitySet field declared above gets a
			// callback pair in the same way, so a child added through any of these collections has
			// its back-reference set without further work by the caller.
			this._StockEntities = new EntitySet<StockEntity>(new Action<StockEntity>(this.attach_StockEntities), new Action<StockEntity>(this.detach_StockEntities));
		}
		
		/// <summary>
		/// The database generates Id as an IDENTITY value, and AutoSync.OnInsert copies it back
		/// into _Id after the insert is submitted. A new object therefore holds 0 until
		/// SubmitChanges completes. UpdateCheck.Never keeps this column out of the
		/// optimistic-concurrency WHERE clause. Every column in this class uses the same setting,
		/// so an update overwrites the row without checking whether another writer has changed it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// The equality guard stops events when the same value is assigned again. Without
				// it, reassigning an unchanged value would still raise PropertyChanging, and the
				// entity could be treated as modified.
				if ((this._Id != value))
				{
					// PropertyChanging must fire before the field is overwritten. A change tracker
					// listening for it can then capture the entity's original state while the old
					// value is still in place.
					this.SendPropertyChanging();
					this._Id = value;
					// The name passed here must match the property name exactly. PropertyChanged
					// handlers, such as UI bindings, select the property by this string.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(50) allows at most fifty characters, and longer strings are rejected by the
		/// database when the change is submitted, not by this setter. Code may also be null, since
		/// the DbType does not say NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				// For strings, != compares contents, not references. Assigning a new string equal
				// to the old one raises no events, and null versus an empty string counts as a
				// change.
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) places no practical length limit on Description, and the column allows
		/// NULL.
		/// </summary>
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
		
		/// <summary>
		/// ChargeableCash is a nullable Bit, so a row can leave it unset, and callers must handle
		/// null as well as true and false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChargeableCash", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> ChargeableCash
		{
			get
			{
				return this._ChargeableCash;
			}
			set
			{
				// Lifted comparison on Nullable<bool> treats null as unequal to both true and
				// false. Setting false on a property that currently holds null therefore counts as
				// a change and raises both events.
				if ((this._ChargeableCash != value))
				{
					this.SendPropertyChanging();
					this._ChargeableCash = value;
					this.SendPropertyChanged("ChargeableCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChargeableAccount", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> ChargeableAccount
		{
			get
			{
				return this._ChargeableAccount;
			}
			set
			{
				if ((this._ChargeableAccount != value))
				{
					this.SendPropertyChanging();
					this._ChargeableAccount = value;
					this.SendPropertyChanged("ChargeableAccount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitPer", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> UnitPer
		{
			get
			{
				return this._UnitPer;
			}
			set
			{
				if ((this._UnitPer != value))
				{
					this.SendPropertyChanging();
					this._UnitPer = value;
					this.SendPropertyChanged("UnitPer");
				}
			}
		}
		
		/// <summary>
		/// The DbType says NOT NULL, which matches the non-nullable bool, so every loaded row
		/// yields true or false here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OneOffCollection", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OneOffCollection
		{
			get
			{
				return this._OneOffCollection;
			}
			set
			{
				if ((this._OneOffCollection != value))
				{
					this.SendPropertyChanging();
					this._OneOffCollection = value;
					this.SendPropertyChanged("OneOffCollection");
				}
			}
		}
		
		/// <summary>
		/// Created and LastModified are nullable DateTime values. Nothing in this class fills them
		/// in, so they stay null until the caller or the database supplies a value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				// Two nullable DateTime values compare equal only when both are null or both hold
				// the same value. Moving from null to any time, or between two different times,
				// raises the events.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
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
		
		/// <summary>
		/// LastModifiedUser is limited to one hundred characters by its NVarChar(100) type, and the
		/// same limit applies to CreatedBy below.
		/// </summary>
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
		
		/// <summary>
		/// DefaultLoadSize is stored as text of at most ten characters, not as a number. Any
		/// numeric use has to parse it, and must cope with null or non-numeric values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultLoadSize", DbType="nvarchar(10)", UpdateCheck=UpdateCheck.Never)]
		public string DefaultLoadSize
		{
			get
			{
				return this._DefaultLoadSize;
			}
			set
			{
				if ((this._DefaultLoadSize != value))
				{
					this.SendPropertyChanging();
					this._DefaultLoadSize = value;
					this.SendPropertyChanged("DefaultLoadSize");
				}
			}
		}
		
		/// <summary>
		/// The CLR type is a non-nullable bool while the DbType is just bit, so a value read from
		/// the database is held here only as true or false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageUseConversionFactor", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool HaulageUseConversionFactor
		{
			get
			{
				return this._HaulageUseConversionFactor;
			}
			set
			{
				if ((this._HaulageUseConversionFactor != value))
				{
					this.SendPropertyChanging();
					this._HaulageUseConversionFactor = value;
					this.SendPropertyChanged("HaulageUseConversionFactor");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeSchedulerExclude", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool TradeSchedulerExclude
		{
			get
			{
				return this._TradeSchedulerExclude;
			}
			set
			{
				if ((this._TradeSchedulerExclude != value))
				{
					this.SendPropertyChanging();
					this._TradeSchedulerExclude = value;
					this.SendPropertyChanged("TradeSchedulerExclude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Deleted is a required Bit column. Setting it only changes the value stored on this row.
		/// This class does not remove the row or detach its children when the flag is set.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceIncludeOverride", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool InvoiceIncludeOverride
		{
			get
			{
				return this._InvoiceIncludeOverride;
			}
			set
			{
				if ((this._InvoiceIncludeOverride != value))
				{
					this.SendPropertyChanging();
					this._InvoiceIncludeOverride = value;
					this.SendPropertyChanged("InvoiceIncludeOverride");
				}
			}
		}
		
		/// <summary>
		/// QuoteConvertedUnitCode holds up to fifty characters, the same size as Code. The mapping
		/// places no foreign-key association on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteConvertedUnitCode", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string QuoteConvertedUnitCode
		{
			get
			{
				return this._QuoteConvertedUnitCode;
			}
			set
			{
				if ((this._QuoteConvertedUnitCode != value))
				{
					this.SendPropertyChanging();
					this._QuoteConvertedUnitCode = value;
					this.SendPropertyChanged("QuoteConvertedUnitCode");
				}
			}
		}
		
		/// <summary>
		/// The DbType text includes a default of 0. That text matters only where LINQ to SQL uses
		/// DbType to create the schema. On a normal insert the value of _IsLoad is sent, and a new
		/// object starts with false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsLoad", DbType="BIT Default 0 ", UpdateCheck=UpdateCheck.Never)]
		public bool IsLoad
		{
			get
			{
				return this._IsLoad;
			}
			set
			{
				if ((this._IsLoad != value))
				{
					this.SendPropertyChanging();
					this._IsLoad = value;
					this.SendPropertyChanged("IsLoad");
				}
			}
		}
		
		/// <summary>
		/// With no DbType given, LINQ to SQL infers the SQL type from the CLR type
		/// Nullable&lt;int&gt;, so the column is treated as a nullable integer.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Action", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Action
		{
			get
			{
				return this._Action;
			}
			set
			{
				// Comparing two nullable ints behaves like the bool case: null differs from every
				// number, including 0.
				if ((this._Action != value))
				{
					this.SendPropertyChanging();
					this._Action = value;
					this.SendPropertyChanged("Action");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChargeWeighbridgePartLoad", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool ChargeWeighbridgePartLoad
		{
			get
			{
				return this._ChargeWeighbridgePartLoad;
			}
			set
			{
				if ((this._ChargeWeighbridgePartLoad != value))
				{
					this.SendPropertyChanging();
					this._ChargeWeighbridgePartLoad = value;
					this.SendPropertyChanged("ChargeWeighbridgePartLoad");
				}
			}
		}
		
		/// <summary>
		/// ThisKey and OtherKey say that a Batch belongs to this row when its UnitOfSaleId equals
		/// this Id. When the object is attached to a DataContext, the set is usually loaded from
		/// the database the first time it is enumerated.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_Batch", Storage="_Batches", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<Batch> Batches
		{
			get
			{
				return this._Batches;
			}
			set
			{
				// Assign replaces the contents of the existing set with the given items instead of
				// swapping in a new instance. The callbacks passed in the constructor therefore
				// keep firing for every item added or removed.
				this._Batches.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_TaxExcemptionCertificate", Storage="_TaxExcemptionCertificates", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<TaxExcemptionCertificate> TaxExcemptionCertificates
		{
			get
			{
				return this._TaxExcemptionCertificates;
			}
			set
			{
				this._TaxExcemptionCertificates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_BatchTicket", Storage="_BatchTickets", ThisKey="Id", OtherKey="UnitOfSaleId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_TradeSingleCharge", Storage="_TradeSingleCharges", ThisKey="Id", OtherKey="UnitOfSaleId")]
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
		
		/// <summary>
		/// This relationship joins on the child's UnitId column rather than UnitOfSaleId. A
		/// maintainer renaming keys must check OtherKey for each association, because the child
		/// column names vary.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_Price", Storage="_Prices", ThisKey="Id", OtherKey="UnitId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_SkipOrderCharge", Storage="_SkipOrderCharges", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<SkipOrderCharge> SkipOrderCharges
		{
			get
			{
				return this._SkipOrderCharges;
			}
			set
			{
				this._SkipOrderCharges.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_Product", Storage="_Products", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<Product> Products
		{
			get
			{
				return this._Products;
			}
			set
			{
				this._Products.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_TradeContractItem", Storage="_TradeContractItems", ThisKey="Id", OtherKey="UnitOfSaleId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_ActionEvent", Storage="_ActionEvents", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<ActionEvent> ActionEvents
		{
			get
			{
				return this._ActionEvents;
			}
			set
			{
				this._ActionEvents.Assign(value);
			}
		}
		
		/// <summary>
		/// MaterialJobItem rows also link through a UnitId column, and so do several of the order,
		/// job, stock and weighbridge collections that follow.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_MaterialJobItem", Storage="_MaterialJobItems", ThisKey="Id", OtherKey="UnitId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this._MaterialOrderItems;
			}
			set
			{
				this._MaterialOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_ProductComponent", Storage="_ProductComponents", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<ProductComponent> ProductComponents
		{
			get
			{
				return this._ProductComponents;
			}
			set
			{
				this._ProductComponents.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_QuoteItem", Storage="_QuoteItems", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<QuoteItem> QuoteItems
		{
			get
			{
				return this._QuoteItems;
			}
			set
			{
				this._QuoteItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_StockItem", Storage="_StockItems", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<StockItem> StockItems
		{
			get
			{
				return this._StockItems;
			}
			set
			{
				this._StockItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_Collection", Storage="_Collections", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<Collection> Collections
		{
			get
			{
				return this._Collections;
			}
			set
			{
				this._Collections.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<WeighbridgeJobItem> WeighbridgeJobItems
		{
			get
			{
				return this._WeighbridgeJobItems;
			}
			set
			{
				this._WeighbridgeJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_QuotePriceItem", Storage="_QuotePriceItems", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<QuotePriceItem> QuotePriceItems
		{
			get
			{
				return this._QuotePriceItems;
			}
			set
			{
				this._QuotePriceItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_WeighbridgeTemplateItem", Storage="_WeighbridgeTemplateItems", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<WeighbridgeTemplateItem> WeighbridgeTemplateItems
		{
			get
			{
				return this._WeighbridgeTemplateItems;
			}
			set
			{
				this._WeighbridgeTemplateItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="UnitId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="UnitId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCOrderItemItem", Storage="_RMCOrderItemItems", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<RMCOrderItemItem> RMCOrderItemItems
		{
			get
			{
				return this._RMCOrderItemItems;
			}
			set
			{
				this._RMCOrderItemItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCJobItemItem", Storage="_RMCJobItemItems", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<RMCJobItemItem> RMCJobItemItems
		{
			get
			{
				return this._RMCJobItemItems;
			}
			set
			{
				this._RMCJobItemItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RoundCost", Storage="_RoundCosts", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<RoundCost> RoundCosts
		{
			get
			{
				return this._RoundCosts;
			}
			set
			{
				this._RoundCosts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_HazOrderItem", Storage="_HazOrderItems", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<HazOrderItem> HazOrderItems
		{
			get
			{
				return this._HazOrderItems;
			}
			set
			{
				this._HazOrderItems.Assign(value);
			}
		}
		
		/// <summary>
		/// This association is the only one that joins on UnitOfMeasurementId. A
		/// HazJobWasteStreamOffShore belongs to this row when that column equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_HazJobWasteStreamOffShore", Storage="_HazJobWasteStreamOffShores", ThisKey="Id", OtherKey="UnitOfMeasurementId")]
		public EntitySet<HazJobWasteStreamOffShore> HazJobWasteStreamOffShores
		{
			get
			{
				return this._HazJobWasteStreamOffShores;
			}
			set
			{
				this._HazJobWasteStreamOffShores.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_ProductCharge", Storage="_ProductCharges", ThisKey="Id", OtherKey="UnitOfSaleId")]
		public EntitySet<ProductCharge> ProductCharges
		{
			get
			{
				return this._ProductCharges;
			}
			set
			{
				this._ProductCharges.Assign(value);
			}
		}
		
		/// <summary>
		/// StockEntities is the last collection. It joins through UnitId and follows the same
		/// lazy-loading and Assign rules as the collections above.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_StockEntity", Storage="_StockEntities", ThisKey="Id", OtherKey="UnitId")]
		public EntitySet<StockEntity> StockEntities
		{
			get
			{
				return this._StockEntities;
			}
			set
			{
				this._StockEntities.Assign(value);
			}
		}
		
		/// <summary>
		/// A change tracker or a UI layer can subscribe here. The event is raised with the shared
		/// empty-name arguments before any scalar change and before any attach or detach.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Being protected and virtual, this hook can be overridden by a subclass to add behaviour.
		/// Every setter and every attach or detach callback goes through it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// The null check means the object works with no subscribers, as it does when it is
			// created outside any DataContext. In that case a change just updates the field.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called only after the new value is stored. A handler that reads the property during the
		/// event therefore sees the updated value.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new PropertyChangedEventArgs is created for each call because the property
				// name differs each time. Changing events, by contrast, share one cached instance.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run by the Batches EntitySet when an entity is added, whether by code or by deferred
		/// loading. It links the child back to this parent so code that navigates from the child
		/// sees the same relationship.
		/// </summary>
		private void attach_Batches(Batch entity)
		{
			// Raising PropertyChanging here signals that this parent's relationships are changing,
			// before the child's reference is updated.
			this.SendPropertyChanging();
			// Sets the child's reference to this object. What else the child's setter does is
			// decided by the child class.
			entity.UnitOfSale = this;
		}
		
		/// <summary>
		/// Run when a Batch is removed from the set, including removals made by Assign. It clears
		/// the child's reference instead of deleting the child, so the child object is left without
		/// a parent.
		/// </summary>
		private void detach_Batches(Batch entity)
		{
			this.SendPropertyChanging();
			// After this, the child no longer refers to this object. Whether its foreign-key value
			// also changes depends on the child's own UnitOfSale setter.
			entity.UnitOfSale = null;
		}
		
		private void attach_TaxExcemptionCertificates(TaxExcemptionCertificate entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_TaxExcemptionCertificates(TaxExcemptionCertificate entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		/// <summary>
		/// Price entities join on UnitId, yet they are linked back through the same UnitOfSale
		/// property name as the children that use UnitOfSaleId.
		/// </summary>
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_SkipOrderCharges(SkipOrderCharge entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_SkipOrderCharges(SkipOrderCharge entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_ActionEvents(ActionEvent entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_ActionEvents(ActionEvent entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_ProductComponents(ProductComponent entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_ProductComponents(ProductComponent entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_StockItems(StockItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_StockItems(StockItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_QuotePriceItems(QuotePriceItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_QuotePriceItems(QuotePriceItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_RMCJobItemItems(RMCJobItemItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_RMCJobItemItems(RMCJobItemItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_RoundCosts(RoundCost entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_RoundCosts(RoundCost entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_HazOrderItems(HazOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_HazOrderItems(HazOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		/// <summary>
		/// Even though this relationship joins on UnitOfMeasurementId, the child's back-reference
		/// is still its UnitOfSale property.
		/// </summary>
		private void attach_HazJobWasteStreamOffShores(HazJobWasteStreamOffShore entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_HazJobWasteStreamOffShores(HazJobWasteStreamOffShore entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		private void attach_ProductCharges(ProductCharge entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		private void detach_ProductCharges(ProductCharge entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
		
		/// <summary>
		/// The last attach callback. Like each one above, it raises PropertyChanging first and then
		/// points the child at this object.
		/// </summary>
		private void attach_StockEntities(StockEntity entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = this;
		}
		
		/// <summary>
		/// The last detach callback. Removing a StockEntity from the set leaves it pointing at no
		/// UnitOfSale until it is added to another set.
		/// </summary>
		private void detach_StockEntities(StockEntity entity)
		{
			this.SendPropertyChanging();
			entity.UnitOfSale = null;
		}
	}
}
#pragma warning restore 1591
