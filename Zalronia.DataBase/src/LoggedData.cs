/*
 * Maps one dbo.LoggedData row to an object that LINQ to SQL can query, insert and update. Each
 * column sits in a private field behind a property. The setter returns early when the value is
 * unchanged; otherwise it raises PropertyChanging, stores the value, then raises PropertyChanged
 * with the property's name. No property refers to another entity: AccountId and AddressId are bare
 * nullable integers, so nothing here checks them against other tables. Every column has update
 * checks turned off, so an update finds its row by Id alone and does not compare the old column
 * values.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.LoggedData")]
	public partial class LoggedData : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance serves every object and every change. The changing event therefore always
		/// carries an empty property name, never the member being changed.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Assigned by the database as an identity and read back after insert. Any value set before
		/// insert is not the one stored.
		/// </summary>
		private int _Id;
		
		private string _Action;
		
		/// <summary>
		/// Nullable, so a record may have no action time. Null is stored as a database NULL.
		/// </summary>
		private System.Nullable<System.DateTime> _ActionDate;
		
		private bool _Deleted;
		
		/// <summary>
		/// A plain int in a NOT NULL column. If never set it is saved as 0, and nothing here limits
		/// its range.
		/// </summary>
		private int _LoggedType;
		
		/// <summary>
		/// Held as text rather than a number, so any identifier string is stored exactly as given,
		/// including null.
		/// </summary>
		private string _LookupId;
		
		private string _Reason;
		
		private string _User;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private string _ZalroniaVersion;
		
		/// <summary>
		/// Does no work. Strings start as null, the bool as false, LoggedType as 0 and the nullable
		/// values as null.
		/// </summary>
		public LoggedData()
		{
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Action", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Action
		{
			get
			{
				return this._Action;
			}
			set
			{
				if ((this._Action != value))
				{
					this.SendPropertyChanging();
					this._Action = value;
					this.SendPropertyChanged("Action");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActionDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ActionDate
		{
			get
			{
				return this._ActionDate;
			}
			set
			{
				// Nullable comparison: null to null raises no events, while a date to null, or
				// null to a date, raises both.
				if ((this._ActionDate != value))
				{
					this.SendPropertyChanging();
					this._ActionDate = value;
					this.SendPropertyChanged("ActionDate");
				}
			}
		}
		
		/// <summary>
		/// Stored only as a flag. No code here hides or filters rows where it is true.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoggedType", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int LoggedType
		{
			get
			{
				return this._LoggedType;
			}
			set
			{
				if ((this._LoggedType != value))
				{
					this.SendPropertyChanging();
					this._LoggedType = value;
					this.SendPropertyChanged("LoggedType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookupId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LookupId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reason
		{
			get
			{
				return this._Reason;
			}
			set
			{
				if ((this._Reason != value))
				{
					this.SendPropertyChanging();
					this._Reason = value;
					this.SendPropertyChanged("Reason");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string User
		{
			get
			{
				return this._User;
			}
			set
			{
				// String comparison is ordinal and case-sensitive, so changing "abc" to "ABC"
				// raises both events. Assigning the same text again raises neither.
				if ((this._User != value))
				{
					this.SendPropertyChanging();
					this._User = value;
					this.SendPropertyChanged("User");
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
		/// Only a number is stored; no related entity is loaded or kept in step with it.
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
				if ((this._AccountId != value))
				{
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
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		/// <summary>
		/// Free text of any length. Nothing here formats or validates it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZalroniaVersion", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ZalroniaVersion
		{
			get
			{
				return this._ZalroniaVersion;
			}
			set
			{
				if ((this._ZalroniaVersion != value))
				{
					this.SendPropertyChanging();
					this._ZalroniaVersion = value;
					this.SendPropertyChanged("ZalroniaVersion");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a derived class can add work. Every setter calls it before the field is
		/// overwritten.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new event arguments on each call so that the listener receives the exact property
		/// name.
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
