/*
 * Maps one row of dbo.PriceUpdateRun to an entity that LINQ to SQL tracks. Besides its scalar
 * columns, it has three associations: a set of child PriceUpdateRunItem rows, and parent
 * references to PriceUpdate and Outlet. Scalar setters run the steps in this order: compare,
 * Changing hook, PropertyChanging, store, PropertyChanged, Changed hook. The two foreign key
 * columns cannot be changed once their parent reference is loaded or assigned; instead, the
 * reference setters move this run between the parents' PriceUpdateRuns collections and copy the
 * parent's Id into the key field. Items joining or leaving the child set have their PriceUpdateRun
 * reference updated through the attach and detach callbacks.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;
namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceUpdateRun")]
	public partial class PriceUpdateRun : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Shared by every PropertyChanging raise; the empty name does not say which property is
		/// changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		private int _Id;
		private int _PriceUpdateId;
		private System.Nullable<int> _OutletId;
		private System.DateTime _DateRun;
		private System.DateTime _Created;
		private string _CreatedBy;
		private System.Nullable<int> _MatchingItemCount;
		private System.Nullable<int> _UpdatedItemCount;
		private System.Nullable<int> _BetterPriceCount;
		private System.Nullable<int> _DifferentPrice;
		private System.Nullable<bool> _ViaFileUpload;
		private bool _FailedUpload;
		private string _FailedUploadReason;
		/// <summary>
		/// Child rows whose PriceUpdateRunId matches this Id. The set is built in the constructor
		/// with the attach and detach callbacks, so membership and the back-reference stay in step.
		/// </summary>
		private EntitySet<PriceUpdateRunItem> _PriceUpdateRunItems;
		/// <summary>
		/// Parent references. A default EntityRef starts with nothing loaded or assigned, which
		/// both the key setters and the reference setters consult.
		/// </summary>
		private EntityRef<PriceUpdate> _PriceUpdate;
		private EntityRef<Outlet> _Outlet;
		partial void OnCreated();
		partial void OnIdChanging(int value);
		partial void OnIdChanged();
		partial void OnPriceUpdateIdChanging(int value);
		partial void OnPriceUpdateIdChanged();
		partial void OnOutletIdChanging(System.Nullable<int> value);
		partial void OnOutletIdChanged();
		partial void OnDateRunChanging(System.DateTime value);
		partial void OnDateRunChanged();
		partial void OnCreatedChanging(System.DateTime value);
		partial void OnCreatedChanged();
		partial void OnCreatedByChanging(string value);
		partial void OnCreatedByChanged();
		partial void OnMatchingItemCountChanging(System.Nullable<int> value);
		partial void OnMatchingItemCountChanged();
		partial void OnUpdatedItemCountChanging(System.Nullable<int> value);
		partial void OnUpdatedItemCountChanged();
		partial void OnBetterPriceCountChanging(System.Nullable<int> value);
		partial void OnBetterPriceCountChanged();
		partial void OnDifferentPriceChanging(System.Nullable<int> value);
		partial void OnDifferentPriceChanged();
		partial void OnViaFileUploadChanging(System.Nullable<bool> value);
		partial void OnViaFileUploadChanged();
		partial void OnFailedUploadChanging(bool value);
		partial void OnFailedUploadChanged();
		partial void OnFailedUploadReasonChanging(string value);
		partial void OnFailedUploadReasonChanged();
		public PriceUpdateRun()
		{
			// Created before OnCreated runs, so the collection is already available to any hook
			// implementation.
			this._PriceUpdateRunItems = new EntitySet<PriceUpdateRunItem>(new Action<PriceUpdateRunItem>(this.attach_PriceUpdateRunItems), new Action<PriceUpdateRunItem>(this.detach_PriceUpdateRunItems));
			this._PriceUpdate = default(EntityRef<PriceUpdate>);
			this._Outlet = default(EntityRef<Outlet>);
			OnCreated();
		}
		/// <summary>
		/// UpdateCheck.Never on this and every other column keeps them all out of the optimistic
		/// concurrency check. An update therefore writes changed columns without comparing the
		/// row's current database values to the originals.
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
					this.OnIdChanging(value);
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdateId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int PriceUpdateId
		{
			get
			{
				return this._PriceUpdateId;
			}
			set
			{
				if ((this._PriceUpdateId != value))
				{
					// Once the PriceUpdate reference has been loaded or assigned, a new raw key
					// would contradict it, so this throws
					// ForeignKeyReferenceAlreadyHasValueException; change the parent through the
					// PriceUpdate property instead. The check sits after the equality test, so
					// rewriting the same key never throws.
					if (this._PriceUpdate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPriceUpdateIdChanging(value);
					this.SendPropertyChanging();
					this._PriceUpdateId = value;
					this.SendPropertyChanged("PriceUpdateId");
					this.OnPriceUpdateIdChanged();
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
					// Same guard as PriceUpdateId: after Outlet is loaded or assigned, only the
					// Outlet property may change the key. The column is nullable, so a run may
					// belong to no outlet.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnOutletIdChanging(value);
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
					this.OnOutletIdChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateRun", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime DateRun
		{
			get
			{
				return this._DateRun;
			}
			set
			{
				if ((this._DateRun != value))
				{
					this.OnDateRunChanging(value);
					this.SendPropertyChanging();
					this._DateRun = value;
					this.SendPropertyChanged("DateRun");
					this.OnDateRunChanged();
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
					this.OnCreatedChanging(value);
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
					this.OnCreatedChanged();
				}
			}
		}
		/// <summary>
		/// CanBeNull=false marks the column as refusing NULL. The setter itself still accepts null,
		/// so a null value is only refused when the row is saved.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(200) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				// Strings compare by value, so assigning equal text, or null over null, raises no
				// events.
				if ((this._CreatedBy != value))
				{
					this.OnCreatedByChanging(value);
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
					this.OnCreatedByChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MatchingItemCount", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MatchingItemCount
		{
			get
			{
				return this._MatchingItemCount;
			}
			set
			{
				if ((this._MatchingItemCount != value))
				{
					this.OnMatchingItemCountChanging(value);
					this.SendPropertyChanging();
					this._MatchingItemCount = value;
					this.SendPropertyChanged("MatchingItemCount");
					this.OnMatchingItemCountChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpdatedItemCount", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UpdatedItemCount
		{
			get
			{
				return this._UpdatedItemCount;
			}
			set
			{
				if ((this._UpdatedItemCount != value))
				{
					this.OnUpdatedItemCountChanging(value);
					this.SendPropertyChanging();
					this._UpdatedItemCount = value;
					this.SendPropertyChanged("UpdatedItemCount");
					this.OnUpdatedItemCountChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BetterPriceCount", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BetterPriceCount
		{
			get
			{
				return this._BetterPriceCount;
			}
			set
			{
				if ((this._BetterPriceCount != value))
				{
					this.OnBetterPriceCountChanging(value);
					this.SendPropertyChanging();
					this._BetterPriceCount = value;
					this.SendPropertyChanged("BetterPriceCount");
					this.OnBetterPriceCountChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DifferentPrice", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DifferentPrice
		{
			get
			{
				return this._DifferentPrice;
			}
			set
			{
				if ((this._DifferentPrice != value))
				{
					this.OnDifferentPriceChanging(value);
					this.SendPropertyChanging();
					this._DifferentPrice = value;
					this.SendPropertyChanged("DifferentPrice");
					this.OnDifferentPriceChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ViaFileUpload", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> ViaFileUpload
		{
			get
			{
				return this._ViaFileUpload;
			}
			set
			{
				if ((this._ViaFileUpload != value))
				{
					this.OnViaFileUploadChanging(value);
					this.SendPropertyChanging();
					this._ViaFileUpload = value;
					this.SendPropertyChanged("ViaFileUpload");
					this.OnViaFileUploadChanged();
				}
			}
		}
		/// <summary>
		/// Not nullable, unlike ViaFileUpload, so a new run starts as false and is saved as 0
		/// unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FailedUpload", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool FailedUpload
		{
			get
			{
				return this._FailedUpload;
			}
			set
			{
				if ((this._FailedUpload != value))
				{
					this.OnFailedUploadChanging(value);
					this.SendPropertyChanging();
					this._FailedUpload = value;
					this.SendPropertyChanged("FailedUpload");
					this.OnFailedUploadChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FailedUploadReason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FailedUploadReason
		{
			get
			{
				return this._FailedUploadReason;
			}
			set
			{
				if ((this._FailedUploadReason != value))
				{
					this.OnFailedUploadReasonChanging(value);
					this.SendPropertyChanging();
					this._FailedUploadReason = value;
					this.SendPropertyChanged("FailedUploadReason");
					this.OnFailedUploadReasonChanged();
				}
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceUpdateRun_PriceUpdateRunItem", Storage="_PriceUpdateRunItems", ThisKey="Id", OtherKey="PriceUpdateRunId")]
		public EntitySet<PriceUpdateRunItem> PriceUpdateRunItems
		{
			get
			{
				return this._PriceUpdateRunItems;
			}
			set
			{
				// Assign replaces the set's contents with the given items, so removed items pass
				// through detach_PriceUpdateRunItems and new ones through
				// attach_PriceUpdateRunItems. The EntitySet instance itself is never swapped.
				this._PriceUpdateRunItems.Assign(value);
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceUpdate_PriceUpdateRun", Storage="_PriceUpdate", ThisKey="PriceUpdateId", OtherKey="Id", IsForeignKey=true)]
		public PriceUpdate PriceUpdate
		{
			get
			{
				return this._PriceUpdate.Entity;
			}
			set
			{
				PriceUpdate previousValue = this._PriceUpdate.Entity;
				// Proceeds when the parent differs, or when nothing has been loaded or assigned
				// yet. This lets even a first assignment of null go through and reset the key.
				if (((previousValue != value) 
							|| (this._PriceUpdate.HasLoadedOrAssignedValue == false)))
				{
					// Raised once for the whole move, before either collection or the key field
					// changes.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this run is removed from the old
						// parent's PriceUpdateRuns. If that removal assigns PriceUpdate back to
						// null, the re-entrant call sees no previous parent and makes no further
						// changes.
						this._PriceUpdate.Entity = null;
						previousValue.PriceUpdateRuns.Remove(this);
					}
					this._PriceUpdate.Entity = value;
					if ((value != null))
					{
						// Example: assigning a PriceUpdate whose Id is 12 adds this run to its
						// PriceUpdateRuns and sets _PriceUpdateId to 12, bypassing the guarded
						// PriceUpdateId setter.
						value.PriceUpdateRuns.Add(this);
						this._PriceUpdateId = value.Id;
					}
					else
					{
						// With no parent, the non-nullable key falls back to 0, whereas _OutletId
						// in the Outlet setter falls back to null.
						this._PriceUpdateId = default(int);
					}
					this.SendPropertyChanged("PriceUpdate");
				}
			}
		}
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_PriceUpdateRun", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				// Same move as PriceUpdate: detach from the old outlet's PriceUpdateRuns, attach
				// to the new one, and copy its Id into _OutletId.
				Outlet previousValue = this._Outlet.Entity;
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.PriceUpdateRuns.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.PriceUpdateRuns.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						this._OutletId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raises nothing when no handler is attached; it is virtual so a subclass can extend
		/// notification.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		/// <summary>
		/// Carries the property name given by the setter. Reference setters pass "PriceUpdate" or
		/// "Outlet" rather than the key names, so listeners to PriceUpdateId or OutletId hear
		/// nothing when a key changes through a reference.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Called by the EntitySet when an item is added: marks this run as changing, then points
		/// the item's PriceUpdateRun at this run.
		/// </summary>
		private void attach_PriceUpdateRunItems(PriceUpdateRunItem entity)
		{
			this.SendPropertyChanging();
			entity.PriceUpdateRun = this;
		}
		/// <summary>
		/// Called when an item is removed from the set: the item's PriceUpdateRun is set to null,
		/// leaving it with no parent run.
		/// </summary>
		private void detach_PriceUpdateRunItems(PriceUpdateRunItem entity)
		{
			this.SendPropertyChanging();
			entity.PriceUpdateRun = null;
		}
	}
}
#pragma warning restore 1591
