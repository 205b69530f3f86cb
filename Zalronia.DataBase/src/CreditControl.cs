/*
 * Maps rows of dbo.CreditControl to CreditControl objects for LINQ to SQL: an identity key,
 * nullable account and company links, audit stamps, a status string and a set of monetary figures
 * such as the credit limit and the ledger and operational balances. Columns declared NOT NULL use
 * plain decimal or bool fields, while nullable columns use Nullable types, so a database NULL
 * arrives as null rather than zero. Each setter raises PropertyChanging, stores the value, then
 * raises PropertyChanged, and only when the value actually differs. A DataContext relies on that
 * sequence to record original values and send updates for changed columns only.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CreditControl")]
	public partial class CreditControl : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every PropertyChanging call shares this instance, and it carries an empty name, so
		/// change-tracking listeners cannot tell from it which column is about to be altered.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _AccountId;
		
		private string _AccountNoLedger;
		
		/// <summary>
		/// Unlike the other amount fields this one is nullable, so a missing figure stays distinct
		/// from 0.00.
		/// </summary>
		private System.Nullable<decimal> _CannotInvoice;
		
		private decimal _Committed;
		
		private System.Nullable<int> _CompanyId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private decimal _CreditLimit;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastUpdated;
		
		private string _LastUpdatedBy;
		
		private decimal _NotAllocated;
		
		private decimal _NotInvoiced;
		
		private decimal _NotPosted;
		
		private decimal _OperationalBalance;
		
		private decimal _SalesLedgerBalance;
		
		private System.Nullable<System.DateTime> _SalesLedgerLastSync;
		
		private string _Status;
		
		private decimal _WorkInProgress;
		
		public CreditControl()
		{
		}
		
		/// <summary>
		/// The database assigns Id on insert and LINQ to SQL copies it back afterwards. Loading
		/// rows writes _Id directly through Storage without raising events. Because of
		/// UpdateCheck.Never here and on every other column, an UPDATE is issued without checking
		/// that column values are unchanged since the row was read.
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
				// Setting Id to its current value does nothing, which keeps unchanged entities out
				// of the change set.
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
				// The lifted != on int? treats two nulls as equal and null versus any number as
				// different, so clearing AccountId from 5 to null raises both events while null to
				// null raises none.
				if ((this._AccountId != value))
				{
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountNoLedger", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountNoLedger
		{
			get
			{
				return this._AccountNoLedger;
			}
			set
			{
				if ((this._AccountNoLedger != value))
				{
					this.SendPropertyChanging();
					this._AccountNoLedger = value;
					this.SendPropertyChanged("AccountNoLedger");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CannotInvoice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CannotInvoice
		{
			get
			{
				return this._CannotInvoice;
			}
			set
			{
				if ((this._CannotInvoice != value))
				{
					this.SendPropertyChanging();
					this._CannotInvoice = value;
					this.SendPropertyChanged("CannotInvoice");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL decimal column, so Committed is 0 in a new instance, and an insert writes that
		/// 0 unless the property is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Committed", DbType="Decimal(18,2) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal Committed
		{
			get
			{
				return this._Committed;
			}
			set
			{
				// Decimal != compares numeric value and ignores scale, so changing 10.5m to 10.50m
				// raises no events and is not seen as a change.
				if ((this._Committed != value))
				{
					this.SendPropertyChanging();
					this._Committed = value;
					this.SendPropertyChanged("Committed");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				// DateTime comparison looks only at ticks, so replacing a value with one of equal
				// ticks but another DateTimeKind raises no events and is not saved.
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
				// String != is an ordinal value comparison: "abc" to "ABC" counts as a change, and
				// null differs from an empty string.
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreditLimit", DbType="Decimal(18,2) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal CreditLimit
		{
			get
			{
				return this._CreditLimit;
			}
			set
			{
				if ((this._CreditLimit != value))
				{
					this.SendPropertyChanging();
					this._CreditLimit = value;
					this.SendPropertyChanged("CreditLimit");
				}
			}
		}
		
		/// <summary>
		/// Deleted is an ordinary stored flag; setting it only changes the column value and does
		/// not remove the row.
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
		
		/// <summary>
		/// LastUpdated and LastUpdatedBy are plain properties; nothing in this class fills them
		/// when other properties change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdated", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastUpdated
		{
			get
			{
				return this._LastUpdated;
			}
			set
			{
				if ((this._LastUpdated != value))
				{
					this.SendPropertyChanging();
					this._LastUpdated = value;
					this.SendPropertyChanged("LastUpdated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastUpdatedBy
		{
			get
			{
				return this._LastUpdatedBy;
			}
			set
			{
				if ((this._LastUpdatedBy != value))
				{
					this.SendPropertyChanging();
					this._LastUpdatedBy = value;
					this.SendPropertyChanged("LastUpdatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotAllocated", DbType="Decimal(18,2) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal NotAllocated
		{
			get
			{
				return this._NotAllocated;
			}
			set
			{
				if ((this._NotAllocated != value))
				{
					this.SendPropertyChanging();
					this._NotAllocated = value;
					this.SendPropertyChanged("NotAllocated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotInvoiced", DbType="Decimal(18,2) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal NotInvoiced
		{
			get
			{
				return this._NotInvoiced;
			}
			set
			{
				if ((this._NotInvoiced != value))
				{
					this.SendPropertyChanging();
					this._NotInvoiced = value;
					this.SendPropertyChanged("NotInvoiced");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotPosted", DbType="Decimal(18,2) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal NotPosted
		{
			get
			{
				return this._NotPosted;
			}
			set
			{
				if ((this._NotPosted != value))
				{
					this.SendPropertyChanging();
					this._NotPosted = value;
					this.SendPropertyChanged("NotPosted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OperationalBalance", DbType="Decimal(18,2) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal OperationalBalance
		{
			get
			{
				return this._OperationalBalance;
			}
			set
			{
				if ((this._OperationalBalance != value))
				{
					this.SendPropertyChanging();
					this._OperationalBalance = value;
					this.SendPropertyChanged("OperationalBalance");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesLedgerBalance", DbType="Decimal(18,2) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal SalesLedgerBalance
		{
			get
			{
				return this._SalesLedgerBalance;
			}
			set
			{
				if ((this._SalesLedgerBalance != value))
				{
					this.SendPropertyChanging();
					this._SalesLedgerBalance = value;
					this.SendPropertyChanged("SalesLedgerBalance");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesLedgerLastSync", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SalesLedgerLastSync
		{
			get
			{
				return this._SalesLedgerLastSync;
			}
			set
			{
				if ((this._SalesLedgerLastSync != value))
				{
					this.SendPropertyChanging();
					this._SalesLedgerLastSync = value;
					this.SendPropertyChanged("SalesLedgerLastSync");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkInProgress", DbType="Decimal(18,2) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public decimal WorkInProgress
		{
			get
			{
				return this._WorkInProgress;
			}
			set
			{
				if ((this._WorkInProgress != value))
				{
					this.SendPropertyChanging();
					this._WorkInProgress = value;
					this.SendPropertyChanged("WorkInProgress");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Runs before the field is written, which gives listeners such as a DataContext the chance
		/// to capture the old value. Called after assignment, the original would already be gone.
		/// With no handlers attached it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Each call makes a new args object naming the changed property, such as "CreditLimit", so
		/// bindings can refresh just that value. It is protected virtual, so a derived class can
		/// hook or replace the notification.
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
