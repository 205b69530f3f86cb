/*
 * Maps a dbo.SolderiaJob row: a job with an address block, site contact details, prices, status
 * flags with their times, notes and references, and links to Outlet, EWCCode, Product, SicCode,
 * SkipJob and SkipOrder. Each column setter compares the values, raises PropertyChanging, writes
 * the field and raises PropertyChanged. Keys backed by an EntityRef cannot be written once their
 * reference is loaded or assigned; reference setters copy the related Id instead. The Outlet and
 * EWCCode setters also update the other side, while the other four update only this job. AccountId
 * and WasteTypeId are plain columns without that guard.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SolderiaJob")]
	public partial class SolderiaJob : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// This is shared by every instance and every setter. With an empty name, listeners can
		/// tell only that this job is about to change, not which column.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// This is paired with _OutletId: the Outlet setter writes both, and the OutletId setter
		/// refuses to write the key alone once this holds an entity.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _EWCCodeId;
		
		/// <summary>
		/// This is paired with _EWCCodeId in the same way, and its setter also maintains the code's
		/// single SolderiaJob reference.
		/// </summary>
		private EntityRef<EWCCode> _EWCCode;
		
		private bool _Accepted;
		
		private string _AcceptedBy;
		
		private System.Nullable<System.DateTime> _AcceptedTime;
		
		private System.Nullable<int> _AccountId;
		
		private string _Address1;
		
		private string _Address2;
		
		private string _Address3;
		
		private string _Address4;
		
		private string _AddressName;
		
		private System.Nullable<System.DateTime> _AssignedTime;
		
		private bool _AssignedTimeReceived;
		
		private string _BookingRef;
		
		private System.Nullable<System.DateTime> _CompleteMessageLastSentTime;
		
		private System.Nullable<System.DateTime> _CompleteTime;
		
		private string _ContractNo;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _CustomerOrderNo;
		
		private System.Nullable<System.DateTime> _Date;
		
		private bool _Deleted;
		
		private System.Nullable<decimal> _DeliveryPrice;
		
		private string _ETA;
		
		private string _EWCCodeFromSolderia;
		
		private System.Nullable<System.DateTime> _EnRouteTime;
		
		private bool _EnRouteTimeReceived;
		
		private string _ExternaRef1;
		
		private string _ExternaRef2;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _LastUpdatedByAPI;
		
		private System.Nullable<System.DateTime> _MobileCompleteTime;
		
		private bool _MobileCompleteTimeReceived;
		
		private string _MovementCode;
		
		private string _MovementItem;
		
		private string _Notes;
		
		private System.Nullable<System.DateTime> _OrderDate;
		
		private string _OrderedBy;
		
		private string _Postcode;
		
		private string _PrivateNotes;
		
		private System.Nullable<int> _ProductId;
		
		private string _QueryMessage;
		
		private bool _Rejected;
		
		private string _RejectedBy;
		
		private string _RejectedReason;
		
		private System.Nullable<System.DateTime> _RejectedTime;
		
		private string _ShortNotes;
		
		private string _SicCodeDescription;
		
		private System.Nullable<int> _SicCodeId;
		
		private string _SiteContact;
		
		private string _SiteContactEmail;
		
		private string _SiteContactPhone;
		
		/// <summary>
		/// This key is long and maps to BigInt, unlike the int keys above; SkipOrderId below is the
		/// same.
		/// </summary>
		private System.Nullable<long> _SkipJobId;
		
		private System.Nullable<long> _SkipOrderId;
		
		private System.Nullable<decimal> _Surcharge;
		
		private System.Nullable<decimal> _SurchargeAmountOver;
		
		private string _ThirdPartyProduct;
		
		private string _ThirdPartyWasteType;
		
		private System.Nullable<int> _WasteTypeId;
		
		private EntityRef<Product> _Product;
		
		private EntityRef<SicCode> _SicCode;
		
		private EntityRef<SkipJob> _SkipJob;
		
		private bool _CompleteTimeReceived;
		
		private bool _InQuery;
		
		private EntityRef<SkipOrder> _SkipOrder;
		
		/// <summary>
		/// All six references start empty with no loader. On a new job every id setter is open
		/// until its reference is assigned, and reading a reference returns null.
		/// </summary>
		public SolderiaJob()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Product = default(EntityRef<Product>);
			this._SicCode = default(EntityRef<SicCode>);
			this._SkipJob = default(EntityRef<SkipJob>);
			this._SkipOrder = default(EntityRef<SkipOrder>);
		}
		
		/// <summary>
		/// The database identity is read back by AutoSync.OnInsert on insert. It is 0 until then,
		/// and copies taken before insert stay 0.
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
				// Equal values return early, so no event fires and the job is not reported as
				// changed.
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
					// Once Outlet holds an entity, writing the id alone would disagree with it and
					// with that outlet's SolderiaJobs, so this throws
					// ForeignKeyReferenceAlreadyHasValueException.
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
					// The same rule applies to EWCCode: after the code entity is loaded or
					// assigned, change the link through EWCCode so the code's SolderiaJob
					// reference stays consistent with EWCCodeId.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SolderiaJob", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				// On a reference that has a loader, reading Entity loads the current outlet first,
				// so the old outlet's collection is updated even if it was never read before.
				Outlet previousValue = this._Outlet.Entity;
				// This also runs when both values are null on an untouched reference. That
				// assignment marks the reference as assigned and fixes OutletId at null, after
				// which OutletId changes only through this setter.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so any callback assigning Outlet
						// back to null finds it already null and stops at the check above.
						this._Outlet.Entity = null;
						previousValue.SolderiaJobs.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Adding happens after the reference is set, so a callback assigning this
						// same outlet returns at once. OutletId then takes the outlet's Id; an
						// outlet with Id 9 gives OutletId 9.
						value.SolderiaJobs.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// Null leaves the job with no outlet, and OutletId is saved as NULL.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_SolderiaJob", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				// The gate is the same as for Outlet: a new value, or a first assignment on an
				// untouched reference, including null.
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._EWCCode.Entity = null;
						// The link is one to one: the old code's single SolderiaJob reference is
						// cleared, so that code no longer points at this job.
						previousValue.SolderiaJob = null;
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						// The new code's SolderiaJob is pointed at this job, replacing whatever it
						// held. Only then is its Id copied into EWCCodeId.
						value.SolderiaJob = this;
						this._EWCCodeId = value.Id;
					}
					else
					{
						// Null clears EWCCodeId, leaving the job with no linked code.
						this._EWCCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		/// <summary>
		/// This is Bit NOT NULL, so a new job starts false. AcceptedBy and AcceptedTime are
		/// separate columns and are not set by this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Accepted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Accepted
		{
			get
			{
				return this._Accepted;
			}
			set
			{
				if ((this._Accepted != value))
				{
					this.SendPropertyChanging();
					this._Accepted = value;
					this.SendPropertyChanged("Accepted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AcceptedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AcceptedBy
		{
			get
			{
				return this._AcceptedBy;
			}
			set
			{
				if ((this._AcceptedBy != value))
				{
					this.SendPropertyChanging();
					this._AcceptedBy = value;
					this.SendPropertyChanged("AcceptedBy");
				}
			}
		}
		
		/// <summary>
		/// This is independent of Accepted: writing either one leaves the other unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AcceptedTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> AcceptedTime
		{
			get
			{
				return this._AcceptedTime;
			}
			set
			{
				if ((this._AcceptedTime != value))
				{
					this.SendPropertyChanging();
					this._AcceptedTime = value;
					this.SendPropertyChanged("AcceptedTime");
				}
			}
		}
		
		/// <summary>
		/// This is a plain nullable column with no EntityRef, so it has no
		/// ForeignKeyReferenceAlreadyHasValueException guard and can be written at any time.
		/// </summary>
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
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// The address is stored as four free lines plus AddressName and Postcode, each
		/// NVarChar(MAX), with no length or format check here.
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
				// String != compares contents, so replacing a value with an equal string raises
				// nothing, but null and an empty string count as different.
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
		
		/// <summary>
		/// This is nullable and paired by name only with AssignedTimeReceived, a separate NOT NULL
		/// flag that this setter does not change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AssignedTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> AssignedTime
		{
			get
			{
				return this._AssignedTime;
			}
			set
			{
				if ((this._AssignedTime != value))
				{
					this.SendPropertyChanging();
					this._AssignedTime = value;
					this.SendPropertyChanged("AssignedTime");
				}
			}
		}
		
		/// <summary>
		/// The flag defaults to false on a new job. The same flag-beside-time layout repeats for
		/// EnRoute, MobileComplete and Complete.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AssignedTimeReceived", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AssignedTimeReceived
		{
			get
			{
				return this._AssignedTimeReceived;
			}
			set
			{
				if ((this._AssignedTimeReceived != value))
				{
					this.SendPropertyChanging();
					this._AssignedTimeReceived = value;
					this.SendPropertyChanged("AssignedTimeReceived");
				}
			}
		}
		
		/// <summary>
		/// This is stored as given; no other column or reference is derived from it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BookingRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BookingRef
		{
			get
			{
				return this._BookingRef;
			}
			set
			{
				if ((this._BookingRef != value))
				{
					this.SendPropertyChanging();
					this._BookingRef = value;
					this.SendPropertyChanged("BookingRef");
				}
			}
		}
		
		/// <summary>
		/// The value is null until a caller writes a time; the class never sets it on its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompleteMessageLastSentTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CompleteMessageLastSentTime
		{
			get
			{
				return this._CompleteMessageLastSentTime;
			}
			set
			{
				if ((this._CompleteMessageLastSentTime != value))
				{
					this.SendPropertyChanging();
					this._CompleteMessageLastSentTime = value;
					this.SendPropertyChanged("CompleteMessageLastSentTime");
				}
			}
		}
		
		/// <summary>
		/// This is kept separately from MobileCompleteTime, and each has its own Received flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompleteTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> CompleteTime
		{
			get
			{
				return this._CompleteTime;
			}
			set
			{
				if ((this._CompleteTime != value))
				{
					this.SendPropertyChanging();
					this._CompleteTime = value;
					this.SendPropertyChanged("CompleteTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContractNo
		{
			get
			{
				return this._ContractNo;
			}
			set
			{
				if ((this._ContractNo != value))
				{
					this.SendPropertyChanging();
					this._ContractNo = value;
					this.SendPropertyChanged("ContractNo");
				}
			}
		}
		
		/// <summary>
		/// Created is nullable, so an unset creation time is stored as NULL rather than a default
		/// date.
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
		/// CustomerOrderNo and ContractNo are text, so leading zeros and letters are kept exactly
		/// as assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderNo
		{
			get
			{
				return this._CustomerOrderNo;
			}
			set
			{
				if ((this._CustomerOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderNo = value;
					this.SendPropertyChanged("CustomerOrderNo");
				}
			}
		}
		
		/// <summary>
		/// Date is a column distinct from OrderDate, and writing one does not touch the other.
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
		/// Setting this changes only this column; it does not remove the row or clear any of the
		/// six references.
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
		/// Decimal(18,2) holds up to 18 digits with 2 after the point. Null means no price, which
		/// differs from 0.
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
				// The lifted decimal != ignores trailing zeros, so changing 10.0 to 10.00 raises
				// no events.
				if ((this._DeliveryPrice != value))
				{
					this.SendPropertyChanging();
					this._DeliveryPrice = value;
					this.SendPropertyChanged("DeliveryPrice");
				}
			}
		}
		
		/// <summary>
		/// ETA is stored as text, not a DateTime, so no parsing or range check happens here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ETA", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ETA
		{
			get
			{
				return this._ETA;
			}
			set
			{
				if ((this._ETA != value))
				{
					this.SendPropertyChanging();
					this._ETA = value;
					this.SendPropertyChanged("ETA");
				}
			}
		}
		
		/// <summary>
		/// This text column is separate from EWCCodeId; writing it does not touch EWCCodeId or
		/// EWCCode.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeFromSolderia", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EWCCodeFromSolderia
		{
			get
			{
				return this._EWCCodeFromSolderia;
			}
			set
			{
				if ((this._EWCCodeFromSolderia != value))
				{
					this.SendPropertyChanging();
					this._EWCCodeFromSolderia = value;
					this.SendPropertyChanged("EWCCodeFromSolderia");
				}
			}
		}
		
		/// <summary>
		/// The nullable time sits beside EnRouteTimeReceived, and the two are written
		/// independently.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnRouteTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EnRouteTime
		{
			get
			{
				return this._EnRouteTime;
			}
			set
			{
				if ((this._EnRouteTime != value))
				{
					this.SendPropertyChanging();
					this._EnRouteTime = value;
					this.SendPropertyChanged("EnRouteTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnRouteTimeReceived", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EnRouteTimeReceived
		{
			get
			{
				return this._EnRouteTimeReceived;
			}
			set
			{
				if ((this._EnRouteTimeReceived != value))
				{
					this.SendPropertyChanging();
					this._EnRouteTimeReceived = value;
					this.SendPropertyChanged("EnRouteTimeReceived");
				}
			}
		}
		
		/// <summary>
		/// No Name is given in the ColumnAttribute, so the column name is taken from the property
		/// name. Renaming ExternaRef1 or ExternaRef2 would point them at different columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternaRef1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternaRef1
		{
			get
			{
				return this._ExternaRef1;
			}
			set
			{
				if ((this._ExternaRef1 != value))
				{
					this.SendPropertyChanging();
					this._ExternaRef1 = value;
					this.SendPropertyChanged("ExternaRef1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternaRef2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternaRef2
		{
			get
			{
				return this._ExternaRef2;
			}
			set
			{
				if ((this._ExternaRef2 != value))
				{
					this.SendPropertyChanging();
					this._ExternaRef2 = value;
					this.SendPropertyChanged("ExternaRef2");
				}
			}
		}
		
		/// <summary>
		/// This is nullable here, and no setter in this class refreshes it when other columns
		/// change.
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
		/// This is a separate timestamp from LastModified; neither setter updates the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdatedByAPI", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastUpdatedByAPI
		{
			get
			{
				return this._LastUpdatedByAPI;
			}
			set
			{
				if ((this._LastUpdatedByAPI != value))
				{
					this.SendPropertyChanging();
					this._LastUpdatedByAPI = value;
					this.SendPropertyChanged("LastUpdatedByAPI");
				}
			}
		}
		
		/// <summary>
		/// This is distinct from CompleteTime, with its own MobileCompleteTimeReceived flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileCompleteTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MobileCompleteTime
		{
			get
			{
				return this._MobileCompleteTime;
			}
			set
			{
				if ((this._MobileCompleteTime != value))
				{
					this.SendPropertyChanging();
					this._MobileCompleteTime = value;
					this.SendPropertyChanged("MobileCompleteTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileCompleteTimeReceived", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MobileCompleteTimeReceived
		{
			get
			{
				return this._MobileCompleteTimeReceived;
			}
			set
			{
				if ((this._MobileCompleteTimeReceived != value))
				{
					this.SendPropertyChanging();
					this._MobileCompleteTimeReceived = value;
					this.SendPropertyChanged("MobileCompleteTimeReceived");
				}
			}
		}
		
		/// <summary>
		/// MovementCode and MovementItem are two independent text columns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MovementCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MovementCode
		{
			get
			{
				return this._MovementCode;
			}
			set
			{
				if ((this._MovementCode != value))
				{
					this.SendPropertyChanging();
					this._MovementCode = value;
					this.SendPropertyChanged("MovementCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MovementItem", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MovementItem
		{
			get
			{
				return this._MovementItem;
			}
			set
			{
				if ((this._MovementItem != value))
				{
					this.SendPropertyChanging();
					this._MovementItem = value;
					this.SendPropertyChanged("MovementItem");
				}
			}
		}
		
		/// <summary>
		/// Notes, PrivateNotes and ShortNotes are three independent text columns; writing one
		/// leaves the others as they are.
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
		/// The nullable time is null on a new job.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> OrderDate
		{
			get
			{
				return this._OrderDate;
			}
			set
			{
				if ((this._OrderDate != value))
				{
					this.SendPropertyChanging();
					this._OrderDate = value;
					this.SendPropertyChanged("OrderDate");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PrivateNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PrivateNotes
		{
			get
			{
				return this._PrivateNotes;
			}
			set
			{
				if ((this._PrivateNotes != value))
				{
					this.SendPropertyChanging();
					this._PrivateNotes = value;
					this.SendPropertyChanged("PrivateNotes");
				}
			}
		}
		
		/// <summary>
		/// ProductId is int while the text column ThirdPartyProduct is kept apart; the two are not
		/// linked by this class.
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
					// Once Product holds an entity, the key can only change through the Product
					// property, so this throws ForeignKeyReferenceAlreadyHasValueException.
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
		/// This is independent of InQuery; setting the text does not set the flag.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QueryMessage", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string QueryMessage
		{
			get
			{
				return this._QueryMessage;
			}
			set
			{
				if ((this._QueryMessage != value))
				{
					this.SendPropertyChanging();
					this._QueryMessage = value;
					this.SendPropertyChanged("QueryMessage");
				}
			}
		}
		
		/// <summary>
		/// Rejected and Accepted are separate bits, each with its own By and Time columns, and
		/// setting one leaves the other as it is.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Rejected", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Rejected
		{
			get
			{
				return this._Rejected;
			}
			set
			{
				if ((this._Rejected != value))
				{
					this.SendPropertyChanging();
					this._Rejected = value;
					this.SendPropertyChanged("Rejected");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RejectedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RejectedBy
		{
			get
			{
				return this._RejectedBy;
			}
			set
			{
				if ((this._RejectedBy != value))
				{
					this.SendPropertyChanging();
					this._RejectedBy = value;
					this.SendPropertyChanged("RejectedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RejectedReason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RejectedReason
		{
			get
			{
				return this._RejectedReason;
			}
			set
			{
				if ((this._RejectedReason != value))
				{
					this.SendPropertyChanging();
					this._RejectedReason = value;
					this.SendPropertyChanged("RejectedReason");
				}
			}
		}
		
		/// <summary>
		/// The nullable time is not filled by the Rejected setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RejectedTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> RejectedTime
		{
			get
			{
				return this._RejectedTime;
			}
			set
			{
				if ((this._RejectedTime != value))
				{
					this.SendPropertyChanging();
					this._RejectedTime = value;
					this.SendPropertyChanged("RejectedTime");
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
		/// This text is kept beside SicCodeId, and assigning SicCode does not fill it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SicCodeDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SicCodeDescription
		{
			get
			{
				return this._SicCodeDescription;
			}
			set
			{
				if ((this._SicCodeDescription != value))
				{
					this.SendPropertyChanging();
					this._SicCodeDescription = value;
					this.SendPropertyChanged("SicCodeDescription");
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
					// The guard is the same as for the other keys: after SicCode is loaded or
					// assigned, change the link through SicCode.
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
		/// SiteContact, SiteContactEmail and SiteContactPhone are free text with no format check
		/// here.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactEmail", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteContactEmail
		{
			get
			{
				return this._SiteContactEmail;
			}
			set
			{
				if ((this._SiteContactEmail != value))
				{
					this.SendPropertyChanging();
					this._SiteContactEmail = value;
					this.SendPropertyChanged("SiteContactEmail");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContactPhone", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteContactPhone
		{
			get
			{
				return this._SiteContactPhone;
			}
			set
			{
				if ((this._SiteContactPhone != value))
				{
					this.SendPropertyChanging();
					this._SiteContactPhone = value;
					this.SendPropertyChanged("SiteContactPhone");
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
				if ((this._SkipJobId != value))
				{
					// A long key has the same guard as the int keys; change it through SkipJob
					// once that reference holds an entity.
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
					// This key is also rejected once SkipOrder holds an entity, keeping
					// SkipOrderId equal to the referenced order's Id.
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
		/// Surcharge and SurchargeAmountOver are both Decimal(18,2); this class only stores them
		/// and computes nothing from them.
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
		
		/// <summary>
		/// This text column sits alongside ProductId, and the two are not linked here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyProduct", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyProduct
		{
			get
			{
				return this._ThirdPartyProduct;
			}
			set
			{
				if ((this._ThirdPartyProduct != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyProduct = value;
					this.SendPropertyChanged("ThirdPartyProduct");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ThirdPartyWasteType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ThirdPartyWasteType
		{
			get
			{
				return this._ThirdPartyWasteType;
			}
			set
			{
				if ((this._ThirdPartyWasteType != value))
				{
					this.SendPropertyChanging();
					this._ThirdPartyWasteType = value;
					this.SendPropertyChanged("ThirdPartyWasteType");
				}
			}
		}
		
		/// <summary>
		/// This is a plain column like AccountId, with no reference and no guard, so it can be
		/// written at any time.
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
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SolderiaJob", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				// Unlike Outlet, only this side changes: no collection on Product is updated, and
				// ProductId follows the new value.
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
						// For example, a Product with Id 14 sets ProductId to 14, copied at this
						// moment.
						this._ProductId = value.Id;
					}
					else
					{
						// Null clears ProductId, so the job is saved with no product.
						this._ProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SicCode_SolderiaJob", Storage="_SicCode", ThisKey="SicCodeId", OtherKey="Id", IsForeignKey=true)]
		public SicCode SicCode
		{
			get
			{
				return this._SicCode.Entity;
			}
			set
			{
				// As with Product, only this job and SicCodeId change; nothing on SicCode is
				// updated.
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
						// SicCodeId takes the code's Id; SicCodeDescription is left as it was.
						this._SicCodeId = value.Id;
					}
					else
					{
						this._SicCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("SicCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_SolderiaJob", Storage="_SkipJob", ThisKey="SkipJobId", OtherKey="Id", IsForeignKey=true)]
		public SkipJob SkipJob
		{
			get
			{
				return this._SkipJob.Entity;
			}
			set
			{
				// The gate is the same as for the other references; setting SkipJob also updates
				// SkipJobId.
				SkipJob previousValue = this._SkipJob.Entity;
				if (((previousValue != value) 
							|| (this._SkipJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipJob.Entity = null;
					}
					this._SkipJob.Entity = value;
					if ((value != null))
					{
						// The key is long, so a SkipJob with Id 300 gives SkipJobId 300.
						this._SkipJobId = value.Id;
					}
					else
					{
						// Null leaves SkipJobId without a value, saved as NULL in the BigInt
						// column.
						this._SkipJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipJob");
				}
			}
		}
		
		/// <summary>
		/// This is declared after the references but behaves like the other Received flags: NOT
		/// NULL and false on a new job.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompleteTimeReceived", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CompleteTimeReceived
		{
			get
			{
				return this._CompleteTimeReceived;
			}
			set
			{
				if ((this._CompleteTimeReceived != value))
				{
					this.SendPropertyChanging();
					this._CompleteTimeReceived = value;
					this.SendPropertyChanged("CompleteTimeReceived");
				}
			}
		}
		
		/// <summary>
		/// This is a NOT NULL bit that starts false; writing QueryMessage does not change it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InQuery", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool InQuery
		{
			get
			{
				return this._InQuery;
			}
			set
			{
				if ((this._InQuery != value))
				{
					this.SendPropertyChanging();
					this._InQuery = value;
					this.SendPropertyChanged("InQuery");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SolderiaJob", Storage="_SkipOrder", ThisKey="SkipOrderId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrder SkipOrder
		{
			get
			{
				return this._SkipOrder.Entity;
			}
			set
			{
				// Only this side is updated, in the same way as SkipJob.
				SkipOrder previousValue = this._SkipOrder.Entity;
				if (((previousValue != value) 
							|| (this._SkipOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipOrder.Entity = null;
					}
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						// SkipOrderId takes the order's Id, copied at this moment.
						this._SkipOrderId = value.Id;
					}
					else
					{
						// Null leaves SkipOrderId empty.
						this._SkipOrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The method is virtual so a derived class can hook it. Every setter calls it before
		/// writing, which lets a change tracker take its snapshot first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object carrying the property name is allocated on each call.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
