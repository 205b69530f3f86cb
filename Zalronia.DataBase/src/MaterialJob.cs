/*
 * Maps one dbo.MaterialJob row to a LINQ to SQL entity. Besides status, timing, signature, payment
 * and reference columns, it links to two outlets, vehicle data, an order, a weighbridge job, a
 * payment and a supplier. Every mapped setter ignores equal values and otherwise raises
 * PropertyChanging, writes the field and raises PropertyChanged, so a tracking DataContext records
 * the job as modified. Each key is paired with an EntityRef: once the reference is loaded or
 * assigned, the key setter throws, and the reference setter writes the key itself. Some reference
 * setters also move this job between the old and new parent's collections. The constructor wires
 * five child sets whose callbacks fix the children's back-references.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MaterialJob")]
	public partial class MaterialJob : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty property name, reused on every PropertyChanging to
		/// avoid an allocation per set.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _AcceptedFromPortal;
		
		private string _AcceptedFromPortalBy;
		
		private string _CancellationNotes;
		
		/// <summary>
		/// Holds the PaymentBreakdown rows whose MaterialJobId equals this job's Id.
		/// </summary>
		private EntitySet<PaymentBreakdown> _PaymentBreakdowns;
		
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// Holds the Outlet matched by _OutletId; its loaded-or-assigned state decides whether
		/// OutletId may be written directly.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// Key for a second Outlet reference, _Outlet1, so one job can point at two outlets through
		/// different columns.
		/// </summary>
		private System.Nullable<int> _TippOutletId;
		
		/// <summary>
		/// Holds the Outlet matched by _TippOutletId, not by _OutletId.
		/// </summary>
		private EntityRef<Outlet> _Outlet1;
		
		/// <summary>
		/// Holds the MaterialJobItem rows whose MaterialJobId equals this job's Id.
		/// </summary>
		private EntitySet<MaterialJobItem> _MaterialJobItems;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private EntityRef<VehicleType> _VehicleType;
		
		private System.Nullable<int> _InQueryTypeId;
		
		private EntityRef<InQueryType> _InQueryType;
		
		/// <summary>
		/// Declared long because the VehicleSchedule key column is BigInt, unlike the int keys of
		/// the other references.
		/// </summary>
		private System.Nullable<long> _VehicleScheduleId;
		
		private EntityRef<VehicleSchedule> _VehicleSchedule;
		
		private System.Nullable<int> _WasteAnalysisExceptionTypeId;
		
		/// <summary>
		/// The field and property are named for waste analysis, but the referenced type is
		/// ExceptionType, keyed by _WasteAnalysisExceptionTypeId.
		/// </summary>
		private EntityRef<ExceptionType> _WasteAnalysisExceptionType;
		
		private bool _Deleted;
		
		private bool _Cancelled;
		
		private System.Nullable<System.DateTime> _Date;
		
		private string _EstTimeToSite;
		
		private System.Nullable<long> _MaterialOrderId;
		
		private bool _MinMaxPriceAdjusted;
		
		private string _OriginalTicketNo;
		
		private string _TicketNo;
		
		private System.Nullable<System.DateTime> _TimeComplete;
		
		private System.Nullable<System.DateTime> _TimeLoadingStarted;
		
		private System.Nullable<System.DateTime> _TimeOnCollectSite;
		
		private System.Nullable<System.DateTime> _TimeOnDeliverSite;
		
		private System.Nullable<System.DateTime> _TimeOnRouteToCollect;
		
		private System.Nullable<System.DateTime> _TimeOnRouteToDeliver;
		
		private System.Nullable<System.DateTime> _TimeUnloadingStarted;
		
		/// <summary>
		/// Holds the MaterialOrder matched by _MaterialOrderId. Its setter does not touch any
		/// collection on the order.
		/// </summary>
		private EntityRef<MaterialOrder> _MaterialOrder;
		
		private System.Nullable<decimal> _ConcreteActuallyDelivered;
		
		/// <summary>
		/// Signature images are byte arrays; their setters compare references, not contents.
		/// </summary>
		private byte[] _ConcreteDeclarationSignature;
		
		private string _ConcreteDeclarationSignedBy;
		
		private byte[] _ConcreteExtraWaterSignature;
		
		private string _ConcreteExtraWaterSignedBy;
		
		private System.Nullable<System.DateTime> _ConcreteTimeStartPour;
		
		private System.Nullable<System.DateTime> _ConcreteTimeStopPour;
		
		private System.Nullable<decimal> _ConcreteUnauthorisedWater;
		
		private string _ConcreteUncarriedQuantity;
		
		private System.Nullable<double> _CustomerFeedbackRating;
		
		private string _Driver;
		
		private string _DriverFeedback;
		
		private string _DriverHandheldActual;
		
		private string _ExternalRef1;
		
		private string _ExternalRef2;
		
		private string _ExternalRef3;
		
		private string _ExternalRef4;
		
		private string _ExternalRef5;
		
		private byte[] _FromEmployeeSignature;
		
		private string _FromEmployeeSignatureSignedBy;
		
		private byte[] _FromOtherSignature;
		
		private string _FromOtherSignatureSignedBy;
		
		private string _Guid;
		
		private bool _HandheldCalcPrices;
		
		private System.Nullable<int> _HaulierIdSetOnVehicleAssign;
		
		private string _HaulierRef;
		
		private System.Nullable<decimal> _Latitude;
		
		private string _LoadingAdditionalJobReference;
		
		private System.Nullable<System.DateTime> _LoadingCompletionTimestamp;
		
		private System.Nullable<int> _LoadingExceptionId;
		
		private string _LoadingLastModified;
		
		private string _LoadingNotes;
		
		private System.Nullable<decimal> _Longitude;
		
		private System.Nullable<int> _MobileCancellationTypeId;
		
		private string _MobileCollectionNotes;
		
		private string _MobileDeliveryNotes;
		
		private bool _MobileReceived;
		
		private string _ParkingTicket;
		
		private string _ParkingTicketValue;
		
		private System.Nullable<decimal> _PaymentNett;
		
		private System.Nullable<decimal> _PaymentTotal;
		
		private System.Nullable<int> _PaymentType;
		
		private System.Nullable<decimal> _PaymentVatt;
		
		private System.Nullable<int> _Source;
		
		private System.Nullable<int> _Status;
		
		private System.Nullable<int> _StatusMobile;
		
		private System.Nullable<System.DateTime> _TimeDelivered;
		
		private System.Nullable<System.DateTime> _TimeJobSelected;
		
		private byte[] _ToEmployeeSignature;
		
		private string _ToEmployeeSignatureSignedBy;
		
		private byte[] _ToOtherSignature;
		
		private string _ToOtherSignatureSignedBy;
		
		private string _UnloadingAdditionalJobReference;
		
		private string _Vehicle;
		
		private string _WaitingTime;
		
		private bool _WithinPercentQtyTolerance;
		
		/// <summary>
		/// Child set for JobAssociatedTicketNo rows whose MaterialJobId equals this job's Id.
		/// </summary>
		private EntitySet<JobAssociatedTicketNo> _JobAssociatedTicketNos;
		
		private System.Nullable<long> _WeighbridgeJobId;
		
		/// <summary>
		/// Holds the single WeighbridgeJob named by _WeighbridgeJobId. It is a separate relation
		/// from _WeighbridgeJobs, which runs the other way.
		/// </summary>
		private EntityRef<WeighbridgeJob> _WeighbridgeJob;
		
		private bool _CompletionOnHold;
		
		private bool _CreatedByWeighbridge;
		
		private string _CustOrderNo;
		
		private string _JobStatusType;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _MaterialJobStatus;
		
		/// <summary>
		/// A nullable enum stored in a text column; see the MaterialJobWorkflowStatus property.
		/// </summary>
		private System.Nullable<Zalronia.Core.MaterialJobWorkflowState> _MaterialJobWorkflowStatus;
		
		private string _Notes;
		
		private System.Nullable<decimal> _Qty;
		
		private string _ShortNotes;
		
		private string _Time;
		
		private string _TimeEstZoneRate;
		
		private System.Nullable<int> _TimeType;
		
		private bool _ToBeLabTested;
		
		/// <summary>
		/// A non-nullable int, so a new job starts at 0.
		/// </summary>
		private int _VehicleScheduleOrder;
		
		private string _BulkyItem;
		
		private string _WasteAllocation;
		
		private string _WasteAnalysisNotes;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<int> _Miles;
		
		/// <summary>
		/// The Payment rows whose MaterialJobId is this job's Id. It is a different relation from
		/// _Payment, which follows this job's own PaymentId.
		/// </summary>
		private EntitySet<Payment> _Payments;
		
		private System.Nullable<long> _PaymentId;
		
		/// <summary>
		/// The single Payment named by _PaymentId.
		/// </summary>
		private EntityRef<Payment> _Payment;
		
		private string _Analysis1;
		
		private string _Analysis2;
		
		private string _Analysis3;
		
		private string _BatchNumber;
		
		private string _CancelledMobileReason;
		
		private string _CreatedBy;
		
		private string _CustomField;
		
		private string _EstTimeOverride;
		
		private string _EstTimeToSiteOverride;
		
		private string _NotesPrivate;
		
		private string _TimeScheduled;
		
		private string _TippTicketNo;
		
		private string _WaitingTimeCharge;
		
		private System.Nullable<int> _CancellationProductId;
		
		private System.Nullable<int> _CancellationTypeId;
		
		private System.Nullable<System.DateTime> _CancelledMobileTime;
		
		private bool _IsMerchant;
		
		private bool _WeighbridgeRequired_OnCollectMaterial;
		
		private bool _WeighbridgeRequired_OnDeliverMaterial;
		
		private System.Nullable<decimal> _PaymentMobileTotal;
		
		private System.Nullable<int> _PaymentMobileType;
		
		private System.Nullable<decimal> _PaymentTax;
		
		/// <summary>
		/// Key for _Supplier: the haulier column points at a Supplier row.
		/// </summary>
		private System.Nullable<int> _HaulierId;
		
		private EntityRef<Supplier> _Supplier;
		
		/// <summary>
		/// The WeighbridgeJob rows whose MaterialJobId is this job's Id.
		/// </summary>
		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;
		
		public MaterialJob()
		{
			// Each child set gets an attach and a detach callback; Add, Remove and Assign on the
			// set then run them for every item.
			this._PaymentBreakdowns = new EntitySet<PaymentBreakdown>(new Action<PaymentBreakdown>(this.attach_PaymentBreakdowns), new Action<PaymentBreakdown>(this.detach_PaymentBreakdowns));
			// Default references start empty and unloaded, so every key setter accepts writes on a
			// fresh job until its reference is assigned.
			this._Outlet = default(EntityRef<Outlet>);
			this._Outlet1 = default(EntityRef<Outlet>);
			this._MaterialJobItems = new EntitySet<MaterialJobItem>(new Action<MaterialJobItem>(this.attach_MaterialJobItems), new Action<MaterialJobItem>(this.detach_MaterialJobItems));
			this._VehicleType = default(EntityRef<VehicleType>);
			this._InQueryType = default(EntityRef<InQueryType>);
			this._VehicleSchedule = default(EntityRef<VehicleSchedule>);
			this._WasteAnalysisExceptionType = default(EntityRef<ExceptionType>);
			this._MaterialOrder = default(EntityRef<MaterialOrder>);
			this._JobAssociatedTicketNos = new EntitySet<JobAssociatedTicketNo>(new Action<JobAssociatedTicketNo>(this.attach_JobAssociatedTicketNos), new Action<JobAssociatedTicketNo>(this.detach_JobAssociatedTicketNos));
			this._WeighbridgeJob = default(EntityRef<WeighbridgeJob>);
			this._Payments = new EntitySet<Payment>(new Action<Payment>(this.attach_Payments), new Action<Payment>(this.detach_Payments));
			this._Payment = default(EntityRef<Payment>);
			this._Supplier = default(EntityRef<Supplier>);
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
		}
		
		/// <summary>
		/// BigInt identity key: left out of the INSERT and copied back into _Id after insert by
		/// AutoSync.OnInsert. UpdateCheck.Never, set on every column here, keeps each column out of
		/// the optimistic concurrency check on update.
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
				// An equal value raises no events, so the job is not marked modified.
				if ((this._Id != value))
				{
					// Raised before the write so the tracker can capture the state before the
					// change.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Nullable timestamp; assigning null over null is not a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AcceptedFromPortal", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> AcceptedFromPortal
		{
			get
			{
				return this._AcceptedFromPortal;
			}
			set
			{
				if ((this._AcceptedFromPortal != value))
				{
					this.SendPropertyChanging();
					this._AcceptedFromPortal = value;
					this.SendPropertyChanged("AcceptedFromPortal");
				}
			}
		}
		
		/// <summary>
		/// Free text stored in NVarChar(MAX); compared by text, not by reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AcceptedFromPortalBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AcceptedFromPortalBy
		{
			get
			{
				return this._AcceptedFromPortalBy;
			}
			set
			{
				if ((this._AcceptedFromPortalBy != value))
				{
					this.SendPropertyChanging();
					this._AcceptedFromPortalBy = value;
					this.SendPropertyChanged("AcceptedFromPortalBy");
				}
			}
		}
		
		/// <summary>
		/// Free text with no length limit in the column.
		/// </summary>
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
		
		/// <summary>
		/// Key half of the Outlet association. It can be written directly only while Outlet is
		/// neither loaded nor assigned.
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
					// Throws ForeignKeyReferenceAlreadyHasValueException once Outlet is loaded or
					// assigned, since the key and the reference could then disagree. In that
					// state, assign Outlet instead, which writes this key itself.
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
		
		/// <summary>
		/// Key half of Outlet1, not of Outlet: changing it moves the second outlet link only.
		/// </summary>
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
					// The guard checks _Outlet1, so this key is locked only by the second outlet
					// reference.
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
		
		/// <summary>
		/// Key half of VehicleType; the guard below applies the same loaded-or-assigned rule.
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
					// Once VehicleType is loaded or assigned, this throws instead of writing, and
					// the key can change only through VehicleType.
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
		
		/// <summary>
		/// Key half of InQueryType, guarded the same way.
		/// </summary>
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
		
		/// <summary>
		/// A long key matching the BigInt column of VehicleSchedule.
		/// </summary>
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
					// Locked once VehicleSchedule is loaded or assigned; assigning VehicleSchedule
					// updates this field directly.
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
		
		/// <summary>
		/// Key half of WasteAnalysisExceptionType.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAnalysisExceptionTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteAnalysisExceptionTypeId
		{
			get
			{
				return this._WasteAnalysisExceptionTypeId;
			}
			set
			{
				if ((this._WasteAnalysisExceptionTypeId != value))
				{
					// Throws once the exception-type reference is loaded or assigned.
					if (this._WasteAnalysisExceptionType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteAnalysisExceptionTypeId = value;
					this.SendPropertyChanged("WasteAnalysisExceptionTypeId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new job starts with Deleted false.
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
		/// One-to-many from Id to PaymentBreakdown.MaterialJobId; the key column lives on the
		/// breakdown side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_PaymentBreakdown", Storage="_PaymentBreakdowns", ThisKey="Id", OtherKey="MaterialJobId")]
		public EntitySet<PaymentBreakdown> PaymentBreakdowns
		{
			get
			{
				return this._PaymentBreakdowns;
			}
			set
			{
				// Assign refills the existing set, so each removed item goes through
				// detach_PaymentBreakdowns and each added one through attach_PaymentBreakdowns.
				this._PaymentBreakdowns.Assign(value);
			}
		}
		
		/// <summary>
		/// IsForeignKey: OutletId here points at Outlet.Id. The setter also keeps
		/// Outlet.MaterialJobs in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialJob", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The second test forces the write while nothing is loaded or assigned. Example:
				// on a new job, setting Outlet to null still runs the branch, marks the reference
				// assigned and leaves OutletId null.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before the old outlet's collection is changed. If removal leads
						// back into this setter with null, it then finds previous and value both
						// null on an assigned reference and stops.
						this._Outlet.Entity = null;
						// Keeps the old outlet's MaterialJobs from still listing this job after
						// the move.
						previousValue.MaterialJobs.Remove(this);
					}
					// Stored before Add below, so if adding leads back into this setter with the
					// same outlet, the equality test ends the nested call.
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Lists this job in the new outlet's MaterialJobs so both sides agree
						// before any save.
						value.MaterialJobs.Add(this);
						// Written straight to the field: the OutletId setter would throw now that
						// the reference is assigned.
						this._OutletId = value.Id;
					}
					else
					{
						// No outlet gives a null key.
						this._OutletId = default(System.Nullable<int>);
					}
					// Only "Outlet" is reported; no event names OutletId, though it changed too.
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// A second outlet link, keyed by TippOutletId and mirrored in Outlet.MaterialJobs1 rather
		/// than MaterialJobs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialJob1", Storage="_Outlet1", ThisKey="TippOutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet1
		{
			get
			{
				return this._Outlet1.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet1.Entity;
				// Same forced-write rule as Outlet: an unloaded, unassigned reference is always
				// written.
				if (((previousValue != value) 
							|| (this._Outlet1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet1.Entity = null;
						// Removes the job from the old outlet's MaterialJobs1 list, the one that
						// belongs to this association.
						previousValue.MaterialJobs1.Remove(this);
					}
					this._Outlet1.Entity = value;
					if ((value != null))
					{
						// Adds the job to MaterialJobs1, leaving Outlet.MaterialJobs untouched, so
						// the same outlet may hold the job in either list.
						value.MaterialJobs1.Add(this);
						// Bypasses the TippOutletId setter, which would throw with the reference
						// assigned.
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
		
		/// <summary>
		/// One-to-many from Id to MaterialJobItem.MaterialJobId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_MaterialJobItem", Storage="_MaterialJobItems", ThisKey="Id", OtherKey="MaterialJobId")]
		public EntitySet<MaterialJobItem> MaterialJobItems
		{
			get
			{
				return this._MaterialJobItems;
			}
			set
			{
				// Refills the existing set; the item callbacks repoint each item's MaterialJob.
				this._MaterialJobItems.Assign(value);
			}
		}
		
		/// <summary>
		/// IsForeignKey: VehicleTypeId points at VehicleType.Id, and VehicleType.MaterialJobs is
		/// kept in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_MaterialJob", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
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
						// Cleared first, so a nested call back into this setter with null finds
						// nothing to change.
						this._VehicleType.Entity = null;
						// Takes the job out of the old vehicle type's MaterialJobs.
						previousValue.MaterialJobs.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						// Adds the job to the new vehicle type's MaterialJobs after the reference
						// is stored.
						value.MaterialJobs.Add(this);
						// Written straight to the field because the key setter would now throw.
						this._VehicleTypeId = value.Id;
					}
					else
					{
						this._VehicleTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("VehicleType");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey: InQueryTypeId points at InQueryType.Id, with InQueryType.MaterialJobs kept
		/// in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InQueryType_MaterialJob", Storage="_InQueryType", ThisKey="InQueryTypeId", OtherKey="Id", IsForeignKey=true)]
		public InQueryType InQueryType
		{
			get
			{
				return this._InQueryType.Entity;
			}
			set
			{
				InQueryType previousValue = this._InQueryType.Entity;
				// Runs on a real change, or on first assignment even when the value looks equal.
				if (((previousValue != value) 
							|| (this._InQueryType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._InQueryType.Entity = null;
						// Detaches the job from the old query type's collection.
						previousValue.MaterialJobs.Remove(this);
					}
					this._InQueryType.Entity = value;
					if ((value != null))
					{
						// Attaches it to the new one's collection.
						value.MaterialJobs.Add(this);
						this._InQueryTypeId = value.Id;
					}
					else
					{
						// A null reference clears the key.
						this._InQueryTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("InQueryType");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey with a long key: VehicleScheduleId points at VehicleSchedule.Id, and
		/// VehicleSchedule.MaterialJobs is kept in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_MaterialJob", Storage="_VehicleSchedule", ThisKey="VehicleScheduleId", OtherKey="Id", IsForeignKey=true)]
		public VehicleSchedule VehicleSchedule
		{
			get
			{
				return this._VehicleSchedule.Entity;
			}
			set
			{
				VehicleSchedule previousValue = this._VehicleSchedule.Entity;
				if (((previousValue != value) 
							|| (this._VehicleSchedule.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VehicleSchedule.Entity = null;
						// Removes the job from the old schedule's MaterialJobs.
						previousValue.MaterialJobs.Remove(this);
					}
					this._VehicleSchedule.Entity = value;
					if ((value != null))
					{
						// Adds the job to the new schedule's MaterialJobs.
						value.MaterialJobs.Add(this);
						this._VehicleScheduleId = value.Id;
					}
					else
					{
						// The key becomes a null long, not 0, when the schedule is cleared.
						this._VehicleScheduleId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("VehicleSchedule");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey: WasteAnalysisExceptionTypeId points at ExceptionType.Id, and
		/// ExceptionType.MaterialJobs is kept in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_MaterialJob", Storage="_WasteAnalysisExceptionType", ThisKey="WasteAnalysisExceptionTypeId", OtherKey="Id", IsForeignKey=true)]
		public ExceptionType WasteAnalysisExceptionType
		{
			get
			{
				return this._WasteAnalysisExceptionType.Entity;
			}
			set
			{
				ExceptionType previousValue = this._WasteAnalysisExceptionType.Entity;
				if (((previousValue != value) 
							|| (this._WasteAnalysisExceptionType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WasteAnalysisExceptionType.Entity = null;
						// Removes the job from the old exception type's MaterialJobs.
						previousValue.MaterialJobs.Remove(this);
					}
					this._WasteAnalysisExceptionType.Entity = value;
					if ((value != null))
					{
						// Adds the job to the new exception type's MaterialJobs.
						value.MaterialJobs.Add(this);
						// Bypasses the key setter, which would throw with the reference assigned.
						this._WasteAnalysisExceptionTypeId = value.Id;
					}
					else
					{
						this._WasteAnalysisExceptionTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("WasteAnalysisExceptionType");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL; nothing in this class ties it to the cancellation columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cancelled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Cancelled
		{
			get
			{
				return this._Cancelled;
			}
			set
			{
				if ((this._Cancelled != value))
				{
					this.SendPropertyChanging();
					this._Cancelled = value;
					this.SendPropertyChanged("Cancelled");
				}
			}
		}
		
		/// <summary>
		/// Nullable date; null means no date recorded.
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
		
		/// <summary>
		/// Stored as text, not as a number or time span.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstTimeToSite", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EstTimeToSite
		{
			get
			{
				return this._EstTimeToSite;
			}
			set
			{
				if ((this._EstTimeToSite != value))
				{
					this.SendPropertyChanging();
					this._EstTimeToSite = value;
					this.SendPropertyChanged("EstTimeToSite");
				}
			}
		}
		
		/// <summary>
		/// A long key matching MaterialOrder's BigInt Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialOrderId
		{
			get
			{
				return this._MaterialOrderId;
			}
			set
			{
				if ((this._MaterialOrderId != value))
				{
					// Throws once MaterialOrder is loaded or assigned; change the order through
					// the MaterialOrder property instead.
					if (this._MaterialOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialOrderId = value;
					this.SendPropertyChanged("MaterialOrderId");
				}
			}
		}
		
		/// <summary>
		/// A stored flag; this class never computes it.
		/// </summary>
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
		/// OriginalTicketNo and TicketNo are independent text columns; setting one never changes
		/// the other.
		/// </summary>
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
		
		/// <summary>
		/// Each timing column is a separate nullable date. This class enforces no order between
		/// them, so any may be set, cleared or left null on its own.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeLoadingStarted", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeLoadingStarted
		{
			get
			{
				return this._TimeLoadingStarted;
			}
			set
			{
				if ((this._TimeLoadingStarted != value))
				{
					this.SendPropertyChanging();
					this._TimeLoadingStarted = value;
					this.SendPropertyChanged("TimeLoadingStarted");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeUnloadingStarted", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeUnloadingStarted
		{
			get
			{
				return this._TimeUnloadingStarted;
			}
			set
			{
				if ((this._TimeUnloadingStarted != value))
				{
					this.SendPropertyChanging();
					this._TimeUnloadingStarted = value;
					this.SendPropertyChanged("TimeUnloadingStarted");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey: MaterialOrderId points at MaterialOrder.Id. Unlike Outlet, this setter
		/// does not update any collection on the order.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrder_MaterialJob", Storage="_MaterialOrder", ThisKey="MaterialOrderId", OtherKey="Id", IsForeignKey=true)]
		public MaterialOrder MaterialOrder
		{
			get
			{
				return this._MaterialOrder.Entity;
			}
			set
			{
				MaterialOrder previousValue = this._MaterialOrder.Entity;
				// Forced write while unloaded and unassigned, even for null over null.
				if (((previousValue != value) 
							|| (this._MaterialOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialOrder.Entity = null;
					}
					this._MaterialOrder.Entity = value;
					if ((value != null))
					{
						// Copies the order's Id at this moment; bypasses the key setter, which
						// would throw.
						this._MaterialOrderId = value.Id;
					}
					else
					{
						// A null reference gives a null key.
						this._MaterialOrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("MaterialOrder");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2): the column keeps two decimal places, so 12.345 is rounded to 12.35 when
		/// stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteActuallyDelivered", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ConcreteActuallyDelivered
		{
			get
			{
				return this._ConcreteActuallyDelivered;
			}
			set
			{
				if ((this._ConcreteActuallyDelivered != value))
				{
					this.SendPropertyChanging();
					this._ConcreteActuallyDelivered = value;
					this.SendPropertyChanged("ConcreteActuallyDelivered");
				}
			}
		}
		
		/// <summary>
		/// Arrays compare by reference: assigning a new array with identical bytes still counts as
		/// a change, raises both events and marks the job modified.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteDeclarationSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ConcreteDeclarationSignature
		{
			get
			{
				return this._ConcreteDeclarationSignature;
			}
			set
			{
				if ((this._ConcreteDeclarationSignature != value))
				{
					this.SendPropertyChanging();
					this._ConcreteDeclarationSignature = value;
					this.SendPropertyChanged("ConcreteDeclarationSignature");
				}
			}
		}
		
		/// <summary>
		/// The signer's name is a separate text column; it is not checked against the signature
		/// bytes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteDeclarationSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConcreteDeclarationSignedBy
		{
			get
			{
				return this._ConcreteDeclarationSignedBy;
			}
			set
			{
				if ((this._ConcreteDeclarationSignedBy != value))
				{
					this.SendPropertyChanging();
					this._ConcreteDeclarationSignedBy = value;
					this.SendPropertyChanged("ConcreteDeclarationSignedBy");
				}
			}
		}
		
		/// <summary>
		/// Same reference-equality rule as the other signature arrays.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteExtraWaterSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ConcreteExtraWaterSignature
		{
			get
			{
				return this._ConcreteExtraWaterSignature;
			}
			set
			{
				if ((this._ConcreteExtraWaterSignature != value))
				{
					this.SendPropertyChanging();
					this._ConcreteExtraWaterSignature = value;
					this.SendPropertyChanged("ConcreteExtraWaterSignature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteExtraWaterSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConcreteExtraWaterSignedBy
		{
			get
			{
				return this._ConcreteExtraWaterSignedBy;
			}
			set
			{
				if ((this._ConcreteExtraWaterSignedBy != value))
				{
					this.SendPropertyChanging();
					this._ConcreteExtraWaterSignedBy = value;
					this.SendPropertyChanged("ConcreteExtraWaterSignedBy");
				}
			}
		}
		
		/// <summary>
		/// The pour start and stop columns are independent; nothing here checks that stop follows
		/// start.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteTimeStartPour", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ConcreteTimeStartPour
		{
			get
			{
				return this._ConcreteTimeStartPour;
			}
			set
			{
				if ((this._ConcreteTimeStartPour != value))
				{
					this.SendPropertyChanging();
					this._ConcreteTimeStartPour = value;
					this.SendPropertyChanged("ConcreteTimeStartPour");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteTimeStopPour", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ConcreteTimeStopPour
		{
			get
			{
				return this._ConcreteTimeStopPour;
			}
			set
			{
				if ((this._ConcreteTimeStopPour != value))
				{
					this.SendPropertyChanging();
					this._ConcreteTimeStopPour = value;
					this.SendPropertyChanged("ConcreteTimeStopPour");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), rounded to two decimal places by the column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteUnauthorisedWater", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ConcreteUnauthorisedWater
		{
			get
			{
				return this._ConcreteUnauthorisedWater;
			}
			set
			{
				if ((this._ConcreteUnauthorisedWater != value))
				{
					this.SendPropertyChanging();
					this._ConcreteUnauthorisedWater = value;
					this.SendPropertyChanged("ConcreteUnauthorisedWater");
				}
			}
		}
		
		/// <summary>
		/// Text, not a number. Unlike most string columns here, it is NVarChar(50), and this setter
		/// does no length check before a longer value reaches the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteUncarriedQuantity", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string ConcreteUncarriedQuantity
		{
			get
			{
				return this._ConcreteUncarriedQuantity;
			}
			set
			{
				if ((this._ConcreteUncarriedQuantity != value))
				{
					this.SendPropertyChanging();
					this._ConcreteUncarriedQuantity = value;
					this.SendPropertyChanged("ConcreteUncarriedQuantity");
				}
			}
		}
		
		/// <summary>
		/// A Float column mapped to double.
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
		/// The driver is stored as free text, not as a key to another row.
		/// </summary>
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
		
		/// <summary>
		/// Free text, compared by value on set.
		/// </summary>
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
		
		/// <summary>
		/// ExternalRef1 to ExternalRef5 are five independent free-text columns with identical
		/// behaviour.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef1
		{
			get
			{
				return this._ExternalRef1;
			}
			set
			{
				if ((this._ExternalRef1 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef1 = value;
					this.SendPropertyChanged("ExternalRef1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef2
		{
			get
			{
				return this._ExternalRef2;
			}
			set
			{
				if ((this._ExternalRef2 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef2 = value;
					this.SendPropertyChanged("ExternalRef2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef3
		{
			get
			{
				return this._ExternalRef3;
			}
			set
			{
				if ((this._ExternalRef3 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef3 = value;
					this.SendPropertyChanged("ExternalRef3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef4
		{
			get
			{
				return this._ExternalRef4;
			}
			set
			{
				if ((this._ExternalRef4 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef4 = value;
					this.SendPropertyChanged("ExternalRef4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef5", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef5
		{
			get
			{
				return this._ExternalRef5;
			}
			set
			{
				if ((this._ExternalRef5 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef5 = value;
					this.SendPropertyChanged("ExternalRef5");
				}
			}
		}
		
		/// <summary>
		/// Signature bytes, compared by array reference on set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromEmployeeSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] FromEmployeeSignature
		{
			get
			{
				return this._FromEmployeeSignature;
			}
			set
			{
				if ((this._FromEmployeeSignature != value))
				{
					this.SendPropertyChanging();
					this._FromEmployeeSignature = value;
					this.SendPropertyChanged("FromEmployeeSignature");
				}
			}
		}
		
		/// <summary>
		/// The name stored with FromEmployeeSignature.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromEmployeeSignatureSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FromEmployeeSignatureSignedBy
		{
			get
			{
				return this._FromEmployeeSignatureSignedBy;
			}
			set
			{
				if ((this._FromEmployeeSignatureSignedBy != value))
				{
					this.SendPropertyChanging();
					this._FromEmployeeSignatureSignedBy = value;
					this.SendPropertyChanged("FromEmployeeSignatureSignedBy");
				}
			}
		}
		
		/// <summary>
		/// Signature bytes, compared by array reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromOtherSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] FromOtherSignature
		{
			get
			{
				return this._FromOtherSignature;
			}
			set
			{
				if ((this._FromOtherSignature != value))
				{
					this.SendPropertyChanging();
					this._FromOtherSignature = value;
					this.SendPropertyChanged("FromOtherSignature");
				}
			}
		}
		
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
		
		/// <summary>
		/// Stored as text, not as System.Guid. Inside this class the simple name Guid means this
		/// property, so code here must write System.Guid to reach the type.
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
		/// Bit NOT NULL, false on a new job.
		/// </summary>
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
		
		/// <summary>
		/// A plain int with no association and no guard. It is separate from HaulierId, so
		/// assigning Supplier leaves this value alone.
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
		/// Decimal(18,2): only two decimal places survive, so 51.5074 is stored as 51.51.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingAdditionalJobReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LoadingAdditionalJobReference
		{
			get
			{
				return this._LoadingAdditionalJobReference;
			}
			set
			{
				if ((this._LoadingAdditionalJobReference != value))
				{
					this.SendPropertyChanging();
					this._LoadingAdditionalJobReference = value;
					this.SendPropertyChanged("LoadingAdditionalJobReference");
				}
			}
		}
		
		/// <summary>
		/// Nullable date, unlike LoadingLastModified, which is text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingCompletionTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LoadingCompletionTimestamp
		{
			get
			{
				return this._LoadingCompletionTimestamp;
			}
			set
			{
				if ((this._LoadingCompletionTimestamp != value))
				{
					this.SendPropertyChanging();
					this._LoadingCompletionTimestamp = value;
					this.SendPropertyChanged("LoadingCompletionTimestamp");
				}
			}
		}
		
		/// <summary>
		/// A plain int with no mapped reference, so any value is accepted without a guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingExceptionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LoadingExceptionId
		{
			get
			{
				return this._LoadingExceptionId;
			}
			set
			{
				if ((this._LoadingExceptionId != value))
				{
					this.SendPropertyChanging();
					this._LoadingExceptionId = value;
					this.SendPropertyChanged("LoadingExceptionId");
				}
			}
		}
		
		/// <summary>
		/// Text, not a date, despite sitting beside the date columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingLastModified", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LoadingLastModified
		{
			get
			{
				return this._LoadingLastModified;
			}
			set
			{
				if ((this._LoadingLastModified != value))
				{
					this.SendPropertyChanging();
					this._LoadingLastModified = value;
					this.SendPropertyChanged("LoadingLastModified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LoadingNotes
		{
			get
			{
				return this._LoadingNotes;
			}
			set
			{
				if ((this._LoadingNotes != value))
				{
					this.SendPropertyChanging();
					this._LoadingNotes = value;
					this.SendPropertyChanged("LoadingNotes");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), like Latitude, so -0.1278 is stored as -0.13.
		/// </summary>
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
		
		/// <summary>
		/// A plain int; no cancellation type object is mapped to it here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileCancellationTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MobileCancellationTypeId
		{
			get
			{
				return this._MobileCancellationTypeId;
			}
			set
			{
				if ((this._MobileCancellationTypeId != value))
				{
					this.SendPropertyChanging();
					this._MobileCancellationTypeId = value;
					this.SendPropertyChanged("MobileCancellationTypeId");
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
		/// Bit NOT NULL, false on a new job.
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
		
		/// <summary>
		/// ParkingTicket and ParkingTicketValue are both text; the value is not stored as a number.
		/// </summary>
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
		/// PaymentNett, PaymentVatt, PaymentTax and PaymentTotal are independent Decimal(18,2)
		/// columns; nothing here derives one from another.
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
		
		/// <summary>
		/// A raw int; no enum is applied to it in this class.
		/// </summary>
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
		
		/// <summary>
		/// Source, Status and StatusMobile are raw nullable ints, stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Source", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Source
		{
			get
			{
				return this._Source;
			}
			set
			{
				if ((this._Source != value))
				{
					this.SendPropertyChanging();
					this._Source = value;
					this.SendPropertyChanged("Source");
				}
			}
		}
		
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
		/// Nullable date, set only by callers.
		/// </summary>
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
		
		/// <summary>
		/// Nullable date; null means not recorded.
		/// </summary>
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
		
		/// <summary>
		/// Byte-array signature: a new array with the same bytes still counts as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToEmployeeSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ToEmployeeSignature
		{
			get
			{
				return this._ToEmployeeSignature;
			}
			set
			{
				if ((this._ToEmployeeSignature != value))
				{
					this.SendPropertyChanging();
					this._ToEmployeeSignature = value;
					this.SendPropertyChanged("ToEmployeeSignature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToEmployeeSignatureSignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ToEmployeeSignatureSignedBy
		{
			get
			{
				return this._ToEmployeeSignatureSignedBy;
			}
			set
			{
				if ((this._ToEmployeeSignatureSignedBy != value))
				{
					this.SendPropertyChanging();
					this._ToEmployeeSignatureSignedBy = value;
					this.SendPropertyChanged("ToEmployeeSignatureSignedBy");
				}
			}
		}
		
		/// <summary>
		/// Same reference-equality rule as the other signatures.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToOtherSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] ToOtherSignature
		{
			get
			{
				return this._ToOtherSignature;
			}
			set
			{
				if ((this._ToOtherSignature != value))
				{
					this.SendPropertyChanging();
					this._ToOtherSignature = value;
					this.SendPropertyChanged("ToOtherSignature");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnloadingAdditionalJobReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UnloadingAdditionalJobReference
		{
			get
			{
				return this._UnloadingAdditionalJobReference;
			}
			set
			{
				if ((this._UnloadingAdditionalJobReference != value))
				{
					this.SendPropertyChanging();
					this._UnloadingAdditionalJobReference = value;
					this.SendPropertyChanged("UnloadingAdditionalJobReference");
				}
			}
		}
		
		/// <summary>
		/// Free text, unrelated to the VehicleType association.
		/// </summary>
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
		
		/// <summary>
		/// Text, not a number or time span.
		/// </summary>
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
		/// A stored flag; this class does not work it out from Qty or any other value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WithinPercentQtyTolerance", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WithinPercentQtyTolerance
		{
			get
			{
				return this._WithinPercentQtyTolerance;
			}
			set
			{
				if ((this._WithinPercentQtyTolerance != value))
				{
					this.SendPropertyChanging();
					this._WithinPercentQtyTolerance = value;
					this.SendPropertyChanged("WithinPercentQtyTolerance");
				}
			}
		}
		
		/// <summary>
		/// One-to-many from Id to JobAssociatedTicketNo.MaterialJobId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_JobAssociatedTicketNo", Storage="_JobAssociatedTicketNos", ThisKey="Id", OtherKey="MaterialJobId")]
		public EntitySet<JobAssociatedTicketNo> JobAssociatedTicketNos
		{
			get
			{
				return this._JobAssociatedTicketNos;
			}
			set
			{
				// Refills the existing set, passing each item through the set's callbacks.
				this._JobAssociatedTicketNos.Assign(value);
			}
		}
		
		/// <summary>
		/// Key half of WeighbridgeJob, a long matching the BigInt key.
		/// </summary>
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
					// Throws once WeighbridgeJob is loaded or assigned; the key then changes only
					// through that reference.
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
		/// IsForeignKey: WeighbridgeJobId points at WeighbridgeJob.Id. This setter updates no
		/// collection on the weighbridge job.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_MaterialJob", Storage="_WeighbridgeJob", ThisKey="WeighbridgeJobId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJob WeighbridgeJob
		{
			get
			{
				return this._WeighbridgeJob.Entity;
			}
			set
			{
				WeighbridgeJob previousValue = this._WeighbridgeJob.Entity;
				// Forced write while the reference is unloaded and unassigned.
				if (((previousValue != value) 
							|| (this._WeighbridgeJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WeighbridgeJob.Entity = null;
					}
					this._WeighbridgeJob.Entity = value;
					if ((value != null))
					{
						// Bypasses the key setter, which would throw with the reference assigned.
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
		
		/// <summary>
		/// The job's direction is its outlet's; a job with no outlet is outbound.
		/// </summary>
		public Zalronia.Core.External.TrafficDirection TrafficDirection
		{
			// Has no column attribute, so it is computed on every read and never saved. Reading
			// Outlet can load the outlet first.
			get
			{
				if ((this.Outlet != null))
				{
					return this.Outlet.TrafficDirection;
				}
				return Zalronia.Core.External.TrafficDirection.Outbound;
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, false on a new job.
		/// </summary>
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
		
		/// <summary>
		/// Bit NOT NULL; a stored flag this class never sets itself.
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
		/// JobStatusType and MaterialJobStatus are free-text columns, separate from the enum-typed
		/// MaterialJobWorkflowStatus.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobStatusType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string JobStatusType
		{
			get
			{
				return this._JobStatusType;
			}
			set
			{
				if ((this._JobStatusType != value))
				{
					this.SendPropertyChanging();
					this._JobStatusType = value;
					this.SendPropertyChanged("JobStatusType");
				}
			}
		}
		
		/// <summary>
		/// Nothing in this class fills LastModified or LastModifiedBy; they hold whatever callers
		/// assign.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobStatus", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MaterialJobStatus
		{
			get
			{
				return this._MaterialJobStatus;
			}
			set
			{
				if ((this._MaterialJobStatus != value))
				{
					this.SendPropertyChanging();
					this._MaterialJobStatus = value;
					this.SendPropertyChanged("MaterialJobStatus");
				}
			}
		}
		
		/// <summary>
		/// A nullable enum mapped to NVarChar(MAX). LINQ to SQL writes the member name to the
		/// column and parses it back, so stored text must match a MaterialJobWorkflowState name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobWorkflowStatus", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<Zalronia.Core.MaterialJobWorkflowState> MaterialJobWorkflowStatus
		{
			get
			{
				return this._MaterialJobWorkflowStatus;
			}
			set
			{
				// A lifted enum comparison: null to null is no change, null to any state is a
				// change.
				if ((this._MaterialJobWorkflowStatus != value))
				{
					this.SendPropertyChanging();
					this._MaterialJobWorkflowStatus = value;
					this.SendPropertyChanged("MaterialJobWorkflowStatus");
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
		/// Decimal(18,2), so quantities keep two decimal places.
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
		
		/// <summary>
		/// Text, not a date; separate from the DateTime columns.
		/// </summary>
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
		
		/// <summary>
		/// Free text; nothing here parses it.
		/// </summary>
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
		
		/// <summary>
		/// A raw nullable int.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToBeLabTested", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ToBeLabTested
		{
			get
			{
				return this._ToBeLabTested;
			}
			set
			{
				if ((this._ToBeLabTested != value))
				{
					this.SendPropertyChanging();
					this._ToBeLabTested = value;
					this.SendPropertyChanged("ToBeLabTested");
				}
			}
		}
		
		/// <summary>
		/// Int NOT NULL mapped to int, so a new job starts at 0 and the column never receives null.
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
		/// Free text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BulkyItem", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BulkyItem
		{
			get
			{
				return this._BulkyItem;
			}
			set
			{
				if ((this._BulkyItem != value))
				{
					this.SendPropertyChanging();
					this._BulkyItem = value;
					this.SendPropertyChanged("BulkyItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAllocation", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteAllocation
		{
			get
			{
				return this._WasteAllocation;
			}
			set
			{
				if ((this._WasteAllocation != value))
				{
					this.SendPropertyChanging();
					this._WasteAllocation = value;
					this.SendPropertyChanged("WasteAllocation");
				}
			}
		}
		
		/// <summary>
		/// Free text, separate from the WasteAnalysisExceptionType reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAnalysisNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteAnalysisNotes
		{
			get
			{
				return this._WasteAnalysisNotes;
			}
			set
			{
				if ((this._WasteAnalysisNotes != value))
				{
					this.SendPropertyChanging();
					this._WasteAnalysisNotes = value;
					this.SendPropertyChanged("WasteAnalysisNotes");
				}
			}
		}
		
		/// <summary>
		/// Nothing in this class fills it on insert.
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
		
		/// <summary>
		/// A nullable int, so fractional miles cannot be stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Miles", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Miles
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
		
		/// <summary>
		/// One-to-many from Id to Payment.MaterialJobId. It is separate from Payment, which follows
		/// this job's PaymentId the other way.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_Payment", Storage="_Payments", ThisKey="Id", OtherKey="MaterialJobId")]
		public EntitySet<Payment> Payments
		{
			get
			{
				return this._Payments;
			}
			set
			{
				// Refills the existing set, so the payment callbacks repoint each payment's
				// MaterialJob.
				this._Payments.Assign(value);
			}
		}
		
		/// <summary>
		/// Key half of the Payment reference, a long matching the BigInt key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PaymentId
		{
			get
			{
				return this._PaymentId;
			}
			set
			{
				if ((this._PaymentId != value))
				{
					// Throws once Payment is loaded or assigned; change the payment through the
					// Payment property instead.
					if (this._Payment.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PaymentId = value;
					this.SendPropertyChanged("PaymentId");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey: PaymentId points at Payment.Id. This setter updates neither the Payments
		/// set nor any collection on the payment.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Payment_MaterialJob", Storage="_Payment", ThisKey="PaymentId", OtherKey="Id", IsForeignKey=true)]
		public Payment Payment
		{
			get
			{
				return this._Payment.Entity;
			}
			set
			{
				Payment previousValue = this._Payment.Entity;
				// Forced write while the reference is unloaded and unassigned, even for null over
				// null.
				if (((previousValue != value) 
							|| (this._Payment.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Payment.Entity = null;
					}
					this._Payment.Entity = value;
					if ((value != null))
					{
						// Bypasses the PaymentId setter, which would throw with the reference
						// assigned.
						this._PaymentId = value.Id;
					}
					else
					{
						this._PaymentId = default(Nullable<long>);
					}
					this.SendPropertyChanged("Payment");
				}
			}
		}
		
		/// <summary>
		/// Analysis1 to Analysis3 are three independent free-text columns.
		/// </summary>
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
		
		/// <summary>
		/// Text, so batch numbers keep leading zeros and any letters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BatchNumber
		{
			get
			{
				return this._BatchNumber;
			}
			set
			{
				if ((this._BatchNumber != value))
				{
					this.SendPropertyChanging();
					this._BatchNumber = value;
					this.SendPropertyChanged("BatchNumber");
				}
			}
		}
		
		/// <summary>
		/// Free text, separate from CancellationNotes.
		/// </summary>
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
		
		/// <summary>
		/// Nothing in this class fills it; it holds whatever callers assign.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomField", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomField
		{
			get
			{
				return this._CustomField;
			}
			set
			{
				if ((this._CustomField != value))
				{
					this.SendPropertyChanging();
					this._CustomField = value;
					this.SendPropertyChanged("CustomField");
				}
			}
		}
		
		/// <summary>
		/// EstTimeOverride and EstTimeToSiteOverride sit beside EstTimeToSite. This class never
		/// chooses between them; each is stored as given.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstTimeToSiteOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EstTimeToSiteOverride
		{
			get
			{
				return this._EstTimeToSiteOverride;
			}
			set
			{
				if ((this._EstTimeToSiteOverride != value))
				{
					this.SendPropertyChanging();
					this._EstTimeToSiteOverride = value;
					this.SendPropertyChanged("EstTimeToSiteOverride");
				}
			}
		}
		
		/// <summary>
		/// A separate free-text column from Notes and ShortNotes.
		/// </summary>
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
		
		/// <summary>
		/// Text, not a date.
		/// </summary>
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
		
		/// <summary>
		/// Text, unrelated to the TippOutletId key.
		/// </summary>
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
		
		/// <summary>
		/// Text, not a decimal like the payment columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitingTimeCharge", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WaitingTimeCharge
		{
			get
			{
				return this._WaitingTimeCharge;
			}
			set
			{
				if ((this._WaitingTimeCharge != value))
				{
					this.SendPropertyChanging();
					this._WaitingTimeCharge = value;
					this.SendPropertyChanged("WaitingTimeCharge");
				}
			}
		}
		
		/// <summary>
		/// A plain int; no product object is mapped, so nothing guards it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CancellationProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CancellationProductId
		{
			get
			{
				return this._CancellationProductId;
			}
			set
			{
				if ((this._CancellationProductId != value))
				{
					this.SendPropertyChanging();
					this._CancellationProductId = value;
					this.SendPropertyChanged("CancellationProductId");
				}
			}
		}
		
		/// <summary>
		/// A plain int, separate from MobileCancellationTypeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CancellationTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CancellationTypeId
		{
			get
			{
				return this._CancellationTypeId;
			}
			set
			{
				if ((this._CancellationTypeId != value))
				{
					this.SendPropertyChanging();
					this._CancellationTypeId = value;
					this.SendPropertyChanged("CancellationTypeId");
				}
			}
		}
		
		/// <summary>
		/// Nullable date, independent of Cancelled.
		/// </summary>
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
		/// Bit NOT NULL, false on a new job.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsMerchant", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsMerchant
		{
			get
			{
				return this._IsMerchant;
			}
			set
			{
				if ((this._IsMerchant != value))
				{
					this.SendPropertyChanging();
					this._IsMerchant = value;
					this.SendPropertyChanged("IsMerchant");
				}
			}
		}
		
		/// <summary>
		/// Two separate Bit NOT NULL flags, one for collecting and one for delivering; both are
		/// false on a new job.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeRequired_OnCollectMaterial", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WeighbridgeRequired_OnCollectMaterial
		{
			get
			{
				return this._WeighbridgeRequired_OnCollectMaterial;
			}
			set
			{
				if ((this._WeighbridgeRequired_OnCollectMaterial != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeRequired_OnCollectMaterial = value;
					this.SendPropertyChanged("WeighbridgeRequired_OnCollectMaterial");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeRequired_OnDeliverMaterial", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WeighbridgeRequired_OnDeliverMaterial
		{
			get
			{
				return this._WeighbridgeRequired_OnDeliverMaterial;
			}
			set
			{
				if ((this._WeighbridgeRequired_OnDeliverMaterial != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeRequired_OnDeliverMaterial = value;
					this.SendPropertyChanged("WeighbridgeRequired_OnDeliverMaterial");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), independent of PaymentTotal.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentMobileTotal", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PaymentMobileTotal
		{
			get
			{
				return this._PaymentMobileTotal;
			}
			set
			{
				if ((this._PaymentMobileTotal != value))
				{
					this.SendPropertyChanging();
					this._PaymentMobileTotal = value;
					this.SendPropertyChanged("PaymentMobileTotal");
				}
			}
		}
		
		/// <summary>
		/// A raw int, separate from PaymentType.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentMobileType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PaymentMobileType
		{
			get
			{
				return this._PaymentMobileType;
			}
			set
			{
				if ((this._PaymentMobileType != value))
				{
					this.SendPropertyChanging();
					this._PaymentMobileType = value;
					this.SendPropertyChanged("PaymentMobileType");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2); stored independently of PaymentVatt.
		/// </summary>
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
		
		/// <summary>
		/// Key half of the Supplier reference, despite its name.
		/// </summary>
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
					// Throws once Supplier is loaded or assigned; the haulier then changes only by
					// assigning Supplier.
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
		
		/// <summary>
		/// IsForeignKey: HaulierId points at Supplier.Id. This setter touches no collection on the
		/// supplier.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_MaterialJob", Storage="_Supplier", ThisKey="HaulierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				// Forced write while the reference is unloaded and unassigned.
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						// Bypasses the HaulierId setter, which would throw with the reference
						// assigned; HaulierIdSetOnVehicleAssign is left unchanged.
						this._HaulierId = value.Id;
					}
					else
					{
						// A null supplier gives a null HaulierId.
						this._HaulierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// One-to-many from Id to WeighbridgeJob.MaterialJobId. It is a separate relation from
		/// WeighbridgeJob, which follows this job's WeighbridgeJobId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="MaterialJobId")]
		public EntitySet<WeighbridgeJob> WeighbridgeJobs
		{
			get
			{
				return this._WeighbridgeJobs;
			}
			set
			{
				// Refills the existing set, passing each item through attach_WeighbridgeJobs or
				// detach_WeighbridgeJobs.
				this._WeighbridgeJobs.Assign(value);
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-name args before every change, including child-set changes;
		/// LINQ to SQL's change tracking listens here.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each change with the property's name; reference setters report the
		/// reference name, not the key.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can hook every change; with no subscribers it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new args per call, since each carries the property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a breakdown joins PaymentBreakdowns: raises this job's PropertyChanging, then
		/// sets the breakdown's MaterialJob to this job.
		/// </summary>
		private void attach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = this;
		}
		
		/// <summary>
		/// Runs when a breakdown leaves the set: clears its MaterialJob back-reference.
		/// </summary>
		private void detach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = null;
		}
		
		/// <summary>
		/// Points a newly added item's MaterialJob at this job.
		/// </summary>
		private void attach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = this;
		}
		
		/// <summary>
		/// Clears the MaterialJob of an item removed from the set.
		/// </summary>
		private void detach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = null;
		}
		
		private void attach_JobAssociatedTicketNos(JobAssociatedTicketNo entity)
		{
			this.SendPropertyChanging();
		}
		
		private void detach_JobAssociatedTicketNos(JobAssociatedTicketNo entity)
		{
			this.SendPropertyChanging();
		}
		
		/// <summary>
		/// Points a newly added payment's MaterialJob at this job. This has no effect on this job's
		/// own Payment reference.
		/// </summary>
		private void attach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = this;
		}
		
		/// <summary>
		/// Clears the removed payment's MaterialJob; PaymentId here is not changed.
		/// </summary>
		private void detach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = null;
		}
		
		/// <summary>
		/// Points a newly added weighbridge job's MaterialJob at this job; the single
		/// WeighbridgeJob reference is left as it was.
		/// </summary>
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = this;
		}
		
		/// <summary>
		/// Clears the removed weighbridge job's MaterialJob back-reference.
		/// </summary>
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = null;
		}
	}
}
