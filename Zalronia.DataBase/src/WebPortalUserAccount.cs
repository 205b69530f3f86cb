/*
 * Maps one row of dbo.WebPortalUserAccount for LINQ to SQL. It links a WebPortalUser to an
 * Account, an Address and an AreaCode through nullable integer keys, and also holds audit columns
 * and a Deleted flag. Each scalar setter compares first, then raises PropertyChanging, writes the
 * field and raises PropertyChanged, so a tracking DataContext learns exactly what changed. Every
 * foreign key exists twice, as a raw id and as an EntityRef navigation property. Once the
 * reference is loaded or assigned, the id can change only through the navigation setter, which
 * writes the id field itself. Only the WebPortalUser link also updates a collection on the other
 * entity.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WebPortalUserAccount")]
	public partial class WebPortalUserAccount : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared event-args instance is passed to every PropertyChanging call, so no
		/// allocation happens per change. Listeners cannot tell from it which property is about to
		/// change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key filled by the database identity column. AutoSync.OnInsert copies the
		/// generated value back here after an insert, so on a new object it keeps its default of 0
		/// until then.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Raw key behind _Account. It stays consistent with that reference because the Account
		/// setter writes this field directly and the AccountId setter refuses changes once _Account
		/// holds a value.
		/// </summary>
		private System.Nullable<int> _AccountId;
		
		/// <summary>
		/// Raw key behind _Address, kept in step by the same pairing of a guarded id setter and an
		/// Address setter that writes this field.
		/// </summary>
		private System.Nullable<int> _AddressId;
		
		/// <summary>
		/// Has no EntityRef partner in this class, so unlike AreaCodeId its setter has no guard and
		/// accepts any value at any time.
		/// </summary>
		private System.Nullable<int> _AreaId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Maps a Bit NOT NULL column, so it is a plain bool that starts false on a new object
		/// rather than null.
		/// </summary>
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _WebPortalUserId;
		
		/// <summary>
		/// Each EntityRef starts as the default struct, which reports nothing loaded or assigned.
		/// LINQ to SQL fills it from the database on demand, or a navigation setter assigns it.
		/// </summary>
		private EntityRef<WebPortalUser> _WebPortalUser;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		/// <summary>
		/// Raw key behind _AreaCode. It is declared apart from the other keys, but it follows the
		/// same guard rule as AccountId and AddressId.
		/// </summary>
		private System.Nullable<int> _AreaCodeId;
		
		private EntityRef<AreaCode> _AreaCode;
		
		/// <summary>
		/// Resets every EntityRef to its default so that HasLoadedOrAssignedValue reads false on a
		/// fresh object. That is what lets the raw id setters be used before any navigation
		/// property is touched.
		/// </summary>
		public WebPortalUserAccount()
		{
			this._WebPortalUser = default(EntityRef<WebPortalUser>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._AreaCode = default(EntityRef<AreaCode>);
		}
		
		/// <summary>
		/// UpdateCheck.Never, used here and on every column, keeps the column out of the
		/// optimistic-concurrency WHERE clause. Updates therefore match on the primary key alone.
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
				// Comparing first means that assigning the current value raises no events and does
				// not mark the object as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
					// Once the Account reference has been loaded or assigned, changing only the
					// raw id would leave the two out of step. So it throws
					// ForeignKeyReferenceAlreadyHasValueException, and the change must go through
					// Account instead.
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// PropertyChanging must fire before the field is written so that a tracking
					// DataContext can capture the original value first.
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
					// Same guard as AccountId. For example, after Address is set to an address
					// whose Id is 7, assigning 7 here does nothing, but assigning 8 throws.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaId
		{
			get
			{
				return this._AreaId;
			}
			set
			{
				// No reference check here, because AreaId has no navigation property.
				if ((this._AreaId != value))
				{
					this.SendPropertyChanging();
					this._AreaId = value;
					this.SendPropertyChanged("AreaId");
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
				// Lifted nullable comparison: null against null counts as equal and raises
				// nothing, while a change from null to a date, or back, counts as a change.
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
				// Strings compare by value, so assigning an equal string held in a different
				// object raises nothing.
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
				// A bool can only flip, so every assignment that passes this check toggles Deleted
				// and raises both events.
				if ((this._Deleted != value))
				{
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WebPortalUserId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WebPortalUserId
		{
			get
			{
				return this._WebPortalUserId;
			}
			set
			{
				if ((this._WebPortalUserId != value))
				{
					// Blocks a raw key change once the WebPortalUser reference is loaded or
					// assigned. The reference and the key must always name the same row.
					if (this._WebPortalUser.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WebPortalUserId = value;
					this.SendPropertyChanged("WebPortalUserId");
				}
			}
		}
		
		/// <summary>
		/// Navigation to the WebPortalUser, joined on WebPortalUserId = WebPortalUser.Id.
		/// IsForeignKey marks this side as the one that holds the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WebPortalUser_WebPortalUserAccount", Storage="_WebPortalUser", ThisKey="WebPortalUserId", OtherKey="Id", IsForeignKey=true)]
		public WebPortalUser WebPortalUser
		{
			get
			{
				return this._WebPortalUser.Entity;
			}
			set
			{
				WebPortalUser previousValue = this._WebPortalUser.Entity;
				// The second condition lets the body run even for an unchanged value when nothing
				// has been loaded or assigned yet. For example, assigning null to a never-touched
				// reference still marks it assigned and sets WebPortalUserId to null.
				if (((previousValue != value) 
							|| (this._WebPortalUser.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this object is removed from the old
						// user's collection. If that collection's handler calls back into this
						// setter with null, it finds no change and stops instead of looping.
						this._WebPortalUser.Entity = null;
						previousValue.WebPortalUserAccounts.Remove(this);
					}
					this._WebPortalUser.Entity = value;
					if ((value != null))
					{
						// The reference is set before this object joins the new user's collection.
						// A re-entrant call with the same user therefore sees previousValue equal
						// to value and returns.
						value.WebPortalUserAccounts.Add(this);
						// The key is written to the field directly, not through the
						// WebPortalUserId setter. This skips that setter's guard, and no separate
						// WebPortalUserId event is raised.
						this._WebPortalUserId = value.Id;
					}
					else
					{
						// Assigning null clears the key as well, so no stale id remains for the
						// next submit.
						this._WebPortalUserId = default(Nullable<int>);
					}
					this.SendPropertyChanged("WebPortalUser");
				}
			}
		}
		
		/// <summary>
		/// One-way link: Account has no collection updated here, so only the reference and
		/// AccountId change.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_WebPortalUserAccount", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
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
						// For example, assigning an Account whose Id is 42 sets AccountId to 42
						// and raises only the "Account" change, not "AccountId".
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
		
		/// <summary>
		/// One-way link like Account. Assigning an Address replaces _AddressId with its Id, and
		/// assigning null clears it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_WebPortalUserAccount", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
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
					// A raw AreaCodeId change is refused once the AreaCode reference has been
					// loaded or assigned.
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
		/// One-way link to AreaCode through AreaCodeId. No collection on AreaCode is updated when
		/// it changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_WebPortalUserAccount", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every setter calls this before writing. It raises PropertyChanging with the shared args
		/// only if a handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new args on each call because, unlike the changing event, this one carries the
		/// property name. For example, the WebPortalUser setter passes "WebPortalUser".
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
