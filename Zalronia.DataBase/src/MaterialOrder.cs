/*
 * Maps one row of the dbo.MaterialOrder table to an object for LINQ to SQL. Scalar columns live in
 * private fields, and related rows live in EntityRef holders (single parent) or EntitySet holders
 * (children). Every column setter compares the new value with the stored one and, only when they
 * differ, raises PropertyChanging, writes the field, then raises PropertyChanged. Foreign-key id
 * setters refuse to run once the matching reference holder is loaded or assigned. Reference
 * setters rewrite the id themselves. The child collections call attach and detach handlers that
 * point each child back at this order.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MaterialOrder")]
	public partial class MaterialOrder : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared args object with an empty property name is passed to every
		/// PropertyChanging event, so a change allocates nothing here. Listeners therefore learn
		/// only that some property of this order is about to change, not which one. The name
		/// arrives later through PropertyChanged.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key. It stays 0 on a new object until the row is inserted and the
		/// database-generated value is read back, as set up by the mapping on the Id property.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Foreign key to Outlet. The Outlet setter keeps it in step with _Outlet. Once _Outlet
		/// holds a value, the OutletId setter refuses direct changes.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// Holder for the Outlet row. Its default value counts as neither loaded nor assigned,
		/// which is what lets OutletId be set freely on a freshly constructed order.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// Child MaterialOrderItem rows whose MaterialOrderId equals this order's Id. It is created
		/// in the constructor with the attach and detach callbacks defined at the end of the class.
		/// </summary>
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		/// <summary>
		/// Key paired with _Quote. This exact spelling is named in the Storage string of the
		/// QuouteId mapping, so renaming the field alone would break that mapping.
		/// </summary>
		private System.Nullable<int> _QuouteId;
		
		/// <summary>
		/// Holder for the Quote row. Its key is _QuouteId, which the Quote setter rewrites whenever
		/// a Quote is assigned or cleared.
		/// </summary>
		private EntityRef<Quote> _Quote;
		
		/// <summary>
		/// Key paired with _Supplier. It is written by the SupplierId setter only while _Supplier
		/// is still unassigned, otherwise by the Supplier setter.
		/// </summary>
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		/// <summary>
		/// Key paired with _Zone. The same guard and rewrite rules apply as for the other foreign
		/// keys in this class.
		/// </summary>
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		/// <summary>
		/// Backs a Bit NOT NULL column, hence a plain bool rather than a nullable one. A new order
		/// starts as false.
		/// </summary>
		private bool _Deleted;
		
		/// <summary>
		/// Delivery address parts are free-text NVarChar(MAX) columns. Null saves as NULL, and
		/// nothing in this class checks one part against another or against _Address.
		/// </summary>
		private string _DeliveryAddressCounty;
		
		private string _DeliveryAddressLine1;
		
		private string _DeliveryAddressLine2;
		
		private string _DeliveryAddressLine3;
		
		private string _DeliveryAddressLine4;
		
		private string _DeliveryAddressName;
		
		private string _DeliveryAddressPostcode;
		
		/// <summary>
		/// Latitude and longitude are decimals stored in Decimal(18,2) columns, so only two digits
		/// after the point survive a round trip through the database.
		/// </summary>
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		/// <summary>
		/// Order number as a nullable BigInt. Unlike _Id it is not marked as database-generated, so
		/// nothing in this class fills it in.
		/// </summary>
		private System.Nullable<long> _OrderNo;
		
		/// <summary>
		/// Foreign key paired with _Address. It is changed by the Address setter once that holder
		/// is assigned.
		/// </summary>
		private System.Nullable<int> _AddressId;
		
		/// <summary>
		/// Holder for the Address row. Its setter, unlike Outlet's, updates only this side of the
		/// link.
		/// </summary>
		private EntityRef<Address> _Address;
		
		/// <summary>
		/// Foreign key paired with _Account. The AccountId setter throws once _Account is loaded or
		/// assigned.
		/// </summary>
		private System.Nullable<int> _AccountId;
		
		private bool _CashSale;
		
		/// <summary>
		/// Holder for the Account row. Assigning through the Account property copies the account's
		/// Id into _AccountId.
		/// </summary>
		private EntityRef<Account> _Account;
		
		private string _ContactName;
		
		private string _ContactTel;
		
		private string _CustOrderNo;
		
		/// <summary>
		/// Nullable int column. The class accepts any value, including zero or negative numbers,
		/// and applies no range check.
		/// </summary>
		private System.Nullable<int> _LoadSize;
		
		/// <summary>
		/// Foreign key paired with _AddressType, guarded by the same rule as the other key fields.
		/// </summary>
		private System.Nullable<int> _AddressTypeId;
		
		/// <summary>
		/// A plain nullable int with no EntityRef beside it. Its setter has no guard, and nothing
		/// here ties it to any loaded row.
		/// </summary>
		private System.Nullable<int> _AlternativeBillingAddressId;
		
		private string _Analysis1;
		
		private string _Analysis2;
		
		private string _Analysis3;
		
		/// <summary>
		/// A separate column from _AreaCodeId. It has no association, so setting one does not
		/// change the other.
		/// </summary>
		private System.Nullable<int> _AreaId;
		
		private string _CashReCalc;
		
		private string _CommissionNo;
		
		private string _ContactEmail;
		
		/// <summary>
		/// The Send flags are Bit NOT NULL columns held as plain bools. They start false on a new
		/// order.
		/// </summary>
		private bool _ContactEmailSend;
		
		private System.Nullable<int> _ContactId;
		
		private string _ContactMobile;
		
		private bool _ContactSMSSend;
		
		private string _ContactSurname;
		
		private System.Nullable<int> _ContactTypeId;
		
		private string _ContractNo;
		
		/// <summary>
		/// Nullable DateTime mapped to a SQL Server DateTime column. Null saves as NULL, and no
		/// value is filled in automatically when the object is created.
		/// </summary>
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _CustOrderNoExpires;
		
		private System.Nullable<int> _CustOrderNoExpiresJobCount;
		
		private System.Nullable<System.DateTime> _CutOffTime;
		
		private System.Nullable<System.DateTime> _Date;
		
		private string _DeliveryAddressNo;
		
		private string _Directions;
		
		private string _DisableJobCreation;
		
		private string _EmailUpdates;
		
		private System.Nullable<System.DateTime> _Expires;
		
		private string _FixedOutlet;
		
		private bool _Flagged;
		
		private System.Nullable<int> _FromAccessTimeId;
		
		private string _FromImport;
		
		private bool _HaulageDirection;
		
		/// <summary>
		/// Single-character column (NChar(1)) held as a nullable char. Null means no character is
		/// stored.
		/// </summary>
		private System.Nullable<char> _HaulageRequired;
		
		private System.Nullable<int> _HaulierId;
		
		private string _HaulierPayCode;
		
		/// <summary>
		/// Cost held in a Decimal(18,2) column, so amounts keep two digits after the point once
		/// saved.
		/// </summary>
		private System.Nullable<decimal> _HaulierUnitCost;
		
		private bool _IsHaulage;
		
		private bool _IsPartLoad;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _LicenceNumber;
		
		private bool _MoneyOutstanding;
		
		private string _Notes;
		
		private string _NotesPrivate;
		
		private System.Nullable<decimal> _OrderSpend;
		
		private string _OrderedBy;
		
		private string _OrderedByContactSurname;
		
		private System.Nullable<int> _OrderedByContactTypeId;
		
		private string _OrderedByEmail;
		
		private bool _OrderedByEmailSend;
		
		private System.Nullable<int> _OrderedById;
		
		private bool _OrderedBySMSSend;
		
		private string _OrderedByTel;
		
		private string _OutletOverrideAddressCounty;
		
		private string _OutletOverrideAddressLine1;
		
		private string _OutletOverrideAddressLine2;
		
		private string _OutletOverrideAddressLine3;
		
		private string _OutletOverrideAddressLine4;
		
		private string _OutletOverrideAddressName;
		
		private string _OutletOverrideAddressNo;
		
		private string _OutletOverrideAddressPostcode;
		
		private bool _Pinned;
		
		private System.Nullable<int> _QuestionnaireId;
		
		private System.Nullable<int> _RecurrenceScheduleVehicleId;
		
		private string _Reference1;
		
		private string _Reference2;
		
		private string _Reference3;
		
		private string _Reference4;
		
		/// <summary>
		/// Foreign key for the SalesRep association. The names differ, but the mapping's ThisKey
		/// ties this field to _SalesRep.
		/// </summary>
		private System.Nullable<int> _RepId;
		
		private string _ShortNotes;
		
		private bool _ShowWBLoadingNotesTotals;
		
		private System.Nullable<int> _SicCodeId;
		
		private System.Nullable<int> _SourceId;
		
		private string _SpecialInstructions;
		
		private bool _SplitJobsInGrouping;
		
		private string _SpreaderNo;
		
		/// <summary>
		/// Nullable int column. This class attaches no meaning to particular numbers and accepts
		/// any int.
		/// </summary>
		private System.Nullable<int> _Status;
		
		private bool _TTBC;
		
		private string _ThirdPartyContractNo;
		
		private System.Nullable<int> _ToAccessTimeId;
		
		private string _Type;
		
		/// <summary>
		/// Child MaterialJob rows matched by their MaterialOrderId. It is created in the
		/// constructor with its own attach and detach callbacks.
		/// </summary>
		private EntitySet<MaterialJob> _MaterialJobs;
		
		private EntityRef<AddressType> _AddressType;
		
		/// <summary>
		/// Foreign key paired with _AreaCode. The AreaCodeId setter throws once that holder is
		/// loaded or assigned.
		/// </summary>
		private System.Nullable<int> _AreaCodeId;
		
		private EntityRef<AreaCode> _AreaCode;
		
		/// <summary>
		/// Foreign key paired with _Recurrence. It can also be reached through the unmapped
		/// Recurrenceid alias property.
		/// </summary>
		private System.Nullable<int> _RecurrenceId;
		
		private EntityRef<Recurrence> _Recurrence;
		
		private EntityRef<SicCode> _SicCode;
		
		private EntityRef<SalesRep> _SalesRep;
		
		private EntityRef<Source> _Source;
		
		/// <summary>
		/// Two holders point at the same AddressAccessTime type. This one is keyed by
		/// _FromAccessTimeId, the next by _ToAccessTimeId.
		/// </summary>
		private EntityRef<AddressAccessTime> _FromAddressAccessTime;
		
		private EntityRef<AddressAccessTime> _ToAddressAccessTime;
		
		/// <summary>
		/// Prepares every relationship holder before any property can be used. The setters read
		/// HasLoadedOrAssignedValue and call Add and Remove on the holders, so the holders must
		/// exist first.
		/// </summary>
		public MaterialOrder()
		{
			// A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false.
			// While it stays that way, the OutletId setter accepts changes.
			this._Outlet = default(EntityRef<Outlet>);
			// The callbacks run each time an item enters or leaves the set, whether by Add, Remove
			// or Assign. They keep each item's MaterialOrder reference pointing at the set's
			// owner.
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._Quote = default(EntityRef<Quote>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Zone = default(EntityRef<Zone>);
			this._Address = default(EntityRef<Address>);
			this._Account = default(EntityRef<Account>);
			// Same wiring as for MaterialOrderItems, using the MaterialJobs callbacks so each
			// job's MaterialOrder follows set membership.
			this._MaterialJobs = new EntitySet<MaterialJob>(new Action<MaterialJob>(this.attach_MaterialJobs), new Action<MaterialJob>(this.detach_MaterialJobs));
			this._AddressType = default(EntityRef<AddressType>);
			this._AreaCode = default(EntityRef<AreaCode>);
			this._Recurrence = default(EntityRef<Recurrence>);
			this._SicCode = default(EntityRef<SicCode>);
			this._SalesRep = default(EntityRef<SalesRep>);
			this._Source = default(EntityRef<Source>);
			this._FromAddressAccessTime = default(EntityRef<AddressAccessTime>);
			this._ToAddressAccessTime = default(EntityRef<AddressAccessTime>);
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the IDENTITY value is copied into _Id after
		/// the insert. UpdateCheck.Never, used on every column here, leaves the column out of the
		/// WHERE clause of updates, so old values are not compared on save.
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
				// Equal values skip everything. Assigning the value a property already has raises
				// no events and so marks nothing as changed.
				if ((this._Id != value))
				{
					// PropertyChanging fires before the field is written so that a tracking
					// DataContext can copy the original values first. Writing the field first
					// would let the new value be taken as the original.
					this.SendPropertyChanging();
					this._Id = value;
					// The string passed here must match the property name exactly. Listeners and
					// bindings look the property up by this text.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// No column Name is given, so the column name comes from the property name. Renaming the
		/// property would point it at a different column.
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
				// Nullable comparison is lifted. Null against null counts as equal and is skipped;
				// null against 5, or 5 against 6, counts as different and goes on.
				if ((this._OutletId != value))
				{
					// Once the Outlet holder is loaded or assigned, the id may only change through
					// the Outlet property, so the id and the object cannot disagree. For example,
					// after order.Outlet has been read, setting OutletId = 7 throws, while
					// assigning an Outlet whose Id is 7 succeeds and sets the id.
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
		/// ThisKey OutletId is matched to Outlet.Id. IsForeignKey marks this side, the order, as
		/// the one that holds the key column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialOrder", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				// Returns whatever the holder has. For an order read through a DataContext, the
				// holder can fetch the Outlet on first access.
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The second test lets even a first assignment of the current value through, for
				// example null on a new order. That marks the holder as assigned and from then on
				// blocks direct OutletId changes.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The holder is cleared before the order is removed from the old outlet's
					// collection. If that removal calls back into this setter with null, the call
					// finds nothing to change and returns instead of looping.
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.MaterialOrders.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Adding to the new parent's collection keeps both sides of the link the
						// same in memory. Moving an order from outlet A to outlet B removes it
						// from A.MaterialOrders and adds it to B.MaterialOrders.
						value.MaterialOrders.Add(this);
						// Writes the field, not the OutletId property. The guard in that setter
						// would throw now, because the holder has just been assigned.
						this._OutletId = value.Id;
					}
					else
					{
						// Clearing the reference clears the key as well, so the column saves as
						// NULL.
						this._OutletId = default(System.Nullable<int>);
					}
					// The event names the reference only. The key field changed too, but no
					// separate PropertyChanged is raised for OutletId.
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Items are matched by MaterialOrderId equal to this order's Id. This side holds no key,
		/// so there is no IsForeignKey here.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrder_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="MaterialOrderId")]
		public EntitySet<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this._MaterialOrderItems;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than swapping in another
				// set object. The attach and detach callbacks therefore still run for every item
				// added or removed.
				this._MaterialOrderItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Links QuouteId to Quote.Id. Its setter follows the same steps as Outlet's, including
		/// updating the quote's MaterialOrders collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_MaterialOrder", Storage="_Quote", ThisKey="QuouteId", OtherKey="Id", IsForeignKey=true)]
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
						// Leaves the old quote's collection after the holder has been cleared, for
						// the same ordering reason as in the Outlet setter.
						previousValue.MaterialOrders.Remove(this);
					}
					this._Quote.Entity = value;
					if ((value != null))
					{
						value.MaterialOrders.Add(this);
						// Field write rather than the QuouteId property, so the guard that now
						// sees an assigned holder does not throw.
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
		/// Links SupplierId to Supplier.Id. Moving the order also moves it between suppliers'
		/// MaterialOrders collections.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_MaterialOrder", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.MaterialOrders.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.MaterialOrders.Add(this);
						// Key follows the newly assigned supplier. For a supplier with Id 12,
						// _SupplierId becomes 12.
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
		/// Links ZoneId to Zone.Id, following the same remove, assign, add and rekey steps as the
		/// other parent links that keep a collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_MaterialOrder", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.MaterialOrders.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.MaterialOrders.Add(this);
						this._ZoneId = value.Id;
					}
					else
					{
						// Assigning null leaves no zone and a null key, which saves as NULL.
						this._ZoneId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Zone");
				}
			}
		}
		
		/// <summary>
		/// Writing this flag only changes the column value. Nothing in this class deletes the row
		/// or filters the order out of queries.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryAddressCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeliveryAddressCounty
		{
			get
			{
				return this._DeliveryAddressCounty;
			}
			set
			{
				// String inequality compares contents. Replacing a string with an equal copy
				// raises no events, while null and an empty string count as different and do raise
				// them.
				if ((this._DeliveryAddressCounty != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressCounty = value;
					this.SendPropertyChanged("DeliveryAddressCounty");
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
				if ((this._DeliveryAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._DeliveryAddressLine1 = value;
					this.SendPropertyChanged("DeliveryAddressLine1");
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
		
		/// <summary>
		/// The column holds two digits after the point, so a value set here with more digits is not
		/// what comes back from the database after saving and reloading.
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
				// Null and a number differ, so clearing a stored latitude still raises both
				// events.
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
		/// Nothing in this class generates or checks the number, and duplicates across orders are
		/// not detected here.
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
		/// Key column for the Address association, guarded so that it cannot drift away from an
		/// Address already assigned.
		/// </summary>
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
					// Throws once the Address holder is loaded or assigned. After that, change the
					// address through the Address property, which rewrites this field.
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
		
		/// <summary>
		/// Unlike the Outlet setter, this one touches no collection on the Address. Only this
		/// order's side of the link changes in memory.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_MaterialOrder", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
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
						// The holder is emptied before the new value goes in. Nothing on the old
						// Address is called.
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						// The Address's Id becomes the key. Setting an Address with Id 40 leaves
						// AddressId at 40.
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
					// Same guard as the other foreign keys. After order.Account has been read or
					// set, AccountId can only change through Account.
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
		
		/// <summary>
		/// Bit NOT NULL column, so a new order that never sets it saves false.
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
		
		/// <summary>
		/// Links AccountId to Account.Id. Only this side is updated, and no Account collection is
		/// changed.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_MaterialOrder", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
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
						// Copies the account's Id so that the key column saves the new link.
						this._AccountId = value.Id;
					}
					else
					{
						// Clearing the account leaves a null AccountId, which saves as NULL.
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
				// Same compare-then-notify pattern as every string column. No trimming or length
				// check is done here.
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
		
		/// <summary>
		/// Nullable Int column. Null and 0 are different values and save differently.
		/// </summary>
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
					// Guarded because AddressType, further down, writes this key once its holder
					// is assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AlternativeBillingAddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AlternativeBillingAddressId
		{
			get
			{
				return this._AlternativeBillingAddressId;
			}
			set
			{
				// No guard here, since no reference holder is paired with this key.
				if ((this._AlternativeBillingAddressId != value))
				{
					this.SendPropertyChanging();
					this._AlternativeBillingAddressId = value;
					this.SendPropertyChanged("AlternativeBillingAddressId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaId
		{
			get
			{
				return this._AreaId;
			}
			set
			{
				// Unguarded, independent of AreaCodeId and of the AreaCode association.
				if ((this._AreaId != value))
				{
					this.SendPropertyChanging();
					this._AreaId = value;
					this.SendPropertyChanged("AreaId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashReCalc", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CashReCalc
		{
			get
			{
				return this._CashReCalc;
			}
			set
			{
				if ((this._CashReCalc != value))
				{
					this.SendPropertyChanging();
					this._CashReCalc = value;
					this.SendPropertyChanged("CashReCalc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CommissionNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CommissionNo
		{
			get
			{
				return this._CommissionNo;
			}
			set
			{
				if ((this._CommissionNo != value))
				{
					this.SendPropertyChanging();
					this._CommissionNo = value;
					this.SendPropertyChanged("CommissionNo");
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
		
		/// <summary>
		/// One of several Bit NOT NULL flags. They always hold true or false, never null.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContactId
		{
			get
			{
				return this._ContactId;
			}
			set
			{
				// Plain nullable int with no association, so it is not tied to any loaded row and
				// its setter can never throw.
				if ((this._ContactId != value))
				{
					this.SendPropertyChanging();
					this._ContactId = value;
					this.SendPropertyChanged("ContactId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactMobile", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactMobile
		{
			get
			{
				return this._ContactMobile;
			}
			set
			{
				if ((this._ContactMobile != value))
				{
					this.SendPropertyChanging();
					this._ContactMobile = value;
					this.SendPropertyChanged("ContactMobile");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContactTypeId
		{
			get
			{
				return this._ContactTypeId;
			}
			set
			{
				if ((this._ContactTypeId != value))
				{
					this.SendPropertyChanging();
					this._ContactTypeId = value;
					this.SendPropertyChanged("ContactTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContractNo
		{
			get
			{
				return this._ContractNo;
			}
			set
			{
				if ((this._ContractNo != value))
				{
					this.SendPropertyChanging();
					this._ContractNo = value;
					this.SendPropertyChanged("ContractNo");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime. SQL Server's DateTime type cannot hold DateTime.MinValue, so an unset
		/// non-null value would fail when saved, while null saves as NULL.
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
				// Nullable DateTime values compare by ticks. Two times that differ only in Kind
				// but share ticks count as equal and raise no events.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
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
		
		/// <summary>
		/// Nullable int stored alongside CustOrderNoExpires. The two are not checked against each
		/// other here.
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
		
		/// <summary>
		/// Nullable DateTime column that is only read and written through this property, with no
		/// logic in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CutOffTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CutOffTime
		{
			get
			{
				return this._CutOffTime;
			}
			set
			{
				if ((this._CutOffTime != value))
				{
					this.SendPropertyChanging();
					this._CutOffTime = value;
					this.SendPropertyChanged("CutOffTime");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Directions", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Directions
		{
			get
			{
				return this._Directions;
			}
			set
			{
				if ((this._Directions != value))
				{
					this.SendPropertyChanging();
					this._Directions = value;
					this.SendPropertyChanged("Directions");
				}
			}
		}
		
		/// <summary>
		/// Held as free text rather than a bool, so any string, including null or empty, is
		/// accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisableJobCreation", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DisableJobCreation
		{
			get
			{
				return this._DisableJobCreation;
			}
			set
			{
				if ((this._DisableJobCreation != value))
				{
					this.SendPropertyChanging();
					this._DisableJobCreation = value;
					this.SendPropertyChanged("DisableJobCreation");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailUpdates", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailUpdates
		{
			get
			{
				return this._EmailUpdates;
			}
			set
			{
				if ((this._EmailUpdates != value))
				{
					this.SendPropertyChanging();
					this._EmailUpdates = value;
					this.SendPropertyChanged("EmailUpdates");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FixedOutlet", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FixedOutlet
		{
			get
			{
				return this._FixedOutlet;
			}
			set
			{
				if ((this._FixedOutlet != value))
				{
					this.SendPropertyChanging();
					this._FixedOutlet = value;
					this.SendPropertyChanged("FixedOutlet");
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
		
		/// <summary>
		/// Key for the FromAddressAccessTime association. The guard checks that holder, not the one
		/// used for ToAccessTimeId.
		/// </summary>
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
					// After FromAddressAccessTime has been read or set, this key can only change
					// through that property.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromImport", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromImport
		{
			get
			{
				return this._FromImport;
			}
			set
			{
				if ((this._FromImport != value))
				{
					this.SendPropertyChanging();
					this._FromImport = value;
					this.SendPropertyChanged("FromImport");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL column held as a bool that starts false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageDirection", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HaulageDirection
		{
			get
			{
				return this._HaulageDirection;
			}
			set
			{
				if ((this._HaulageDirection != value))
				{
					this.SendPropertyChanging();
					this._HaulageDirection = value;
					this.SendPropertyChanged("HaulageDirection");
				}
			}
		}
		
		/// <summary>
		/// Maps an NChar(1) column to a nullable char. It holds exactly one character or null.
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
				// Compares the character values. Setting 'Y' over 'y' counts as a change, since
				// char comparison is case-sensitive.
				if ((this._HaulageRequired != value))
				{
					this.SendPropertyChanging();
					this._HaulageRequired = value;
					this.SendPropertyChanged("HaulageRequired");
				}
			}
		}
		
		/// <summary>
		/// No association is attached, so this id is never checked against a loaded row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HaulierId
		{
			get
			{
				return this._HaulierId;
			}
			set
			{
				if ((this._HaulierId != value))
				{
					this.SendPropertyChanging();
					this._HaulierId = value;
					this.SendPropertyChanged("HaulierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierPayCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HaulierPayCode
		{
			get
			{
				return this._HaulierPayCode;
			}
			set
			{
				if ((this._HaulierPayCode != value))
				{
					this.SendPropertyChanging();
					this._HaulierPayCode = value;
					this.SendPropertyChanged("HaulierPayCode");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) column. The in-memory value keeps every digit until it is saved and
		/// reloaded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierUnitCost", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulierUnitCost
		{
			get
			{
				return this._HaulierUnitCost;
			}
			set
			{
				if ((this._HaulierUnitCost != value))
				{
					this.SendPropertyChanging();
					this._HaulierUnitCost = value;
					this.SendPropertyChanged("HaulierUnitCost");
				}
			}
		}
		
		/// <summary>
		/// Independent Bit NOT NULL flags. Nothing here keeps IsHaulage, IsPartLoad or
		/// HaulageRequired consistent with one another.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsHaulage", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsHaulage
		{
			get
			{
				return this._IsHaulage;
			}
			set
			{
				if ((this._IsHaulage != value))
				{
					this.SendPropertyChanging();
					this._IsHaulage = value;
					this.SendPropertyChanged("IsHaulage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPartLoad", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsPartLoad
		{
			get
			{
				return this._IsPartLoad;
			}
			set
			{
				if ((this._IsPartLoad != value))
				{
					this.SendPropertyChanging();
					this._IsPartLoad = value;
					this.SendPropertyChanged("IsPartLoad");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime set only by callers. No automatic timestamping happens in this class.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenceNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LicenceNumber
		{
			get
			{
				return this._LicenceNumber;
			}
			set
			{
				if ((this._LicenceNumber != value))
				{
					this.SendPropertyChanging();
					this._LicenceNumber = value;
					this.SendPropertyChanged("LicenceNumber");
				}
			}
		}
		
		/// <summary>
		/// Plain flag column, not derived from OrderSpend or any other amount.
		/// </summary>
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
		
		/// <summary>
		/// Decimal(18,2) column, so two digits after the point are kept once it is saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderSpend", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OrderSpend
		{
			get
			{
				return this._OrderSpend;
			}
			set
			{
				if ((this._OrderSpend != value))
				{
					this.SendPropertyChanging();
					this._OrderSpend = value;
					this.SendPropertyChanged("OrderSpend");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedByContactTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OrderedByContactTypeId
		{
			get
			{
				return this._OrderedByContactTypeId;
			}
			set
			{
				if ((this._OrderedByContactTypeId != value))
				{
					this.SendPropertyChanging();
					this._OrderedByContactTypeId = value;
					this.SendPropertyChanged("OrderedByContactTypeId");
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
		/// Nullable int with no association, unguarded. It is separate from OrderedByContactTypeId.
		/// </summary>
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
		
		/// <summary>
		/// The OutletOverride address parts are stored beside the Outlet link without replacing it.
		/// Nothing in this class chooses between them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressCounty
		{
			get
			{
				return this._OutletOverrideAddressCounty;
			}
			set
			{
				if ((this._OutletOverrideAddressCounty != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressCounty = value;
					this.SendPropertyChanged("OutletOverrideAddressCounty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressLine1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressLine1
		{
			get
			{
				return this._OutletOverrideAddressLine1;
			}
			set
			{
				if ((this._OutletOverrideAddressLine1 != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressLine1 = value;
					this.SendPropertyChanged("OutletOverrideAddressLine1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressLine2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressLine2
		{
			get
			{
				return this._OutletOverrideAddressLine2;
			}
			set
			{
				if ((this._OutletOverrideAddressLine2 != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressLine2 = value;
					this.SendPropertyChanged("OutletOverrideAddressLine2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressLine3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressLine3
		{
			get
			{
				return this._OutletOverrideAddressLine3;
			}
			set
			{
				if ((this._OutletOverrideAddressLine3 != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressLine3 = value;
					this.SendPropertyChanged("OutletOverrideAddressLine3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressLine4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressLine4
		{
			get
			{
				return this._OutletOverrideAddressLine4;
			}
			set
			{
				if ((this._OutletOverrideAddressLine4 != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressLine4 = value;
					this.SendPropertyChanged("OutletOverrideAddressLine4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressName
		{
			get
			{
				return this._OutletOverrideAddressName;
			}
			set
			{
				if ((this._OutletOverrideAddressName != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressName = value;
					this.SendPropertyChanged("OutletOverrideAddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressNo
		{
			get
			{
				return this._OutletOverrideAddressNo;
			}
			set
			{
				if ((this._OutletOverrideAddressNo != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressNo = value;
					this.SendPropertyChanged("OutletOverrideAddressNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletOverrideAddressPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OutletOverrideAddressPostcode
		{
			get
			{
				return this._OutletOverrideAddressPostcode;
			}
			set
			{
				if ((this._OutletOverrideAddressPostcode != value))
				{
					this.SendPropertyChanging();
					this._OutletOverrideAddressPostcode = value;
					this.SendPropertyChanged("OutletOverrideAddressPostcode");
				}
			}
		}
		
		/// <summary>
		/// Plain Bit NOT NULL flag, starting false on a new order.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuestionnaireId
		{
			get
			{
				return this._QuestionnaireId;
			}
			set
			{
				if ((this._QuestionnaireId != value))
				{
					this.SendPropertyChanging();
					this._QuestionnaireId = value;
					this.SendPropertyChanged("QuestionnaireId");
				}
			}
		}
		
		/// <summary>
		/// Nullable int with no association in this class, so its setter never throws.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecurrenceScheduleVehicleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RecurrenceScheduleVehicleId
		{
			get
			{
				return this._RecurrenceScheduleVehicleId;
			}
			set
			{
				if ((this._RecurrenceScheduleVehicleId != value))
				{
					this.SendPropertyChanging();
					this._RecurrenceScheduleVehicleId = value;
					this.SendPropertyChanged("RecurrenceScheduleVehicleId");
				}
			}
		}
		
		/// <summary>
		/// Carries no Column attribute, so LINQ to SQL does not map it. It differs from
		/// RecurrenceId only by letter case, and C# treats the two as separate members.
		/// </summary>
		public System.Nullable<int> Recurrenceid
		{
			get
			{
				// Reads through the mapped RecurrenceId property, so both names always return the
				// same value.
				return this.RecurrenceId;
			}
			set
			{
				// Goes through the RecurrenceId setter rather than the field. The guard and the
				// change events apply, so this throws once Recurrence is loaded or assigned.
				this.RecurrenceId = value;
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reference4
		{
			get
			{
				return this._Reference4;
			}
			set
			{
				if ((this._Reference4 != value))
				{
					this.SendPropertyChanging();
					this._Reference4 = value;
					this.SendPropertyChanged("Reference4");
				}
			}
		}
		
		/// <summary>
		/// Key column for the SalesRep association (ThisKey RepId). The guard below checks
		/// _SalesRep even though the names differ.
		/// </summary>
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
					// Throws once SalesRep has been read or set. After that, change the
					// representative through SalesRep, which rewrites this field.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShortNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ShortNotes
		{
			get
			{
				return this._ShortNotes;
			}
			set
			{
				if ((this._ShortNotes != value))
				{
					this.SendPropertyChanging();
					this._ShortNotes = value;
					this.SendPropertyChanged("ShortNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShowWBLoadingNotesTotals", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ShowWBLoadingNotesTotals
		{
			get
			{
				return this._ShowWBLoadingNotesTotals;
			}
			set
			{
				if ((this._ShowWBLoadingNotesTotals != value))
				{
					this.SendPropertyChanging();
					this._ShowWBLoadingNotesTotals = value;
					this.SendPropertyChanged("ShowWBLoadingNotesTotals");
				}
			}
		}
		
		/// <summary>
		/// Key for the SicCode association, guarded in the same way as the other foreign keys.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SicCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SicCodeId
		{
			get
			{
				return this._SicCodeId;
			}
			set
			{
				if ((this._SicCodeId != value))
				{
					if (this._SicCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SicCodeId = value;
					this.SendPropertyChanged("SicCodeId");
				}
			}
		}
		
		/// <summary>
		/// Key for the Source association. The property named Source, further down, writes this
		/// field directly once its holder is assigned.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpecialInstructions", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SpecialInstructions
		{
			get
			{
				return this._SpecialInstructions;
			}
			set
			{
				if ((this._SpecialInstructions != value))
				{
					this.SendPropertyChanging();
					this._SpecialInstructions = value;
					this.SendPropertyChanged("SpecialInstructions");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreaderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SpreaderNo
		{
			get
			{
				return this._SpreaderNo;
			}
			set
			{
				if ((this._SpreaderNo != value))
				{
					this.SendPropertyChanging();
					this._SpreaderNo = value;
					this.SendPropertyChanged("SpreaderNo");
				}
			}
		}
		
		/// <summary>
		/// Any int or null is accepted. This class gives no meaning to particular numbers and never
		/// changes the value itself.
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
		/// Bit NOT NULL flag, used here as a plain bool.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyContractNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyContractNo
		{
			get
			{
				return this._ThirdPartyContractNo;
			}
			set
			{
				if ((this._ThirdPartyContractNo != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyContractNo = value;
					this.SendPropertyChanged("ThirdPartyContractNo");
				}
			}
		}
		
		/// <summary>
		/// Key for ToAddressAccessTime. It is kept separate from FromAccessTimeId even though both
		/// refer to the same table.
		/// </summary>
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
					// Checks the To holder only, so a loaded FromAddressAccessTime does not block
					// changes here.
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
		/// The column name is taken from the property name, so the column read and written is the
		/// one named Type.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		/// <summary>
		/// Jobs are matched by MaterialOrderId equal to this Id. Assigning through this property
		/// keeps the same set object.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrder_MaterialJob", Storage="_MaterialJobs", ThisKey="Id", OtherKey="MaterialOrderId")]
		public EntitySet<MaterialJob> MaterialJobs
		{
			get
			{
				return this._MaterialJobs;
			}
			set
			{
				// Assign replaces the contents, calling attach_MaterialJobs and
				// detach_MaterialJobs for each job that enters or leaves.
				this._MaterialJobs.Assign(value);
			}
		}
		
		/// <summary>
		/// Links AddressTypeId to AddressType.Id. Like Address, it touches no collection on the
		/// other side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressType_MaterialOrder", Storage="_AddressType", ThisKey="AddressTypeId", OtherKey="Id", IsForeignKey=true)]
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
						// Copies the type's Id into the key field directly, because the
						// AddressTypeId setter would throw now that the holder is assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaCodeId
		{
			get
			{
				return this._AreaCodeId;
			}
			set
			{
				if ((this._AreaCodeId != value))
				{
					if (this._AreaCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AreaCodeId = value;
					this.SendPropertyChanged("AreaCodeId");
				}
			}
		}
		
		/// <summary>
		/// Links AreaCodeId to AreaCode.Id, updating only this order's side of the link.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_MaterialOrder", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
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
						// The key follows the assigned AreaCode. Assigning one with Id 3 leaves
						// AreaCodeId at 3.
						this._AreaCodeId = value.Id;
					}
					else
					{
						this._AreaCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
				}
			}
		}
		
		/// <summary>
		/// Mapped key column for the Recurrence association. The Recurrenceid alias reads and
		/// writes through this property.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecurrenceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RecurrenceId
		{
			get
			{
				return this._RecurrenceId;
			}
			set
			{
				if ((this._RecurrenceId != value))
				{
					// Throws once the Recurrence holder is loaded or assigned. The alias inherits
					// this rule because it calls this setter.
					if (this._Recurrence.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RecurrenceId = value;
					this.SendPropertyChanged("RecurrenceId");
				}
			}
		}
		
		/// <summary>
		/// Links RecurrenceId to Recurrence.Id. Only this side is updated in memory.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Recurrence_MaterialOrder", Storage="_Recurrence", ThisKey="RecurrenceId", OtherKey="Id", IsForeignKey=true)]
		public Recurrence Recurrence
		{
			get
			{
				return this._Recurrence.Entity;
			}
			set
			{
				Recurrence previousValue = this._Recurrence.Entity;
				if (((previousValue != value) 
							|| (this._Recurrence.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Recurrence.Entity = null;
					}
					this._Recurrence.Entity = value;
					if ((value != null))
					{
						// Writing the field skips the RecurrenceId guard, which would otherwise
						// throw now that the holder is assigned.
						this._RecurrenceId = value.Id;
					}
					else
					{
						this._RecurrenceId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Recurrence");
				}
			}
		}
		
		/// <summary>
		/// Links SicCodeId to SicCode.Id and keeps the key in step on every assignment, including
		/// null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SicCode_MaterialOrder", Storage="_SicCode", ThisKey="SicCodeId", OtherKey="Id", IsForeignKey=true)]
		public SicCode SicCode
		{
			get
			{
				return this._SicCode.Entity;
			}
			set
			{
				SicCode previousValue = this._SicCode.Entity;
				if (((previousValue != value) 
							|| (this._SicCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SicCode.Entity = null;
					}
					this._SicCode.Entity = value;
					if ((value != null))
					{
						this._SicCodeId = value.Id;
					}
					else
					{
						this._SicCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SicCode");
				}
			}
		}
		
		/// <summary>
		/// Links RepId to SalesRep.Id. Assigning a SalesRep rewrites RepId, and assigning null
		/// clears it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SalesRep_MaterialOrder", Storage="_SalesRep", ThisKey="RepId", OtherKey="Id", IsForeignKey=true)]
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
						// The sales rep's Id becomes RepId. For a rep with Id 9, RepId becomes 9.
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
		
		/// <summary>
		/// Links SourceId to Source.Id. Like the other links without a collection, it changes only
		/// this order.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Source_MaterialOrder", Storage="_Source", ThisKey="SourceId", OtherKey="Id", IsForeignKey=true)]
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
		/// Two associations target AddressAccessTime, so each needs its own Name and key. This one
		/// uses FromAccessTimeId; swapping the keys would attach the wrong access time.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressAccessTime_MaterialOrder_FromAddressAccessTime", Storage="_FromAddressAccessTime", ThisKey="FromAccessTimeId", OtherKey="Id", IsForeignKey=true)]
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
						// Rekeys only the From side. ToAccessTimeId is left as it was.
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
		
		/// <summary>
		/// Partner of FromAddressAccessTime, keyed by ToAccessTimeId. The two may refer to the same
		/// row or to different rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AddressAccessTime_MaterialOrder_ToAddressAccessTime", Storage="_ToAddressAccessTime", ThisKey="ToAccessTimeId", OtherKey="Id", IsForeignKey=true)]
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
						// Rekeys only the To side. FromAccessTimeId is left as it was.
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
		/// A DataContext that tracks this object listens here to copy the original values before
		/// the first change.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each real change with the property's own name. Equal assignments never
		/// reach it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can extend it. The null test skips raising the event when no
		/// handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Passes the shared empty-name args described at the field, so handlers cannot
				// read a property name from it.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called last in every setter, after the field or holder already holds the new value.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Each call creates new args because each carries its own property name, unlike
				// the shared changing args.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run by _MaterialOrderItems when an item is added. It raises PropertyChanging on this
		/// order, then sets the item's MaterialOrder so the item's own reference and key follow.
		/// </summary>
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.MaterialOrder = this;
		}
		
		/// <summary>
		/// Run when an item leaves the set. It clears the item's MaterialOrder so the item no
		/// longer refers to this order.
		/// </summary>
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.MaterialOrder = null;
		}
		
		/// <summary>
		/// Run by _MaterialJobs when a job is added. It points the job's MaterialOrder at this
		/// order after announcing the change.
		/// </summary>
		private void attach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.MaterialOrder = this;
		}
		
		/// <summary>
		/// Run when a job leaves the set. It clears the job's back-reference to this order.
		/// </summary>
		private void detach_MaterialJobs(MaterialJob entity)
		{
			this.SendPropertyChanging();
			entity.MaterialOrder = null;
		}
	}
}
