/*
 * Maps one row of the dbo.QuoteItem table to a LINQ to SQL entity, holding quantities, prices, tax
 * and VAT amounts, tonnage rules, customer order numbers and links to a quote, product, supplier,
 * outlet, pen, vehicle type and other rows. Each column property keeps its value in a private
 * field. Its setter returns early when the value is unchanged; otherwise it raises
 * PropertyChanging, stores the value and raises PropertyChanged with the property name, which is
 * how a DataContext tracks edits. Foreign key ids are paired with navigation properties: an id
 * setter refuses to change once its related entity is loaded or assigned, and each navigation
 * setter keeps the id field and the other side's QuoteItems collection in step. Rows can nest:
 * QuoteItems holds child rows whose ParentQuoteItemId is this Id, QuoteItem1 holds the parent, and
 * the attach/detach callbacks keep the two in step.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
using System;

namespace Zalronia.DataBase
{
	/// <summary>
	/// The mapping is attribute based, so the table name here and each ColumnAttribute below must
	/// match the database schema exactly. Every column is mapped with UpdateCheck.Never, so no
	/// column value is compared against its original during an update or delete.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuoteItem")]
	public class QuoteItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging
		/// event, so listeners learn that some property is about to change but not which one. The
		/// matching PropertyChanged event does carry the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Database-generated identity; it stays 0 on a new instance until the row is inserted and
		/// the value is read back.
		/// </summary>
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Maps a Bit NOT NULL column to a non-nullable bool, so a new instance starts as false and
		/// is inserted as false unless it is set.
		/// </summary>
		private bool _Deleted;
		
		/// <summary>
		/// Written directly by the Quote navigation setter as well as by QuoteId, so the two can
		/// never disagree after a navigation assignment.
		/// </summary>
		private System.Nullable<int> _QuoteId;
		
		private System.Nullable<int> _ParentQuoteItemId;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<decimal> _Quantity;
		
		private System.Nullable<System.DateTime> _StartDate;
		
		private System.Nullable<int> _SupplierId;
		
		/// <summary>
		/// Money NOT NULL columns map to non-nullable decimal, so these fields start at 0 and are
		/// inserted as 0 when not set; nothing in this class computes one amount from another.
		/// </summary>
		private decimal _ProductPrice;
		
		private decimal _HaulageBuy;
		
		private decimal _HaulageSell;
		
		private decimal _PricePerUnit;
		
		private decimal _Goods;
		
		private decimal _Nett;
		
		private string _TaxCode;
		
		private decimal _TaxAmount;
		
		private string _VATCode;
		
		private decimal _VATAmount;
		
		private decimal _Total;
		
		private bool _LiveOnQuote;
		
		private bool _Converted;
		
		private string _ConvertedBy;
		
		private string _ConvertedOrderNumber;
		
		private string _CustomerReference;
		
		private bool _IncludeOnPrintedQuote;
		
		private string _Notes;
		
		private System.Nullable<int> _WasteTypeProductId;
		
		private bool _TonnageCharge;
		
		private System.Nullable<decimal> _TonnageChargeValue;
		
		private System.Nullable<decimal> _TonnageOverTNS;
		
		/// <summary>
		/// Nullable char for a Char(1) column, so it can hold null as well as a single character.
		/// </summary>
		private System.Nullable<char> _TonnageBuySell;
		
		private string _CustOrderNo;
		
		private System.Nullable<System.DateTime> _CustOrderNoExpiresDate;
		
		private System.Nullable<int> _CustOrderNoExpiresJobCount;
		
		private string _Ref1;
		
		private string _Ref2;
		
		private string _Ref3;
		
		private System.Nullable<int> _PenId;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private System.Nullable<char> _HaulageBuyCode;
		
		private System.Nullable<char> _HaulageSellCode;
		
		private System.Nullable<int> _TipOutletId;
		
		private System.Nullable<decimal> _ProductPriceCH;
		
		private System.Nullable<decimal> _TonnageChargeValueCH;
		
		private System.Nullable<int> _PriceUpdateType;
		
		private System.Nullable<System.DateTime> _PriceUpdateFixedTo;
		
		private System.Nullable<decimal> _TonnageOverTNSCH;
		
		private System.Nullable<bool> _PortalCreated;
		
		/// <summary>
		/// Held as a 64-bit long in the object.
		/// </summary>
		private System.Nullable<long> _PortalId;
		
		private string _Frequency;
		
		private System.Nullable<int> _LiftsPerWeek;
		
		private System.Nullable<bool> _CreateBinsForAddress;
		
		private System.Nullable<bool> _SelfContainedCharge;
		
		private System.Nullable<System.DateTime> _SelfChargeUptoDate;
		
		private System.Nullable<int> _EWCCodeId;
		
		private string _TableName;
		
		/// <summary>
		/// A non-nullable char, unlike TonnageBuySell and the haulage codes, so it never holds
		/// null; a newly built instance holds '\0' until assigned.
		/// </summary>
		private char _ProductPriceBuyOrSell;
		
		private System.Nullable<decimal> _UnitPriceCH;
		
		private string _TonnageCustOrderNo;
		
		private System.Nullable<long> _RMCQuoteItemId;
		
		private System.Nullable<decimal> _TonnageMin;
		
		private System.Nullable<decimal> _TonnageMax;
		
		private System.Nullable<int> _OrderingNumber;
		
		private System.Nullable<decimal> _MinPrice;
		
		private System.Nullable<decimal> _MaxPrice;
		
		private System.Nullable<int> _LastPriceId;
		
		private string _ImportReference;
		
		/// <summary>
		/// Child rows whose ParentQuoteItemId points at this row; the set is built in the
		/// constructor with callbacks so that adding or removing a child also rewires that child's
		/// parent link.
		/// </summary>
		private EntitySet<QuoteItem> _QuoteItems;

		/// <summary>
		/// One-to-one link whose key lives on the HazWasteStream side, so this class has no id
		/// field to keep in step for it.
		/// </summary>
		private EntityRef<HazWasteStream> _HazWasteStreams;

		/// <summary>
		/// The parent row reached through ParentQuoteItemId; together with _QuoteItems it forms the
		/// two ends of one self-referencing association.
		/// </summary>
		private EntityRef<QuoteItem> _QuoteItem1;

		private EntityRef<Pen> _Pen;

		private EntityRef<Product> _Product;

		private EntityRef<Quote> _Quote;

		private EntityRef<Supplier> _Supplier;

		private EntityRef<UnitOfSale> _UnitOfSale;

		private EntityRef<VehicleType> _VehicleType;

		private EntityRef<RMCQuoteItem> _RMCQuoteItem;

		private EntityRef<Outlet> _Outlet;

		/// <summary>
		/// The EntitySet needs its callbacks before any child can be added, so it must be created
		/// here rather than left null.
		/// </summary>
		public QuoteItem()
		{
			// attach_QuoteItems and detach_QuoteItems run whenever an item is added to or removed
			// from this set, including through Assign.
			_QuoteItems = new EntitySet<QuoteItem>(new Action<QuoteItem>(this.attach_QuoteItems), new Action<QuoteItem>(this.detach_QuoteItems));
			// A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false,
			// which lets the id setters below accept changes until a navigation property is set.
			_HazWasteStreams = default(EntityRef<HazWasteStream>);
			_QuoteItem1 = default(EntityRef<QuoteItem>);
			_Pen = default(EntityRef<Pen>);
			_Product = default(EntityRef<Product>);
			_Quote = default(EntityRef<Quote>);
			_Supplier = default(EntityRef<Supplier>);
			_UnitOfSale = default(EntityRef<UnitOfSale>);
			_VehicleType = default(EntityRef<VehicleType>);
			_RMCQuoteItem = default(EntityRef<RMCQuoteItem>);
			_Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// AutoSync.OnInsert makes the generated identity be copied back into _Id after insert, so
		/// code can read Id right after submitting the new row.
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
				// Like every setter here, an equal value causes no events, so reassigning the same
				// value does not mark the entity as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime; null means the column is NULL rather than DateTime.MinValue.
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
				// Lifted comparison on nullable values: null against null counts as equal and
				// raises nothing, while null against any date counts as a change.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		/// <summary>
		/// VarChar(MAX) is a non-Unicode column, so characters outside the database code page may
		/// not be stored as written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				// String != compares contents, so assigning a different string instance with the
				// same text raises no events.
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// A plain bit flag stored with the row; nothing in this class filters or reacts to it.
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
		
		/// <summary>
		/// Foreign key to the Quote entity; it must be set either here or through the Quote
		/// property, not both.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuoteId
		{
			get
			{
				return this._QuoteId;
			}
			set
			{
				// Only a real change reaches the guard below, so assigning the same id is allowed
				// even after Quote is loaded.
				if ((this._QuoteId != value))
				{
					// Once Quote has been loaded or assigned, the id can only be changed through
					// the Quote property; changing it here would leave the id and the loaded Quote
					// disagreeing, so the library exception is thrown instead.
					if (this._Quote.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// PropertyChanging must come before the field write so the change tracker can
					// capture the original value first.
					this.SendPropertyChanging();
					this._QuoteId = value;
					this.SendPropertyChanged("QuoteId");
				}
			}
		}
		
		/// <summary>
		/// Parent id for nested items; it is guarded by the QuoteItem1 reference in the same way
		/// QuoteId is guarded by Quote.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentQuoteItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ParentQuoteItemId
		{
			get
			{
				return this._ParentQuoteItemId;
			}
			set
			{
				if ((this._ParentQuoteItemId != value))
				{
					// After QuoteItem1 has been assigned, even to null, this setter throws on any
					// different value; use QuoteItem1 instead.
					if (this._QuoteItem1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ParentQuoteItemId = value;
					this.SendPropertyChanged("ParentQuoteItemId");
				}
			}
		}
		
		/// <summary>
		/// Same rule as QuoteId: changes are only allowed while the Product reference has not been
		/// loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		/// <summary>
		/// Guarded by the UnitOfSale reference; set the id before touching UnitOfSale, or use
		/// UnitOfSale alone.
		/// </summary>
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
		
		/// <summary>
		/// Guarded by the Outlet reference; TipOutletId below is a separate plain column with no
		/// such guard.
		/// </summary>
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
		
		/// <summary>
		/// Decimal(18,3) keeps three decimal places in the database, so a quantity given with more
		/// places does not survive a round trip unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Quantity", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Quantity
		{
			get
			{
				return this._Quantity;
			}
			set
			{
				// For example, changing Quantity from null to 0 counts as a change and raises both
				// events, because a null decimal? is not equal to 0.
				if ((this._Quantity != value))
				{
					this.SendPropertyChanging();
					this._Quantity = value;
					this.SendPropertyChanged("Quantity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> StartDate
		{
			get
			{
				return this._StartDate;
			}
			set
			{
				if ((this._StartDate != value))
				{
					this.SendPropertyChanging();
					this._StartDate = value;
					this.SendPropertyChanged("StartDate");
				}
			}
		}
		
		/// <summary>
		/// Guarded by the Supplier reference in the same way as the other foreign key ids.
		/// </summary>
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
		
		/// <summary>
		/// Money NOT NULL, so the column cannot be NULL; the decimal field sends 0 when it has not
		/// been set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPrice", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal ProductPrice
		{
			get
			{
				return this._ProductPrice;
			}
			set
			{
				// Decimal equality ignores trailing zeros, so changing 10.0 to 10.00 raises no
				// events.
				if ((this._ProductPrice != value))
				{
					this.SendPropertyChanging();
					this._ProductPrice = value;
					this.SendPropertyChanged("ProductPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageBuy", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal HaulageBuy
		{
			get
			{
				return this._HaulageBuy;
			}
			set
			{
				if ((this._HaulageBuy != value))
				{
					this.SendPropertyChanging();
					this._HaulageBuy = value;
					this.SendPropertyChanged("HaulageBuy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageSell", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal HaulageSell
		{
			get
			{
				return this._HaulageSell;
			}
			set
			{
				if ((this._HaulageSell != value))
				{
					this.SendPropertyChanging();
					this._HaulageSell = value;
					this.SendPropertyChanged("HaulageSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerUnit", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal PricePerUnit
		{
			get
			{
				return this._PricePerUnit;
			}
			set
			{
				if ((this._PricePerUnit != value))
				{
					this.SendPropertyChanging();
					this._PricePerUnit = value;
					this.SendPropertyChanged("PricePerUnit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Goods", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal Goods
		{
			get
			{
				return this._Goods;
			}
			set
			{
				if ((this._Goods != value))
				{
					this.SendPropertyChanging();
					this._Goods = value;
					this.SendPropertyChanged("Goods");
				}
			}
		}
		
		/// <summary>
		/// Goods, Nett, TaxAmount, VATAmount and Total are stored exactly as assigned; keeping them
		/// consistent with each other is up to the caller.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Nett", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal Nett
		{
			get
			{
				return this._Nett;
			}
			set
			{
				if ((this._Nett != value))
				{
					this.SendPropertyChanging();
					this._Nett = value;
					this.SendPropertyChanged("Nett");
				}
			}
		}
		
		/// <summary>
		/// VarChar(50) allows at most 50 characters in the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCode", DbType="VarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string TaxCode
		{
			get
			{
				return this._TaxCode;
			}
			set
			{
				if ((this._TaxCode != value))
				{
					this.SendPropertyChanging();
					this._TaxCode = value;
					this.SendPropertyChanged("TaxCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxAmount", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal TaxAmount
		{
			get
			{
				return this._TaxAmount;
			}
			set
			{
				if ((this._TaxAmount != value))
				{
					this.SendPropertyChanging();
					this._TaxAmount = value;
					this.SendPropertyChanged("TaxAmount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATCode", DbType="VarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string VATCode
		{
			get
			{
				return this._VATCode;
			}
			set
			{
				if ((this._VATCode != value))
				{
					this.SendPropertyChanging();
					this._VATCode = value;
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATAmount", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal VATAmount
		{
			get
			{
				return this._VATAmount;
			}
			set
			{
				if ((this._VATAmount != value))
				{
					this.SendPropertyChanging();
					this._VATAmount = value;
					this.SendPropertyChanged("VATAmount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Total", DbType="Money NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal Total
		{
			get
			{
				return this._Total;
			}
			set
			{
				if ((this._Total != value))
				{
					this.SendPropertyChanging();
					this._Total = value;
					this.SendPropertyChanged("Total");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable flag stored with the row; like the other bit columns it starts as false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LiveOnQuote", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool LiveOnQuote
		{
			get
			{
				return this._LiveOnQuote;
			}
			set
			{
				if ((this._LiveOnQuote != value))
				{
					this.SendPropertyChanging();
					this._LiveOnQuote = value;
					this.SendPropertyChanged("LiveOnQuote");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Converted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Converted
		{
			get
			{
				return this._Converted;
			}
			set
			{
				if ((this._Converted != value))
				{
					this.SendPropertyChanging();
					this._Converted = value;
					this.SendPropertyChanged("Converted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConvertedBy", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConvertedBy
		{
			get
			{
				return this._ConvertedBy;
			}
			set
			{
				if ((this._ConvertedBy != value))
				{
					this.SendPropertyChanging();
					this._ConvertedBy = value;
					this.SendPropertyChanged("ConvertedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConvertedOrderNumber", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConvertedOrderNumber
		{
			get
			{
				return this._ConvertedOrderNumber;
			}
			set
			{
				if ((this._ConvertedOrderNumber != value))
				{
					this.SendPropertyChanging();
					this._ConvertedOrderNumber = value;
					this.SendPropertyChanged("ConvertedOrderNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerReference", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerReference
		{
			get
			{
				return this._CustomerReference;
			}
			set
			{
				if ((this._CustomerReference != value))
				{
					this.SendPropertyChanging();
					this._CustomerReference = value;
					this.SendPropertyChanged("CustomerReference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludeOnPrintedQuote", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IncludeOnPrintedQuote
		{
			get
			{
				return this._IncludeOnPrintedQuote;
			}
			set
			{
				if ((this._IncludeOnPrintedQuote != value))
				{
					this.SendPropertyChanging();
					this._IncludeOnPrintedQuote = value;
					this.SendPropertyChanged("IncludeOnPrintedQuote");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		/// <summary>
		/// Plain id with no navigation property in this class, so no
		/// ForeignKeyReferenceAlreadyHasValueException guard applies and it can be changed at any
		/// time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeProductId
		{
			get
			{
				return this._WasteTypeProductId;
			}
			set
			{
				if ((this._WasteTypeProductId != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeProductId = value;
					this.SendPropertyChanged("WasteTypeProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageCharge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TonnageCharge
		{
			get
			{
				return this._TonnageCharge;
			}
			set
			{
				if ((this._TonnageCharge != value))
				{
					this.SendPropertyChanging();
					this._TonnageCharge = value;
					this.SendPropertyChanged("TonnageCharge");
				}
			}
		}
		
		/// <summary>
		/// Nullable Money column, so unlike the NOT NULL money columns it can stay NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageChargeValue", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageChargeValue
		{
			get
			{
				return this._TonnageChargeValue;
			}
			set
			{
				if ((this._TonnageChargeValue != value))
				{
					this.SendPropertyChanging();
					this._TonnageChargeValue = value;
					this.SendPropertyChanged("TonnageChargeValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageOverTNS", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageOverTNS
		{
			get
			{
				return this._TonnageOverTNS;
			}
			set
			{
				if ((this._TonnageOverTNS != value))
				{
					this.SendPropertyChanging();
					this._TonnageOverTNS = value;
					this.SendPropertyChanged("TonnageOverTNS");
				}
			}
		}
		
		/// <summary>
		/// Single-character code stored as Char(1); null is kept as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageBuySell", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> TonnageBuySell
		{
			get
			{
				return this._TonnageBuySell;
			}
			set
			{
				if ((this._TonnageBuySell != value))
				{
					this.SendPropertyChanging();
					this._TonnageBuySell = value;
					this.SendPropertyChanged("TonnageBuySell");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(250) stores Unicode text up to 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNo", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CustOrderNo
		{
			get
			{
				return this._CustOrderNo;
			}
			set
			{
				if ((this._CustOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNo = value;
					this.SendPropertyChanged("CustOrderNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNoExpiresDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CustOrderNoExpiresDate
		{
			get
			{
				return this._CustOrderNoExpiresDate;
			}
			set
			{
				if ((this._CustOrderNoExpiresDate != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNoExpiresDate = value;
					this.SendPropertyChanged("CustOrderNoExpiresDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNoExpiresJobCount", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CustOrderNoExpiresJobCount
		{
			get
			{
				return this._CustOrderNoExpiresJobCount;
			}
			set
			{
				if ((this._CustOrderNoExpiresJobCount != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNoExpiresJobCount = value;
					this.SendPropertyChanged("CustOrderNoExpiresJobCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref1", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Ref1
		{
			get
			{
				return this._Ref1;
			}
			set
			{
				if ((this._Ref1 != value))
				{
					this.SendPropertyChanging();
					this._Ref1 = value;
					this.SendPropertyChanged("Ref1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref2", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Ref2
		{
			get
			{
				return this._Ref2;
			}
			set
			{
				if ((this._Ref2 != value))
				{
					this.SendPropertyChanging();
					this._Ref2 = value;
					this.SendPropertyChanged("Ref2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref3", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Ref3
		{
			get
			{
				return this._Ref3;
			}
			set
			{
				if ((this._Ref3 != value))
				{
					this.SendPropertyChanging();
					this._Ref3 = value;
					this.SendPropertyChanged("Ref3");
				}
			}
		}
		
		/// <summary>
		/// Guarded by the Pen reference; the Pen setter also writes _PenId directly.
		/// </summary>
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
		
		/// <summary>
		/// Guarded by the VehicleType reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleTypeId
		{
			get
			{
				return this._VehicleTypeId;
			}
			set
			{
				if ((this._VehicleTypeId != value))
				{
					if (this._VehicleType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleTypeId = value;
					this.SendPropertyChanged("VehicleTypeId");
				}
			}
		}
		
		/// <summary>
		/// Nullable char mapped to char(1), matching HaulageSellCode below.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageBuyCode", DbType="char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> HaulageBuyCode
		{
			get
			{
				return this._HaulageBuyCode;
			}
			set
			{
				if ((this._HaulageBuyCode != value))
				{
					this.SendPropertyChanging();
					this._HaulageBuyCode = value;
					this.SendPropertyChanged("HaulageBuyCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageSellCode", DbType="char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> HaulageSellCode
		{
			get
			{
				return this._HaulageSellCode;
			}
			set
			{
				if ((this._HaulageSellCode != value))
				{
					this.SendPropertyChanging();
					this._HaulageSellCode = value;
					this.SendPropertyChanged("HaulageSellCode");
				}
			}
		}
		
		/// <summary>
		/// Plain int column with no association in this class, so assigning it never throws.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TipOutletId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TipOutletId
		{
			get
			{
				return this._TipOutletId;
			}
			set
			{
				if ((this._TipOutletId != value))
				{
					this.SendPropertyChanging();
					this._TipOutletId = value;
					this.SendPropertyChanged("TipOutletId");
				}
			}
		}
		
		/// <summary>
		/// Nullable money column, separate from the NOT NULL ProductPrice.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPriceCH", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductPriceCH
		{
			get
			{
				return this._ProductPriceCH;
			}
			set
			{
				if ((this._ProductPriceCH != value))
				{
					this.SendPropertyChanging();
					this._ProductPriceCH = value;
					this.SendPropertyChanged("ProductPriceCH");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageChargeValueCH", DbType="MONEY", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageChargeValueCH
		{
			get
			{
				return this._TonnageChargeValueCH;
			}
			set
			{
				if ((this._TonnageChargeValueCH != value))
				{
					this.SendPropertyChanging();
					this._TonnageChargeValueCH = value;
					this.SendPropertyChanged("TonnageChargeValueCH");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdateType", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceUpdateType
		{
			get
			{
				return this._PriceUpdateType;
			}
			set
			{
				if ((this._PriceUpdateType != value))
				{
					this.SendPropertyChanging();
					this._PriceUpdateType = value;
					this.SendPropertyChanged("PriceUpdateType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdateFixedTo", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PriceUpdateFixedTo
		{
			get
			{
				return this._PriceUpdateFixedTo;
			}
			set
			{
				if ((this._PriceUpdateFixedTo != value))
				{
					this.SendPropertyChanging();
					this._PriceUpdateFixedTo = value;
					this.SendPropertyChanged("PriceUpdateFixedTo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageOverTNSCH", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageOverTNSCH
		{
			get
			{
				return this._TonnageOverTNSCH;
			}
			set
			{
				if ((this._TonnageOverTNSCH != value))
				{
					this.SendPropertyChanging();
					this._TonnageOverTNSCH = value;
					this.SendPropertyChanged("TonnageOverTNSCH");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> PortalCreated
		{
			get
			{
				return this._PortalCreated;
			}
			set
			{
				if ((this._PortalCreated != value))
				{
					this.SendPropertyChanging();
					this._PortalCreated = value;
					this.SendPropertyChanged("PortalCreated");
				}
			}
		}
		
		/// <summary>
		/// The object side is a nullable long.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PortalId
		{
			get
			{
				return this._PortalId;
			}
			set
			{
				if ((this._PortalId != value))
				{
					this.SendPropertyChanging();
					this._PortalId = value;
					this.SendPropertyChanged("PortalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Frequency", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Frequency
		{
			get
			{
				return this._Frequency;
			}
			set
			{
				if ((this._Frequency != value))
				{
					this.SendPropertyChanging();
					this._Frequency = value;
					this.SendPropertyChanged("Frequency");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LiftsPerWeek", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LiftsPerWeek
		{
			get
			{
				return this._LiftsPerWeek;
			}
			set
			{
				if ((this._LiftsPerWeek != value))
				{
					this.SendPropertyChanging();
					this._LiftsPerWeek = value;
					this.SendPropertyChanged("LiftsPerWeek");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateBinsForAddress", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> CreateBinsForAddress
		{
			get
			{
				return this._CreateBinsForAddress;
			}
			set
			{
				if ((this._CreateBinsForAddress != value))
				{
					this.SendPropertyChanging();
					this._CreateBinsForAddress = value;
					this.SendPropertyChanged("CreateBinsForAddress");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfContainedCharge", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> SelfContainedCharge
		{
			get
			{
				return this._SelfContainedCharge;
			}
			set
			{
				if ((this._SelfContainedCharge != value))
				{
					this.SendPropertyChanging();
					this._SelfContainedCharge = value;
					this.SendPropertyChanged("SelfContainedCharge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelfChargeUptoDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SelfChargeUptoDate
		{
			get
			{
				return this._SelfChargeUptoDate;
			}
			set
			{
				if ((this._SelfChargeUptoDate != value))
				{
					this.SendPropertyChanging();
					this._SelfChargeUptoDate = value;
					this.SendPropertyChanged("SelfChargeUptoDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TableName", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string TableName
		{
			get
			{
				return this._TableName;
			}
			set
			{
				if ((this._TableName != value))
				{
					this.SendPropertyChanging();
					this._TableName = value;
					this.SendPropertyChanged("TableName");
				}
			}
		}
		
		/// <summary>
		/// The DEFAULT text sits inside the DbType string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPriceBuyOrSell", DbType="char DEFAULT 'S'", UpdateCheck=UpdateCheck.Never)]
		public char ProductPriceBuyOrSell
		{
			get
			{
				return this._ProductPriceBuyOrSell;
			}
			set
			{
				if ((this._ProductPriceBuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._ProductPriceBuyOrSell = value;
					this.SendPropertyChanged("ProductPriceBuyOrSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitPriceCH", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> UnitPriceCH
		{
			get
			{
				return this._UnitPriceCH;
			}
			set
			{
				if ((this._UnitPriceCH != value))
				{
					this.SendPropertyChanging();
					this._UnitPriceCH = value;
					this.SendPropertyChanged("UnitPriceCH");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageCustOrderNo", DbType="NVarChar(max)", UpdateCheck=UpdateCheck.Never)]
		public string TonnageCustOrderNo
		{
			get
			{
				return this._TonnageCustOrderNo;
			}
			set
			{
				if ((this._TonnageCustOrderNo != value))
				{
					this.SendPropertyChanging();
					this._TonnageCustOrderNo = value;
					this.SendPropertyChanged("TonnageCustOrderNo");
				}
			}
		}
		
		/// <summary>
		/// bigint column mapped to long?, matching the long key type used by the RMCQuoteItem
		/// association.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCQuoteItemId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCQuoteItemId
		{
			get
			{
				return this._RMCQuoteItemId;
			}
			set
			{
				if ((this._RMCQuoteItemId != value))
				{
					// Guarded by the RMCQuoteItem reference like the int foreign keys; only the
					// key type differs.
					if (this._RMCQuoteItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCQuoteItemId = value;
					this.SendPropertyChanged("RMCQuoteItemId");
				}
			}
		}
		
		/// <summary>
		/// decimal(18,2) keeps two decimal places, one fewer than the Decimal(18,3) tonnage and
		/// quantity columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageMin", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageMin
		{
			get
			{
				return this._TonnageMin;
			}
			set
			{
				if ((this._TonnageMin != value))
				{
					this.SendPropertyChanging();
					this._TonnageMin = value;
					this.SendPropertyChanged("TonnageMin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageMax", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageMax
		{
			get
			{
				return this._TonnageMax;
			}
			set
			{
				if ((this._TonnageMax != value))
				{
					this.SendPropertyChanging();
					this._TonnageMax = value;
					this.SendPropertyChanged("TonnageMax");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderingNumber", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OrderingNumber
		{
			get
			{
				return this._OrderingNumber;
			}
			set
			{
				if ((this._OrderingNumber != value))
				{
					this.SendPropertyChanging();
					this._OrderingNumber = value;
					this.SendPropertyChanged("OrderingNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MinPrice
		{
			get
			{
				return this._MinPrice;
			}
			set
			{
				if ((this._MinPrice != value))
				{
					this.SendPropertyChanging();
					this._MinPrice = value;
					this.SendPropertyChanged("MinPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MaxPrice
		{
			get
			{
				return this._MaxPrice;
			}
			set
			{
				if ((this._MaxPrice != value))
				{
					this.SendPropertyChanging();
					this._MaxPrice = value;
					this.SendPropertyChanged("MaxPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastPriceId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LastPriceId
		{
			get
			{
				return this._LastPriceId;
			}
			set
			{
				if ((this._LastPriceId != value))
				{
					this.SendPropertyChanging();
					this._LastPriceId = value;
					this.SendPropertyChanged("LastPriceId");
				}
			}
		}
		
		/// <summary>
		/// nvarchar(MAX) Unicode text with no length limit in the mapping.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImportReference", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ImportReference
		{
			get
			{
				return this._ImportReference;
			}
			set
			{
				if ((this._ImportReference != value))
				{
					this.SendPropertyChanging();
					this._ImportReference = value;
					this.SendPropertyChanged("ImportReference");
				}
			}
		}
		
		/// <summary>
		/// Children are the rows whose ParentQuoteItemId equals this Id; the same association name
		/// appears on QuoteItem1, which is the other end.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuoteItem_QuoteItem", Storage="_QuoteItems", ThisKey="Id", OtherKey="ParentQuoteItemId")]
		public EntitySet<QuoteItem> QuoteItems
		{
			get
			{
				return this._QuoteItems;
			}
			set
			{
				// Assign replaces the contents of the existing set instead of swapping in a new
				// instance, so the attach and detach callbacks stay wired and each added or
				// removed child has its parent link updated.
				this._QuoteItems.Assign(value);
			}
		}

		/// <summary>
		/// IsForeignKey=false and IsUnique=true: at most one HazWasteStream points back at this row
		/// through its QuoteItemId, and the key is owned by that side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuoteItem_HazWasteStream", Storage="_HazWasteStreams", ThisKey="Id", OtherKey="QuoteItemId", IsUnique=true, IsForeignKey=false)]
		public HazWasteStream HazWasteStreams
		{
			get
			{
				return this._HazWasteStreams.Entity;
			}
			set
			{
				// Reading Entity may load the related row on demand when it was deferred.
				HazWasteStream previousValue = this._HazWasteStreams.Entity;
				// The second condition lets a first assignment run even when both old and new are
				// null, so the reference is marked as assigned.
				if (((previousValue != value) 
							|| (this._HazWasteStreams.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The stored reference is cleared before the old stream's back-reference
						// is reset, so if that reset reaches back into this setter it finds null
						// and does nothing.
						this._HazWasteStreams.Entity = null;
						previousValue.QuoteItem = null;
					}
					this._HazWasteStreams.Entity = value;
					if ((value != null))
					{
						// The new stream is pointed back at this item so both ends of the
						// one-to-one link agree.
						value.QuoteItem = this;
					}
					this.SendPropertyChanged("HazWasteStreams");
				}
			}
		}

		/// <summary>
		/// Parent end of the self-referencing association; setting it moves this item between
		/// parents' QuoteItems sets and rewrites ParentQuoteItemId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuoteItem_QuoteItem", Storage="_QuoteItem1", ThisKey="ParentQuoteItemId", OtherKey="Id", IsForeignKey=true)]
		public QuoteItem QuoteItem1
		{
			get
			{
				return this._QuoteItem1.Entity;
			}
			set
			{
				// The parent held before this assignment, which must be detached from if it
				// differs from the new one.
				QuoteItem previousValue = this._QuoteItem1.Entity;
				// Runs on a real change, or on the first assignment even when both old and new are
				// null; that first assignment still clears _ParentQuoteItemId through the else
				// branch.
				if (((previousValue != value) 
							|| (this._QuoteItem1.HasLoadedOrAssignedValue == false)))
				{
					// Raised before any field changes so the tracker records the original parent
					// id.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before the Remove call below, because Remove runs
						// detach_QuoteItems on the old parent, which sets this.QuoteItem1 to null;
						// with Entity already null and the reference already assigned, that nested
						// call matches the current state and returns without recursing.
						this._QuoteItem1.Entity = null;
						// Takes this item out of the old parent's child set; the detach callback
						// raises PropertyChanging on the old parent.
						previousValue.QuoteItems.Remove(this);
					}
					// Stored before Add below so that the nested attach callback, which sets
					// QuoteItem1 back to the same parent, sees an equal value and does nothing.
					this._QuoteItem1.Entity = value;
					if ((value != null))
					{
						// Adding runs attach_QuoteItems on the new parent, which assigns
						// this.QuoteItem1 = value; since Entity already holds value, that nested
						// set returns at once.
						value.QuoteItems.Add(this);
						// Written to the field, not through ParentQuoteItemId, whose guard would
						// throw now that the reference is assigned; the parent's Id is read at
						// this moment, so an uninserted parent still gives 0.
						this._ParentQuoteItemId = value.Id;
					}
					else
					{
						// Clearing the parent also sets the foreign key to null, making the item a
						// top-level row.
						this._ParentQuoteItemId = default(Nullable<int>);
					}
					this.SendPropertyChanged("QuoteItem1");
				}
			}
		}

		/// <summary>
		/// Same pattern as QuoteItem1: old Pen is detached, new Pen's QuoteItems gains this item,
		/// and _PenId is set from Pen.Id or cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Pen_QuoteItem", Storage="_Pen", ThisKey="PenId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.QuoteItems.Remove(this);
					}
					this._Pen.Entity = value;
					if ((value != null))
					{
						value.QuoteItems.Add(this);
						this._PenId = value.Id;
					}
					else
					{
						this._PenId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Pen");
				}
			}
		}

		/// <summary>
		/// Keeps _ProductId and the Product reference in step; to change product after loading,
		/// assign a Product rather than a ProductId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_QuoteItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product.Entity = null;
						previousValue.QuoteItems.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.QuoteItems.Add(this);
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}

		/// <summary>
		/// For example, with a new item, QuoteId = 5 followed by Quote = null runs this setter
		/// (reference never assigned) and resets QuoteId to null; assigning Quote first and then a
		/// different QuoteId throws instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_QuoteItem", Storage="_Quote", ThisKey="QuoteId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.QuoteItems.Remove(this);
					}
					this._Quote.Entity = value;
					if ((value != null))
					{
						// Adds this item to the quote's QuoteItems collection so the quote side
						// sees the item without a reload.
						value.QuoteItems.Add(this);
						// Copies the quote's current Id into the field directly, bypassing the
						// guarded QuoteId setter.
						this._QuoteId = value.Id;
					}
					else
					{
						this._QuoteId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Quote");
				}
			}
		}

		/// <summary>
		/// Keeps _SupplierId and the Supplier reference in step, and moves this item between
		/// suppliers' QuoteItems collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_QuoteItem", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.QuoteItems.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.QuoteItems.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}

		/// <summary>
		/// Keeps _UnitOfSaleId and the UnitOfSale reference in step in the same order of steps as
		/// the other navigation setters.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_QuoteItem", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.QuoteItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.QuoteItems.Add(this);
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						this._UnitOfSaleId = default(Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}

		/// <summary>
		/// Keeps _VehicleTypeId and the VehicleType reference in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_QuoteItem", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
		public VehicleType VehicleType
		{
			get
			{
				return this._VehicleType.Entity;
			}
			set
			{
				VehicleType previousValue = this._VehicleType.Entity;
				if (((previousValue != value) 
							|| (this._VehicleType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VehicleType.Entity = null;
						previousValue.QuoteItems.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						value.QuoteItems.Add(this);
						this._VehicleTypeId = value.Id;
					}
					else
					{
						this._VehicleTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("VehicleType");
				}
			}
		}

		/// <summary>
		/// Same steps as the int-keyed associations, but the key written back is a long.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCQuoteItem_QuoteItem", Storage="_RMCQuoteItem", ThisKey="RMCQuoteItemId", OtherKey="Id", IsForeignKey=true)]
		public RMCQuoteItem RMCQuoteItem
		{
			get
			{
				return this._RMCQuoteItem.Entity;
			}
			set
			{
				RMCQuoteItem previousValue = this._RMCQuoteItem.Entity;
				if (((previousValue != value) 
							|| (this._RMCQuoteItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCQuoteItem.Entity = null;
						previousValue.QuoteItems.Remove(this);
					}
					this._RMCQuoteItem.Entity = value;
					if ((value != null))
					{
						value.QuoteItems.Add(this);
						this._RMCQuoteItemId = value.Id;
					}
					else
					{
						// Cleared with the long? default, matching the bigint key.
						this._RMCQuoteItemId = default(Nullable<long>);
					}
					this.SendPropertyChanged("RMCQuoteItem");
				}
			}
		}

		/// <summary>
		/// Keeps _OutletId and the Outlet reference in step; TipOutletId is not touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_QuoteItem", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.QuoteItems.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.QuoteItems.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// A null Outlet leaves OutletId null, so the row has no outlet.
						this._OutletId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Raised before a column or reference changes; the args always carry an empty property
		/// name.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a change with the changed property's name, so bindings can refresh a single
		/// property.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every setter calls this before writing, and the callbacks call it on the parent;
		/// overriding it changes when the tracker first learns an entity is dirty.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Reuses the shared empty-name args instead of building new ones per call.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called after each write with the name of the property that changed, or of the navigation
		/// property for association setters.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Builds new args each time because the property name differs per call.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an item is added to this row's QuoteItems, including through Add in the
		/// child's own QuoteItem1 setter and through Assign.
		/// </summary>
		private void attach_QuoteItems(QuoteItem entity)
		{
			// Marks this parent as changing, since its child set is being altered.
			this.SendPropertyChanging();
			// Sets the child's parent to this row, which updates the child's ParentQuoteItemId;
			// when called from the child's own setter the value already matches and nothing more
			// happens.
			entity.QuoteItem1 = this;
		}
		
		/// <summary>
		/// Runs when an item is removed from this row's QuoteItems.
		/// </summary>
		private void detach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			// Clears the child's parent, which also sets its ParentQuoteItemId to null; called
			// from the child's setter it meets an already null reference and does nothing.
			entity.QuoteItem1 = null;
		}
	}
}
