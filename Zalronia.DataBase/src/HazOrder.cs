/*
 * Maps one row of the dbo.HazOrder table to a LINQ to SQL entity. Scalar properties wrap the
 * columns, EntityRef fields hold the single-entity links to SkipOrder, HoseType, TrailerTanker,
 * Coupling, Supplier, VehicleType and Quote, and EntitySet fields hold the child PPE-type links
 * and order items. Every scalar setter compares the new value with the stored one. Only on a
 * change does it raise PropertyChanging, write the field, then raise PropertyChanged, which lets a
 * tracking DataContext record the original value before the edit. Each foreign-key id and its
 * navigation property are kept in step: the navigation setter rewrites the id field, and the id
 * setter refuses to run once the reference is loaded or assigned.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
namespace Zalronia.DataBase
{
	/// <summary>
	/// Every column below is mapped with UpdateCheck.Never, so none of them takes part in the
	/// optimistic concurrency check when an update is submitted.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazOrder")]
	public class HazOrder : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging,
		/// since that notification only signals that something is about to change; no per-property
		/// argument object is allocated.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<int> _ProductId;
		
		/// <summary>
		/// Backing field for SkipOrderId; the SkipOrder setter also writes it directly. The other
		/// foreign-key fields below (_TrailerTypeId, _CouplingsId, _HoseTypeId,
		/// _TransportHaulierId, _VehicleTypeId, _QuoteId) follow the same pattern with their own
		/// references.
		/// </summary>
		private System.Nullable<long> _SkipOrderId;

		private bool _Deleted;

		private System.Nullable<int> _TrailerTypeId;

		private System.Nullable<int> _CouplingsId;

		private System.Nullable<decimal> _CouplingDiameter;

		private System.Nullable<int> _HoseTypeId;
		
		private System.Nullable<decimal> _HoseTypeDiameter;
		
		private System.Nullable<decimal> _HoseTypeLength;

		private bool _SolventAccepted;

		private bool _VacuumLoad;

		private bool _TopLoad;

		private System.Nullable<int> _JobType;

		private bool _TransportRequired;

		private System.Nullable<int> _TransportHaulierId;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private string _PortOfLanding;
		
		private string _CoordinationComments;
		
		private string _ServiceFrequency;
		
		private bool _CreateConsignmentNote;

		private System.Nullable<int> _QuoteId;

		/// <summary>
		/// Child rows matched to this order by key; the constructor supplies the callbacks that
		/// keep each child's back-reference in step with membership.
		/// </summary>
		private EntitySet<HazPPETypesLink> _HazPPETypesLinks;
		
		private EntitySet<HazOrderItem> _HazOrderItems;

		/// <summary>
		/// Each EntityRef starts with nothing loaded or assigned, which is the state the matching
		/// id setter checks before allowing the id to change.
		/// </summary>
		private EntityRef<SkipOrder> _SkipOrder;
		
		private EntityRef<HoseType> _HoseType;
		
		private EntityRef<TrailerTanker> _TrailerTanker;
		
		private EntityRef<Coupling> _Coupling;

		private EntityRef<Supplier> _Supplier;
		
		private EntityRef<VehicleType> _VehicleType;

		private EntityRef<Quote> _Quote;

		public HazOrder()
		{
			// Passing attach and detach handlers makes the set call back into this order whenever
			// a child is added or removed, so the child's HazOrder reference follows the
			// collection.
			this._HazPPETypesLinks = new EntitySet<HazPPETypesLink>(new Action<HazPPETypesLink>(this.attach_HazPPETypesLinks), new Action<HazPPETypesLink>(this.detach_HazPPETypesLinks));
			this._HazOrderItems = new EntitySet<HazOrderItem>(new Action<HazOrderItem>(this.attach_HazOrderItems), new Action<HazOrderItem>(this.detach_HazOrderItems));
			this._SkipOrder = default(EntityRef<SkipOrder>);
			this._HoseType = default(EntityRef<HoseType>);
			this._TrailerTanker = default(EntityRef<TrailerTanker>);
			this._Coupling = default(EntityRef<Coupling>);
			this._Supplier = default(EntityRef<Supplier>);
			this._VehicleType = default(EntityRef<VehicleType>);
			this._Quote = default(EntityRef<Quote>);
		}
		
		
		/// <summary>
		/// Identity primary key generated by the database; AutoSync.OnInsert reads the generated
		/// value back into _Id after an insert, so a new object keeps the int default until then.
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
				// Comparing first means re-assigning the same value raises no events and does not
				// mark the entity changed; PropertyChanging must come before the write so a
				// tracker can still see the old value.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
				// Lifted comparison on Nullable<DateTime>: null against null counts as equal, and
				// null against any date counts as a change.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				// String != compares contents, so assigning an equal but separate string instance
				// is a no-op.
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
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
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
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
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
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
					// Once the SkipOrder reference is loaded or assigned, the id may only change
					// through the SkipOrder property. Changing it here would leave id and
					// reference disagreeing, so it throws instead, even when the reference holds
					// null.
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrailerTypeId", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TrailerTypeId
		{
			get
			{
				return this._TrailerTypeId;
			}
			set
			{
				if ((this._TrailerTypeId != value))
				{
					// Same guard as SkipOrderId, but tied to the TrailerTanker reference, whose
					// association uses TrailerTypeId as its key.
					if (this._TrailerTanker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TrailerTypeId = value;
					this.SendPropertyChanged("TrailerTypeId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CouplingsId", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CouplingsId
		{
			get
			{
				return this._CouplingsId;
			}
			set
			{
				if ((this._CouplingsId != value))
				{
					// Guarded by the Coupling reference; after Coupling is loaded or set, change
					// the link through that property.
					if (this._Coupling.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CouplingsId = value;
					this.SendPropertyChanged("CouplingsId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CouplingDiameter", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CouplingDiameter
		{
			get
			{
				return this._CouplingDiameter;
			}
			set
			{
				if ((this._CouplingDiameter != value))
				{
					this.SendPropertyChanging();
					this._CouplingDiameter = value;
					this.SendPropertyChanged("CouplingDiameter");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HoseTypeId", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HoseTypeId
		{
			get
			{
				return this._HoseTypeId;
			}
			set
			{
				if ((this._HoseTypeId != value))
				{
					// Guarded by the HoseType reference, as with the other foreign-key ids.
					if (this._HoseType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HoseTypeId = value;
					this.SendPropertyChanged("HoseTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HoseTypeDiameter", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HoseTypeDiameter
		{
			get
			{
				return this._HoseTypeDiameter;
			}
			set
			{
				if ((this._HoseTypeDiameter != value))
				{
					this.SendPropertyChanging();
					this._HoseTypeDiameter = value;
					this.SendPropertyChanged("HoseTypeDiameter");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HoseTypeLength", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HoseTypeLength
		{
			get
			{
				return this._HoseTypeLength;
			}
			set
			{
				if ((this._HoseTypeLength != value))
				{
					this.SendPropertyChanging();
					this._HoseTypeLength = value;
					this.SendPropertyChanged("HoseTypeLength");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SolventAccepted", UpdateCheck=UpdateCheck.Never)]
		public bool SolventAccepted
		{
			get
			{
				return this._SolventAccepted;
			}
			set
			{
				if ((this._SolventAccepted != value))
				{
					this.SendPropertyChanging();
					this._SolventAccepted = value;
					this.SendPropertyChanged("SolventAccepted");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VacuumLoad", UpdateCheck=UpdateCheck.Never)]
		public bool VacuumLoad
		{
			get
			{
				return this._VacuumLoad;
			}
			set
			{
				if ((this._VacuumLoad != value))
				{
					this.SendPropertyChanging();
					this._VacuumLoad = value;
					this.SendPropertyChanged("VacuumLoad");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TopLoad", UpdateCheck=UpdateCheck.Never)]
		public bool TopLoad
		{
			get
			{
				return this._TopLoad;
			}
			set
			{
				if ((this._TopLoad != value))
				{
					this.SendPropertyChanging();
					this._TopLoad = value;
					this.SendPropertyChanged("TopLoad");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> JobType
		{
			get
			{
				return this._JobType;
			}
			set
			{
				if ((this._JobType != value))
				{
					this.SendPropertyChanging();
					this._JobType = value;
					this.SendPropertyChanged("JobType");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransportRequired", DbType="bit not null", UpdateCheck=UpdateCheck.Never)]
		public bool TransportRequired
		{
			get
			{
				return this._TransportRequired;
			}
			set
			{
				if ((this._TransportRequired != value))
				{
					this.SendPropertyChanging();
					this._TransportRequired = value;
					this.SendPropertyChanged("TransportRequired");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransportHaulierId", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TransportHaulierId
		{
			get
			{
				return this._TransportHaulierId;
			}
			set
			{
				if ((this._TransportHaulierId != value))
				{
					// This id is the key of the Supplier association, so the Supplier reference is
					// what blocks direct changes here.
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TransportHaulierId = value;
					this.SendPropertyChanged("TransportHaulierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleTypeId", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleTypeId
		{
			get
			{
				return this._VehicleTypeId;
			}
			set
			{
				if ((this._VehicleTypeId != value))
				{
					// Guarded by the VehicleType reference.
					if (this._VehicleType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleTypeId = value;
					this.SendPropertyChanged("VehicleTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortOfLanding", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
		public string PortOfLanding
		{
			get
			{
				return this._PortOfLanding;
			}
			set
			{
				if ((this._PortOfLanding != value))
				{
					this.SendPropertyChanging();
					this._PortOfLanding = value;
					this.SendPropertyChanged("PortOfLanding");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CoordinationComments", DbType="NVarChar(Max)", UpdateCheck=UpdateCheck.Never)]
		public string CoordinationComments
		{
			get
			{
				return this._CoordinationComments;
			}
			set
			{
				if ((this._CoordinationComments != value))
				{
					this.SendPropertyChanging();
					this._CoordinationComments = value;
					this.SendPropertyChanged("CoordinationComments");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ServiceFrequency", DbType="NVarChar(Max)", UpdateCheck=UpdateCheck.Never)]
		public string ServiceFrequency
		{
			get
			{
				return this._ServiceFrequency;
			}
			set
			{
				if ((this._ServiceFrequency != value))
				{
					this.SendPropertyChanging();
					this._ServiceFrequency = value;
					this.SendPropertyChanged("ServiceFrequency");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateConsignmentNote", DbType="bit not null", UpdateCheck=UpdateCheck.Never)]
		public bool CreateConsignmentNote
		{
			get
			{
				return this._CreateConsignmentNote;
			}
			set
			{
				if ((this._CreateConsignmentNote != value))
				{
					this.SendPropertyChanging();
					this._CreateConsignmentNote = value;
					this.SendPropertyChanged("CreateConsignmentNote");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuoteId
		{
			get
			{
				return this._QuoteId;
			}
			set
			{
				if ((this._QuoteId != value))
				{
					// Guarded by the Quote reference; a loaded or assigned Quote makes this setter
					// throw on any real change.
					if (this._Quote.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuoteId = value;
					this.SendPropertyChanged("QuoteId");
				}
			}
		}
		
		/// <summary>
		/// Children are matched by their HazOrderId against this order's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrder_HazPPETypesLink", Storage="_HazPPETypesLinks", ThisKey="Id", OtherKey="HazOrderId")]
		public EntitySet<HazPPETypesLink> HazPPETypesLinks
		{
			get
			{
				return this._HazPPETypesLinks;
			}
			set
			{
				// Assign replaces the contents of the existing set with the given items rather
				// than swapping the instance, so the attach and detach handlers wired in the
				// constructor still run.
				this._HazPPETypesLinks.Assign(value);
			}
		}
		
		/// <summary>
		/// Order items are matched by their OrderId column against this order's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrder_HazOrderItem", Storage="_HazOrderItems", ThisKey="Id", OtherKey="OrderId")]
		public EntitySet<HazOrderItem> HazOrderItems
		{
			get
			{
				return this._HazOrderItems;
			}
			set
			{
				this._HazOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_HazOrder", Storage="_SkipOrder", ThisKey="SkipOrderId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrder SkipOrder
		{
			get
			{
				return this._SkipOrder.Entity;
			}
			set
			{
				SkipOrder previousValue = this._SkipOrder.Entity;
				// Proceeds on a real change, or when the reference was never loaded or assigned.
				// On a new order, setting SkipOrder = null still runs: it stores null, sets
				// SkipOrderId to null and marks the reference assigned, after which setting
				// SkipOrderId throws.
				if (((previousValue != value) 
							|| (this._SkipOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing this side first means a re-entrant call that sets SkipOrder to
						// null here finds no change and returns instead of looping.
						this._SkipOrder.Entity = null;
						// SkipOrder exposes a single HazOrders reference rather than a collection,
						// so the old parent is unlinked by nulling that reference.
						previousValue.HazOrders = null;
					}
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						value.HazOrders = this;
						// The id is written to the field, not through SkipOrderId, whose guard
						// would now throw because the reference has just been assigned; this also
						// avoids a second round of events.
						this._SkipOrderId = value.Id;
					}
					else
					{
						// Removing the link also clears the foreign key, so the row carries NULL
						// in SkipOrderId.
						this._SkipOrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HoseType_HazOrder", Storage="_HoseType", ThisKey="HoseTypeId", OtherKey="Id", IsForeignKey=true)]
		public HoseType HoseType
		{
			get
			{
				return this._HoseType.Entity;
			}
			set
			{
				HoseType previousValue = this._HoseType.Entity;
				if (((previousValue != value) 
							|| (this._HoseType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HoseType.Entity = null;
						// Unlike SkipOrder and Quote, HoseType keeps a collection of orders, so
						// this order is removed from the old one and added to the new one.
						previousValue.HazOrders.Remove(this);
					}
					this._HoseType.Entity = value;
					if ((value != null))
					{
						value.HazOrders.Add(this);
						this._HoseTypeId = value.Id;
					}
					else
					{
						// Setting HoseType to null also nulls HoseTypeId.
						this._HoseTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("HoseType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TrailerTanker_HazOrder", Storage="_TrailerTanker", ThisKey="TrailerTypeId", OtherKey="Id", IsForeignKey=true)]
		public TrailerTanker TrailerTanker
		{
			get
			{
				return this._TrailerTanker.Entity;
			}
			set
			{
				TrailerTanker previousValue = this._TrailerTanker.Entity;
				if (((previousValue != value) 
							|| (this._TrailerTanker.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TrailerTanker.Entity = null;
						// Same collection-based unlink as HoseType, with the reference cleared
						// first so a re-entrant set to null finds nothing to change.
						previousValue.HazOrders.Remove(this);
					}
					this._TrailerTanker.Entity = value;
					if ((value != null))
					{
						value.HazOrders.Add(this);
						// The trailer's Id goes into TrailerTypeId, the column named as ThisKey
						// for this association.
						this._TrailerTypeId = value.Id;
					}
					else
					{
						this._TrailerTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TrailerTanker");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Coupling_HazOrder", Storage="_Coupling", ThisKey="CouplingsId", OtherKey="Id", IsForeignKey=true)]
		public Coupling Coupling
		{
			get
			{
				return this._Coupling.Entity;
			}
			set
			{
				Coupling previousValue = this._Coupling.Entity;
				if (((previousValue != value) 
							|| (this._Coupling.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Coupling.Entity = null;
						previousValue.HazOrders.Remove(this);
					}
					this._Coupling.Entity = value;
					if ((value != null))
					{
						value.HazOrders.Add(this);
						// Note the plural field name: the Coupling's Id is stored in _CouplingsId.
						this._CouplingsId = value.Id;
					}
					else
					{
						this._CouplingsId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Coupling");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_HazOrder", Storage="_Supplier", ThisKey="TransportHaulierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						// The Supplier link is carried by TransportHaulierId, so assigning a
						// Supplier overwrites that id.
						previousValue.HazOrders.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.HazOrders.Add(this);
						// The Supplier's Id becomes TransportHaulierId, keeping the column that
						// the association maps in agreement with the object graph.
						this._TransportHaulierId = value.Id;
					}
					else
					{
						this._TransportHaulierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_HazOrder", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
		public VehicleType VehicleType
		{
			get
			{
				return this._VehicleType.Entity;
			}
			set
			{
				VehicleType previousValue = this._VehicleType.Entity;
				if (((previousValue != value) 
							|| (this._VehicleType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VehicleType.Entity = null;
						previousValue.HazOrders.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						value.HazOrders.Add(this);
						// VehicleTypeId follows the assigned VehicleType, or becomes null when the
						// type is removed.
						this._VehicleTypeId = value.Id;
					}
					else
					{
						this._VehicleTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("VehicleType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Quote_HazOrder", Storage="_Quote", ThisKey="QuoteId", OtherKey="Id", IsForeignKey=true)]
		public Quote Quote
		{
			get
			{
				return this._Quote.Entity;
			}
			set
			{
				Quote previousValue = this._Quote.Entity;
				if (((previousValue != value) 
							|| (this._Quote.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Quote.Entity = null;
						// Quote, like SkipOrder, holds a single HazOrders reference, so the old
						// quote is unlinked by setting it to null rather than removing from a
						// list.
						previousValue.HazOrders = null;
					}
					this._Quote.Entity = value;
					if ((value != null))
					{
						value.HazOrders = this;
						// QuoteId is written straight to the field for the same reason as in
						// SkipOrder: the id setter's guard would throw now that the reference is
						// assigned.
						this._QuoteId = value.Id;
					}
					else
					{
						this._QuoteId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Quote");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Sent with no property name before any change, including child additions and removals;
		/// virtual so a subclass can add behaviour around the notification.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this one names the property, so a new args object is made per
		/// change.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a link is added to HazPPETypesLinks. It raises changing on this order first,
		/// then points the child's HazOrder back at this order so both ends agree.
		/// </summary>
		private void attach_HazPPETypesLinks(HazPPETypesLink entity)
		{
			this.SendPropertyChanging();
			entity.HazOrder = this;
		}
		
		/// <summary>
		/// Runs when a link leaves the set; the child's HazOrder is cleared so it no longer refers
		/// to this order.
		/// </summary>
		private void detach_HazPPETypesLinks(HazPPETypesLink entity)
		{
			this.SendPropertyChanging();
			entity.HazOrder = null;
		}
		
		/// <summary>
		/// Same as the PPE-link handler, for order items added to HazOrderItems.
		/// </summary>
		private void attach_HazOrderItems(HazOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.HazOrder = this;
		}
		
		/// <summary>
		/// Clears the removed item's HazOrder after raising changing on this order.
		/// </summary>
		private void detach_HazOrderItems(HazOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.HazOrder = null;
		}
	}
}
