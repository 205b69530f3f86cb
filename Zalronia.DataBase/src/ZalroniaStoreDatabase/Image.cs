/*
 * Maps one row of the dbo.Image table to an object that LINQ to SQL can query, insert and update:
 * the image bytes, a thumbnail, size, type, flags and audit columns. Every setter follows the same
 * order. It compares with the stored value, raises PropertyChanging, assigns, then raises
 * PropertyChanged with the property name, so a subscribed change tracker is warned before any
 * field changes. Setting a value equal to the current one raises no event at all.
 */
namespace ZalroniaStoreDatabase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Image")]
	public partial class Image : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every setter. PropertyChanging is always raised with an
		/// empty property name, so a handler learns only that this entity is about to change, not
		/// which column. Reusing one instance avoids an allocation on every set.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private bool _AddedBySupplierPortal;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private string _Description;
		
		private string _Guid;
		
		private byte[] _ImageData;
		
		private bool _Internal;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private long _LookupId;
		
		private string _Name;
		
		private long _Size;
		
		private byte[] _ThumbNail;
		
		private int _Type;
		
		public Image()
		{
		}
		
		/// <summary>
		/// The database assigns Id as an identity. AutoSync.OnInsert makes LINQ to SQL read the
		/// generated value back into this property after an insert, so a new Image keeps the
		/// default 0 here until it has been submitted.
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
		
		/// <summary>
		/// UpdateCheck.Never, here and on every column of this class, leaves the column out of the
		/// optimistic concurrency check. An update therefore never compares this column's old value
		/// with the row in the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddedBySupplierPortal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AddedBySupplierPortal
		{
			get
			{
				return this._AddedBySupplierPortal;
			}
			set
			{
				if ((this._AddedBySupplierPortal != value))
				{
					this.SendPropertyChanging();
					this._AddedBySupplierPortal = value;
					this.SendPropertyChanged("AddedBySupplierPortal");
				}
			}
		}
		
		/// <summary>
		/// Created is NOT NULL and not nullable here. An Image never given a Created value holds
		/// DateTime.MinValue, which is below the range a SQL Server DateTime column accepts, so it
		/// has to be set before the row is inserted.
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
				// Strings compare by value, so assigning a different string object with the same
				// text raises no events and marks nothing changed.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Guid", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Guid
		{
			get
			{
				return this._Guid;
			}
			set
			{
				if ((this._Guid != value))
				{
					this.SendPropertyChanging();
					this._Guid = value;
					this.SendPropertyChanged("Guid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImageData", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ImageData
		{
			get
			{
				return this._ImageData;
			}
			set
			{
				// Arrays compare by reference. Assigning a different array with identical bytes
				// still raises both events. Changing bytes inside the current array never reaches
				// this setter and raises none.
				if ((this._ImageData != value))
				{
					this.SendPropertyChanging();
					this._ImageData = value;
					this.SendPropertyChanged("ImageData");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Internal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Internal
		{
			get
			{
				return this._Internal;
			}
			set
			{
				if ((this._Internal != value))
				{
					this.SendPropertyChanging();
					this._Internal = value;
					this.SendPropertyChanged("Internal");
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
				// For the nullable DateTime, null equals null and null against any date counts as
				// a change. Clearing a set LastModified back to null therefore raises both events.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookupId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long LookupId
		{
			get
			{
				return this._LookupId;
			}
			set
			{
				if ((this._LookupId != value))
				{
					this.SendPropertyChanging();
					this._LookupId = value;
					this.SendPropertyChanged("LookupId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Size", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long Size
		{
			get
			{
				return this._Size;
			}
			set
			{
				if ((this._Size != value))
				{
					this.SendPropertyChanging();
					this._Size = value;
					this.SendPropertyChanged("Size");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThumbNail", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ThumbNail
		{
			get
			{
				return this._ThumbNail;
			}
			set
			{
				if ((this._ThumbNail != value))
				{
					this.SendPropertyChanging();
					this._ThumbNail = value;
					this.SendPropertyChanged("ThumbNail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Type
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Checks for subscribers first, so an entity nobody listens to raises nothing. It is
		/// virtual so a derived class can intercept every change notice.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new args on every call because they carry the property name, unlike the shared
		/// empty args used for PropertyChanging.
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
