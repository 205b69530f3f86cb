/*
 * Maps rows of the dbo.License table to objects that a LINQ to SQL DataContext can query, track
 * and write back. Each column property stores its value in a private backing field. Only when the
 * new value differs does it raise PropertyChanging before the write and PropertyChanged after it,
 * which is how the context notices edits. Three EntitySet collections hold child rows that refer
 * to a license through their foreign keys. Their attach and detach callbacks keep each child's
 * License reference in step with the collection it sits in.
 */
namespace Zalronia.DataBase {
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.License")]
	public class License : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every change notification shares this one instance; its empty property name tells
		/// listeners that something on the entity is about to change, not which column.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _IssuedBy;
		
		private System.Nullable<System.DateTime> _ValidFrom;
		
		private System.Nullable<System.DateTime> _ValidTo;
		
		private bool _Deleted;
		
		/// <summary>
		/// Not nullable and mapped to datetime NOT NULL. Left unset it holds DateTime.MinValue,
		/// which is below the SQL Server datetime range that starts in 1753, so it needs a value
		/// before insert.
		/// </summary>
		private System.DateTime _Created;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private string _Description;
		
		private string _PermitNo;
		
		private System.Nullable<System.DateTime> _IssuedDate;
		
		private System.Nullable<int> _Limit;
		
		private string _CreatedBy;
		
		/// <summary>
		/// These child collections are created once in the constructor; the property setters below
		/// only reload their contents and never replace the instances.
		/// </summary>
		private EntitySet<TransactionItem> _TransactionItems;
		
		private EntitySet<LicenceProduct> _LicenceProducts;
		
		private EntitySet<OutletLicence> _OutletLicences;
		
		public License()
		{
			// Passing the attach and detach callbacks means adding a TransactionItem to this set
			// points its License at this entity, and removing it clears that reference.
			this._TransactionItems = new EntitySet<TransactionItem>(new Action<TransactionItem>(this.attach_TransactionItems), new Action<TransactionItem>(this.detach_TransactionItems));
			this._LicenceProducts = new EntitySet<LicenceProduct>(new Action<LicenceProduct>(this.attach_LicenceProducts), new Action<LicenceProduct>(this.detach_LicenceProducts));
			this._OutletLicences = new EntitySet<OutletLicence>(new Action<OutletLicence>(this.attach_OutletLicences), new Action<OutletLicence>(this.detach_OutletLicences));
		}
		
		/// <summary>
		/// The database assigns Id as an identity. AutoSync.OnInsert makes the context read the
		/// generated value back into _Id after the insert, so a new License holds 0 until
		/// SubmitChanges.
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
				// The guard skips both notifications when the value is unchanged, so assigning the
				// same Id does not mark the entity as modified.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never, used on every column here, keeps the column out of the optimistic
		/// concurrency check, so an update does not fail when another writer changed this value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IssuedBy", DbType="nvarchar(200)", UpdateCheck=UpdateCheck.Never)]
		public string IssuedBy
		{
			get
			{
				return this._IssuedBy;
			}
			set
			{
				if ((this._IssuedBy != value))
				{
					this.SendPropertyChanging();
					this._IssuedBy = value;
					this.SendPropertyChanged("IssuedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ValidFrom", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ValidFrom
		{
			get
			{
				return this._ValidFrom;
			}
			set
			{
				// The lifted != treats two nulls as equal and a null versus a date as different.
				// Clearing ValidFrom from a date to null therefore still raises both events.
				if ((this._ValidFrom != value))
				{
					this.SendPropertyChanging();
					this._ValidFrom = value;
					this.SendPropertyChanged("ValidFrom");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ValidTo", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ValidTo
		{
			get
			{
				return this._ValidTo;
			}
			set
			{
				if ((this._ValidTo != value))
				{
					this.SendPropertyChanging();
					this._ValidTo = value;
					this.SendPropertyChanged("ValidTo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="datetime NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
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
		/// CanBeNull=false declares the mapped value non-nullable even though the DbType string
		/// omits NOT NULL; PermitNo and CreatedBy are mapped the same way.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="nvarchar(250)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PermitNo", DbType="nvarchar(50)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string PermitNo
		{
			get
			{
				return this._PermitNo;
			}
			set
			{
				if ((this._PermitNo != value))
				{
					this.SendPropertyChanging();
					this._PermitNo = value;
					this.SendPropertyChanged("PermitNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IssuedDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> IssuedDate
		{
			get
			{
				return this._IssuedDate;
			}
			set
			{
				if ((this._IssuedDate != value))
				{
					this.SendPropertyChanging();
					this._IssuedDate = value;
					this.SendPropertyChanged("IssuedDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Limit", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Limit
		{
			get
			{
				return this._Limit;
			}
			set
			{
				// In this nullable comparison, changing Limit from null to 0 counts as a change,
				// since null and 0 are not equal here.
				if ((this._Limit != value))
				{
					this.SendPropertyChanging();
					this._Limit = value;
					this.SendPropertyChanged("Limit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="nvarchar(100)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		/// Links this Id to TransactionItem.LicenseId; the two other associations match on a column
		/// spelled LicenceId instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="License_TransactionItem", Storage="_TransactionItems", ThisKey="Id", OtherKey="LicenseId")]
		public EntitySet<TransactionItem> TransactionItems
		{
			get
			{
				return this._TransactionItems;
			}
			set
			{
				// Assign refills the existing set rather than swapping the object, so the
				// callbacks wired in the constructor stay in place.
				this._TransactionItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="License_LicenceProduct", Storage="_LicenceProducts", ThisKey="Id", OtherKey="LicenceId")]
		public EntitySet<LicenceProduct> LicenceProducts
		{
			get
			{
				return this._LicenceProducts;
			}
			set
			{
				this._LicenceProducts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="License_OutletLicence", Storage="_OutletLicences", ThisKey="Id", OtherKey="LicenceId")]
		public EntitySet<OutletLicence> OutletLicences
		{
			get
			{
				return this._OutletLicences;
			}
			set
			{
				this._OutletLicences.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before any field write so the context's change tracker can record the entity
		/// before its values move; it carries no property name.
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
				// Unlike the changing event, this one names the property and builds new args on
				// each call.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_TransactionItems(TransactionItem entity)
		{
			// Raised before the child's reference changes, so this License is also reported as
			// changing.
			this.SendPropertyChanging();
			entity.License = this;
		}
		
		private void detach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			// Clearing the reference unlinks the child from this License when it leaves the set.
			entity.License = null;
		}
		
		private void attach_LicenceProducts(LicenceProduct entity)
		{
			this.SendPropertyChanging();
			entity.License = this;
		}
		
		private void detach_LicenceProducts(LicenceProduct entity)
		{
			this.SendPropertyChanging();
			entity.License = null;
		}
		
		private void attach_OutletLicences(OutletLicence entity)
		{
			this.SendPropertyChanging();
			entity.License = this;
		}
		
		private void detach_OutletLicences(OutletLicence entity)
		{
			this.SendPropertyChanging();
			entity.License = null;
		}
	}
}
