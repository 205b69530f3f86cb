/*
 * Maps one row of the dbo.WeighbridgeJobItem table to an object that LINQ to SQL can query, track
 * and save. Each column is held in a private field behind a property that raises PropertyChanging
 * before and PropertyChanged after every real change, so a DataContext can take its snapshot of
 * original values only when something first changes. Foreign keys come in pairs: a nullable id
 * column and an EntityRef. The reference setters keep the pair in step, and the id setters refuse
 * changes once the reference is set. Three EntitySet collections hold rows whose key points back
 * at this item's Id, and the attach and detach callbacks rewrite each child's back-reference as it
 * is added or removed.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WeighbridgeJobItem")]
	public partial class WeighbridgeJobItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One instance is shared by every PropertyChanging raise. Its empty property name tells
		/// listeners only that some property of this item is about to change, so no arguments
		/// object is allocated per property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key. On a new object it stays 0 until an insert brings back the identity value
		/// from the database.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Key of the single RMCJobItem this item points at, kept in step with _RMCJobItem below.
		/// It is a different link from the _RMCJobItems collection, which runs the other way.
		/// </summary>
		private System.Nullable<long> _RMCJobItemId;
		
		/// <summary>
		/// Holds the RMCJobItem matching _RMCJobItemId once it has been loaded or assigned; the id
		/// setter checks its HasLoadedOrAssignedValue before allowing a direct change.
		/// </summary>
		private EntityRef<RMCJobItem> _RMCJobItem;
		
		/// <summary>
		/// RMCJobItem rows whose WeighbridgeJobItemId equals this item's Id. This is the reverse
		/// direction of the relationship stored in _RMCJobItemId, so the same two tables are linked
		/// both ways.
		/// </summary>
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private System.Nullable<int> _BayId;
		
		private EntityRef<Bay> _Bay;
		
		private System.Nullable<long> _MaterialJobItemId;
		
		private EntityRef<MaterialJobItem> _MaterialJobItem;
		
		/// <summary>
		/// MaterialJobItem rows pointing at this item's Id through their WeighbridgeJobItemId. It
		/// is separate from the single MaterialJobItem that this item itself points at through
		/// _MaterialJobItemId.
		/// </summary>
		private EntitySet<MaterialJobItem> _MaterialJobItems;
		
		private System.Nullable<int> _PenId;
		
		private EntityRef<Pen> _Pen;
		
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<int> _PriceId;
		
		private EntityRef<Price> _Price;
		
		private System.Nullable<int> _UnitId;
		
		/// <summary>
		/// Backs the UnitOfSale property. The key it pairs with is _UnitId, not a field named after
		/// UnitOfSale, so searches by name will not find the pair.
		/// </summary>
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<int> _TippingLocationId;
		
		/// <summary>
		/// Backs the Location property, whose key column is TippingLocationId rather than a
		/// LocationId.
		/// </summary>
		private EntityRef<Location> _Location;
		
		private System.Nullable<long> _WeighbridgeJobId;
		
		private EntityRef<WeighbridgeJob> _WeighbridgeJob;
		
		/// <summary>
		/// The column is Bit NOT NULL, so a new item is saved with false unless the flag is set
		/// first.
		/// </summary>
		private bool _Deleted;
		
		private System.Nullable<int> _GrossWeight;
		
		private System.Nullable<int> _LoadingItemExceptionId;
		
		private string _LoadingItemNotes;
		
		private System.Nullable<decimal> _LoadingQuantity;
		
		private System.Nullable<int> _TareWeight;
		
		private System.Nullable<int> _ContainerId;
		
		private System.Nullable<int> _GrossTally;
		
		private System.Nullable<System.DateTime> _GrossWeightDateTime;
		
		/// <summary>
		/// Maps an NChar(1) column to a nullable single char, so a database NULL reads back as null
		/// rather than a blank character.
		/// </summary>
		private System.Nullable<char> _GrossWeightType;
		
		private string _GrossWeightUser;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<decimal> _NettTotal;
		
		private System.Nullable<int> _NettWeight;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<decimal> _ProductPrice;
		
		/// <summary>
		/// Unlike the nullable GrossWeightType and TareWeightType, this char cannot be null. A new
		/// object holds default(char) until assigned; the DEFAULT text in the column's DbType does
		/// not set this field.
		/// </summary>
		private char _ProductPriceBuyOrSell;
		
		private System.Nullable<decimal> _QtyUnits;
		
		private System.Nullable<decimal> _RequestedQty;
		
		private System.Nullable<int> _TareTally;
		
		private System.Nullable<System.DateTime> _TareWeightDateTime;
		
		private System.Nullable<char> _TareWeightType;
		
		private string _TareWeightUser;
		
		private System.Nullable<decimal> _Total;
		
		private System.Nullable<decimal> _UnitPrice;
		
		private System.Nullable<decimal> _VatTotal;
		
		/// <summary>
		/// WeighbridgeJobItemCustomerLink rows whose WeighbridgeJobItemId matches this item's Id.
		/// Adding or removing one goes through the attach and detach callbacks at the end of the
		/// class.
		/// </summary>
		private EntitySet<WeighbridgeJobItemCustomerLink> _WeighbridgeJobItemCustomerLinks;
		
		/// <summary>
		/// Backs the Product property. Its setter updates only this side of the link and touches no
		/// collection on the Product.
		/// </summary>
		private EntityRef<Product> _Product;
		
		private string _GrossWeighbridgeTallyNo;
		
		private System.Nullable<System.DateTime> _LoadingStarted;
		
		private string _TareWeighbridgeTallyNo;
		
		private string _BatchBookRef;
		
		private string _CreatedBy;
		
		private string _NetWeightWarningEmailed;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _NetWeightWarningFlagged;
		
		private System.Nullable<System.DateTime> _TimeOnSiteNotificationSent;
		
		private bool _FlatRate;
		
		private bool _HaulagePartLoadFromPrice;
		
		private bool _PricePerUnitModifiedAtWeighbridge;
		
		private System.Nullable<decimal> _HaulCost;
		
		private System.Nullable<decimal> _HaulSell;
		
		private System.Nullable<decimal> _HaulUnitCost;
		
		private System.Nullable<decimal> _HaulUnitSell;
		
		private System.Nullable<decimal> _MaxPrice;
		
		private System.Nullable<decimal> _MinPrice;
		
		private System.Nullable<decimal> _OriginalUnitPrice;
		
		private System.Nullable<decimal> _Tax;
		
		private System.Nullable<int> _PriceBandingId;
		
		private System.Nullable<int> _PriceLevel;
		
		private System.Nullable<int> _WeighbridgeContractId;
		
		private System.Nullable<int> _WeighbridgeDeviceId;
		
		private System.Nullable<int> _LoadingPointId;
		
		/// <summary>
		/// Backs LoadingPoint. As with Product, assigning it changes only this item's key and
		/// reference.
		/// </summary>
		private EntityRef<LoadingPoint> _LoadingPoint;
		
		private System.Nullable<int> _SlumpId;
		
		/// <summary>
		/// Backs the RMCSlump property. The key it pairs with is _SlumpId.
		/// </summary>
		private EntityRef<RMCSlump> _RMCSlump;
		
		private System.Nullable<int> _VehicleLoadPositionId;
		
		/// <summary>
		/// Backs VehicleLoadPosition. Like Product and LoadingPoint, its setter updates no
		/// collection on the other entity.
		/// </summary>
		private EntityRef<VehicleLoadPosition> _VehicleLoadPosition;
		
		/// <summary>
		/// Each EntitySet is built with this item's attach and detach callbacks, so adding a child
		/// points its back-reference at this item and removing one clears it. Every EntityRef
		/// starts as a default value, neither loaded nor assigned, so its getter returns null until
		/// a DataContext fills the storage field or a setter assigns an entity.
		/// </summary>
		public WeighbridgeJobItem()
		{
			this._RMCJobItem = default(EntityRef<RMCJobItem>);
			// The method-group delegates are bound to this instance, so each item's collections
			// report to their own owner and never to another item.
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._Bay = default(EntityRef<Bay>);
			this._MaterialJobItem = default(EntityRef<MaterialJobItem>);
			this._MaterialJobItems = new EntitySet<MaterialJobItem>(new Action<MaterialJobItem>(this.attach_MaterialJobItems), new Action<MaterialJobItem>(this.detach_MaterialJobItems));
			this._Pen = default(EntityRef<Pen>);
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Price = default(EntityRef<Price>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Location = default(EntityRef<Location>);
			this._WeighbridgeJob = default(EntityRef<WeighbridgeJob>);
			this._WeighbridgeJobItemCustomerLinks = new EntitySet<WeighbridgeJobItemCustomerLink>(new Action<WeighbridgeJobItemCustomerLink>(this.attach_WeighbridgeJobItemCustomerLinks), new Action<WeighbridgeJobItemCustomerLink>(this.detach_WeighbridgeJobItemCustomerLinks));
			this._Product = default(EntityRef<Product>);
			this._LoadingPoint = default(EntityRef<LoadingPoint>);
			this._RMCSlump = default(EntityRef<RMCSlump>);
			this._VehicleLoadPosition = default(EntityRef<VehicleLoadPosition>);
		}
		
		/// <summary>
		/// Identity primary key. The database assigns it on insert, and AutoSync.OnInsert copies
		/// the new value back into _Id after SubmitChanges. As on every column here,
		/// UpdateCheck.Never means the original value is not compared when an update checks for
		/// conflicts.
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
				// Only a real change raises events. Assigning the current value leaves the change
				// tracker untouched.
				if ((this._Id != value))
				{
					// Raised before the write so that a tracking DataContext can snapshot the
					// original values while they are still intact.
					this.SendPropertyChanging();
					this._Id = value;
					// The exact property name lets bindings refresh just this property.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCJobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCJobItemId
		{
			get
			{
				return this._RMCJobItemId;
			}
			set
			{
				// Comparing nullable longs treats null and 0 as different. Going from null to 0 is
				// a change and runs the guard below.
				if ((this._RMCJobItemId != value))
				{
					// Once the RMCJobItem reference has been loaded or assigned, the id can only
					// change through that reference. Writing the id directly throws
					// ForeignKeyReferenceAlreadyHasValueException, so the key and the reference
					// can never disagree. Assigning the id it already has returns above and never
					// throws.
					if (this._RMCJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCJobItemId = value;
					this.SendPropertyChanged("RMCJobItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BayId
		{
			get
			{
				return this._BayId;
			}
			set
			{
				if ((this._BayId != value))
				{
					// Same guard as for RMCJobItemId. For example, after Bay was loaded with Id 4,
					// setting BayId to 4 does nothing, while setting it to 5 throws.
					if (this._Bay.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BayId = value;
					this.SendPropertyChanged("BayId");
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
					// Once MaterialJobItem is loaded or assigned, change this key through that
					// reference instead.
					if (this._MaterialJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialJobItemId = value;
					this.SendPropertyChanged("MaterialJobItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PenId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PenId
		{
			get
			{
				return this._PenId;
			}
			set
			{
				if ((this._PenId != value))
				{
					// The guard ties PenId to the Pen reference, so any code that already touched
					// Pen must assign a new Pen, not a new id.
					if (this._Pen.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PenId = value;
					this.SendPropertyChanged("PenId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EWCCodeId
		{
			get
			{
				return this._EWCCodeId;
			}
			set
			{
				if ((this._EWCCodeId != value))
				{
					// Guards EWCCodeId with the EWCCode reference in the same way as the other
					// keys.
					if (this._EWCCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceId
		{
			get
			{
				return this._PriceId;
			}
			set
			{
				if ((this._PriceId != value))
				{
					// A loaded Price reference locks PriceId; assign Price to move the item to
					// another row.
					if (this._Price.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PriceId = value;
					this.SendPropertyChanged("PriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitId
		{
			get
			{
				return this._UnitId;
			}
			set
			{
				if ((this._UnitId != value))
				{
					// The guard checks _UnitOfSale, the reference that UnitId keys in the
					// UnitOfSale association.
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitId = value;
					this.SendPropertyChanged("UnitId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippingLocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TippingLocationId
		{
			get
			{
				return this._TippingLocationId;
			}
			set
			{
				if ((this._TippingLocationId != value))
				{
					// TippingLocationId is guarded by the Location reference, whose association
					// uses this column as ThisKey.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TippingLocationId = value;
					this.SendPropertyChanged("TippingLocationId");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this side as the one holding the key: RMCJobItemId here matches
		/// RMCJobItem.Id there.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJobItem_WeighbridgeJobItem", Storage="_RMCJobItem", ThisKey="RMCJobItemId", OtherKey="Id", IsForeignKey=true)]
		public RMCJobItem RMCJobItem
		{
			get
			{
				return this._RMCJobItem.Entity;
			}
			set
			{
				// The previous entity is read first, because the steps below detach this item from
				// it before attaching the new one.
				RMCJobItem previousValue = this._RMCJobItem.Entity;
				// The setter proceeds when the entity differs, or when the reference was never
				// loaded or assigned. The second case lets assigning null to a fresh item still
				// write a null key and mark the reference as assigned.
				if (((previousValue != value) 
							|| (this._RMCJobItem.HasLoadedOrAssignedValue == false)))
				{
					// One PropertyChanging covers both the reference and the key, since both
					// change together below.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before Remove means that if the old parent's
						// collection calls back into this setter, that call sees null on both
						// sides and does nothing.
						this._RMCJobItem.Entity = null;
						// Drops this item from the old RMCJobItem's WeighbridgeJobItems
						// collection, so it is no longer listed under both the old and the new
						// parent.
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					// The reference is stored before Add, so a call back into this setter from the
					// new parent's collection finds the value already in place and changes
					// nothing.
					this._RMCJobItem.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						// The key field is written directly, bypassing the RMCJobItemId setter,
						// whose guard would throw now that the reference is assigned. For example,
						// a value with Id 12 leaves _RMCJobItemId at 12.
						this._RMCJobItemId = value.Id;
					}
					else
					{
						// A null reference leaves the key null, not 0, so the row is saved with no
						// RMCJobItem.
						this._RMCJobItemId = default(System.Nullable<long>);
					}
					// Only the reference name is reported. No separate PropertyChanged is raised
					// for RMCJobItemId, even though its value moved.
					this.SendPropertyChanged("RMCJobItem");
				}
			}
		}
		
		/// <summary>
		/// ThisKey Id with OtherKey WeighbridgeJobItemId: this collection holds the RMCJobItem rows
		/// that point at this item, the reverse of the RMCJobItem reference above.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJobItem_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="WeighbridgeJobItemId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				// Assign loads the given items into the existing EntitySet rather than replacing
				// it, so the collection built in the constructor, with its attach and detach
				// callbacks, stays in place.
				this._RMCJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_WeighbridgeJobItem", Storage="_Bay", ThisKey="BayId", OtherKey="Id", IsForeignKey=true)]
		public Bay Bay
		{
			get
			{
				return this._Bay.Entity;
			}
			set
			{
				// Example: moving from a Bay with Id 3 to one with Id 7 removes this item from the
				// first Bay's WeighbridgeJobItems, adds it to the second's, and leaves _BayId at
				// 7.
				Bay previousValue = this._Bay.Entity;
				if (((previousValue != value) 
							|| (this._Bay.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before Remove for the same reason as in the RMCJobItem setter.
						this._Bay.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._Bay.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						// Copies the Bay's Id into the key directly, bypassing the BayId setter
						// and its guard.
						this._BayId = value.Id;
					}
					else
					{
						// A null Bay leaves BayId null.
						this._BayId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bay");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJobItem_WeighbridgeJobItem", Storage="_MaterialJobItem", ThisKey="MaterialJobItemId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJobItem MaterialJobItem
		{
			get
			{
				return this._MaterialJobItem.Entity;
			}
			set
			{
				// The reference setters all follow the same order: detach from the old parent,
				// store the new reference, attach to the new parent, then copy its key.
				MaterialJobItem previousValue = this._MaterialJobItem.Entity;
				if (((previousValue != value) 
							|| (this._MaterialJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialJobItem.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._MaterialJobItem.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						// The long key is taken from MaterialJobItem.Id. As with the other
						// references, the value's Id is read when it is assigned, so a
						// MaterialJobItem that is later given a new Id does not update this field.
						this._MaterialJobItemId = value.Id;
					}
					else
					{
						this._MaterialJobItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJobItem");
				}
			}
		}
		
		/// <summary>
		/// MaterialJobItem rows whose WeighbridgeJobItemId is this item's Id; handled by
		/// attach_MaterialJobItems and detach_MaterialJobItems.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJobItem_MaterialJobItem", Storage="_MaterialJobItems", ThisKey="Id", OtherKey="WeighbridgeJobItemId")]
		public EntitySet<MaterialJobItem> MaterialJobItems
		{
			get
			{
				return this._MaterialJobItems;
			}
			set
			{
				// Assign keeps the original EntitySet instance and its callbacks.
				this._MaterialJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Pen_WeighbridgeJobItem", Storage="_Pen", ThisKey="PenId", OtherKey="Id", IsForeignKey=true)]
		public Pen Pen
		{
			get
			{
				return this._Pen.Entity;
			}
			set
			{
				// Same detach-then-attach sequence as the Bay setter, keyed on PenId.
				Pen previousValue = this._Pen.Entity;
				if (((previousValue != value) 
							|| (this._Pen.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Pen.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._Pen.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						// Writes the Pen's Id into the key field, bypassing the guarded PenId
						// setter.
						this._PenId = value.Id;
					}
					else
					{
						this._PenId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Pen");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_WeighbridgeJobItem", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				// EWCCode follows the same pattern; its Id ends up in EWCCodeId.
				EWCCode previousValue = this._EWCCode.Entity;
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._EWCCode.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._EWCCodeId = value.Id;
					}
					else
					{
						this._EWCCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_WeighbridgeJobItem", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price
		{
			get
			{
				return this._Price.Entity;
			}
			set
			{
				// The Price setter moves this item between the WeighbridgeJobItems collections of
				// the old and new Price.
				Price previousValue = this._Price.Entity;
				if (((previousValue != value) 
							|| (this._Price.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						// PriceId becomes the assigned Price's Id, or null below when the Price is
						// cleared.
						this._PriceId = value.Id;
					}
					else
					{
						this._PriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_WeighbridgeJobItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				// Assigning a UnitOfSale also sets UnitId, the key named in the association's
				// ThisKey.
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						// The unit's Id goes into _UnitId, not a field named after the property.
						this._UnitId = value.Id;
					}
					else
					{
						this._UnitId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeJobItem", Storage="_Location", ThisKey="TippingLocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				// Assigning a Location updates TippingLocationId, because this association uses
				// that column as its key.
				Location previousValue = this._Location.Entity;
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						// The Location's Id goes into the tipping location key.
						this._TippingLocationId = value.Id;
					}
					else
					{
						this._TippingLocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeJobId
		{
			get
			{
				return this._WeighbridgeJobId;
			}
			set
			{
				// Same guard pattern: once WeighbridgeJob is loaded or assigned, only that
				// reference may change this key.
				if ((this._WeighbridgeJobId != value))
				{
					if (this._WeighbridgeJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WeighbridgeJobId = value;
					this.SendPropertyChanged("WeighbridgeJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_WeighbridgeJobItem", Storage="_WeighbridgeJob", ThisKey="WeighbridgeJobId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJob WeighbridgeJob
		{
			get
			{
				return this._WeighbridgeJob.Entity;
			}
			set
			{
				// Assigning a WeighbridgeJob moves this item from the old job's
				// WeighbridgeJobItems collection to the new one's and copies the new job's Id into
				// WeighbridgeJobId.
				WeighbridgeJob previousValue = this._WeighbridgeJob.Entity;
				if (((previousValue != value) 
							|| (this._WeighbridgeJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WeighbridgeJob.Entity = null;
						previousValue.WeighbridgeJobItems.Remove(this);
					}
					this._WeighbridgeJob.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobItems.Add(this);
						this._WeighbridgeJobId = value.Id;
					}
					else
					{
						// A null job leaves WeighbridgeJobId null, so the item is saved with no
						// job.
						this._WeighbridgeJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJob");
				}
			}
		}
		
		/// <summary>
		/// A plain flag. Setting it does not clear any reference or take the item out of any
		/// collection.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GrossWeight
		{
			get
			{
				return this._GrossWeight;
			}
			set
			{
				// Nullable comparison: null and 0 count as different values, so going from null to
				// 0 raises both events.
				if ((this._GrossWeight != value))
				{
					this.SendPropertyChanging();
					this._GrossWeight = value;
					this.SendPropertyChanged("GrossWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingItemExceptionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LoadingItemExceptionId
		{
			get
			{
				return this._LoadingItemExceptionId;
			}
			set
			{
				if ((this._LoadingItemExceptionId != value))
				{
					this.SendPropertyChanging();
					this._LoadingItemExceptionId = value;
					this.SendPropertyChanged("LoadingItemExceptionId");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) text with no length limit in the mapping.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingItemNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LoadingItemNotes
		{
			get
			{
				return this._LoadingItemNotes;
			}
			set
			{
				// String != compares by value, so assigning an equal string from another source
				// raises no events.
				if ((this._LoadingItemNotes != value))
				{
					this.SendPropertyChanging();
					this._LoadingItemNotes = value;
					this.SendPropertyChanged("LoadingItemNotes");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2): the column holds two decimal places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingQuantity", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> LoadingQuantity
		{
			get
			{
				return this._LoadingQuantity;
			}
			set
			{
				if ((this._LoadingQuantity != value))
				{
					this.SendPropertyChanging();
					this._LoadingQuantity = value;
					this.SendPropertyChanged("LoadingQuantity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TareWeight
		{
			get
			{
				return this._TareWeight;
			}
			set
			{
				if ((this._TareWeight != value))
				{
					this.SendPropertyChanging();
					this._TareWeight = value;
					this.SendPropertyChanged("TareWeight");
				}
			}
		}
		
		/// <summary>
		/// A plain Int with no association in this class, so unlike the keyed ids it has no
		/// reference guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContainerId
		{
			get
			{
				return this._ContainerId;
			}
			set
			{
				if ((this._ContainerId != value))
				{
					this.SendPropertyChanging();
					this._ContainerId = value;
					this.SendPropertyChanged("ContainerId");
				}
			}
		}
		
		/// <summary>
		/// Stored as given; nothing in this class ties it to GrossWeighbridgeTallyNo.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossTally", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GrossTally
		{
			get
			{
				return this._GrossTally;
			}
			set
			{
				if ((this._GrossTally != value))
				{
					this.SendPropertyChanging();
					this._GrossTally = value;
					this.SendPropertyChanged("GrossTally");
				}
			}
		}
		
		/// <summary>
		/// Nullable timestamp; null means no value was stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> GrossWeightDateTime
		{
			get
			{
				return this._GrossWeightDateTime;
			}
			set
			{
				if ((this._GrossWeightDateTime != value))
				{
					this.SendPropertyChanging();
					this._GrossWeightDateTime = value;
					this.SendPropertyChanged("GrossWeightDateTime");
				}
			}
		}
		
		/// <summary>
		/// A single nullable char mapped to NChar(1).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightType", DbType="NChar(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> GrossWeightType
		{
			get
			{
				return this._GrossWeightType;
			}
			set
			{
				if ((this._GrossWeightType != value))
				{
					this.SendPropertyChanging();
					this._GrossWeightType = value;
					this.SendPropertyChanged("GrossWeightType");
				}
			}
		}
		
		/// <summary>
		/// Free text; nothing in this class checks it against GrossWeight or GrossWeightDateTime.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string GrossWeightUser
		{
			get
			{
				return this._GrossWeightUser;
			}
			set
			{
				if ((this._GrossWeightUser != value))
				{
					this.SendPropertyChanging();
					this._GrossWeightUser = value;
					this.SendPropertyChanged("GrossWeightUser");
				}
			}
		}
		
		/// <summary>
		/// Stored only when assigned. No setter in this class touches LastModified or
		/// LastModifiedBy when another property changes.
		/// </summary>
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
		/// Totals are plain stored columns. No setter here recomputes Total, VatTotal or NettTotal
		/// when a price or quantity changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NettTotal", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> NettTotal
		{
			get
			{
				return this._NettTotal;
			}
			set
			{
				if ((this._NettTotal != value))
				{
					this.SendPropertyChanging();
					this._NettTotal = value;
					this.SendPropertyChanged("NettTotal");
				}
			}
		}
		
		/// <summary>
		/// Stored as given. Nothing in this class derives NettWeight from GrossWeight and
		/// TareWeight.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NettWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NettWeight
		{
			get
			{
				return this._NettWeight;
			}
			set
			{
				if ((this._NettWeight != value))
				{
					this.SendPropertyChanging();
					this._NettWeight = value;
					this.SendPropertyChanged("NettWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					// ProductId is guarded by the Product reference in the same way as the other
					// keys, even though the Product setter itself updates only this side.
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductPrice
		{
			get
			{
				return this._ProductPrice;
			}
			set
			{
				if ((this._ProductPrice != value))
				{
					this.SendPropertyChanging();
					this._ProductPrice = value;
					this.SendPropertyChanged("ProductPrice");
				}
			}
		}
		
		/// <summary>
		/// The DEFAULT in DbType describes the column only; the field keeps whatever is assigned,
		/// starting from default(char).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPriceBuyOrSell", DbType="char DEFAULT 'S'", UpdateCheck=UpdateCheck.Never)]
		public char ProductPriceBuyOrSell
		{
			get
			{
				return this._ProductPriceBuyOrSell;
			}
			set
			{
				if ((this._ProductPriceBuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._ProductPriceBuyOrSell = value;
					this.SendPropertyChanged("ProductPriceBuyOrSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyUnits", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QtyUnits
		{
			get
			{
				return this._QtyUnits;
			}
			set
			{
				if ((this._QtyUnits != value))
				{
					this.SendPropertyChanging();
					this._QtyUnits = value;
					this.SendPropertyChanged("QtyUnits");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequestedQty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RequestedQty
		{
			get
			{
				return this._RequestedQty;
			}
			set
			{
				if ((this._RequestedQty != value))
				{
					this.SendPropertyChanging();
					this._RequestedQty = value;
					this.SendPropertyChanged("RequestedQty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareTally", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TareTally
		{
			get
			{
				return this._TareTally;
			}
			set
			{
				// TareTally is independent of GrossTally; each is written separately.
				if ((this._TareTally != value))
				{
					this.SendPropertyChanging();
					this._TareTally = value;
					this.SendPropertyChanged("TareTally");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TareWeightDateTime
		{
			get
			{
				return this._TareWeightDateTime;
			}
			set
			{
				if ((this._TareWeightDateTime != value))
				{
					this.SendPropertyChanging();
					this._TareWeightDateTime = value;
					this.SendPropertyChanged("TareWeightDateTime");
				}
			}
		}
		
		/// <summary>
		/// Nullable single char, like GrossWeightType.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightType", DbType="NChar(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> TareWeightType
		{
			get
			{
				return this._TareWeightType;
			}
			set
			{
				if ((this._TareWeightType != value))
				{
					this.SendPropertyChanging();
					this._TareWeightType = value;
					this.SendPropertyChanged("TareWeightType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TareWeightUser
		{
			get
			{
				return this._TareWeightUser;
			}
			set
			{
				if ((this._TareWeightUser != value))
				{
					this.SendPropertyChanging();
					this._TareWeightUser = value;
					this.SendPropertyChanged("TareWeightUser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Total", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		/// Compare with OriginalUnitPrice, MinPrice and MaxPrice below; nothing in this class keeps
		/// UnitPrice inside that range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> UnitPrice
		{
			get
			{
				return this._UnitPrice;
			}
			set
			{
				if ((this._UnitPrice != value))
				{
					this.SendPropertyChanging();
					this._UnitPrice = value;
					this.SendPropertyChanged("UnitPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatTotal", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> VatTotal
		{
			get
			{
				return this._VatTotal;
			}
			set
			{
				if ((this._VatTotal != value))
				{
					this.SendPropertyChanging();
					this._VatTotal = value;
					this.SendPropertyChanged("VatTotal");
				}
			}
		}
		
		/// <summary>
		/// ThisKey Id with OtherKey WeighbridgeJobItemId: the link rows that point at this item.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJobItem_WeighbridgeJobItemCustomerLink", Storage="_WeighbridgeJobItemCustomerLinks", ThisKey="Id", OtherKey="WeighbridgeJobItemId")]
		public EntitySet<WeighbridgeJobItemCustomerLink> WeighbridgeJobItemCustomerLinks
		{
			get
			{
				return this._WeighbridgeJobItemCustomerLinks;
			}
			set
			{
				// Assign refills the existing set, keeping the attach and detach callbacks in
				// force.
				this._WeighbridgeJobItemCustomerLinks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_WeighbridgeJobItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				// Unlike the Bay or Price setters, this one touches no collection on the Product.
				// Only the reference and ProductId change.
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						// ProductId is written directly from the Product's Id.
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		/// <summary>
		/// Free text, stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeighbridgeTallyNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string GrossWeighbridgeTallyNo
		{
			get
			{
				return this._GrossWeighbridgeTallyNo;
			}
			set
			{
				if ((this._GrossWeighbridgeTallyNo != value))
				{
					this.SendPropertyChanging();
					this._GrossWeighbridgeTallyNo = value;
					this.SendPropertyChanged("GrossWeighbridgeTallyNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingStarted", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LoadingStarted
		{
			get
			{
				return this._LoadingStarted;
			}
			set
			{
				if ((this._LoadingStarted != value))
				{
					this.SendPropertyChanging();
					this._LoadingStarted = value;
					this.SendPropertyChanged("LoadingStarted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeighbridgeTallyNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TareWeighbridgeTallyNo
		{
			get
			{
				return this._TareWeighbridgeTallyNo;
			}
			set
			{
				if ((this._TareWeighbridgeTallyNo != value))
				{
					this.SendPropertyChanging();
					this._TareWeighbridgeTallyNo = value;
					this.SendPropertyChanged("TareWeighbridgeTallyNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchBookRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BatchBookRef
		{
			get
			{
				return this._BatchBookRef;
			}
			set
			{
				if ((this._BatchBookRef != value))
				{
					this.SendPropertyChanging();
					this._BatchBookRef = value;
					this.SendPropertyChanged("BatchBookRef");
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
		/// Despite the name, a string column. It is stored as given and not tied to
		/// NetWeightWarningFlagged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWeightWarningEmailed", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NetWeightWarningEmailed
		{
			get
			{
				return this._NetWeightWarningEmailed;
			}
			set
			{
				if ((this._NetWeightWarningEmailed != value))
				{
					this.SendPropertyChanging();
					this._NetWeightWarningEmailed = value;
					this.SendPropertyChanged("NetWeightWarningEmailed");
				}
			}
		}
		
		/// <summary>
		/// Set only by callers; the class does not fill it on construction.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWeightWarningFlagged", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> NetWeightWarningFlagged
		{
			get
			{
				return this._NetWeightWarningFlagged;
			}
			set
			{
				if ((this._NetWeightWarningFlagged != value))
				{
					this.SendPropertyChanging();
					this._NetWeightWarningFlagged = value;
					this.SendPropertyChanged("NetWeightWarningFlagged");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnSiteNotificationSent", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnSiteNotificationSent
		{
			get
			{
				return this._TimeOnSiteNotificationSent;
			}
			set
			{
				if ((this._TimeOnSiteNotificationSent != value))
				{
					this.SendPropertyChanging();
					this._TimeOnSiteNotificationSent = value;
					this.SendPropertyChanged("TimeOnSiteNotificationSent");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new item is saved with false unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FlatRate", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool FlatRate
		{
			get
			{
				return this._FlatRate;
			}
			set
			{
				if ((this._FlatRate != value))
				{
					this.SendPropertyChanging();
					this._FlatRate = value;
					this.SendPropertyChanged("FlatRate");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, defaulting to false on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulagePartLoadFromPrice", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HaulagePartLoadFromPrice
		{
			get
			{
				return this._HaulagePartLoadFromPrice;
			}
			set
			{
				if ((this._HaulagePartLoadFromPrice != value))
				{
					this.SendPropertyChanging();
					this._HaulagePartLoadFromPrice = value;
					this.SendPropertyChanged("HaulagePartLoadFromPrice");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag. Nothing in this class sets it when UnitPrice changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerUnitModifiedAtWeighbridge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PricePerUnitModifiedAtWeighbridge
		{
			get
			{
				return this._PricePerUnitModifiedAtWeighbridge;
			}
			set
			{
				if ((this._PricePerUnitModifiedAtWeighbridge != value))
				{
					this.SendPropertyChanging();
					this._PricePerUnitModifiedAtWeighbridge = value;
					this.SendPropertyChanged("PricePerUnitModifiedAtWeighbridge");
				}
			}
		}
		
		/// <summary>
		/// Haulage amounts are held in four independent Decimal(18,2) columns. No setter links the
		/// unit values to the totals.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulCost", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulCost
		{
			get
			{
				return this._HaulCost;
			}
			set
			{
				if ((this._HaulCost != value))
				{
					this.SendPropertyChanging();
					this._HaulCost = value;
					this.SendPropertyChanged("HaulCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulSell", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulSell
		{
			get
			{
				return this._HaulSell;
			}
			set
			{
				if ((this._HaulSell != value))
				{
					this.SendPropertyChanging();
					this._HaulSell = value;
					this.SendPropertyChanged("HaulSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulUnitCost", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulUnitCost
		{
			get
			{
				return this._HaulUnitCost;
			}
			set
			{
				if ((this._HaulUnitCost != value))
				{
					this.SendPropertyChanging();
					this._HaulUnitCost = value;
					this.SendPropertyChanged("HaulUnitCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulUnitSell", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulUnitSell
		{
			get
			{
				return this._HaulUnitSell;
			}
			set
			{
				if ((this._HaulUnitSell != value))
				{
					this.SendPropertyChanging();
					this._HaulUnitSell = value;
					this.SendPropertyChanged("HaulUnitSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MaxPrice
		{
			get
			{
				return this._MaxPrice;
			}
			set
			{
				if ((this._MaxPrice != value))
				{
					this.SendPropertyChanging();
					this._MaxPrice = value;
					this.SendPropertyChanged("MaxPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MinPrice
		{
			get
			{
				return this._MinPrice;
			}
			set
			{
				if ((this._MinPrice != value))
				{
					this.SendPropertyChanging();
					this._MinPrice = value;
					this.SendPropertyChanged("MinPrice");
				}
			}
		}
		
		/// <summary>
		/// Kept apart from UnitPrice; nothing in this class copies one into the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalUnitPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OriginalUnitPrice
		{
			get
			{
				return this._OriginalUnitPrice;
			}
			set
			{
				if ((this._OriginalUnitPrice != value))
				{
					this.SendPropertyChanging();
					this._OriginalUnitPrice = value;
					this.SendPropertyChanged("OriginalUnitPrice");
				}
			}
		}
		
		/// <summary>
		/// Stored separately from VatTotal, with no calculation between them here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Tax", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Tax
		{
			get
			{
				return this._Tax;
			}
			set
			{
				if ((this._Tax != value))
				{
					this.SendPropertyChanging();
					this._Tax = value;
					this.SendPropertyChanged("Tax");
				}
			}
		}
		
		/// <summary>
		/// A plain Int with no association in this class, so unlike PriceId it has no reference
		/// guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceBandingId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceBandingId
		{
			get
			{
				return this._PriceBandingId;
			}
			set
			{
				if ((this._PriceBandingId != value))
				{
					this.SendPropertyChanging();
					this._PriceBandingId = value;
					this.SendPropertyChanged("PriceBandingId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceLevel", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceLevel
		{
			get
			{
				return this._PriceLevel;
			}
			set
			{
				if ((this._PriceLevel != value))
				{
					this.SendPropertyChanging();
					this._PriceLevel = value;
					this.SendPropertyChanged("PriceLevel");
				}
			}
		}
		
		/// <summary>
		/// Plain key value with no reference in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeContractId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WeighbridgeContractId
		{
			get
			{
				return this._WeighbridgeContractId;
			}
			set
			{
				if ((this._WeighbridgeContractId != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeContractId = value;
					this.SendPropertyChanged("WeighbridgeContractId");
				}
			}
		}
		
		/// <summary>
		/// Plain Int with no guard; it can be changed freely.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeDeviceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WeighbridgeDeviceId
		{
			get
			{
				return this._WeighbridgeDeviceId;
			}
			set
			{
				if ((this._WeighbridgeDeviceId != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeDeviceId = value;
					this.SendPropertyChanged("WeighbridgeDeviceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingPointId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LoadingPointId
		{
			get
			{
				return this._LoadingPointId;
			}
			set
			{
				// Once the LoadingPoint reference is loaded or assigned, a direct change to this
				// id throws.
				if ((this._LoadingPointId != value))
				{
					if (this._LoadingPoint.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LoadingPointId = value;
					this.SendPropertyChanged("LoadingPointId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="LoadingPoint_WeighbridgeJobItem", Storage="_LoadingPoint", ThisKey="LoadingPointId", OtherKey="Id", IsForeignKey=true)]
		public LoadingPoint LoadingPoint
		{
			get
			{
				return this._LoadingPoint.Entity;
			}
			set
			{
				// Updates only this side: the key and the reference change, and no collection on
				// the LoadingPoint is touched.
				LoadingPoint previousValue = this._LoadingPoint.Entity;
				if (((previousValue != value) 
							|| (this._LoadingPoint.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._LoadingPoint.Entity = null;
					}
					this._LoadingPoint.Entity = value;
					if ((value != null))
					{
						// Copies LoadingPoint.Id into the key field, bypassing the guarded
						// LoadingPointId setter.
						this._LoadingPointId = value.Id;
					}
					else
					{
						this._LoadingPointId = default(Nullable<int>);
					}
					this.SendPropertyChanged("LoadingPoint");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SlumpId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SlumpId
		{
			get
			{
				return this._SlumpId;
			}
			set
			{
				// SlumpId is guarded by _RMCSlump, the reference keyed on this column.
				if ((this._SlumpId != value))
				{
					if (this._RMCSlump.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SlumpId = value;
					this.SendPropertyChanged("SlumpId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_WeighbridgeJobItem", Storage="_RMCSlump", ThisKey="SlumpId", OtherKey="Id", IsForeignKey=true)]
		public RMCSlump RMCSlump
		{
			get
			{
				return this._RMCSlump.Entity;
			}
			set
			{
				// Like LoadingPoint, assigning RMCSlump changes only SlumpId and the reference.
				RMCSlump previousValue = this._RMCSlump.Entity;
				if (((previousValue != value) 
							|| (this._RMCSlump.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCSlump.Entity = null;
					}
					this._RMCSlump.Entity = value;
					if ((value != null))
					{
						this._SlumpId = value.Id;
					}
					else
					{
						this._SlumpId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCSlump");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleLoadPositionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleLoadPositionId
		{
			get
			{
				return this._VehicleLoadPositionId;
			}
			set
			{
				if ((this._VehicleLoadPositionId != value))
				{
					// Guarded by the VehicleLoadPosition reference.
					if (this._VehicleLoadPosition.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleLoadPositionId = value;
					this.SendPropertyChanged("VehicleLoadPositionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleLoadPosition_WeighbridgeJobItem", Storage="_VehicleLoadPosition", ThisKey="VehicleLoadPositionId", OtherKey="Id", IsForeignKey=true)]
		public VehicleLoadPosition VehicleLoadPosition
		{
			get
			{
				return this._VehicleLoadPosition.Entity;
			}
			set
			{
				// One-sided like Product: only this item's key and reference change.
				VehicleLoadPosition previousValue = this._VehicleLoadPosition.Entity;
				if (((previousValue != value) 
							|| (this._VehicleLoadPosition.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VehicleLoadPosition.Entity = null;
					}
					this._VehicleLoadPosition.Entity = value;
					if ((value != null))
					{
						this._VehicleLoadPositionId = value.Id;
					}
					else
					{
						this._VehicleLoadPositionId = default(Nullable<int>);
					}
					this.SendPropertyChanged("VehicleLoadPosition");
				}
			}
		}
		
		/// <summary>
		/// A DataContext subscribes here to learn when to snapshot this item's original values.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises PropertyChanging with the shared empty-name arguments. With no subscriber it does
		/// nothing, so an item not tracked by a DataContext changes without notice.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raises PropertyChanged with the name passed in. A new arguments object is created on
		/// every raise.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the _RMCJobItems set when an RMCJobItem is added. It raises PropertyChanging
		/// on this item first, then points the child's WeighbridgeJobItem at this item, which is
		/// how an added child gets its link.
		/// </summary>
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = this;
		}
		
		/// <summary>
		/// Called when an RMCJobItem is removed from the set. Clearing the child's
		/// WeighbridgeJobItem takes away its link to this item.
		/// </summary>
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = null;
		}
		
		/// <summary>
		/// Same role as attach_RMCJobItems, for the MaterialJobItems set.
		/// </summary>
		private void attach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = this;
		}
		
		/// <summary>
		/// Clears the removed MaterialJobItem's back-reference to this item.
		/// </summary>
		private void detach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = null;
		}
		
		/// <summary>
		/// Links an added WeighbridgeJobItemCustomerLink to this item through its
		/// WeighbridgeJobItem property.
		/// </summary>
		private void attach_WeighbridgeJobItemCustomerLinks(WeighbridgeJobItemCustomerLink entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = this;
		}
		
		/// <summary>
		/// Removing a link row from the set clears its WeighbridgeJobItem reference.
		/// </summary>
		private void detach_WeighbridgeJobItemCustomerLinks(WeighbridgeJobItemCustomerLink entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJobItem = null;
		}
	}
}
