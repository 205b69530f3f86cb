/*
 * Maps one row of dbo.PortalRequest to a LINQ to SQL entity with no associations, so every column,
 * including PortalId and the two lookup ids, is a plain value field behind a property. Each setter
 * skips equal values. Otherwise it raises PropertyChanging, stores the value and raises
 * PropertyChanged with its own name, which lets a change tracker record original values before an
 * edit. The key is produced by the database and read back on insert. The creation and modification
 * audit columns are ordinary fields, set only through their properties.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Zalronia.Core;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PortalRequest")]
	public class PortalRequest : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every setter sends this same empty-name instance, so listeners cannot tell from it which
		/// property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private long _PortalId;
		
		private int _PortalRequestType;
		
		private string _Values;
		
		private long _ZalroniaLookupId;
		
		private long _PortalLookupId;
		
		private System.Nullable<System.DateTime> _CompletedDate;
		
		private bool _Accepted;
		
		private string _Notes;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// With no EntityRef fields there is nothing to initialise, so every value starts at its
		/// type default (0, false or null).
		/// </summary>
		public PortalRequest()
		{
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the database assigns Id when the row is
		/// inserted and LINQ to SQL copies it back into this property after SubmitChanges. Before
		/// that the property reads 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="bigint NOT NULL", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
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
		/// PortalId is a plain column with no reference guard, so changing it never throws and
		/// nothing here checks it against another table.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public long PortalId
		{
			get
			{
				return this._PortalId;
			}
			set
			{
				if ((this._PortalId != value))
				{
					this.SendPropertyChanging();
					this._PortalId = value;
					this.SendPropertyChanged("PortalId");
				}
			}
		}
		
		/// <summary>
		/// Stored as a bare int. The setter accepts any value, so what each number means is decided
		/// outside this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalRequestType", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int PortalRequestType
		{
			get
			{
				return this._PortalRequestType;
			}
			set
			{
				if ((this._PortalRequestType != value))
				{
					this.SendPropertyChanging();
					this._PortalRequestType = value;
					this.SendPropertyChanged("PortalRequestType");
				}
			}
		}
		
		/// <summary>
		/// Values, Notes, CreatedBy and LastModifiedBy are mapped with CanBeNull=false but start as
		/// null, so they need values before insert. nvarchar(MAX) sets no length limit on them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Values", DbType="nvarchar(MAX)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Values
		{
			get
			{
				return this._Values;
			}
			set
			{
				if ((this._Values != value))
				{
					this.SendPropertyChanging();
					this._Values = value;
					this.SendPropertyChanged("Values");
				}
			}
		}
		
		/// <summary>
		/// ZalroniaLookupId and PortalLookupId are plain bigint values with no association mapped
		/// here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZalroniaLookupId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public long ZalroniaLookupId
		{
			get
			{
				return this._ZalroniaLookupId;
			}
			set
			{
				if ((this._ZalroniaLookupId != value))
				{
					this.SendPropertyChanging();
					this._ZalroniaLookupId = value;
					this.SendPropertyChanged("ZalroniaLookupId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalLookupId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public long PortalLookupId
		{
			get
			{
				return this._PortalLookupId;
			}
			set
			{
				if ((this._PortalLookupId != value))
				{
					this.SendPropertyChanging();
					this._PortalLookupId = value;
					this.SendPropertyChanged("PortalLookupId");
				}
			}
		}
		
		/// <summary>
		/// The != on Nullable&lt;DateTime&gt; treats null and a date as different and two nulls as
		/// equal, so clearing an already empty CompletedDate raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CompletedDate
		{
			get
			{
				return this._CompletedDate;
			}
			set
			{
				if ((this._CompletedDate != value))
				{
					this.SendPropertyChanging();
					this._CompletedDate = value;
					this.SendPropertyChanged("CompletedDate");
				}
			}
		}
		
		/// <summary>
		/// Accepted and Deleted are separate flags. A new object has both false, matching the bit
		/// DEFAULT 0 column description.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Accepted", DbType="bit DEFAULT 0", UpdateCheck=UpdateCheck.Never)]
		public bool Accepted
		{
			get
			{
				return this._Accepted;
			}
			set
			{
				if ((this._Accepted != value))
				{
					this.SendPropertyChanging();
					this._Accepted = value;
					this.SendPropertyChanged("Accepted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="nvarchar(MAX)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="bit DEFAULT 0", UpdateCheck=UpdateCheck.Never)]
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
		/// Created and LastModified start null and map to nullable datetime columns. SQL Server
		/// datetime starts in 1753, so a value such as DateTime.MinValue cannot be stored there.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="nvarchar(max)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="nvarchar(max)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called by every setter before the field is written, always with the shared empty-name
		/// arguments.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Called after the write with the literal name from the setter, for example
		/// "CompletedDate", so bindings can refresh just that property.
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
#pragma warning restore 1591
