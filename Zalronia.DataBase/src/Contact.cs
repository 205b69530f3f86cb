/*
 * Maps rows of dbo.Contact to objects for LINQ to SQL: scalar columns plus four foreign-key links,
 * to Supplier, Account, Address and ContactType. Each link is held twice, as a nullable integer
 * key field and as an EntityRef holding the related object once it is loaded or assigned. Once the
 * EntityRef has a value, the key setters refuse any change, while the association setters write
 * the key field directly so that both stay in step. Only the Supplier association also updates the
 * other side's Contacts collection; the other three change this object alone. All setters raise
 * PropertyChanging before storing a value and PropertyChanged after it.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Contact")]
	public partial class Contact : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all properties and instances, so it allocates nothing per change. It carries
		/// no property name, so listeners cannot tell which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Foreign key to Supplier, where null means no supplier. Two setters write it: SupplierId,
		/// through its guard, and Supplier, directly.
		/// </summary>
		private System.Nullable<int> _SupplierId;
		
		/// <summary>
		/// Holds the Supplier matching _SupplierId. Under deferred loading it is loaded on first
		/// read; otherwise it holds whatever the Supplier setter assigned.
		/// </summary>
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _AccountId;
		
		private EntityRef<Account> _Account;
		
		private string _AccountSystemContact;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private bool _ContactPreferencesByEmail;
		
		private System.Nullable<int> _ContactTypeId;
		
		private EntityRef<ContactType> _ContactType;
		
		/// <summary>
		/// Nullable because the column is DateTime without NOT NULL, unlike Consignment.Created and
		/// ContactType.Created.
		/// </summary>
		private System.Nullable<System.DateTime> _Created;
		
		private bool _Deleted;
		
		private string _DisplayName;
		
		private string _Email;
		
		private string _EmailCC;
		
		private string _Fax;
		
		private string _FirstName;
		
		private string _JobTitle;
		
		/// <summary>
		/// Column is NOT NULL, so a new Contact holds default(DateTime) here until LastModified is
		/// set.
		/// </summary>
		private System.DateTime _LastModified;
		
		private string _LastModifiedUser;
		
		private string _MobileTel;
		
		private bool _MonthlyAccountSalesReport;
		
		private bool _MonthlyAccountWasteReport;
		
		private string _OfficeTel;
		
		private bool _PortalCreated;
		
		/// <summary>
		/// A 64-bit BigInt column, unlike the Int key columns of this table.
		/// </summary>
		private System.Nullable<long> _PortalId;
		
		private bool _ReceiveEmailInvoices;
		
		private string _Surname;
		
		private string _SyncSharedName;
		
		private string _Title;
		
		private bool _ContactPreferencesByDecisionMaker;
		
		private bool _ContactPreferencesByLetter;
		
		private bool _ContactPreferencesByMailshot;
		
		private bool _ContactPreferencesByOther;
		
		private bool _ContactPreferencesByTelephone;
		
		private bool _ContactPreferencesByTexts;
		
		private string _CreatedBy;
		
		private bool _HazEmailOverride;
		
		private bool _MaterialEmailOverride;
		
		private bool _RMCEmailOverride;
		
		private bool _ReceiveEmailDocs;
		
		private bool _SkipEmailOverride;
		
		private bool _TradeEmailOverride;
		
		/// <summary>
		/// Starts each EntityRef empty, with nothing loaded or assigned. The key setters such as
		/// SupplierId can therefore change keys until the matching association is loaded or
		/// assigned.
		/// </summary>
		public Contact()
		{
			this._Supplier = default(EntityRef<Supplier>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._ContactType = default(EntityRef<ContactType>);
		}
		
		/// <summary>
		/// Identity key: the database assigns it on insert, and AutoSync.OnInsert copies it back
		/// into _Id.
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
				// Lifted nullable comparison: null against null is equal and skips the block,
				// while null against 5 is a change.
				if ((this._SupplierId != value))
				{
					// After _Supplier is loaded or assigned, changing only the key would leave it
					// disagreeing with the held entity, so the change is refused and must go
					// through the Supplier property. Example: with Supplier loaded and SupplierId
					// 5, setting SupplierId to 7 throws; setting it to 5 returns earlier and does
					// not throw.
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
					// Same rule as SupplierId: once Account is loaded or assigned, the key can
					// change only through the Account property.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountSystemContact", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountSystemContact
		{
			get
			{
				return this._AccountSystemContact;
			}
			set
			{
				if ((this._AccountSystemContact != value))
				{
					this.SendPropertyChanging();
					this._AccountSystemContact = value;
					this.SendPropertyChanged("AccountSystemContact");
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
					// Same guard as SupplierId, tied to _Address.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPreferencesByEmail", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactPreferencesByEmail
		{
			get
			{
				return this._ContactPreferencesByEmail;
			}
			set
			{
				if ((this._ContactPreferencesByEmail != value))
				{
					this.SendPropertyChanging();
					this._ContactPreferencesByEmail = value;
					this.SendPropertyChanged("ContactPreferencesByEmail");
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
					// Same guard as SupplierId, tied to _ContactType.
					if (this._ContactType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ContactTypeId = value;
					this.SendPropertyChanged("ContactTypeId");
				}
			}
		}
		
		/// <summary>
		/// Null is a valid stored value here, and two nulls compare equal, so assigning null again
		/// raises nothing.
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
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisplayName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DisplayName
		{
			get
			{
				return this._DisplayName;
			}
			set
			{
				if ((this._DisplayName != value))
				{
					this.SendPropertyChanging();
					this._DisplayName = value;
					this.SendPropertyChanged("DisplayName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Email", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				if ((this._Email != value))
				{
					this.SendPropertyChanging();
					this._Email = value;
					this.SendPropertyChanged("Email");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailCC", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EmailCC
		{
			get
			{
				return this._EmailCC;
			}
			set
			{
				if ((this._EmailCC != value))
				{
					this.SendPropertyChanging();
					this._EmailCC = value;
					this.SendPropertyChanged("EmailCC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fax", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Fax
		{
			get
			{
				return this._Fax;
			}
			set
			{
				if ((this._Fax != value))
				{
					this.SendPropertyChanging();
					this._Fax = value;
					this.SendPropertyChanged("Fax");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirstName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FirstName
		{
			get
			{
				return this._FirstName;
			}
			set
			{
				if ((this._FirstName != value))
				{
					this.SendPropertyChanging();
					this._FirstName = value;
					this.SendPropertyChanged("FirstName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobTitle", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string JobTitle
		{
			get
			{
				return this._JobTitle;
			}
			set
			{
				if ((this._JobTitle != value))
				{
					this.SendPropertyChanging();
					this._JobTitle = value;
					this.SendPropertyChanged("JobTitle");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable to match the NOT NULL column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileTel
		{
			get
			{
				return this._MobileTel;
			}
			set
			{
				if ((this._MobileTel != value))
				{
					this.SendPropertyChanging();
					this._MobileTel = value;
					this.SendPropertyChanged("MobileTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MonthlyAccountSalesReport", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MonthlyAccountSalesReport
		{
			get
			{
				return this._MonthlyAccountSalesReport;
			}
			set
			{
				if ((this._MonthlyAccountSalesReport != value))
				{
					this.SendPropertyChanging();
					this._MonthlyAccountSalesReport = value;
					this.SendPropertyChanged("MonthlyAccountSalesReport");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MonthlyAccountWasteReport", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MonthlyAccountWasteReport
		{
			get
			{
				return this._MonthlyAccountWasteReport;
			}
			set
			{
				if ((this._MonthlyAccountWasteReport != value))
				{
					this.SendPropertyChanging();
					this._MonthlyAccountWasteReport = value;
					this.SendPropertyChanged("MonthlyAccountWasteReport");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OfficeTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OfficeTel
		{
			get
			{
				return this._OfficeTel;
			}
			set
			{
				if ((this._OfficeTel != value))
				{
					this.SendPropertyChanging();
					this._OfficeTel = value;
					this.SendPropertyChanged("OfficeTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PortalCreated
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
		/// Lifted long comparison, with the same null handling as the int keys.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReceiveEmailInvoices", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ReceiveEmailInvoices
		{
			get
			{
				return this._ReceiveEmailInvoices;
			}
			set
			{
				if ((this._ReceiveEmailInvoices != value))
				{
					this.SendPropertyChanging();
					this._ReceiveEmailInvoices = value;
					this.SendPropertyChanged("ReceiveEmailInvoices");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Surname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Surname
		{
			get
			{
				return this._Surname;
			}
			set
			{
				if ((this._Surname != value))
				{
					this.SendPropertyChanging();
					this._Surname = value;
					this.SendPropertyChanged("Surname");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SyncSharedName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SyncSharedName
		{
			get
			{
				return this._SyncSharedName;
			}
			set
			{
				if ((this._SyncSharedName != value))
				{
					this.SendPropertyChanging();
					this._SyncSharedName = value;
					this.SendPropertyChanged("SyncSharedName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Title", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if ((this._Title != value))
				{
					this.SendPropertyChanging();
					this._Title = value;
					this.SendPropertyChanged("Title");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPreferencesByDecisionMaker", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactPreferencesByDecisionMaker
		{
			get
			{
				return this._ContactPreferencesByDecisionMaker;
			}
			set
			{
				if ((this._ContactPreferencesByDecisionMaker != value))
				{
					this.SendPropertyChanging();
					this._ContactPreferencesByDecisionMaker = value;
					this.SendPropertyChanged("ContactPreferencesByDecisionMaker");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPreferencesByLetter", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactPreferencesByLetter
		{
			get
			{
				return this._ContactPreferencesByLetter;
			}
			set
			{
				if ((this._ContactPreferencesByLetter != value))
				{
					this.SendPropertyChanging();
					this._ContactPreferencesByLetter = value;
					this.SendPropertyChanged("ContactPreferencesByLetter");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPreferencesByMailshot", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactPreferencesByMailshot
		{
			get
			{
				return this._ContactPreferencesByMailshot;
			}
			set
			{
				if ((this._ContactPreferencesByMailshot != value))
				{
					this.SendPropertyChanging();
					this._ContactPreferencesByMailshot = value;
					this.SendPropertyChanged("ContactPreferencesByMailshot");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPreferencesByOther", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactPreferencesByOther
		{
			get
			{
				return this._ContactPreferencesByOther;
			}
			set
			{
				if ((this._ContactPreferencesByOther != value))
				{
					this.SendPropertyChanging();
					this._ContactPreferencesByOther = value;
					this.SendPropertyChanged("ContactPreferencesByOther");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPreferencesByTelephone", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactPreferencesByTelephone
		{
			get
			{
				return this._ContactPreferencesByTelephone;
			}
			set
			{
				if ((this._ContactPreferencesByTelephone != value))
				{
					this.SendPropertyChanging();
					this._ContactPreferencesByTelephone = value;
					this.SendPropertyChanged("ContactPreferencesByTelephone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactPreferencesByTexts", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ContactPreferencesByTexts
		{
			get
			{
				return this._ContactPreferencesByTexts;
			}
			set
			{
				if ((this._ContactPreferencesByTexts != value))
				{
					this.SendPropertyChanging();
					this._ContactPreferencesByTexts = value;
					this.SendPropertyChanged("ContactPreferencesByTexts");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazEmailOverride", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HazEmailOverride
		{
			get
			{
				return this._HazEmailOverride;
			}
			set
			{
				if ((this._HazEmailOverride != value))
				{
					this.SendPropertyChanging();
					this._HazEmailOverride = value;
					this.SendPropertyChanged("HazEmailOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialEmailOverride", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MaterialEmailOverride
		{
			get
			{
				return this._MaterialEmailOverride;
			}
			set
			{
				if ((this._MaterialEmailOverride != value))
				{
					this.SendPropertyChanging();
					this._MaterialEmailOverride = value;
					this.SendPropertyChanged("MaterialEmailOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCEmailOverride", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool RMCEmailOverride
		{
			get
			{
				return this._RMCEmailOverride;
			}
			set
			{
				if ((this._RMCEmailOverride != value))
				{
					this.SendPropertyChanging();
					this._RMCEmailOverride = value;
					this.SendPropertyChanged("RMCEmailOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReceiveEmailDocs", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ReceiveEmailDocs
		{
			get
			{
				return this._ReceiveEmailDocs;
			}
			set
			{
				if ((this._ReceiveEmailDocs != value))
				{
					this.SendPropertyChanging();
					this._ReceiveEmailDocs = value;
					this.SendPropertyChanged("ReceiveEmailDocs");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipEmailOverride", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SkipEmailOverride
		{
			get
			{
				return this._SkipEmailOverride;
			}
			set
			{
				if ((this._SkipEmailOverride != value))
				{
					this.SendPropertyChanging();
					this._SkipEmailOverride = value;
					this.SendPropertyChanged("SkipEmailOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeEmailOverride", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TradeEmailOverride
		{
			get
			{
				return this._TradeEmailOverride;
			}
			set
			{
				if ((this._TradeEmailOverride != value))
				{
					this.SendPropertyChanging();
					this._TradeEmailOverride = value;
					this.SendPropertyChanged("TradeEmailOverride");
				}
			}
		}
		
		/// <summary>
		/// ThisKey SupplierId on this side matches OtherKey Id on Supplier. IsForeignKey marks
		/// Contact as the side that holds the key column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Contact", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				// Reading Entity here may load the current supplier under deferred loading, which
				// sets HasLoadedOrAssignedValue before the test below.
				Supplier previousValue = this._Supplier.Entity;
				// The block also runs when the value is unchanged but nothing has been loaded or
				// assigned. Example: on a new Contact with no DataContext, setting Supplier to
				// null enters, marks the reference assigned and clears _SupplierId. After that,
				// any change through SupplierId throws.
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// Detaches from the old supplier, clearing the reference before this contact
					// is removed from previousValue.Contacts. Anything the removal triggers that
					// reads Supplier then sees null rather than the old supplier.
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						previousValue.Contacts.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						// Adds this contact to the new supplier's Contacts, then writes the key
						// field rather than SupplierId. The SupplierId setter would throw here,
						// because _Supplier now holds an assigned value.
						value.Contacts.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						// With no supplier the key becomes null, so the column is written as NULL
						// on the next submit. Only a Supplier change is reported, never a
						// SupplierId change.
						this._SupplierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Contact", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// Compares entities only, so assigning the value the reference already returns
				// does nothing, with no forced-assignment case as in Supplier.
				if ((this._Account.Entity != value))
				{
					this.SendPropertyChanging();
					// Only this side changes: the contact is not added to or removed from any
					// collection on the Account. The key field is written directly, for the same
					// reason as in the Supplier setter.
					this._Account.Entity = value;
					if ((value != null))
					{
						// Copies the key from the entity at assignment time, so a later change to
						// that entity's Id is not reflected here.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Contact", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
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
					// Same one-sided update as Account: the entity is stored, then _AddressId is
					// written directly, or cleared when the value is null.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ContactType_Contact", Storage="_ContactType", ThisKey="ContactTypeId", OtherKey="Id", IsForeignKey=true)]
		public ContactType ContactType
		{
			get
			{
				return this._ContactType.Entity;
			}
			set
			{
				if ((this._ContactType.Entity != value))
				{
					this.SendPropertyChanging();
					// Same one-sided update as Account, keeping _ContactTypeId equal to the
					// assigned ContactType's Id, or null.
					this._ContactType.Entity = value;
					if ((value != null))
					{
						this._ContactTypeId = value.Id;
					}
					else
					{
						this._ContactTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ContactType");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before a field is stored so the change tracker can copy the original values. The
		/// null check skips the call when nobody has subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new args for each call, carrying the name the setter passes.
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
