/*
 * Maps one row of dbo.PBWRunTracker for LINQ to SQL. Each row holds a run's start, up-to and
 * completion dates, a period number, audit stamps, a soft-delete flag and a collection of
 * PBWRunTrackerItem rows. Column setters skip equal values and raise changing before and changed
 * after each write, which the tracking DataContext relies on. The constructor builds the items
 * collection with attach and detach callbacks. Adding or removing an item therefore sets or clears
 * that item's PBWRunTracker reference, and through it the item's PBWRunTrackerId.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PBWRunTracker")]
	public partial class PBWRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One args object is reused for every changing notice, and it names no property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Completed;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _StartDate;
		
		private int _TimePeriod;
		
		private System.Nullable<System.DateTime> _UpToDate;
		
		/// <summary>
		/// This collection holds the items whose PBWRunTrackerId matches this tracker's Id. It is
		/// created once in the constructor and is never replaced.
		/// </summary>
		private EntitySet<PBWRunTrackerItem> _PBWRunTrackerItems;
		
		public PBWRunTracker()
		{
			// Binding the callbacks here means every Add or Remove on the set, including those
			// made by Assign, runs attach or detach for that item.
			this._PBWRunTrackerItems = new EntitySet<PBWRunTrackerItem>(new Action<PBWRunTrackerItem>(this.attach_PBWRunTrackerItems), new Action<PBWRunTrackerItem>(this.detach_PBWRunTrackerItems));
		}
		
		/// <summary>
		/// Id is generated by the database identity and read back on insert. Until then it is 0,
		/// and items attached before insert copy that 0 as their key.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Completed", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Completed
		{
			get
			{
				return this._Completed;
			}
			set
			{
				// An unset nullable date compares unequal to any real date, so the first real
				// value always raises both events.
				if ((this._Completed != value))
				{
					this.SendPropertyChanging();
					this._Completed = value;
					this.SendPropertyChanged("Completed");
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
				// String inequality compares by value, so an equal string raises nothing, while
				// null and an empty string count as different.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> StartDate
		{
			get
			{
				return this._StartDate;
			}
			set
			{
				if ((this._StartDate != value))
				{
					this.SendPropertyChanging();
					this._StartDate = value;
					this.SendPropertyChanged("StartDate");
				}
			}
		}
		
		/// <summary>
		/// TimePeriod is a non-nullable column, so a new object starts at 0 rather than null. The
		/// code puts no range on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimePeriod", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int TimePeriod
		{
			get
			{
				return this._TimePeriod;
			}
			set
			{
				if ((this._TimePeriod != value))
				{
					this.SendPropertyChanging();
					this._TimePeriod = value;
					this.SendPropertyChanged("TimePeriod");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpToDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> UpToDate
		{
			get
			{
				return this._UpToDate;
			}
			set
			{
				if ((this._UpToDate != value))
				{
					this.SendPropertyChanging();
					this._UpToDate = value;
					this.SendPropertyChanged("UpToDate");
				}
			}
		}
		
		/// <summary>
		/// This is the one-to-many side, matching this Id to each item's PBWRunTrackerId. It is not
		/// the foreign key side, so there is no key column here to keep in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PBWRunTracker_PBWRunTrackerItem", Storage="_PBWRunTrackerItems", ThisKey="Id", OtherKey="PBWRunTrackerId")]
		public EntitySet<PBWRunTrackerItem> PBWRunTrackerItems
		{
			get
			{
				return this._PBWRunTrackerItems;
			}
			set
			{
				// Assign replaces the whole contents of the existing set rather than swapping the
				// set object, so the attach and detach callbacks keep firing for each item moved.
				this._PBWRunTrackerItems.Assign(value);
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
		/// Runs when an item joins the set. It raises changing on the tracker, then points the item
		/// at this tracker, and the item's setter copies this Id into its PBWRunTrackerId.
		/// </summary>
		private void attach_PBWRunTrackerItems(PBWRunTrackerItem entity)
		{
			this.SendPropertyChanging();
			// The item's PBWRunTracker setter never touches this collection, so this call cannot
			// loop back into attach.
			entity.PBWRunTracker = this;
		}
		
		/// <summary>
		/// Runs when an item leaves the set. It raises changing and then clears the item's
		/// reference, which also resets the item's PBWRunTrackerId to null.
		/// </summary>
		private void detach_PBWRunTrackerItems(PBWRunTrackerItem entity)
		{
			this.SendPropertyChanging();
			entity.PBWRunTracker = null;
		}
	}
}
