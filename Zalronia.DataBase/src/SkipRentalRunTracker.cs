/*
 * Maps one row of dbo.SkipRentalRunTracker for LINQ to SQL: completion and deletion flags, an
 * UpToDate date, a flag about closed orders, and the charge items that point at it. Scalar setters
 * raise PropertyChanging before and PropertyChanged after each real change. The
 * SkipRentalChargeItems set is built with attach and detach callbacks that assign or clear each
 * item's SkipRentalRunTracker reference. That reference setter in turn updates the item's
 * TrackerId and this set, with early exits that stop the two sides from calling each other again.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SkipRentalRunTracker")]
	public class SkipRentalRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private bool _Completed;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _UpToDate;
		
		/// <summary>
		/// Storage names this field, and with no Name set the column name comes from the property,
		/// so both spellings have to match the table exactly as written.
		/// </summary>
		private bool _ExlcudeClosedOrders;
		
		private EntitySet<SkipRentalChargeItem> _SkipRentalChargeItems;
		
		public SkipRentalRunTracker()
		{
			// Callbacks are wired once here; the property setter uses Assign on this same set, so
			// they stay wired for the life of the object.
			this._SkipRentalChargeItems = new EntitySet<SkipRentalChargeItem>(new Action<SkipRentalChargeItem>(this.attach_SkipRentalChargeItems), new Action<SkipRentalChargeItem>(this.detach_SkipRentalChargeItems));
		}
		
		/// <summary>
		/// Identity assigned by the database and copied back on insert; charge items linked before
		/// submit copied the Id held at the moment they were assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		/// Completed and Deleted are NOT NULL bit columns and start as false on a new tracker.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExlcudeClosedOrders", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ExlcudeClosedOrders
		{
			get
			{
				return this._ExlcudeClosedOrders;
			}
			set
			{
				if ((this._ExlcudeClosedOrders != value))
				{
					this.SendPropertyChanging();
					this._ExlcudeClosedOrders = value;
					this.SendPropertyChanged("ExlcudeClosedOrders");
				}
			}
		}
		
		/// <summary>
		/// Loads every SkipRentalChargeItem whose TrackerId equals this tracker's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipRentalRunTracker_SkipRentalChargeItem", Storage="_SkipRentalChargeItems", ThisKey="Id", OtherKey="TrackerId")]
		public EntitySet<SkipRentalChargeItem> SkipRentalChargeItems
		{
			get
			{
				return this._SkipRentalChargeItems;
			}
			set
			{
				this._SkipRentalChargeItems.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Uses the same shared empty-name arguments; the method is virtual, so a derived class can
		/// change how changes are announced.
		/// </summary>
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
		/// Runs when an item is added to the set and points the item's reference here; the item's
		/// setter then copies this Id into its TrackerId, so a tracker with Id 5 gives the item
		/// TrackerId 5.
		/// </summary>
		private void attach_SkipRentalChargeItems(SkipRentalChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipRentalRunTracker = this;
		}
		
		/// <summary>
		/// Runs on removal: clearing the item's reference sets its TrackerId to 0, since that key
		/// is not nullable.
		/// </summary>
		private void detach_SkipRentalChargeItems(SkipRentalChargeItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipRentalRunTracker = null;
		}
	}
}
