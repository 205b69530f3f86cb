/*
 * Maps one dbo.LoggedValue row to an object that LINQ to SQL can query, insert and update. The row
 * holds a field's old and new values as text, together with the table and row identifier they
 * belong to. Every setter skips unchanged values. Otherwise it raises PropertyChanging, stores the
 * value and raises PropertyChanged, so a tracking data context sees each change before and after
 * it happens. No column refers to another entity, and none takes part in update checks.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.LoggedValue")]
	public partial class LoggedValue : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every change on every instance, which means PropertyChanging always reports
		/// an empty property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Key of the row. The database generates it as an identity and syncs it back after insert.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Nullable, so a row may be saved with no creation time. Nothing here fills it in.
		/// </summary>
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Bit NOT NULL, so a new object is saved with false unless it is set. The class only
		/// stores the flag.
		/// </summary>
		private bool _Deleted;
		
		/// <summary>
		/// Together with Table and TableId, this locates the value that OldValue and NewValue
		/// describe. All three are stored as free text.
		/// </summary>
		private string _Field;
		
		private string _NewValue;
		
		private string _OldValue;
		
		private string _Table;
		
		private string _TableId;
		
		public LoggedValue()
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Field", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Field
		{
			get
			{
				return this._Field;
			}
			set
			{
				if ((this._Field != value))
				{
					this.SendPropertyChanging();
					this._Field = value;
					this.SendPropertyChanged("Field");
				}
			}
		}
		
		/// <summary>
		/// Values of any type are kept here as strings. Null and an empty string are distinct and
		/// compare as different.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewValue", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NewValue
		{
			get
			{
				return this._NewValue;
			}
			set
			{
				if ((this._NewValue != value))
				{
					this.SendPropertyChanging();
					this._NewValue = value;
					this.SendPropertyChanged("NewValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldValue", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OldValue
		{
			get
			{
				return this._OldValue;
			}
			set
			{
				if ((this._OldValue != value))
				{
					this.SendPropertyChanging();
					this._OldValue = value;
					this.SendPropertyChanged("OldValue");
				}
			}
		}
		
		/// <summary>
		/// The property name Table refers only to this column. The mapped table is always
		/// dbo.LoggedValue.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Table", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Text rather than a number, so keys of any form can be stored. No lookup against the
		/// named table happens here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TableId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TableId
		{
			get
			{
				return this._TableId;
			}
			set
			{
				if ((this._TableId != value))
				{
					this.SendPropertyChanging();
					this._TableId = value;
					this.SendPropertyChanged("TableId");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called first in every setter that changes a value, before the field is written.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called last in every setter that changes a value, after the field is written, with that
		/// property's name.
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
