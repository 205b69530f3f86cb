/*
 * Maps each row of the dbo.SkipOrderCharge table to one LINQ to SQL entity that the DataContext
 * can track, insert and update. Every column setter follows the same order: return early if the
 * value is unchanged, raise PropertyChanging, write the field, then raise PropertyChanged with the
 * property name. Foreign key columns are paired with EntityRef associations, and the setters keep
 * the scalar key in step with the referenced object. Two EntitySet collections (Permits and
 * SkipJobCharges) point each child back at this charge through attach and detach callbacks. All
 * columns use UpdateCheck.Never, so an update's WHERE clause does not compare original values to
 * detect concurrent edits.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SkipOrderCharge")]
	public partial class SkipOrderCharge : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging event, so
		/// each change costs no allocation. Listeners learn only that this entity is about to
		/// change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// The EntityRef fields start as default structs and load their target lazily on first read
		/// of Entity. Their HasLoadedOrAssignedValue flag decides whether the matching key column
		/// may still be written directly.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// Child rows whose SkipOrderChargeId equals this Id; the constructor builds it with
		/// callbacks, so it is never null on a new instance.
		/// </summary>
		private EntitySet<Permit> _Permits;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<long> _SkipOrderId;
		
		private EntityRef<SkipOrder> _SkipOrder;
		
		/// <summary>
		/// Nullable because the column allows NULL; NChar(1) holds exactly one character.
		/// </summary>
		private System.Nullable<char> _BuyOrSell;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<decimal> _PPU;
		
		private System.Nullable<decimal> _Qty;
		
		/// <summary>
		/// Stored as its own column; nothing in this class derives it from PPU and Qty or keeps the
		/// three consistent.
		/// </summary>
		private System.Nullable<decimal> _Total;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		private System.Nullable<System.DateTime> _AssociatedDate;
		
		private System.Nullable<decimal> _CHPPU;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CustOrderNo;
		
		/// <summary>
		/// Bit NOT NULL columns map to plain bool, so a new entity holds false until set.
		/// </summary>
		private bool _Deleted;
		
		private bool _Hidden;
		
		private string _LookupCode;
		
		private System.Nullable<long> _OrderId;
		
		private System.Nullable<short> _PeriodicChargeType;
		
		private bool _PortalCreated;
		
		private System.Nullable<long> _PortalId;
		
		private bool _PreviousSystemPermit;
		
		private string _ProductDescriptionOverride;
		
		private string _Ref;
		
		private bool _RequiredCharge;
		
		private bool _UseOnRecurrenceJobCreation;
		
		private EntitySet<SkipJobCharge> _SkipJobCharges;
		
		/// <summary>
		/// Only the associations need setup; every column field keeps the CLR default (null, 0 or
		/// false) until loaded or set.
		/// </summary>
		public SkipOrderCharge()
		{
			this._Outlet = default(EntityRef<Outlet>);
			// Passing attach and detach delegates means adding or removing a Permit through this
			// set also rewrites that Permit's SkipOrderCharge reference, keeping both sides in
			// step.
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._SkipOrder = default(EntityRef<SkipOrder>);
			this._Product = default(EntityRef<Product>);
			this._SkipJobCharges = new EntitySet<SkipJobCharge>(new Action<SkipJobCharge>(this.attach_SkipJobCharges), new Action<SkipJobCharge>(this.detach_SkipJobCharges));
		}
		
		/// <summary>
		/// The database generates the identity and AutoSync.OnInsert copies it back after
		/// SubmitChanges inserts the row, so a new entity reads 0 here until then.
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
				// Lifted comparison on value types means setting the current value raises no
				// events and marks nothing as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// A raw key with no navigation counterpart of its own; the Outlet property below writes
		/// its field directly.
		/// </summary>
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
					// Once the Outlet reference has been loaded or assigned, the key may only
					// change through the Outlet property. For example, after reading
					// charge.Outlet, setting OutletId = 5 throws, while charge.Outlet =
					// outletWithId5 works and updates the key.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				if ((this._UnitOfSaleId != value))
				{
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderId
		{
			get
			{
				return this._SkipOrderId;
			}
			set
			{
				if ((this._SkipOrderId != value))
				{
					if (this._SkipOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipOrderId = value;
					this.SendPropertyChanged("SkipOrderId");
				}
			}
		}
		
		/// <summary>
		/// Keeps both sides in step: the charge leaves the old outlet's SkipOrderCharges and joins
		/// the new one's, and OutletId follows the new outlet's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SkipOrderCharge", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The second test lets an assignment run even when it equals the current unloaded
				// value, so the reference becomes marked as assigned and later key writes are
				// guarded.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before Remove means that if the removal re-enters
						// this setter with null, the check above sees an equal, already-assigned
						// value and returns instead of looping.
						this._Outlet.Entity = null;
						previousValue.SkipOrderCharges.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Added only after the reference is stored, so a re-entrant assignment of
						// the same outlet is a no-op.
						value.SkipOrderCharges.Add(this);
						// Writes the field, not the OutletId property, which would throw because
						// the reference now has an assigned value. Only a "Outlet" change is
						// announced, not "OutletId".
						this._OutletId = value.Id;
					}
					else
					{
						// Assigning null detaches the charge and clears the key, so the column is
						// saved as NULL.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Assign replaces the current contents with the given sequence, and each add or remove
		/// runs the attach or detach callback below.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrderCharge_Permit", Storage="_Permits", ThisKey="Id", OtherKey="SkipOrderChargeId")]
		public EntitySet<Permit> Permits
		{
			get
			{
				return this._Permits;
			}
			set
			{
				this._Permits.Assign(value);
			}
		}
		
		/// <summary>
		/// Same sequence as Outlet: leave the old unit's SkipOrderCharges, join the new one's, and
		/// copy its Id into UnitOfSaleId without going through the guarded setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_SkipOrderCharge", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.SkipOrderCharges.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.SkipOrderCharges.Add(this);
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						this._UnitOfSaleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		/// <summary>
		/// Unlike Outlet and UnitOfSale, this setter touches no collection on the SkipOrder side;
		/// it only swaps the reference and copies the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipOrderCharge", Storage="_SkipOrder", ThisKey="SkipOrderId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrder SkipOrder
		{
			get
			{
				return this._SkipOrder.Entity;
			}
			set
			{
				// Reading Entity here loads the current SkipOrder if it has not been loaded yet,
				// before the comparison.
				if ((this._SkipOrder.Entity != value))
				{
					this.SendPropertyChanging();
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						this._SkipOrderId = value.Id;
					}
					else
					{
						this._SkipOrderId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BuyOrSell", DbType="NChar(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> BuyOrSell
		{
			get
			{
				return this._BuyOrSell;
			}
			set
			{
				if ((this._BuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._BuyOrSell = value;
					this.SendPropertyChanged("BuyOrSell");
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
		/// Decimal(18,2) keeps two decimal places, so a value such as 1.005 is not held exactly
		/// once stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PPU", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Unlike Outlet, this setter updates no collection on the Product side; it only replaces
		/// the reference and copies Product.Id into ProductId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipOrderCharge", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing then assigning leaves the same end state as assigning directly;
						// no removal from the old product follows.
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AssociatedDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> AssociatedDate
		{
			get
			{
				return this._AssociatedDate;
			}
			set
			{
				if ((this._AssociatedDate != value))
				{
					this.SendPropertyChanging();
					this._AssociatedDate = value;
					this.SendPropertyChanged("AssociatedDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHPPU", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHPPU
		{
			get
			{
				return this._CHPPU;
			}
			set
			{
				if ((this._CHPPU != value))
				{
					this.SendPropertyChanging();
					this._CHPPU = value;
					this.SendPropertyChanged("CHPPU");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustOrderNo
		{
			get
			{
				return this._CustOrderNo;
			}
			set
			{
				if ((this._CustOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNo = value;
					this.SendPropertyChanged("CustOrderNo");
				}
			}
		}
		
		/// <summary>
		/// The row stays in the table when this is true; this class does not filter such rows out
		/// of any query.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Hidden", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Hidden
		{
			get
			{
				return this._Hidden;
			}
			set
			{
				if ((this._Hidden != value))
				{
					this.SendPropertyChanging();
					this._Hidden = value;
					this.SendPropertyChanged("Hidden");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookupCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LookupCode
		{
			get
			{
				return this._LookupCode;
			}
			set
			{
				if ((this._LookupCode != value))
				{
					this.SendPropertyChanging();
					this._LookupCode = value;
					this.SendPropertyChanged("LookupCode");
				}
			}
		}
		
		/// <summary>
		/// No association is mapped for this column, so unlike SkipOrderId it can be set at any
		/// time without a guard.
		/// </summary>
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
					this.SendPropertyChanging();
					this._OrderId = value;
					this.SendPropertyChanged("OrderId");
				}
			}
		}
		
		/// <summary>
		/// Stored as a raw SmallInt; this class gives no meaning to its values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PeriodicChargeType", DbType="SmallInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<short> PeriodicChargeType
		{
			get
			{
				return this._PeriodicChargeType;
			}
			set
			{
				if ((this._PeriodicChargeType != value))
				{
					this.SendPropertyChanging();
					this._PeriodicChargeType = value;
					this.SendPropertyChanged("PeriodicChargeType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PortalCreated
		{
			get
			{
				return this._PortalCreated;
			}
			set
			{
				if ((this._PortalCreated != value))
				{
					this.SendPropertyChanging();
					this._PortalCreated = value;
					this.SendPropertyChanged("PortalCreated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PortalId
		{
			get
			{
				return this._PortalId;
			}
			set
			{
				if ((this._PortalId != value))
				{
					this.SendPropertyChanging();
					this._PortalId = value;
					this.SendPropertyChanged("PortalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousSystemPermit", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PreviousSystemPermit
		{
			get
			{
				return this._PreviousSystemPermit;
			}
			set
			{
				if ((this._PreviousSystemPermit != value))
				{
					this.SendPropertyChanging();
					this._PreviousSystemPermit = value;
					this.SendPropertyChanged("PreviousSystemPermit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductDescriptionOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProductDescriptionOverride
		{
			get
			{
				return this._ProductDescriptionOverride;
			}
			set
			{
				if ((this._ProductDescriptionOverride != value))
				{
					this.SendPropertyChanging();
					this._ProductDescriptionOverride = value;
					this.SendPropertyChanged("ProductDescriptionOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Ref
		{
			get
			{
				return this._Ref;
			}
			set
			{
				if ((this._Ref != value))
				{
					this.SendPropertyChanging();
					this._Ref = value;
					this.SendPropertyChanged("Ref");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequiredCharge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool RequiredCharge
		{
			get
			{
				return this._RequiredCharge;
			}
			set
			{
				if ((this._RequiredCharge != value))
				{
					this.SendPropertyChanging();
					this._RequiredCharge = value;
					this.SendPropertyChanged("RequiredCharge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseOnRecurrenceJobCreation", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UseOnRecurrenceJobCreation
		{
			get
			{
				return this._UseOnRecurrenceJobCreation;
			}
			set
			{
				if ((this._UseOnRecurrenceJobCreation != value))
				{
					this.SendPropertyChanging();
					this._UseOnRecurrenceJobCreation = value;
					this.SendPropertyChanged("UseOnRecurrenceJobCreation");
				}
			}
		}
		
		/// <summary>
		/// Works like Permits: Assign replaces the contents, and the callbacks keep each
		/// SkipJobCharge's SkipOrderCharge pointing at this entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrderCharge_SkipJobCharge", Storage="_SkipJobCharges", ThisKey="Id", OtherKey="SkipOrderChargeId")]
		public EntitySet<SkipJobCharge> SkipJobCharges
		{
			get
			{
				return this._SkipJobCharges;
			}
			set
			{
				this._SkipJobCharges.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before a field changes so the change tracker can record the entity's original
		/// state first; with no subscribers it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object per call carries the property name, unlike the shared empty one used
		/// for PropertyChanging.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a Permit is added to Permits. Announcing a change first lets tracking record
		/// this entity before the child's reference is rewritten to point here.
		/// </summary>
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrderCharge = this;
		}
		
		/// <summary>
		/// Runs when a Permit is removed from Permits, clearing its back-reference so it no longer
		/// points at this charge.
		/// </summary>
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrderCharge = null;
		}
		
		/// <summary>
		/// Same role as attach_Permits for the SkipJobCharges set: the added child is pointed at
		/// this charge.
		/// </summary>
		private void attach_SkipJobCharges(SkipJobCharge entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrderCharge = this;
		}
		
		/// <summary>
		/// Clears the removed SkipJobCharge's back-reference after announcing the change, mirroring
		/// detach_Permits.
		/// </summary>
		private void detach_SkipJobCharges(SkipJobCharge entity)
		{
			this.SendPropertyChanging();
			entity.SkipOrderCharge = null;
		}
	}
}
