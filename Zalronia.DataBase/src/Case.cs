/*
 * Maps a LINQ to SQL entity onto the dbo.Case table: each column property keeps its value in a
 * private field. Each setter raises PropertyChanging before a real change and PropertyChanged
 * after it, so a DataContext's change tracker can record the original values and the update. Four
 * foreign keys pair a nullable id with an EntityRef, and the id setter and the reference setter
 * guard each other: once the reference is loaded or assigned, only the reference may change the
 * id. The Events collection is an EntitySet whose attach and detach callbacks set each Event's
 * Case, so adding or removing an event rewires it to or from this case.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Case")]
	public partial class Case : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One static instance serves every PropertyChanging raise on every case. Its property name
		/// is empty, so listeners learn only that some value is about to change, not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Holds the events whose CaseId matches this Id. The constructor fills it with callbacks,
		/// so it is never null on a case built through the constructor.
		/// </summary>
		private EntitySet<Event> _Events;
		
		private System.Nullable<int> _AccountId;
		
		/// <summary>
		/// Holds the Account entity for AccountId. A default EntityRef has nothing loaded or
		/// assigned, which is what lets AccountId be set freely on a new case.
		/// </summary>
		private EntityRef<Account> _Account;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private System.Nullable<int> _CaseCategoryId;
		
		private EntityRef<CaseCategory> _CaseCategory;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private string _Description;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _StatusId;
		
		private EntityRef<EventStatus> _Status;
		
		private int _TypeId;
		
		private System.Nullable<int> _TypeLookupId;
		
		private System.Nullable<int> _CategoryId;
		
		private System.Nullable<int> _ExceptionTypeId;
		
		private System.Nullable<int> _LocationId;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _SLAAllowedDuration;
		
		private System.Nullable<System.DateTime> _SLADateTime;
		
		private System.Nullable<int> _SupplierId;
		
		private string _TypeLookupCode;
		
		private System.Nullable<int> _WasteTypeId;
		
		public Case()
		{
			// The callbacks run as events are added to or removed from the set, including through
			// Assign in the Events setter. This keeps membership in the set and each Event's Case
			// in step.
			this._Events = new EntitySet<Event>(new Action<Event>(this.attach_Events), new Action<Event>(this.detach_Events));
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._CaseCategory = default(EntityRef<CaseCategory>);
			this._Status = default(EntityRef<EventStatus>);
		}
		
		/// <summary>
		/// The database issues this key on insert, and AutoSync.OnInsert copies it back after
		/// SubmitChanges, so a new case reads 0 here until then.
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
				// Equal values raise no events, so assigning the current value again does not mark
				// the case as changed; every column setter below follows this pattern.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never, here and on every other column, keeps the column out of the WHERE
		/// clause of an update, so no optimistic concurrency check is made against the stored row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				// This compares nullable ints: null against null counts as equal, while null
				// against 5 counts as a change.
				if ((this._AccountId != value))
				{
					// Once Account has been loaded or assigned, the id may change only through the
					// Account property, so that the id and the entity cannot disagree. Setting the
					// same value still passes, because this check sits inside the change test.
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
					// Same guard as AccountId: after Address is loaded or assigned, change the
					// address through the Address property instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CaseCategoryId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CaseCategoryId
		{
			get
			{
				return this._CaseCategoryId;
			}
			set
			{
				if ((this._CaseCategoryId != value))
				{
					// Throws once the CaseCategory reference has been loaded or assigned.
					if (this._CaseCategory.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CaseCategoryId = value;
					this.SendPropertyChanged("CaseCategoryId");
				}
			}
		}
		
		/// <summary>
		/// Must be set before insert. The column is NOT NULL, and an unset DateTime is
		/// DateTime.MinValue, which lies before the earliest date SQL Server's datetime type
		/// accepts.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StatusId
		{
			get
			{
				return this._StatusId;
			}
			set
			{
				if ((this._StatusId != value))
				{
					if (this._Status.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._StatusId = value;
					this.SendPropertyChanged("StatusId");
				}
			}
		}
		
		/// <summary>
		/// The column is NOT NULL and has no reference behind it, so a case saved without setting
		/// this stores 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TypeId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int TypeId
		{
			get
			{
				return this._TypeId;
			}
			set
			{
				if ((this._TypeId != value))
				{
					this.SendPropertyChanging();
					this._TypeId = value;
					this.SendPropertyChanged("TypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TypeLookupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TypeLookupId
		{
			get
			{
				return this._TypeLookupId;
			}
			set
			{
				if ((this._TypeLookupId != value))
				{
					this.SendPropertyChanging();
					this._TypeLookupId = value;
					this.SendPropertyChanged("TypeLookupId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CategoryId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CategoryId
		{
			get
			{
				return this._CategoryId;
			}
			set
			{
				if ((this._CategoryId != value))
				{
					this.SendPropertyChanging();
					this._CategoryId = value;
					this.SendPropertyChanged("CategoryId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExceptionTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExceptionTypeId
		{
			get
			{
				return this._ExceptionTypeId;
			}
			set
			{
				if ((this._ExceptionTypeId != value))
				{
					this.SendPropertyChanging();
					this._ExceptionTypeId = value;
					this.SendPropertyChanged("ExceptionTypeId");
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
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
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
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SLAAllowedDuration", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SLAAllowedDuration
		{
			get
			{
				return this._SLAAllowedDuration;
			}
			set
			{
				if ((this._SLAAllowedDuration != value))
				{
					this.SendPropertyChanging();
					this._SLAAllowedDuration = value;
					this.SendPropertyChanged("SLAAllowedDuration");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SLADateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SLADateTime
		{
			get
			{
				return this._SLADateTime;
			}
			set
			{
				if ((this._SLADateTime != value))
				{
					this.SendPropertyChanging();
					this._SLADateTime = value;
					this.SendPropertyChanged("SLADateTime");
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
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TypeLookupCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TypeLookupCode
		{
			get
			{
				return this._TypeLookupCode;
			}
			set
			{
				if ((this._TypeLookupCode != value))
				{
					this.SendPropertyChanging();
					this._TypeLookupCode = value;
					this.SendPropertyChanged("TypeLookupCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		/// <summary>
		/// Joins this case's Id to Event.CaseId; the Case row itself holds no key for its events.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Case_Event", Storage="_Events", ThisKey="Id", OtherKey="CaseId")]
		public EntitySet<Event> Events
		{
			get
			{
				return this._Events;
			}
			set
			{
				// Assign replaces the set's contents with the items of value. Each event removed
				// or added passes through detach_Events or attach_Events.
				this._Events.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Case", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// Only a different Account, or null in place of one, counts as a change.
				if ((this._Account.Entity != value))
				{
					this.SendPropertyChanging();
					// The entity is stored first, and then the private _AccountId field is written
					// directly. This bypasses the AccountId setter, whose guard would throw now
					// that the reference is assigned, and raises no separate AccountId change
					// event.
					this._Account.Entity = value;
					if ((value != null))
					{
						// Example: assigning an Account whose Id is 7 stores 7 in AccountId, while
						// assigning null clears AccountId to null.
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Case", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					// Same order as Account: the entity is stored, then _AddressId is written
					// directly from its Id or cleared.
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// This association is keyed on CategoryId, not CaseCategoryId. Assigning a CaseCategory
		/// therefore writes CategoryId and leaves CaseCategoryId as it was.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CaseCategory_Case", Storage="_CaseCategory", ThisKey="CategoryId", OtherKey="Id", IsForeignKey=true)]
		public CaseCategory CaseCategory
		{
			get
			{
				return this._CaseCategory.Entity;
			}
			set
			{
				if ((this._CaseCategory.Entity != value))
				{
					this.SendPropertyChanging();
					this._CaseCategory.Entity = value;
					if ((value != null))
					{
						this._CategoryId = value.Id;
					}
					else
					{
						this._CategoryId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("CaseCategory");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EventStatus_Case_Status", Storage="_Status", ThisKey="StatusId", OtherKey="Id", IsForeignKey=true)]
		public EventStatus Status
		{
			get
			{
				return this._Status.Entity;
			}
			set
			{
				if ((this._Status.Entity != value))
				{
					this.SendPropertyChanging();
					// As with Account, assigning an EventStatus sets StatusId from its Id, and
					// assigning null clears StatusId.
					this._Status.Entity = value;
					if ((value != null))
					{
						this._StatusId = value.Id;
					}
					else
					{
						this._StatusId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before any field changes, so a listener such as the DataContext's tracker can
		/// copy the current values first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Each raise creates a new argument carrying the property's name. For a reference property
		/// this is the reference's name, such as Account, not the name of its id.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Run by the Events set when an event is added. This case is marked changing first, then
		/// the event is pointed at it through its Case property.
		/// </summary>
		private void attach_Events(Event entity)
		{
			this.SendPropertyChanging();
			entity.Case = this;
		}
		
		/// <summary>
		/// Run when an event leaves the set. This case is marked changing, then the event's Case is
		/// set to null.
		/// </summary>
		private void detach_Events(Event entity)
		{
			this.SendPropertyChanging();
			entity.Case = null;
		}
	}
}
