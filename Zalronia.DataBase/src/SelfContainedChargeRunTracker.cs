/*
 * Maps a dbo.SelfContainedChargeRunTracker row for LINQ to SQL. It has an identity Id, Completed
 * and Deleted flags, creation and modification stamps, a frequency type, an UpToDate date, and the
 * set of SelfContainedChargeItem rows that point to it. The set is an EntitySet wired to attach
 * and detach callbacks. Adding an item to it sets that item's SelfContainedChargeRunTracker, and
 * with it the item's key, to this tracker. Removing an item clears both. Scalar setters skip equal
 * values and raise PropertyChanging before each write and PropertyChanged after it.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SelfContainedChargeRunTracker")]
	public partial class SelfContainedChargeRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _Completed;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private string _FrequencyType;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _UpToDate;
		
		/// <summary>
		/// The child items linked through SelfContainedChargeItem.SelfContainedChargeRunTrackerId;
		/// it is created once in the constructor and never replaced.
		/// </summary>
		private EntitySet<SelfContainedChargeItem> _SelfContainedChargeItems;
		
		public SelfContainedChargeRunTracker()
		{
			// The callbacks passed here run on every add and remove. They are how the set pushes
			// this tracker into, or out of, each item's reference.
			this._SelfContainedChargeItems = new EntitySet<SelfContainedChargeItem>(new Action<SelfContainedChargeItem>(this.attach_SelfContainedChargeItems), new Action<SelfContainedChargeItem>(this.detach_SelfContainedChargeItems));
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
		/// Bit NOT NULL: a new object starts with Completed false. Nothing in this class sets it,
		/// so callers decide when a run is finished.
		/// </summary>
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
		
		/// <summary>
		/// Also Bit NOT NULL and false on a new object; changing it touches no child item's own
		/// Deleted flag.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FrequencyType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FrequencyType
		{
			get
			{
				return this._FrequencyType;
			}
			set
			{
				if ((this._FrequencyType != value))
				{
					this.SendPropertyChanging();
					this._FrequencyType = value;
					this.SendPropertyChanged("FrequencyType");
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
		/// Links this tracker's Id to each item's SelfContainedChargeRunTrackerId. As the parent
		/// side, it is the one place where adding or removing items is reflected in their keys.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SelfContainedChargeRunTracker_SelfContainedChargeItem", Storage="_SelfContainedChargeItems", ThisKey="Id", OtherKey="SelfContainedChargeRunTrackerId")]
		public EntitySet<SelfContainedChargeItem> SelfContainedChargeItems
		{
			get
			{
				return this._SelfContainedChargeItems;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than the set object.
				// Items dropped or added pass through the detach and attach callbacks.
				this._SelfContainedChargeItems.Assign(value);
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
				// Fired after the field is written, carrying the name of the property that
				// changed.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called when an item joins the set. If this tracker has Id 7, the item's setter leaves
		/// its SelfContainedChargeRunTrackerId at 7.
		/// </summary>
		private void attach_SelfContainedChargeItems(SelfContainedChargeItem entity)
		{
			// Signals a pending change on the tracker itself before the item is altered, so a
			// tracking DataContext records the tracker too.
			this.SendPropertyChanging();
			entity.SelfContainedChargeRunTracker = this;
		}
		
		/// <summary>
		/// Called when an item leaves the set; setting the item's reference to null also resets its
		/// SelfContainedChargeRunTrackerId to null.
		/// </summary>
		private void detach_SelfContainedChargeItems(SelfContainedChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.SelfContainedChargeRunTracker = null;
		}
	}
}
