/*
 * Maps rows of the dbo.BinLift table to objects for LINQ to SQL, with one column property per
 * field and four foreign-key links to Driver, Vehicle, Round and Collection. Every setter first
 * compares the new value with the stored one. Only on a difference does it raise PropertyChanging,
 * write the field, then raise PropertyChanged with the property name, so a tracking DataContext
 * sees each real change. The scalar key setters refuse to change while their EntityRef holds a
 * loaded or assigned entity. The Round and Collection setters keep both sides of the link in step
 * by moving this object between the parents' BinLifts collections and copying the parent's Id into
 * the key field.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
namespace Zalronia.DataBase
{
	/// <summary>
	/// TableAttribute binds the class to dbo.BinLift. Each ColumnAttribute names its backing field
	/// in Storage, so LINQ to SQL reads and writes those fields directly when it materializes rows,
	/// without going through the setters and their notifications.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.BinLift")]
	public class BinLift : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// A single PropertyChangingEventArgs with an empty property name is shared by every change
		/// on every instance, so no arguments object is allocated per change. Handlers of
		/// PropertyChanging therefore cannot learn from the arguments which property is about to
		/// change.
		/// </summary>
		private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private bool _Deleted;
		
		private string _FleetEyeDeviceIdentifier;
		
		private System.Nullable<long> _FleetEyeSerialDataId;
		
		private string _MOBATruckId;
		
		private string _MOBATourGuid;
		
		private string _MOBAServiceGuid;
		
		private string _DataSource;
		
		private string _WeighingSystem;
		
		private System.Nullable<System.DateTime> _Timestamp;
		
		private System.Nullable<int> _SequenceNumber;
		
		/// <summary>
		/// Backs the column named BinLift. The property is called BinLift1 because C# does not
		/// allow a member to share the name of its enclosing class.
		/// </summary>
		private System.Nullable<int> _BinLift1;
		
		private string _RFID;
		
		private System.Nullable<decimal> _GrossWeight;
		
		private System.Nullable<decimal> _TareWeight;
		
		private System.Nullable<decimal> _NetWeight;
		
		private bool _StatusButtonA;
		
		private bool _StatusButtonB;
		
		private bool _StatusButtonC;
		
		private bool _StatusButtonD;
		
		private bool _Serviced;
		
		private bool _Emptied;
		
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<decimal> _Longitude;
		
		private string _RawData;
		
		private string _DiagnosticMessage;
		
		private bool _Error;
		
		private System.Nullable<long> _CollectionId;
		
		private System.Nullable<System.Guid> _CollectionGuid;
		
		private System.Nullable<int> _DriverId;
		
		private System.Nullable<int> _VehicleId;
		
		private System.Nullable<int> _RoundId;
		
		private System.Nullable<System.Guid> _BinLiftGuid;
		
		private System.Nullable<int> _ErrorCode;
		
		private System.Nullable<int> _Override;
		
		private string _StatusCode;
		
		private System.Nullable<int> _LiftDesignator;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _MobileReceivedTimestamp;
		
		private bool _AutoAllocated;
		
		/// <summary>
		/// These EntityRef fields hold the referenced Driver, Vehicle, Round and Collection. Their
		/// HasLoadedOrAssignedValue flag decides whether the matching key property may still be set
		/// directly.
		/// </summary>
		private EntityRef<Driver> _Driver;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private EntityRef<Round> _Round;
		
		private EntityRef<Collection> _Collection;

        /// <summary>
        /// Each association starts as an empty EntityRef with nothing loaded or assigned. Until an
        /// entity is loaded or assigned, DriverId, VehicleId, RoundId and CollectionId can be
        /// written freely.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public BinLift()
        {
            this._Driver = default(EntityRef<Driver>);
            this._Vehicle = default(EntityRef<Vehicle>);
            this._Round = default(EntityRef<Round>);
            this._Collection = default(EntityRef<Collection>);
        }
		
		/// <summary>
		/// Id is an identity primary key. IsDbGenerated makes the database supply the value on
		/// insert, and AutoSync.OnInsert copies the generated number back into _Id after
		/// SubmitChanges.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public long Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// This equality guard appears in every setter. Assigning the value already held
				// raises no events, so the tracker never sees a change. For example, setting Id to
				// 5 when it is already 5 does nothing.
				if ((this._Id != value))
				{
					// PropertyChanging is raised before the field is written, so a change tracker
					// listening to it can still capture the original state. Raising it after the
					// write would leave nothing of the old value to record.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime")]
		public System.Nullable<System.DateTime> Created
		{
			get
			{
				return this._Created;
			}
			set
			{
				// Lifted nullable comparison treats null == null as equal, and null against any
				// date as unequal. Going from null to a date raises both events; assigning null to
				// an already null value raises none.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}
		
		/// <summary>
		/// A NOT NULL bit maps to a plain bool. A newly constructed object holds false here, and
		/// that is the value inserted unless it is set first.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL")]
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
		/// Nothing in this class checks string length against VarChar(50). The limit exists only in
		/// the DbType, so over-long text goes to the database unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FleetEyeDeviceIdentifier", DbType="VarChar(50)")]
		public string FleetEyeDeviceIdentifier
		{
			get
			{
				return this._FleetEyeDeviceIdentifier;
			}
			set
			{
				// String inequality compares contents, not references. A different string instance
				// with the same text is treated as no change.
				if ((this._FleetEyeDeviceIdentifier != value))
				{
					this.SendPropertyChanging();
					this._FleetEyeDeviceIdentifier = value;
					this.SendPropertyChanged("FleetEyeDeviceIdentifier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FleetEyeSerialDataId", DbType="BigInt")]
		public System.Nullable<long> FleetEyeSerialDataId
		{
			get
			{
				return this._FleetEyeSerialDataId;
			}
			set
			{
				if ((this._FleetEyeSerialDataId != value))
				{
					this.SendPropertyChanging();
					this._FleetEyeSerialDataId = value;
					this.SendPropertyChanged("FleetEyeSerialDataId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MOBATruckId", DbType="VarChar(20)")]
		public string MOBATruckId
		{
			get
			{
				return this._MOBATruckId;
			}
			set
			{
				if ((this._MOBATruckId != value))
				{
					this.SendPropertyChanging();
					this._MOBATruckId = value;
					this.SendPropertyChanged("MOBATruckId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MOBATourGuid", DbType="VarChar(36)")]
		public string MOBATourGuid
		{
			get
			{
				return this._MOBATourGuid;
			}
			set
			{
				if ((this._MOBATourGuid != value))
				{
					this.SendPropertyChanging();
					this._MOBATourGuid = value;
					this.SendPropertyChanged("MOBATourGuid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MOBAServiceGuid", DbType="VarChar(36)")]
		public string MOBAServiceGuid
		{
			get
			{
				return this._MOBAServiceGuid;
			}
			set
			{
				if ((this._MOBAServiceGuid != value))
				{
					this.SendPropertyChanging();
					this._MOBAServiceGuid = value;
					this.SendPropertyChanged("MOBAServiceGuid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DataSource", DbType="VarChar(10)")]
		public string DataSource
		{
			get
			{
				return this._DataSource;
			}
			set
			{
				if ((this._DataSource != value))
				{
					this.SendPropertyChanging();
					this._DataSource = value;
					this.SendPropertyChanged("DataSource");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighingSystem", DbType="VarChar(10)")]
		public string WeighingSystem
		{
			get
			{
				return this._WeighingSystem;
			}
			set
			{
				if ((this._WeighingSystem != value))
				{
					this.SendPropertyChanging();
					this._WeighingSystem = value;
					this.SendPropertyChanged("WeighingSystem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Timestamp", DbType="DateTime")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SequenceNumber", DbType="Int")]
		public System.Nullable<int> SequenceNumber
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
		/// Name="BinLift" maps this property to the column of that name. The property itself is
		/// BinLift1 only because of the class-name clash.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="BinLift", Storage="_BinLift1", DbType="Int")]
		public System.Nullable<int> BinLift1
		{
			get
			{
				return this._BinLift1;
			}
			set
			{
				if ((this._BinLift1 != value))
				{
					this.SendPropertyChanging();
					this._BinLift1 = value;
					this.SendPropertyChanged("BinLift1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RFID", DbType="VarChar(20)")]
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
		/// Decimal(9,2) allows 9 digits with 2 after the point, so the largest value is
		/// 9,999,999.99. Gross, tare and net weights are stored independently; no relation among
		/// them is computed or enforced here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeight", DbType="Decimal(9,2)")]
		public System.Nullable<decimal> GrossWeight
		{
			get
			{
				return this._GrossWeight;
			}
			set
			{
				if ((this._GrossWeight != value))
				{
					this.SendPropertyChanging();
					this._GrossWeight = value;
					this.SendPropertyChanged("GrossWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeight", DbType="Decimal(9,2)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWeight", DbType="Decimal(9,2)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusButtonA", DbType="Bit NOT NULL")]
		public bool StatusButtonA
		{
			get
			{
				return this._StatusButtonA;
			}
			set
			{
				if ((this._StatusButtonA != value))
				{
					this.SendPropertyChanging();
					this._StatusButtonA = value;
					this.SendPropertyChanged("StatusButtonA");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusButtonB", DbType="Bit NOT NULL")]
		public bool StatusButtonB
		{
			get
			{
				return this._StatusButtonB;
			}
			set
			{
				if ((this._StatusButtonB != value))
				{
					this.SendPropertyChanging();
					this._StatusButtonB = value;
					this.SendPropertyChanged("StatusButtonB");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusButtonC", DbType="Bit NOT NULL")]
		public bool StatusButtonC
		{
			get
			{
				return this._StatusButtonC;
			}
			set
			{
				if ((this._StatusButtonC != value))
				{
					this.SendPropertyChanging();
					this._StatusButtonC = value;
					this.SendPropertyChanged("StatusButtonC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusButtonD", DbType="Bit NOT NULL")]
		public bool StatusButtonD
		{
			get
			{
				return this._StatusButtonD;
			}
			set
			{
				if ((this._StatusButtonD != value))
				{
					this.SendPropertyChanging();
					this._StatusButtonD = value;
					this.SendPropertyChanged("StatusButtonD");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Serviced", DbType="Bit NOT NULL")]
		public bool Serviced
		{
			get
			{
				return this._Serviced;
			}
			set
			{
				if ((this._Serviced != value))
				{
					this.SendPropertyChanging();
					this._Serviced = value;
					this.SendPropertyChanged("Serviced");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Emptied", DbType="Bit NOT NULL")]
		public bool Emptied
		{
			get
			{
				return this._Emptied;
			}
			set
			{
				if ((this._Emptied != value))
				{
					this.SendPropertyChanging();
					this._Emptied = value;
					this.SendPropertyChanged("Emptied");
				}
			}
		}
		
		/// <summary>
		/// Decimal(9,6) leaves 3 digits before the point, so values reach up to 999.999999. That
		/// covers both the ±90 latitude and ±180 longitude ranges.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Latitude", DbType="Decimal(9,6)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Longitude", DbType="Decimal(9,6)")]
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
		/// VarChar(MAX) has no fixed length limit, so the whole raw payload can be stored in one
		/// column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RawData", DbType="VarChar(MAX)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DiagnosticMessage", DbType="VarChar(MAX)")]
		public string DiagnosticMessage
		{
			get
			{
				return this._DiagnosticMessage;
			}
			set
			{
				if ((this._DiagnosticMessage != value))
				{
					this.SendPropertyChanging();
					this._DiagnosticMessage = value;
					this.SendPropertyChanged("DiagnosticMessage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Error", DbType="Bit NOT NULL")]
		public bool Error
		{
			get
			{
				return this._Error;
			}
			set
			{
				if ((this._Error != value))
				{
					this.SendPropertyChanging();
					this._Error = value;
					this.SendPropertyChanged("Error");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionId", DbType="bigint")]
		public System.Nullable<long> CollectionId
		{
			get
			{
				return this._CollectionId;
			}
			set
			{
				if ((this._CollectionId != value))
				{
					// Once the Collection reference has been loaded or assigned, writing a
					// different key directly throws ForeignKeyReferenceAlreadyHasValueException.
					// To change the link, assign the Collection property, which rewrites
					// _CollectionId itself. Writing the same key again passes, because this check
					// sits inside the inequality guard.
					if (this._Collection.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CollectionId = value;
					this.SendPropertyChanged("CollectionId");
				}
			}
		}
		
		/// <summary>
		/// CollectionGuid takes part in no association here. Setting it changes neither Collection
		/// nor CollectionId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionGuid", DbType="uniqueidentifier")]
		public System.Nullable<System.Guid> CollectionGuid
		{
			get
			{
				return this._CollectionGuid;
			}
			set
			{
				if ((this._CollectionGuid != value))
				{
					this.SendPropertyChanging();
					this._CollectionGuid = value;
					this.SendPropertyChanged("CollectionGuid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverId", DbType="int")]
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
					// Same rule as CollectionId: after the Driver reference is loaded or assigned,
					// the key can no longer be changed through this property.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleId", DbType="int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundId", DbType="int")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BinLiftGuid", DbType="uniqueidentifier")]
		public System.Nullable<System.Guid> BinLiftGuid
		{
			get
			{
				return this._BinLiftGuid;
			}
			set
			{
				if ((this._BinLiftGuid != value))
				{
					this.SendPropertyChanging();
					this._BinLiftGuid = value;
					this.SendPropertyChanged("BinLiftGuid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ErrorCode", DbType="int")]
		public System.Nullable<int> ErrorCode
		{
			get
			{
				return this._ErrorCode;
			}
			set
			{
				if ((this._ErrorCode != value))
				{
					this.SendPropertyChanging();
					this._ErrorCode = value;
					this.SendPropertyChanged("ErrorCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Override", DbType="int")]
		public System.Nullable<int> Override
		{
			get
			{
				return this._Override;
			}
			set
			{
				if ((this._Override != value))
				{
					this.SendPropertyChanging();
					this._Override = value;
					this.SendPropertyChanged("Override");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusCode", DbType="nvarchar(MAX)")]
		public string StatusCode
		{
			get
			{
				return this._StatusCode;
			}
			set
			{
				if ((this._StatusCode != value))
				{
					this.SendPropertyChanging();
					this._StatusCode = value;
					this.SendPropertyChanged("StatusCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LiftDesignator", DbType="int")]
		public System.Nullable<int> LiftDesignator
		{
			get
			{
				return this._LiftDesignator;
			}
			set
			{
				if ((this._LiftDesignator != value))
				{
					this.SendPropertyChanging();
					this._LiftDesignator = value;
					this.SendPropertyChanged("LiftDesignator");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this column out of the optimistic concurrency check. A
		/// concurrent change to LastModified alone will not make an update fail with a change
		/// conflict. Columns without this setting keep the default check.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileReceivedTimestamp", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MobileReceivedTimestamp
		{
			get
			{
				return this._MobileReceivedTimestamp;
			}
			set
			{
				if ((this._MobileReceivedTimestamp != value))
				{
					this.SendPropertyChanging();
					this._MobileReceivedTimestamp = value;
					this.SendPropertyChanged("MobileReceivedTimestamp");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoAllocated", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool AutoAllocated
		{
			get
			{
				return this._AutoAllocated;
			}
			set
			{
				if ((this._AutoAllocated != value))
				{
					this.SendPropertyChanging();
					this._AutoAllocated = value;
					this.SendPropertyChanged("AutoAllocated");
				}
			}
		}
		
		/// <summary>
		/// This setter only swaps the referenced entity and raises the events. It writes neither
		/// _DriverId nor any collection on Driver, unlike the Round and Collection setters below.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_BinLift", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				if ((this._Driver.Entity != value))
				{
					this.SendPropertyChanging();
					// Assigning Entity marks the reference as assigned. From then on, the DriverId
					// setter throws for any different value.
					this._Driver.Entity = value;
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_BinLift", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				if ((this._Vehicle.Entity != value))
				{
					this.SendPropertyChanging();
					// As with Driver, only the reference changes here, and _VehicleId is not
					// written. After this assignment, the VehicleId setter throws for any
					// different value.
					this._Vehicle.Entity = value;
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_BinLift", Storage="_Round", ThisKey="RoundId", OtherKey="Id", IsForeignKey=true)]
		public Round Round
		{
			get
			{
				return this._Round.Entity;
			}
			set
			{
				// Reading Entity may trigger a deferred load of the current Round. The guard also
				// passes when nothing has been loaded or assigned yet, so a first assignment runs
				// even when it equals the current value. For example, assigning null to a new
				// object clears _RoundId and marks the reference assigned.
				Round previousValue = this._Round.Entity;
				if (((previousValue != value) 
							|| (this._Round.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this object is removed from the old
						// parent's BinLifts. If that removal calls back into this setter with
						// null, the guard finds null already stored with an assigned value and
						// returns without doing anything further.
						this._Round.Entity = null;
						previousValue.BinLifts.Remove(this);
					}
					this._Round.Entity = value;
					if ((value != null))
					{
						// The new parent's BinLifts gains this object. The key is then copied from
						// value.Id straight into the field, because going through RoundId would
						// throw now that the reference is assigned, and no RoundId change event is
						// raised. The key takes whatever Id the Round holds at that moment.
						value.BinLifts.Add(this);
						this._RoundId = value.Id;
					}
					else
					{
						// Clearing the Round also sets the key to null, so the reference and the
						// key never disagree.
						this._RoundId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Round");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Collection_BinLift", Storage="_Collection", ThisKey="CollectionId", OtherKey="Id", IsForeignKey=true)]
		public Collection Collection
		{
			get
			{
				return this._Collection.Entity;
			}
			set
			{
				Collection previousValue = this._Collection.Entity;
				// Same guard as Round: it runs when the value differs or when nothing has yet been
				// loaded or assigned. Reading Entity first can load the current Collection.
				if (((previousValue != value) 
							|| (this._Collection.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is nulled before removal from the old parent's collection,
						// so any re-entrant call with null stops at the guard.
						this._Collection.Entity = null;
						previousValue.BinLifts.Remove(this);
					}
					this._Collection.Entity = value;
					if ((value != null))
					{
						value.BinLifts.Add(this);
						// The long key is copied from the new Collection's Id directly into the
						// field, bypassing the CollectionId setter, which would now throw.
						this._CollectionId = value.Id;
					}
					else
					{
						// Assigning null clears CollectionId to null together with the reference.
						this._CollectionId = default(Nullable<long>);
					}
					this.SendPropertyChanged("Collection");
				}
			}
		}
		
		/// <summary>
		/// PropertyChanging is raised with the shared empty-name arguments, before a field is
		/// written.
		/// </summary>
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// PropertyChanged carries the name of the property that changed and is raised after the
		/// field is written.
		/// </summary>
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises PropertyChanging only when at least one handler is attached; with no subscribers
		/// it does nothing. It is virtual, so a subclass can change how changes are announced.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Each call creates new arguments carrying the given name. The setters pass string
		/// literals, so renaming a property without updating its literal would notify listeners
		/// under the old name.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
