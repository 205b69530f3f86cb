/*
 * Maps one row of the dbo.Collection table onto an object that LINQ to SQL can query, track and
 * write back. Each column property stores into a private field and, only when the value really
 * changes, raises PropertyChanging before the write and PropertyChanged after it, which is how an
 * attached DataContext notices edits. Each foreign key is a nullable id column paired with an
 * EntityRef: the object-side setter rewrites the id, and most id-side setters throw once the
 * object is loaded or assigned. Three EntitySets hold child rows, and their callbacks point each
 * added child back at this row.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Collection")]
	public partial class Collection : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One args object shared by every instance and every change notice. Its property name is
		/// empty, so PropertyChanging listeners learn only that some property of this row is about
		/// to change, not which one, and no allocation happens per change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key backing field. On a new object it holds whatever was last assigned until an
		/// insert syncs the database-generated identity back into it.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// Child PaymentBreakdown rows whose CollectionId matches this row's Id. Built once in the
		/// constructor and never replaced; the public setter refills it through Assign.
		/// </summary>
		private EntitySet<PaymentBreakdown> _PaymentBreakdowns;
		
		private System.Nullable<int> _EWCCodeId;
		
		/// <summary>
		/// Holds the loaded or assigned EWCCode. Its HasLoadedOrAssignedValue flag is what locks
		/// EWCCodeId against direct edits once the related object is in play.
		/// </summary>
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<int> _DriverId;
		
		private EntityRef<Driver> _Driver;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<int> _ExceptionTypeId;
		
		private EntityRef<ExceptionType> _ExceptionType;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		/// <summary>
		/// Child BinLift rows keyed on CollectionId equal to this Id. Like the other two sets, it
		/// is created in the constructor with attach and detach callbacks.
		/// </summary>
		private EntitySet<BinLift> _BinLifts;
		
		private System.Nullable<int> _JobId;
		
		private bool _MobileOneOff;
		
		private System.Nullable<int> _AccountId;
		
		private EntityRef<Account> _Account;
		
		private System.Nullable<int> _ActionEventId;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private bool _Assisted;
		
		private string _AssociatedTicketNo;
		
		private System.Nullable<int> _BinId;
		
		private EntityRef<Bin> _Bin;
		
		private bool _Collected;
		
		/// <summary>
		/// Child CollectionPrice rows, the third one-to-many set on this row, wired to
		/// attach_CollectionPrices and detach_CollectionPrices.
		/// </summary>
		private EntitySet<CollectionPrice> _CollectionPrices;
		
		private bool _Completed;
		
		/// <summary>
		/// _CompletedCollection and the _CompletedCollectionId key below form one pair; the
		/// CompletedCollection setter always writes both together.
		/// </summary>
		private EntityRef<CompletedCollection> _CompletedCollection;
		
		private System.Nullable<int> _CompletedCollectionId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _CustomerOrderNo;
		
		/// <summary>
		/// Signature bytes, as is DriverSignature below. The setter compares arrays by reference,
		/// so only assigning a different array counts as a change.
		/// </summary>
		private byte[] _CustomerSignature;
		
		private bool _Deleted;
		
		private byte[] _DriverSignature;
		
		private string _ExceptionText;
		
		private System.Nullable<int> _FleetObserverId;
		
		private System.Nullable<decimal> _GrossWeight;
		
		private Guid _Guid;
		
		private bool _HasImage;
		
		private bool _Highlight;
		
		private bool _IsGroupSummaryRecord;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Latitude and Longitude both map to Decimal(18,2), so the database keeps two decimal
		/// places for each coordinate.
		/// </summary>
		private System.Nullable<decimal> _Latitude;
		
		private string _Lifter;
		
		private System.Nullable<decimal> _Longitude;
		
		private string _MobileCustomerSignedName;
		
		private string _MobileDriverFeedback;
		
		private string _MobileReceived;
		
		/// <summary>
		/// Several mobile-side times, this one among them, are kept as free text rather than
		/// DateTime; nothing in this class parses or checks their format.
		/// </summary>
		private string _MobileTimeCancelled;
		
		private System.Nullable<System.DateTime> _MobileTimeComplete;
		
		private string _MobileTimeJobSelected;
		
		private System.Nullable<System.DateTime> _MobileTimeOnSite;
		
		private string _MobileTimeTicketPrinted;
		
		private string _MobileWasteException;
		
		private System.Nullable<decimal> _NetWeight;
		
		private string _Notes;
		
		private bool _OnStop;
		
		private bool _OneOff;
		
		private System.Nullable<int> _Order;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		private System.Nullable<int> _Qty;
		
		private System.Nullable<int> _QtyRequested;
		
		private string _RFID;
		
		private string _RawData;
		
		private string _RecycleBankActivated;
		
		private string _RecycleBankAvailable;
		
		private System.Nullable<System.DateTime> _RequestedDate;
		
		private System.Nullable<int> _RoundId;
		
		private EntityRef<Round> _Round;
		
		private System.Nullable<int> _RoundLegId;
		
		private EntityRef<RoundLeg> _RoundLeg;
		
		private bool _Scheduled;
		
		private string _SealNo;
		
		private string _SequenceNumber;
		
		private System.Nullable<int> _Status;
		
		private string _StatusButtons;
		
		private string _StreetName;
		
		private System.Nullable<decimal> _TareWeight;
		
		private System.Nullable<int> _TimeSlotId;
		
		private EntityRef<TimeSlot> _TimeSlot;
		
		private System.Nullable<System.DateTime> _Timestamp;
		
		private System.Nullable<int> _TradeContractItemId;
		
		private EntityRef<TradeContractItem> _TradeContractItem;
		
		private string _TransferNotes;
		
		private System.Nullable<System.DateTime> _Transferred;
		
		private bool _UpToDateInCobra;
		
		private System.Nullable<int> _WasteTypeId;
		
		/// <summary>
		/// Sets up the three child sets with their callbacks and leaves every EntityRef empty. A
		/// new object therefore has no loaded or assigned related rows, and every guarded id
		/// property may be set directly until an association property is used.
		/// </summary>
		public Collection()
		{
			// Adding a child to this set calls attach_PaymentBreakdowns and removing one calls
			// detach_PaymentBreakdowns, so the child's back reference follows set membership.
			this._PaymentBreakdowns = new EntitySet<PaymentBreakdown>(new Action<PaymentBreakdown>(this.attach_PaymentBreakdowns), new Action<PaymentBreakdown>(this.detach_PaymentBreakdowns));
			// A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false
			// until something is loaded or assigned into it.
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Driver = default(EntityRef<Driver>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._ExceptionType = default(EntityRef<ExceptionType>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._BinLifts = new EntitySet<BinLift>(new Action<BinLift>(this.attach_BinLifts), new Action<BinLift>(this.detach_BinLifts));
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._Bin = default(EntityRef<Bin>);
			this._CollectionPrices = new EntitySet<CollectionPrice>(new Action<CollectionPrice>(this.attach_CollectionPrices), new Action<CollectionPrice>(this.detach_CollectionPrices));
			this._Product = default(EntityRef<Product>);
			this._Round = default(EntityRef<Round>);
			this._RoundLeg = default(EntityRef<RoundLeg>);
			this._TimeSlot = default(EntityRef<TimeSlot>);
			this._CompletedCollection = default(EntityRef<CompletedCollection>);
			this._TradeContractItem = default(EntityRef<TradeContractItem>);
		}
		
		/// <summary>
		/// IsDbGenerated with AutoSync.OnInsert means the identity value is read back into _Id
		/// after insert. UpdateCheck.Never, used on every column here, leaves the column out of the
		/// optimistic concurrency check in generated UPDATE and DELETE statements.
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
				// An unchanged value skips both events, so reassigning the same Id sends no change
				// notices at all.
				if ((this._Id != value))
				{
					// PropertyChanging goes out before the field is written. An attached
					// DataContext uses this notice to copy the original values, so raising it
					// after the write would lose the old value.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Key side of the EWCCode association. It may be set directly only while _EWCCode has
		/// nothing loaded or assigned.
		/// </summary>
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
					// Once EWCCode has been read or set, changing the id alone would leave key and
					// object disagreeing, so this throws and EWCCode must be used instead.
					// Example: reading c.EWCCode on an attached row loads it, after which
					// c.EWCCodeId = 4 throws.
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
		
		/// <summary>
		/// DriverId follows the EWCCodeId rule: it is free to set until _Driver holds a loaded or
		/// assigned Driver, and after that only the Driver property may change it.
		/// </summary>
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
		
		/// <summary>
		/// VehicleId is guarded by _Vehicle in the same way: set it directly only before Vehicle
		/// has been read or assigned.
		/// </summary>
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
		
		/// <summary>
		/// ExceptionTypeId is locked by _ExceptionType once that reference holds a loaded or
		/// assigned value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExceptionTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExceptionTypeId
		{
			get
			{
				return this._ExceptionTypeId;
			}
			set
			{
				if ((this._ExceptionTypeId != value))
				{
					if (this._ExceptionType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ExceptionTypeId = value;
					this.SendPropertyChanged("ExceptionTypeId");
				}
			}
		}
		
		/// <summary>
		/// UnitOfSaleId is locked by _UnitOfSale once that reference holds a loaded or assigned
		/// value.
		/// </summary>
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
		
		/// <summary>
		/// JobId has no EntityRef beside it, so it is a plain nullable column with no guard and no
		/// related object kept in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> JobId
		{
			get
			{
				return this._JobId;
			}
			set
			{
				if ((this._JobId != value))
				{
					this.SendPropertyChanging();
					this._JobId = value;
					this.SendPropertyChanged("JobId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL column, so the bool maps straight across with no null case; a new object
		/// starts at false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileOneOff", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MobileOneOff
		{
			get
			{
				return this._MobileOneOff;
			}
			set
			{
				if ((this._MobileOneOff != value))
				{
					this.SendPropertyChanging();
					this._MobileOneOff = value;
					this.SendPropertyChanged("MobileOneOff");
				}
			}
		}
		
		/// <summary>
		/// AccountId is locked once _Account has a value; after that the Account setter is the path
		/// that changes it.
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
		/// Like JobId, ActionEventId is a plain nullable key with no association mapped in this
		/// class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActionEventId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ActionEventId
		{
			get
			{
				return this._ActionEventId;
			}
			set
			{
				if ((this._ActionEventId != value))
				{
					this.SendPropertyChanging();
					this._ActionEventId = value;
					this.SendPropertyChanged("ActionEventId");
				}
			}
		}
		
		/// <summary>
		/// AddressId is guarded by _Address and throws once an Address has been loaded or assigned.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Assisted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Assisted
		{
			get
			{
				return this._Assisted;
			}
			set
			{
				if ((this._Assisted != value))
				{
					this.SendPropertyChanging();
					this._Assisted = value;
					this.SendPropertyChanged("Assisted");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) text. The string != in the setter compares contents, so assigning an equal
		/// string raises no events, while null and an empty string count as different values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AssociatedTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AssociatedTicketNo
		{
			get
			{
				return this._AssociatedTicketNo;
			}
			set
			{
				if ((this._AssociatedTicketNo != value))
				{
					this.SendPropertyChanging();
					this._AssociatedTicketNo = value;
					this.SendPropertyChanged("AssociatedTicketNo");
				}
			}
		}
		
		/// <summary>
		/// BinId is guarded by _Bin and throws once a Bin has been loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BinId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BinId
		{
			get
			{
				return this._BinId;
			}
			set
			{
				if ((this._BinId != value))
				{
					if (this._Bin.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BinId = value;
					this.SendPropertyChanged("BinId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Collected", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Collected
		{
			get
			{
				return this._Collected;
			}
			set
			{
				if ((this._Collected != value))
				{
					this.SendPropertyChanging();
					this._Collected = value;
					this.SendPropertyChanged("Collected");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Completed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Completed
		{
			get
			{
				return this._Completed;
			}
			set
			{
				if ((this._Completed != value))
				{
					this.SendPropertyChanging();
					this._Completed = value;
					this.SendPropertyChanged("Completed");
				}
			}
		}
		
		/// <summary>
		/// Association to CompletedCollection through CompletedCollectionId. This setter updates
		/// only this row's reference and key; it does not touch any set on the CompletedCollection
		/// side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="CompletedCollection_Collection", Storage="_CompletedCollection", ThisKey="CompletedCollectionId", OtherKey="Id", IsForeignKey=true)]
		public CompletedCollection CompletedCollection
		{
			get
			{
				return this._CompletedCollection.Entity;
			}
			set
			{
				CompletedCollection previousValue = this._CompletedCollection.Entity;
				// Runs when the object differs or when nothing has been loaded or assigned yet.
				// Example: a detached row with CompletedCollectionId = 9, given null, finds
				// previousValue null and equal to value, but the flag is false, so it enters and
				// clears the id.
				if (((previousValue != value) 
							|| (this._CompletedCollection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._CompletedCollection.Entity = null;
					}
					this._CompletedCollection.Entity = value;
					if ((value != null))
					{
						// The key is taken from value.Id at the moment of assignment; later
						// changes to that object's Id are not copied back here by this code.
						this._CompletedCollectionId = value.Id;
					}
					else
					{
						this._CompletedCollectionId = default(Nullable<int>);
					}
					this.SendPropertyChanged("CompletedCollection");
				}
			}
		}
		
		/// <summary>
		/// Key side of CompletedCollection. This setter changes only the key, with no
		/// HasLoadedOrAssignedValue check, and _CompletedCollection keeps whatever object it
		/// already holds.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompletedCollectionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompletedCollectionId
		{
			get
			{
				return this._CompletedCollectionId;
			}
			set
			{
				if ((this._CompletedCollectionId != value))
				{
					this.SendPropertyChanging();
					this._CompletedCollectionId = value;
					this.SendPropertyChanged("CompletedCollectionId");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime mapped to SQL DateTime, with null stored as NULL. Null to a value, or
		/// one time to another, counts as a change.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerSignature", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] CustomerSignature
		{
			get
			{
				return this._CustomerSignature;
			}
			set
			{
				// Reference comparison: assigning a new array with the same bytes raises events,
				// while editing the current array in place raises none, so assign a fresh array to
				// record a change.
				if ((this._CustomerSignature != value))
				{
					this.SendPropertyChanging();
					this._CustomerSignature = value;
					this.SendPropertyChanged("CustomerSignature");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag. No code in this class acts on it; rows with it set load and save like
		/// any other.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExceptionText", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExceptionText
		{
			get
			{
				return this._ExceptionText;
			}
			set
			{
				if ((this._ExceptionText != value))
				{
					this.SendPropertyChanging();
					this._ExceptionText = value;
					this.SendPropertyChanged("ExceptionText");
				}
			}
		}
		
		/// <summary>
		/// FleetObserverId is a plain nullable int with no association mapped here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FleetObserverId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> FleetObserverId
		{
			get
			{
				return this._FleetObserverId;
			}
			set
			{
				if ((this._FleetObserverId != value))
				{
					this.SendPropertyChanging();
					this._FleetObserverId = value;
					this.SendPropertyChanged("FleetObserverId");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), as are the other weight columns, so the database keeps two decimal
		/// places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> GrossWeight
		{
			get
			{
				return this._GrossWeight;
			}
			set
			{
				// Lifted != on decimal?: 5.00 and 5.0 compare equal, so swapping one for the other
				// raises nothing, while null against any number counts as different.
				if ((this._GrossWeight != value))
				{
					this.SendPropertyChanging();
					this._GrossWeight = value;
					this.SendPropertyChanged("GrossWeight");
				}
			}
		}
		
		/// <summary>
		/// UniqueIdentifier NOT NULL column. Nothing in this class generates a value for it, so
		/// callers must assign one if each row needs its own.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Guid", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public Guid Guid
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HasImage", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HasImage
		{
			get
			{
				return this._HasImage;
			}
			set
			{
				if ((this._HasImage != value))
				{
					this.SendPropertyChanging();
					this._HasImage = value;
					this.SendPropertyChanged("HasImage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Highlight", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Highlight
		{
			get
			{
				return this._Highlight;
			}
			set
			{
				if ((this._Highlight != value))
				{
					this.SendPropertyChanging();
					this._Highlight = value;
					this.SendPropertyChanged("Highlight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsGroupSummaryRecord", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsGroupSummaryRecord
		{
			get
			{
				return this._IsGroupSummaryRecord;
			}
			set
			{
				if ((this._IsGroupSummaryRecord != value))
				{
					this.SendPropertyChanging();
					this._IsGroupSummaryRecord = value;
					this.SendPropertyChanged("IsGroupSummaryRecord");
				}
			}
		}
		
		/// <summary>
		/// No setter in this class stamps LastModified or LastModifiedBy; they change only when a
		/// caller assigns them.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Lifter", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Lifter
		{
			get
			{
				return this._Lifter;
			}
			set
			{
				if ((this._Lifter != value))
				{
					this.SendPropertyChanging();
					this._Lifter = value;
					this.SendPropertyChanged("Lifter");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileCustomerSignedName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileCustomerSignedName
		{
			get
			{
				return this._MobileCustomerSignedName;
			}
			set
			{
				if ((this._MobileCustomerSignedName != value))
				{
					this.SendPropertyChanging();
					this._MobileCustomerSignedName = value;
					this.SendPropertyChanged("MobileCustomerSignedName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileDriverFeedback", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileDriverFeedback
		{
			get
			{
				return this._MobileDriverFeedback;
			}
			set
			{
				if ((this._MobileDriverFeedback != value))
				{
					this.SendPropertyChanging();
					this._MobileDriverFeedback = value;
					this.SendPropertyChanged("MobileDriverFeedback");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileReceived", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileReceived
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
		/// Stored as text, while MobileTimeComplete and MobileTimeOnSite are DateTime columns; this
		/// setter only compares strings.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileTimeCancelled", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileTimeCancelled
		{
			get
			{
				return this._MobileTimeCancelled;
			}
			set
			{
				if ((this._MobileTimeCancelled != value))
				{
					this.SendPropertyChanging();
					this._MobileTimeCancelled = value;
					this.SendPropertyChanged("MobileTimeCancelled");
				}
			}
		}
		
		/// <summary>
		/// Unlike the text-based mobile times, this one is a real nullable DateTime column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileTimeComplete", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MobileTimeComplete
		{
			get
			{
				return this._MobileTimeComplete;
			}
			set
			{
				if ((this._MobileTimeComplete != value))
				{
					this.SendPropertyChanging();
					this._MobileTimeComplete = value;
					this.SendPropertyChanged("MobileTimeComplete");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileTimeJobSelected", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileTimeJobSelected
		{
			get
			{
				return this._MobileTimeJobSelected;
			}
			set
			{
				if ((this._MobileTimeJobSelected != value))
				{
					this.SendPropertyChanging();
					this._MobileTimeJobSelected = value;
					this.SendPropertyChanged("MobileTimeJobSelected");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileTimeOnSite", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MobileTimeOnSite
		{
			get
			{
				return this._MobileTimeOnSite;
			}
			set
			{
				if ((this._MobileTimeOnSite != value))
				{
					this.SendPropertyChanging();
					this._MobileTimeOnSite = value;
					this.SendPropertyChanged("MobileTimeOnSite");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileTimeTicketPrinted", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileTimeTicketPrinted
		{
			get
			{
				return this._MobileTimeTicketPrinted;
			}
			set
			{
				if ((this._MobileTimeTicketPrinted != value))
				{
					this.SendPropertyChanging();
					this._MobileTimeTicketPrinted = value;
					this.SendPropertyChanged("MobileTimeTicketPrinted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileWasteException", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MobileWasteException
		{
			get
			{
				return this._MobileWasteException;
			}
			set
			{
				if ((this._MobileWasteException != value))
				{
					this.SendPropertyChanging();
					this._MobileWasteException = value;
					this.SendPropertyChanged("MobileWasteException");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> NetWeight
		{
			get
			{
				return this._NetWeight;
			}
			set
			{
				if ((this._NetWeight != value))
				{
					this.SendPropertyChanging();
					this._NetWeight = value;
					this.SendPropertyChanged("NetWeight");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OnStop", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OneOff", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool OneOff
		{
			get
			{
				return this._OneOff;
			}
			set
			{
				if ((this._OneOff != value))
				{
					this.SendPropertyChanging();
					this._OneOff = value;
					this.SendPropertyChanged("OneOff");
				}
			}
		}
		
		/// <summary>
		/// The attribute sets no Name, so LINQ to SQL takes the column name from the member name,
		/// Order.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Order", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				if ((this._Order != value))
				{
					this.SendPropertyChanging();
					this._Order = value;
					this.SendPropertyChanged("Order");
				}
			}
		}
		
		/// <summary>
		/// OutletId is a plain nullable int with no guard and no related object.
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
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		/// <summary>
		/// ProductId is guarded by _Product and throws once a Product has been loaded or assigned.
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
		/// Qty and QtyRequested are independent columns. Nothing here compares them or keeps one
		/// within the bounds of the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Qty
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
		/// Any int or null is accepted; there is no range check, so negative quantities are stored
		/// as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyRequested", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QtyRequested
		{
			get
			{
				return this._QtyRequested;
			}
			set
			{
				if ((this._QtyRequested != value))
				{
					this.SendPropertyChanging();
					this._QtyRequested = value;
					this.SendPropertyChanged("QtyRequested");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RFID", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RFID
		{
			get
			{
				return this._RFID;
			}
			set
			{
				if ((this._RFID != value))
				{
					this.SendPropertyChanging();
					this._RFID = value;
					this.SendPropertyChanged("RFID");
				}
			}
		}
		
		/// <summary>
		/// Free text stored as NVarChar(MAX); nothing in this class reads or splits it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RawData", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RawData
		{
			get
			{
				return this._RawData;
			}
			set
			{
				if ((this._RawData != value))
				{
					this.SendPropertyChanging();
					this._RawData = value;
					this.SendPropertyChanged("RawData");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecycleBankActivated", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RecycleBankActivated
		{
			get
			{
				return this._RecycleBankActivated;
			}
			set
			{
				if ((this._RecycleBankActivated != value))
				{
					this.SendPropertyChanging();
					this._RecycleBankActivated = value;
					this.SendPropertyChanged("RecycleBankActivated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecycleBankAvailable", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RecycleBankAvailable
		{
			get
			{
				return this._RecycleBankAvailable;
			}
			set
			{
				if ((this._RecycleBankAvailable != value))
				{
					this.SendPropertyChanging();
					this._RecycleBankAvailable = value;
					this.SendPropertyChanged("RecycleBankAvailable");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequestedDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> RequestedDate
		{
			get
			{
				return this._RequestedDate;
			}
			set
			{
				if ((this._RequestedDate != value))
				{
					this.SendPropertyChanging();
					this._RequestedDate = value;
					this.SendPropertyChanged("RequestedDate");
				}
			}
		}
		
		/// <summary>
		/// RoundId is guarded by _Round and throws once a Round has been loaded or assigned.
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
					if (this._Round.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundId = value;
					this.SendPropertyChanged("RoundId");
				}
			}
		}
		
		/// <summary>
		/// RoundLegId is guarded by _RoundLeg and throws once a RoundLeg has been loaded or
		/// assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundLegId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundLegId
		{
			get
			{
				return this._RoundLegId;
			}
			set
			{
				if ((this._RoundLegId != value))
				{
					if (this._RoundLeg.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundLegId = value;
					this.SendPropertyChanged("RoundLegId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Scheduled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Scheduled
		{
			get
			{
				return this._Scheduled;
			}
			set
			{
				if ((this._Scheduled != value))
				{
					this.SendPropertyChanging();
					this._Scheduled = value;
					this.SendPropertyChanged("Scheduled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SealNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SealNo
		{
			get
			{
				return this._SealNo;
			}
			set
			{
				if ((this._SealNo != value))
				{
					this.SendPropertyChanging();
					this._SealNo = value;
					this.SendPropertyChanged("SealNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SequenceNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SequenceNumber
		{
			get
			{
				return this._SequenceNumber;
			}
			set
			{
				if ((this._SequenceNumber != value))
				{
					this.SendPropertyChanging();
					this._SequenceNumber = value;
					this.SendPropertyChanged("SequenceNumber");
				}
			}
		}
		
		/// <summary>
		/// Integer status with no range check; any int or null is accepted and stored unchanged.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusButtons", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string StatusButtons
		{
			get
			{
				return this._StatusButtons;
			}
			set
			{
				if ((this._StatusButtons != value))
				{
					this.SendPropertyChanging();
					this._StatusButtons = value;
					this.SendPropertyChanged("StatusButtons");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StreetName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string StreetName
		{
			get
			{
				return this._StreetName;
			}
			set
			{
				if ((this._StreetName != value))
				{
					this.SendPropertyChanging();
					this._StreetName = value;
					this.SendPropertyChanged("StreetName");
				}
			}
		}
		
		/// <summary>
		/// GrossWeight, TareWeight and NetWeight are stored separately, and no setter here derives
		/// NetWeight from the other two.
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
		
		/// <summary>
		/// TimeSlotId is guarded by _TimeSlot and throws once a TimeSlot has been loaded or
		/// assigned.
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
		/// A plain DateTime column with UpdateCheck.Never, not a version column, so it takes no
		/// part in change-conflict detection.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Timestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Timestamp
		{
			get
			{
				return this._Timestamp;
			}
			set
			{
				if ((this._Timestamp != value))
				{
					this.SendPropertyChanging();
					this._Timestamp = value;
					this.SendPropertyChanged("Timestamp");
				}
			}
		}
		
		/// <summary>
		/// TradeContractItemId is guarded by _TradeContractItem and throws once that object has
		/// been loaded or assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractItemId
		{
			get
			{
				return this._TradeContractItemId;
			}
			set
			{
				if ((this._TradeContractItemId != value))
				{
					if (this._TradeContractItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractItemId = value;
					this.SendPropertyChanged("TradeContractItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransferNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TransferNotes
		{
			get
			{
				return this._TransferNotes;
			}
			set
			{
				if ((this._TransferNotes != value))
				{
					this.SendPropertyChanging();
					this._TransferNotes = value;
					this.SendPropertyChanged("TransferNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Transferred", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Transferred
		{
			get
			{
				return this._Transferred;
			}
			set
			{
				if ((this._Transferred != value))
				{
					this.SendPropertyChanging();
					this._Transferred = value;
					this.SendPropertyChanged("Transferred");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag. No setter in this class resets it when other columns change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpToDateInCobra", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool UpToDateInCobra
		{
			get
			{
				return this._UpToDateInCobra;
			}
			set
			{
				if ((this._UpToDateInCobra != value))
				{
					this.SendPropertyChanging();
					this._UpToDateInCobra = value;
					this.SendPropertyChanged("UpToDateInCobra");
				}
			}
		}
		
		/// <summary>
		/// WasteTypeId is a plain nullable int with no association mapped in this class.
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
		
		/// <summary>
		/// Parent side of Collection_PaymentBreakdown, with no IsForeignKey: it lists
		/// PaymentBreakdown rows whose CollectionId equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Collection_PaymentBreakdown", Storage="_PaymentBreakdowns", ThisKey="Id", OtherKey="CollectionId")]
		public EntitySet<PaymentBreakdown> PaymentBreakdowns
		{
			get
			{
				return this._PaymentBreakdowns;
			}
			set
			{
				// Assign refills the existing set from the given items instead of swapping the set
				// object, so the attach and detach callbacks still run for the rows added and
				// removed.
				this._PaymentBreakdowns.Assign(value);
			}
		}
		
		/// <summary>
		/// Foreign-key side of EWCCode_Collection. Besides writing EWCCodeId, this setter keeps the
		/// Collections set on both the old and the new EWCCode in step with the change.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_Collection", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				// Reading Entity here may run a deferred load on an attached row, so previousValue
				// reflects the stored relation before the change.
				EWCCode previousValue = this._EWCCode.Entity;
				// The HasLoadedOrAssignedValue test lets a null assignment on a never-touched
				// reference still run and clear EWCCodeId.
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so any code that Remove runs and
						// that reads this.EWCCode already sees null rather than the old code.
						this._EWCCode.Entity = null;
						// Takes this row out of the old code's set so that set stops listing it.
						previousValue.Collections.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						// Adds this row to the new code's Collections set, and the key is then
						// copied; both happen before PropertyChanged is raised.
						value.Collections.Add(this);
						this._EWCCodeId = value.Id;
					}
					else
					{
						// Null clears the key, so on submit the row refers to no EWC code.
						this._EWCCodeId = default(System.Nullable<int>);
					}
					// Only "EWCCode" is announced; EWCCodeId changed in the same step without a
					// PropertyChanged of its own.
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		/// <summary>
		/// Same shape as EWCCode: moves this row from the old Driver's Collections set to the new
		/// one and copies the new Driver's Id into DriverId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_Collection", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				Driver previousValue = this._Driver.Entity;
				// A null assignment on a reference never loaded or assigned still enters here and
				// clears DriverId.
				if (((previousValue != value) 
							|| (this._Driver.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing before Remove means code run by Remove reads this.Driver as
						// null.
						this._Driver.Entity = null;
						previousValue.Collections.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						value.Collections.Add(this);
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
		/// Same shape as EWCCode: keeps both Vehicles' Collections sets in step and copies the
		/// Vehicle's Id into VehicleId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Collection", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Collections.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.Collections.Add(this);
						this._VehicleId = value.Id;
					}
					else
					{
						this._VehicleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		/// <summary>
		/// Same shape as EWCCode for ExceptionType: the reverse sets are updated and
		/// ExceptionTypeId is copied or cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_Collection", Storage="_ExceptionType", ThisKey="ExceptionTypeId", OtherKey="Id", IsForeignKey=true)]
		public ExceptionType ExceptionType
		{
			get
			{
				return this._ExceptionType.Entity;
			}
			set
			{
				ExceptionType previousValue = this._ExceptionType.Entity;
				if (((previousValue != value) 
							|| (this._ExceptionType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ExceptionType.Entity = null;
						previousValue.Collections.Remove(this);
					}
					this._ExceptionType.Entity = value;
					if ((value != null))
					{
						value.Collections.Add(this);
						this._ExceptionTypeId = value.Id;
					}
					else
					{
						this._ExceptionTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ExceptionType");
				}
			}
		}
		
		/// <summary>
		/// Same shape as EWCCode for UnitOfSale: the reverse sets are updated and UnitOfSaleId is
		/// copied or cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_Collection", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Collections.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.Collections.Add(this);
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
		/// Parent side of Collection_BinLift, listing BinLift rows whose CollectionId equals this
		/// Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Collection_BinLift", Storage="_BinLifts", ThisKey="Id", OtherKey="CollectionId")]
		public EntitySet<BinLift> BinLifts
		{
			get
			{
				return this._BinLifts;
			}
			set
			{
				// Refills the existing set; the BinLifts callbacks run for each row added or
				// removed.
				this._BinLifts.Assign(value);
			}
		}
		
		/// <summary>
		/// This setter updates only this row's reference and AccountId; it adds or removes this row
		/// in no collection on Account.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Collection", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				// Only a change of object triggers it. Example: on a detached row with AccountId =
				// 3 and nothing loaded, Account = null finds Entity null and equal to value, so
				// nothing happens and AccountId stays 3.
				if ((this._Account.Entity != value))
				{
					this.SendPropertyChanging();
					this._Account.Entity = value;
					if ((value != null))
					{
						// Copies the new Account's Id at assignment time, which keeps the key and
						// the reference in agreement.
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Account: the reference and AddressId are updated, and no set on Address
		/// is touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Collection", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Account: the reference and BinId are updated, and no set on Bin is
		/// touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bin_Collection", Storage="_Bin", ThisKey="BinId", OtherKey="Id", IsForeignKey=true)]
		public Bin Bin
		{
			get
			{
				return this._Bin.Entity;
			}
			set
			{
				if ((this._Bin.Entity != value))
				{
					this.SendPropertyChanging();
					this._Bin.Entity = value;
					if ((value != null))
					{
						this._BinId = value.Id;
					}
					else
					{
						this._BinId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bin");
				}
			}
		}
		
		/// <summary>
		/// Parent side of Collection_CollectionPrice, listing CollectionPrice rows whose
		/// CollectionId equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Collection_CollectionPrice", Storage="_CollectionPrices", ThisKey="Id", OtherKey="CollectionId")]
		public EntitySet<CollectionPrice> CollectionPrices
		{
			get
			{
				return this._CollectionPrices;
			}
			set
			{
				this._CollectionPrices.Assign(value);
			}
		}
		
		/// <summary>
		/// Same pattern as Account: the reference and ProductId are updated, and no set on Product
		/// is touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_Collection", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				if ((this._Product.Entity != value))
				{
					this.SendPropertyChanging();
					this._Product.Entity = value;
					if ((value != null))
					{
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Account: the reference and RoundId are updated, and no set on Round is
		/// touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_Collection", Storage="_Round", ThisKey="RoundId", OtherKey="Id", IsForeignKey=true)]
		public Round Round
		{
			get
			{
				return this._Round.Entity;
			}
			set
			{
				if ((this._Round.Entity != value))
				{
					this.SendPropertyChanging();
					this._Round.Entity = value;
					if ((value != null))
					{
						this._RoundId = value.Id;
					}
					else
					{
						this._RoundId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Round");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Account: the reference and RoundLegId are updated, and no set on
		/// RoundLeg is touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundLeg_Collection", Storage="_RoundLeg", ThisKey="RoundLegId", OtherKey="Id", IsForeignKey=true)]
		public RoundLeg RoundLeg
		{
			get
			{
				return this._RoundLeg.Entity;
			}
			set
			{
				if ((this._RoundLeg.Entity != value))
				{
					this.SendPropertyChanging();
					this._RoundLeg.Entity = value;
					if ((value != null))
					{
						this._RoundLegId = value.Id;
					}
					else
					{
						this._RoundLegId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RoundLeg");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Account: the reference and TimeSlotId are updated, and no set on
		/// TimeSlot is touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TimeSlot_Collection", Storage="_TimeSlot", ThisKey="TimeSlotId", OtherKey="Id", IsForeignKey=true)]
		public TimeSlot TimeSlot
		{
			get
			{
				return this._TimeSlot.Entity;
			}
			set
			{
				if ((this._TimeSlot.Entity != value))
				{
					this.SendPropertyChanging();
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
		/// Same pattern as Account: the reference and TradeContractItemId are updated, and no set
		/// on TradeContractItem is touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_Collection", Storage="_TradeContractItem", ThisKey="TradeContractItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem
		{
			get
			{
				return this._TradeContractItem.Entity;
			}
			set
			{
				if ((this._TradeContractItem.Entity != value))
				{
					this.SendPropertyChanging();
					this._TradeContractItem.Entity = value;
					if ((value != null))
					{
						this._TradeContractItemId = value.Id;
					}
					else
					{
						this._TradeContractItemId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("TradeContractItem");
				}
			}
		}
		
		/// <summary>
		/// Raised before a tracked value changes, always carrying the shared args with an empty
		/// property name.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a change with the property's name; association setters pass the association
		/// name, not the key name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass may override it; every setter and every attach and detach
		/// callback in this class goes through it.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// With no subscribers nothing is raised, so a row that nothing is watching changes
			// without any notice.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// A new args object per change carries the name the caller passed.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called when a PaymentBreakdown is added to _PaymentBreakdowns. It announces a pending
		/// change on this row, then points the child's Collection at this row.
		/// </summary>
		private void attach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.Collection = this;
		}
		
		/// <summary>
		/// Called on removal from _PaymentBreakdowns. Setting the child's Collection to null is
		/// this class's only action; what the child does with its own key is handled in its setter.
		/// </summary>
		private void detach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.Collection = null;
		}
		
		/// <summary>
		/// Callback for BinLifts.Add: raises PropertyChanging on this row, then sets the child's
		/// Collection to this row.
		/// </summary>
		private void attach_BinLifts(BinLift entity)
		{
			this.SendPropertyChanging();
			entity.Collection = this;
		}
		
		/// <summary>
		/// Callback for BinLifts.Remove: raises PropertyChanging on this row, then clears the
		/// child's Collection.
		/// </summary>
		private void detach_BinLifts(BinLift entity)
		{
			this.SendPropertyChanging();
			entity.Collection = null;
		}
		
		/// <summary>
		/// Callback for CollectionPrices.Add: raises PropertyChanging on this row, then sets the
		/// child's Collection to this row.
		/// </summary>
		private void attach_CollectionPrices(CollectionPrice entity)
		{
			this.SendPropertyChanging();
			entity.Collection = this;
		}
		
		/// <summary>
		/// Callback for CollectionPrices.Remove: raises PropertyChanging on this row, then clears
		/// the child's Collection.
		/// </summary>
		private void detach_CollectionPrices(CollectionPrice entity)
		{
			this.SendPropertyChanging();
			entity.Collection = null;
		}
	}
}
