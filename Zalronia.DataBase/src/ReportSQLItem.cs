/*
 * Maps rows of dbo.ReportSQLItem for LINQ to SQL. Each row describes one entry of a SQL-based
 * report definition: names, table, aggregate, sorting, type, format, a filter text, and flags for
 * use in the select list and for soft deletion. An item may belong to a ReportSQLHeader. That link
 * is held twice, as the raw ReportSQLHeaderId key and as the ReportSQLHeader reference, and the
 * two setters keep them in step. Once the reference has been loaded or assigned, the key can only
 * change through the reference. Every setter raises PropertyChanging and PropertyChanged only when
 * the value really differs.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ReportSQLItem")]
	public class ReportSQLItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by all instances: the changing event never names the property, only that this
		/// object is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Foreign key to ReportSQLHeader.Id; null means the item belongs to no header.
		/// </summary>
		private System.Nullable<int> _ReportSQLHeaderId;
		
		private string _Name;
		
		private string _DBName;
		
		private string _Table;
		
		private string _TableUIName;
		
		private string _TableCode;
		
		private string _Aggregate;
		
		private string _Sorting;
		
		private string _Type;
		
		private string _PopSearch;
		
		private string _Format;
		
		private string _FormatValue;
		
		private bool _UseInSelect;
		
		private string _Where;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private string _DatabaseType;
		
		/// <summary>
		/// Lazily tracked link to the owning header; it stays unloaded and unassigned until the
		/// reference is read from the database or set through ReportSQLHeader.
		/// </summary>
		private EntityRef<ReportSQLHeader> _ReportSQLHeader;

		public ReportSQLItem()
		{
			// Starts the reference empty, so HasLoadedOrAssignedValue is false and the key setter
			// may still be used directly on a new item.
			this._ReportSQLHeader = default(EntityRef<ReportSQLHeader>);
		}
		
		/// <summary>
		/// The identity is produced by the database on insert and copied back into _Id by
		/// AutoSync.OnInsert; no column takes part in update concurrency checks.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReportSQLHeaderId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ReportSQLHeaderId
		{
			get
			{
				return this._ReportSQLHeaderId;
			}
			set
			{
				// Nullable comparison: null to null is no change; null to 5, or 5 to null, is a
				// change.
				if ((this._ReportSQLHeaderId != value))
				{
					// Once the header reference holds a loaded or assigned value, changing the key
					// alone would make the two disagree. The setter throws instead, so a loaded
					// item must move by assigning ReportSQLHeader.
					if (this._ReportSQLHeader.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ReportSQLHeaderId = value;
					this.SendPropertyChanged("ReportSQLHeaderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DBName", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
		public string DBName
		{
			get
			{
				return this._DBName;
			}
			set
			{
				if ((this._DBName != value))
				{
					this.SendPropertyChanging();
					this._DBName = value;
					this.SendPropertyChanged("DBName");
				}
			}
		}
		
		/// <summary>
		/// Table is a T-SQL keyword, so the column name is bracketed to be usable as an identifier
		/// in generated SQL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Table]", Storage="_Table", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
		public string Table
		{
			get
			{
				return this._Table;
			}
			set
			{
				if ((this._Table != value))
				{
					this.SendPropertyChanging();
					this._Table = value;
					this.SendPropertyChanged("Table");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TableUIName", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
		public string TableUIName
		{
			get
			{
				return this._TableUIName;
			}
			set
			{
				if ((this._TableUIName != value))
				{
					this.SendPropertyChanging();
					this._TableUIName = value;
					this.SendPropertyChanged("TableUIName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TableCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string TableCode
		{
			get
			{
				return this._TableCode;
			}
			set
			{
				if ((this._TableCode != value))
				{
					this.SendPropertyChanging();
					this._TableCode = value;
					this.SendPropertyChanged("TableCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Aggregate", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Aggregate
		{
			get
			{
				return this._Aggregate;
			}
			set
			{
				if ((this._Aggregate != value))
				{
					this.SendPropertyChanging();
					this._Aggregate = value;
					this.SendPropertyChanged("Aggregate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sorting", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Sorting
		{
			get
			{
				return this._Sorting;
			}
			set
			{
				if ((this._Sorting != value))
				{
					this.SendPropertyChanging();
					this._Sorting = value;
					this.SendPropertyChanged("Sorting");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Type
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PopSearch", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string PopSearch
		{
			get
			{
				return this._PopSearch;
			}
			set
			{
				if ((this._PopSearch != value))
				{
					this.SendPropertyChanging();
					this._PopSearch = value;
					this.SendPropertyChanged("PopSearch");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Format", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Format
		{
			get
			{
				return this._Format;
			}
			set
			{
				if ((this._Format != value))
				{
					this.SendPropertyChanging();
					this._Format = value;
					this.SendPropertyChanged("Format");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FormatValue", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string FormatValue
		{
			get
			{
				return this._FormatValue;
			}
			set
			{
				if ((this._FormatValue != value))
				{
					this.SendPropertyChanging();
					this._FormatValue = value;
					this.SendPropertyChanged("FormatValue");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL bit; a new item has false until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseInSelect", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UseInSelect
		{
			get
			{
				return this._UseInSelect;
			}
			set
			{
				if ((this._UseInSelect != value))
				{
					this.SendPropertyChanging();
					this._UseInSelect = value;
					this.SendPropertyChanged("UseInSelect");
				}
			}
		}
		
		/// <summary>
		/// Where is bracketed for the same keyword reason as Table. The column is NVarChar(MAX), so
		/// unlike the other text columns it has no fixed length.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Where]", Storage="_Where", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Where
		{
			get
			{
				return this._Where;
			}
			set
			{
				if ((this._Where != value))
				{
					this.SendPropertyChanging();
					this._Where = value;
					this.SendPropertyChanged("Where");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// NOT NULL bit; a new item reads as false until set.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DatabaseType", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string DatabaseType
		{
			get
			{
				return this._DatabaseType;
			}
			set
			{
				if ((this._DatabaseType != value))
				{
					this.SendPropertyChanging();
					this._DatabaseType = value;
					this.SendPropertyChanged("DatabaseType");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this side as holding the key: ReportSQLHeaderId on this row points at
		/// the header's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ReportSQLHeader_ReportSQLItem", Storage="_ReportSQLHeader", ThisKey="ReportSQLHeaderId", OtherKey="Id", IsForeignKey=true)]
		public ReportSQLHeader ReportSQLHeader
		{
			get
			{
				return this._ReportSQLHeader.Entity;
			}
			set
			{
				// The old header is captured before anything changes so the item can be taken out
				// of that header's collection.
				ReportSQLHeader previousValue = this._ReportSQLHeader.Entity;
				// Runs when the header differs, or when the reference has never been loaded or
				// assigned. The second case lets the first assignment go through even when the
				// value matches, including null on a fresh item, so the reference becomes
				// assigned.
				if (((previousValue != value) 
							|| (this._ReportSQLHeader.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so if Remove reenters this
						// setter with null it finds null already stored and the reference
						// assigned, and does nothing more.
						this._ReportSQLHeader.Entity = null;
						previousValue.ReportSQLItems.Remove(this);
					}
					this._ReportSQLHeader.Entity = value;
					if ((value != null))
					{
						// Adding to the new header's collection keeps both sides of the link
						// agreeing. The key is then written to the field directly, because the
						// ReportSQLHeaderId setter would throw now that the reference is assigned.
						value.ReportSQLItems.Add(this);
						// Example: moving an item from the header with Id 5 to the one with Id 7
						// removes it from header 5's ReportSQLItems, adds it to header 7's, and
						// sets the key to 7.
						this._ReportSQLHeaderId = value.Id;
					}
					else
					{
						// Setting the header to null detaches the item and clears the key to null,
						// so no header owns it.
						this._ReportSQLHeaderId = default(Nullable<int>);
					}
					// One changing event before the move and one changed event after it cover both
					// the reference and the key, which has no event of its own here.
					this.SendPropertyChanged("ReportSQLHeader");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Sent before each write so that listeners can capture the item's state before it
				// changes.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Carries the name of the property just changed, for example "ReportSQLHeader"
				// after a move between headers.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
