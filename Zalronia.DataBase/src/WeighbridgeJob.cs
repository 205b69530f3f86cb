/*
 * Maps one row of dbo.WeighbridgeJob for LINQ to SQL: many foreign keys, plus address, contact,
 * payment and signature data and audit columns. Scalar setters raise PropertyChanging, write, then
 * raise PropertyChanged only when the value differs, so a tracking DataContext sees each edit. A
 * key with a navigation property is guarded: once its EntityRef is loaded or assigned, changing
 * the raw id throws, and the navigation setter writes the id instead. Most links also update a
 * WeighbridgeJobs collection on the other entity, but AreaCode, Account, Address,
 * CancellationType, ActivityCode and SicCode do not. WeighbridgeJobItems and Payments children
 * point back here through attach and detach callbacks.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WeighbridgeJob")]
	public partial class WeighbridgeJob : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every PropertyChanging call on a job, so the event carries no property name
		/// and costs no allocation.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// A long because the key column is BigInt IDENTITY. It stays 0 on a new job until an
		/// insert syncs the generated value back.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Each nullable id in this group is followed by its EntityRef. The guarded id setters and
		/// the navigation setters together keep each pair naming the same row.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _DriverId;
		
		private EntityRef<Driver> _Driver;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		/// <summary>
		/// Backs the WasteAnalysisExceptionType reference, whose entity type is ExceptionType. The
		/// names differ, but the association ties them through ThisKey.
		/// </summary>
		private System.Nullable<int> _WasteAnalysisExceptionTypeId;
		
		private EntityRef<ExceptionType> _WasteAnalysisExceptionType;
		
		/// <summary>
		/// The key for the Supplier reference, as set by ThisKey="HualierId". The id and the
		/// navigation property carry different names, so search by the association rather than by
		/// name.
		/// </summary>
		private System.Nullable<int> _HualierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		private System.Nullable<int> _RoundTemplateId;
		
		private EntityRef<RoundTemplate> _RoundTemplate;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		/// <summary>
		/// Pairs with _Account, which is declared further down. Its setter is guarded like the
		/// others.
		/// </summary>
		private System.Nullable<int> _AccountId;
		
		/// <summary>
		/// The Address1–Address4, AddressName, AddressNo, County and Postcode strings are separate
		/// columns. Nothing in this class fills them from the Address entity or keeps them in step
		/// with AddressId.
		/// </summary>
		private string _Address1;
		
		private string _Address2;
		
		private string _Address3;
		
		private string _Address4;
		
		/// <summary>
		/// Pairs with _Address further down. Changing the Address reference rewrites only this id,
		/// not the text address columns.
		/// </summary>
		private System.Nullable<int> _AddressId;
		
		private string _AddressName;
		
		private string _AddressNo;
		
		private string _CustomerOrderRef;
		
		private string _DriverOverride;
		
		private string _Notes;
		
		private string _Postcode;
		
		/// <summary>
		/// A plain nullable bigint. Nothing here assigns ticket numbers or checks them for
		/// uniqueness.
		/// </summary>
		private System.Nullable<long> _TicketNo;
		
		private string _VehicleOverride;
		
		/// <summary>
		/// Child rows whose WeighbridgeJobId equals this job's Id. The set is created once in the
		/// constructor with its callbacks and is never replaced.
		/// </summary>
		private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;
		
		private System.Nullable<int> _AreaCodeId;
		
		private EntityRef<AreaCode> _AreaCode;
		
		private string _BulkyItem;
		
		private bool _Deleted;
		
		/// <summary>
		/// _LoadingCompletionTimestamp is a DateTime, while _LoadingLastModified below is text. The
		/// two are unrelated in this class.
		/// </summary>
		private System.Nullable<System.DateTime> _LoadingCompletionTimestamp;
		
		private System.Nullable<int> _LoadingExceptionId;
		
		private string _LoadingLastModified;
		
		private string _LoadingNotes;
		
		/// <summary>
		/// _MaterialJobId and _SkipJobId are long because the referenced keys are BigInt. Each
		/// pairs with an EntityRef declared further down.
		/// </summary>
		private System.Nullable<long> _MaterialJobId;
		
		private System.Nullable<long> _SkipJobId;
		
		/// <summary>
		/// Raw nullable int. No enum or range check is applied here, so any int or null is
		/// accepted.
		/// </summary>
		private System.Nullable<int> _Status;
		
		private string _WasteAllocation;
		
		private string _WasteAllocationSaved;
		
		private string _WasteAllocationUser;
		
		private string _WasteAnalysisNotes;
		
		private System.Nullable<int> _WeighbridgeJobType;
		
		/// <summary>
		/// These references are declared after their keys. Until loaded or assigned, they leave
		/// MaterialJobId and SkipJobId free to set.
		/// </summary>
		private EntityRef<MaterialJob> _MaterialJob;
		
		private EntityRef<SkipJob> _SkipJob;
		
		/// <summary>
		/// Has no EntityRef, so its setter is unguarded.
		/// </summary>
		private System.Nullable<int> _AreaId;
		
		/// <summary>
		/// UniqueIdentifier column mapped to Guid?. Null means the column holds no value.
		/// </summary>
		private System.Nullable<System.Guid> _AveryGUI;
		
		private System.Nullable<System.DateTime> _BatchPlantCreated;
		
		private string _BatchPlantExternalId;
		
		private string _BatchTicketNo;
		
		private string _CancellationNotes;
		
		/// <summary>
		/// Pairs with _CancellationType, declared further down. It is guarded once that reference
		/// holds a value.
		/// </summary>
		private System.Nullable<int> _CancellationTypeId;
		
		private string _CarrierIdOverride;
		
		/// <summary>
		/// _CashSale and the other bool fields map to Bit NOT NULL columns and start false on a new
		/// job.
		/// </summary>
		private bool _CashSale;
		
		private bool _CompletionOnHold;
		
		private string _ConsignmentNoteNumber;
		
		private string _ContactEmail;
		
		private string _ContactName;
		
		private string _ContactTel;
		
		private string _County;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _Date;
		
		private System.Nullable<int> _Direction;
		
		/// <summary>
		/// Holds VarBinary(MAX) bytes. The setter keeps the caller's array reference rather than a
		/// copy.
		/// </summary>
		private byte[] _DriverSignature;
		
		private string _DriverSignatureName;
		
		private string _ExternalRef1;
		
		private string _ExternalRef2;
		
		private string _ExternalRef3;
		
		private string _ExternalRef4;
		
		private string _ExternalRef5;
		
		private string _HaulierRef;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _NotesPrivate;
		
		private byte[] _OperatorSignature;
		
		private string _OperatorSignatureName;
		
		private System.Nullable<System.DateTime> _OverrideDate;
		
		/// <summary>
		/// The payment amounts are Decimal(18,2) columns that keep two decimal places in the
		/// database.
		/// </summary>
		private System.Nullable<decimal> _PaymentNett;
		
		private string _PaymentOutType;
		
		private System.Nullable<decimal> _PaymentTotal;
		
		private System.Nullable<decimal> _PaymentVatt;
		
		private bool _PrintPrices;
		
		/// <summary>
		/// Long key for _RMCJob, declared further down.
		/// </summary>
		private System.Nullable<long> _RMCJobId;
		
		/// <summary>
		/// Unlike RoundTemplateId, RoundId has no EntityRef, so any value is accepted at any time.
		/// </summary>
		private System.Nullable<int> _RoundId;
		
		/// <summary>
		/// Pairs with _SicCode, declared at the end of the field list.
		/// </summary>
		private System.Nullable<int> _SicCodeId;
		
		private bool _TTBC;
		
		private string _TimeOffSite;
		
		private string _TimeOnSite;
		
		private bool _ToBeLabTested;
		
		private System.Nullable<int> _Type;
		
		private string _WasteCarrierRegNo;
		
		private string _WasteInConfirmationProductIds;
		
		/// <summary>
		/// Long id with no navigation property, so its setter is unguarded.
		/// </summary>
		private System.Nullable<long> _WeighbridgeTemplateId;
		
		/// <summary>
		/// Second child set, holding payments whose WeighbridgeJobId equals this Id.
		/// </summary>
		private EntitySet<Payment> _Payments;
		
		/// <summary>
		/// _Account, _Address, _CancellationType and _RMCJob back navigation properties for ids
		/// declared above. They start unloaded.
		/// </summary>
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		private EntityRef<CancellationType> _CancellationType;
		
		private EntityRef<RMCJob> _RMCJob;
		
		private System.Nullable<System.DateTime> _AveryCompletedSync;
		
		private System.Nullable<System.DateTime> _AveryCreated;
		
		private string _BadDebtContact;
		
		private string _BadDebtNotes;
		
		private string _BadDebtTel;
		
		private string _PaymentOutAccountNo;
		
		private string _PaymentOutAccountSortCode;
		
		private string _PaymentOutChequeNo;
		
		private string _PaymentOutValue;
		
		private string _ThirdPartyContractNo;
		
		/// <summary>
		/// _BadDebt and _PaymentOutRequired are Bit NOT NULL flags, so they start false.
		/// </summary>
		private bool _BadDebt;
		
		private bool _PaymentOutRequired;
		
		private System.Nullable<System.DateTime> _PaymentOutCompletedDate;
		
		private System.Nullable<System.DateTime> _PaymentOutDate;
		
		/// <summary>
		/// Decimal(18,2) like the payment fields. Nothing here relates it to any other weight.
		/// </summary>
		private System.Nullable<decimal> _TareWeight;
		
		/// <summary>
		/// Guarded key for _ActivityCode.
		/// </summary>
		private System.Nullable<int> _ActivityCodeId;
		
		private EntityRef<ActivityCode> _ActivityCode;
		
		private EntityRef<SicCode> _SicCode;
		
		private string _AveryResponseData;
		
		/// <summary>
		/// Sets every EntityRef to its unloaded default and builds both EntitySets with their
		/// callbacks. EntitySet takes those callbacks only through its constructor, so this is the
		/// one place they can be wired.
		/// </summary>
		public WeighbridgeJob()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._Driver = default(EntityRef<Driver>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._WasteAnalysisExceptionType = default(EntityRef<ExceptionType>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Location = default(EntityRef<Location>);
			this._RoundTemplate = default(EntityRef<RoundTemplate>);
			this._Zone = default(EntityRef<Zone>);
			// Adding an item to this set calls attach_WeighbridgeJobItems, and removing one calls
			// detach_WeighbridgeJobItems.
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._AreaCode = default(EntityRef<AreaCode>);
			this._MaterialJob = default(EntityRef<MaterialJob>);
			this._SkipJob = default(EntityRef<SkipJob>);
			// Payments follow the same pattern, with attach_Payments and detach_Payments.
			this._Payments = new EntitySet<Payment>(new Action<Payment>(this.attach_Payments), new Action<Payment>(this.detach_Payments));
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._CancellationType = default(EntityRef<CancellationType>);
			this._RMCJob = default(EntityRef<RMCJob>);
			this._ActivityCode = default(EntityRef<ActivityCode>);
			this._SicCode = default(EntityRef<SicCode>);
		}
		
		/// <summary>
		/// BigInt identity key, read back after insert. UpdateCheck.Never on every column leaves
		/// the primary key as the only match for updates.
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
				// An unchanged Id raises no events.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
					// Once the Outlet reference is loaded or assigned, only the Outlet setter may
					// change this key.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DriverId
		{
			get
			{
				return this._DriverId;
			}
			set
			{
				if ((this._DriverId != value))
				{
					// For example, after Driver is set to a driver with Id 5, assigning 5 here
					// does nothing, but assigning 6 throws
					// ForeignKeyReferenceAlreadyHasValueException.
					if (this._Driver.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DriverId = value;
					this.SendPropertyChanged("DriverId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleId
		{
			get
			{
				return this._VehicleId;
			}
			set
			{
				if ((this._VehicleId != value))
				{
					// Same guard for the vehicle key. Change the vehicle through Vehicle once it
					// has a value.
					if (this._Vehicle.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleId = value;
					this.SendPropertyChanged("VehicleId");
				}
			}
		}
		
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
					// Checks the WasteAnalysisExceptionType reference, which owns this key.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HualierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HualierId
		{
			get
			{
				return this._HualierId;
			}
			set
			{
				if ((this._HualierId != value))
				{
					// The guard checks _Supplier, the reference this key belongs to, rather than a
					// field named after the key.
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HualierId = value;
					this.SendPropertyChanged("HualierId");
				}
			}
		}
		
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
					// Refused once Location is loaded or assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundTemplateId
		{
			get
			{
				return this._RoundTemplateId;
			}
			set
			{
				if ((this._RoundTemplateId != value))
				{
					// Refused once RoundTemplate is loaded or assigned.
					if (this._RoundTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundTemplateId = value;
					this.SendPropertyChanged("RoundTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ZoneId
		{
			get
			{
				return this._ZoneId;
			}
			set
			{
				if ((this._ZoneId != value))
				{
					// Refused once Zone is loaded or assigned.
					if (this._Zone.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ZoneId = value;
					this.SendPropertyChanged("ZoneId");
				}
			}
		}
		
		/// <summary>
		/// Navigation to the Outlet, joined on OutletId = Outlet.Id. This side holds the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_WeighbridgeJob", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Also runs for an unchanged value while nothing is loaded or assigned, so
				// assigning null to a fresh job marks the reference assigned.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before leaving the old outlet's WeighbridgeJobs
						// means a call back into this setter finds nothing to change.
						this._Outlet.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Joining the new outlet's collection after the reference is set lets a
						// re-entrant call with the same outlet return early.
						value.WeighbridgeJobs.Add(this);
						// Written to the field directly, bypassing the guarded OutletId setter.
						// Only the "Outlet" change is raised.
						this._OutletId = value.Id;
					}
					else
					{
						// Assigning null clears OutletId too.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Same shape as Outlet: the job leaves the old driver's WeighbridgeJobs, joins the new
		/// one's, and DriverId follows.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_WeighbridgeJob", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				Driver previousValue = this._Driver.Entity;
				// Assigning the same driver again does nothing once a driver is loaded or
				// assigned.
				if (((previousValue != value) 
							|| (this._Driver.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Driver.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._DriverId = value.Id;
					}
					else
					{
						this._DriverId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		/// <summary>
		/// Vehicle link, kept in step with Vehicle.WeighbridgeJobs and VehicleId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_WeighbridgeJob", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				Vehicle previousValue = this._Vehicle.Entity;
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Vehicle.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._VehicleId = value.Id;
					}
					else
					{
						// Assigning a null vehicle leaves VehicleId null.
						this._VehicleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		/// <summary>
		/// Joins WasteAnalysisExceptionTypeId to ExceptionType.Id and keeps
		/// ExceptionType.WeighbridgeJobs in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_WeighbridgeJob", Storage="_WasteAnalysisExceptionType", ThisKey="WasteAnalysisExceptionTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._WasteAnalysisExceptionType.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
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
		/// Joins HualierId to Supplier.Id. Setting Supplier rewrites _HualierId directly, so no
		/// HualierId event fires.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_WeighbridgeJob", Storage="_Supplier", ThisKey="HualierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						// For example, assigning a supplier with Id 12 sets HualierId to 12.
						this._HualierId = value.Id;
					}
					else
					{
						this._HualierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// Location link, two-way through Location.WeighbridgeJobs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeJob", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				Location previousValue = this._Location.Entity;
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._LocationId = value.Id;
					}
					else
					{
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		/// <summary>
		/// RoundTemplate link, two-way through RoundTemplate.WeighbridgeJobs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_WeighbridgeJob", Storage="_RoundTemplate", ThisKey="RoundTemplateId", OtherKey="Id", IsForeignKey=true)]
		public RoundTemplate RoundTemplate
		{
			get
			{
				return this._RoundTemplate.Entity;
			}
			set
			{
				RoundTemplate previousValue = this._RoundTemplate.Entity;
				if (((previousValue != value) 
							|| (this._RoundTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RoundTemplate.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._RoundTemplate.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._RoundTemplateId = value.Id;
					}
					else
					{
						this._RoundTemplateId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RoundTemplate");
				}
			}
		}
		
		/// <summary>
		/// Zone link, two-way through Zone.WeighbridgeJobs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_WeighbridgeJob", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
		public Zone Zone
		{
			get
			{
				return this._Zone.Entity;
			}
			set
			{
				Zone previousValue = this._Zone.Entity;
				if (((previousValue != value) 
							|| (this._Zone.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Zone.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._ZoneId = value.Id;
					}
					else
					{
						this._ZoneId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Zone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					// Guarded by _Account, even though the Account property is declared much
					// further down.
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// Free-text address line stored with the job. Changing the Address reference leaves it
		/// untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address1
		{
			get
			{
				return this._Address1;
			}
			set
			{
				if ((this._Address1 != value))
				{
					this.SendPropertyChanging();
					this._Address1 = value;
					this.SendPropertyChanged("Address1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address2
		{
			get
			{
				return this._Address2;
			}
			set
			{
				if ((this._Address2 != value))
				{
					this.SendPropertyChanging();
					this._Address2 = value;
					this.SendPropertyChanged("Address2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address3
		{
			get
			{
				return this._Address3;
			}
			set
			{
				if ((this._Address3 != value))
				{
					this.SendPropertyChanging();
					this._Address3 = value;
					this.SendPropertyChanged("Address3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address4
		{
			get
			{
				return this._Address4;
			}
			set
			{
				if ((this._Address4 != value))
				{
					this.SendPropertyChanging();
					this._Address4 = value;
					this.SendPropertyChanged("Address4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AddressId
		{
			get
			{
				return this._AddressId;
			}
			set
			{
				if ((this._AddressId != value))
				{
					// Refused once the Address reference holds a value.
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressName
		{
			get
			{
				return this._AddressName;
			}
			set
			{
				if ((this._AddressName != value))
				{
					this.SendPropertyChanging();
					this._AddressName = value;
					this.SendPropertyChanged("AddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressNo
		{
			get
			{
				return this._AddressNo;
			}
			set
			{
				if ((this._AddressNo != value))
				{
					this.SendPropertyChanging();
					this._AddressNo = value;
					this.SendPropertyChanged("AddressNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderRef
		{
			get
			{
				return this._CustomerOrderRef;
			}
			set
			{
				if ((this._CustomerOrderRef != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderRef = value;
					this.SendPropertyChanged("CustomerOrderRef");
				}
			}
		}
		
		/// <summary>
		/// Text stored beside DriverId. Nothing in this class chooses between the override and the
		/// Driver link.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverOverride
		{
			get
			{
				return this._DriverOverride;
			}
			set
			{
				if ((this._DriverOverride != value))
				{
					this.SendPropertyChanging();
					this._DriverOverride = value;
					this.SendPropertyChanged("DriverOverride");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
				}
			}
		}
		
		/// <summary>
		/// Nullable bigint. Null and 0 count as different values here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TicketNo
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
		/// Text stored beside VehicleId, and likewise not reconciled with it here.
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
		
		/// <summary>
		/// One-to-many association: the items are rows whose WeighbridgeJobId equals this Id. There
		/// is no IsForeignKey because the key sits on the item.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="WeighbridgeJobId")]
		public EntitySet<WeighbridgeJobItem> WeighbridgeJobItems
		{
			get
			{
				return this._WeighbridgeJobItems;
			}
			set
			{
				// Assign replaces the set's contents rather than the EntitySet object. The
				// callbacks stay wired, and each removed or added item has its WeighbridgeJob
				// reference updated.
				this._WeighbridgeJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaCodeId
		{
			get
			{
				return this._AreaCodeId;
			}
			set
			{
				if ((this._AreaCodeId != value))
				{
					// Refused once the AreaCode reference holds a value.
					if (this._AreaCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AreaCodeId = value;
					this.SendPropertyChanged("AreaCodeId");
				}
			}
		}
		
		/// <summary>
		/// One-way link to AreaCode. No collection on AreaCode is updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_WeighbridgeJob", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
		public AreaCode AreaCode
		{
			get
			{
				return this._AreaCode.Entity;
			}
			set
			{
				AreaCode previousValue = this._AreaCode.Entity;
				if (((previousValue != value) 
							|| (this._AreaCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The old AreaCode is only dropped from the reference; nothing on it is
						// changed.
						this._AreaCode.Entity = null;
					}
					this._AreaCode.Entity = value;
					if ((value != null))
					{
						this._AreaCodeId = value.Id;
					}
					else
					{
						this._AreaCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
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
		/// Bit NOT NULL flag that starts false.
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
		/// Nullable DateTime. Null and a value compare as different, so clearing it raises both
		/// events.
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
		/// Text, not a DateTime, unlike LastModified.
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
		/// Long key. Setting it directly is refused once MaterialJob is loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobId
		{
			get
			{
				return this._MaterialJobId;
			}
			set
			{
				if ((this._MaterialJobId != value))
				{
					if (this._MaterialJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialJobId = value;
					this.SendPropertyChanged("MaterialJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipJobId
		{
			get
			{
				return this._SkipJobId;
			}
			set
			{
				// Equal values skip the guard entirely, so reassigning the current SkipJobId never
				// throws.
				if ((this._SkipJobId != value))
				{
					if (this._SkipJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipJobId = value;
					this.SendPropertyChanged("SkipJobId");
				}
			}
		}
		
		/// <summary>
		/// Raw nullable int. Any value is accepted.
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
		
		/// <summary>
		/// WasteAllocation, WasteAllocationSaved and WasteAllocationUser are three separate text
		/// columns; setting one does not touch the others.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAllocationSaved", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteAllocationSaved
		{
			get
			{
				return this._WasteAllocationSaved;
			}
			set
			{
				if ((this._WasteAllocationSaved != value))
				{
					this.SendPropertyChanging();
					this._WasteAllocationSaved = value;
					this.SendPropertyChanged("WasteAllocationSaved");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAllocationUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteAllocationUser
		{
			get
			{
				return this._WasteAllocationUser;
			}
			set
			{
				if ((this._WasteAllocationUser != value))
				{
					this.SendPropertyChanging();
					this._WasteAllocationUser = value;
					this.SendPropertyChanged("WasteAllocationUser");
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
		
		/// <summary>
		/// A raw nullable int kept apart from Type further down. The class links neither to any
		/// other field.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WeighbridgeJobType
		{
			get
			{
				return this._WeighbridgeJobType;
			}
			set
			{
				if ((this._WeighbridgeJobType != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeJobType = value;
					this.SendPropertyChanged("WeighbridgeJobType");
				}
			}
		}
		
		/// <summary>
		/// Two-way link to MaterialJob, keeping MaterialJob.WeighbridgeJobs and MaterialJobId in
		/// step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_WeighbridgeJob", Storage="_MaterialJob", ThisKey="MaterialJobId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJob MaterialJob
		{
			get
			{
				return this._MaterialJob.Entity;
			}
			set
			{
				MaterialJob previousValue = this._MaterialJob.Entity;
				if (((previousValue != value) 
							|| (this._MaterialJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialJob.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._MaterialJob.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						// MaterialJob's Id is copied into a long? field, matching the BigInt key.
						this._MaterialJobId = value.Id;
					}
					else
					{
						this._MaterialJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJob");
				}
			}
		}
		
		/// <summary>
		/// Two-way link to SkipJob, kept in step with SkipJob.WeighbridgeJobs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_WeighbridgeJob", Storage="_SkipJob", ThisKey="SkipJobId", OtherKey="Id", IsForeignKey=true)]
		public SkipJob SkipJob
		{
			get
			{
				return this._SkipJob.Entity;
			}
			set
			{
				SkipJob previousValue = this._SkipJob.Entity;
				if (((previousValue != value) 
							|| (this._SkipJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipJob.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._SkipJob.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._SkipJobId = value.Id;
					}
					else
					{
						// Assigning a null SkipJob clears SkipJobId.
						this._SkipJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipJob");
				}
			}
		}
		
		/// <summary>
		/// No EntityRef in this class, so the setter is unguarded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaId
		{
			get
			{
				return this._AreaId;
			}
			set
			{
				if ((this._AreaId != value))
				{
					this.SendPropertyChanging();
					this._AreaId = value;
					this.SendPropertyChanged("AreaId");
				}
			}
		}
		
		/// <summary>
		/// Compared as Guid?, so replacing a value with an equal Guid raises nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AveryGUI", DbType="UniqueIdentifier", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.Guid> AveryGUI
		{
			get
			{
				return this._AveryGUI;
			}
			set
			{
				if ((this._AveryGUI != value))
				{
					this.SendPropertyChanging();
					this._AveryGUI = value;
					this.SendPropertyChanged("AveryGUI");
				}
			}
		}
		
		/// <summary>
		/// BatchPlantCreated, BatchPlantExternalId and BatchTicketNo are independent columns with
		/// no checks between them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchPlantCreated", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> BatchPlantCreated
		{
			get
			{
				return this._BatchPlantCreated;
			}
			set
			{
				if ((this._BatchPlantCreated != value))
				{
					this.SendPropertyChanging();
					this._BatchPlantCreated = value;
					this.SendPropertyChanged("BatchPlantCreated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchPlantExternalId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BatchPlantExternalId
		{
			get
			{
				return this._BatchPlantExternalId;
			}
			set
			{
				if ((this._BatchPlantExternalId != value))
				{
					this.SendPropertyChanging();
					this._BatchPlantExternalId = value;
					this.SendPropertyChanged("BatchPlantExternalId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BatchTicketNo
		{
			get
			{
				return this._BatchTicketNo;
			}
			set
			{
				if ((this._BatchTicketNo != value))
				{
					this.SendPropertyChanging();
					this._BatchTicketNo = value;
					this.SendPropertyChanged("BatchTicketNo");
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
					// Refused once CancellationType is loaded or assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CarrierIdOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CarrierIdOverride
		{
			get
			{
				return this._CarrierIdOverride;
			}
			set
			{
				if ((this._CarrierIdOverride != value))
				{
					this.SendPropertyChanging();
					this._CarrierIdOverride = value;
					this.SendPropertyChanged("CarrierIdOverride");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL. Toggling it raises both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashSale", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CashSale
		{
			get
			{
				return this._CashSale;
			}
			set
			{
				if ((this._CashSale != value))
				{
					this.SendPropertyChanging();
					this._CashSale = value;
					this.SendPropertyChanged("CashSale");
				}
			}
		}
		
		/// <summary>
		/// Another Bit NOT NULL flag, independent of Status.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConsignmentNoteNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConsignmentNoteNumber
		{
			get
			{
				return this._ConsignmentNoteNumber;
			}
			set
			{
				if ((this._ConsignmentNoteNumber != value))
				{
					this.SendPropertyChanging();
					this._ConsignmentNoteNumber = value;
					this.SendPropertyChanged("ConsignmentNoteNumber");
				}
			}
		}
		
		/// <summary>
		/// Contact details are free text; the setter does not validate the format.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactEmail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactEmail
		{
			get
			{
				return this._ContactEmail;
			}
			set
			{
				if ((this._ContactEmail != value))
				{
					this.SendPropertyChanging();
					this._ContactEmail = value;
					this.SendPropertyChanged("ContactEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactName
		{
			get
			{
				return this._ContactName;
			}
			set
			{
				if ((this._ContactName != value))
				{
					this.SendPropertyChanging();
					this._ContactName = value;
					this.SendPropertyChanged("ContactName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContactTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContactTel
		{
			get
			{
				return this._ContactTel;
			}
			set
			{
				if ((this._ContactTel != value))
				{
					this.SendPropertyChanging();
					this._ContactTel = value;
					this.SendPropertyChanged("ContactTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_County", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string County
		{
			get
			{
				return this._County;
			}
			set
			{
				if ((this._County != value))
				{
					this.SendPropertyChanging();
					this._County = value;
					this.SendPropertyChanged("County");
				}
			}
		}
		
		/// <summary>
		/// Set only by whoever assigns it. Nothing in this class stamps it automatically.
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
		/// Date, OverrideDate and Created are separate DateTime columns. The class never derives
		/// one from another.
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
		/// Raw nullable int with no meaning enforced here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Direction", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Direction
		{
			get
			{
				return this._Direction;
			}
			set
			{
				if ((this._Direction != value))
				{
					this.SendPropertyChanging();
					this._Direction = value;
					this.SendPropertyChanged("Direction");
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
				// Arrays compare by reference. Assigning a new array with identical bytes raises
				// both events, while editing the current array in place raises nothing.
				if ((this._DriverSignature != value))
				{
					this.SendPropertyChanging();
					this._DriverSignature = value;
					this.SendPropertyChanged("DriverSignature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverSignatureName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverSignatureName
		{
			get
			{
				return this._DriverSignatureName;
			}
			set
			{
				if ((this._DriverSignatureName != value))
				{
					this.SendPropertyChanging();
					this._DriverSignatureName = value;
					this.SendPropertyChanged("DriverSignatureName");
				}
			}
		}
		
		/// <summary>
		/// ExternalRef1 to ExternalRef5 are independent text columns with no ordering or uniqueness
		/// enforced.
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
		/// Stored in its own column, separate from Notes.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OperatorSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] OperatorSignature
		{
			get
			{
				return this._OperatorSignature;
			}
			set
			{
				// Reference comparison again, as for DriverSignature.
				if ((this._OperatorSignature != value))
				{
					this.SendPropertyChanging();
					this._OperatorSignature = value;
					this.SendPropertyChanged("OperatorSignature");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OperatorSignatureName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OperatorSignatureName
		{
			get
			{
				return this._OperatorSignatureName;
			}
			set
			{
				if ((this._OperatorSignatureName != value))
				{
					this.SendPropertyChanging();
					this._OperatorSignatureName = value;
					this.SendPropertyChanged("OperatorSignatureName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OverrideDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> OverrideDate
		{
			get
			{
				return this._OverrideDate;
			}
			set
			{
				if ((this._OverrideDate != value))
				{
					this.SendPropertyChanging();
					this._OverrideDate = value;
					this.SendPropertyChanged("OverrideDate");
				}
			}
		}
		
		/// <summary>
		/// PaymentNett, PaymentVatt and PaymentTotal are stored independently, and nothing here
		/// checks that the first two add up to the third. Values of 100.00, 20.00 and 0.00 are
		/// saved as given.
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
		/// Free text, not tied to any payment-type entity in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentOutType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PaymentOutType
		{
			get
			{
				return this._PaymentOutType;
			}
			set
			{
				if ((this._PaymentOutType != value))
				{
					this.SendPropertyChanging();
					this._PaymentOutType = value;
					this.SendPropertyChanged("PaymentOutType");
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
		
		/// <summary>
		/// Bit NOT NULL flag that starts false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PrintPrices", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PrintPrices
		{
			get
			{
				return this._PrintPrices;
			}
			set
			{
				if ((this._PrintPrices != value))
				{
					this.SendPropertyChanging();
					this._PrintPrices = value;
					this.SendPropertyChanged("PrintPrices");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCJobId
		{
			get
			{
				return this._RMCJobId;
			}
			set
			{
				if ((this._RMCJobId != value))
				{
					// Refused once RMCJob is loaded or assigned. Change it through RMCJob instead.
					if (this._RMCJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCJobId = value;
					this.SendPropertyChanged("RMCJobId");
				}
			}
		}
		
		/// <summary>
		/// Unguarded plain key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundId
		{
			get
			{
				return this._RoundId;
			}
			set
			{
				if ((this._RoundId != value))
				{
					this.SendPropertyChanging();
					this._RoundId = value;
					this.SendPropertyChanged("RoundId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SicCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SicCodeId
		{
			get
			{
				return this._SicCodeId;
			}
			set
			{
				if ((this._SicCodeId != value))
				{
					// Refused once SicCode is loaded or assigned.
					if (this._SicCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SicCodeId = value;
					this.SendPropertyChanged("SicCodeId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag that starts false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TTBC", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TTBC
		{
			get
			{
				return this._TTBC;
			}
			set
			{
				if ((this._TTBC != value))
				{
					this.SendPropertyChanging();
					this._TTBC = value;
					this.SendPropertyChanged("TTBC");
				}
			}
		}
		
		/// <summary>
		/// TimeOnSite and TimeOffSite are stored as text. The class does no time parsing and no
		/// ordering check between them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOffSite", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TimeOffSite
		{
			get
			{
				return this._TimeOffSite;
			}
			set
			{
				if ((this._TimeOffSite != value))
				{
					this.SendPropertyChanging();
					this._TimeOffSite = value;
					this.SendPropertyChanged("TimeOffSite");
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
		/// Bit NOT NULL flag that starts false.
		/// </summary>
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
		/// Raw nullable int, separate from WeighbridgeJobType.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Type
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteCarrierRegNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteCarrierRegNo
		{
			get
			{
				return this._WasteCarrierRegNo;
			}
			set
			{
				if ((this._WasteCarrierRegNo != value))
				{
					this.SendPropertyChanging();
					this._WasteCarrierRegNo = value;
					this.SendPropertyChanged("WasteCarrierRegNo");
				}
			}
		}
		
		/// <summary>
		/// Held as one text value. Any list format inside it is not parsed here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteInConfirmationProductIds", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string WasteInConfirmationProductIds
		{
			get
			{
				return this._WasteInConfirmationProductIds;
			}
			set
			{
				if ((this._WasteInConfirmationProductIds != value))
				{
					this.SendPropertyChanging();
					this._WasteInConfirmationProductIds = value;
					this.SendPropertyChanged("WasteInConfirmationProductIds");
				}
			}
		}
		
		/// <summary>
		/// Long id with no reference, so the setter only compares and notifies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeTemplateId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeTemplateId
		{
			get
			{
				return this._WeighbridgeTemplateId;
			}
			set
			{
				if ((this._WeighbridgeTemplateId != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeTemplateId = value;
					this.SendPropertyChanged("WeighbridgeTemplateId");
				}
			}
		}
		
		/// <summary>
		/// One-to-many association: payments whose WeighbridgeJobId equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_Payment", Storage="_Payments", ThisKey="Id", OtherKey="WeighbridgeJobId")]
		public EntitySet<Payment> Payments
		{
			get
			{
				return this._Payments;
			}
			set
			{
				// Replaces the set's contents through Assign, so attach_Payments and
				// detach_Payments run for each payment moved in or out.
				this._Payments.Assign(value);
			}
		}
		
		/// <summary>
		/// One-way link. No collection on Account is updated, only _AccountId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_WeighbridgeJob", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The old Account is dropped from the reference only.
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		/// <summary>
		/// One-way link to Address. Only _AddressId changes, and the text address columns stay as
		/// they were.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_WeighbridgeJob", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// One-way link to CancellationType through CancellationTypeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CancellationType_WeighbridgeJob", Storage="_CancellationType", ThisKey="CancellationTypeId", OtherKey="Id", IsForeignKey=true)]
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
		/// Unlike CancellationType, this link keeps RMCJob.WeighbridgeJobs in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_WeighbridgeJob", Storage="_RMCJob", ThisKey="RMCJobId", OtherKey="Id", IsForeignKey=true)]
		public RMCJob RMCJob
		{
			get
			{
				return this._RMCJob.Entity;
			}
			set
			{
				RMCJob previousValue = this._RMCJob.Entity;
				if (((previousValue != value) 
							|| (this._RMCJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing before removal stops a re-entrant call from looping.
						this._RMCJob.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._RMCJob.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._RMCJobId = value.Id;
					}
					else
					{
						// Clearing RMCJob clears RMCJobId too.
						this._RMCJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("RMCJob");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime, independent of AveryCreated.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AveryCompletedSync", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> AveryCompletedSync
		{
			get
			{
				return this._AveryCompletedSync;
			}
			set
			{
				if ((this._AveryCompletedSync != value))
				{
					this.SendPropertyChanging();
					this._AveryCompletedSync = value;
					this.SendPropertyChanged("AveryCompletedSync");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AveryCreated", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> AveryCreated
		{
			get
			{
				return this._AveryCreated;
			}
			set
			{
				if ((this._AveryCreated != value))
				{
					this.SendPropertyChanging();
					this._AveryCreated = value;
					this.SendPropertyChanged("AveryCreated");
				}
			}
		}
		
		/// <summary>
		/// BadDebtContact, BadDebtNotes and BadDebtTel are text columns kept separately from the
		/// BadDebt flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BadDebtContact", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BadDebtContact
		{
			get
			{
				return this._BadDebtContact;
			}
			set
			{
				if ((this._BadDebtContact != value))
				{
					this.SendPropertyChanging();
					this._BadDebtContact = value;
					this.SendPropertyChanged("BadDebtContact");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BadDebtNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BadDebtNotes
		{
			get
			{
				return this._BadDebtNotes;
			}
			set
			{
				if ((this._BadDebtNotes != value))
				{
					this.SendPropertyChanging();
					this._BadDebtNotes = value;
					this.SendPropertyChanged("BadDebtNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BadDebtTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BadDebtTel
		{
			get
			{
				return this._BadDebtTel;
			}
			set
			{
				if ((this._BadDebtTel != value))
				{
					this.SendPropertyChanging();
					this._BadDebtTel = value;
					this.SendPropertyChanged("BadDebtTel");
				}
			}
		}
		
		/// <summary>
		/// Free-text bank details. No format is checked here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentOutAccountNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PaymentOutAccountNo
		{
			get
			{
				return this._PaymentOutAccountNo;
			}
			set
			{
				if ((this._PaymentOutAccountNo != value))
				{
					this.SendPropertyChanging();
					this._PaymentOutAccountNo = value;
					this.SendPropertyChanged("PaymentOutAccountNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentOutAccountSortCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PaymentOutAccountSortCode
		{
			get
			{
				return this._PaymentOutAccountSortCode;
			}
			set
			{
				if ((this._PaymentOutAccountSortCode != value))
				{
					this.SendPropertyChanging();
					this._PaymentOutAccountSortCode = value;
					this.SendPropertyChanged("PaymentOutAccountSortCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentOutChequeNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PaymentOutChequeNo
		{
			get
			{
				return this._PaymentOutChequeNo;
			}
			set
			{
				if ((this._PaymentOutChequeNo != value))
				{
					this.SendPropertyChanging();
					this._PaymentOutChequeNo = value;
					this.SendPropertyChanged("PaymentOutChequeNo");
				}
			}
		}
		
		/// <summary>
		/// Text, unlike the decimal PaymentTotal. No numeric conversion happens here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentOutValue", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PaymentOutValue
		{
			get
			{
				return this._PaymentOutValue;
			}
			set
			{
				if ((this._PaymentOutValue != value))
				{
					this.SendPropertyChanging();
					this._PaymentOutValue = value;
					this.SendPropertyChanged("PaymentOutValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyContractNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyContractNo
		{
			get
			{
				return this._ThirdPartyContractNo;
			}
			set
			{
				if ((this._ThirdPartyContractNo != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyContractNo = value;
					this.SendPropertyChanged("ThirdPartyContractNo");
				}
			}
		}
		
		/// <summary>
		/// Changing this flag leaves the BadDebt text columns as they are.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BadDebt", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool BadDebt
		{
			get
			{
				return this._BadDebt;
			}
			set
			{
				if ((this._BadDebt != value))
				{
					this.SendPropertyChanging();
					this._BadDebt = value;
					this.SendPropertyChanged("BadDebt");
				}
			}
		}
		
		/// <summary>
		/// A bool kept apart from PaymentOutDate and PaymentOutCompletedDate. Nothing here sets the
		/// dates when the flag changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentOutRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PaymentOutRequired
		{
			get
			{
				return this._PaymentOutRequired;
			}
			set
			{
				if ((this._PaymentOutRequired != value))
				{
					this.SendPropertyChanging();
					this._PaymentOutRequired = value;
					this.SendPropertyChanged("PaymentOutRequired");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentOutCompletedDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PaymentOutCompletedDate
		{
			get
			{
				return this._PaymentOutCompletedDate;
			}
			set
			{
				if ((this._PaymentOutCompletedDate != value))
				{
					this.SendPropertyChanging();
					this._PaymentOutCompletedDate = value;
					this.SendPropertyChanged("PaymentOutCompletedDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentOutDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PaymentOutDate
		{
			get
			{
				return this._PaymentOutDate;
			}
			set
			{
				if ((this._PaymentOutDate != value))
				{
					this.SendPropertyChanging();
					this._PaymentOutDate = value;
					this.SendPropertyChanged("PaymentOutDate");
				}
			}
		}
		
		/// <summary>
		/// Stored with two decimal places, independently of any job item weights.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TareWeight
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
					// Refused once ActivityCode is loaded or assigned.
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
		
		/// <summary>
		/// One-way link to ActivityCode through ActivityCodeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityCode_WeighbridgeJob", Storage="_ActivityCode", ThisKey="ActivityCodeId", OtherKey="Id", IsForeignKey=true)]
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
						// The old ActivityCode is dropped from the reference only.
						this._ActivityCode.Entity = null;
					}
					this._ActivityCode.Entity = value;
					if ((value != null))
					{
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
		/// One-way link to SicCode. Only _SicCodeId follows it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SicCode_WeighbridgeJob", Storage="_SicCode", ThisKey="SicCodeId", OtherKey="Id", IsForeignKey=true)]
		public SicCode SicCode
		{
			get
			{
				return this._SicCode.Entity;
			}
			set
			{
				SicCode previousValue = this._SicCode.Entity;
				if (((previousValue != value) 
							|| (this._SicCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SicCode.Entity = null;
					}
					this._SicCode.Entity = value;
					if ((value != null))
					{
						this._SicCodeId = value.Id;
					}
					else
					{
						// Assigning a null SicCode clears SicCodeId.
						this._SicCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SicCode");
				}
			}
		}
		
		/// <summary>
		/// Free text stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AveryResponseData", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AveryResponseData
		{
			get
			{
				return this._AveryResponseData;
			}
			set
			{
				if ((this._AveryResponseData != value))
				{
					this.SendPropertyChanging();
					this._AveryResponseData = value;
					this.SendPropertyChanged("AveryResponseData");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called by every setter and child callback before anything changes. It raises nothing
		/// when no handler is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write, with the property name passed by the setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an item is added to WeighbridgeJobItems. It announces a change on this job
		/// first, then points the item at this job through the item's own WeighbridgeJob property.
		/// </summary>
		private void attach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJob = this;
		}
		
		/// <summary>
		/// Runs when an item is removed from the set. It announces the change, then clears the
		/// item's WeighbridgeJob reference.
		/// </summary>
		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJob = null;
		}
		
		/// <summary>
		/// Runs when a payment is added to Payments, pointing its WeighbridgeJob at this job after
		/// raising PropertyChanging here.
		/// </summary>
		private void attach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJob = this;
		}
		
		/// <summary>
		/// Runs when a payment is removed from Payments, clearing its WeighbridgeJob reference.
		/// </summary>
		private void detach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJob = null;
		}
	}
}
