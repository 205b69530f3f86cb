/*
 * Maps a row of dbo.JobAssociatedTicketNo for LINQ to SQL: a string value with a quantity,
 * creation details, three flags, a location type and three optional job ids. None of the job ids
 * is mapped as an association, so this class has no navigation properties, no foreign-key guards
 * and no attach or detach logic; each id is a plain number. Every column uses UpdateCheck.Never,
 * so a submitted update matches the row by Id alone. It then overwrites the changed columns even
 * if the row was changed elsewhere after it was read. Setters notify through PropertyChanging and
 * PropertyChanged only when the new value differs.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.JobAssociatedTicketNo")]
	public partial class JobAssociatedTicketNo : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One reused, empty-name args object serves every PropertyChanging event, so a listener
		/// cannot tell which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private bool _Location;
		
		private System.Nullable<int> _LocationType;
		
		private System.Nullable<long> _MaterialJobId;
		
		private System.Nullable<long> _MaterialJobItemId;
		
		private System.Nullable<decimal> _Qty;
		
		private string _Value;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<long> _SkipJobId;
		
		private bool _InternalRefName;
		
		public JobAssociatedTicketNo()
		{
		}
		
		/// <summary>
		/// This is a database identity: it reads 0 on a new object until insert, after which
		/// AutoSync.OnInsert copies the value back.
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
		
		/// <summary>
		/// Setting this flag only changes the Bit column; the row itself stays in the table.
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
		/// Location is a non-null bit while LocationType is a nullable int; the setters do not tie
		/// the two together, so either can be set without the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Location", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Location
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationType
		{
			get
			{
				return this._LocationType;
			}
			set
			{
				if ((this._LocationType != value))
				{
					this.SendPropertyChanging();
					this._LocationType = value;
					this.SendPropertyChanged("LocationType");
				}
			}
		}
		
		/// <summary>
		/// MaterialJobId, MaterialJobItemId and SkipJobId may all be null or all be set at once;
		/// nothing here requires exactly one of them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobId
		{
			get
			{
				return this._MaterialJobId;
			}
			set
			{
				if ((this._MaterialJobId != value))
				{
					this.SendPropertyChanging();
					this._MaterialJobId = value;
					this.SendPropertyChanged("MaterialJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobItemId
		{
			get
			{
				return this._MaterialJobItemId;
			}
			set
			{
				if ((this._MaterialJobItemId != value))
				{
					this.SendPropertyChanging();
					this._MaterialJobItemId = value;
					this.SendPropertyChanged("MaterialJobItemId");
				}
			}
		}
		
		/// <summary>
		/// The database type is Decimal(18,2): up to 16 digits before the point and 2 after, and
		/// null when no quantity is stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Qty
		{
			get
			{
				return this._Qty;
			}
			set
			{
				// This is a lifted comparison on decimal?: null against null is no change, and
				// 2.50 against 2.5 also counts as equal because decimal equality ignores trailing
				// zeros.
				if ((this._Qty != value))
				{
					this.SendPropertyChanging();
					this._Qty = value;
					this.SendPropertyChanged("Qty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				// Strings compare by value and case-sensitively, so changing "abc" to "ABC" raises
				// both events and marks the row changed.
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipJobId
		{
			get
			{
				return this._SkipJobId;
			}
			set
			{
				if ((this._SkipJobId != value))
				{
					this.SendPropertyChanging();
					this._SkipJobId = value;
					this.SendPropertyChanged("SkipJobId");
				}
			}
		}
		
		/// <summary>
		/// This is a non-null bit column like Deleted and Location; a new object starts false and
		/// is inserted as false unless it is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InternalRefName", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool InternalRefName
		{
			get
			{
				return this._InternalRefName;
			}
			set
			{
				if ((this._InternalRefName != value))
				{
					this.SendPropertyChanging();
					this._InternalRefName = value;
					this.SendPropertyChanged("InternalRefName");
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
