/*
 * Maps rows of dbo.AccountSyncConflict to a LINQ to SQL entity; each row holds an AccountNo, an
 * optional CompanyId, a supplier flag, and timestamps with user names. Nothing here ties these
 * values together: every property is an independent column whose setter raises PropertyChanging,
 * writes its backing field and raises PropertyChanged, and the data context turns the tracked
 * changes into an UPDATE on SubmitChanges. Because every column has UpdateCheck.Never, two
 * contexts editing the same row both succeed, and the later submit overwrites the earlier values.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AccountSyncConflict")]
	public partial class AccountSyncConflict : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared across all instances; the empty name reports a pending change without naming the
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _AccountNo;
		
		private System.Nullable<int> _CompanyId;
		
		private bool _Deleted;
		
		private bool _IsSupplierRecord;
		
		private System.Nullable<System.DateTime> _Resolved;
		
		private string _ResolvedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _LastSyncFail;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public AccountSyncConflict()
		{
		}
		
		/// <summary>
		/// The database fills in Id on insert and the value is copied back after submit; because
		/// the column is generated, any value set on a new object is not the one that gets stored.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountNo
		{
			get
			{
				return this._AccountNo;
			}
			set
			{
				if ((this._AccountNo != value))
				{
					this.SendPropertyChanging();
					this._AccountNo = value;
					this.SendPropertyChanged("AccountNo");
				}
			}
		}
		
		/// <summary>
		/// CompanyId is a plain nullable Int column with no association, so setting it loads no
		/// related object and never throws the foreign-key exception that association keys can
		/// raise.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				// For Nullable<int>, != is false only when both sides are null or both hold the
				// same number, so changing 5 to 5 is a no-op while changing null to 0 raises both
				// events.
				if ((this._CompanyId != value))
				{
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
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
		
		/// <summary>
		/// Bit NOT NULL, so a new object saves false unless it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsSupplierRecord", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsSupplierRecord
		{
			get
			{
				return this._IsSupplierRecord;
			}
			set
			{
				if ((this._IsSupplierRecord != value))
				{
					this.SendPropertyChanging();
					this._IsSupplierRecord = value;
					this.SendPropertyChanged("IsSupplierRecord");
				}
			}
		}
		
		/// <summary>
		/// Resolved, LastModified, LastSyncFail and Created are nullable DateTime columns: null
		/// saves as NULL, and a set value must fall inside SQL Server's datetime range of 1753 to
		/// 9999 or the submit fails.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Resolved", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Resolved
		{
			get
			{
				return this._Resolved;
			}
			set
			{
				if ((this._Resolved != value))
				{
					this.SendPropertyChanging();
					this._Resolved = value;
					this.SendPropertyChanged("Resolved");
				}
			}
		}
		
		/// <summary>
		/// ResolvedBy is independent of Resolved, so setting one leaves the other untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResolvedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ResolvedBy
		{
			get
			{
				return this._ResolvedBy;
			}
			set
			{
				if ((this._ResolvedBy != value))
				{
					this.SendPropertyChanging();
					this._ResolvedBy = value;
					this.SendPropertyChanged("ResolvedBy");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastSyncFail", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastSyncFail
		{
			get
			{
				return this._LastSyncFail;
			}
			set
			{
				if ((this._LastSyncFail != value))
				{
					this.SendPropertyChanging();
					this._LastSyncFail = value;
					this.SendPropertyChanged("LastSyncFail");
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before each field write so the tracker can capture the original values of a row
		/// it has not yet seen change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write, with the exact property name that the setter passes in.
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
