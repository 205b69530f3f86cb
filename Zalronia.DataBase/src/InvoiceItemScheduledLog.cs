/*
 * Maps one row of dbo.InvoiceItemScheduledLog for LINQ to SQL: a database-assigned key, the
 * invoice item id it refers to, and nullable date, round-type and creator columns. Unlike the
 * other tables here, only Id carries UpdateCheck.Never. Every other column keeps the library
 * default of UpdateCheck.Always, so when a changed log row is submitted, its originally read
 * values for those columns are compared in the UPDATE. A row altered elsewhere since it was read
 * then raises a change conflict instead of being overwritten. Setters raise PropertyChanging and
 * PropertyChanged only when the value really changes.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.InvoiceItemScheduledLog")]
	public partial class InvoiceItemScheduledLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared event args with an empty name are reused for every change notification; they say
		/// that the row is changing but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// This is a plain BigInt column with no association, so setting it neither loads nor
		/// checks a matching row.
		/// </summary>
		private long _InvoiceItemId;
		
		private System.Nullable<System.DateTime> _Date;
		
		private System.Nullable<int> _RoundTypeId;
		
		private string _RoundTypeCode;
		
		private string _RoundTypeDesc;
		
		private string _RoundTemplateName;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public InvoiceItemScheduledLog()
		{
		}
		
		/// <summary>
		/// The database fills this in on insert and it is synced back into _Id, so it stays 0 on a
		/// new object until SubmitChanges inserts it.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceItemId", DbType="BigInt NOT NULL")]
		public long InvoiceItemId
		{
			get
			{
				return this._InvoiceItemId;
			}
			set
			{
				if ((this._InvoiceItemId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceItemId = value;
					this.SendPropertyChanged("InvoiceItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime")]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				// This is a lifted nullable comparison: null against null counts as equal and
				// raises nothing, while null against a date, or a date against null, counts as a
				// change.
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTypeId", DbType="Int")]
		public System.Nullable<int> RoundTypeId
		{
			get
			{
				return this._RoundTypeId;
			}
			set
			{
				if ((this._RoundTypeId != value))
				{
					this.SendPropertyChanging();
					this._RoundTypeId = value;
					this.SendPropertyChanged("RoundTypeId");
				}
			}
		}
		
		/// <summary>
		/// The column holds at most 50 characters; the setter does not check the length, which only
		/// the database column limits.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTypeCode", DbType="NVarChar(50)")]
		public string RoundTypeCode
		{
			get
			{
				return this._RoundTypeCode;
			}
			set
			{
				if ((this._RoundTypeCode != value))
				{
					this.SendPropertyChanging();
					this._RoundTypeCode = value;
					this.SendPropertyChanged("RoundTypeCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTypeDesc", DbType="NVarChar(250)")]
		public string RoundTypeDesc
		{
			get
			{
				return this._RoundTypeDesc;
			}
			set
			{
				if ((this._RoundTypeDesc != value))
				{
					this.SendPropertyChanging();
					this._RoundTypeDesc = value;
					this.SendPropertyChanged("RoundTypeDesc");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTemplateName", DbType="NVarChar(250)")]
		public string RoundTemplateName
		{
			get
			{
				return this._RoundTemplateName;
			}
			set
			{
				if ((this._RoundTemplateName != value))
				{
					this.SendPropertyChanging();
					this._RoundTemplateName = value;
					this.SendPropertyChanged("RoundTemplateName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)")]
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
	}
}
