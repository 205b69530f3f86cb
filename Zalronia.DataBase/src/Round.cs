/*
 * Maps a row of dbo.Round to a tracked object that links many other tables. Seven keys point
 * outward: three Driver references, Vehicle, RoundTemplate, Schedule and RoundType. Each key is
 * held both as a nullable id and as an EntityRef, and the setters keep the pair consistent. Five
 * child tables point back through RoundId and appear as EntitySet collections. Each collection is
 * wired in the constructor to attach and detach methods that re-point the child's Round. Every
 * setter raises PropertyChanging before writing and PropertyChanged after, which is how a
 * DataContext learns that this row needs saving.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Round")]
	public partial class Round : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single empty-named argument serves every PropertyChanging raise, so a listener learns
		/// that the object is about to change but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DriverId;
		
		/// <summary>
		/// The EntityRef pairs with _DriverId through ThisKey in the Driver association below. It
		/// starts empty, and HasLoadedOrAssignedValue stays false until an entity is loaded or
		/// assigned through it.
		/// </summary>
		private EntityRef<Driver> _Driver;
		
		private System.Nullable<int> _Loader1Id;
		
		/// <summary>
		/// _Driver1 is the Driver reference for the Loader1Id column and _Driver2 the one for
		/// Loader2Id, as the association attributes below state. Three independent Driver links
		/// therefore live on one round, each with its own key and guard.
		/// </summary>
		private EntityRef<Driver> _Driver1;
		
		private System.Nullable<int> _Loader2Id;
		
		private EntityRef<Driver> _Driver2;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<int> _RoundTemplateId;
		
		private EntityRef<RoundTemplate> _RoundTemplate;
		
		/// <summary>
		/// Holds the BinLift rows whose RoundId equals this round's Id. It is created in the
		/// constructor so the attach and detach callbacks are always in place.
		/// </summary>
		private EntitySet<BinLift> _BinLifts;
		
		private System.Nullable<int> _ScheduleId;
		
		private EntityRef<Schedule> _Schedule;
		
		private string _ConfirmedDriver;
		
		private System.Nullable<System.DateTime> _Date;
		
		private bool _Deleted;
		
		private string _Description;
		
		private System.Nullable<decimal> _FuelUsed;
		
		private System.Nullable<System.DateTime> _LastSentToMobile;
		
		private System.Nullable<decimal> _MileageEnd;
		
		private System.Nullable<decimal> _MileageStart;
		
		private System.Nullable<decimal> _Miles;
		
		private System.Nullable<System.DateTime> _MobileComplete;
		
		private System.Nullable<System.DateTime> _ScheduledDate;
		
		private System.Nullable<int> _CompanyId;
		
		private bool _Completed;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _IsTrade;
		
		private bool _IsTradeTempHolder;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _RoundTypeId;
		
		private bool _Signature;
		
		private EntitySet<Collection> _Collections;
		
		private EntitySet<Product> _Products;
		
		private EntitySet<RoundLeg> _RoundLegs;
		
		private EntitySet<RoundNote> _RoundNotes;
		
		private EntityRef<RoundType> _RoundType;
		
		public Round()
		{
			// References start empty. Each collection receives this round's attach and detach
			// methods, so any Add or Remove on BinLifts, Collections, Products, RoundLegs or
			// RoundNotes also updates the child's Round property.
			this._Driver = default(EntityRef<Driver>);
			this._Driver1 = default(EntityRef<Driver>);
			this._Driver2 = default(EntityRef<Driver>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._RoundTemplate = default(EntityRef<RoundTemplate>);
			this._BinLifts = new EntitySet<BinLift>(new Action<BinLift>(this.attach_BinLifts), new Action<BinLift>(this.detach_BinLifts));
			this._Schedule = default(EntityRef<Schedule>);
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._Products = new EntitySet<Product>(new Action<Product>(this.attach_Products), new Action<Product>(this.detach_Products));
			this._RoundLegs = new EntitySet<RoundLeg>(new Action<RoundLeg>(this.attach_RoundLegs), new Action<RoundLeg>(this.detach_RoundLegs));
			this._RoundNotes = new EntitySet<RoundNote>(new Action<RoundNote>(this.attach_RoundNotes), new Action<RoundNote>(this.detach_RoundNotes));
			this._RoundType = default(EntityRef<RoundType>);
		}
		
		/// <summary>
		/// The database fills Id from the identity column on insert, and AutoSync.OnInsert reads it
		/// back. The child collections join on this Id.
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
					// The raw key may only change while no Driver is loaded or assigned. For
					// example, after Driver is set to a driver with Id 7, writing DriverId = 9
					// throws ForeignKeyReferenceAlreadyHasValueException, while writing 7 fails
					// the equality test and does nothing.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Loader1Id", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Loader1Id
		{
			get
			{
				return this._Loader1Id;
			}
			set
			{
				if ((this._Loader1Id != value))
				{
					// Loader1Id is guarded by _Driver1, not _Driver, so assigning Driver never
					// blocks a change to this key.
					if (this._Driver1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Loader1Id = value;
					this.SendPropertyChanged("Loader1Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Loader2Id", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Loader2Id
		{
			get
			{
				return this._Loader2Id;
			}
			set
			{
				if ((this._Loader2Id != value))
				{
					// Loader2Id likewise depends only on _Driver2.
					if (this._Driver2.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._Loader2Id = value;
					this.SendPropertyChanged("Loader2Id");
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
					// Same rule as DriverId: once a Vehicle is loaded or assigned, change the
					// vehicle through the Vehicle property instead.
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
					// Guarded by _RoundTemplate. Write through the RoundTemplate property once a
					// template is loaded or assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScheduleId
		{
			get
			{
				return this._ScheduleId;
			}
			set
			{
				if ((this._ScheduleId != value))
				{
					// Guarded by _Schedule. The Schedule setter below does not consult
					// HasLoadedOrAssignedValue, but this key setter still does.
					if (this._Schedule.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ScheduleId = value;
					this.SendPropertyChanged("ScheduleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_Round", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				Driver previousValue = this._Driver.Entity;
				// The second test lets an equal value through when the reference was never loaded
				// or assigned. Assigning null to a fresh round therefore still marks the reference
				// as assigned and raises both events.
				if (((previousValue != value) 
							|| (this._Driver.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old driver's Rounds drops this
						// round. If that removal calls back into this setter with null, it finds
						// null already stored, the test above fails, and nothing repeats.
						this._Driver.Entity = null;
						previousValue.Rounds.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						// Adding to the new driver's Rounds keeps the other side's collection in
						// step. The key is then copied from the driver, so a driver with Id 7
						// leaves _DriverId at 7.
						value.Rounds.Add(this);
						this._DriverId = value.Id;
					}
					else
					{
						// Assigning null clears the key as well, leaving the round with no driver.
						this._DriverId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_Round1", Storage="_Driver1", ThisKey="Loader1Id", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver1
		{
			get
			{
				return this._Driver1.Entity;
			}
			set
			{
				Driver previousValue = this._Driver1.Entity;
				if (((previousValue != value) 
							|| (this._Driver1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Driver1.Entity = null;
						// Driver1 works through the driver's Rounds1 collection and writes
						// Loader1Id, so the same driver can appear under Rounds, Rounds1 and
						// Rounds2 for different rounds.
						previousValue.Rounds1.Remove(this);
					}
					this._Driver1.Entity = value;
					if ((value != null))
					{
						value.Rounds1.Add(this);
						this._Loader1Id = value.Id;
					}
					else
					{
						this._Loader1Id = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Driver1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_Round2", Storage="_Driver2", ThisKey="Loader2Id", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver2
		{
			get
			{
				return this._Driver2.Entity;
			}
			set
			{
				Driver previousValue = this._Driver2.Entity;
				if (((previousValue != value) 
							|| (this._Driver2.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Driver2.Entity = null;
						// Driver2 uses Rounds2 and writes Loader2Id; otherwise it follows the same
						// steps as Driver.
						previousValue.Rounds2.Remove(this);
					}
					this._Driver2.Entity = value;
					if ((value != null))
					{
						value.Rounds2.Add(this);
						this._Loader2Id = value.Id;
					}
					else
					{
						this._Loader2Id = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Driver2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Round", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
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
						// Moves this round from the old vehicle's Rounds to the new one's, then
						// copies the new vehicle's Id into _VehicleId.
						previousValue.Rounds.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.Rounds.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_Round", Storage="_RoundTemplate", ThisKey="RoundTemplateId", OtherKey="Id", IsForeignKey=true)]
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
						// Moves this round between the old and new template's Rounds collections
						// before the key is copied.
						previousValue.Rounds.Remove(this);
					}
					this._RoundTemplate.Entity = value;
					if ((value != null))
					{
						value.Rounds.Add(this);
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
		/// Children are matched on their RoundId against this round's Id. The setter does not swap
		/// the collection object; Assign replaces its contents, so the attach and detach callbacks
		/// run for every entity that enters or leaves.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_BinLift", Storage="_BinLifts", ThisKey="Id", OtherKey="RoundId")]
		public EntitySet<BinLift> BinLifts
		{
			get
			{
				return this._BinLifts;
			}
			set
			{
				this._BinLifts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Schedule_Round", Storage="_Schedule", ThisKey="ScheduleId", OtherKey="Id", IsForeignKey=true)]
		public Schedule Schedule
		{
			get
			{
				return this._Schedule.Entity;
			}
			set
			{
				// The Schedule setter only compares entities, has no HasLoadedOrAssignedValue
				// test, and touches no collection on the Schedule side. It keeps ScheduleId in
				// step with the reference but adds nothing to any list held by the Schedule.
				if ((this._Schedule.Entity != value))
				{
					this.SendPropertyChanging();
					this._Schedule.Entity = value;
					if ((value != null))
					{
						// A schedule with Id 3 sets _ScheduleId to 3; null resets it to null.
						this._ScheduleId = value.Id;
					}
					else
					{
						this._ScheduleId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Schedule");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConfirmedDriver", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConfirmedDriver
		{
			get
			{
				return this._ConfirmedDriver;
			}
			set
			{
				if ((this._ConfirmedDriver != value))
				{
					this.SendPropertyChanging();
					this._ConfirmedDriver = value;
					this.SendPropertyChanged("ConfirmedDriver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				// The lifted comparison on nullable dates treats null and null as equal, so
				// clearing an already empty date raises no events, while null against any date
				// counts as a change.
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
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
		/// Decimal(18,2) keeps two places after the point and at most 16 before, so the largest
		/// storable value is 9999999999999999.99. The same range applies to MileageEnd,
		/// MileageStart and Miles.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FuelUsed", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> FuelUsed
		{
			get
			{
				return this._FuelUsed;
			}
			set
			{
				if ((this._FuelUsed != value))
				{
					this.SendPropertyChanging();
					this._FuelUsed = value;
					this.SendPropertyChanged("FuelUsed");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastSentToMobile", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastSentToMobile
		{
			get
			{
				return this._LastSentToMobile;
			}
			set
			{
				if ((this._LastSentToMobile != value))
				{
					this.SendPropertyChanging();
					this._LastSentToMobile = value;
					this.SendPropertyChanged("LastSentToMobile");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MileageEnd", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MileageEnd
		{
			get
			{
				return this._MileageEnd;
			}
			set
			{
				if ((this._MileageEnd != value))
				{
					this.SendPropertyChanging();
					this._MileageEnd = value;
					this.SendPropertyChanged("MileageEnd");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MileageStart", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MileageStart
		{
			get
			{
				return this._MileageStart;
			}
			set
			{
				if ((this._MileageStart != value))
				{
					this.SendPropertyChanging();
					this._MileageStart = value;
					this.SendPropertyChanged("MileageStart");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileComplete", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MobileComplete
		{
			get
			{
				return this._MobileComplete;
			}
			set
			{
				if ((this._MobileComplete != value))
				{
					this.SendPropertyChanging();
					this._MobileComplete = value;
					this.SendPropertyChanged("MobileComplete");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ScheduledDate
		{
			get
			{
				return this._ScheduledDate;
			}
			set
			{
				if ((this._ScheduledDate != value))
				{
					this.SendPropertyChanging();
					this._ScheduledDate = value;
					this.SendPropertyChanged("ScheduledDate");
				}
			}
		}
		
		/// <summary>
		/// CompanyId has no EntityRef beside it, so unlike the other id setters this one never
		/// throws.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				if ((this._CompanyId != value))
				{
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		/// <summary>
		/// Completed and the other NOT NULL bit columns map to plain bool, which reads false on a
		/// new object until it is set.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTrade", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsTrade
		{
			get
			{
				return this._IsTrade;
			}
			set
			{
				if ((this._IsTrade != value))
				{
					this.SendPropertyChanging();
					this._IsTrade = value;
					this.SendPropertyChanged("IsTrade");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsTradeTempHolder", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsTradeTempHolder
		{
			get
			{
				return this._IsTradeTempHolder;
			}
			set
			{
				if ((this._IsTradeTempHolder != value))
				{
					this.SendPropertyChanging();
					this._IsTradeTempHolder = value;
					this.SendPropertyChanged("IsTradeTempHolder");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundTypeId
		{
			get
			{
				return this._RoundTypeId;
			}
			set
			{
				if ((this._RoundTypeId != value))
				{
					// RoundTypeId follows the same guard, tied to _RoundType.
					if (this._RoundType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundTypeId = value;
					this.SendPropertyChanged("RoundTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signature", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Signature
		{
			get
			{
				return this._Signature;
			}
			set
			{
				if ((this._Signature != value))
				{
					this.SendPropertyChanging();
					this._Signature = value;
					this.SendPropertyChanged("Signature");
				}
			}
		}
		
		/// <summary>
		/// Collection rows join through their RoundId. Assign, like the other collection setters,
		/// replaces the contents and fires the callbacks.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_Collection", Storage="_Collections", ThisKey="Id", OtherKey="RoundId")]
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
		
		/// <summary>
		/// Product rows whose RoundId matches this Id. Adding or removing one calls attach_Products
		/// or detach_Products.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_Product", Storage="_Products", ThisKey="Id", OtherKey="RoundId")]
		public EntitySet<Product> Products
		{
			get
			{
				return this._Products;
			}
			set
			{
				this._Products.Assign(value);
			}
		}
		
		/// <summary>
		/// RoundLeg rows joined on RoundId and kept in step by attach_RoundLegs and
		/// detach_RoundLegs.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_RoundLeg", Storage="_RoundLegs", ThisKey="Id", OtherKey="RoundId")]
		public EntitySet<RoundLeg> RoundLegs
		{
			get
			{
				return this._RoundLegs;
			}
			set
			{
				this._RoundLegs.Assign(value);
			}
		}
		
		/// <summary>
		/// RoundNote rows joined on RoundId and kept in step by attach_RoundNotes and
		/// detach_RoundNotes.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_RoundNote", Storage="_RoundNotes", ThisKey="Id", OtherKey="RoundId")]
		public EntitySet<RoundNote> RoundNotes
		{
			get
			{
				return this._RoundNotes;
			}
			set
			{
				this._RoundNotes.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundType_Round", Storage="_RoundType", ThisKey="RoundTypeId", OtherKey="Id", IsForeignKey=true)]
		public RoundType RoundType
		{
			get
			{
				return this._RoundType.Entity;
			}
			set
			{
				RoundType previousValue = this._RoundType.Entity;
				// RoundType keeps the equal-value-when-unassigned test of the Driver setters. It
				// reaches into no collection on the RoundType side, so only this round's reference
				// and key change.
				if (((previousValue != value) 
							|| (this._RoundType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RoundType.Entity = null;
					}
					// Whether or not there was an old type, the new one is stored and its Id
					// copied; for example, a type with Id 4 leaves _RoundTypeId at 4.
					this._RoundType.Entity = value;
					if ((value != null))
					{
						this._RoundTypeId = value.Id;
					}
					else
					{
						this._RoundTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RoundType");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before any field or collection changes, so a DataContext listening here can
		/// record the original values. Every setter and every attach and detach method calls it
		/// first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this one carries the property name and builds a fresh
		/// argument on each call.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a BinLift is added to BinLifts. It marks this round as changing and then
		/// points the lift's Round at this round, so the lift's own reference and key follow the
		/// collection.
		/// </summary>
		private void attach_BinLifts(BinLift entity)
		{
			this.SendPropertyChanging();
			entity.Round = this;
		}
		
		/// <summary>
		/// Runs when a BinLift leaves BinLifts. It clears the lift's Round, so the lift no longer
		/// refers to this round.
		/// </summary>
		private void detach_BinLifts(BinLift entity)
		{
			this.SendPropertyChanging();
			entity.Round = null;
		}
		
		/// <summary>
		/// Same pairing for Collection rows: joining the set makes this round the row's Round.
		/// </summary>
		private void attach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.Round = this;
		}
		
		/// <summary>
		/// Leaving the set clears the Collection row's Round.
		/// </summary>
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.Round = null;
		}
		
		/// <summary>
		/// Adding a Product to Products makes this round its Round.
		/// </summary>
		private void attach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.Round = this;
		}
		
		/// <summary>
		/// Removing a Product from Products clears its Round.
		/// </summary>
		private void detach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.Round = null;
		}
		
		/// <summary>
		/// Adding a RoundLeg makes this round its Round.
		/// </summary>
		private void attach_RoundLegs(RoundLeg entity)
		{
			this.SendPropertyChanging();
			entity.Round = this;
		}
		
		/// <summary>
		/// Removing a RoundLeg clears its Round.
		/// </summary>
		private void detach_RoundLegs(RoundLeg entity)
		{
			this.SendPropertyChanging();
			entity.Round = null;
		}
		
		/// <summary>
		/// Adding a RoundNote makes this round its Round.
		/// </summary>
		private void attach_RoundNotes(RoundNote entity)
		{
			this.SendPropertyChanging();
			entity.Round = this;
		}
		
		/// <summary>
		/// Removing a RoundNote clears its Round, which ends the collection callbacks.
		/// </summary>
		private void detach_RoundNotes(RoundNote entity)
		{
			this.SendPropertyChanging();
			entity.Round = null;
		}
	}
}
