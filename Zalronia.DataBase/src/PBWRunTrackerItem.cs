/*
 * Maps one row of dbo.PBWRunTrackerItem for LINQ to SQL. Each row ties one run tracker entry to an
 * optional transaction item and trade contract item, with audit stamps, a separate TrackerId
 * column and a soft-delete flag. The three references behave differently. TransactionItem keeps
 * the transaction item's PBWRunTrackerItems collection in step. PBWRunTracker sets only its own
 * reference and key, because the tracker's collection reaches it through attach and detach.
 * TradeContractItem touches no collection at all. Each key setter refuses to change once its
 * reference is loaded or assigned.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PBWRunTrackerItem")]
	public partial class PBWRunTrackerItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// This is the cached changing args shared by all instances; it carries an empty property
		/// name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<long> _TransactionItemId;
		
		/// <summary>
		/// EntityRef holds the transaction item. Its loaded-or-assigned state decides whether
		/// TransactionItemId may still be written directly.
		/// </summary>
		private EntityRef<TransactionItem> _TransactionItem;
		
		private System.Nullable<int> _PBWRunTrackerId;
		
		/// <summary>
		/// This holds the owning tracker. It is set directly through PBWRunTracker or indirectly by
		/// the tracker's attach and detach callbacks.
		/// </summary>
		private EntityRef<PBWRunTracker> _PBWRunTracker;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _TrackerId;
		
		private System.Nullable<int> _TradeContractItemId;
		
		private EntityRef<TradeContractItem> _TradeContractItem;
		
		public PBWRunTrackerItem()
		{
			this._TransactionItem = default(EntityRef<TransactionItem>);
			this._PBWRunTracker = default(EntityRef<PBWRunTracker>);
			this._TradeContractItem = default(EntityRef<TradeContractItem>);
		}
		
		/// <summary>
		/// The primary key comes from the database identity; AutoSync.OnInsert refreshes it after
		/// the row is inserted.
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
		/// This key is a 64-bit BigInt, unlike the 32-bit tracker and trade contract keys, so it is
		/// typed long.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TransactionItemId
		{
			get
			{
				return this._TransactionItemId;
			}
			set
			{
				if ((this._TransactionItemId != value))
				{
					// This guard keeps the key and the referenced transaction item from
					// disagreeing. With the reference loaded, setting a different
					// TransactionItemId throws, and setting the same one does nothing.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWRunTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PBWRunTrackerId
		{
			get
			{
				return this._PBWRunTrackerId;
			}
			set
			{
				if ((this._PBWRunTrackerId != value))
				{
					// Writing the key directly is allowed only while no tracker has been loaded or
					// assigned. After attach has run, the key changes only by moving the item
					// between trackers' collections.
					if (this._PBWRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PBWRunTrackerId = value;
					this.SendPropertyChanged("PBWRunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_PBWRunTrackerItem", Storage="_TransactionItem", ThisKey="TransactionItemId", OtherKey="Id", IsForeignKey=true)]
		public TransactionItem TransactionItem
		{
			get
			{
				return this._TransactionItem.Entity;
			}
			set
			{
				TransactionItem previousValue = this._TransactionItem.Entity;
				// The HasLoadedOrAssignedValue test lets the first assignment run even when it is
				// null, which marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._TransactionItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is nulled before Remove, so if the transaction item's
						// collection calls back to clear this property, the setter finds old and
						// new both null and stops.
						this._TransactionItem.Entity = null;
						previousValue.PBWRunTrackerItems.Remove(this);
					}
					this._TransactionItem.Entity = value;
					if ((value != null))
					{
						value.PBWRunTrackerItems.Add(this);
						// A transaction item with Id 42 gives TransactionItemId 42; the key
						// follows whatever Id the item has at this moment.
						this._TransactionItemId = value.Id;
					}
					else
					{
						this._TransactionItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("TransactionItem");
				}
			}
		}
		
		/// <summary>
		/// This association points at the same relationship name as the tracker's
		/// PBWRunTrackerItems set, so the two form one link seen from each end.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PBWRunTracker_PBWRunTrackerItem", Storage="_PBWRunTracker", ThisKey="PBWRunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public PBWRunTracker PBWRunTracker
		{
			get
			{
				return this._PBWRunTracker.Entity;
			}
			set
			{
				// There is only an inequality test here. Assigning null to an item that never had
				// a tracker raises nothing and leaves the key as it is.
				if ((this._PBWRunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					// The tracker's collection is not updated here. The item appears in
					// PBWRunTrackerItems only when it is added through that set, whose attach then
					// calls back into this setter.
					this._PBWRunTracker.Entity = value;
					if ((value != null))
					{
						// This copies the tracker's current Id; for a tracker not yet inserted
						// that is 0.
						this._PBWRunTrackerId = value.Id;
					}
					else
					{
						this._PBWRunTrackerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("PBWRunTracker");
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
		
		/// <summary>
		/// TrackerId is a plain nullable column with no reference or guard, kept apart from
		/// PBWRunTrackerId.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractItemId
		{
			get
			{
				return this._TradeContractItemId;
			}
			set
			{
				if ((this._TradeContractItemId != value))
				{
					// This mirrors the other key guards: once TradeContractItem is loaded or
					// assigned, the key cannot be changed on its own.
					if (this._TradeContractItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractItemId = value;
					this.SendPropertyChanged("TradeContractItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_PBWRunTrackerItem", Storage="_TradeContractItem", ThisKey="TradeContractItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem
		{
			get
			{
				return this._TradeContractItem.Entity;
			}
			set
			{
				TradeContractItem previousValue = this._TradeContractItem.Entity;
				// As with TransactionItem, the first assignment is forced through so that the
				// reference becomes marked even for null.
				if (((previousValue != value) 
							|| (this._TradeContractItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The previous trade contract item is only dropped from the reference; no
						// collection on it is changed.
						this._TradeContractItem.Entity = null;
					}
					this._TradeContractItem.Entity = value;
					if ((value != null))
					{
						// The key copies the new trade contract item's Id, or is set back to null
						// when the reference is cleared.
						this._TradeContractItemId = value.Id;
					}
					else
					{
						this._TradeContractItemId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TradeContractItem");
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
