/*
 * Maps one row of the dbo.RMCJob table to an object that LINQ to SQL can load, track and write
 * back, with one property per column and navigation properties for related rows. Column values sit
 * in private fields that the mapping reads and writes directly. The public setters compare the new
 * value, raise PropertyChanging before the write and PropertyChanged after it, so an attached
 * DataContext learns of every edit. Foreign-key IDs share state with their entity references:
 * assigning a related entity rewrites the ID, and once that reference is loaded or assigned, the
 * ID setter refuses direct edits. Child collections are EntitySets whose attach and detach
 * callbacks point each added or removed item back at this job.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCJob")]
	public partial class RMCJob : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One static instance serves every PropertyChanging notification from every job, so no
		/// argument object is allocated per edit. Its property name is empty, so a handler learns
		/// only that this job is about to change, not which member will change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing field of the identity primary key. A job that has never been inserted holds 0
		/// here until the insert reads the database value back.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Holds PaymentBreakdown rows whose RMCJobId equals this job's Id. The constructor builds
		/// it with the attach and detach callbacks below, so this field must never be replaced,
		/// only filled or emptied.
		/// </summary>
		private EntitySet<PaymentBreakdown> _PaymentBreakdowns;
		
		/// <summary>
		/// Holds RMCJobItem rows whose RMCJobId equals this job's Id, wired to attach_RMCJobItems
		/// and detach_RMCJobItems in the constructor.
		/// </summary>
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		/// <summary>
		/// Raw outlet key. The Outlet setter overwrites it with the assigned outlet's Id, or clears
		/// it to null, so it always follows _Outlet once an outlet has been assigned.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// Holds the outlet that OutletId points to. Its HasLoadedOrAssignedValue flag decides
		/// whether OutletId may still be set directly.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// Second outlet key, bound to _Outlet1 and Outlet1 rather than to _Outlet, so one job can
		/// refer to two outlets at the same time.
		/// </summary>
		private System.Nullable<int> _TippOutletId;
		
		/// <summary>
		/// Reference that TippOutletId points to. On the outlet side it is paired with the RMCJobs1
		/// collection, not RMCJobs.
		/// </summary>
		private EntityRef<Outlet> _Outlet1;
		
		/// <summary>
		/// Raw key for InQueryType. Once _InQueryType is loaded or assigned, this key can be
		/// changed only through the InQueryType property.
		/// </summary>
		private System.Nullable<int> _InQueryTypeId;
		
		private EntityRef<InQueryType> _InQueryType;
		
		/// <summary>
		/// Key of the vehicle schedule this job belongs to, kept in step with _VehicleSchedule by
		/// the VehicleSchedule setter.
		/// </summary>
		private System.Nullable<long> _VehicleScheduleId;
		
		private EntityRef<VehicleSchedule> _VehicleSchedule;
		
		/// <summary>
		/// The haulier key belongs to the Supplier association (ThisKey="HaulierId"), so the entity
		/// it points to is a Supplier and _Supplier guards it.
		/// </summary>
		private System.Nullable<int> _HaulierId;
		
		private EntityRef<Supplier> _Supplier;
		
		/// <summary>
		/// Order key that the RMCOrder setter copies from the assigned order. The RMCOrderId setter
		/// refuses edits once _RMCOrder has a loaded or assigned value.
		/// </summary>
		private System.Nullable<long> _RMCOrderId;
		
		private EntityRef<RMCOrder> _RMCOrder;
		
		/// <summary>
		/// Non-nullable flag kept in the row. Setting it changes only the column value; it does not
		/// remove the row.
		/// </summary>
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Date;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _Status;
		
		private string _TicketNo;
		
		private string _Notes;
		
		private System.Nullable<decimal> _ActuallyDelivered;
		
		private System.Nullable<double> _CustomerFeedbackRating;
		
		/// <summary>
		/// Binary column data. Setters compare arrays by reference, never by content.
		/// </summary>
		private byte[] _CustomerSignature;
		
		private string _CustomerSignedBy;
		
		private byte[] _DeclarationSignature;
		
		private string _DeclarationSignedBy;
		
		private string _Driver;
		
		private string _DriverFeedback;
		
		private string _DriverHandheldActual;
		
		private byte[] _DriverSignature;
		
		private string _DriverSignedBy;
		
		private byte[] _ExtraWaterSignature;
		
		private string _ExtraWaterSignedBy;
		
		private string _Guid;
		
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		private string _MobileDeliveryNotes;
		
		private bool _MobileReceived;
		
		private string _ParkingTicket;
		
		private string _ParkingTicketValue;
		
		private System.Nullable<int> _StatusMobile;
		
		private System.Nullable<System.DateTime> _TimeComplete;
		
		private System.Nullable<System.DateTime> _TimeJobSelected;
		
		private System.Nullable<System.DateTime> _TimeOnDeliverSite;
		
		private System.Nullable<System.DateTime> _TimeOnRouteToDeliver;
		
		private System.Nullable<System.DateTime> _TimeStartPour;
		
		private System.Nullable<System.DateTime> _TimeStopPour;
		
		private System.Nullable<decimal> _UnauthorisedWater;
		
		private string _UncarriedQuantity;
		
		private string _Vehicle;
		
		private string _WaitingTime;
		
		private System.Nullable<long> _WaitingTimeTicks;
		
		private bool _ColdIndicator;
		
		private bool _CompletionOnHold;
		
		private string _CustOrderNo;
		
		private string _HaulierRef;
		
		private System.Nullable<decimal> _PaymentNett;
		
		private System.Nullable<decimal> _PaymentTotal;
		
		private System.Nullable<decimal> _PaymentVatt;
		
		private string _PlantBatchRef;
		
		private System.Nullable<System.DateTime> _PlantCompleted;
		
		private string _PlantLastMessage;
		
		private string _PlantLoadTime;
		
		private System.Nullable<decimal> _PlantQty;
		
		private string _PlantSlump;
		
		private System.Nullable<System.DateTime> _RecievedFromPlant;
		
		/// <summary>
		/// Plain nullable key with no entity reference attached, so nothing restricts when it may
		/// be set. Compare BatchPlantId, which is bound to _BatchPlant.
		/// </summary>
		private System.Nullable<int> _SelectedBatchPlantId;
		
		private System.Nullable<System.DateTime> _SendingToPlant;
		
		private System.Nullable<System.DateTime> _SentToPlant;
		
		private string _ShortNotes;
		
		private string _Time;
		
		private string _TimeEstZoneRate;
		
		private System.Nullable<int> _TimeType;
		
		/// <summary>
		/// Non-nullable int, so a new job carries 0 here until it is set.
		/// </summary>
		private int _VehicleScheduleOrder;
		
		/// <summary>
		/// Holds Payment rows whose RMCJobId equals this job's Id, wired to attach_Payments and
		/// detach_Payments.
		/// </summary>
		private EntitySet<Payment> _Payments;
		
		/// <summary>
		/// Raw key for BatchPlant. It is guarded by _BatchPlant in the same way OutletId is guarded
		/// by _Outlet.
		/// </summary>
		private System.Nullable<int> _BatchPlantId;
		
		private EntityRef<BatchPlant> _BatchPlant;
		
		/// <summary>
		/// Key of the single weighbridge job this job refers to. It is separate from
		/// _WeighbridgeJobs, which lists weighbridge jobs whose RMCJobId points back at this job.
		/// </summary>
		private System.Nullable<long> _WeighbridgeJobId;
		
		private EntityRef<WeighbridgeJob> _WeighbridgeJob;
		
		private string _Analysis1;
		
		private string _Analysis2;
		
		private string _Analysis3;
		
		private string _CancellationNotes;
		
		private string _CancelledMobileReason;
		
		private string _CreatedBy;
		
		private string _EstTimeOverride;
		
		private string _FromOtherSignatureSignedBy;
		
		private string _ToOtherSignatureSignedBy;
		
		private string _MobileCollectionNotes;
		
		private string _NotesPrivate;
		
		private string _OriginalTicketNo;
		
		private string _PlantError;
		
		private string _TimeScheduled;
		
		private string _TippTicketNo;
		
		private System.Nullable<System.DateTime> _CancelledMobileTime;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _TimeDelivered;
		
		private System.Nullable<System.DateTime> _TimeOnCollectSite;
		
		private System.Nullable<System.DateTime> _TimeOnRouteToCollect;
		
		private bool _CreatedByWeighbridge;
		
		private bool _HandheldCalcPrices;
		
		private bool _MinMaxPriceAdjusted;
		
		/// <summary>
		/// Plain nullable int with no association. It is independent of HaulierId, and setting one
		/// never changes the other.
		/// </summary>
		private System.Nullable<int> _HaulierIdSetOnVehicleAssign;
		
		private System.Nullable<decimal> _Miles;
		
		private System.Nullable<decimal> _PaymentTax;
		
		private System.Nullable<int> _PaymentType;
		
		private System.Nullable<decimal> _Qty;
		
		/// <summary>
		/// Weighbridge jobs whose RMCJobId equals this Id. This is the reverse direction of the
		/// _WeighbridgeJob reference, and the two are not kept in step with each other.
		/// </summary>
		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;
		
		/// <summary>
		/// Plain nullable key with no entity reference or guard.
		/// </summary>
		private System.Nullable<int> _VehicleTypeId;
		
		/// <summary>
		/// Only the four collections need objects. Each EntitySet receives this job's attach and
		/// detach methods, so adding an item to, say, Payments runs attach_Payments on that item.
		/// The EntityRef fields take their default value, which holds no entity and reports
		/// HasLoadedOrAssignedValue as false. That leaves every foreign-key ID free to be set
		/// directly until its entity is assigned.
		/// </summary>
		public RMCJob()
		{
			this._PaymentBreakdowns = new EntitySet<PaymentBreakdown>(new Action<PaymentBreakdown>(this.attach_PaymentBreakdowns), new Action<PaymentBreakdown>(this.detach_PaymentBreakdowns));
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._Outlet = default(EntityRef<Outlet>);
			this._Outlet1 = default(EntityRef<Outlet>);
			this._InQueryType = default(EntityRef<InQueryType>);
			this._VehicleSchedule = default(EntityRef<VehicleSchedule>);
			this._Supplier = default(EntityRef<Supplier>);
			this._RMCOrder = default(EntityRef<RMCOrder>);
			this._Payments = new EntitySet<Payment>(new Action<Payment>(this.attach_Payments), new Action<Payment>(this.detach_Payments));
			this._BatchPlant = default(EntityRef<BatchPlant>);
			this._WeighbridgeJob = default(EntityRef<WeighbridgeJob>);
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
		}
		
		/// <summary>
		/// IsDbGenerated together with AutoSync.OnInsert makes SubmitChanges write the identity
		/// value back into _Id after the insert. UpdateCheck.Never, used on every column here,
		/// keeps the column out of optimistic-concurrency checks, so another writer's change to the
		/// row causes no conflict on update.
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
				// An unchanged assignment stays silent: it raises no events and gives an attached
				// context nothing to record.
				if ((this._Id != value))
				{
					// PropertyChanging goes out before the field is written so a tracking context
					// can snapshot the old values. PropertyChanged follows the write and carries
					// the property name.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Nullable Int column. Null and any int are accepted, and nothing here checks that the
		/// outlet exists.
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
				// Lifted nullable comparison. Null to null counts as no change, while null to 5 or
				// 5 to null counts as a change.
				if ((this._OutletId != value))
				{
					// Once the Outlet reference has been loaded or assigned, it owns the key, so
					// changing the raw ID would let OutletId and Outlet disagree. For example, a
					// new job accepts OutletId = 5, but after Outlet is assigned, or is read on an
					// attached job and so loaded, OutletId = 6 throws. The change must then go
					// through Outlet.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippOutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TippOutletId
		{
			get
			{
				return this._TippOutletId;
			}
			set
			{
				if ((this._TippOutletId != value))
				{
					// Same rule as OutletId, but the guard is _Outlet1 because TippOutletId is the
					// key of the Outlet1 association.
					if (this._Outlet1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TippOutletId = value;
					this.SendPropertyChanged("TippOutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InQueryTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InQueryTypeId
		{
			get
			{
				return this._InQueryTypeId;
			}
			set
			{
				if ((this._InQueryTypeId != value))
				{
					// Throws once InQueryType has been loaded or assigned. A value equal to the
					// current one returns earlier and never reaches this check.
					if (this._InQueryType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._InQueryTypeId = value;
					this.SendPropertyChanged("InQueryTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleScheduleId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> VehicleScheduleId
		{
			get
			{
				return this._VehicleScheduleId;
			}
			set
			{
				if ((this._VehicleScheduleId != value))
				{
					// Guarded by _VehicleSchedule. Moving a job to another schedule after that
					// reference is loaded must go through the VehicleSchedule property.
					if (this._VehicleSchedule.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleScheduleId = value;
					this.SendPropertyChanged("VehicleScheduleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HaulierId
		{
			get
			{
				return this._HaulierId;
			}
			set
			{
				if ((this._HaulierId != value))
				{
					// The check is on _Supplier because HaulierId is the key side of the Supplier
					// association, not of any separate haulier reference.
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HaulierId = value;
					this.SendPropertyChanged("HaulierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCOrderId
		{
			get
			{
				return this._RMCOrderId;
			}
			set
			{
				if ((this._RMCOrderId != value))
				{
					// Throws once _RMCOrder has a loaded or assigned value, even though the
					// RMCOrder setter itself never checks that flag.
					if (this._RMCOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCOrderId = value;
					this.SendPropertyChanged("RMCOrderId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so a new job starts as false and the column always
		/// gets a value on insert.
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
		
		/// <summary>
		/// The association matches this job's Id to each PaymentBreakdown's RMCJobId. On an
		/// attached job, the set is filled from the database when it is first enumerated.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_PaymentBreakdown", Storage="_PaymentBreakdowns", ThisKey="Id", OtherKey="RMCJobId")]
		public EntitySet<PaymentBreakdown> PaymentBreakdowns
		{
			get
			{
				return this._PaymentBreakdowns;
			}
			set
			{
				// Assign copies the given items into the existing set instead of replacing the
				// field, so the attach and detach callbacks stay wired to this job.
				this._PaymentBreakdowns.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="RMCJobId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				// Replaces the contents of the existing RMCJobItems set with the supplied items.
				// The set object itself stays the same one built in the constructor.
				this._RMCJobItems.Assign(value);
			}
		}
		
		/// <summary>
		/// IsForeignKey=true marks this table as holding the key: OutletId here refers to
		/// Outlet.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCJob", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				// The old outlet is captured before anything changes. On an attached job, reading
				// Entity may load the outlet from the database first.
				Outlet previousValue = this._Outlet.Entity;
				// The second test lets an assignment through even when both sides are null, as
				// long as the reference was never loaded or assigned. Example: a new job with
				// OutletId = 5 that is given Outlet = null passes this test and ends with OutletId
				// null and the reference marked as assigned.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old outlet's collection is touched.
						// Any re-entrant call to this setter with null then finds no previous
						// outlet and a reference already marked assigned, and returns without
						// doing anything.
						this._Outlet.Entity = null;
						previousValue.RMCJobs.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Adding this job to the new outlet's RMCJobs keeps both sides of the link
						// in step. The raw key then copies value.Id, so OutletId and Outlet agree.
						value.RMCJobs.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// Assigning null clears the key as well, so the row is saved with no
						// outlet.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCJob1", Storage="_Outlet1", ThisKey="TippOutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet1
		{
			get
			{
				return this._Outlet1.Entity;
			}
			set
			{
				// Same flow as Outlet, applied to the Outlet1 association, whose key is
				// TippOutletId.
				Outlet previousValue = this._Outlet1.Entity;
				if (((previousValue != value) 
							|| (this._Outlet1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet1.Entity = null;
						// The old outlet's RMCJobs1 is used here, not RMCJobs, because this job is
						// listed there under its second outlet link.
						previousValue.RMCJobs1.Remove(this);
					}
					this._Outlet1.Entity = value;
					if ((value != null))
					{
						// The job joins the new outlet's RMCJobs1 collection. If the same outlet
						// is also assigned as Outlet, it appears in both of that outlet's
						// collections.
						value.RMCJobs1.Add(this);
						this._TippOutletId = value.Id;
					}
					else
					{
						this._TippOutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InQueryType_RMCJob", Storage="_InQueryType", ThisKey="InQueryTypeId", OtherKey="Id", IsForeignKey=true)]
		public InQueryType InQueryType
		{
			get
			{
				return this._InQueryType.Entity;
			}
			set
			{
				// Same flow as Outlet: clear the old link, add this job to the new InQueryType's
				// RMCJobs, then copy its Id into InQueryTypeId.
				InQueryType previousValue = this._InQueryType.Entity;
				if (((previousValue != value) 
							|| (this._InQueryType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._InQueryType.Entity = null;
						previousValue.RMCJobs.Remove(this);
					}
					this._InQueryType.Entity = value;
					if ((value != null))
					{
						value.RMCJobs.Add(this);
						// The key follows the entity, so a later InQueryTypeId assignment would
						// now throw.
						this._InQueryTypeId = value.Id;
					}
					else
					{
						this._InQueryTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("InQueryType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_RMCJob", Storage="_VehicleSchedule", ThisKey="VehicleScheduleId", OtherKey="Id", IsForeignKey=true)]
		public VehicleSchedule VehicleSchedule
		{
			get
			{
				return this._VehicleSchedule.Entity;
			}
			set
			{
				// Follows the Outlet pattern for the schedule link. Reassigning moves this job
				// from the old schedule's RMCJobs to the new one's.
				VehicleSchedule previousValue = this._VehicleSchedule.Entity;
				if (((previousValue != value) 
							|| (this._VehicleSchedule.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VehicleSchedule.Entity = null;
						previousValue.RMCJobs.Remove(this);
					}
					this._VehicleSchedule.Entity = value;
					if ((value != null))
					{
						value.RMCJobs.Add(this);
						// Copies the schedule's Id into the nullable long key, so
						// VehicleScheduleId mirrors VehicleSchedule from here on.
						this._VehicleScheduleId = value.Id;
					}
					else
					{
						this._VehicleScheduleId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("VehicleSchedule");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_RMCJob", Storage="_Supplier", ThisKey="HaulierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				// Follows the Outlet pattern. The supplier's RMCJobs collection is updated on both
				// the old and the new supplier.
				Supplier previousValue = this._Supplier.Entity;
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						previousValue.RMCJobs.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.RMCJobs.Add(this);
						// The supplier's Id lands in _HaulierId, because ThisKey in the attribute
						// names HaulierId as the key of this association.
						this._HaulierId = value.Id;
					}
					else
					{
						this._HaulierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCOrder_RMCJob", Storage="_RMCOrder", ThisKey="RMCOrderId", OtherKey="Id", IsForeignKey=true)]
		public RMCOrder RMCOrder
		{
			get
			{
				return this._RMCOrder.Entity;
			}
			set
			{
				// Unlike Outlet, this setter checks only whether the reference differs and touches
				// no collection on either order; only this job's side changes. Because the test is
				// reference inequality alone, assigning null while no order is present leaves a
				// directly set RMCOrderId as it was.
				if ((this._RMCOrder.Entity != value))
				{
					this.SendPropertyChanging();
					this._RMCOrder.Entity = value;
					if ((value != null))
					{
						// Copies the order's Id, so RMCOrderId agrees with RMCOrder after any
						// assignment that got past the guard above.
						this._RMCOrderId = value.Id;
					}
					else
					{
						this._RMCOrderId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("RMCOrder");
				}
			}
		}
		
		/// <summary>
		/// SQL Server datetime covers a narrower range than System.DateTime and rounds times to
		/// roughly 3 ms. A value such as DateTime.MinValue is rejected on submit, and ticks are not
		/// kept exactly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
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
		
		/// <summary>
		/// For strings, != compares contents, so assigning an equal string held in a different
		/// object raises no events.
		/// </summary>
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
		/// Plain nullable int. The code places no limits on its values, and it is independent of
		/// StatusMobile.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketNo
		{
			get
			{
				return this._TicketNo;
			}
			set
			{
				if ((this._TicketNo != value))
				{
					this.SendPropertyChanging();
					this._TicketNo = value;
					this.SendPropertyChanged("TicketNo");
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
		
		/// <summary>
		/// Decimal(18,2) keeps two digits after the point, so a value such as 7.125 cannot
		/// round-trip through the database unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActuallyDelivered", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ActuallyDelivered
		{
			get
			{
				return this._ActuallyDelivered;
			}
			set
			{
				if ((this._ActuallyDelivered != value))
				{
					this.SendPropertyChanging();
					this._ActuallyDelivered = value;
					this.SendPropertyChanged("ActuallyDelivered");
				}
			}
		}
		
		/// <summary>
		/// Float maps to double. Because NaN never equals itself, assigning NaN again still passes
		/// the inequality test and raises both events each time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerFeedbackRating", DbType="Float", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<double> CustomerFeedbackRating
		{
			get
			{
				return this._CustomerFeedbackRating;
			}
			set
			{
				if ((this._CustomerFeedbackRating != value))
				{
					this.SendPropertyChanging();
					this._CustomerFeedbackRating = value;
					this.SendPropertyChanged("CustomerFeedbackRating");
				}
			}
		}
		
		/// <summary>
		/// Arrays compare by reference. A new array with the same bytes still counts as a change,
		/// while editing the current array in place raises no events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] CustomerSignature
		{
			get
			{
				return this._CustomerSignature;
			}
			set
			{
				if ((this._CustomerSignature != value))
				{
					this.SendPropertyChanging();
					this._CustomerSignature = value;
					this.SendPropertyChanged("CustomerSignature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerSignedBy
		{
			get
			{
				return this._CustomerSignedBy;
			}
			set
			{
				if ((this._CustomerSignedBy != value))
				{
					this.SendPropertyChanging();
					this._CustomerSignedBy = value;
					this.SendPropertyChanged("CustomerSignedBy");
				}
			}
		}
		
		/// <summary>
		/// VarBinary(MAX) holds any length of data. As with the other signature columns, only
		/// replacing the array object is noticed by this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeclarationSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] DeclarationSignature
		{
			get
			{
				return this._DeclarationSignature;
			}
			set
			{
				if ((this._DeclarationSignature != value))
				{
					this.SendPropertyChanging();
					this._DeclarationSignature = value;
					this.SendPropertyChanged("DeclarationSignature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeclarationSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeclarationSignedBy
		{
			get
			{
				return this._DeclarationSignedBy;
			}
			set
			{
				if ((this._DeclarationSignedBy != value))
				{
					this.SendPropertyChanging();
					this._DeclarationSignedBy = value;
					this.SendPropertyChanged("DeclarationSignedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Driver", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Driver
		{
			get
			{
				return this._Driver;
			}
			set
			{
				if ((this._Driver != value))
				{
					this.SendPropertyChanging();
					this._Driver = value;
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverFeedback", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverFeedback
		{
			get
			{
				return this._DriverFeedback;
			}
			set
			{
				if ((this._DriverFeedback != value))
				{
					this.SendPropertyChanging();
					this._DriverFeedback = value;
					this.SendPropertyChanged("DriverFeedback");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverHandheldActual", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverHandheldActual
		{
			get
			{
				return this._DriverHandheldActual;
			}
			set
			{
				if ((this._DriverHandheldActual != value))
				{
					this.SendPropertyChanging();
					this._DriverHandheldActual = value;
					this.SendPropertyChanged("DriverHandheldActual");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] DriverSignature
		{
			get
			{
				return this._DriverSignature;
			}
			set
			{
				if ((this._DriverSignature != value))
				{
					this.SendPropertyChanging();
					this._DriverSignature = value;
					this.SendPropertyChanged("DriverSignature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverSignedBy
		{
			get
			{
				return this._DriverSignedBy;
			}
			set
			{
				if ((this._DriverSignedBy != value))
				{
					this.SendPropertyChanging();
					this._DriverSignedBy = value;
					this.SendPropertyChanged("DriverSignedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraWaterSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ExtraWaterSignature
		{
			get
			{
				return this._ExtraWaterSignature;
			}
			set
			{
				if ((this._ExtraWaterSignature != value))
				{
					this.SendPropertyChanging();
					this._ExtraWaterSignature = value;
					this.SendPropertyChanged("ExtraWaterSignature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraWaterSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtraWaterSignedBy
		{
			get
			{
				return this._ExtraWaterSignedBy;
			}
			set
			{
				if ((this._ExtraWaterSignedBy != value))
				{
					this.SendPropertyChanging();
					this._ExtraWaterSignedBy = value;
					this.SendPropertyChanged("ExtraWaterSignedBy");
				}
			}
		}
		
		/// <summary>
		/// The value is stored as text in NVarChar(MAX), not as a uniqueidentifier. Equality is
		/// ordinal string equality, so the same text in a different letter case counts as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Guid", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Guid
		{
			get
			{
				return this._Guid;
			}
			set
			{
				if ((this._Guid != value))
				{
					this.SendPropertyChanging();
					this._Guid = value;
					this.SendPropertyChanged("Guid");
				}
			}
		}
		
		/// <summary>
		/// With Decimal(18,2), only two digits after the point are kept, so a value such as 51.5074
		/// cannot be stored as given. The same applies to Longitude.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Latitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Latitude
		{
			get
			{
				return this._Latitude;
			}
			set
			{
				if ((this._Latitude != value))
				{
					this.SendPropertyChanging();
					this._Latitude = value;
					this.SendPropertyChanged("Latitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Longitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Longitude
		{
			get
			{
				return this._Longitude;
			}
			set
			{
				if ((this._Longitude != value))
				{
					this.SendPropertyChanging();
					this._Longitude = value;
					this.SendPropertyChanged("Longitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileDeliveryNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileDeliveryNotes
		{
			get
			{
				return this._MobileDeliveryNotes;
			}
			set
			{
				if ((this._MobileDeliveryNotes != value))
				{
					this.SendPropertyChanging();
					this._MobileDeliveryNotes = value;
					this.SendPropertyChanged("MobileDeliveryNotes");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable bit. A new job starts as false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileReceived", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MobileReceived
		{
			get
			{
				return this._MobileReceived;
			}
			set
			{
				if ((this._MobileReceived != value))
				{
					this.SendPropertyChanging();
					this._MobileReceived = value;
					this.SendPropertyChanged("MobileReceived");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParkingTicket", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ParkingTicket
		{
			get
			{
				return this._ParkingTicket;
			}
			set
			{
				if ((this._ParkingTicket != value))
				{
					this.SendPropertyChanging();
					this._ParkingTicket = value;
					this.SendPropertyChanged("ParkingTicket");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParkingTicketValue", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ParkingTicketValue
		{
			get
			{
				return this._ParkingTicketValue;
			}
			set
			{
				if ((this._ParkingTicketValue != value))
				{
					this.SendPropertyChanging();
					this._ParkingTicketValue = value;
					this.SendPropertyChanged("ParkingTicketValue");
				}
			}
		}
		
		/// <summary>
		/// Separate column from Status. Setting one never changes the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusMobile", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StatusMobile
		{
			get
			{
				return this._StatusMobile;
			}
			set
			{
				if ((this._StatusMobile != value))
				{
					this.SendPropertyChanging();
					this._StatusMobile = value;
					this.SendPropertyChanged("StatusMobile");
				}
			}
		}
		
		/// <summary>
		/// Nullable, so null is allowed. Non-null values must fit the SQL Server datetime range
		/// when submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeComplete", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeComplete
		{
			get
			{
				return this._TimeComplete;
			}
			set
			{
				if ((this._TimeComplete != value))
				{
					this.SendPropertyChanging();
					this._TimeComplete = value;
					this.SendPropertyChanged("TimeComplete");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeJobSelected", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeJobSelected
		{
			get
			{
				return this._TimeJobSelected;
			}
			set
			{
				if ((this._TimeJobSelected != value))
				{
					this.SendPropertyChanging();
					this._TimeJobSelected = value;
					this.SendPropertyChanged("TimeJobSelected");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnDeliverSite", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnDeliverSite
		{
			get
			{
				return this._TimeOnDeliverSite;
			}
			set
			{
				if ((this._TimeOnDeliverSite != value))
				{
					this.SendPropertyChanging();
					this._TimeOnDeliverSite = value;
					this.SendPropertyChanged("TimeOnDeliverSite");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnRouteToDeliver", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnRouteToDeliver
		{
			get
			{
				return this._TimeOnRouteToDeliver;
			}
			set
			{
				if ((this._TimeOnRouteToDeliver != value))
				{
					this.SendPropertyChanging();
					this._TimeOnRouteToDeliver = value;
					this.SendPropertyChanged("TimeOnRouteToDeliver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStartPour", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeStartPour
		{
			get
			{
				return this._TimeStartPour;
			}
			set
			{
				if ((this._TimeStartPour != value))
				{
					this.SendPropertyChanging();
					this._TimeStartPour = value;
					this.SendPropertyChanged("TimeStartPour");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStopPour", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeStopPour
		{
			get
			{
				return this._TimeStopPour;
			}
			set
			{
				if ((this._TimeStopPour != value))
				{
					this.SendPropertyChanging();
					this._TimeStopPour = value;
					this.SendPropertyChanged("TimeStopPour");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnauthorisedWater", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> UnauthorisedWater
		{
			get
			{
				return this._UnauthorisedWater;
			}
			set
			{
				if ((this._UnauthorisedWater != value))
				{
					this.SendPropertyChanging();
					this._UnauthorisedWater = value;
					this.SendPropertyChanged("UnauthorisedWater");
				}
			}
		}
		
		/// <summary>
		/// The only length-limited text column here. Strings longer than 50 characters are accepted
		/// by this setter, but the database refuses them when the row is written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UncarriedQuantity", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string UncarriedQuantity
		{
			get
			{
				return this._UncarriedQuantity;
			}
			set
			{
				if ((this._UncarriedQuantity != value))
				{
					this.SendPropertyChanging();
					this._UncarriedQuantity = value;
					this.SendPropertyChanged("UncarriedQuantity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Vehicle", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Vehicle
		{
			get
			{
				return this._Vehicle;
			}
			set
			{
				if ((this._Vehicle != value))
				{
					this.SendPropertyChanging();
					this._Vehicle = value;
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitingTime", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WaitingTime
		{
			get
			{
				return this._WaitingTime;
			}
			set
			{
				if ((this._WaitingTime != value))
				{
					this.SendPropertyChanging();
					this._WaitingTime = value;
					this.SendPropertyChanged("WaitingTime");
				}
			}
		}
		
		/// <summary>
		/// BigInt maps exactly onto long, so any long value can be stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitingTimeTicks", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WaitingTimeTicks
		{
			get
			{
				return this._WaitingTimeTicks;
			}
			set
			{
				if ((this._WaitingTimeTicks != value))
				{
					this.SendPropertyChanging();
					this._WaitingTimeTicks = value;
					this.SendPropertyChanged("WaitingTimeTicks");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so this flag always holds true or false and starts false on a new job.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ColdIndicator", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ColdIndicator
		{
			get
			{
				return this._ColdIndicator;
			}
			set
			{
				if ((this._ColdIndicator != value))
				{
					this.SendPropertyChanging();
					this._ColdIndicator = value;
					this.SendPropertyChanged("ColdIndicator");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletionOnHold", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CompletionOnHold
		{
			get
			{
				return this._CompletionOnHold;
			}
			set
			{
				if ((this._CompletionOnHold != value))
				{
					this.SendPropertyChanging();
					this._CompletionOnHold = value;
					this.SendPropertyChanged("CompletionOnHold");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HaulierRef
		{
			get
			{
				return this._HaulierRef;
			}
			set
			{
				if ((this._HaulierRef != value))
				{
					this.SendPropertyChanging();
					this._HaulierRef = value;
					this.SendPropertyChanged("HaulierRef");
				}
			}
		}
		
		/// <summary>
		/// No code here ties PaymentNett, PaymentVatt, PaymentTax and PaymentTotal together. Each
		/// one is stored exactly as it is set, limited to two decimal places by its column type.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentNett", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PaymentNett
		{
			get
			{
				return this._PaymentNett;
			}
			set
			{
				if ((this._PaymentNett != value))
				{
					this.SendPropertyChanging();
					this._PaymentNett = value;
					this.SendPropertyChanged("PaymentNett");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentTotal", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PaymentTotal
		{
			get
			{
				return this._PaymentTotal;
			}
			set
			{
				if ((this._PaymentTotal != value))
				{
					this.SendPropertyChanging();
					this._PaymentTotal = value;
					this.SendPropertyChanged("PaymentTotal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentVatt", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PaymentVatt
		{
			get
			{
				return this._PaymentVatt;
			}
			set
			{
				if ((this._PaymentVatt != value))
				{
					this.SendPropertyChanging();
					this._PaymentVatt = value;
					this.SendPropertyChanged("PaymentVatt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantBatchRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PlantBatchRef
		{
			get
			{
				return this._PlantBatchRef;
			}
			set
			{
				if ((this._PlantBatchRef != value))
				{
					this.SendPropertyChanging();
					this._PlantBatchRef = value;
					this.SendPropertyChanged("PlantBatchRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantCompleted", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PlantCompleted
		{
			get
			{
				return this._PlantCompleted;
			}
			set
			{
				if ((this._PlantCompleted != value))
				{
					this.SendPropertyChanging();
					this._PlantCompleted = value;
					this.SendPropertyChanged("PlantCompleted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantLastMessage", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PlantLastMessage
		{
			get
			{
				return this._PlantLastMessage;
			}
			set
			{
				if ((this._PlantLastMessage != value))
				{
					this.SendPropertyChanging();
					this._PlantLastMessage = value;
					this.SendPropertyChanged("PlantLastMessage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantLoadTime", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PlantLoadTime
		{
			get
			{
				return this._PlantLoadTime;
			}
			set
			{
				if ((this._PlantLoadTime != value))
				{
					this.SendPropertyChanging();
					this._PlantLoadTime = value;
					this.SendPropertyChanged("PlantLoadTime");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), independent of Qty and ActuallyDelivered; none of these is derived from
		/// another in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantQty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PlantQty
		{
			get
			{
				return this._PlantQty;
			}
			set
			{
				if ((this._PlantQty != value))
				{
					this.SendPropertyChanging();
					this._PlantQty = value;
					this.SendPropertyChanged("PlantQty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantSlump", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PlantSlump
		{
			get
			{
				return this._PlantSlump;
			}
			set
			{
				if ((this._PlantSlump != value))
				{
					this.SendPropertyChanging();
					this._PlantSlump = value;
					this.SendPropertyChanged("PlantSlump");
				}
			}
		}
		
		/// <summary>
		/// Another nullable datetime stamp. Like the others, it is set only by whoever assigns it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecievedFromPlant", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> RecievedFromPlant
		{
			get
			{
				return this._RecievedFromPlant;
			}
			set
			{
				if ((this._RecievedFromPlant != value))
				{
					this.SendPropertyChanging();
					this._RecievedFromPlant = value;
					this.SendPropertyChanged("RecievedFromPlant");
				}
			}
		}
		
		/// <summary>
		/// Has no entity reference, so unlike BatchPlantId it can be set at any time without
		/// throwing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SelectedBatchPlantId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SelectedBatchPlantId
		{
			get
			{
				return this._SelectedBatchPlantId;
			}
			set
			{
				if ((this._SelectedBatchPlantId != value))
				{
					this.SendPropertyChanging();
					this._SelectedBatchPlantId = value;
					this.SendPropertyChanged("SelectedBatchPlantId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SendingToPlant", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SendingToPlant
		{
			get
			{
				return this._SendingToPlant;
			}
			set
			{
				if ((this._SendingToPlant != value))
				{
					this.SendPropertyChanging();
					this._SendingToPlant = value;
					this.SendPropertyChanged("SendingToPlant");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SentToPlant", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SentToPlant
		{
			get
			{
				return this._SentToPlant;
			}
			set
			{
				if ((this._SentToPlant != value))
				{
					this.SendPropertyChanging();
					this._SentToPlant = value;
					this.SendPropertyChanged("SentToPlant");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShortNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ShortNotes
		{
			get
			{
				return this._ShortNotes;
			}
			set
			{
				if ((this._ShortNotes != value))
				{
					this.SendPropertyChanging();
					this._ShortNotes = value;
					this.SendPropertyChanged("ShortNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Time", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Time
		{
			get
			{
				return this._Time;
			}
			set
			{
				if ((this._Time != value))
				{
					this.SendPropertyChanging();
					this._Time = value;
					this.SendPropertyChanged("Time");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeEstZoneRate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeEstZoneRate
		{
			get
			{
				return this._TimeEstZoneRate;
			}
			set
			{
				if ((this._TimeEstZoneRate != value))
				{
					this.SendPropertyChanging();
					this._TimeEstZoneRate = value;
					this.SendPropertyChanged("TimeEstZoneRate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TimeType
		{
			get
			{
				return this._TimeType;
			}
			set
			{
				if ((this._TimeType != value))
				{
					this.SendPropertyChanging();
					this._TimeType = value;
					this.SendPropertyChanged("TimeType");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL, so the value can't be null; a job that is never given an order keeps 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleScheduleOrder", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int VehicleScheduleOrder
		{
			get
			{
				return this._VehicleScheduleOrder;
			}
			set
			{
				if ((this._VehicleScheduleOrder != value))
				{
					this.SendPropertyChanging();
					this._VehicleScheduleOrder = value;
					this.SendPropertyChanged("VehicleScheduleOrder");
				}
			}
		}
		
		/// <summary>
		/// The set matches this Id to each Payment's RMCJobId. Adding a payment here runs
		/// attach_Payments, which points the payment at this job.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_Payment", Storage="_Payments", ThisKey="Id", OtherKey="RMCJobId")]
		public EntitySet<Payment> Payments
		{
			get
			{
				return this._Payments;
			}
			set
			{
				this._Payments.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchPlantId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BatchPlantId
		{
			get
			{
				return this._BatchPlantId;
			}
			set
			{
				if ((this._BatchPlantId != value))
				{
					// Once _BatchPlant is loaded or assigned, the key can change only through the
					// BatchPlant property.
					if (this._BatchPlant.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BatchPlantId = value;
					this.SendPropertyChanged("BatchPlantId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="BatchPlant_RMCJob", Storage="_BatchPlant", ThisKey="BatchPlantId", OtherKey="Id", IsForeignKey=true)]
		public BatchPlant BatchPlant
		{
			get
			{
				return this._BatchPlant.Entity;
			}
			set
			{
				// Uses the same guard as Outlet, so assigning null to a never-loaded reference
				// still clears BatchPlantId.
				BatchPlant previousValue = this._BatchPlant.Entity;
				if (((previousValue != value) 
							|| (this._BatchPlant.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Only this job's side is cleared. Unlike Outlet, no collection on the old
						// plant is told to drop this job, and none on the new plant receives it.
						this._BatchPlant.Entity = null;
					}
					this._BatchPlant.Entity = value;
					if ((value != null))
					{
						// The plant's Id is copied so BatchPlantId agrees with BatchPlant.
						// SelectedBatchPlantId is left as it was.
						this._BatchPlantId = value.Id;
					}
					else
					{
						this._BatchPlantId = default(Nullable<int>);
					}
					this.SendPropertyChanged("BatchPlant");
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
				if ((this._WeighbridgeJobId != value))
				{
					// Guarded by _WeighbridgeJob in the same way OutletId is guarded by _Outlet.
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
		
		/// <summary>
		/// This reference is a different association from WeighbridgeJobs. Setting it doesn't add
		/// this job to anything, and filling WeighbridgeJobs doesn't set it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_RMCJob", Storage="_WeighbridgeJob", ThisKey="WeighbridgeJobId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJob WeighbridgeJob
		{
			get
			{
				return this._WeighbridgeJob.Entity;
			}
			set
			{
				WeighbridgeJob previousValue = this._WeighbridgeJob.Entity;
				if (((previousValue != value) 
							|| (this._WeighbridgeJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clears only this side. No collection on the previous weighbridge job is
						// updated here.
						this._WeighbridgeJob.Entity = null;
					}
					this._WeighbridgeJob.Entity = value;
					if ((value != null))
					{
						// WeighbridgeJobId follows the assigned entity, so direct edits to the ID
						// now throw.
						this._WeighbridgeJobId = value.Id;
					}
					else
					{
						this._WeighbridgeJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis1
		{
			get
			{
				return this._Analysis1;
			}
			set
			{
				if ((this._Analysis1 != value))
				{
					this.SendPropertyChanging();
					this._Analysis1 = value;
					this.SendPropertyChanged("Analysis1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis2
		{
			get
			{
				return this._Analysis2;
			}
			set
			{
				if ((this._Analysis2 != value))
				{
					this.SendPropertyChanging();
					this._Analysis2 = value;
					this.SendPropertyChanged("Analysis2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Analysis3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Analysis3
		{
			get
			{
				return this._Analysis3;
			}
			set
			{
				if ((this._Analysis3 != value))
				{
					this.SendPropertyChanging();
					this._Analysis3 = value;
					this.SendPropertyChanged("Analysis3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CancellationNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CancellationNotes
		{
			get
			{
				return this._CancellationNotes;
			}
			set
			{
				if ((this._CancellationNotes != value))
				{
					this.SendPropertyChanging();
					this._CancellationNotes = value;
					this.SendPropertyChanged("CancellationNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CancelledMobileReason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CancelledMobileReason
		{
			get
			{
				return this._CancelledMobileReason;
			}
			set
			{
				if ((this._CancelledMobileReason != value))
				{
					this.SendPropertyChanging();
					this._CancelledMobileReason = value;
					this.SendPropertyChanged("CancelledMobileReason");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstTimeOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EstTimeOverride
		{
			get
			{
				return this._EstTimeOverride;
			}
			set
			{
				if ((this._EstTimeOverride != value))
				{
					this.SendPropertyChanging();
					this._EstTimeOverride = value;
					this.SendPropertyChanged("EstTimeOverride");
				}
			}
		}
		
		/// <summary>
		/// Text column only. No signature data is held alongside it in this class, unlike
		/// CustomerSignedBy and CustomerSignature.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromOtherSignatureSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromOtherSignatureSignedBy
		{
			get
			{
				return this._FromOtherSignatureSignedBy;
			}
			set
			{
				if ((this._FromOtherSignatureSignedBy != value))
				{
					this.SendPropertyChanging();
					this._FromOtherSignatureSignedBy = value;
					this.SendPropertyChanged("FromOtherSignatureSignedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToOtherSignatureSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ToOtherSignatureSignedBy
		{
			get
			{
				return this._ToOtherSignatureSignedBy;
			}
			set
			{
				if ((this._ToOtherSignatureSignedBy != value))
				{
					this.SendPropertyChanging();
					this._ToOtherSignatureSignedBy = value;
					this.SendPropertyChanged("ToOtherSignatureSignedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileCollectionNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileCollectionNotes
		{
			get
			{
				return this._MobileCollectionNotes;
			}
			set
			{
				if ((this._MobileCollectionNotes != value))
				{
					this.SendPropertyChanging();
					this._MobileCollectionNotes = value;
					this.SendPropertyChanged("MobileCollectionNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotesPrivate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotesPrivate
		{
			get
			{
				return this._NotesPrivate;
			}
			set
			{
				if ((this._NotesPrivate != value))
				{
					this.SendPropertyChanging();
					this._NotesPrivate = value;
					this.SendPropertyChanged("NotesPrivate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OriginalTicketNo
		{
			get
			{
				return this._OriginalTicketNo;
			}
			set
			{
				if ((this._OriginalTicketNo != value))
				{
					this.SendPropertyChanging();
					this._OriginalTicketNo = value;
					this.SendPropertyChanged("OriginalTicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantError", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PlantError
		{
			get
			{
				return this._PlantError;
			}
			set
			{
				if ((this._PlantError != value))
				{
					this.SendPropertyChanging();
					this._PlantError = value;
					this.SendPropertyChanged("PlantError");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeScheduled", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeScheduled
		{
			get
			{
				return this._TimeScheduled;
			}
			set
			{
				if ((this._TimeScheduled != value))
				{
					this.SendPropertyChanging();
					this._TimeScheduled = value;
					this.SendPropertyChanged("TimeScheduled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TippTicketNo
		{
			get
			{
				return this._TippTicketNo;
			}
			set
			{
				if ((this._TippTicketNo != value))
				{
					this.SendPropertyChanging();
					this._TippTicketNo = value;
					this.SendPropertyChanged("TippTicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CancelledMobileTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CancelledMobileTime
		{
			get
			{
				return this._CancelledMobileTime;
			}
			set
			{
				if ((this._CancelledMobileTime != value))
				{
					this.SendPropertyChanging();
					this._CancelledMobileTime = value;
					this.SendPropertyChanged("CancelledMobileTime");
				}
			}
		}
		
		/// <summary>
		/// Set only by callers; nothing in this class fills it when the job is created.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeDelivered", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeDelivered
		{
			get
			{
				return this._TimeDelivered;
			}
			set
			{
				if ((this._TimeDelivered != value))
				{
					this.SendPropertyChanging();
					this._TimeDelivered = value;
					this.SendPropertyChanged("TimeDelivered");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnCollectSite", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnCollectSite
		{
			get
			{
				return this._TimeOnCollectSite;
			}
			set
			{
				if ((this._TimeOnCollectSite != value))
				{
					this.SendPropertyChanging();
					this._TimeOnCollectSite = value;
					this.SendPropertyChanged("TimeOnCollectSite");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnRouteToCollect", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnRouteToCollect
		{
			get
			{
				return this._TimeOnRouteToCollect;
			}
			set
			{
				if ((this._TimeOnRouteToCollect != value))
				{
					this.SendPropertyChanging();
					this._TimeOnRouteToCollect = value;
					this.SendPropertyChanged("TimeOnRouteToCollect");
				}
			}
		}
		
		/// <summary>
		/// Non-nullable flag, false on a new job.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedByWeighbridge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreatedByWeighbridge
		{
			get
			{
				return this._CreatedByWeighbridge;
			}
			set
			{
				if ((this._CreatedByWeighbridge != value))
				{
					this.SendPropertyChanging();
					this._CreatedByWeighbridge = value;
					this.SendPropertyChanged("CreatedByWeighbridge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldCalcPrices", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HandheldCalcPrices
		{
			get
			{
				return this._HandheldCalcPrices;
			}
			set
			{
				if ((this._HandheldCalcPrices != value))
				{
					this.SendPropertyChanging();
					this._HandheldCalcPrices = value;
					this.SendPropertyChanged("HandheldCalcPrices");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinMaxPriceAdjusted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MinMaxPriceAdjusted
		{
			get
			{
				return this._MinMaxPriceAdjusted;
			}
			set
			{
				if ((this._MinMaxPriceAdjusted != value))
				{
					this.SendPropertyChanging();
					this._MinMaxPriceAdjusted = value;
					this.SendPropertyChanged("MinMaxPriceAdjusted");
				}
			}
		}
		
		/// <summary>
		/// Ordinary nullable int. HaulierId and the Supplier setter never read or write it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierIdSetOnVehicleAssign", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HaulierIdSetOnVehicleAssign
		{
			get
			{
				return this._HaulierIdSetOnVehicleAssign;
			}
			set
			{
				if ((this._HaulierIdSetOnVehicleAssign != value))
				{
					this.SendPropertyChanging();
					this._HaulierIdSetOnVehicleAssign = value;
					this.SendPropertyChanged("HaulierIdSetOnVehicleAssign");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Miles", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Miles
		{
			get
			{
				return this._Miles;
			}
			set
			{
				if ((this._Miles != value))
				{
					this.SendPropertyChanging();
					this._Miles = value;
					this.SendPropertyChanged("Miles");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentTax", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PaymentTax
		{
			get
			{
				return this._PaymentTax;
			}
			set
			{
				if ((this._PaymentTax != value))
				{
					this.SendPropertyChanging();
					this._PaymentTax = value;
					this.SendPropertyChanged("PaymentTax");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PaymentType
		{
			get
			{
				return this._PaymentType;
			}
			set
			{
				if ((this._PaymentType != value))
				{
					this.SendPropertyChanging();
					this._PaymentType = value;
					this.SendPropertyChanged("PaymentType");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), two decimal places. Null means no quantity was stored, not zero.
		/// </summary>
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
		
		/// <summary>
		/// Rows whose RMCJobId equals this Id. Adding one runs attach_WeighbridgeJobs, which sets
		/// that weighbridge job's RMCJob to this job.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="RMCJobId")]
		public EntitySet<WeighbridgeJob> WeighbridgeJobs
		{
			get
			{
				return this._WeighbridgeJobs;
			}
			set
			{
				this._WeighbridgeJobs.Assign(value);
			}
		}
		
		/// <summary>
		/// No entity reference is bound to this key, so nothing guards it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._VehicleTypeId = value;
					this.SendPropertyChanged("VehicleTypeId");
				}
			}
		}
		
		/// <summary>
		/// A tracking DataContext subscribes here and takes a snapshot of the entity's values on
		/// the first notification, before any field is overwritten.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before every field write and by every attach and detach callback. With no
		/// subscribers it does nothing. The shared empty-name argument tells handlers only that
		/// this job is about to change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new argument object is built for each call so handlers receive the exact property
		/// name, for example "Outlet" after the Outlet setter has rewritten both the reference and
		/// OutletId.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the PaymentBreakdowns set when an item is added. PropertyChanging runs first
		/// so this job is marked as changing, and then the item's RMCJob is pointed at this job.
		/// </summary>
		private void attach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.RMCJob = this;
		}
		
		/// <summary>
		/// Called when an item leaves PaymentBreakdowns. It raises PropertyChanging on this job and
		/// then sets the item's RMCJob to null.
		/// </summary>
		private void detach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.RMCJob = null;
		}
		
		/// <summary>
		/// Runs when an RMCJobItem is added to RMCJobItems and points the item's RMCJob property at
		/// this job.
		/// </summary>
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCJob = this;
		}
		
		/// <summary>
		/// Runs when an RMCJobItem is removed, or when Assign replaces the set's contents, and sets
		/// that item's RMCJob to null.
		/// </summary>
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCJob = null;
		}
		
		/// <summary>
		/// Runs on Payments.Add. The payment's RMCJob is pointed at this job after this job raises
		/// PropertyChanging.
		/// </summary>
		private void attach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.RMCJob = this;
		}
		
		/// <summary>
		/// Runs when a payment leaves Payments and sets its RMCJob to null.
		/// </summary>
		private void detach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.RMCJob = null;
		}
		
		/// <summary>
		/// Runs when a weighbridge job is added to WeighbridgeJobs. It sets that item's RMCJob to
		/// this job and does not touch this job's own WeighbridgeJob reference.
		/// </summary>
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.RMCJob = this;
		}
		
		/// <summary>
		/// Runs when a weighbridge job leaves WeighbridgeJobs and sets its RMCJob to null. This
		/// job's WeighbridgeJob reference and WeighbridgeJobId stay as they were.
		/// </summary>
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.RMCJob = null;
		}
	}
}
