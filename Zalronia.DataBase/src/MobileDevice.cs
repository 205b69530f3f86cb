/*
 * Maps rows of dbo.MobileDevice onto a LINQ to SQL entity with many nullable text, number and
 * timestamp columns plus a link to one Vehicle. Every column setter follows the same path: compare
 * with the backing field, and only on a difference raise PropertyChanging, store, then raise
 * PropertyChanged with the property's name. The Vehicle reference and the VehicleId column share
 * one foreign key, and their two setters keep them in step: once the reference has been loaded or
 * assigned, the key may only change through Vehicle. All columns use UpdateCheck.Never, so none of
 * them takes part in conflict detection when a change is saved.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MobileDevice")]
	public partial class MobileDevice : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every PropertyChanging call; its empty property name means listeners learn
		/// only that this object is about to change, not which member.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _ApplicationType;
		
		private bool _Deleted;
		
		private string _DeviceIdentifier;
		
		private string _DeviceSerial;
		
		/// <summary>
		/// These DateTime? fields map to the SQL DateTime type, whose range starts in 1753, so an
		/// earlier .NET value such as DateTime.MinValue cannot be saved to them.
		/// </summary>
		private System.Nullable<System.DateTime> _FirstLogonToday;
		
		private System.Nullable<System.DateTime> _FirstSeen;
		
		private string _HBAndroidVersion;
		
		private string _HBDeviceManufacturer;
		
		private string _HBDeviceModel;
		
		private System.Nullable<System.DateTime> _HBLastRebootTimestamp;
		
		private System.Nullable<decimal> _HBLatitude;
		
		private System.Nullable<int> _HBLocationAccuracy;
		
		private string _HBLocationProvider;
		
		private System.Nullable<System.DateTime> _HBLocationTimestamp;
		
		private System.Nullable<decimal> _HBLongitude;
		
		private System.Nullable<System.DateTime> _HBMQBridgeRequestTimestamp;
		
		private bool _HBMdmInstalled;
		
		private System.Nullable<int> _HBMessagesCountStillTobeReceived;
		
		private string _HBNetworkTechnology;
		
		private System.Nullable<int> _HBSpeedAtLocation;
		
		private string _Imei;
		
		private string _Imsi;
		
		private System.Nullable<System.DateTime> _LastLoginTime;
		
		private System.Nullable<System.DateTime> _LastSeen;
		
		private System.Nullable<int> _LocationId;
		
		private System.Nullable<int> _MobileDeviceLoginType;
		
		private string _Msisdn;
		
		private string _SWVersion;
		
		private System.Nullable<int> _TradeWasteRoundId;
		
		private string _UserName;
		
		private System.Nullable<int> _VehicleId;
		
		private string _VehicleRegWITHNOSPACES;
		
		/// <summary>
		/// Holds the Vehicle for the VehicleId key, loaded on demand or assigned in code; its
		/// HasLoadedOrAssignedValue flag is what the VehicleId setter checks.
		/// </summary>
		private EntityRef<Vehicle> _Vehicle;
		
		private string _InitialisedApplicationType;
		
		private string _AssetNumber;
		
		private string _LogonAlias;
		
		private System.Nullable<int> _LastVehicleCheckFailureCount;
		
		private System.Nullable<System.DateTime> _LastVehicleCheckTime;
		
		private System.Nullable<System.DateTime> _OldestQueuedMessage;
		
		public MobileDevice()
		{
			// Starts the reference as the default EntityRef, which has neither loaded nor been
			// assigned a Vehicle, so VehicleId can still be set directly on a new object.
			this._Vehicle = default(EntityRef<Vehicle>);
		}
		
		/// <summary>
		/// The database assigns this identity; AutoSync.OnInsert copies it back into _Id after
		/// insert, so a new device reads 0 until then.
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
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ApplicationType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ApplicationType
		{
			get
			{
				return this._ApplicationType;
			}
			set
			{
				// String != compares text, not instances: assigning an equal string built
				// elsewhere raises no events, and null counts as different from an empty string.
				if ((this._ApplicationType != value))
				{
					this.SendPropertyChanging();
					this._ApplicationType = value;
					this.SendPropertyChanged("ApplicationType");
				}
			}
		}
		
		/// <summary>
		/// Mapped to a non-null bit through a plain bool field, so a new device starts with false
		/// and no null can be stored from here.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeviceIdentifier", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeviceIdentifier
		{
			get
			{
				return this._DeviceIdentifier;
			}
			set
			{
				if ((this._DeviceIdentifier != value))
				{
					this.SendPropertyChanging();
					this._DeviceIdentifier = value;
					this.SendPropertyChanged("DeviceIdentifier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeviceSerial", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeviceSerial
		{
			get
			{
				return this._DeviceSerial;
			}
			set
			{
				if ((this._DeviceSerial != value))
				{
					this.SendPropertyChanging();
					this._DeviceSerial = value;
					this.SendPropertyChanged("DeviceSerial");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirstLogonToday", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FirstLogonToday
		{
			get
			{
				return this._FirstLogonToday;
			}
			set
			{
				// Nullable DateTime comparison is exact to the tick, so setting a time that
				// differs only by milliseconds still counts as a change and notifies.
				if ((this._FirstLogonToday != value))
				{
					this.SendPropertyChanging();
					this._FirstLogonToday = value;
					this.SendPropertyChanged("FirstLogonToday");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirstSeen", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FirstSeen
		{
			get
			{
				return this._FirstSeen;
			}
			set
			{
				if ((this._FirstSeen != value))
				{
					this.SendPropertyChanging();
					this._FirstSeen = value;
					this.SendPropertyChanged("FirstSeen");
				}
			}
		}
		
		/// <summary>
		/// The HB-prefixed string columns from here on have no checks in their setters, and any
		/// length fits NVarChar(MAX).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBAndroidVersion", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HBAndroidVersion
		{
			get
			{
				return this._HBAndroidVersion;
			}
			set
			{
				if ((this._HBAndroidVersion != value))
				{
					this.SendPropertyChanging();
					this._HBAndroidVersion = value;
					this.SendPropertyChanged("HBAndroidVersion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBDeviceManufacturer", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HBDeviceManufacturer
		{
			get
			{
				return this._HBDeviceManufacturer;
			}
			set
			{
				if ((this._HBDeviceManufacturer != value))
				{
					this.SendPropertyChanging();
					this._HBDeviceManufacturer = value;
					this.SendPropertyChanged("HBDeviceManufacturer");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBDeviceModel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HBDeviceModel
		{
			get
			{
				return this._HBDeviceModel;
			}
			set
			{
				if ((this._HBDeviceModel != value))
				{
					this.SendPropertyChanging();
					this._HBDeviceModel = value;
					this.SendPropertyChanged("HBDeviceModel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBLastRebootTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> HBLastRebootTimestamp
		{
			get
			{
				return this._HBLastRebootTimestamp;
			}
			set
			{
				if ((this._HBLastRebootTimestamp != value))
				{
					this.SendPropertyChanging();
					this._HBLastRebootTimestamp = value;
					this.SendPropertyChanged("HBLastRebootTimestamp");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) keeps two places after the point, so a value such as 51.5074 is held in
		/// full in memory but the column keeps only two decimals, and a reload returns the shorter
		/// value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBLatitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HBLatitude
		{
			get
			{
				return this._HBLatitude;
			}
			set
			{
				if ((this._HBLatitude != value))
				{
					this.SendPropertyChanging();
					this._HBLatitude = value;
					this.SendPropertyChanged("HBLatitude");
				}
			}
		}
		
		/// <summary>
		/// Nullable int: a change from null to 0 is a real change and raises both events, because
		/// the lifted != treats them as different.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBLocationAccuracy", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HBLocationAccuracy
		{
			get
			{
				return this._HBLocationAccuracy;
			}
			set
			{
				if ((this._HBLocationAccuracy != value))
				{
					this.SendPropertyChanging();
					this._HBLocationAccuracy = value;
					this.SendPropertyChanged("HBLocationAccuracy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBLocationProvider", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HBLocationProvider
		{
			get
			{
				return this._HBLocationProvider;
			}
			set
			{
				if ((this._HBLocationProvider != value))
				{
					this.SendPropertyChanging();
					this._HBLocationProvider = value;
					this.SendPropertyChanged("HBLocationProvider");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBLocationTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> HBLocationTimestamp
		{
			get
			{
				return this._HBLocationTimestamp;
			}
			set
			{
				if ((this._HBLocationTimestamp != value))
				{
					this.SendPropertyChanging();
					this._HBLocationTimestamp = value;
					this.SendPropertyChanged("HBLocationTimestamp");
				}
			}
		}
		
		/// <summary>
		/// Same two-decimal column type as HBLatitude, so both coordinates are stored at the same
		/// scale.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBLongitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HBLongitude
		{
			get
			{
				return this._HBLongitude;
			}
			set
			{
				if ((this._HBLongitude != value))
				{
					this.SendPropertyChanging();
					this._HBLongitude = value;
					this.SendPropertyChanged("HBLongitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBMQBridgeRequestTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// The only non-null HB column: a bool field mapped to Bit NOT NULL, defaulting to false on
		/// a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBMdmInstalled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool HBMdmInstalled
		{
			get
			{
				return this._HBMdmInstalled;
			}
			set
			{
				if ((this._HBMdmInstalled != value))
				{
					this.SendPropertyChanging();
					this._HBMdmInstalled = value;
					this.SendPropertyChanged("HBMdmInstalled");
				}
			}
		}
		
		/// <summary>
		/// Each int? column here maps to a nullable Int, so null in memory is saved as NULL rather
		/// than 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBMessagesCountStillTobeReceived", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBNetworkTechnology", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HBNetworkTechnology
		{
			get
			{
				return this._HBNetworkTechnology;
			}
			set
			{
				if ((this._HBNetworkTechnology != value))
				{
					this.SendPropertyChanging();
					this._HBNetworkTechnology = value;
					this.SendPropertyChanged("HBNetworkTechnology");
				}
			}
		}
		
		/// <summary>
		/// Nullable int with no unit conversion or range check in the setter; any int is stored as
		/// given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HBSpeedAtLocation", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HBSpeedAtLocation
		{
			get
			{
				return this._HBSpeedAtLocation;
			}
			set
			{
				if ((this._HBSpeedAtLocation != value))
				{
					this.SendPropertyChanging();
					this._HBSpeedAtLocation = value;
					this.SendPropertyChanged("HBSpeedAtLocation");
				}
			}
		}
		
		/// <summary>
		/// Imei, Imsi and Msisdn are free text here; the setters check neither format nor length,
		/// so any string, including null, is stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Imei", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Imei
		{
			get
			{
				return this._Imei;
			}
			set
			{
				if ((this._Imei != value))
				{
					this.SendPropertyChanging();
					this._Imei = value;
					this.SendPropertyChanged("Imei");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Imsi", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Imsi
		{
			get
			{
				return this._Imsi;
			}
			set
			{
				if ((this._Imsi != value))
				{
					this.SendPropertyChanging();
					this._Imsi = value;
					this.SendPropertyChanged("Imsi");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastLoginTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastLoginTime
		{
			get
			{
				return this._LastLoginTime;
			}
			set
			{
				if ((this._LastLoginTime != value))
				{
					this.SendPropertyChanging();
					this._LastLoginTime = value;
					this.SendPropertyChanged("LastLoginTime");
				}
			}
		}
		
		/// <summary>
		/// Like the other DateTime columns, this keeps whatever value and Kind the caller passes;
		/// nothing here converts between local and UTC time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastSeen", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastSeen
		{
			get
			{
				return this._LastSeen;
			}
			set
			{
				if ((this._LastSeen != value))
				{
					this.SendPropertyChanging();
					this._LastSeen = value;
					this.SendPropertyChanged("LastSeen");
				}
			}
		}
		
		/// <summary>
		/// LocationId has no association in this class, so unlike VehicleId it can be changed at
		/// any time without a reference check.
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
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		/// <summary>
		/// Stored as a raw nullable int; no mapping to named values happens here, so every caller
		/// must agree on what each number means.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileDeviceLoginType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MobileDeviceLoginType
		{
			get
			{
				return this._MobileDeviceLoginType;
			}
			set
			{
				if ((this._MobileDeviceLoginType != value))
				{
					this.SendPropertyChanging();
					this._MobileDeviceLoginType = value;
					this.SendPropertyChanged("MobileDeviceLoginType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Msisdn", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Msisdn
		{
			get
			{
				return this._Msisdn;
			}
			set
			{
				if ((this._Msisdn != value))
				{
					this.SendPropertyChanging();
					this._Msisdn = value;
					this.SendPropertyChanged("Msisdn");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SWVersion", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SWVersion
		{
			get
			{
				return this._SWVersion;
			}
			set
			{
				if ((this._SWVersion != value))
				{
					this.SendPropertyChanging();
					this._SWVersion = value;
					this.SendPropertyChanged("SWVersion");
				}
			}
		}
		
		/// <summary>
		/// Another plain nullable int key with no association here, settable freely like
		/// LocationId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeWasteRoundId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeWasteRoundId
		{
			get
			{
				return this._TradeWasteRoundId;
			}
			set
			{
				if ((this._TradeWasteRoundId != value))
				{
					this.SendPropertyChanging();
					this._TradeWasteRoundId = value;
					this.SendPropertyChanged("TradeWasteRoundId");
				}
			}
		}
		
		/// <summary>
		/// Free text with no association in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UserName
		{
			get
			{
				return this._UserName;
			}
			set
			{
				if ((this._UserName != value))
				{
					this.SendPropertyChanging();
					this._UserName = value;
					this.SendPropertyChanged("UserName");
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
					// Once the Vehicle reference has been loaded or assigned, changing the raw key
					// alone would leave the two out of step, so the setter throws instead. For
					// example, after Vehicle is set to one with Id 7, setting VehicleId to 9
					// throws, while assigning another Vehicle updates the key. Setting the value
					// the key already holds skips this check and never throws.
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
		/// Kept as its own column, not derived from Vehicle; nothing in this class updates it when
		/// Vehicle or VehicleId changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleRegWITHNOSPACES", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VehicleRegWITHNOSPACES
		{
			get
			{
				return this._VehicleRegWITHNOSPACES;
			}
			set
			{
				if ((this._VehicleRegWITHNOSPACES != value))
				{
					this.SendPropertyChanging();
					this._VehicleRegWITHNOSPACES = value;
					this.SendPropertyChanged("VehicleRegWITHNOSPACES");
				}
			}
		}
		
		/// <summary>
		/// Links VehicleId on this row to Vehicle.Id; IsForeignKey marks this side as the one that
		/// holds the key column.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_MobileDevice", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				// Returns the referenced Vehicle, which the EntityRef may fetch from the database
				// on first read when deferred loading is on.
				return this._Vehicle.Entity;
			}
			set
			{
				// Captured before any change so the comparison and the clearing step both see the
				// old Vehicle.
				Vehicle previousValue = this._Vehicle.Entity;
				// Runs when the Vehicle differs, or when the reference has never been loaded or
				// assigned. The second case lets a first assignment through even if it equals the
				// current Entity, for example null on a fresh object, so the reference ends up
				// marked as assigned.
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Vehicle.Entity = null;
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						// Writes the backing field directly, because going through VehicleId would
						// now throw: the reference has just been assigned. Only a Vehicle
						// notification is raised, none for VehicleId. Example: assigning a Vehicle
						// with Id 12 leaves VehicleId reading 12.
						this._VehicleId = value.Id;
					}
					else
					{
						// Clearing the Vehicle also clears the key, so VehicleId reads null
						// afterwards and the column is saved as NULL.
						this._VehicleId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		/// <summary>
		/// A separate column from ApplicationType; neither setter reads or changes the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InitialisedApplicationType", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string InitialisedApplicationType
		{
			get
			{
				return this._InitialisedApplicationType;
			}
			set
			{
				if ((this._InitialisedApplicationType != value))
				{
					this.SendPropertyChanging();
					this._InitialisedApplicationType = value;
					this.SendPropertyChanged("InitialisedApplicationType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AssetNumber", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AssetNumber
		{
			get
			{
				return this._AssetNumber;
			}
			set
			{
				if ((this._AssetNumber != value))
				{
					this.SendPropertyChanging();
					this._AssetNumber = value;
					this.SendPropertyChanged("AssetNumber");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LogonAlias", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LogonAlias
		{
			get
			{
				return this._LogonAlias;
			}
			set
			{
				if ((this._LogonAlias != value))
				{
					this.SendPropertyChanging();
					this._LogonAlias = value;
					this.SendPropertyChanged("LogonAlias");
				}
			}
		}
		
		/// <summary>
		/// A count held as a nullable int, so null and 0 differ and the setter notifies when moving
		/// between them. Nothing here increments it; callers assign the whole value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastVehicleCheckFailureCount", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LastVehicleCheckFailureCount
		{
			get
			{
				return this._LastVehicleCheckFailureCount;
			}
			set
			{
				if ((this._LastVehicleCheckFailureCount != value))
				{
					this.SendPropertyChanging();
					this._LastVehicleCheckFailureCount = value;
					this.SendPropertyChanged("LastVehicleCheckFailureCount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastVehicleCheckTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastVehicleCheckTime
		{
			get
			{
				return this._LastVehicleCheckTime;
			}
			set
			{
				if ((this._LastVehicleCheckTime != value))
				{
					this.SendPropertyChanging();
					this._LastVehicleCheckTime = value;
					this.SendPropertyChanged("LastVehicleCheckTime");
				}
			}
		}
		
		/// <summary>
		/// The last column; like the other timestamps it is compared exactly and stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldestQueuedMessage", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> OldestQueuedMessage
		{
			get
			{
				return this._OldestQueuedMessage;
			}
			set
			{
				if ((this._OldestQueuedMessage != value))
				{
					this.SendPropertyChanging();
					this._OldestQueuedMessage = value;
					this.SendPropertyChanged("OldestQueuedMessage");
				}
			}
		}
		
		/// <summary>
		/// Raised by every setter before a field changes, so a change tracker can keep a copy of
		/// the original state.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can intercept notifications; every setter calls this before
		/// storing its new value.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates fresh event args on each call, carrying the name the setter passes, for example
		/// "Vehicle" from the Vehicle setter.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
