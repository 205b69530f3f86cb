/*
 * Maps rows of dbo.PeriodicChargeItem, each tied to a required TransactionItem by a BigInt key and
 * optionally to a PeriodicChargeRunTracker and a SkipOrderCharge. Each relation is held twice, as
 * a key column and as an EntityRef. The reference setters copy the referenced Id into the key, and
 * the key setters refuse any change once the reference has been loaded or assigned, so the two
 * cannot drift apart. Only the TransactionItem setter also adds and removes this item in the other
 * side's PeriodicChargeItems collection. Every setter raises PropertyChanging before and
 * PropertyChanged after a real change.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PeriodicChargeItem")]
	public partial class PeriodicChargeItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A shared args object with an empty name is sent on every change, so a listener cannot
		/// tell which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private long _TransactionItemId;
		
		private EntityRef<TransactionItem> _TransactionItem;
		
		private System.Nullable<int> _PeriodicChargeRunTrackerId;
		
		private EntityRef<PeriodicChargeRunTracker> _PeriodicChargeRunTracker;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<long> _SkipOrderChargeId;
		
		/// <summary>
		/// A nullable int column with no reference attached in this class, separate from
		/// PeriodicChargeRunTrackerId; setting it never throws and moves no reference.
		/// </summary>
		private System.Nullable<int> _TrackerId;
		
		private EntityRef<SkipOrderCharge> _SkipOrderCharge;
		
		public PeriodicChargeItem()
		{
			// Default EntityRefs start empty with HasLoadedOrAssignedValue false, so the key
			// setters accept changes until a reference is loaded or assigned.
			this._TransactionItem = default(EntityRef<TransactionItem>);
			this._PeriodicChargeRunTracker = default(EntityRef<PeriodicChargeRunTracker>);
			this._SkipOrderCharge = default(EntityRef<SkipOrderCharge>);
		}
		
		/// <summary>
		/// An identity column filled in by the database; AutoSync on insert copies the generated
		/// value back after the insert.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionItemId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long TransactionItemId
		{
			get
			{
				return this._TransactionItemId;
			}
			set
			{
				if ((this._TransactionItemId != value))
				{
					// Once the reference has been loaded or assigned, changing only the key would
					// leave key and reference out of step, so
					// ForeignKeyReferenceAlreadyHasValueException is thrown; set TransactionItem
					// instead. The check runs before any event, so a refused change raises
					// nothing.
					if (this._TransactionItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TransactionItemId = value;
					this.SendPropertyChanged("TransactionItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PeriodicChargeRunTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PeriodicChargeRunTrackerId
		{
			get
			{
				return this._PeriodicChargeRunTrackerId;
			}
			set
			{
				if ((this._PeriodicChargeRunTrackerId != value))
				{
					// The same rule applies to the tracker key and holds even when the new key is
					// null.
					if (this._PeriodicChargeRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PeriodicChargeRunTrackerId = value;
					this.SendPropertyChanged("PeriodicChargeRunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_PeriodicChargeItem", Storage="_TransactionItem", ThisKey="TransactionItemId", OtherKey="Id", IsForeignKey=true)]
		public TransactionItem TransactionItem
		{
			get
			{
				return this._TransactionItem.Entity;
			}
			set
			{
				TransactionItem previousValue = this._TransactionItem.Entity;
				// The second condition means the first assignment on a never-loaded reference
				// always goes through, even when it is null onto null, and marks the reference as
				// assigned.
				if (((previousValue != value) 
							|| (this._TransactionItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If the collection's removal
						// callback assigns this property back to null, it then finds null already
						// assigned and does nothing.
						this._TransactionItem.Entity = null;
						previousValue.PeriodicChargeItems.Remove(this);
					}
					this._TransactionItem.Entity = value;
					if ((value != null))
					{
						value.PeriodicChargeItems.Add(this);
						// The key is written straight to the field, because the TransactionItemId
						// setter would throw now that the reference is assigned. For example, a
						// TransactionItem with Id 42 leaves TransactionItemId at 42.
						this._TransactionItemId = value.Id;
					}
					else
					{
						// The key column is NOT NULL, so clearing the reference leaves 0 in it.
						this._TransactionItemId = default(long);
					}
					this.SendPropertyChanged("TransactionItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PeriodicChargeRunTracker_PeriodicChargeItem", Storage="_PeriodicChargeRunTracker", ThisKey="PeriodicChargeRunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public PeriodicChargeRunTracker PeriodicChargeRunTracker
		{
			get
			{
				return this._PeriodicChargeRunTracker.Entity;
			}
			set
			{
				// Only the reference is compared, and the tracker's PeriodicChargeItems collection
				// is not touched here. This is the setter the tracker's attach and detach
				// callbacks call. The key becomes value.Id, or null when the reference is cleared.
				if ((this._PeriodicChargeRunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					this._PeriodicChargeRunTracker.Entity = value;
					if ((value != null))
					{
						this._PeriodicChargeRunTrackerId = value.Id;
					}
					else
					{
						this._PeriodicChargeRunTrackerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("PeriodicChargeRunTracker");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderChargeId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderChargeId
		{
			get
			{
				return this._SkipOrderChargeId;
			}
			set
			{
				if ((this._SkipOrderChargeId != value))
				{
					// The SkipOrderCharge key follows the same rule: once the reference is loaded
					// or assigned, only the SkipOrderCharge property may change it.
					if (this._SkipOrderCharge.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipOrderChargeId = value;
					this.SendPropertyChanged("SkipOrderChargeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TrackerId
		{
			get
			{
				return this._TrackerId;
			}
			set
			{
				if ((this._TrackerId != value))
				{
					this.SendPropertyChanging();
					this._TrackerId = value;
					this.SendPropertyChanged("TrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrderCharge_PeriodicChargeItem", Storage="_SkipOrderCharge", ThisKey="SkipOrderChargeId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrderCharge SkipOrderCharge
		{
			get
			{
				return this._SkipOrderCharge.Entity;
			}
			set
			{
				SkipOrderCharge previousValue = this._SkipOrderCharge.Entity;
				// This follows the same path as TransactionItem, including the first-assignment
				// case, but only this side and the key are updated; no collection on the
				// SkipOrderCharge is changed here.
				if (((previousValue != value) 
							|| (this._SkipOrderCharge.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipOrderCharge.Entity = null;
					}
					this._SkipOrderCharge.Entity = value;
					if ((value != null))
					{
						this._SkipOrderChargeId = value.Id;
					}
					else
					{
						// Unlike TransactionItemId, this key is nullable, so clearing the
						// reference stores null rather than 0.
						this._SkipOrderChargeId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrderCharge");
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
				// A new PropertyChangedEventArgs is built per call with the name passed by the
				// setter; nothing is raised without a handler.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
