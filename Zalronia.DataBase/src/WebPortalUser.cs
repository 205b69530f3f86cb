/*
 * Maps rows of dbo.WebPortalUser to a tracked entity that stores login fields, permission flags,
 * an optional date window and audit stamps. It links to an optional Supplier and an optional
 * Contact through nullable keys plus EntityRefs, and owns the WebPortalUserAccount rows whose
 * WebPortalUserId points at it. The Supplier setter keeps the key, the reference and the
 * supplier's WebPortalUsers collection in step, while the Contact setter keeps only its own key
 * and reference. The account set's callbacks move each account's back reference as it is added or
 * removed.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WebPortalUser")]
	public partial class WebPortalUser : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Allocated once for all instances; the empty name marks a change as applying to the whole
		/// object.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _ContactId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private bool _Enabled;
		
		private System.Nullable<System.DateTime> _FromDate;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _MayUploadDocs;
		
		private bool _MayViewInvoices;
		
		private string _Password;
		
		private bool _RestrictDates;
		
		private System.Nullable<System.DateTime> _ToDate;
		
		private System.Nullable<int> _Type;
		
		private string _Username;
		
		private EntitySet<WebPortalUserAccount> _WebPortalUserAccounts;
		
		private EntityRef<Contact> _Contact;
		
		/// <summary>
		/// Both references start unloaded, so the key setters accept writes until a related object
		/// is loaded or assigned. The account set is created with its callbacks before anything can
		/// be added to it.
		/// </summary>
		public WebPortalUser()
		{
			this._Supplier = default(EntityRef<Supplier>);
			this._WebPortalUserAccounts = new EntitySet<WebPortalUserAccount>(new Action<WebPortalUserAccount>(this.attach_WebPortalUserAccounts), new Action<WebPortalUserAccount>(this.detach_WebPortalUserAccounts));
			this._Contact = default(EntityRef<Contact>);
		}
		
		/// <summary>
		/// Filled from the identity column on insert and copied back by AutoSync.OnInsert, so a new
		/// user reads 0 until it is submitted.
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
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
					// After the Supplier reference is loaded or assigned, changing the raw key
					// would leave it disagreeing with the reference, so this throws; change
					// Supplier instead.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_WebPortalUser", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				// The second test lets null be assigned to a never-loaded reference, which marks
				// it as assigned and leaves the key null.
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so a call back into this setter
						// with null during Remove finds nothing to change and stops.
						this._Supplier.Entity = null;
						previousValue.WebPortalUsers.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.WebPortalUsers.Add(this);
						// Writes the field directly because the SupplierId setter would now throw.
						// Moving from supplier 3 to supplier 7 removes this user from 3's
						// WebPortalUsers, adds it to 7's and leaves SupplierId at 7; assigning
						// null leaves SupplierId null.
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
					// Same rule as SupplierId: once Contact is loaded or assigned, the key can
					// only change through Contact.
					if (this._Contact.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ContactId = value;
					this.SendPropertyChanged("ContactId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Enabled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Enabled
		{
			get
			{
				return this._Enabled;
			}
			set
			{
				if ((this._Enabled != value))
				{
					this.SendPropertyChanging();
					this._Enabled = value;
					this.SendPropertyChanged("Enabled");
				}
			}
		}
		
		/// <summary>
		/// FromDate, ToDate and RestrictDates are stored independently of one another, and each
		/// nullable date accepts any value, including null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FromDate
		{
			get
			{
				return this._FromDate;
			}
			set
			{
				if ((this._FromDate != value))
				{
					this.SendPropertyChanging();
					this._FromDate = value;
					this.SendPropertyChanged("FromDate");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MayUploadDocs", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MayUploadDocs
		{
			get
			{
				return this._MayUploadDocs;
			}
			set
			{
				if ((this._MayUploadDocs != value))
				{
					this.SendPropertyChanging();
					this._MayUploadDocs = value;
					this.SendPropertyChanged("MayUploadDocs");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MayViewInvoices", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MayViewInvoices
		{
			get
			{
				return this._MayViewInvoices;
			}
			set
			{
				if ((this._MayViewInvoices != value))
				{
					this.SendPropertyChanging();
					this._MayViewInvoices = value;
					this.SendPropertyChanged("MayViewInvoices");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Password", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Password
		{
			get
			{
				return this._Password;
			}
			set
			{
				if ((this._Password != value))
				{
					this.SendPropertyChanging();
					this._Password = value;
					this.SendPropertyChanged("Password");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RestrictDates", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool RestrictDates
		{
			get
			{
				return this._RestrictDates;
			}
			set
			{
				if ((this._RestrictDates != value))
				{
					this.SendPropertyChanging();
					this._RestrictDates = value;
					this.SendPropertyChanged("RestrictDates");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ToDate
		{
			get
			{
				return this._ToDate;
			}
			set
			{
				if ((this._ToDate != value))
				{
					this.SendPropertyChanging();
					this._ToDate = value;
					this.SendPropertyChanged("ToDate");
				}
			}
		}
		
		/// <summary>
		/// A nullable int column. Null and every number are stored as given, with no mapping to
		/// named values in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Type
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Username", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Username
		{
			get
			{
				return this._Username;
			}
			set
			{
				if ((this._Username != value))
				{
					this.SendPropertyChanging();
					this._Username = value;
					this.SendPropertyChanged("Username");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WebPortalUser_WebPortalUserAccount", Storage="_WebPortalUserAccounts", ThisKey="Id", OtherKey="WebPortalUserId")]
		public EntitySet<WebPortalUserAccount> WebPortalUserAccounts
		{
			get
			{
				return this._WebPortalUserAccounts;
			}
			set
			{
				// Assign replaces the set's contents item by item, so attach_WebPortalUserAccounts
				// runs for each account that arrives and detach_WebPortalUserAccounts for each one
				// that leaves.
				this._WebPortalUserAccounts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Contact_WebPortalUser", Storage="_Contact", ThisKey="ContactId", OtherKey="Id", IsForeignKey=true)]
		public Contact Contact
		{
			get
			{
				return this._Contact.Entity;
			}
			set
			{
				Contact previousValue = this._Contact.Entity;
				if (((previousValue != value) 
							|| (this._Contact.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Unlike the Supplier setter, this one touches no collection on either the old
					// or the new Contact; only this user's reference and ContactId change.
					if ((previousValue != null))
					{
						this._Contact.Entity = null;
					}
					this._Contact.Entity = value;
					if ((value != null))
					{
						// A Contact with Id 12 sets ContactId to 12, and null sets it to null. The
						// field is written directly, because ContactId's setter throws once the
						// reference is assigned.
						this._ContactId = value.Id;
					}
					else
					{
						this._ContactId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Contact");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before every write and by both account callbacks, so adding or removing an
		/// account also marks this user as changing.
		/// </summary>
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
		
		/// <summary>
		/// Called by the account set when an account is added. This user is announced as changing,
		/// then the account's WebPortalUser reference is pointed here so both sides of the link
		/// agree.
		/// </summary>
		private void attach_WebPortalUserAccounts(WebPortalUserAccount entity)
		{
			this.SendPropertyChanging();
			entity.WebPortalUser = this;
		}
		
		/// <summary>
		/// Called on removal from the set; it sets the account's WebPortalUser reference to null so
		/// the account no longer points at this user.
		/// </summary>
		private void detach_WebPortalUserAccounts(WebPortalUserAccount entity)
		{
			this.SendPropertyChanging();
			entity.WebPortalUser = null;
		}
	}
}
