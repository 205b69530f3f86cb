/*
 * Maps one row of dbo.WeighbridgeTemplate for LINQ to SQL. The row holds text such as address
 * lines, driver, vehicle and order reference, a start and end date, ticket and weight limits, and
 * foreign keys to Outlet, Supplier, Location, Zone, Account, Address and AreaCode, plus a child
 * collection of WeighbridgeTemplateItem rows. Every setter compares, raises PropertyChanging,
 * writes, then raises PropertyChanged, so a DataContext can track original values. Each key column
 * is paired with an EntityRef, and once that reference is loaded or assigned the key can change
 * only through the object property, which copies the parent's Id into it. The item collection
 * calls attach_ and detach_ so that each item's WeighbridgeTemplate reference follows its
 * membership.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WeighbridgeTemplate")]
	public partial class WeighbridgeTemplate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every changing event; its empty property name means listeners cannot tell
		/// which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Key is a long here, so matching WeighbridgeTemplateItem rows hold a
		/// WeighbridgeTemplateId that is compared with this value.
		/// </summary>
		private long _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// Holds the items whose WeighbridgeTemplateId equals this Id; its add and remove callbacks
		/// are wired in the constructor.
		/// </summary>
		private EntitySet<WeighbridgeTemplateItem> _WeighbridgeTemplateItems;
		
		/// <summary>
		/// Key column for the Supplier reference below; the Supplier association names HualierId as
		/// ThisKey and matches it to Supplier.Id.
		/// </summary>
		private System.Nullable<int> _HualierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		private System.Nullable<int> _AccountId;
		
		private string _Address1;
		
		private string _Address2;
		
		private string _Address3;
		
		private string _Address4;
		
		private System.Nullable<int> _AddressId;
		
		private string _AddressName;
		
		private string _AddressNo;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// A plain column with no association in this class, so its setter has no loaded-reference
		/// guard and accepts any value.
		/// </summary>
		private System.Nullable<long> _CreatedByWeighbridgeJobId;
		
		private string _CustomerOrderRef;
		
		private bool _Deleted;
		
		private string _Driver;
		
		private System.Nullable<System.DateTime> _EndDate;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _LastUsed;
		
		private string _Name;
		
		private string _Notes;
		
		private bool _Pinned;
		
		private string _Postcode;
		
		private System.Nullable<System.DateTime> _StartDate;
		
		private System.Nullable<int> _TotalAllowedTickets;
		
		private System.Nullable<decimal> _TotalAllowedWeight;
		
		private string _Vehicle;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		private System.Nullable<int> _AreaCodeId;
		
		private EntityRef<AreaCode> _AreaCode;
		
		public WeighbridgeTemplate()
		{
			// A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false,
			// which lets the key setters below accept values until a reference is loaded or
			// assigned.
			this._Outlet = default(EntityRef<Outlet>);
			// Adding an item to this set runs attach_WeighbridgeTemplateItems and removing one
			// runs detach_WeighbridgeTemplateItems, so the items' back-references follow
			// membership without extra calls.
			this._WeighbridgeTemplateItems = new EntitySet<WeighbridgeTemplateItem>(new Action<WeighbridgeTemplateItem>(this.attach_WeighbridgeTemplateItems), new Action<WeighbridgeTemplateItem>(this.detach_WeighbridgeTemplateItems));
			this._Supplier = default(EntityRef<Supplier>);
			this._Location = default(EntityRef<Location>);
			this._Zone = default(EntityRef<Zone>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._AreaCode = default(EntityRef<AreaCode>);
		}
		
		/// <summary>
		/// Identity column: the database produces the value on insert and copies it back into _Id.
		/// UpdateCheck.Never on every column means none of them take part in concurrency checks on
		/// update.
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
				if ((this._OutletId != value))
				{
					// Once Outlet has been loaded or assigned, OutletId is owned by the Outlet
					// setter. Changing the key here would leave the two out of step, so the change
					// is refused with an exception.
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
		/// Raw key for Supplier; it throws once _Supplier is loaded or assigned, because the
		/// Supplier setter then writes _HualierId itself.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HualierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HualierId
		{
			get
			{
				return this._HualierId;
			}
			set
			{
				if ((this._HualierId != value))
				{
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HualierId = value;
					this.SendPropertyChanged("HualierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					// Same guard as OutletId, tied to the Location reference.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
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
					// Same guard as OutletId, tied to the Zone reference.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_WeighbridgeTemplate", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Runs when the object differs or the reference has never been set. For example,
				// assigning null to a never-loaded Outlet still passes, marks the reference as
				// assigned and clears OutletId.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared before Remove so that, if the removal calls back into
						// this setter, old and new are both null on a loaded reference and nothing
						// runs twice.
						this._Outlet.Entity = null;
						previousValue.WeighbridgeTemplates.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplates.Add(this);
						// Writes the field directly, bypassing OutletId, so its guard does not
						// throw and no OutletId event is raised; only "Outlet" is reported.
						this._OutletId = value.Id;
					}
					else
					{
						// Setting Outlet to null also clears OutletId, so the row is saved with no
						// outlet.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeTemplate_WeighbridgeTemplateItem", Storage="_WeighbridgeTemplateItems", ThisKey="Id", OtherKey="WeighbridgeTemplateId")]
		public EntitySet<WeighbridgeTemplateItem> WeighbridgeTemplateItems
		{
			get
			{
				return this._WeighbridgeTemplateItems;
			}
			set
			{
				// Assign replaces the whole contents with the given items. Each removal and
				// addition runs detach_ or attach_, so the items' WeighbridgeTemplate references
				// are updated to match.
				this._WeighbridgeTemplateItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_WeighbridgeTemplate", Storage="_Supplier", ThisKey="HualierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				// Same move-between-parents pattern as Outlet, with this template kept in the
				// Supplier's WeighbridgeTemplates collection.
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						previousValue.WeighbridgeTemplates.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplates.Add(this);
						// The key written is _HualierId, not a field named after Supplier, so a
						// query on this relation filters HualierId.
						this._HualierId = value.Id;
					}
					else
					{
						this._HualierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeTemplate", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplates.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						// The template is added to the new Location's collection only after Entity
						// is set, so a callback into this setter finds the values already equal.
						value.WeighbridgeTemplates.Add(this);
						this._LocationId = value.Id;
					}
					else
					{
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_WeighbridgeTemplate", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplates.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplates.Add(this);
						// Zone follows the same order: detach from the old zone, set Entity, add
						// to the new zone, then copy its Id into ZoneId.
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
					// Guarded by _Account. Once an Account is loaded or assigned, change the key
					// through the Account property only.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address1
		{
			get
			{
				return this._Address1;
			}
			set
			{
				// String != compares text, not references, so assigning equal text raises no
				// events, while null to empty text counts as a change.
				if ((this._Address1 != value))
				{
					this.SendPropertyChanging();
					this._Address1 = value;
					this.SendPropertyChanged("Address1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address2
		{
			get
			{
				return this._Address2;
			}
			set
			{
				if ((this._Address2 != value))
				{
					this.SendPropertyChanging();
					this._Address2 = value;
					this.SendPropertyChanged("Address2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address3
		{
			get
			{
				return this._Address3;
			}
			set
			{
				if ((this._Address3 != value))
				{
					this.SendPropertyChanging();
					this._Address3 = value;
					this.SendPropertyChanged("Address3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address4
		{
			get
			{
				return this._Address4;
			}
			set
			{
				if ((this._Address4 != value))
				{
					this.SendPropertyChanging();
					this._Address4 = value;
					this.SendPropertyChanged("Address4");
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
					// Guarded by _Address; the raw key is writable only while no Address has been
					// loaded or assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressName
		{
			get
			{
				return this._AddressName;
			}
			set
			{
				if ((this._AddressName != value))
				{
					this.SendPropertyChanging();
					this._AddressName = value;
					this.SendPropertyChanged("AddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressNo
		{
			get
			{
				return this._AddressNo;
			}
			set
			{
				if ((this._AddressNo != value))
				{
					this.SendPropertyChanging();
					this._AddressNo = value;
					this.SendPropertyChanged("AddressNo");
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
				// Nullable comparison: null to null is no change, while null to a date or one date
				// to another raises both events.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedByWeighbridgeJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> CreatedByWeighbridgeJobId
		{
			get
			{
				return this._CreatedByWeighbridgeJobId;
			}
			set
			{
				if ((this._CreatedByWeighbridgeJobId != value))
				{
					this.SendPropertyChanging();
					this._CreatedByWeighbridgeJobId = value;
					this.SendPropertyChanged("CreatedByWeighbridgeJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderRef
		{
			get
			{
				return this._CustomerOrderRef;
			}
			set
			{
				if ((this._CustomerOrderRef != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderRef = value;
					this.SendPropertyChanged("CustomerOrderRef");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so unlike the nullable columns it always has a value; a new object starts
		/// as false.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Driver", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Driver
		{
			get
			{
				return this._Driver;
			}
			set
			{
				if ((this._Driver != value))
				{
					this.SendPropertyChanging();
					this._Driver = value;
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EndDate
		{
			get
			{
				return this._EndDate;
			}
			set
			{
				if ((this._EndDate != value))
				{
					this.SendPropertyChanging();
					this._EndDate = value;
					this.SendPropertyChanged("EndDate");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUsed", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastUsed
		{
			get
			{
				return this._LastUsed;
			}
			set
			{
				if ((this._LastUsed != value))
				{
					this.SendPropertyChanging();
					this._LastUsed = value;
					this.SendPropertyChanged("LastUsed");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Non-nullable like Deleted, so a new template starts unpinned unless set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
				}
			}
		}
		
		/// <summary>
		/// No ordering between StartDate and EndDate is enforced here; any pair is stored as given.
		/// </summary>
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
		/// Nullable with no range check in this class; null leaves the column empty.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalAllowedTickets", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TotalAllowedTickets
		{
			get
			{
				return this._TotalAllowedTickets;
			}
			set
			{
				if ((this._TotalAllowedTickets != value))
				{
					this.SendPropertyChanging();
					this._TotalAllowedTickets = value;
					this.SendPropertyChanged("TotalAllowedTickets");
				}
			}
		}
		
		/// <summary>
		/// The column keeps two decimal places, so a value such as 12.345 held in memory is stored
		/// at scale 2.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalAllowedWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalAllowedWeight
		{
			get
			{
				return this._TotalAllowedWeight;
			}
			set
			{
				if ((this._TotalAllowedWeight != value))
				{
					this.SendPropertyChanging();
					this._TotalAllowedWeight = value;
					this.SendPropertyChanged("TotalAllowedWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Vehicle", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Vehicle
		{
			get
			{
				return this._Vehicle;
			}
			set
			{
				if ((this._Vehicle != value))
				{
					this.SendPropertyChanging();
					this._Vehicle = value;
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_WeighbridgeTemplate", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				// Same change test as Outlet: the block runs on a real change, or on the first
				// assignment of a reference never loaded or assigned.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Unlike Outlet, this setter touches no collection on Account; only this
						// object's reference and AccountId change.
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						// Copies the Account's Id into the key field directly, so the AccountId
						// guard is not hit and only "Account" is reported.
						this._AccountId = value.Id;
					}
					else
					{
						// Clearing the Account also clears AccountId, so the row is saved with no
						// account.
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_WeighbridgeTemplate", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				// Address follows the Account pattern: no collection on Address is updated, only
				// _Address and _AddressId.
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
						// AddressId is taken from the new Address, so AddressId and Address stay
						// in step after any assignment through this property.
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
					// Guarded by _AreaCode in the same way as the other key columns.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_WeighbridgeTemplate", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
		public AreaCode AreaCode
		{
			get
			{
				return this._AreaCode.Entity;
			}
			set
			{
				AreaCode previousValue = this._AreaCode.Entity;
				// AreaCode also updates only this side: the reference and _AreaCodeId, with no
				// collection on AreaCode changed.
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
						this._AreaCodeId = value.Id;
					}
					else
					{
						// Clearing AreaCode also clears AreaCodeId.
						this._AreaCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before any field changes so that a listening change tracker can capture the old
		/// values first; with no subscribers it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is made each time because the name differs per call. Association
		/// setters pass the property name, for example "Supplier", not the key column name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an item is added to WeighbridgeTemplateItems, including through Assign. It
		/// raises changing on this template, then points the item's WeighbridgeTemplate back here.
		/// </summary>
		private void attach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeTemplate = this;
		}
		
		/// <summary>
		/// Runs when an item is removed from the set. It raises changing on this template, then
		/// sets the item's WeighbridgeTemplate to null so the item no longer refers here.
		/// </summary>
		private void detach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeTemplate = null;
		}
	}
}
