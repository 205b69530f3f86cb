/*
 * Maps one row of the dbo.Vehicle table to an object that LINQ to SQL can load, track and write
 * back, using System.Data.Linq mapping attributes. Each column has a private storage field and a
 * public property. Each setter raises PropertyChanging before the write and PropertyChanged after
 * it, so the DataContext's change tracker learns which vehicles to update. Child rows are reached
 * through EntitySet collections whose attach and detach callbacks keep each child's Vehicle
 * reference in step. Parent rows are reached through EntityRef references whose setters keep the
 * matching foreign-key id field in step. A few hand-written members add a Guid default and derived
 * read-only values.
 */
namespace Zalronia.DataBase
{
	using Zalronia.Core;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;
	
	/// <summary>
	/// The class maps to dbo.Vehicle, and every mapped column below uses UpdateCheck.Never. LINQ to
	/// SQL therefore builds its UPDATE and DELETE statements with only the primary key Id in the
	/// WHERE clause. Another writer's change to the same row is never compared and never raised as
	/// a ChangeConflictException; the last submitted values win.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Vehicle")]
	public class Vehicle : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared instance with an empty property name is sent for every changing
		/// notification. The change tracker only needs to know that this object is about to change,
		/// not which property, so one allocation serves all setters.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Each storage field's name appears as a string in the Storage setting of a Column or
		/// Association attribute below. Renaming a field without also changing that string breaks
		/// the mapping, and the failure only appears at run time.
		/// </summary>
		private int _Id;
		
		private string _Registration;
		
		private string _Description;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private string _Make;
		
		private string _Model;
		
		private System.Nullable<System.DateTime> _Purchased;
		
		private System.Nullable<decimal> _ManufacturersTareWeight;
		
		private System.Nullable<decimal> _MaxWeight;
		
		private System.Nullable<decimal> _PartLoad;
		
		private System.Nullable<decimal> _Loadsize;
		
		private System.Nullable<int> _SupplierId;
		
		private System.Nullable<int> _LocationId;
		
		private System.Nullable<int> _CardNo;
		
		private System.Nullable<bool> _AllowManual;
		
		private System.Nullable<bool> _Schedule;
		
		private bool _ScheduleSkips;
		
		private System.Nullable<int> _DefaultDriverId;
		
		private System.Nullable<int> _ActivityCodeId;
		
		private string _NominalDept;
		
		private string _CarrierId;
		
		private string _IssuedBy;
		
		private System.Nullable<System.DateTime> _Expiry;
		
		private string _Colour;
		
		private bool _Deleted;
		
		/// <summary>
		/// The value type has no null, so a new Vehicle starts with DateTime.MinValue here until
		/// Created is assigned.
		/// </summary>
		private System.DateTime _Created;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private bool _IsTracking;
		
		private bool _IsMobile;
		
		private bool _ScheduleMaterials;
		
		private string _FleetNo;
		
		private string _NominalCode;
		
		private System.Nullable<System.DateTime> _HandheldLastLogin;
		
		private System.Nullable<System.DateTime> _HandheldLastLoginID;
		
		private System.Nullable<System.DateTime> _HandheldLastVehicleCheckComplete;
		
		private string _NominalAccountCodeCash;
		
		private string _NominalCostCentreCodeCash;
		
		private string _NominalDepartmentCodeCash;
		
		private System.Nullable<decimal> _PartLoadTolerance;
		
		private string _MobileNumber;
		
		private string _HandheldLastLoginUser;
		
		/// <summary>
		/// A new instance is filled in by OnCreated when the constructor runs; a loaded row
		/// replaces it with the stored column value.
		/// </summary>
		private System.Guid _Guid;
		
		private bool _OnStop;
		
		private bool _CreatedByWeighbridge;
		
		private string _CreatedBy;
		
		private bool _OnboardWeighing;
		
		/// <summary>
		/// Holds the raw integer from the MessagingSystem column; MessagingSystemAsEnum converts it
		/// for callers that want the enum.
		/// </summary>
		private int _MessagingSystem;
		
		private System.Nullable<int> _HandheldLastVehicleCheckFailureCount;
		
		private string _ExternalReference1;
		
		private bool _ScheduleRMC;
		
		private string _HandheldDeviceIdentifier;
		
		private System.Nullable<int> _QueuedOutboundMessageCount;
		
		private System.Nullable<System.DateTime> _OldestQueuedMessageDateTime;
		
		private System.Nullable<System.DateTime> _HBMQBridgeRequestTimestamp;
		
		private System.Nullable<int> _HBMessagesCountStillTobeReceived;
		
		private bool _Internal;
		
		private System.Nullable<int> _MobileConnectivityInboundStatus;
		
		private System.Nullable<int> _MobileConnectivityOutboundStatus;
		
		/// <summary>
		/// The field's spelling differs from the public property OutboundQueueComment. The
		/// attribute's Storage string refers to this field name, while notifications use the
		/// property name.
		/// </summary>
		private string _OuboundQueueComment;
		
		private string _InboundQueueComment;
		
		private string _InboundQueueTraficLightColour;
		
		private string _OutboundQueueTraficLightColour;
		
		private System.Nullable<System.DateTime> _MessageLastAdded;
		
		private System.Nullable<System.DateTime> _MessageLastProcessedAndRemoved;
		
		private bool _IsAlwaysTare;
		
		private System.Nullable<System.DateTime> _WCIdExpiry;
		
		private System.Nullable<bool> _ScheduleHazardous;
		
		/// <summary>
		/// One collection per child table holding a VehicleId column. The constructor creates each
		/// one with its attach and detach callbacks, so they are never null.
		/// </summary>
		private EntitySet<Batch> _Batches;
		
		private EntitySet<BatchTicket> _BatchTickets;
		
		private EntitySet<TareWeight> _TareWeights;
		
		private EntitySet<VehicleOrder> _VehicleOrders;
		
		private EntitySet<VehicleEvent> _VehicleEvents;
		
