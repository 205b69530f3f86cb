/*
 * Maps one dbo.SkipJob row for LINQ to SQL: schedule, site and contact details, prices and
 * surcharges, tipping and weighing figures, mobile completion data, cancellation details and
 * portal fields, plus references to related rows. Scalar setters skip equal values and otherwise
 * raise PropertyChanging, store the field and raise PropertyChanged, so the tracker copies the
 * original values before the first edit. Each foreign key pairs an id property with an entity
 * property: the entity setter writes the id field, and the id setter throws once the reference is
 * loaded or assigned. Child rows live in EntitySets whose attach and detach callbacks run as items
 * are added or removed.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SkipJob")]
	public partial class SkipJob : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared args object with an empty name serves every changing notification from this
		/// job, so listeners cannot tell which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// BigInt key, so Id is a long here, while the other tables in this set use int.
		/// </summary>
		private long _Id;
		
		private System.Nullable<System.DateTime> _AcceptedFromPortal;
		
		private string _AcceptedFromPortalBy;
		
		private string _SupplierToContact;
		
		private System.Nullable<int> _TippOutletId;
		
		/// <summary>
		/// Backing reference for Outlet, matched through _TippOutletId. It starts with no loaded or
		/// assigned value, which is the state the TippOutletId setter checks before allowing a
		/// direct key change.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _InQueryTypeId;
		
		private EntityRef<InQueryType> _InQueryType;
		
		/// <summary>
		/// A long, to match the BigInt column it maps. It is the key side of the VehicleSchedule
		/// association.
		/// </summary>
		private System.Nullable<long> _VehicleScheduleId;
		
		private EntityRef<VehicleSchedule> _VehicleSchedule;
		
		private System.Nullable<int> _WasteAnalysisExceptionTypeId;
		
		/// <summary>
		/// The reference is named WasteAnalysisExceptionType but holds an ExceptionType row,
		/// matched through _WasteAnalysisExceptionTypeId.
		/// </summary>
		private EntityRef<ExceptionType> _WasteAnalysisExceptionType;
		
		/// <summary>
		/// Child rows whose SkipJobId matches this Id. The constructor builds this set with
		/// callbacks, so adding or removing a HazJobItem also updates that item's SkipJob.
		/// </summary>
		private EntitySet<HazJobItem> _HazJobItems;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _CustOrderNo;
		
		private System.Nullable<System.DateTime> _Date;
		
		private string _DriverHandheldActual;
		
		private System.Nullable<int> _HazConsignmentNoteId;
		
		private bool _IsProductExchange;
		
		private string _Notes;
		
		private System.Nullable<long> _OrderId;
		
		private string _OrderedBy;
		
		private string _OriginalTicketNo;
		
		private System.Nullable<decimal> _PaymentNett;
		
		private System.Nullable<decimal> _PaymentTotal;
		
		private System.Nullable<int> _PaymentType;
		
		private System.Nullable<decimal> _PaymentVatt;
		
		private string _ShortNotes;
		
		private string _SiteContact;
		
		private string _SiteTel;
		
		/// <summary>
		/// Not nullable, so a new job starts with Status 0 and is inserted as 0 unless changed.
		/// </summary>
		private int _Status;
		
		/// <summary>
		/// Nullable char for an NChar(1) column. Null writes NULL, and any other value writes
		/// exactly one character.
		/// </summary>
		private System.Nullable<char> _SurchargeBuyOrSell;
		
		private string _TicketNo;
		
		private string _Time;
		
		private int _Type;
		
		private int _VehicleScheduleOrder;
		
		/// <summary>
		/// The Payments and SkipJobCharges sets get attach and detach callbacks in the constructor,
		/// and these callbacks set or clear each item's SkipJob.
		/// </summary>
		private EntitySet<Payment> _Payments;
		
		private EntitySet<SkipJobCharge> _SkipJobCharges;
		
		/// <summary>
		/// Backing reference for SkipOrder, matched through _OrderId rather than through a field
		/// named after the order.
		/// </summary>
		private EntityRef<SkipOrder> _SkipOrder;
		
		private System.Nullable<int> _ProductId;
		
		/// <summary>
		/// _Product and _Product1 both point at Product rows: _Product through _ProductId and
		/// _Product1 through _WasteTypeId. One job can therefore reference two different products.
		/// </summary>
		private EntityRef<Product> _Product;
		
		private System.Nullable<int> _WasteTypeId;
		
		private EntityRef<Product> _Product1;
		
		private string _BulkyItem;
		
		private System.Nullable<int> _CollectedContainerNumberId;
		
		private System.Nullable<double> _CustomerFeedbackRating;
		
		private System.Nullable<int> _DeliveredContainerNumberId;
		
		private string _DisposalNotes;
		
		private string _Driver;
		
		private string _DriverFeedback;
		
		private string _EWCConfCode;
		
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		private System.Nullable<int> _MobileCancellationTypeId;
		
		private bool _MobileReceived;
		
		private string _NotesMobile;
		
		private System.Nullable<decimal> _OnboardGross;
		
		private System.Nullable<decimal> _OnboardNet;
		
		private System.Nullable<decimal> _OnboardTare;
		
		private string _ParkingTicket;
		
		private string _ParkingTicketValue;
		
		/// <summary>
		/// Raw signature bytes, one array per signature, each paired with a SignedBy text field.
		/// </summary>
		private byte[] _Signature1;
		
		private string _Signature1SignedBy;
		
		private byte[] _Signature2;
		
		private string _Signature2SignedBy;
		
		private string _SkipCollectedNo;
		
		private string _SkipDeliveredNo;
		
		private System.Nullable<int> _StatusMobile;
		
		/// <summary>
		/// Maps a SQL Time column, so only a time of day is stored, with no date part.
		/// </summary>
		private System.Nullable<System.TimeSpan> _TimeCollated;
		
		private string _TimeComplete;
		
		private string _TimeOnSite;
		
		private System.Nullable<decimal> _TipGrossWeight;
		
		private System.Nullable<decimal> _TipTareWeight;
		
		private System.Nullable<decimal> _TradeCollectedQty;
		
		private string _VehicleOverride;
		
		private string _WaitingTime;
		
		/// <summary>
		/// Separate from the WaitingTime text. Neither setter updates the other, so the two can
		/// disagree if only one is set.
		/// </summary>
		private System.Nullable<long> _WaitingTimeTicks;
		
		private string _WasteAllocation;
		
		private string _WasteAnalysisNotes;
		
		private string _WasteTypeConfCode;
		
		private string _WasteTypeConfDesc;
		
		private System.Nullable<decimal> _CHCollectionPrice;
		
		private System.Nullable<decimal> _CHDeliveryPrice;
		
		private System.Nullable<decimal> _CHExchangePrice;
		
		private System.Nullable<decimal> _CHRepositionPrice;
		
		private System.Nullable<decimal> _CHWaitandLoadPrice;
		
		private string _CancellationNotes;
		
		private System.Nullable<int> _CancellationTypeId;
		
		private bool _Cancelled;
		
		private string _ConsignmentNoteCode;
		
		private System.Nullable<decimal> _DeliveryPrice;
		
		private string _Directions;
		
		private System.Nullable<decimal> _ExchangePrice;
		
		private string _HaulierRef;
		
		private bool _IsUsingSystemTablePrice;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _NotesPrivate;
		
		private System.Nullable<long> _PortalSkipJobId;
		
		private System.Nullable<decimal> _RepositionPrice;
		
		private System.Nullable<decimal> _Surcharge;
		
		private System.Nullable<decimal> _SurchargeAmountOver;
		
		private System.Nullable<decimal> _SurchargeMax;
		
		private System.Nullable<decimal> _SurchargeMin;
		
		private System.Nullable<int> _TimeSlotId;
		
		private System.Nullable<int> _TimeType;
		
		private System.Nullable<decimal> _TippQty;
		
		private string _TippTicketNo;
		
		private System.Nullable<decimal> _TippWeight;
		
		private System.Nullable<decimal> _WaitandLoadPrice;
		
		private System.Nullable<decimal> _WaitingTimeCharge;
		
		private System.Nullable<int> _CollectionPriceId;
		
		private System.Nullable<int> _SolderiaJobId;
		
		/// <summary>
		/// Backing reference for SolderiaJob through _SolderiaJobId. Its entity setter updates only
		/// this job's key and reference, unlike Outlet's setter.
		/// </summary>
		private EntityRef<SolderiaJob> _SolderiaJob;
		
		private EntityRef<TimeSlot> _TimeSlot;
		
		private EntityRef<CancellationType> _CancellationType;
		
		private System.Nullable<decimal> _CHTonnageActualOver;
		
		private System.Nullable<decimal> _CHTonnageChargeValue;
		
		private System.Nullable<decimal> _CHTonnageOverTNS;
		
		private System.Nullable<bool> _PortalCreated;
		
		private string _RequestedByEmail;
		
		private System.Nullable<decimal> _SurchargeActualOver;
		
		private System.Nullable<decimal> _SurchargeNett;
		
		private System.Nullable<int> _TippAdditionalItems;
		
		private System.Nullable<decimal> _TippNet;
		
		private System.Nullable<decimal> _TippPrice;
		
		private System.Nullable<int> _TippUnitOfSaleId;
		
		private System.Nullable<int> _TippWasteTypeId;
		
		private string _Analysis1;
		
		private string _Analysis2;
		
		private string _Analysis3;
		
		private string _SupplierFromInvoiceNo;
		
		private string _SurchargeCustOrderNo;
		
		private string _TimeScheduled;
		
		private string _TimeStop;
		
		private System.Nullable<int> _CancellationProductId;
		
		private bool _CreatedFromPortal;
		
		private bool _UsePreSetWasteBreakdown;
		
		private System.Nullable<System.DateTime> _TimeStart;
		
		/// <summary>
		/// Three more child sets, JobAssociatedTicketNos, ProductComponents and WeighbridgeJobs,
		/// each tied to this Id through the child's SkipJobId.
		/// </summary>
		private EntitySet<JobAssociatedTicketNo> _JobAssociatedTicketNos;
		
		private EntitySet<ProductComponent> _ProductComponents;
		
		private EntitySet<WeighbridgeJob> _WeighbridgeJobs;
		
		private bool _IsActionEventWithTotalPrice;
		
		private System.Nullable<decimal> _CollectionPrice;
		
		/// <summary>
		/// Every EntityRef starts empty and unloaded, and every EntitySet is built with this job's
		/// attach and detach methods. The sets must exist before any Add, and EntitySet accepts
		/// these callbacks only through its constructor, so they are wired here and nowhere else.
		/// </summary>
		public SkipJob()
		{
			// default(EntityRef<T>) has no entity, no deferred source and HasLoadedOrAssignedValue
			// false. The matching id properties can therefore be set freely until the reference is
			// assigned or loaded.
			this._Outlet = default(EntityRef<Outlet>);
			this._InQueryType = default(EntityRef<InQueryType>);
			this._VehicleSchedule = default(EntityRef<VehicleSchedule>);
			this._WasteAnalysisExceptionType = default(EntityRef<ExceptionType>);
			// EntitySet calls the first delegate when an item is added and the second when one is
			// removed. Both delegates are private methods at the end of this class and raise
			// PropertyChanging on this job before touching the item.
			this._HazJobItems = new EntitySet<HazJobItem>(new Action<HazJobItem>(this.attach_HazJobItems), new Action<HazJobItem>(this.detach_HazJobItems));
			this._Supplier = default(EntityRef<Supplier>);
			this._Payments = new EntitySet<Payment>(new Action<Payment>(this.attach_Payments), new Action<Payment>(this.detach_Payments));
			this._SkipJobCharges = new EntitySet<SkipJobCharge>(new Action<SkipJobCharge>(this.attach_SkipJobCharges), new Action<SkipJobCharge>(this.detach_SkipJobCharges));
			this._SkipOrder = default(EntityRef<SkipOrder>);
			this._Product = default(EntityRef<Product>);
			this._Product1 = default(EntityRef<Product>);
			this._SolderiaJob = default(EntityRef<SolderiaJob>);
			this._TimeSlot = default(EntityRef<TimeSlot>);
			this._CancellationType = default(EntityRef<CancellationType>);
			// These two sets use callbacks that only raise PropertyChanging and leave the added or
			// removed item unchanged.
			this._JobAssociatedTicketNos = new EntitySet<JobAssociatedTicketNo>(new Action<JobAssociatedTicketNo>(this.attach_JobAssociatedTicketNos), new Action<JobAssociatedTicketNo>(this.detach_JobAssociatedTicketNos));
			this._ProductComponents = new EntitySet<ProductComponent>(new Action<ProductComponent>(this.attach_ProductComponents), new Action<ProductComponent>(this.detach_ProductComponents));
			this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
		}
		
		/// <summary>
		/// BigInt IDENTITY: the database assigns Id on insert and AutoSync.OnInsert reads it back.
		/// Until then a new job holds 0 unless a caller sets it.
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
				// Equal values return without any notification, so setting the same Id again does
				// not mark the job as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Nullable timestamp, where null leaves the column NULL. DateTime equality compares ticks
		/// only, so a value differing just in Kind is treated as unchanged.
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
		/// Text paired with AcceptedFromPortal. Null and "" differ to the setter, so assigning ""
		/// to a null field raises both events and saves an empty string rather than NULL.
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
		/// Free text, not a key. It is not linked to SupplierId or the Supplier reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierToContact", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierToContact
		{
			get
			{
				return this._SupplierToContact;
			}
			set
			{
				if ((this._SupplierToContact != value))
				{
					this.SendPropertyChanging();
					this._SupplierToContact = value;
					this.SendPropertyChanged("SupplierToContact");
				}
			}
		}
		
		/// <summary>
		/// Key column behind the Outlet association. Setting it directly is allowed only while the
		/// Outlet reference has never been loaded or assigned.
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
				// The guard below runs only for a real change, so assigning the current id again
				// never throws, even after the reference is loaded.
				if ((this._TippOutletId != value))
				{
					// Once Outlet has been loaded or assigned, the key must change through the
					// Outlet property. For example, after job.Outlet = o, setting TippOutletId to
					// any id other than o.Id throws ForeignKeyReferenceAlreadyHasValueException.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// Notification follows the guard, so a rejected change raises no events and
					// leaves the field as it was.
					this.SendPropertyChanging();
					// Only the key changes. The Outlet reference and the outlet's SkipJobs set are
					// left as they are.
					this._TippOutletId = value;
					this.SendPropertyChanged("TippOutletId");
				}
			}
		}
		
		/// <summary>
		/// Key for InQueryType, guarded the same way as TippOutletId.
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
		/// Long key matching the BigInt column, guarded by the VehicleSchedule reference just as
		/// the other id setters are guarded by theirs.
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
		/// Key for the WasteAnalysisExceptionType reference, which holds an ExceptionType row.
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
		/// Key for Supplier. It throws once the Supplier reference is loaded or assigned and the
		/// new id differs.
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
		/// Bit NOT NULL flag on the row itself. Setting it changes only this column and does not
		/// remove the job from any collection.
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
		/// Foreign-key association: ThisKey TippOutletId on this job matches Outlet.Id, and this
		/// setter keeps the outlet's reverse SkipJobs set in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SkipJob", Storage="_Outlet", ThisKey="TippOutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				// Reading .Entity here triggers any pending deferred load, so the previous outlet
				// is known, and from then on the reference counts as loaded.
				Outlet previousValue = this._Outlet.Entity;
				// Runs on a real change, and also when the reference was never loaded or assigned.
				// For example, on a new job holding TippOutletId 7, setting Outlet = null still
				// enters this block, marks the reference as assigned and clears the key to null.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					// Raised once before any of the three fields change, so the tracker snapshots
					// this job's original key and reference.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old outlet's set is touched. If that
						// set's remove callback assigns back into this property, previousValue
						// (null) then equals value (null) and the reference already counts as
						// assigned, so the nested call does nothing.
						this._Outlet.Entity = null;
						previousValue.SkipJobs.Remove(this);
					}
					// Stored before the new outlet's set is updated, so a callback that assigns
					// this outlet back finds it already in place and skips.
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Adds this job to the new outlet's SkipJobs so both sides agree in memory
						// before the key is written.
						value.SkipJobs.Add(this);
						// Copies value.Id at this moment; this class never refreshes the key
						// later. An outlet with Id 12 gives TippOutletId 12. The field is written
						// directly, so the TippOutletId guard is bypassed and no TippOutletId
						// notification is raised.
						this._TippOutletId = value.Id;
					}
					else
					{
						// Clearing the outlet also clears the key to null, which is saved as NULL.
						this._TippOutletId = default(System.Nullable<int>);
					}
					// Only the name "Outlet" is reported, so a listener watching TippOutletId gets
					// no PropertyChanged for the key that just changed.
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Same two-sided pattern as Outlet: InQueryTypeId on this job matches InQueryType.Id, and
		/// the SkipJobs sets of both the old and the new InQueryType are updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InQueryType_SkipJob", Storage="_InQueryType", ThisKey="InQueryTypeId", OtherKey="Id", IsForeignKey=true)]
		public InQueryType InQueryType
		{
			get
			{
				return this._InQueryType.Entity;
			}
			set
			{
				InQueryType previousValue = this._InQueryType.Entity;
				if (((previousValue != value) 
							|| (this._InQueryType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._InQueryType.Entity = null;
						// Removes this job from the old InQueryType's SkipJobs only after the
						// reference is cleared, in the same order as the Outlet setter.
						previousValue.SkipJobs.Remove(this);
					}
					this._InQueryType.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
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
		
		/// <summary>
		/// Same two-sided pattern, keyed on the long VehicleScheduleId. Clearing the schedule sets
		/// the key to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_SkipJob", Storage="_VehicleSchedule", ThisKey="VehicleScheduleId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipJobs.Remove(this);
					}
					this._VehicleSchedule.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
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
		
		/// <summary>
		/// The association is named ExceptionType_SkipJob while the property is
		/// WasteAnalysisExceptionType. Both sides move together as they do for Outlet.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_SkipJob", Storage="_WasteAnalysisExceptionType", ThisKey="WasteAnalysisExceptionTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipJobs.Remove(this);
					}
					this._WasteAnalysisExceptionType.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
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
		/// One-to-many: rows whose SkipJobId equals this Id. There is no IsForeignKey here because
		/// the key lives on HazJobItem.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_HazJobItem", Storage="_HazJobItems", ThisKey="Id", OtherKey="SkipJobId")]
		public EntitySet<HazJobItem> HazJobItems
		{
			get
			{
				return this._HazJobItems;
			}
			set
			{
				// Assign reuses this EntitySet instance and replaces its contents instead of
				// swapping in the passed set, so the callbacks wired in the constructor stay in
				// place.
				this._HazJobItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Same two-sided pattern as Outlet, for Supplier and keyed by SupplierId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SkipJob", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipJobs.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// This class never fills it automatically; a new job holds null until set.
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
		/// Text audit field. Like LastModifiedBy, this class never fills it.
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
		
		/// <summary>
		/// Customer order number as text. SurchargeCustOrderNo further down is a separate column.
		/// </summary>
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
		/// Nullable DateTime for the job's date. The time-of-day text columns are stored separately
		/// and are not combined with it here.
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
		/// Free text saved as given; nothing here ties it to the Driver column.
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
		/// A plain nullable id with no association in this class, so it can be set at any time
		/// without the guard that the mapped keys have.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazConsignmentNoteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazConsignmentNoteId
		{
			get
			{
				return this._HazConsignmentNoteId;
			}
			set
			{
				if ((this._HazConsignmentNoteId != value))
				{
					this.SendPropertyChanging();
					this._HazConsignmentNoteId = value;
					this.SendPropertyChanged("HazConsignmentNoteId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL, so a new job inserts false unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsProductExchange", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsProductExchange
		{
			get
			{
				return this._IsProductExchange;
			}
			set
			{
				if ((this._IsProductExchange != value))
				{
					this.SendPropertyChanging();
					this._IsProductExchange = value;
					this.SendPropertyChanged("IsProductExchange");
				}
			}
		}
		
		/// <summary>
		/// Notes, ShortNotes, NotesMobile, NotesPrivate, DisposalNotes and CancellationNotes are
		/// separate NVarChar(MAX) columns, and the mapping sets no length limit on any of them.
		/// </summary>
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
		/// Key for SkipOrder. Its reference field is _SkipOrder, so the guard below checks that
		/// reference even though the names differ.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedBy
		{
			get
			{
				return this._OrderedBy;
			}
			set
			{
				if ((this._OrderedBy != value))
				{
					this.SendPropertyChanging();
					this._OrderedBy = value;
					this.SendPropertyChanged("OrderedBy");
				}
			}
		}
		
		/// <summary>
		/// Free text kept apart from TicketNo; changing TicketNo does not copy the old number here.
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
		
		/// <summary>
		/// Decimal(18,2) money column. Decimal == ignores trailing zeros, so assigning 10.50 while
		/// 10.5 is held raises nothing, while assigning 10.51 raises both events.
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
		
		/// <summary>
		/// Stored independently: this class never adds PaymentNett and PaymentVatt into
		/// PaymentTotal.
		/// </summary>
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
		/// Stored as a nullable int; this class has no mapping from the number to named payment
		/// types.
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
		/// SiteContact and SiteTel are plain text with no format checks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContact", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteContact
		{
			get
			{
				return this._SiteContact;
			}
			set
			{
				if ((this._SiteContact != value))
				{
					this.SendPropertyChanging();
					this._SiteContact = value;
					this.SendPropertyChanged("SiteContact");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteTel
		{
			get
			{
				return this._SiteTel;
			}
			set
			{
				if ((this._SiteTel != value))
				{
					this.SendPropertyChanging();
					this._SiteTel = value;
					this.SendPropertyChanged("SiteTel");
				}
			}
		}
		
		/// <summary>
		/// Non-null int status code whose meaning is not defined in this class. StatusMobile
		/// further down is a separate nullable column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Status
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
		
		/// <summary>
		/// Maps NChar(1) to a nullable char. Null writes NULL, and any other value writes exactly
		/// one character.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeBuyOrSell", DbType="NChar(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> SurchargeBuyOrSell
		{
			get
			{
				return this._SurchargeBuyOrSell;
			}
			set
			{
				if ((this._SurchargeBuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._SurchargeBuyOrSell = value;
					this.SendPropertyChanged("SurchargeBuyOrSell");
				}
			}
		}
		
		/// <summary>
		/// Ticket number as free text; this mapping enforces no uniqueness or format.
		/// </summary>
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
		/// Time held as text. It is not parsed or checked against Date here.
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
		/// Non-null int; a new job inserts 0 unless set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Type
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
		
		/// <summary>
		/// The job's position within its vehicle schedule, as stored. The VehicleSchedule setter
		/// does not renumber it.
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
		/// One-to-many from this Id to Payment.SkipJobId. Adding a payment here runs
		/// attach_Payments, which points the payment at this job.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_Payment", Storage="_Payments", ThisKey="Id", OtherKey="SkipJobId")]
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
		
		/// <summary>
		/// One-to-many from this Id to SkipJobCharge.SkipJobId, with callbacks that set or clear
		/// each charge's SkipJob.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_SkipJobCharge", Storage="_SkipJobCharges", ThisKey="Id", OtherKey="SkipJobId")]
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
		
		/// <summary>
		/// Two-sided like Outlet: OrderId matches SkipOrder.Id, and the SkipJobs sets of the old
		/// and new orders are kept in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipJob", Storage="_SkipOrder", ThisKey="OrderId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrder SkipOrder
		{
			get
			{
				return this._SkipOrder.Entity;
			}
			set
			{
				SkipOrder previousValue = this._SkipOrder.Entity;
				if (((previousValue != value) 
							|| (this._SkipOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipOrder.Entity = null;
						previousValue.SkipJobs.Remove(this);
					}
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
						// Copies the order's Id straight into the long key field, bypassing the
						// OrderId guard and its notification.
						this._OrderId = value.Id;
					}
					else
					{
						// Clearing the order leaves OrderId null, which is saved as NULL.
						this._OrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}
		
		/// <summary>
		/// Key for the Product reference. It throws once Product has been loaded or assigned and
		/// the new id differs.
		/// </summary>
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
		/// One-sided association: only this job's reference and ProductId change. The collections
		/// of the previous and new Product are not updated, so no callback on the Product side
		/// runs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipJob", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
						// The reference is cleared before the new value is stored, following the
						// two-sided setters, but no collection on the old product is touched here.
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						// Copies value.Id into the key field; for example, a product with Id 4
						// leaves ProductId 4.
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
		/// Key for the Product1 reference despite its name: WasteTypeId matches the Id of a Product
		/// row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					// The guard checks _Product1, the reference that WasteTypeId feeds, not
					// _Product.
					if (this._Product1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		/// <summary>
		/// Second, one-sided reference to Product through WasteTypeId. Assigning it never touches
		/// Product or ProductId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipJob1", Storage="_Product1", ThisKey="WasteTypeId", OtherKey="Id", IsForeignKey=true)]
		public Product Product1
		{
			get
			{
				return this._Product1.Entity;
			}
			set
			{
				Product previousValue = this._Product1.Entity;
				if (((previousValue != value) 
							|| (this._Product1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product1.Entity = null;
					}
					this._Product1.Entity = value;
					if ((value != null))
					{
						// Writes WasteTypeId, not ProductId. For example, assigning a product with
						// Id 8 sets WasteTypeId to 8 and leaves ProductId as it was.
						this._WasteTypeId = value.Id;
					}
					else
					{
						this._WasteTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product1");
				}
			}
		}
		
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
		
		/// <summary>
		/// Plain nullable int with no association here. CollectedContainerNumberId and
		/// DeliveredContainerNumberId are unguarded and independent of each other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectedContainerNumberId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CollectedContainerNumberId
		{
			get
			{
				return this._CollectedContainerNumberId;
			}
			set
			{
				if ((this._CollectedContainerNumberId != value))
				{
					this.SendPropertyChanging();
					this._CollectedContainerNumberId = value;
					this.SendPropertyChanged("CollectedContainerNumberId");
				}
			}
		}
		
		/// <summary>
		/// Maps Float to a nullable double. NaN compares unequal to itself, so assigning NaN while
		/// NaN is held raises both events every time.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveredContainerNumberId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DeliveredContainerNumberId
		{
			get
			{
				return this._DeliveredContainerNumberId;
			}
			set
			{
				if ((this._DeliveredContainerNumberId != value))
				{
					this.SendPropertyChanging();
					this._DeliveredContainerNumberId = value;
					this.SendPropertyChanged("DeliveredContainerNumberId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DisposalNotes
		{
			get
			{
				return this._DisposalNotes;
			}
			set
			{
				if ((this._DisposalNotes != value))
				{
					this.SendPropertyChanging();
					this._DisposalNotes = value;
					this.SendPropertyChanged("DisposalNotes");
				}
			}
		}
		
		/// <summary>
		/// Driver name as text; it is not a key to any association in this class.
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
		/// EWCConfCode, WasteTypeConfCode and WasteTypeConfDesc are free text, and none of them is
		/// checked against WasteTypeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCConfCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EWCConfCode
		{
			get
			{
				return this._EWCConfCode;
			}
			set
			{
				if ((this._EWCConfCode != value))
				{
					this.SendPropertyChanging();
					this._EWCConfCode = value;
					this.SendPropertyChanged("EWCConfCode");
				}
			}
		}
		
		/// <summary>
		/// Latitude and Longitude map to Decimal(18,2), so the column keeps two decimal places.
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
		
		/// <summary>
		/// Plain nullable id kept apart from CancellationTypeId. Only CancellationTypeId is guarded
		/// by a reference.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotesMobile", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotesMobile
		{
			get
			{
				return this._NotesMobile;
			}
			set
			{
				if ((this._NotesMobile != value))
				{
					this.SendPropertyChanging();
					this._NotesMobile = value;
					this.SendPropertyChanged("NotesMobile");
				}
			}
		}
		
		/// <summary>
		/// OnboardGross, OnboardNet and OnboardTare are stored separately; this class does not
		/// derive net from gross minus tare.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnboardGross", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OnboardGross
		{
			get
			{
				return this._OnboardGross;
			}
			set
			{
				if ((this._OnboardGross != value))
				{
					this.SendPropertyChanging();
					this._OnboardGross = value;
					this.SendPropertyChanged("OnboardGross");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnboardNet", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OnboardNet
		{
			get
			{
				return this._OnboardNet;
			}
			set
			{
				if ((this._OnboardNet != value))
				{
					this.SendPropertyChanging();
					this._OnboardNet = value;
					this.SendPropertyChanged("OnboardNet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnboardTare", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OnboardTare
		{
			get
			{
				return this._OnboardTare;
			}
			set
			{
				if ((this._OnboardTare != value))
				{
					this.SendPropertyChanging();
					this._OnboardTare = value;
					this.SendPropertyChanged("OnboardTare");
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
		
		/// <summary>
		/// The parking ticket value is held as text, not as a decimal, so it is saved exactly as
		/// entered.
		/// </summary>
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
		/// VarBinary(MAX) bytes. Arrays compare by reference, so a new array with the same bytes
		/// counts as a change, while writing into the held array raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature1", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] Signature1
		{
			get
			{
				return this._Signature1;
			}
			set
			{
				if ((this._Signature1 != value))
				{
					this.SendPropertyChanging();
					this._Signature1 = value;
					this.SendPropertyChanged("Signature1");
				}
			}
		}
		
		/// <summary>
		/// Free-text name paired with Signature1. The two are set independently.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature1SignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Signature1SignedBy
		{
			get
			{
				return this._Signature1SignedBy;
			}
			set
			{
				if ((this._Signature1SignedBy != value))
				{
					this.SendPropertyChanging();
					this._Signature1SignedBy = value;
					this.SendPropertyChanged("Signature1SignedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature2", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] Signature2
		{
			get
			{
				return this._Signature2;
			}
			set
			{
				if ((this._Signature2 != value))
				{
					this.SendPropertyChanging();
					this._Signature2 = value;
					this.SendPropertyChanged("Signature2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature2SignedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Signature2SignedBy
		{
			get
			{
				return this._Signature2SignedBy;
			}
			set
			{
				if ((this._Signature2SignedBy != value))
				{
					this.SendPropertyChanging();
					this._Signature2SignedBy = value;
					this.SendPropertyChanged("Signature2SignedBy");
				}
			}
		}
		
		/// <summary>
		/// SkipCollectedNo and SkipDeliveredNo are text, separate from the int container id
		/// columns, and none of them updates another.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipCollectedNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SkipCollectedNo
		{
			get
			{
				return this._SkipCollectedNo;
			}
			set
			{
				if ((this._SkipCollectedNo != value))
				{
					this.SendPropertyChanging();
					this._SkipCollectedNo = value;
					this.SendPropertyChanged("SkipCollectedNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipDeliveredNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SkipDeliveredNo
		{
			get
			{
				return this._SkipDeliveredNo;
			}
			set
			{
				if ((this._SkipDeliveredNo != value))
				{
					this.SendPropertyChanging();
					this._SkipDeliveredNo = value;
					this.SendPropertyChanged("SkipDeliveredNo");
				}
			}
		}
		
		/// <summary>
		/// Nullable companion to Status. Null stays distinct from 0, and the setter treats a change
		/// in either direction as a change.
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
		/// Unlike the text time columns around it, this one is typed; null writes NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeCollated", DbType="Time", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.TimeSpan> TimeCollated
		{
			get
			{
				return this._TimeCollated;
			}
			set
			{
				if ((this._TimeCollated != value))
				{
					this.SendPropertyChanging();
					this._TimeCollated = value;
					this.SendPropertyChanged("TimeCollated");
				}
			}
		}
		
		/// <summary>
		/// TimeComplete, TimeOnSite, TimeScheduled and TimeStop are text columns; nothing here
		/// parses or orders them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeComplete", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeComplete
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnSite", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeOnSite
		{
			get
			{
				return this._TimeOnSite;
			}
			set
			{
				if ((this._TimeOnSite != value))
				{
					this.SendPropertyChanging();
					this._TimeOnSite = value;
					this.SendPropertyChanged("TimeOnSite");
				}
			}
		}
		
		/// <summary>
		/// Tip gross and tare weights are independent columns; no net weight is computed here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TipGrossWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TipGrossWeight
		{
			get
			{
				return this._TipGrossWeight;
			}
			set
			{
				if ((this._TipGrossWeight != value))
				{
					this.SendPropertyChanging();
					this._TipGrossWeight = value;
					this.SendPropertyChanged("TipGrossWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TipTareWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TipTareWeight
		{
			get
			{
				return this._TipTareWeight;
			}
			set
			{
				if ((this._TipTareWeight != value))
				{
					this.SendPropertyChanging();
					this._TipTareWeight = value;
					this.SendPropertyChanged("TipTareWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeCollectedQty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TradeCollectedQty
		{
			get
			{
				return this._TradeCollectedQty;
			}
			set
			{
				if ((this._TradeCollectedQty != value))
				{
					this.SendPropertyChanging();
					this._TradeCollectedQty = value;
					this.SendPropertyChanged("TradeCollectedQty");
				}
			}
		}
		
		/// <summary>
		/// Text override stored as given. It does not change VehicleScheduleId or the
		/// VehicleSchedule reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VehicleOverride
		{
			get
			{
				return this._VehicleOverride;
			}
			set
			{
				if ((this._VehicleOverride != value))
				{
					this.SendPropertyChanging();
					this._VehicleOverride = value;
					this.SendPropertyChanged("VehicleOverride");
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
		/// Long tick count stored as given. The setter does not refresh WaitingTime.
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
		/// WasteAllocation and WasteAnalysisNotes are free text, independent of the
		/// WasteAnalysisExceptionType reference.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeConfCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteTypeConfCode
		{
			get
			{
				return this._WasteTypeConfCode;
			}
			set
			{
				if ((this._WasteTypeConfCode != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeConfCode = value;
					this.SendPropertyChanged("WasteTypeConfCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeConfDesc", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteTypeConfDesc
		{
			get
			{
				return this._WasteTypeConfDesc;
			}
			set
			{
				if ((this._WasteTypeConfDesc != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeConfDesc = value;
					this.SendPropertyChanged("WasteTypeConfDesc");
				}
			}
		}
		
		/// <summary>
		/// The CH-prefixed prices are stored as given; nothing in this class relates them to
		/// DeliveryPrice, ExchangePrice or the other unprefixed prices.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHCollectionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHCollectionPrice
		{
			get
			{
				return this._CHCollectionPrice;
			}
			set
			{
				if ((this._CHCollectionPrice != value))
				{
					this.SendPropertyChanging();
					this._CHCollectionPrice = value;
					this.SendPropertyChanged("CHCollectionPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHDeliveryPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHDeliveryPrice
		{
			get
			{
				return this._CHDeliveryPrice;
			}
			set
			{
				if ((this._CHDeliveryPrice != value))
				{
					this.SendPropertyChanging();
					this._CHDeliveryPrice = value;
					this.SendPropertyChanged("CHDeliveryPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHExchangePrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHExchangePrice
		{
			get
			{
				return this._CHExchangePrice;
			}
			set
			{
				if ((this._CHExchangePrice != value))
				{
					this.SendPropertyChanging();
					this._CHExchangePrice = value;
					this.SendPropertyChanged("CHExchangePrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHRepositionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHRepositionPrice
		{
			get
			{
				return this._CHRepositionPrice;
			}
			set
			{
				if ((this._CHRepositionPrice != value))
				{
					this.SendPropertyChanging();
					this._CHRepositionPrice = value;
					this.SendPropertyChanged("CHRepositionPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHWaitandLoadPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHWaitandLoadPrice
		{
			get
			{
				return this._CHWaitandLoadPrice;
			}
			set
			{
				if ((this._CHWaitandLoadPrice != value))
				{
					this.SendPropertyChanging();
					this._CHWaitandLoadPrice = value;
					this.SendPropertyChanged("CHWaitandLoadPrice");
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
		
		/// <summary>
		/// Key for CancellationType. Once that reference is loaded or assigned, setting a different
		/// id throws.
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
					if (this._CancellationType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CancellationTypeId = value;
					this.SendPropertyChanged("CancellationTypeId");
				}
			}
		}
		
		/// <summary>
		/// Non-null flag stored apart from CancellationTypeId and CancellationNotes; setting
		/// Cancelled neither sets nor clears them.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConsignmentNoteCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConsignmentNoteCode
		{
			get
			{
				return this._ConsignmentNoteCode;
			}
			set
			{
				if ((this._ConsignmentNoteCode != value))
				{
					this.SendPropertyChanging();
					this._ConsignmentNoteCode = value;
					this.SendPropertyChanged("ConsignmentNoteCode");
				}
			}
		}
		
		/// <summary>
		/// DeliveryPrice, ExchangePrice, RepositionPrice and WaitandLoadPrice are Decimal(18,2).
		/// For example, setting 75.00 while 75 is held raises nothing, because decimal equality
		/// ignores scale.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliveryPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> DeliveryPrice
		{
			get
			{
				return this._DeliveryPrice;
			}
			set
			{
				if ((this._DeliveryPrice != value))
				{
					this.SendPropertyChanging();
					this._DeliveryPrice = value;
					this.SendPropertyChanged("DeliveryPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Directions", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Directions
		{
			get
			{
				return this._Directions;
			}
			set
			{
				if ((this._Directions != value))
				{
					this.SendPropertyChanging();
					this._Directions = value;
					this.SendPropertyChanged("Directions");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExchangePrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ExchangePrice
		{
			get
			{
				return this._ExchangePrice;
			}
			set
			{
				if ((this._ExchangePrice != value))
				{
					this.SendPropertyChanging();
					this._ExchangePrice = value;
					this.SendPropertyChanged("ExchangePrice");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsUsingSystemTablePrice", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsUsingSystemTablePrice
		{
			get
			{
				return this._IsUsingSystemTablePrice;
			}
			set
			{
				if ((this._IsUsingSystemTablePrice != value))
				{
					this.SendPropertyChanging();
					this._IsUsingSystemTablePrice = value;
					this.SendPropertyChanged("IsUsingSystemTablePrice");
				}
			}
		}
		
		/// <summary>
		/// No setter here updates LastModified or LastModifiedBy automatically.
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
		/// Plain nullable long with no association, so it carries no guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalSkipJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PortalSkipJobId
		{
			get
			{
				return this._PortalSkipJobId;
			}
			set
			{
				if ((this._PortalSkipJobId != value))
				{
					this.SendPropertyChanging();
					this._PortalSkipJobId = value;
					this.SendPropertyChanged("PortalSkipJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RepositionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RepositionPrice
		{
			get
			{
				return this._RepositionPrice;
			}
			set
			{
				if ((this._RepositionPrice != value))
				{
					this.SendPropertyChanging();
					this._RepositionPrice = value;
					this.SendPropertyChanged("RepositionPrice");
				}
			}
		}
		
		/// <summary>
		/// Surcharge and its Min, Max, AmountOver, ActualOver and Nett companions are stored
		/// separately. This class does no clamping between SurchargeMin and SurchargeMax.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Surcharge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Surcharge
		{
			get
			{
				return this._Surcharge;
			}
			set
			{
				if ((this._Surcharge != value))
				{
					this.SendPropertyChanging();
					this._Surcharge = value;
					this.SendPropertyChanged("Surcharge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeAmountOver", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SurchargeAmountOver
		{
			get
			{
				return this._SurchargeAmountOver;
			}
			set
			{
				if ((this._SurchargeAmountOver != value))
				{
					this.SendPropertyChanging();
					this._SurchargeAmountOver = value;
					this.SendPropertyChanged("SurchargeAmountOver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeMax", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SurchargeMax
		{
			get
			{
				return this._SurchargeMax;
			}
			set
			{
				if ((this._SurchargeMax != value))
				{
					this.SendPropertyChanging();
					this._SurchargeMax = value;
					this.SendPropertyChanged("SurchargeMax");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeMin", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SurchargeMin
		{
			get
			{
				return this._SurchargeMin;
			}
			set
			{
				if ((this._SurchargeMin != value))
				{
					this.SendPropertyChanging();
					this._SurchargeMin = value;
					this.SendPropertyChanged("SurchargeMin");
				}
			}
		}
		
		/// <summary>
		/// Key for TimeSlot, guarded against change once that reference is loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeSlotId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TimeSlotId
		{
			get
			{
				return this._TimeSlotId;
			}
			set
			{
				if ((this._TimeSlotId != value))
				{
					if (this._TimeSlot.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TimeSlotId = value;
					this.SendPropertyChanged("TimeSlotId");
				}
			}
		}
		
		/// <summary>
		/// Plain nullable int, unrelated to the TimeSlot key.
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
		
		/// <summary>
		/// Tipping quantity and weight as Decimal(18,2), stored independently of each other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippQty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TippQty
		{
			get
			{
				return this._TippQty;
			}
			set
			{
				if ((this._TippQty != value))
				{
					this.SendPropertyChanging();
					this._TippQty = value;
					this.SendPropertyChanged("TippQty");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TippWeight
		{
			get
			{
				return this._TippWeight;
			}
			set
			{
				if ((this._TippWeight != value))
				{
					this.SendPropertyChanging();
					this._TippWeight = value;
					this.SendPropertyChanged("TippWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitandLoadPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaitandLoadPrice
		{
			get
			{
				return this._WaitandLoadPrice;
			}
			set
			{
				if ((this._WaitandLoadPrice != value))
				{
					this.SendPropertyChanging();
					this._WaitandLoadPrice = value;
					this.SendPropertyChanged("WaitandLoadPrice");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) charge kept separate from the waiting time columns; nothing here
		/// multiplies a time by a rate.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaitingTimeCharge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaitingTimeCharge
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
		/// Nullable int with no mapped association, so unlike the guarded keys it can change at any
		/// time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionPriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CollectionPriceId
		{
			get
			{
				return this._CollectionPriceId;
			}
			set
			{
				if ((this._CollectionPriceId != value))
				{
					this.SendPropertyChanging();
					this._CollectionPriceId = value;
					this.SendPropertyChanged("CollectionPriceId");
				}
			}
		}
		
		/// <summary>
		/// Key for SolderiaJob. It throws once that reference is loaded or assigned and the new id
		/// differs.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SolderiaJobId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SolderiaJobId
		{
			get
			{
				return this._SolderiaJobId;
			}
			set
			{
				if ((this._SolderiaJobId != value))
				{
					if (this._SolderiaJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SolderiaJobId = value;
					this.SendPropertyChanged("SolderiaJobId");
				}
			}
		}
		
		/// <summary>
		/// One-sided association: this job's reference and SolderiaJobId change, and no collection
		/// on a SolderiaJob is touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SolderiaJob_SkipJob", Storage="_SolderiaJob", ThisKey="SolderiaJobId", OtherKey="Id", IsForeignKey=true)]
		public SolderiaJob SolderiaJob
		{
			get
			{
				return this._SolderiaJob.Entity;
			}
			set
			{
				SolderiaJob previousValue = this._SolderiaJob.Entity;
				if (((previousValue != value) 
							|| (this._SolderiaJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SolderiaJob.Entity = null;
					}
					this._SolderiaJob.Entity = value;
					if ((value != null))
					{
						// For example, a SolderiaJob with Id 3 sets SolderiaJobId to 3, and
						// assigning null later sets it back to null.
						this._SolderiaJobId = value.Id;
					}
					else
					{
						this._SolderiaJobId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SolderiaJob");
				}
			}
		}
		
		/// <summary>
		/// One-sided, like Product: only CancellationTypeId and the reference change.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CancellationType_SkipJob", Storage="_CancellationType", ThisKey="CancellationTypeId", OtherKey="Id", IsForeignKey=true)]
		public CancellationType CancellationType
		{
			get
			{
				return this._CancellationType.Entity;
			}
			set
			{
				CancellationType previousValue = this._CancellationType.Entity;
				if (((previousValue != value) 
							|| (this._CancellationType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._CancellationType.Entity = null;
					}
					this._CancellationType.Entity = value;
					if ((value != null))
					{
						this._CancellationTypeId = value.Id;
					}
					else
					{
						this._CancellationTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("CancellationType");
				}
			}
		}
		
		/// <summary>
		/// One-sided association on TimeSlotId; no set on the TimeSlot side is updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TimeSlot_SkipJob", Storage="_TimeSlot", ThisKey="TimeSlotId", OtherKey="Id", IsForeignKey=true)]
		public TimeSlot TimeSlot
		{
			get
			{
				return this._TimeSlot.Entity;
			}
			set
			{
				TimeSlot previousValue = this._TimeSlot.Entity;
				if (((previousValue != value) 
							|| (this._TimeSlot.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TimeSlot.Entity = null;
					}
					this._TimeSlot.Entity = value;
					if ((value != null))
					{
						this._TimeSlotId = value.Id;
					}
					else
					{
						this._TimeSlotId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TimeSlot");
				}
			}
		}
		
		/// <summary>
		/// Three CH-prefixed tonnage figures, stored to two decimal places and not derived from
		/// each other here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHTonnageActualOver", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHTonnageActualOver
		{
			get
			{
				return this._CHTonnageActualOver;
			}
			set
			{
				if ((this._CHTonnageActualOver != value))
				{
					this.SendPropertyChanging();
					this._CHTonnageActualOver = value;
					this.SendPropertyChanged("CHTonnageActualOver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHTonnageChargeValue", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHTonnageChargeValue
		{
			get
			{
				return this._CHTonnageChargeValue;
			}
			set
			{
				if ((this._CHTonnageChargeValue != value))
				{
					this.SendPropertyChanging();
					this._CHTonnageChargeValue = value;
					this.SendPropertyChanged("CHTonnageChargeValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHTonnageOverTNS", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHTonnageOverTNS
		{
			get
			{
				return this._CHTonnageOverTNS;
			}
			set
			{
				if ((this._CHTonnageOverTNS != value))
				{
					this.SendPropertyChanging();
					this._CHTonnageOverTNS = value;
					this.SendPropertyChanged("CHTonnageOverTNS");
				}
			}
		}
		
		/// <summary>
		/// Nullable Bit, so it has three states (null, false, true). It is separate from the
		/// non-null CreatedFromPortal flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> PortalCreated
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
		
		/// <summary>
		/// Free text; the mapping applies no e-mail format check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequestedByEmail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RequestedByEmail
		{
			get
			{
				return this._RequestedByEmail;
			}
			set
			{
				if ((this._RequestedByEmail != value))
				{
					this.SendPropertyChanging();
					this._RequestedByEmail = value;
					this.SendPropertyChanged("RequestedByEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeActualOver", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SurchargeActualOver
		{
			get
			{
				return this._SurchargeActualOver;
			}
			set
			{
				if ((this._SurchargeActualOver != value))
				{
					this.SendPropertyChanging();
					this._SurchargeActualOver = value;
					this.SendPropertyChanged("SurchargeActualOver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeNett", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SurchargeNett
		{
			get
			{
				return this._SurchargeNett;
			}
			set
			{
				if ((this._SurchargeNett != value))
				{
					this.SendPropertyChanging();
					this._SurchargeNett = value;
					this.SendPropertyChanged("SurchargeNett");
				}
			}
		}
		
		/// <summary>
		/// Nullable int count; null and 0 are different values to the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippAdditionalItems", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TippAdditionalItems
		{
			get
			{
				return this._TippAdditionalItems;
			}
			set
			{
				if ((this._TippAdditionalItems != value))
				{
					this.SendPropertyChanging();
					this._TippAdditionalItems = value;
					this.SendPropertyChanged("TippAdditionalItems");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippNet", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TippNet
		{
			get
			{
				return this._TippNet;
			}
			set
			{
				if ((this._TippNet != value))
				{
					this.SendPropertyChanging();
					this._TippNet = value;
					this.SendPropertyChanged("TippNet");
				}
			}
		}
		
		/// <summary>
		/// TippNet and TippPrice are stored as given; TippNet is not derived from TippWeight or
		/// TippQty here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TippPrice
		{
			get
			{
				return this._TippPrice;
			}
			set
			{
				if ((this._TippPrice != value))
				{
					this.SendPropertyChanging();
					this._TippPrice = value;
					this.SendPropertyChanged("TippPrice");
				}
			}
		}
		
		/// <summary>
		/// TippUnitOfSaleId and TippWasteTypeId are plain ids with no association in this class, so
		/// no guard applies to them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippUnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TippUnitOfSaleId
		{
			get
			{
				return this._TippUnitOfSaleId;
			}
			set
			{
				if ((this._TippUnitOfSaleId != value))
				{
					this.SendPropertyChanging();
					this._TippUnitOfSaleId = value;
					this.SendPropertyChanged("TippUnitOfSaleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippWasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TippWasteTypeId
		{
			get
			{
				return this._TippWasteTypeId;
			}
			set
			{
				if ((this._TippWasteTypeId != value))
				{
					this.SendPropertyChanging();
					this._TippWasteTypeId = value;
					this.SendPropertyChanged("TippWasteTypeId");
				}
			}
		}
		
		/// <summary>
		/// Three free-text analysis fields, each set independently.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierFromInvoiceNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierFromInvoiceNo
		{
			get
			{
				return this._SupplierFromInvoiceNo;
			}
			set
			{
				if ((this._SupplierFromInvoiceNo != value))
				{
					this.SendPropertyChanging();
					this._SupplierFromInvoiceNo = value;
					this.SendPropertyChanged("SupplierFromInvoiceNo");
				}
			}
		}
		
		/// <summary>
		/// Separate from CustOrderNo; setting either one leaves the other unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeCustOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SurchargeCustOrderNo
		{
			get
			{
				return this._SurchargeCustOrderNo;
			}
			set
			{
				if ((this._SurchargeCustOrderNo != value))
				{
					this.SendPropertyChanging();
					this._SurchargeCustOrderNo = value;
					this.SendPropertyChanged("SurchargeCustOrderNo");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStop", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeStop
		{
			get
			{
				return this._TimeStop;
			}
			set
			{
				if ((this._TimeStop != value))
				{
					this.SendPropertyChanging();
					this._TimeStop = value;
					this.SendPropertyChanged("TimeStop");
				}
			}
		}
		
		/// <summary>
		/// Plain nullable id with no association here.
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
		/// Non-null companion to PortalCreated; a new job starts with false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedFromPortal", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreatedFromPortal
		{
			get
			{
				return this._CreatedFromPortal;
			}
			set
			{
				if ((this._CreatedFromPortal != value))
				{
					this.SendPropertyChanging();
					this._CreatedFromPortal = value;
					this.SendPropertyChanged("CreatedFromPortal");
				}
			}
		}
		
		/// <summary>
		/// Non-null flag; nothing in this class reads it or applies a waste breakdown.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UsePreSetWasteBreakdown", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UsePreSetWasteBreakdown
		{
			get
			{
				return this._UsePreSetWasteBreakdown;
			}
			set
			{
				if ((this._UsePreSetWasteBreakdown != value))
				{
					this.SendPropertyChanging();
					this._UsePreSetWasteBreakdown = value;
					this.SendPropertyChanged("UsePreSetWasteBreakdown");
				}
			}
		}
		
		/// <summary>
		/// Unlike the text time columns, TimeStart is a nullable DateTime compared by ticks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStart", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeStart
		{
			get
			{
				return this._TimeStart;
			}
			set
			{
				if ((this._TimeStart != value))
				{
					this.SendPropertyChanging();
					this._TimeStart = value;
					this.SendPropertyChanged("TimeStart");
				}
			}
		}
		
		/// <summary>
		/// One-to-many on SkipJobId. Its attach and detach callbacks only raise PropertyChanging
		/// and set nothing on the ticket-number item.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_JobAssociatedTicketNo", Storage="_JobAssociatedTicketNos", ThisKey="Id", OtherKey="SkipJobId")]
		public EntitySet<JobAssociatedTicketNo> JobAssociatedTicketNos
		{
			get
			{
				return this._JobAssociatedTicketNos;
			}
			set
			{
				this._JobAssociatedTicketNos.Assign(value);
			}
		}
		
		/// <summary>
		/// Same as above for ProductComponent: the callbacks notify but leave each component's own
		/// fields alone.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_ProductComponent", Storage="_ProductComponents", ThisKey="Id", OtherKey="SkipJobId")]
		public EntitySet<ProductComponent> ProductComponents
		{
			get
			{
				return this._ProductComponents;
			}
			set
			{
				this._ProductComponents.Assign(value);
			}
		}
		
		/// <summary>
		/// One-to-many on SkipJobId whose callbacks set or clear each WeighbridgeJob's SkipJob.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_WeighbridgeJob", Storage="_WeighbridgeJobs", ThisKey="Id", OtherKey="SkipJobId")]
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
		/// Non-null flag stored as given; no price total is computed here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsActionEventWithTotalPrice", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsActionEventWithTotalPrice
		{
			get
			{
				return this._IsActionEventWithTotalPrice;
			}
			set
			{
				if ((this._IsActionEventWithTotalPrice != value))
				{
					this.SendPropertyChanging();
					this._IsActionEventWithTotalPrice = value;
					this.SendPropertyChanged("IsActionEventWithTotalPrice");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) price next to CollectionPriceId; setting one does not change the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CollectionPrice
		{
			get
			{
				return this._CollectionPrice;
			}
			set
			{
				if ((this._CollectionPrice != value))
				{
					this.SendPropertyChanging();
					this._CollectionPrice = value;
					this.SendPropertyChanged("CollectionPrice");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Invoked before every field write, including from the collection callbacks, so the
		/// tracker captures this job's original values before the first change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new args per call carrying the property name; nothing runs when no handler is
		/// attached.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by _HazJobItems when an item is added. It notifies first, then points the item's
		/// SkipJob at this job so both sides agree in memory.
		/// </summary>
		private void attach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = this;
		}
		
		/// <summary>
		/// Called when an item leaves the set. It clears the item's SkipJob reference after
		/// notifying.
		/// </summary>
		private void detach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = null;
		}
		
		/// <summary>
		/// The Payment callbacks follow the same pattern as the HazJobItem ones.
		/// </summary>
		private void attach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = this;
		}
		
		private void detach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = null;
		}
		
		/// <summary>
		/// The SkipJobCharge callbacks follow the same notify-then-set pattern.
		/// </summary>
		private void attach_SkipJobCharges(SkipJobCharge entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = this;
		}
		
		private void detach_SkipJobCharges(SkipJobCharge entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = null;
		}
		
		/// <summary>
		/// Only notifies; the ticket-number item is left unchanged when added.
		/// </summary>
		private void attach_JobAssociatedTicketNos(JobAssociatedTicketNo entity)
		{
			this.SendPropertyChanging();
		}
		
		private void detach_JobAssociatedTicketNos(JobAssociatedTicketNo entity)
		{
			this.SendPropertyChanging();
		}
		
		/// <summary>
		/// Only notifies; the component's own fields are left as they are.
		/// </summary>
		private void attach_ProductComponents(ProductComponent entity)
		{
			this.SendPropertyChanging();
		}
		
		private void detach_ProductComponents(ProductComponent entity)
		{
			this.SendPropertyChanging();
		}
		
		/// <summary>
		/// Notifies, then points the weighbridge job at this job; the detach callback below clears
		/// that reference.
		/// </summary>
		private void attach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = this;
		}
		
		private void detach_WeighbridgeJobs(WeighbridgeJob entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = null;
		}
	}
}
