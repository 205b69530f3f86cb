/*
 * Maps a row of dbo.DocRunTracker to a LINQ to SQL entity that is a child of an optional Outlet
 * and the parent of a collection of DutyofCare rows. The Outlet link pairs the nullable OutletId
 * key with an EntityRef and keeps the outlet's DocRunTrackers collection in step when it changes.
 * The DutyofCares EntitySet is built with attach and detach handlers, so adding or removing a
 * DutyofCare also points that row at this tracker or away from it. Plain columns hold the period,
 * the dates, the module type and the status, and every setter raises change events only when the
 * value differs.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DocRunTracker")]
	public partial class DocRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// Holds the child rows whose DocRunTrackerId matches this Id; the set is created in the
		/// constructor, so it is never null.
		/// </summary>
		private EntitySet<DutyofCare> _DutyofCares;
		
		private bool _Completed;
		
		private bool _Deleted;
		
		private System.DateTime _FromDate;
		
		private string _LastModifedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private int _ModuleTypeId;
		
		private char _PeriodType;
		
		private System.DateTime _RunDate;
		
		private System.DateTime _ToDate;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private string _UserStarted;
		
		public DocRunTracker()
		{
			this._Outlet = default(EntityRef<Outlet>);
			// The EntitySet calls attach_DutyofCares for each item added and detach_DutyofCares
			// for each item removed, which keeps the collection and each item's DocRunTracker
			// reference matched. The handlers are bound here so they exist before any load or add.
			this._DutyofCares = new EntitySet<DutyofCare>(new Action<DutyofCare>(this.attach_DutyofCares), new Action<DutyofCare>(this.detach_DutyofCares));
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
		
		/// <summary>
		/// Created is NOT NULL and non-nullable here. A new object holds DateTime.MinValue until it
		/// is set, a value below the earliest date the SQL DateTime type accepts.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OutletId
		{
			get
			{
				return this._OutletId;
			}
			set
			{
				if ((this._OutletId != value))
				{
					// Once the Outlet reference is loaded or assigned, a raw key change throws;
					// the Outlet property sets the key itself instead.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Completed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Completed
		{
			get
			{
				return this._Completed;
			}
			set
			{
				if ((this._Completed != value))
				{
					this.SendPropertyChanging();
					this._Completed = value;
					this.SendPropertyChanged("Completed");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromDate", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime FromDate
		{
			get
			{
				return this._FromDate;
			}
			set
			{
				if ((this._FromDate != value))
				{
					this.SendPropertyChanging();
					this._FromDate = value;
					this.SendPropertyChanged("FromDate");
				}
			}
		}
		
		/// <summary>
		/// LastModifedBy is spelled this way in the field, the Storage name, the property and the
		/// change notification alike, and these must agree for the mapping to bind.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifedBy
		{
			get
			{
				return this._LastModifedBy;
			}
			set
			{
				if ((this._LastModifedBy != value))
				{
					this.SendPropertyChanging();
					this._LastModifedBy = value;
					this.SendPropertyChanged("LastModifedBy");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModuleTypeId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ModuleTypeId
		{
			get
			{
				return this._ModuleTypeId;
			}
			set
			{
				if ((this._ModuleTypeId != value))
				{
					this.SendPropertyChanging();
					this._ModuleTypeId = value;
					this.SendPropertyChanged("ModuleTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PeriodType", DbType="NVarChar(MAX) NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public char PeriodType
		{
			get
			{
				return this._PeriodType;
			}
			set
			{
				if ((this._PeriodType != value))
				{
					this.SendPropertyChanging();
					this._PeriodType = value;
					this.SendPropertyChanged("PeriodType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RunDate", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime RunDate
		{
			get
			{
				return this._RunDate;
			}
			set
			{
				if ((this._RunDate != value))
				{
					this.SendPropertyChanging();
					this._RunDate = value;
					this.SendPropertyChanged("RunDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToDate", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime ToDate
		{
			get
			{
				return this._ToDate;
			}
			set
			{
				if ((this._ToDate != value))
				{
					this.SendPropertyChanging();
					this._ToDate = value;
					this.SendPropertyChanged("ToDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserStarted", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UserStarted
		{
			get
			{
				return this._UserStarted;
			}
			set
			{
				if ((this._UserStarted != value))
				{
					this.SendPropertyChanging();
					this._UserStarted = value;
					this.SendPropertyChanged("UserStarted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_DocRunTracker", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The body runs when the outlet changes or when the reference has nothing loaded
				// or assigned yet, so a first assignment of null still clears OutletId.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// For the old outlet, the reference is cleared before this tracker is removed
					// from its DocRunTrackers, so a callback into this setter with null finds
					// nothing to do.
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.DocRunTrackers.Remove(this);
					}
					this._Outlet.Entity = value;
					// For the new outlet, this tracker joins its DocRunTrackers and OutletId takes
					// its Id, so outlet 3 gives OutletId 3; null resets OutletId to null.
					if ((value != null))
					{
						value.DocRunTrackers.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// This is the parent side of the DutyofCare link: this row holds no key for it, and the
		/// children carry DocRunTrackerId pointing at Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DocRunTracker_DutyofCare", Storage="_DutyofCares", ThisKey="Id", OtherKey="DocRunTrackerId")]
		public EntitySet<DutyofCare> DutyofCares
		{
			get
			{
				return this._DutyofCares;
			}
			set
			{
				// Assign replaces the set's contents with the given items, running detach for
				// removed rows and attach for added ones, rather than swapping the EntitySet
				// instance.
				this._DutyofCares.Assign(value);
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
		
		/// <summary>
		/// The EntitySet calls this when a DutyofCare is added; it raises this object's
		/// PropertyChanging, then points the item's DocRunTracker at this tracker.
		/// </summary>
		private void attach_DutyofCares(DutyofCare entity)
		{
			this.SendPropertyChanging();
			entity.DocRunTracker = this;
		}
		
		/// <summary>
		/// Called on removal; the item's DocRunTracker is set to null so it no longer refers to
		/// this tracker.
		/// </summary>
		private void detach_DutyofCares(DutyofCare entity)
		{
			this.SendPropertyChanging();
			entity.DocRunTracker = null;
		}
	}
}