		private EntitySet<VehicleSchedule> _VehicleSchedules;
		
		private EntitySet<Collection> _Collections;
		
		private EntitySet<VehicleOwner> _VehicleOwners;
		
		private EntitySet<TradeDisposal> _TradeDisposals;
		
		private EntitySet<ZalroniaLiveDevice> _ZalroniaLiveDevices;
		
		private EntitySet<RoundTemplate> _RoundTemplates;
		
		private EntitySet<Round> _Rounds;
		
		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;
		
		private EntitySet<Schedule> _Schedules;
		
		private EntitySet<NotificationMobileResponse> _NotificationMobileResponses;
		
		private EntitySet<VehicleCompany> _VehicleCompanies;
		
		/// <summary>
		/// References to parent rows. Each is paired with a nullable id field above: _Location with
		/// _LocationId, _VehicleType with _VehicleTypeId, _Driver with _DefaultDriverId, _Supplier
		/// with _SupplierId, and _ActivityCode with _ActivityCodeId.
		/// </summary>
		private EntityRef<Location> _Location;
		
		private EntityRef<VehicleType> _VehicleType;
		
		private EntityRef<Driver> _Driver;
		
		private EntityRef<Supplier> _Supplier;
		
		private EntityRef<ActivityCode> _ActivityCode;
		#region Custom Code
		
		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, this reads as (added today) or (processed
		/// today). Only the Date part is compared with DateTime.Today, which is the local machine's
		/// date, so the time of day is ignored. Example: MessageLastAdded yesterday at 23:50 and
		/// MessageLastProcessedAndRemoved today at 00:10 gives true. Both null gives false, because
		/// each HasValue check stops the Value read before it can throw.
		/// </summary>
		public bool MessagesActiveToday => this.MessageLastAdded.HasValue && this.MessageLastAdded.Value.Date == DateTime.Today || this.MessageLastProcessedAndRemoved.HasValue && this.MessageLastProcessedAndRemoved.Value.Date == DateTime.Today;

        /// <summary>
        /// The stored integer is turned into text and parsed back. Enum.TryParse accepts numeric
        /// text, so a stored 2 becomes the enum value 2. The default enum value is returned only
        /// when parsing reports failure.
        /// </summary>
        public MessagingSystem MessagingSystemAsEnum => Enum.TryParse(this.MessagingSystem.ToString(), out MessagingSystem output) ? output : default(Zalronia.Core.MessagingSystem);

        /// <summary>
        /// Runs as the last step of the constructor. No handler can have subscribed yet, so the
        /// property setter used here raises no observable events.
        /// </summary>
        private void OnCreated()
		{
     
        // Guid.Empty is the only value a fresh instance can hold at this point, so every new
        // Vehicle receives a new Guid. When LINQ to SQL materialises a row, it builds the object
        // through this constructor and then writes the column value into _Guid, so the stored Guid
        // replaces the one generated here.
        if (this.Guid == Guid.Empty)
			{
				this.Guid = Guid.NewGuid();
			}
		}
		#endregion
		
		/// <summary>
		/// Each child collection is built with a pair of callbacks that EntitySet invokes whenever
		/// an entity is added or removed. This is how the reverse Vehicle reference on the child is
		/// kept in step without callers setting both sides.
		/// </summary>
		public Vehicle()
		{
			this._Batches = new EntitySet<Batch>(new Action<Batch>(this.attach_Batches), new Action<Batch>(this.detach_Batches));
			this._BatchTickets = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets), new Action<BatchTicket>(this.detach_BatchTickets));
			this._TareWeights = new EntitySet<TareWeight>(new Action<TareWeight>(this.attach_TareWeights), new Action<TareWeight>(this.detach_TareWeights));
			this._VehicleOrders = new EntitySet<VehicleOrder>(new Action<VehicleOrder>(this.attach_VehicleOrders), new Action<VehicleOrder>(this.detach_VehicleOrders));
			this._VehicleEvents = new EntitySet<VehicleEvent>(new Action<VehicleEvent>(this.attach_VehicleEvents), new Action<VehicleEvent>(this.detach_VehicleEvents));
			this._VehicleSchedules = new EntitySet<VehicleSchedule>(new Action<VehicleSchedule>(this.attach_VehicleSchedules), new Action<VehicleSchedule>(this.detach_VehicleSchedules));
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._VehicleOwners = new EntitySet<VehicleOwner>(new Action<VehicleOwner>(this.attach_VehicleOwners), new Action<VehicleOwner>(this.detach_VehicleOwners));
			this._TradeDisposals = new EntitySet<TradeDisposal>(new Action<TradeDisposal>(this.attach_TradeDisposals), new Action<TradeDisposal>(this.detach_TradeDisposals));
			this._ZalroniaLiveDevices = new EntitySet<ZalroniaLiveDevice>(new Action<ZalroniaLiveDevice>(this.attach_ZalroniaLiveDevices), new Action<ZalroniaLiveDevice>(this.detach_ZalroniaLiveDevices));
			this._RoundTemplates = new EntitySet<RoundTemplate>(new Action<RoundTemplate>(this.attach_RoundTemplates), new Action<RoundTemplate>(this.detach_RoundTemplates));
			this._Rounds = new EntitySet<Round>(new Action<Round>(this.attach_Rounds), new Action<Round>(this.detach_Rounds));
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
			this._Schedules = new EntitySet<Schedule>(new Action<Schedule>(this.attach_Schedules), new Action<Schedule>(this.detach_Schedules));
			this._NotificationMobileResponses = new EntitySet<NotificationMobileResponse>(new Action<NotificationMobileResponse>(this.attach_NotificationMobileResponses), new Action<NotificationMobileResponse>(this.detach_NotificationMobileResponses));
			this._VehicleCompanies = new EntitySet<VehicleCompany>(new Action<VehicleCompany>(this.attach_VehicleCompanies), new Action<VehicleCompany>(this.detach_VehicleCompanies));
			// A default EntityRef holds no entity and reports no loaded or assigned value. The
			// foreign-key id setters depend on that state to allow writes to the id before any
			// parent object is attached.
			this._Location = default(EntityRef<Location>);
			this._VehicleType = default(EntityRef<VehicleType>);
			this._Driver = default(EntityRef<Driver>);
			this._Supplier = default(EntityRef<Supplier>);
			this._ActivityCode = default(EntityRef<ActivityCode>);
			// This is called last so that all collections and references exist before any custom
			// initialisation touches the object.
			OnCreated();
		}
		
		/// <summary>
		/// The database generates the identity value, so a new Vehicle holds 0 here until it is
		/// inserted. AutoSync.OnInsert copies the generated value back into _Id after the insert,
		/// which lets child rows added to the collections obtain the key.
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
				// Assigning the value already held raises no events. As a result, the change
				// tracker does not treat the entity as modified for a no-op assignment.
				if ((this._Id != value))
				{
					// The changing notification comes before the write so the tracker can record
					// the entity as modified while the old value is still in place. The changed
					// notification follows with the property name for data-binding listeners.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// The setter does not check length. Only the database limits this column to 50 characters,
		/// so an over-long value is reported when changes are submitted, not here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Registration", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Registration
		{
			get
			{
				return this._Registration;
			}
			set
			{
				if ((this._Registration != value))
				{
					this.SendPropertyChanging();
					this._Registration = value;
					this.SendPropertyChanged("Registration");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		/// <summary>
		/// This id column is the key behind the VehicleType association further down. Both describe
		/// the same link, and this setter refuses to let them disagree.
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
					// Once a VehicleType object has been loaded or assigned, changing the raw id
					// would leave the object and the id pointing at different rows, so LINQ to
					// SQL's exception is thrown instead. To change the link in that state, assign
					// the VehicleType property; it updates this field itself. Setting the id to
					// the value it already holds passes the equality check above and never reaches
					// this guard.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Make", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Make
		{
			get
			{
				return this._Make;
			}
			set
			{
				if ((this._Make != value))
				{
					this.SendPropertyChanging();
					this._Make = value;
					this.SendPropertyChanged("Make");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Model", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Model
		{
			get
			{
				return this._Model;
			}
			set
			{
				if ((this._Model != value))
				{
					this.SendPropertyChanging();
					this._Model = value;
					this.SendPropertyChanged("Model");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Purchased", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Purchased
		{
			get
			{
				return this._Purchased;
			}
			set
			{
				if ((this._Purchased != value))
				{
					this.SendPropertyChanging();
					this._Purchased = value;
					this.SendPropertyChanged("Purchased");
				}
			}
		}
		
		/// <summary>
		/// The column has scale 0, so the database keeps no digits after the decimal point, even
		/// though the decimal property can hold them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ManufacturersTareWeight", DbType="Decimal(18,0)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ManufacturersTareWeight
		{
			get
			{
				return this._ManufacturersTareWeight;
			}
			set
			{
				if ((this._ManufacturersTareWeight != value))
				{
					this.SendPropertyChanging();
					this._ManufacturersTareWeight = value;
					this.SendPropertyChanged("ManufacturersTareWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxWeight", DbType="Decimal(18,0)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MaxWeight
		{
			get
			{
				return this._MaxWeight;
			}
			set
			{
				if ((this._MaxWeight != value))
				{
					this.SendPropertyChanging();
					this._MaxWeight = value;
					this.SendPropertyChanged("MaxWeight");
				}
			}
		}
		
		/// <summary>
		/// Unlike the neighbouring weight columns, this one keeps two decimal places in the
		/// database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PartLoad", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PartLoad
		{
			get
			{
				return this._PartLoad;
			}
			set
			{
				if ((this._PartLoad != value))
				{
					this.SendPropertyChanging();
					this._PartLoad = value;
					this.SendPropertyChanged("PartLoad");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Loadsize", DbType="Decimal(18,0)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Loadsize
		{
			get
			{
				return this._Loadsize;
			}
			set
			{
				if ((this._Loadsize != value))
				{
					this.SendPropertyChanging();
					this._Loadsize = value;
					this.SendPropertyChanged("Loadsize");
				}
			}
		}
		
		/// <summary>
		/// This id is guarded the same way as VehicleTypeId. It throws
		/// ForeignKeyReferenceAlreadyHasValueException once the Supplier reference has been loaded
		/// or assigned, so change the Supplier property instead in that state.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierId
		{
			get
			{
				return this._SupplierId;
			}
			set
			{
				if ((this._SupplierId != value))
				{
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
		/// <summary>
		/// This id is guarded against the Location reference in the same way. Writes here are
		/// allowed only while no Location object has been loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CardNo", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CardNo
		{
			get
			{
				return this._CardNo;
			}
			set
			{
				if ((this._CardNo != value))
				{
					this.SendPropertyChanging();
					this._CardNo = value;
					this.SendPropertyChanged("CardNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AllowManual", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> AllowManual
		{
			get
			{
				return this._AllowManual;
			}
			set
			{
				if ((this._AllowManual != value))
				{
					this.SendPropertyChanging();
					this._AllowManual = value;
					this.SendPropertyChanged("AllowManual");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Schedule", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Schedule
		{
			get
			{
				return this._Schedule;
			}
			set
			{
				if ((this._Schedule != value))
				{
					this.SendPropertyChanging();
					this._Schedule = value;
					this.SendPropertyChanged("Schedule");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleSkips", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ScheduleSkips
		{
			get
			{
				return this._ScheduleSkips;
			}
			set
			{
				if ((this._ScheduleSkips != value))
				{
					this.SendPropertyChanging();
					this._ScheduleSkips = value;
					this.SendPropertyChanged("ScheduleSkips");
				}
			}
		}
		
		/// <summary>
		/// This id is the key for the association exposed as the Driver property, whose ThisKey
		/// names DefaultDriverId. The guard checks _Driver, not a field with a matching name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultDriverId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DefaultDriverId
		{
			get
			{
				return this._DefaultDriverId;
			}
			set
			{
				if ((this._DefaultDriverId != value))
				{
					if (this._Driver.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DefaultDriverId = value;
					this.SendPropertyChanged("DefaultDriverId");
				}
			}
		}
		
		/// <summary>
		/// This id is guarded against the ActivityCode reference in the same way as the other
		/// foreign-key ids.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ActivityCodeId
		{
			get
			{
				return this._ActivityCodeId;
			}
			set
			{
				if ((this._ActivityCodeId != value))
				{
					if (this._ActivityCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ActivityCodeId = value;
					this.SendPropertyChanged("ActivityCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalDept", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NominalDept
		{
			get
			{
				return this._NominalDept;
			}
			set
			{
				if ((this._NominalDept != value))
				{
					this.SendPropertyChanging();
					this._NominalDept = value;
					this.SendPropertyChanged("NominalDept");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CarrierId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CarrierId
		{
			get
			{
				return this._CarrierId;
			}
			set
			{
				if ((this._CarrierId != value))
				{
					this.SendPropertyChanging();
					this._CarrierId = value;
					this.SendPropertyChanged("CarrierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IssuedBy", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string IssuedBy
		{
			get
			{
				return this._IssuedBy;
			}
			set
			{
				if ((this._IssuedBy != value))
				{
					this.SendPropertyChanging();
					this._IssuedBy = value;
					this.SendPropertyChanged("IssuedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Expiry", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Expiry
		{
			get
			{
				return this._Expiry;
			}
			set
			{
				if ((this._Expiry != value))
				{
					this.SendPropertyChanging();
					this._Expiry = value;
					this.SendPropertyChanged("Expiry");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Colour", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Colour
		{
			get
			{
				return this._Colour;
			}
			set
			{
				if ((this._Colour != value))
				{
					this.SendPropertyChanging();
					this._Colour = value;
					this.SendPropertyChanged("Colour");
				}
			}
		}
		
		/// <summary>
		/// A plain stored flag that cannot be null. Nothing in this class reads it or filters on
		/// it.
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
		/// A DateTime NOT NULL column with no database-generated setting, so the value held by the
		/// object is what gets inserted. A new object that never sets it holds DateTime.MinValue,
		/// which is earlier than the 1753 lower bound of the SQL Server datetime type, so it must
		/// be assigned before the row is inserted.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTracking", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsTracking
		{
			get
			{
				return this._IsTracking;
			}
			set
			{
				if ((this._IsTracking != value))
				{
					this.SendPropertyChanging();
					this._IsTracking = value;
					this.SendPropertyChanged("IsTracking");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsMobile", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsMobile
		{
			get
			{
				return this._IsMobile;
			}
			set
			{
				if ((this._IsMobile != value))
				{
					this.SendPropertyChanging();
					this._IsMobile = value;
					this.SendPropertyChanged("IsMobile");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleMaterials", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ScheduleMaterials
		{
			get
			{
				return this._ScheduleMaterials;
			}
			set
			{
				if ((this._ScheduleMaterials != value))
				{
					this.SendPropertyChanging();
					this._ScheduleMaterials = value;
					this.SendPropertyChanged("ScheduleMaterials");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FleetNo", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string FleetNo
		{
			get
			{
				return this._FleetNo;
			}
			set
			{
				if ((this._FleetNo != value))
				{
					this.SendPropertyChanging();
					this._FleetNo = value;
					this.SendPropertyChanged("FleetNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalCode", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string NominalCode
		{
			get
			{
				return this._NominalCode;
			}
			set
			{
				if ((this._NominalCode != value))
				{
					this.SendPropertyChanging();
					this._NominalCode = value;
					this.SendPropertyChanged("NominalCode");
				}
			}
		}
		
		/// <summary>
		/// AutoSync.Always makes LINQ to SQL re-read this column from the database after every
		/// insert and update. A value set in code is therefore replaced by whatever the database
		/// holds once SubmitChanges completes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldLastLogin", AutoSync=AutoSync.Always, DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> HandheldLastLogin
		{
			get
			{
				return this._HandheldLastLogin;
			}
			set
			{
				if ((this._HandheldLastLogin != value))
				{
					this.SendPropertyChanging();
					this._HandheldLastLogin = value;
					this.SendPropertyChanged("HandheldLastLogin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldLastLoginID", AutoSync=AutoSync.Always, DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> HandheldLastLoginID
		{
			get
			{
				return this._HandheldLastLoginID;
			}
			set
			{
				if ((this._HandheldLastLoginID != value))
				{
					this.SendPropertyChanging();
					this._HandheldLastLoginID = value;
					this.SendPropertyChanged("HandheldLastLoginID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldLastVehicleCheckComplete", AutoSync=AutoSync.Always, DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> HandheldLastVehicleCheckComplete
		{
			get
			{
				return this._HandheldLastVehicleCheckComplete;
			}
			set
			{
				if ((this._HandheldLastVehicleCheckComplete != value))
				{
					this.SendPropertyChanging();
					this._HandheldLastVehicleCheckComplete = value;
					this.SendPropertyChanged("HandheldLastVehicleCheckComplete");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalAccountCodeCash", DbType="nvarchar(25)", UpdateCheck=UpdateCheck.Never)]
		public string NominalAccountCodeCash
		{
			get
			{
				return this._NominalAccountCodeCash;
			}
			set
			{
				if ((this._NominalAccountCodeCash != value))
				{
					this.SendPropertyChanging();
					this._NominalAccountCodeCash = value;
					this.SendPropertyChanged("NominalAccountCodeCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalCostCentreCodeCash", DbType="nvarchar(25)", UpdateCheck=UpdateCheck.Never)]
		public string NominalCostCentreCodeCash
		{
			get
			{
				return this._NominalCostCentreCodeCash;
			}
			set
			{
				if ((this._NominalCostCentreCodeCash != value))
				{
					this.SendPropertyChanging();
					this._NominalCostCentreCodeCash = value;
					this.SendPropertyChanged("NominalCostCentreCodeCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalDepartmentCodeCash", DbType="nvarchar(25)", UpdateCheck=UpdateCheck.Never)]
		public string NominalDepartmentCodeCash
		{
			get
			{
				return this._NominalDepartmentCodeCash;
			}
			set
			{
				if ((this._NominalDepartmentCodeCash != value))
				{
					this.SendPropertyChanging();
					this._NominalDepartmentCodeCash = value;
					this.SendPropertyChanged("NominalDepartmentCodeCash");
				}
			}
		}
		
		/// <summary>
		/// Precision 9 with scale 2 leaves seven digits before the point, so the largest value the
		/// column can store is 9999999.99.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PartLoadTolerance", DbType="decimal(9, 2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PartLoadTolerance
		{
			get
			{
				return this._PartLoadTolerance;
			}
			set
			{
				if ((this._PartLoadTolerance != value))
				{
					this.SendPropertyChanging();
					this._PartLoadTolerance = value;
					this.SendPropertyChanged("PartLoadTolerance");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileNumber", DbType="nvarchar(30)", UpdateCheck=UpdateCheck.Never)]
		public string MobileNumber
		{
			get
			{
				return this._MobileNumber;
			}
			set
			{
				if ((this._MobileNumber != value))
				{
					this.SendPropertyChanging();
					this._MobileNumber = value;
					this.SendPropertyChanged("MobileNumber");
				}
			}
		}
		
		/// <summary>
		/// This column is also re-read after each insert and update because of AutoSync.Always. Its
		/// value after a submit is the database's value, not necessarily the one assigned here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldLastLoginUser", AutoSync=AutoSync.Always, DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
		public string HandheldLastLoginUser
		{
			get
			{
				return this._HandheldLastLoginUser;
			}
			set
			{
				if ((this._HandheldLastLoginUser != value))
				{
					this.SendPropertyChanging();
					this._HandheldLastLoginUser = value;
					this.SendPropertyChanged("HandheldLastLoginUser");
				}
			}
		}
		
		/// <summary>
		/// The setter accepts Guid.Empty like any other value. The non-empty default is applied
		/// only once, by OnCreated during construction.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Guid", DbType="UniqueIdentifier", UpdateCheck=UpdateCheck.Never)]
		public System.Guid Guid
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnStop", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool OnStop
		{
			get
			{
				return this._OnStop;
			}
			set
			{
				if ((this._OnStop != value))
				{
					this.SendPropertyChanging();
					this._OnStop = value;
					this.SendPropertyChanged("OnStop");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedByWeighbridge", DbType="bit", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnboardWeighing", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool OnboardWeighing
		{
			get
			{
				return this._OnboardWeighing;
			}
			set
			{
				if ((this._OnboardWeighing != value))
				{
					this.SendPropertyChanging();
					this._OnboardWeighing = value;
					this.SendPropertyChanged("OnboardWeighing");
				}
			}
		}
		
		/// <summary>
		/// Holds the raw integer. MessagingSystemAsEnum gives the typed view of the same value, and
		/// both read the same field, so no separate sync is needed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MessagingSystem", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public int MessagingSystem
		{
			get
			{
				return this._MessagingSystem;
			}
			set
			{
				if ((this._MessagingSystem != value))
				{
					this.SendPropertyChanging();
					this._MessagingSystem = value;
					this.SendPropertyChanged("MessagingSystem");
				}
			}
		}
		
		/// <summary>
		/// Null and zero are distinct values here: null means the column holds no value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldLastVehicleCheckFailureCount", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HandheldLastVehicleCheckFailureCount
		{
			get
			{
				return this._HandheldLastVehicleCheckFailureCount;
			}
			set
			{
				if ((this._HandheldLastVehicleCheckFailureCount != value))
				{
					this.SendPropertyChanging();
					this._HandheldLastVehicleCheckFailureCount = value;
					this.SendPropertyChanged("HandheldLastVehicleCheckFailureCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalReference1", DbType="nvarchar(20)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalReference1
		{
			get
			{
				return this._ExternalReference1;
			}
			set
			{
				if ((this._ExternalReference1 != value))
				{
					this.SendPropertyChanging();
					this._ExternalReference1 = value;
					this.SendPropertyChanged("ExternalReference1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleRMC", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool ScheduleRMC
		{
			get
			{
				return this._ScheduleRMC;
			}
			set
			{
				if ((this._ScheduleRMC != value))
				{
					this.SendPropertyChanging();
					this._ScheduleRMC = value;
					this.SendPropertyChanged("ScheduleRMC");
				}
			}
		}
		
		/// <summary>
		/// A varchar column, not nvarchar, so the database stores it in a single-byte code page. It
		/// is refreshed from the database after each insert and update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldDeviceIdentifier", AutoSync=AutoSync.Always, DbType="varchar(128)", UpdateCheck=UpdateCheck.Never)]
		public string HandheldDeviceIdentifier
		{
			get
			{
				return this._HandheldDeviceIdentifier;
			}
			set
			{
				if ((this._HandheldDeviceIdentifier != value))
				{
					this.SendPropertyChanging();
					this._HandheldDeviceIdentifier = value;
					this.SendPropertyChanged("HandheldDeviceIdentifier");
				}
			}
		}
		
		/// <summary>
		/// This and the following queue and connectivity columns are all marked AutoSync.Always.
		/// After each submit they hold the database's current values, which may differ from
		/// anything assigned in code.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QueuedOutboundMessageCount", AutoSync=AutoSync.Always, DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QueuedOutboundMessageCount
		{
			get
			{
				return this._QueuedOutboundMessageCount;
			}
			set
			{
				if ((this._QueuedOutboundMessageCount != value))
				{
					this.SendPropertyChanging();
					this._QueuedOutboundMessageCount = value;
					this.SendPropertyChanged("QueuedOutboundMessageCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldestQueuedMessageDateTime", AutoSync=AutoSync.Always, DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> OldestQueuedMessageDateTime
		{
			get
			{
				return this._OldestQueuedMessageDateTime;
			}
			set
			{
				if ((this._OldestQueuedMessageDateTime != value))
				{
					this.SendPropertyChanging();
					this._OldestQueuedMessageDateTime = value;
					this.SendPropertyChanged("OldestQueuedMessageDateTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBMQBridgeRequestTimestamp", AutoSync=AutoSync.Always, DbType="datetime Null", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> HBMQBridgeRequestTimestamp
		{
			get
			{
				return this._HBMQBridgeRequestTimestamp;
			}
			set
			{
				if ((this._HBMQBridgeRequestTimestamp != value))
				{
					this.SendPropertyChanging();
					this._HBMQBridgeRequestTimestamp = value;
					this.SendPropertyChanged("HBMQBridgeRequestTimestamp");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBMessagesCountStillTobeReceived", AutoSync=AutoSync.Always, DbType="int Null", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HBMessagesCountStillTobeReceived
		{
			get
			{
				return this._HBMessagesCountStillTobeReceived;
			}
			set
			{
				if ((this._HBMessagesCountStillTobeReceived != value))
				{
					this.SendPropertyChanging();
					this._HBMessagesCountStillTobeReceived = value;
					this.SendPropertyChanged("HBMessagesCountStillTobeReceived");
				}
			}
		}
		
		/// <summary>
		/// The column is not marked as generated by the database, so an insert sends the object's
		/// own value. For a new Vehicle that is false unless it was set. The default in the DbType
		/// text only matters when LINQ to SQL creates the schema.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Internal", DbType="bit not null default 0", UpdateCheck=UpdateCheck.Never)]
		public bool Internal
		{
			get
			{
				return this._Internal;
			}
			set
			{
				if ((this._Internal != value))
				{
					this.SendPropertyChanging();
					this._Internal = value;
					this.SendPropertyChanged("Internal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileConnectivityInboundStatus", AutoSync=AutoSync.Always, DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MobileConnectivityInboundStatus
		{
			get
			{
				return this._MobileConnectivityInboundStatus;
			}
			set
			{
				if ((this._MobileConnectivityInboundStatus != value))
				{
					this.SendPropertyChanging();
					this._MobileConnectivityInboundStatus = value;
					this.SendPropertyChanged("MobileConnectivityInboundStatus");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileConnectivityOutboundStatus", AutoSync=AutoSync.Always, DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MobileConnectivityOutboundStatus
		{
			get
			{
				return this._MobileConnectivityOutboundStatus;
			}
			set
			{
				if ((this._MobileConnectivityOutboundStatus != value))
				{
					this.SendPropertyChanging();
					this._MobileConnectivityOutboundStatus = value;
					this.SendPropertyChanged("MobileConnectivityOutboundStatus");
				}
			}
		}
		
		/// <summary>
		/// The Storage setting points at the differently spelled field _OuboundQueueComment, while
		/// the changed notification carries the property's own name. Both spellings must stay as
		/// they are for mapping and binding to keep working.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OuboundQueueComment", AutoSync=AutoSync.Always, DbType="varchar(256)", UpdateCheck=UpdateCheck.Never)]
		public string OutboundQueueComment
		{
			get
			{
				return this._OuboundQueueComment;
			}
			set
			{
				if ((this._OuboundQueueComment != value))
				{
					this.SendPropertyChanging();
					this._OuboundQueueComment = value;
					this.SendPropertyChanged("OutboundQueueComment");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InboundQueueComment", AutoSync=AutoSync.Always, DbType="varchar(256)", UpdateCheck=UpdateCheck.Never)]
		public string InboundQueueComment
		{
			get
			{
				return this._InboundQueueComment;
			}
			set
			{
				if ((this._InboundQueueComment != value))
				{
					this.SendPropertyChanging();
					this._InboundQueueComment = value;
					this.SendPropertyChanged("InboundQueueComment");
				}
			}
		}
		
		/// <summary>
		/// A sixteen-character varchar holding text. It is refreshed after every insert and update
		/// like the other queue columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InboundQueueTraficLightColour", AutoSync=AutoSync.Always, DbType="varchar(16)", UpdateCheck=UpdateCheck.Never)]
		public string InboundQueueTraficLightColour
		{
			get
			{
				return this._InboundQueueTraficLightColour;
			}
			set
			{
				if ((this._InboundQueueTraficLightColour != value))
				{
					this.SendPropertyChanging();
					this._InboundQueueTraficLightColour = value;
					this.SendPropertyChanged("InboundQueueTraficLightColour");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutboundQueueTraficLightColour", AutoSync=AutoSync.Always, DbType="varchar(16)", UpdateCheck=UpdateCheck.Never)]
		public string OutboundQueueTraficLightColour
		{
			get
			{
				return this._OutboundQueueTraficLightColour;
			}
			set
			{
				if ((this._OutboundQueueTraficLightColour != value))
				{
					this.SendPropertyChanging();
					this._OutboundQueueTraficLightColour = value;
					this.SendPropertyChanged("OutboundQueueTraficLightColour");
				}
			}
		}
		
		/// <summary>
		/// One of the two timestamps MessagesActiveToday compares against today's date. It is
		/// re-read from the database after each submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MessageLastAdded", AutoSync=AutoSync.Always, DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MessageLastAdded
		{
			get
			{
				return this._MessageLastAdded;
			}
			set
			{
				if ((this._MessageLastAdded != value))
				{
					this.SendPropertyChanging();
					this._MessageLastAdded = value;
					this.SendPropertyChanged("MessageLastAdded");
				}
			}
		}
		
		/// <summary>
		/// The second timestamp read by MessagesActiveToday. It is also re-read after each insert
		/// and update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MessageLastProcessedAndRemoved", AutoSync=AutoSync.Always, DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MessageLastProcessedAndRemoved
		{
			get
			{
				return this._MessageLastProcessedAndRemoved;
			}
			set
			{
				if ((this._MessageLastProcessedAndRemoved != value))
				{
					this.SendPropertyChanging();
					this._MessageLastProcessedAndRemoved = value;
					this.SendPropertyChanged("MessageLastProcessedAndRemoved");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsAlwaysTare", DbType="bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsAlwaysTare
		{
			get
			{
				return this._IsAlwaysTare;
			}
			set
			{
				if ((this._IsAlwaysTare != value))
				{
					this.SendPropertyChanging();
					this._IsAlwaysTare = value;
					this.SendPropertyChanged("IsAlwaysTare");
				}
			}
		}
		
		/// <summary>
		/// A nullable date with no AutoSync, so it keeps whatever value was last assigned or
		/// loaded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WCIdExpiry", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> WCIdExpiry
		{
			get
			{
				return this._WCIdExpiry;
			}
			set
			{
				if ((this._WCIdExpiry != value))
				{
					this.SendPropertyChanging();
					this._WCIdExpiry = value;
					this.SendPropertyChanged("WCIdExpiry");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleHazardous", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> ScheduleHazardous
		{
			get
			{
				return this._ScheduleHazardous;
			}
			set
			{
				if ((this._ScheduleHazardous != value))
				{
					this.SendPropertyChanging();
					this._ScheduleHazardous = value;
					this.SendPropertyChanged("ScheduleHazardous");
				}
			}
		}
		
		/// <summary>
		/// Links this vehicle's Id to the VehicleId column of each Batch row. Enumerating the set
		/// before it is loaded queries those rows when deferred loading is on.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Batch", Storage="_Batches", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<Batch> Batches
		{
			get
			{
				return this._Batches;
			}
			set
			{
				// Assign replaces the contents of the existing EntitySet with the given items; the
				// set instance itself is not swapped. The attach and detach callbacks wired in the
				// constructor therefore still fire for each item added or removed.
				this._Batches.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_BatchTicket", Storage="_BatchTickets", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<BatchTicket> BatchTickets
		{
			get
			{
				return this._BatchTickets;
			}
			set
			{
				this._BatchTickets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_TareWeight", Storage="_TareWeights", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<TareWeight> TareWeights
		{
			get
			{
				return this._TareWeights;
			}
			set
			{
				this._TareWeights.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_VehicleOrder", Storage="_VehicleOrders", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<VehicleOrder> VehicleOrders
		{
			get
			{
				return this._VehicleOrders;
			}
			set
			{
				this._VehicleOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_VehicleEvent", Storage="_VehicleEvents", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<VehicleEvent> VehicleEvents
		{
			get
			{
				return this._VehicleEvents;
			}
			set
			{
				this._VehicleEvents.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_VehicleSchedule", Storage="_VehicleSchedules", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<VehicleSchedule> VehicleSchedules
		{
			get
			{
				return this._VehicleSchedules;
			}
			set
			{
				this._VehicleSchedules.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Collection", Storage="_Collections", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<Collection> Collections
		{
			get
			{
				return this._Collections;
			}
			set
			{
				this._Collections.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_VehicleOwner", Storage="_VehicleOwners", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<VehicleOwner> VehicleOwners
		{
			get
			{
				return this._VehicleOwners;
			}
			set
			{
				this._VehicleOwners.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_TradeDisposal", Storage="_TradeDisposals", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<TradeDisposal> TradeDisposals
		{
			get
			{
				return this._TradeDisposals;
			}
			set
			{
				this._TradeDisposals.Assign(value);
			}
		}
		
		/// <summary>
		/// Another child collection keyed by VehicleId. Its setter likewise keeps the same
		/// EntitySet instance and callbacks.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_ZalroniaLiveDevice", Storage="_ZalroniaLiveDevices", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<ZalroniaLiveDevice> ZalroniaLiveDevices
		{
			get
			{
				return this._ZalroniaLiveDevices;
			}
			set
			{
				this._ZalroniaLiveDevices.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_RoundTemplate", Storage="_RoundTemplates", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<RoundTemplate> RoundTemplates
		{
			get
			{
				return this._RoundTemplates;
			}
			set
			{
				this._RoundTemplates.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Round", Storage="_Rounds", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<Round> Rounds
		{
			get
			{
				return this._Rounds;
			}
			set
			{
				this._Rounds.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="VehicleId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Schedule", Storage="_Schedules", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<Schedule> Schedules
		{
			get
			{
				return this._Schedules;
			}
			set
			{
				this._Schedules.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_NotificationMobileResponse", Storage="_NotificationMobileResponses", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<NotificationMobileResponse> NotificationMobileResponses
		{
			get
			{
				return this._NotificationMobileResponses;
			}
			set
			{
				this._NotificationMobileResponses.Assign(value);
			}
		}
		
		/// <summary>
		/// The last child collection. It follows the same Id-to-VehicleId rule and Assign behaviour
		/// as the others.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_VehicleCompany", Storage="_VehicleCompanies", ThisKey="Id", OtherKey="VehicleId")]
		public EntitySet<VehicleCompany> VehicleCompanies
		{
			get
			{
				return this._VehicleCompanies;
			}
			set
			{
				this._VehicleCompanies.Assign(value);
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this side as holding the key. The Location's Id is copied into
		/// LocationId whenever a Location object is assigned here.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Vehicle", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				// Captured before anything changes, so the old parent can be told to drop this
				// vehicle.
				Location previousValue = this._Location.Entity;
				// The second test lets an assignment proceed even when the values are equal,
				// provided the reference was never loaded or assigned. Assigning null to an
				// untouched reference still marks it as assigned, which later blocks direct writes
				// to LocationId.
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The reference is cleared before Remove is called. If Remove leads back into
					// this setter with null, the equality test above sees no change and stops
					// instead of recursing.
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.Vehicles.Remove(this);
					}
					// The new parent is stored before Add is called, for the same reason. A
					// re-entrant assignment of the same Location then finds nothing to change.
					this._Location.Entity = value;
					if ((value != null))
					{
						value.Vehicles.Add(this);
						// The id is written to the field, not through LocationId. Going through
						// the property would hit its guard, because the reference now has an
						// assigned value, and would throw.
						this._LocationId = value.Id;
					}
					else
					{
						// Assigning null clears the id as well, so LocationId becomes null and the
						// row is saved without a location.
						this._LocationId = default(Nullable<int>);
					}
					// The changed notification names the association; no separate notification is
					// raised for the id field updated alongside it.
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		/// <summary>
		/// Follows the same steps as Location. Old parent removal, new parent addition and the copy
		/// of its Id into _VehicleTypeId all happen inside one changing/changed pair.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_Vehicle", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Vehicles.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						value.Vehicles.Add(this);
						// Example: assigning a VehicleType whose Id is 4 sets _VehicleTypeId to 4,
						// and VehicleTypeId then reads 4 without raising its own notification.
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
		
		/// <summary>
		/// The key on this side is DefaultDriverId, so assigning a Driver writes its Id into
		/// _DefaultDriverId. Assigning null clears that id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_Vehicle", Storage="_Driver", ThisKey="DefaultDriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				Driver previousValue = this._Driver.Entity;
				if (((previousValue != value) 
							|| (this._Driver.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Driver.Entity = null;
						previousValue.Vehicles.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						value.Vehicles.Add(this);
						this._DefaultDriverId = value.Id;
					}
					else
					{
						this._DefaultDriverId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		/// <summary>
		/// Same pattern. The Supplier's Id goes into _SupplierId, and a null Supplier leaves
		/// SupplierId null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Vehicle", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Vehicles.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.Vehicles.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// Same pattern. The ActivityCode's Id goes into _ActivityCodeId, and a null assignment
		/// clears it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityCode_Vehicle", Storage="_ActivityCode", ThisKey="ActivityCodeId", OtherKey="Id", IsForeignKey=true)]
		public ActivityCode ActivityCode
		{
			get
			{
				return this._ActivityCode.Entity;
			}
			set
			{
				ActivityCode previousValue = this._ActivityCode.Entity;
				if (((previousValue != value) 
							|| (this._ActivityCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ActivityCode.Entity = null;
						previousValue.Vehicles.Remove(this);
					}
					this._ActivityCode.Entity = value;
					if ((value != null))
					{
						value.Vehicles.Add(this);
						this._ActivityCodeId = value.Id;
					}
					else
					{
						this._ActivityCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("ActivityCode");
				}
			}
		}
		
		/// <summary>
		/// LINQ to SQL's change tracker subscribes here when the DataContext tracks this object.
		/// That is how setters mark the vehicle for update.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no handler is attached, for example on an object created outside any
		/// DataContext. Subclasses may override it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// The same shared empty-name argument is sent every time, so handlers cannot tell
				// from it which property is changing.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new argument object carrying the property name is created for each notification,
		/// unlike the shared one used for changing.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by the Batches EntitySet when a Batch is added. It notifies the tracker that this
		/// vehicle is changing, then points the batch back at this vehicle so both sides agree.
		/// </summary>
		private void attach_Batches(Batch entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		/// <summary>
		/// Called when a Batch is removed from the set. Clearing the batch's Vehicle reference
		/// detaches it from this vehicle.
		/// </summary>
		private void detach_Batches(Batch entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Same pairing for BatchTicket: adding to BatchTickets sets the ticket's Vehicle to this
		/// object.
		/// </summary>
		private void attach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		/// <summary>
		/// Removing from BatchTickets clears the ticket's Vehicle reference.
		/// </summary>
		private void detach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to TareWeights sets the tare weight's Vehicle to this object.
		/// </summary>
		private void attach_TareWeights(TareWeight entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_TareWeights(TareWeight entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to VehicleOrders points the order back at this vehicle after the changing
		/// notification.
		/// </summary>
		private void attach_VehicleOrders(VehicleOrder entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_VehicleOrders(VehicleOrder entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to VehicleEvents points the event back at this vehicle after the changing
		/// notification.
		/// </summary>
		private void attach_VehicleEvents(VehicleEvent entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_VehicleEvents(VehicleEvent entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		private void attach_VehicleSchedules(VehicleSchedule entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_VehicleSchedules(VehicleSchedule entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to Collections points the collection row back at this vehicle after the changing
		/// notification.
		/// </summary>
		private void attach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		private void attach_VehicleOwners(VehicleOwner entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_VehicleOwners(VehicleOwner entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		private void attach_TradeDisposals(TradeDisposal entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_TradeDisposals(TradeDisposal entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to ZalroniaLiveDevices points the device back at this vehicle after the changing
		/// notification.
		/// </summary>
		private void attach_ZalroniaLiveDevices(ZalroniaLiveDevice entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_ZalroniaLiveDevices(ZalroniaLiveDevice entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		private void attach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to Rounds points the round back at this vehicle after the changing notification.
		/// </summary>
		private void attach_Rounds(Round entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_Rounds(Round entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to WeighbridgeJobs points the job back at this vehicle after the changing
		/// notification.
		/// </summary>
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to Schedules points the schedule back at this vehicle after the changing
		/// notification.
		/// </summary>
		private void attach_Schedules(Schedule entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_Schedules(Schedule entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		private void attach_NotificationMobileResponses(NotificationMobileResponse entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		private void detach_NotificationMobileResponses(NotificationMobileResponse entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
		
		/// <summary>
		/// Adding to VehicleCompanies points the entry back at this vehicle after the changing
		/// notification.
		/// </summary>
		private void attach_VehicleCompanies(VehicleCompany entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = this;
		}
		
		/// <summary>
		/// Removing from VehicleCompanies clears the entry's Vehicle reference. This is the last of
		/// the detach callbacks wired in the constructor.
		/// </summary>
		private void detach_VehicleCompanies(VehicleCompany entity)
		{
			this.SendPropertyChanging();
			entity.Vehicle = null;
		}
	}
}
