/*
 * Maps one row of dbo.SkipRentalChargeItem for LINQ to SQL: a charge line with quantity, price per
 * unit, total, a date range, a type and notes, tied to a tracker, a transaction item and
 * optionally an order. Each of the three links is held twice, as a key field and as an EntityRef,
 * and the setters keep the two in step. Setting a reference property copies the referenced Id into
 * the key and moves this item between the old and new parent's SkipRentalChargeItems sets. Once a
 * reference is loaded or assigned, its key can no longer be set directly.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SkipRentalChargeItem")]
	public class SkipRentalChargeItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private int _TrackerId;
		
		private long _TransactionItemId;
		
		/// <summary>
		/// Nullable, unlike the other two keys, so a charge item may exist with no order; clearing
		/// SkipOrder sets this back to null.
		/// </summary>
		private System.Nullable<long> _OrderId;
		
		private System.Nullable<System.DateTime> _OrderUptoDate;
		
		private System.Nullable<decimal> _Qty;
		
		private System.Nullable<decimal> _PPU;
		
		private System.Nullable<decimal> _Total;
		
		private System.Nullable<System.DateTime> _FromDate;
		
		private System.Nullable<System.DateTime> _ToDate;
		
		private string _Type;
		
		private string _Notes;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		/// <summary>
		/// Each EntityRef holds the loaded or assigned parent, and its HasLoadedOrAssignedValue
		/// flag decides whether the matching key setter may run.
		/// </summary>
		private EntityRef<SkipOrder> _SkipOrder;
		
		private EntityRef<SkipRentalRunTracker> _SkipRentalRunTracker;
		
		private EntityRef<TransactionItem> _TransactionItem;
		
		public SkipRentalChargeItem()
		{
			// A default EntityRef has no loaded or assigned value, so TrackerId, TransactionItemId
			// and OrderId may be set directly on a new item until a reference is assigned.
			this._SkipOrder = default(EntityRef<SkipOrder>);
			this._SkipRentalRunTracker = default(EntityRef<SkipRentalRunTracker>);
			this._TransactionItem = default(EntityRef<TransactionItem>);
		}
		
		/// <summary>
		/// BigInt identity assigned by the database and copied back on insert, so it reads 0 on a
		/// new item until changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// CanBeNull=false tells the mapping that null is not a valid value for this NOT NULL
		/// column.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrackerId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int TrackerId
		{
			get
			{
				return this._TrackerId;
			}
			set
			{
				if ((this._TrackerId != value))
				{
					// Setting the key while SkipRentalRunTracker is already loaded or assigned
					// throws, because the key and the reference would then disagree; to change the
					// tracker, assign the SkipRentalRunTracker property, which updates this key
					// itself.
					if (this._SkipRentalRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TrackerId = value;
					this.SendPropertyChanged("TrackerId");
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
					// Same guard against the TransactionItem reference: once it holds a value,
					// change the link through that property instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> OrderId
		{
			get
			{
				return this._OrderId;
			}
			set
			{
				if ((this._OrderId != value))
				{
					// Same guard against the SkipOrder reference.
					if (this._SkipOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OrderId = value;
					this.SendPropertyChanged("OrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderUptoDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> OrderUptoDate
		{
			get
			{
				return this._OrderUptoDate;
			}
			set
			{
				if ((this._OrderUptoDate != value))
				{
					this.SendPropertyChanging();
					this._OrderUptoDate = value;
					this.SendPropertyChanged("OrderUptoDate");
				}
			}
		}
		
		/// <summary>
		/// Qty keeps two decimal places in the database, while PPU and Total below are Money
		/// columns; this class stores all three as given and does not compute Total from the other
		/// two.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="decimal(18, 2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Qty
		{
			get
			{
				return this._Qty;
			}
			set
			{
				if ((this._Qty != value))
				{
					this.SendPropertyChanging();
					this._Qty = value;
					this.SendPropertyChanged("Qty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PPU", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PPU
		{
			get
			{
				return this._PPU;
			}
			set
			{
				if ((this._PPU != value))
				{
					this.SendPropertyChanging();
					this._PPU = value;
					this.SendPropertyChanged("PPU");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Total", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Total
		{
			get
			{
				return this._Total;
			}
			set
			{
				if ((this._Total != value))
				{
					this.SendPropertyChanging();
					this._Total = value;
					this.SendPropertyChanged("Total");
				}
			}
		}
		
		/// <summary>
		/// FromDate and ToDate are independent nullable columns; nothing here checks their order.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FromDate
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ToDate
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		/// The foreign key side of the link: this item's OrderId matches SkipOrder.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipRentalChargeItem", Storage="_SkipOrder", ThisKey="OrderId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrder SkipOrder
		{
			get
			{
				return this._SkipOrder.Entity;
			}
			set
			{
				SkipOrder previousValue = this._SkipOrder.Entity;
				// Runs when the parent changes or when the reference has never been loaded or
				// assigned, so even assigning null to an untouched reference marks it as assigned
				// and fixes OrderId at null.
				if (((previousValue != value) 
							|| (this._SkipOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipOrder.Entity = null;
						previousValue.SkipRentalChargeItems.Remove(this);
					}
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						value.SkipRentalChargeItems.Add(this);
						// The key field is written directly, not through OrderId, whose setter
						// would throw now that the reference has a value. Example: assigning an
						// order with Id 42 sets OrderId to 42, and assigning null sets it back to
						// null.
						this._OrderId = value.Id;
					}
					else
					{
						this._OrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}
		
		/// <summary>
		/// Links TrackerId to SkipRentalRunTracker.Id; the tracker's own collection uses the same
		/// association name.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipRentalRunTracker_SkipRentalChargeItem", Storage="_SkipRentalRunTracker", ThisKey="TrackerId", OtherKey="Id", IsForeignKey=true)]
		public SkipRentalRunTracker SkipRentalRunTracker
		{
			get
			{
				return this._SkipRentalRunTracker.Entity;
			}
			set
			{
				SkipRentalRunTracker previousValue = this._SkipRentalRunTracker.Entity;
				if (((previousValue != value) 
							|| (this._SkipRentalRunTracker.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing before Remove matters for the tracker: its detach callback sets
						// this property to null, and that nested call sees previousValue null with
						// the reference already assigned, fails the check above and returns
						// instead of removing again.
						this._SkipRentalRunTracker.Entity = null;
						previousValue.SkipRentalChargeItems.Remove(this);
					}
					this._SkipRentalRunTracker.Entity = value;
					if ((value != null))
					{
						// The tracker's attach callback assigns this property to the same tracker;
						// if it runs here, previousValue already equals value and the reference is
						// assigned, so that nested call does nothing.
						value.SkipRentalChargeItems.Add(this);
						this._TrackerId = value.Id;
					}
					else
					{
						// With no tracker the key falls back to 0, since TrackerId is not
						// nullable.
						this._TrackerId = default(int);
					}
					this.SendPropertyChanged("SkipRentalRunTracker");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_SkipRentalChargeItem", Storage="_TransactionItem", ThisKey="TransactionItemId", OtherKey="Id", IsForeignKey=true)]
		public TransactionItem TransactionItem
		{
			get
			{
				return this._TransactionItem.Entity;
			}
			set
			{
				TransactionItem previousValue = this._TransactionItem.Entity;
				if (((previousValue != value) 
							|| (this._TransactionItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TransactionItem.Entity = null;
						previousValue.SkipRentalChargeItems.Remove(this);
					}
					this._TransactionItem.Entity = value;
					if ((value != null))
					{
						value.SkipRentalChargeItems.Add(this);
						// Copies the transaction item's Id at the moment of assignment; assigning
						// null resets the key to 0.
						this._TransactionItemId = value.Id;
					}
					else
					{
						this._TransactionItemId = default(long);
					}
					this.SendPropertyChanged("TransactionItem");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Invoked before each write with the shared empty-name arguments, so a change tracker
		/// listening to this event can keep the original values before they are overwritten.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new arguments object carries the member's name; the reference setters pass the
		/// reference's name, not the key's, even though they also change the key field.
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
