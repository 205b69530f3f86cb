/*
 * Maps one row of dbo.RMCOrder for LINQ to SQL and reports every edit through PropertyChanging
 * before the stored value moves and PropertyChanged after. Plain columns only compare, notify and
 * store. Each foreign key pairs an Id column with a reference property. Once the reference is
 * loaded or assigned, the Id setter throws, and the reference setter alone moves the key by
 * copying the related row's Id into the field. Outlet, Quote, Supplier and Zone also keep the
 * other side's RMCOrders set in step, while the order items and jobs sets call back into this
 * class as items join or leave.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCOrder")]
	public partial class RMCOrder : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every changing notification. Its empty property name means
		/// listeners learn that this order is about to change, but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key in a BigInt column, wider than the int keys this order points at. The Id
		/// property shows how it gets filled.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Key fields like this one sit beside an EntityRef field. The reference setter writes the
		/// key field directly, and the key setter refuses edits once the reference holds a value,
		/// so within this class the two never disagree.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// Starts empty. HasLoadedOrAssignedValue turns true once it is loaded or set, and from
		/// then on OutletId can no longer be set directly.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// Child order items, linked by their OrderId to this Id. The callbacks given in the
		/// constructor run as items are added or removed.
		/// </summary>
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		/// <summary>
		/// Key field for the Quote reference. The column, field and property all use the QuouteId
		/// spelling, so mappings and queries must use it as written.
		/// </summary>
		private System.Nullable<int> _QuouteId;
		
		private EntityRef<Quote> _Quote;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private string _DeliveryAddressLine1;
		
		private string _DeliveryAddressName;
		
		private System.Nullable<long> _OrderNo;
		
		private EntityRef<Account> _Account;
		
		private string _ContactName;
		
		private string _ContactTel;
		
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		private EntityRef<Address> _Address;
		
		private bool _CashSale;
		
		private string _ContactEmail;
		
		private bool _ContactEmailSend;
		
		private System.Nullable<System.DateTime> _Date;
		
		private bool _Deleted;
		
		private string _DeliveryAddressCounty;
		
		private string _DeliveryAddressLine2;
		
		private string _DeliveryAddressLine3;
		
		private string _DeliveryAddressLine4;
		
		private string _DeliveryAddressNo;
		
		private string _DeliveryAddressPostcode;
		
		private string _OrderedByEmail;
		
		private bool _OrderedByEmailSend;
		
		private System.Nullable<int> _Status;
		
		/// <summary>
		/// Child jobs, linked by their RMCJob.RMCOrderId to this Id.
		/// </summary>
		private EntitySet<RMCJob> _RMCJobs;
		
		private System.Nullable<int> _AddressTypeId;
		
		private EntityRef<AddressType> _AddressType;
		
		private System.Nullable<int> _AreaId;
		
		private string _CustOrderNo;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Analysis1;
		
		private string _Analysis2;
		
		private string _Analysis3;
		
		private string _ContactSurname;
		
		private string _CreatedBy;
		
		private string _Notes;
		
		private string _NotesPrivate;
		
		private string _OrderedBy;
		
		private string _OrderedByContactSurname;
		
		private string _OrderedByTel;
		
		private string _Reference1;
		
		private string _Reference2;
		
		private string _Reference3;
		
		private bool _ContactSMSSend;
		
		private bool _Flagged;
		
		private bool _MoneyOutstanding;
		
		private bool _OrderedBySMSSend;
		
		private bool _Pinned;
		
		private bool _SplitJobsInGrouping;
		
		private bool _TTBC;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _CustOrderNoExpires;
		
		private System.Nullable<System.DateTime> _Expires;
		
		private System.Nullable<int> _AlternativeBillingAddressId;
		
		private System.Nullable<int> _ContactId;
		
		private System.Nullable<int> _CustOrderNoExpiresJobCount;
		
		private System.Nullable<int> _LoadSize;
		
		private System.Nullable<int> _OrderedById;
		
		/// <summary>
		/// Reference behind the AreaId column. The names differ, so the AreaId setter guards on
		/// this field.
		/// </summary>
		private EntityRef<AreaCode> _AreaCode;
		
		private System.Nullable<int> _RepId;
		
		private EntityRef<SalesRep> _SalesRep;
		
		private System.Nullable<int> _SourceId;
		
		private EntityRef<Source> _Source;
		
		private System.Nullable<char> _HaulageRequired;
		
		/// <summary>
		/// From and To access times both point at AddressAccessTime rows. Each has its own key
		/// field and reference, and the two association names keep them apart.
		/// </summary>
		private System.Nullable<int> _FromAccessTimeId;
		
		private EntityRef<AddressAccessTime> _FromAddressAccessTime;
		
		private System.Nullable<int> _ToAccessTimeId;
		
		private EntityRef<AddressAccessTime> _ToAddressAccessTime;
		
		/// <summary>
		/// Every reference starts as default, so HasLoadedOrAssignedValue is false and the key
		/// setters accept values until a reference is loaded or assigned. The two child sets are
		/// built with attach and detach callbacks: adding an item to either set makes it point back
		/// at this order, and removing it clears that link.
		/// </summary>
		public RMCOrder()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._Quote = default(EntityRef<Quote>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Zone = default(EntityRef<Zone>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._RMCJobs = new EntitySet<RMCJob>(new Action<RMCJob>(this.attach_RMCJobs), new Action<RMCJob>(this.detach_RMCJobs));
			this._AddressType = default(EntityRef<AddressType>);
			this._AreaCode = default(EntityRef<AreaCode>);
			this._SalesRep = default(EntityRef<SalesRep>);
			this._Source = default(EntityRef<Source>);
			this._FromAddressAccessTime = default(EntityRef<AddressAccessTime>);
			this._ToAddressAccessTime = default(EntityRef<AddressAccessTime>);
		}
		
		/// <summary>
		/// Filled by the database. IsDbGenerated keeps the value out of the insert, and
		/// AutoSync.OnInsert copies the new identity back into _Id afterwards, so a new order reads
		/// 0 until then. UpdateCheck.Never, used on every column here, leaves the column out of the
		/// optimistic concurrency check on update.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OutletId
		{
			get
			{
				return this._OutletId;
			}
			set
			{
				// The lifted comparison treats null and null as equal, so setting null over null
				// raises nothing. Changing null to 5, or 5 to null, counts as a change.
				if ((this._OutletId != value))
				{
					// Once the Outlet reference is loaded or assigned, the key may only move
					// through that reference. A direct change therefore throws
					// ForeignKeyReferenceAlreadyHasValueException before any event fires. Setting
					// the value the field already holds never reaches this check.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// The changing event fires before the field is written, so a listener that
					// takes a snapshot still sees the old key.
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuouteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuouteId
		{
			get
			{
				return this._QuouteId;
			}
			set
			{
				if ((this._QuouteId != value))
				{
					if (this._Quote.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuouteId = value;
					this.SendPropertyChanged("QuouteId");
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
		
		/// <summary>
		/// Keeps three things in step: the reference, the OutletId key, and the outlet's RMCOrders
		/// set. For example, moving an order from outlet 3 to outlet 12 clears the reference and
		/// removes the order from outlet 3's set. It then stores outlet 12, adds the order to that
		/// outlet's set, and sets _OutletId to 12.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCOrder", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Skips the work when the same outlet is set again while a value is already held,
				// which also ends any repeat call made from the other side. On a fresh order,
				// setting null still runs the body: the reference becomes assigned, the key
				// becomes null, and OutletId can no longer be set directly.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old outlet's set is changed, so
						// while that Remove runs, this order already points at no outlet.
						this._Outlet.Entity = null;
						previousValue.RMCOrders.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.RMCOrders.Add(this);
						// Writes the field rather than the OutletId property, since the reference
						// now holds a value and that setter would throw.
						this._OutletId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the key, so the row is saved with no
						// outlet.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCOrder_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="OrderId")]
		public EntitySet<RMCOrderItem> RMCOrderItems
		{
			get
			{
				return this._RMCOrderItems;
			}
			set
			{
				// Assign replaces the set's contents with the given items. The field itself is
				// never swapped, so the getter always returns the set built in the constructor.
				this._RMCOrderItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Same three-way sync as Outlet, but the key it writes is QuouteId, as named in ThisKey.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_RMCOrder", Storage="_Quote", ThisKey="QuouteId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCOrders.Remove(this);
					}
					this._Quote.Entity = value;
					if ((value != null))
					{
						value.RMCOrders.Add(this);
						this._QuouteId = value.Id;
					}
					else
					{
						this._QuouteId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Quote");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Outlet: the setter moves the order between suppliers' RMCOrders sets and
		/// writes SupplierId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_RMCOrder", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCOrders.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.RMCOrders.Add(this);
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
		
		/// <summary>
		/// Same pattern as Outlet for zones, writing ZoneId and keeping each zone's RMCOrders set
		/// current.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_RMCOrder", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCOrders.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.RMCOrders.Add(this);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					// Blocked once the Account reference is loaded or assigned, exactly like
					// OutletId.
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine1
		{
			get
			{
				return this._DeliveryAddressLine1;
			}
			set
			{
				// String != compares contents, so writing an equal string raises no events, while
				// changing null to an empty string counts as a change.
				if ((this._DeliveryAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine1 = value;
					this.SendPropertyChanged("DeliveryAddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressName
		{
			get
			{
				return this._DeliveryAddressName;
			}
			set
			{
				if ((this._DeliveryAddressName != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressName = value;
					this.SendPropertyChanged("DeliveryAddressName");
				}
			}
		}
		
		/// <summary>
		/// A nullable BigInt kept apart from the identity Id. Nothing in this class fills it, so it
		/// stays null unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNo", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> OrderNo
		{
			get
			{
				return this._OrderNo;
			}
			set
			{
				if ((this._OrderNo != value))
				{
					this.SendPropertyChanging();
					this._OrderNo = value;
					this.SendPropertyChanged("OrderNo");
				}
			}
		}
		
		/// <summary>
		/// Unlike Outlet, this setter changes only this order. It swaps the reference and copies
		/// Account.Id into AccountId, but updates no set on the Account side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_RMCOrder", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						// For example, assigning an account with Id 40 sets _AccountId to 40
						// without going through AccountId, which would now throw.
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactName
		{
			get
			{
				return this._ContactName;
			}
			set
			{
				if ((this._ContactName != value))
				{
					this.SendPropertyChanging();
					this._ContactName = value;
					this.SendPropertyChanged("ContactName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactTel
		{
			get
			{
				return this._ContactTel;
			}
			set
			{
				if ((this._ContactTel != value))
				{
					this.SendPropertyChanging();
					this._ContactTel = value;
					this.SendPropertyChanged("ContactTel");
				}
			}
		}
		
		/// <summary>
		/// The Decimal(18,2) column keeps two places after the point, as does Longitude's column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Latitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Latitude
		{
			get
			{
				return this._Latitude;
			}
			set
			{
				if ((this._Latitude != value))
				{
					this.SendPropertyChanging();
					this._Latitude = value;
					this.SendPropertyChanged("Latitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Longitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Longitude
		{
			get
			{
				return this._Longitude;
			}
			set
			{
				if ((this._Longitude != value))
				{
					this.SendPropertyChanging();
					this._Longitude = value;
					this.SendPropertyChanged("Longitude");
				}
			}
		}
		
		/// <summary>
		/// Works like Account: one-sided, writing AddressId from Address.Id, or null when the
		/// address is cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_RMCOrder", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so this column can't be null and a new order starts
		/// false. The other flag columns below follow the same rule.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashSale", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CashSale
		{
			get
			{
				return this._CashSale;
			}
			set
			{
				if ((this._CashSale != value))
				{
					this.SendPropertyChanging();
					this._CashSale = value;
					this.SendPropertyChanged("CashSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactEmail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactEmail
		{
			get
			{
				return this._ContactEmail;
			}
			set
			{
				if ((this._ContactEmail != value))
				{
					this.SendPropertyChanging();
					this._ContactEmail = value;
					this.SendPropertyChanged("ContactEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactEmailSend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactEmailSend
		{
			get
			{
				return this._ContactEmailSend;
			}
			set
			{
				if ((this._ContactEmailSend != value))
				{
					this.SendPropertyChanging();
					this._ContactEmailSend = value;
					this.SendPropertyChanged("ContactEmailSend");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime columns such as Date, Created, LastModified and the two Expires
		/// columns accept null. The lifted != in each setter treats two nulls as equal.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressCounty
		{
			get
			{
				return this._DeliveryAddressCounty;
			}
			set
			{
				if ((this._DeliveryAddressCounty != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressCounty = value;
					this.SendPropertyChanged("DeliveryAddressCounty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine2
		{
			get
			{
				return this._DeliveryAddressLine2;
			}
			set
			{
				if ((this._DeliveryAddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine2 = value;
					this.SendPropertyChanged("DeliveryAddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine3
		{
			get
			{
				return this._DeliveryAddressLine3;
			}
			set
			{
				if ((this._DeliveryAddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine3 = value;
					this.SendPropertyChanged("DeliveryAddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressLine4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressLine4
		{
			get
			{
				return this._DeliveryAddressLine4;
			}
			set
			{
				if ((this._DeliveryAddressLine4 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine4 = value;
					this.SendPropertyChanged("DeliveryAddressLine4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressNo
		{
			get
			{
				return this._DeliveryAddressNo;
			}
			set
			{
				if ((this._DeliveryAddressNo != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressNo = value;
					this.SendPropertyChanged("DeliveryAddressNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressPostcode
		{
			get
			{
				return this._DeliveryAddressPostcode;
			}
			set
			{
				if ((this._DeliveryAddressPostcode != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressPostcode = value;
					this.SendPropertyChanged("DeliveryAddressPostcode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByEmail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedByEmail
		{
			get
			{
				return this._OrderedByEmail;
			}
			set
			{
				if ((this._OrderedByEmail != value))
				{
					this.SendPropertyChanging();
					this._OrderedByEmail = value;
					this.SendPropertyChanged("OrderedByEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByEmailSend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OrderedByEmailSend
		{
			get
			{
				return this._OrderedByEmailSend;
			}
			set
			{
				if ((this._OrderedByEmailSend != value))
				{
					this.SendPropertyChanging();
					this._OrderedByEmailSend = value;
					this.SendPropertyChanged("OrderedByEmailSend");
				}
			}
		}
		
		/// <summary>
		/// Stored as a nullable int. Nothing in this class limits or interprets its values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		/// <summary>
		/// Jobs match on their RMCOrderId column. Adding to this set runs attach_RMCJobs, and
		/// removing from it runs detach_RMCJobs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCOrder_RMCJob", Storage="_RMCJobs", ThisKey="Id", OtherKey="RMCOrderId")]
		public EntitySet<RMCJob> RMCJobs
		{
			get
			{
				return this._RMCJobs;
			}
			set
			{
				this._RMCJobs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressTypeId
		{
			get
			{
				return this._AddressTypeId;
			}
			set
			{
				if ((this._AddressTypeId != value))
				{
					// Guarded by the AddressType reference, so once that reference is set, this
					// key only moves through it.
					if (this._AddressType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressTypeId = value;
					this.SendPropertyChanged("AddressTypeId");
				}
			}
		}
		
		/// <summary>
		/// One-sided like Account: changes AddressTypeId but updates nothing on the AddressType
		/// side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressType_RMCOrder", Storage="_AddressType", ThisKey="AddressTypeId", OtherKey="Id", IsForeignKey=true)]
		public AddressType AddressType
		{
			get
			{
				return this._AddressType.Entity;
			}
			set
			{
				AddressType previousValue = this._AddressType.Entity;
				if (((previousValue != value) 
							|| (this._AddressType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._AddressType.Entity = null;
					}
					this._AddressType.Entity = value;
					if ((value != null))
					{
						this._AddressTypeId = value.Id;
					}
					else
					{
						this._AddressTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AddressType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaId
		{
			get
			{
				return this._AreaId;
			}
			set
			{
				if ((this._AreaId != value))
				{
					// The key column is AreaId, but the guard checks _AreaCode, the reference that
					// the AreaCode association maps onto this key.
					if (this._AreaCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AreaId = value;
					this.SendPropertyChanged("AreaId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis1
		{
			get
			{
				return this._Analysis1;
			}
			set
			{
				if ((this._Analysis1 != value))
				{
					this.SendPropertyChanging();
					this._Analysis1 = value;
					this.SendPropertyChanged("Analysis1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis2
		{
			get
			{
				return this._Analysis2;
			}
			set
			{
				if ((this._Analysis2 != value))
				{
					this.SendPropertyChanging();
					this._Analysis2 = value;
					this.SendPropertyChanged("Analysis2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis3
		{
			get
			{
				return this._Analysis3;
			}
			set
			{
				if ((this._Analysis3 != value))
				{
					this.SendPropertyChanging();
					this._Analysis3 = value;
					this.SendPropertyChanged("Analysis3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactSurname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactSurname
		{
			get
			{
				return this._ContactSurname;
			}
			set
			{
				if ((this._ContactSurname != value))
				{
					this.SendPropertyChanging();
					this._ContactSurname = value;
					this.SendPropertyChanged("ContactSurname");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotesPrivate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotesPrivate
		{
			get
			{
				return this._NotesPrivate;
			}
			set
			{
				if ((this._NotesPrivate != value))
				{
					this.SendPropertyChanging();
					this._NotesPrivate = value;
					this.SendPropertyChanged("NotesPrivate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedBy
		{
			get
			{
				return this._OrderedBy;
			}
			set
			{
				if ((this._OrderedBy != value))
				{
					this.SendPropertyChanging();
					this._OrderedBy = value;
					this.SendPropertyChanged("OrderedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByContactSurname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedByContactSurname
		{
			get
			{
				return this._OrderedByContactSurname;
			}
			set
			{
				if ((this._OrderedByContactSurname != value))
				{
					this.SendPropertyChanging();
					this._OrderedByContactSurname = value;
					this.SendPropertyChanged("OrderedByContactSurname");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedByTel
		{
			get
			{
				return this._OrderedByTel;
			}
			set
			{
				if ((this._OrderedByTel != value))
				{
					this.SendPropertyChanging();
					this._OrderedByTel = value;
					this.SendPropertyChanged("OrderedByTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reference1
		{
			get
			{
				return this._Reference1;
			}
			set
			{
				if ((this._Reference1 != value))
				{
					this.SendPropertyChanging();
					this._Reference1 = value;
					this.SendPropertyChanged("Reference1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reference2
		{
			get
			{
				return this._Reference2;
			}
			set
			{
				if ((this._Reference2 != value))
				{
					this.SendPropertyChanging();
					this._Reference2 = value;
					this.SendPropertyChanged("Reference2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reference3
		{
			get
			{
				return this._Reference3;
			}
			set
			{
				if ((this._Reference3 != value))
				{
					this.SendPropertyChanging();
					this._Reference3 = value;
					this.SendPropertyChanged("Reference3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactSMSSend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactSMSSend
		{
			get
			{
				return this._ContactSMSSend;
			}
			set
			{
				if ((this._ContactSMSSend != value))
				{
					this.SendPropertyChanging();
					this._ContactSMSSend = value;
					this.SendPropertyChanged("ContactSMSSend");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Flagged", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Flagged
		{
			get
			{
				return this._Flagged;
			}
			set
			{
				if ((this._Flagged != value))
				{
					this.SendPropertyChanging();
					this._Flagged = value;
					this.SendPropertyChanged("Flagged");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MoneyOutstanding", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MoneyOutstanding
		{
			get
			{
				return this._MoneyOutstanding;
			}
			set
			{
				if ((this._MoneyOutstanding != value))
				{
					this.SendPropertyChanging();
					this._MoneyOutstanding = value;
					this.SendPropertyChanged("MoneyOutstanding");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedBySMSSend", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OrderedBySMSSend
		{
			get
			{
				return this._OrderedBySMSSend;
			}
			set
			{
				if ((this._OrderedBySMSSend != value))
				{
					this.SendPropertyChanging();
					this._OrderedBySMSSend = value;
					this.SendPropertyChanged("OrderedBySMSSend");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Pinned", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Pinned
		{
			get
			{
				return this._Pinned;
			}
			set
			{
				if ((this._Pinned != value))
				{
					this.SendPropertyChanging();
					this._Pinned = value;
					this.SendPropertyChanged("Pinned");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SplitJobsInGrouping", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SplitJobsInGrouping
		{
			get
			{
				return this._SplitJobsInGrouping;
			}
			set
			{
				if ((this._SplitJobsInGrouping != value))
				{
					this.SendPropertyChanging();
					this._SplitJobsInGrouping = value;
					this.SendPropertyChanged("SplitJobsInGrouping");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TTBC", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TTBC
		{
			get
			{
				return this._TTBC;
			}
			set
			{
				if ((this._TTBC != value))
				{
					this.SendPropertyChanging();
					this._TTBC = value;
					this.SendPropertyChanged("TTBC");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNoExpires", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CustOrderNoExpires
		{
			get
			{
				return this._CustOrderNoExpires;
			}
			set
			{
				if ((this._CustOrderNoExpires != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNoExpires = value;
					this.SendPropertyChanged("CustOrderNoExpires");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Expires", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Expires
		{
			get
			{
				return this._Expires;
			}
			set
			{
				if ((this._Expires != value))
				{
					this.SendPropertyChanging();
					this._Expires = value;
					this.SendPropertyChanged("Expires");
				}
			}
		}
		
		/// <summary>
		/// No reference is mapped to this key, so its setter has no guard and any value is stored
		/// as given. ContactId and OrderedById below work the same way.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AlternativeBillingAddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AlternativeBillingAddressId
		{
			get
			{
				return this._AlternativeBillingAddressId;
			}
			set
			{
				if ((this._AlternativeBillingAddressId != value))
				{
					this.SendPropertyChanging();
					this._AlternativeBillingAddressId = value;
					this.SendPropertyChanged("AlternativeBillingAddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContactId
		{
			get
			{
				return this._ContactId;
			}
			set
			{
				if ((this._ContactId != value))
				{
					this.SendPropertyChanging();
					this._ContactId = value;
					this.SendPropertyChanged("ContactId");
				}
			}
		}
		
		/// <summary>
		/// A plain nullable int with no reference and no guard. It is stored as given, like
		/// LoadSize below.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadSize", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LoadSize
		{
			get
			{
				return this._LoadSize;
			}
			set
			{
				if ((this._LoadSize != value))
				{
					this.SendPropertyChanging();
					this._LoadSize = value;
					this.SendPropertyChanged("LoadSize");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedById", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OrderedById
		{
			get
			{
				return this._OrderedById;
			}
			set
			{
				if ((this._OrderedById != value))
				{
					this.SendPropertyChanging();
					this._OrderedById = value;
					this.SendPropertyChanged("OrderedById");
				}
			}
		}
		
		/// <summary>
		/// ThisKey is AreaId: setting an area code writes its Id into _AreaId, and clearing it
		/// writes null. No set on the AreaCode side is updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_RMCOrder", Storage="_AreaCode", ThisKey="AreaId", OtherKey="Id", IsForeignKey=true)]
		public AreaCode AreaCode
		{
			get
			{
				return this._AreaCode.Entity;
			}
			set
			{
				AreaCode previousValue = this._AreaCode.Entity;
				if (((previousValue != value) 
							|| (this._AreaCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._AreaCode.Entity = null;
					}
					this._AreaCode.Entity = value;
					if ((value != null))
					{
						this._AreaId = value.Id;
					}
					else
					{
						this._AreaId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RepId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RepId
		{
			get
			{
				return this._RepId;
			}
			set
			{
				if ((this._RepId != value))
				{
					// Guarded by _SalesRep, the reference mapped onto RepId, even though the names
					// don't match.
					if (this._SalesRep.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RepId = value;
					this.SendPropertyChanged("RepId");
				}
			}
		}
		
		/// <summary>
		/// Writes RepId from SalesRep.Id, or null when cleared. Like Account, it is one-sided.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_RMCOrder", Storage="_SalesRep", ThisKey="RepId", OtherKey="Id", IsForeignKey=true)]
		public SalesRep SalesRep
		{
			get
			{
				return this._SalesRep.Entity;
			}
			set
			{
				SalesRep previousValue = this._SalesRep.Entity;
				if (((previousValue != value) 
							|| (this._SalesRep.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SalesRep.Entity = null;
					}
					this._SalesRep.Entity = value;
					if ((value != null))
					{
						this._RepId = value.Id;
					}
					else
					{
						this._RepId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SalesRep");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SourceId
		{
			get
			{
				return this._SourceId;
			}
			set
			{
				if ((this._SourceId != value))
				{
					// Blocked once the Source reference is loaded or assigned.
					if (this._Source.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SourceId = value;
					this.SendPropertyChanged("SourceId");
				}
			}
		}
		
		/// <summary>
		/// One-sided like Account: writes SourceId and leaves the Source side untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Source_RMCOrder", Storage="_Source", ThisKey="SourceId", OtherKey="Id", IsForeignKey=true)]
		public Source Source
		{
			get
			{
				return this._Source.Entity;
			}
			set
			{
				Source previousValue = this._Source.Entity;
				if (((previousValue != value) 
							|| (this._Source.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Source.Entity = null;
					}
					this._Source.Entity = value;
					if ((value != null))
					{
						this._SourceId = value.Id;
					}
					else
					{
						this._SourceId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Source");
				}
			}
		}
		
		/// <summary>
		/// NChar(1) maps to a nullable char, so the value is either one character or null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageRequired", DbType="NChar(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> HaulageRequired
		{
			get
			{
				return this._HaulageRequired;
			}
			set
			{
				if ((this._HaulageRequired != value))
				{
					this.SendPropertyChanging();
					this._HaulageRequired = value;
					this.SendPropertyChanged("HaulageRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAccessTimeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> FromAccessTimeId
		{
			get
			{
				return this._FromAccessTimeId;
			}
			set
			{
				if ((this._FromAccessTimeId != value))
				{
					// Guarded by the From reference only. The To pair has its own guard, so the
					// two keys move independently.
					if (this._FromAddressAccessTime.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._FromAccessTimeId = value;
					this.SendPropertyChanged("FromAccessTimeId");
				}
			}
		}
		
		/// <summary>
		/// Two associations point at AddressAccessTime and are told apart by their names and keys:
		/// FromAccessTimeId here and ToAccessTimeId below. Nothing stops the same row from being
		/// set on both.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressAccessTime_RMCOrder_FromAddressAccessTime", Storage="_FromAddressAccessTime", ThisKey="FromAccessTimeId", OtherKey="Id", IsForeignKey=true)]
		public AddressAccessTime FromAddressAccessTime
		{
			get
			{
				return this._FromAddressAccessTime.Entity;
			}
			set
			{
				AddressAccessTime previousValue = this._FromAddressAccessTime.Entity;
				if (((previousValue != value) 
							|| (this._FromAddressAccessTime.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._FromAddressAccessTime.Entity = null;
					}
					this._FromAddressAccessTime.Entity = value;
					if ((value != null))
					{
						this._FromAccessTimeId = value.Id;
					}
					else
					{
						this._FromAccessTimeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("FromAddressAccessTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToAccessTimeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ToAccessTimeId
		{
			get
			{
				return this._ToAccessTimeId;
			}
			set
			{
				if ((this._ToAccessTimeId != value))
				{
					if (this._ToAddressAccessTime.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ToAccessTimeId = value;
					this.SendPropertyChanged("ToAccessTimeId");
				}
			}
		}
		
		/// <summary>
		/// Mirrors FromAddressAccessTime for the To key, writing ToAccessTimeId from the assigned
		/// row's Id, or null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressAccessTime_RMCOrder_ToAddressAccessTime", Storage="_ToAddressAccessTime", ThisKey="ToAccessTimeId", OtherKey="Id", IsForeignKey=true)]
		public AddressAccessTime ToAddressAccessTime
		{
			get
			{
				return this._ToAddressAccessTime.Entity;
			}
			set
			{
				AddressAccessTime previousValue = this._ToAddressAccessTime.Entity;
				if (((previousValue != value) 
							|| (this._ToAddressAccessTime.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ToAddressAccessTime.Entity = null;
					}
					this._ToAddressAccessTime.Entity = value;
					if ((value != null))
					{
						this._ToAccessTimeId = value.Id;
					}
					else
					{
						this._ToAccessTimeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("ToAddressAccessTime");
				}
			}
		}
		
		/// <summary>
		/// Raised by the setters and by the attach and detach callbacks. Either event may have no
		/// listeners.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Fires with the shared empty-name argument. The null check skips the call when nobody
		/// listens.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this one carries the property name, in a new argument each
		/// time.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run by the item set when an item is added. This order raises its changing event first,
		/// then the item's RMCOrder is set to this order.
		/// </summary>
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCOrder = this;
		}
		
		/// <summary>
		/// Run when an item leaves the set. This order raises its changing event, then the item's
		/// reference to this order is cleared.
		/// </summary>
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCOrder = null;
		}
		
		/// <summary>
		/// Same as the item callback, for jobs: raises this order's changing event, then points the
		/// added job at this order.
		/// </summary>
		private void attach_RMCJobs(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.RMCOrder = this;
		}
		
		/// <summary>
		/// Clears the removed job's reference to this order after raising the changing event.
		/// </summary>
		private void detach_RMCJobs(RMCJob entity)
		{
			this.SendPropertyChanging();
			entity.RMCOrder = null;
		}
	}
}
