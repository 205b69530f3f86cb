/*
 * Maps one row of dbo.ContainerMovement as a flat record with no object references. ContainerId,
 * AccountId and AddressId are plain integers, and account, address and location also appear as
 * stored text. Each setter compares with the current field, raises PropertyChanging, writes, then
 * raises PropertyChanged with the property name; a LINQ to SQL DataContext needs this to detect
 * and save edits. Nothing here fills Created, CreatedBy, LastModified or LastModifiedBy, so
 * callers must set them.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ContainerMovement")]
	public partial class ContainerMovement : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Allocated once for the class and reused on every PropertyChanging event, since that
		/// event never names the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _AccountId;
		
		private string _AccountName;
		
		private int _AddressId;
		
		private string _AddressName;
		
		private string _Comment;
		
		private int _ContainerId;
		
		private System.DateTime _Date;
		
		private string _Direction;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Location;
		
		private string _ModuleType;
		
		private System.Nullable<long> _SkipOrderId;
		
		private string _TicketNo;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// The constructor sets nothing. Value columns start at 0, false or DateTime.MinValue and
		/// strings at null until they are assigned or loaded.
		/// </summary>
		public ContainerMovement()
		{
		}
		
		/// <summary>
		/// Filled in by the database identity on insert and read back because of AutoSync.OnInsert;
		/// before insert it is 0.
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
		
		/// <summary>
		/// AccountId is NOT NULL and a plain int, so an unset value goes to the database as 0, not
		/// as NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AccountId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountName
		{
			get
			{
				return this._AccountName;
			}
			set
			{
				if ((this._AccountName != value))
				{
					this.SendPropertyChanging();
					this._AccountName = value;
					this.SendPropertyChanged("AccountName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AddressId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressName
		{
			get
			{
				return this._AddressName;
			}
			set
			{
				if ((this._AddressName != value))
				{
					this.SendPropertyChanging();
					this._AddressName = value;
					this.SendPropertyChanged("AddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Comment", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Comment
		{
			get
			{
				return this._Comment;
			}
			set
			{
				// For strings, != compares contents, so assigning an equal but separate string
				// raises no events.
				if ((this._Comment != value))
				{
					this.SendPropertyChanging();
					this._Comment = value;
					this.SendPropertyChanged("Comment");
				}
			}
		}
		
		/// <summary>
		/// ContainerId is only a number here; there is no association to Container. Setting it
		/// neither loads nor checks a Container row, and no collection is updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ContainerId
		{
			get
			{
				return this._ContainerId;
			}
			set
			{
				if ((this._ContainerId != value))
				{
					this.SendPropertyChanging();
					this._ContainerId = value;
					this.SendPropertyChanged("ContainerId");
				}
			}
		}
		
		/// <summary>
		/// Date is NOT NULL, and its unset value is DateTime.MinValue, which lies below the range
		/// of the SQL Server datetime type. It needs a real value before the row is inserted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Direction", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Direction
		{
			get
			{
				return this._Direction;
			}
			set
			{
				if ((this._Direction != value))
				{
					this.SendPropertyChanging();
					this._Direction = value;
					this.SendPropertyChanged("Direction");
				}
			}
		}
		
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
		/// Location here is a text column, unlike the Location reference on Container.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Location", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Location
		{
			get
			{
				return this._Location;
			}
			set
			{
				if ((this._Location != value))
				{
					this.SendPropertyChanging();
					this._Location = value;
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModuleType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ModuleType
		{
			get
			{
				return this._ModuleType;
			}
			set
			{
				if ((this._ModuleType != value))
				{
					this.SendPropertyChanging();
					this._ModuleType = value;
					this.SendPropertyChanged("ModuleType");
				}
			}
		}
		
		/// <summary>
		/// Maps to BigInt, hence long. Null means the column holds NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderId
		{
			get
			{
				return this._SkipOrderId;
			}
			set
			{
				// Nullable comparison treats null and any value as different, so switching from
				// null to 0 counts as a change and raises both events.
				if ((this._SkipOrderId != value))
				{
					this.SendPropertyChanging();
					this._SkipOrderId = value;
					this.SendPropertyChanged("SkipOrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketNo
		{
			get
			{
				return this._TicketNo;
			}
			set
			{
				if ((this._TicketNo != value))
				{
					this.SendPropertyChanging();
					this._TicketNo = value;
					this.SendPropertyChanged("TicketNo");
				}
			}
		}
		
		/// <summary>
		/// Created follows the same NOT NULL datetime rule as Date and LastModified, and nothing in
		/// this class sets it.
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
				// Handlers run synchronously inside the setter. If one throws, the exception
				// leaves the setter before the field is written, so the old value stays.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object carries the name passed by the setter. Those names are string
				// literals that must match the property names for listeners to act on them.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
