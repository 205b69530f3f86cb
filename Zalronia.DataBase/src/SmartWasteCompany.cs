/*
 * Maps one row of the dbo.SmartWasteCompany table to an object for LINQ to SQL. The plain columns
 * hold the company's identity, contact details, address, business-unit link and audit fields, and
 * four one-to-many child sets are keyed by each child's SmartWasteCompanyId. Every scalar setter
 * follows one pattern: compare, raise PropertyChanging, write the field, then raise
 * PropertyChanged, so a listener sees each edit both before and after it happens. The child sets
 * are EntitySet instances built once in the constructor with attach and detach callbacks. Adding
 * or removing a child through a set runs the matching callback, which points the child's
 * SmartWasteCompany reference at this company or clears it.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SmartWasteCompany")]
	public partial class SmartWasteCompany : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument with an empty property name is passed to every PropertyChanging
		/// event raised by this class, so listeners learn that some property of this row is about
		/// to change but not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing field for the identity primary key; on a new object it stays 0 until the row is
		/// inserted and the database value is read back.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Storage for a child collection; it is assigned once in the constructor and not replaced
		/// afterwards, because the property setter copies items into it with Assign.
		/// </summary>
		private EntitySet<SmartWasteWasteDestination> _SmartWasteWasteDestinations;
		
		private string _CompanyId;
		
		private string _CompanyName;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private bool _IsBusinessUnitCompany;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private EntitySet<SmartWasteCompanyAccount> _SmartWasteCompanyAccounts;
		
		private EntitySet<SmartWasteCompanyUser> _SmartWasteCompanyUsers;
		
		private EntitySet<SmartWasteProject> _SmartWasteProjects;
		
		private string _Address1;
		
		private string _BusinessUnitCompanyName;
		
		private string _ContactFirstname;
		
		private string _ContactSurname;
		
		private string _Email;
		
		private string _Phone;
		
		private string _Postcode;
		
		private string _Address2;
		
		private string _BusinessUnitCompanyId;
		
		private string _City;
		
		private string _CompanySize;
		
		private string _CompanyType;
		
		private string _County;
		
		private string _Web;
		
		public SmartWasteCompany()
		{
			// Each set is given this company's attach and detach methods as callbacks, so the
			// child side of the link is updated whenever a child is added to or removed from the
			// set. Because all four sets are created here, the collection properties do not return
			// null.
			this._SmartWasteWasteDestinations = new EntitySet<SmartWasteWasteDestination>(new Action<SmartWasteWasteDestination>(this.attach_SmartWasteWasteDestinations), new Action<SmartWasteWasteDestination>(this.detach_SmartWasteWasteDestinations));
			this._SmartWasteCompanyAccounts = new EntitySet<SmartWasteCompanyAccount>(new Action<SmartWasteCompanyAccount>(this.attach_SmartWasteCompanyAccounts), new Action<SmartWasteCompanyAccount>(this.detach_SmartWasteCompanyAccounts));
			this._SmartWasteCompanyUsers = new EntitySet<SmartWasteCompanyUser>(new Action<SmartWasteCompanyUser>(this.attach_SmartWasteCompanyUsers), new Action<SmartWasteCompanyUser>(this.detach_SmartWasteCompanyUsers));
			this._SmartWasteProjects = new EntitySet<SmartWasteProject>(new Action<SmartWasteProject>(this.attach_SmartWasteProjects), new Action<SmartWasteProject>(this.detach_SmartWasteProjects));
		}
		
		/// <summary>
		/// Id is the table's identity key: the database generates it, AutoSync.OnInsert copies the
		/// new value back after an insert, and UpdateCheck.Never leaves it out of the optimistic
		/// concurrency check when the row is updated.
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
				// Assigning the value the field already holds raises no events, so listeners hear
				// only about real changes; every scalar setter below repeats this
				// compare-then-notify pattern.
				if ((this._Id != value))
				{
					// The changing event fires before the field is written, so a listener can
					// still read the old value; the changed event that follows carries the
					// property name.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// One-to-many link to the rows of the child table whose SmartWasteCompanyId equals this
		/// company's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteCompany_SmartWasteWasteDestination", Storage="_SmartWasteWasteDestinations", ThisKey="Id", OtherKey="SmartWasteCompanyId")]
		public EntitySet<SmartWasteWasteDestination> SmartWasteWasteDestinations
		{
			get
			{
				return this._SmartWasteWasteDestinations;
			}
			set
			{
				// Assign replaces the contents of the existing set with the given items instead of
				// installing a new set, so the callbacks wired in the constructor stay attached.
				this._SmartWasteWasteDestinations.Assign(value);
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) without NOT NULL, so null is a valid value; != on strings compares by
		/// value, so assigning an equal string from another instance raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				if ((this._CompanyId != value))
				{
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompanyName
		{
			get
			{
				return this._CompanyName;
			}
			set
			{
				if ((this._CompanyName != value))
				{
					this.SendPropertyChanging();
					this._CompanyName = value;
					this.SendPropertyChanged("CompanyName");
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
				// Nullable comparison: null against null counts as equal and fires nothing, while
				// null to a date, or a date to null, counts as a change.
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
		
		/// <summary>
		/// Bit NOT NULL column mapped to a non-nullable bool, so a new object starts as false until
		/// it is set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsBusinessUnitCompany", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsBusinessUnitCompany
		{
			get
			{
				return this._IsBusinessUnitCompany;
			}
			set
			{
				if ((this._IsBusinessUnitCompany != value))
				{
					this.SendPropertyChanging();
					this._IsBusinessUnitCompany = value;
					this.SendPropertyChanged("IsBusinessUnitCompany");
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
		
		/// <summary>
		/// Same link pattern as the destinations set, keyed by the account rows'
		/// SmartWasteCompanyId; the setter in SmartWasteCompanyAccount handles the child side of
		/// this link.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteCompany_SmartWasteCompanyAccount", Storage="_SmartWasteCompanyAccounts", ThisKey="Id", OtherKey="SmartWasteCompanyId")]
		public EntitySet<SmartWasteCompanyAccount> SmartWasteCompanyAccounts
		{
			get
			{
				return this._SmartWasteCompanyAccounts;
			}
			set
			{
				this._SmartWasteCompanyAccounts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteCompany_SmartWasteCompanyUser", Storage="_SmartWasteCompanyUsers", ThisKey="Id", OtherKey="SmartWasteCompanyId")]
		public EntitySet<SmartWasteCompanyUser> SmartWasteCompanyUsers
		{
			get
			{
				return this._SmartWasteCompanyUsers;
			}
			set
			{
				this._SmartWasteCompanyUsers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteCompany_SmartWasteProject", Storage="_SmartWasteProjects", ThisKey="Id", OtherKey="SmartWasteCompanyId")]
		public EntitySet<SmartWasteProject> SmartWasteProjects
		{
			get
			{
				return this._SmartWasteProjects;
			}
			set
			{
				this._SmartWasteProjects.Assign(value);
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
				if ((this._Address1 != value))
				{
					this.SendPropertyChanging();
					this._Address1 = value;
					this.SendPropertyChanged("Address1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BusinessUnitCompanyName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BusinessUnitCompanyName
		{
			get
			{
				return this._BusinessUnitCompanyName;
			}
			set
			{
				if ((this._BusinessUnitCompanyName != value))
				{
					this.SendPropertyChanging();
					this._BusinessUnitCompanyName = value;
					this.SendPropertyChanged("BusinessUnitCompanyName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactFirstname", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactFirstname
		{
			get
			{
				return this._ContactFirstname;
			}
			set
			{
				if ((this._ContactFirstname != value))
				{
					this.SendPropertyChanging();
					this._ContactFirstname = value;
					this.SendPropertyChanged("ContactFirstname");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Phone", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Phone
		{
			get
			{
				return this._Phone;
			}
			set
			{
				if ((this._Phone != value))
				{
					this.SendPropertyChanging();
					this._Phone = value;
					this.SendPropertyChanged("Phone");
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
		
		/// <summary>
		/// Stored as free text like CompanyId; nothing in this class ties it to another row or
		/// checks it against IsBusinessUnitCompany.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BusinessUnitCompanyId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BusinessUnitCompanyId
		{
			get
			{
				return this._BusinessUnitCompanyId;
			}
			set
			{
				if ((this._BusinessUnitCompanyId != value))
				{
					this.SendPropertyChanging();
					this._BusinessUnitCompanyId = value;
					this.SendPropertyChanged("BusinessUnitCompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_City", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string City
		{
			get
			{
				return this._City;
			}
			set
			{
				if ((this._City != value))
				{
					this.SendPropertyChanging();
					this._City = value;
					this.SendPropertyChanged("City");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanySize", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompanySize
		{
			get
			{
				return this._CompanySize;
			}
			set
			{
				if ((this._CompanySize != value))
				{
					this.SendPropertyChanging();
					this._CompanySize = value;
					this.SendPropertyChanged("CompanySize");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CompanyType
		{
			get
			{
				return this._CompanyType;
			}
			set
			{
				if ((this._CompanyType != value))
				{
					this.SendPropertyChanging();
					this._CompanyType = value;
					this.SendPropertyChanged("CompanyType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_County", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string County
		{
			get
			{
				return this._County;
			}
			set
			{
				if ((this._County != value))
				{
					this.SendPropertyChanging();
					this._County = value;
					this.SendPropertyChanged("County");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Web", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Web
		{
			get
			{
				return this._Web;
			}
			set
			{
				if ((this._Web != value))
				{
					this.SendPropertyChanging();
					this._Web = value;
					this.SendPropertyChanged("Web");
				}
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-name argument before any mapped property changes, and
		/// before any child set gains or loses an item.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a derived class can change how the event is raised; when there are no
		/// subscribers it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a fresh argument naming the changed property, and is skipped when nobody is
		/// subscribed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// The destinations set runs this callback when an entity is added to it. It first raises
		/// this company's changing event, because the set's contents are about to change, and then
		/// points the child's SmartWasteCompany reference at this company.
		/// </summary>
		private void attach_SmartWasteWasteDestinations(SmartWasteWasteDestination entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = this;
		}
		
		/// <summary>
		/// The destinations set runs this callback when an entity is removed; clearing the child's
		/// reference is what drops the link on the child side.
		/// </summary>
		private void detach_SmartWasteWasteDestinations(SmartWasteWasteDestination entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = null;
		}
		
		/// <summary>
		/// For an account child, the reference setter in SmartWasteCompanyAccount also copies this
		/// company's Id into the child's SmartWasteCompanyId. While this company's Id is still 0
		/// before insert, the key copied is 0.
		/// </summary>
		private void attach_SmartWasteCompanyAccounts(SmartWasteCompanyAccount entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = this;
		}
		
		/// <summary>
		/// Clearing an account child's reference also sets its non-nullable SmartWasteCompanyId to
		/// 0, through the child's own setter.
		/// </summary>
		private void detach_SmartWasteCompanyAccounts(SmartWasteCompanyAccount entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = null;
		}
		
		/// <summary>
		/// A user child's company key is nullable, so attaching copies this company's Id into it
		/// and detaching sets it to null rather than 0.
		/// </summary>
		private void attach_SmartWasteCompanyUsers(SmartWasteCompanyUser entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = this;
		}
		
		private void detach_SmartWasteCompanyUsers(SmartWasteCompanyUser entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = null;
		}
		
		/// <summary>
		/// Same attach pattern for projects; any key handling happens inside the child's
		/// SmartWasteCompany setter.
		/// </summary>
		private void attach_SmartWasteProjects(SmartWasteProject entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = this;
		}
		
		/// <summary>
		/// Removal from the projects set clears the project's reference to this company.
		/// </summary>
		private void detach_SmartWasteProjects(SmartWasteProject entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = null;
		}
	}
}
