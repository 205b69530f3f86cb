/*
 * Maps a driver row of the dbo.Driver table to an object through LINQ to SQL attributes, so a
 * DataContext can load, track and save it. Each column setter raises PropertyChanging before
 * writing its backing field and PropertyChanged after, and only when the value really differs,
 * which is how the context learns what to save. Child collections are EntitySets built in the
 * constructor with attach and detach callbacks that point each child back at this driver, keeping
 * both sides of every relation in step. Guid gets a fresh value at construction when empty, and
 * GuidString can also assign one and save it through a caller's DataContext.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.Driver")]
    public class Driver : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance, with an empty property name, is sent for every PropertyChanging
        /// raised by every Driver, so a listener can't tell from these args which property is about
        /// to change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Returns the Guid as text, first giving it a new value and saving if it is still
        /// Guid.Empty. The caller must pass the DataContext that tracks this Driver, or the new
        /// value is not what gets saved.
        /// </summary>
        public string GuidString(ZalroniaDataContext dc)
        {             

            // Guid.Empty is the all-zero value that a Guid field holds before anything is written
            // to it.
            if ((this.Guid == System.Guid.Empty) || (this.Guid == null))
            {
                // Goes through the property setter rather than the field, so PropertyChanging and
                // PropertyChanged fire and the context records the change.
                this.Guid = System.Guid.NewGuid();
                // SubmitChanges saves every pending change tracked by dc, not only this Guid. If
                // it throws, the new Guid stays on the object in memory although it was not
                // stored.
                dc.SubmitChanges();
            }

            // Guid.ToString with no format gives the 36-character hyphenated form, for example 8
            // hex digits, a hyphen, then 4, 4, 4 and 12.
            return this.Guid.ToString();
        }

        /// <summary>
        /// Runs as the last step of the constructor. When LINQ to SQL loads a row it writes the
        /// stored values into the Storage fields after construction, so a Guid made here is
        /// replaced by the stored one.
        /// </summary>
        private void OnCreated()
        {
            if (this.Guid == System.Guid.Empty)
            {
                // The setter raises its events here, but no handler can be attached yet during
                // construction, so nothing is notified.
                this.Guid = System.Guid.NewGuid();
            }
        }

        /// <summary>
        /// Each relation set is created with its own pair of callbacks, so adding a child to one
        /// set never touches the others. OnCreated comes last so that every field and set exists
        /// before it runs.
        /// </summary>
        public Driver()
        {
            this._BatchTickets = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets), new Action<BatchTicket>(this.detach_BatchTickets));
            this._Vehicles = new EntitySet<Vehicle>(new Action<Vehicle>(this.attach_Vehicles), new Action<Vehicle>(this.detach_Vehicles));
            this._VehicleSchedules = new EntitySet<VehicleSchedule>(new Action<VehicleSchedule>(this.attach_VehicleSchedules), new Action<VehicleSchedule>(this.detach_VehicleSchedules));
            this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
            this._RoundTemplates = new EntitySet<RoundTemplate>(new Action<RoundTemplate>(this.attach_RoundTemplates), new Action<RoundTemplate>(this.detach_RoundTemplates));
            this._Rounds = new EntitySet<Round>(new Action<Round>(this.attach_Rounds), new Action<Round>(this.detach_Rounds));
            // Rounds1 and Rounds2 hold the same Round type as Rounds but use different callbacks,
            // which set different back-references on the Round.
            this._Rounds1 = new EntitySet<Round>(new Action<Round>(this.attach_Rounds1), new Action<Round>(this.detach_Rounds1));
            this._Rounds2 = new EntitySet<Round>(new Action<Round>(this.attach_Rounds2), new Action<Round>(this.detach_Rounds2));
            this._WeighbridgeJobs = new EntitySet<WeighbridgeJob>(new Action<WeighbridgeJob>(this.attach_WeighbridgeJobs), new Action<WeighbridgeJob>(this.detach_WeighbridgeJobs));
            this._DriverEvents = new EntitySet<DriverEvent>(new Action<DriverEvent>(this.attach_DriverEvents), new Action<DriverEvent>(this.detach_DriverEvents));
            this._Schedules = new EntitySet<Schedule>(new Action<Schedule>(this.attach_Schedules), new Action<Schedule>(this.detach_Schedules));
            this._NotificationMobileResponses = new EntitySet<NotificationMobileResponse>(new Action<NotificationMobileResponse>(this.attach_NotificationMobileResponses), new Action<NotificationMobileResponse>(this.detach_NotificationMobileResponses));
            this._DriverCompanies = new EntitySet<DriverCompany>(new Action<DriverCompany>(this.attach_DriverCompanies), new Action<DriverCompany>(this.detach_DriverCompanies));
            OnCreated();
        }

        /// <summary>
        /// Backing fields are named in the Storage settings of the column attributes, and LINQ to
        /// SQL reads and writes them directly when loading and saving, bypassing the setters.
        /// </summary>
        private int _Id;

        private string _Name;

        private string _Code;

        private string _Pin;

        private string _PayrollId;

        private System.Nullable<System.DateTime> _Created;

        private System.Nullable<System.DateTime> _LastModified;

        private string _LastModifiedUser;

        /// <summary>
        /// Holds a flag column only; setting it changes the row's value, and nothing here removes
        /// the row or its related rows.
        /// </summary>
        private bool _Deleted;

        private bool _Internal;

        private string _CreatedBy;

        /// <summary>
        /// Starts as Guid.Empty; OnCreated replaces that for new objects.
        /// </summary>
        private System.Guid _Guid;

        private string _Notes;

        private string _PhoneNumber;

        private bool _EnforceWorkOrder;

        /// <summary>
        /// Each EntitySet field is assigned once in the constructor and never replaced; the
        /// property setters only change its contents.
        /// </summary>
        private EntitySet<BatchTicket> _BatchTickets;

        private EntitySet<Vehicle> _Vehicles;

        private EntitySet<VehicleSchedule> _VehicleSchedules;

        private EntitySet<Collection> _Collections;

        private EntitySet<RoundTemplate> _RoundTemplates;

        private EntitySet<Round> _Rounds;

        /// <summary>
        /// Rounds where this driver is the first loader, matched on Loader1Id rather than DriverId.
        /// </summary>
        private EntitySet<Round> _Rounds1;

        /// <summary>
        /// Rounds where this driver is the second loader, matched on Loader2Id.
        /// </summary>
        private EntitySet<Round> _Rounds2;

        private EntitySet<WeighbridgeJob> _WeighbridgeJobs;

        private EntitySet<DriverEvent> _DriverEvents;

        private EntitySet<Schedule> _Schedules;

        private EntitySet<NotificationMobileResponse> _NotificationMobileResponses;

        private EntitySet<DriverCompany> _DriverCompanies;

        /// <summary>
        /// The database generates this identity value. AutoSync.OnInsert reads it back into _Id
        /// after an insert, so a new Driver shows 0 until SubmitChanges has inserted it. Every
        /// column here uses UpdateCheck.Never, so updates check no original column values for
        /// conflicts.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = UpdateCheck.Never)]
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                // The event pair fires only on a real change. Assigning the same value again
                // raises nothing, so the context sees no change and saves nothing for it.
                if ((this._Id != value))
                {
                    this.SendPropertyChanging();
                    this._Id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Name", DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // String inequality compares contents, so replacing the text with an equal but
                // separate string counts as no change.
                if ((this._Name != value))
                {
                    this.SendPropertyChanging();
                    this._Name = value;
                    this.SendPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// The column holds at most 50 characters, and the setter itself checks no length.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Code", DbType = "NVarChar(50)", UpdateCheck = UpdateCheck.Never)]
        public string Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if ((this._Code != value))
                {
                    this.SendPropertyChanging();
                    this._Code = value;
                    this.SendPropertyChanged("Code");
                }
            }
        }

        /// <summary>
        /// Stored as a plain NVarChar(MAX) text column like Name; the setter applies no format or
        /// length rule.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Pin", DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string Pin
        {
            get
            {
                return this._Pin;
            }
            set
            {
                if ((this._Pin != value))
                {
                    this.SendPropertyChanging();
                    this._Pin = value;
                    this.SendPropertyChanged("Pin");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PayrollId", DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string PayrollId
        {
            get
            {
                return this._PayrollId;
            }
            set
            {
                if ((this._PayrollId != value))
                {
                    this.SendPropertyChanging();
                    this._PayrollId = value;
                    this.SendPropertyChanged("PayrollId");
                }
            }
        }

        /// <summary>
        /// Nullable comparison counts null against a date as different and null against null as
        /// equal, so clearing an already empty date raises nothing.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Created", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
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
        /// Nothing in this class sets this column or LastModifiedUser; they change only when a
        /// caller assigns them.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastModified", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastModifiedUser", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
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

        /// <summary>
        /// Bit NOT NULL, so the column always has a value; a new Driver starts with false from the
        /// field's default.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Deleted", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Internal", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CreatedBy", DbType = "NVarChar(100)", UpdateCheck = UpdateCheck.Never)]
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
        /// Setting this through the property, as OnCreated and GuidString do, lets the context
        /// track the new value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Guid", DbType = "UniqueIdentifier", UpdateCheck = UpdateCheck.Never)]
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

        /// <summary>
        /// Note text without a length limit in the column type.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Notes", DbType = "nvarchar(max)", UpdateCheck = UpdateCheck.Never)]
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
        /// The column holds at most 20 characters, and the setter checks no length or format.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PhoneNumber", DbType = "nvarchar(20)", UpdateCheck = UpdateCheck.Never)]
        public string PhoneNumber
        {
            get
            {
                return this._PhoneNumber;
            }
            set
            {
                if ((this._PhoneNumber != value))
                {
                    this.SendPropertyChanging();
                    this._PhoneNumber = value;
                    this.SendPropertyChanged("PhoneNumber");
                }
            }
        }

        /// <summary>
        /// The "default 0" in DbType applies only to schema that LINQ to SQL creates itself; a new
        /// object already holds false from the field default.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EnforceWorkOrder", DbType = "bit default 0", UpdateCheck = UpdateCheck.Never)]
        public bool EnforceWorkOrder
        {
            get
            {
                return this._EnforceWorkOrder;
            }
            set
            {
                if ((this._EnforceWorkOrder != value))
                {
                    this.SendPropertyChanging();
                    this._EnforceWorkOrder = value;
                    this.SendPropertyChanged("EnforceWorkOrder");
                }
            }
        }

        /// <summary>
        /// Batch tickets whose DriverId equals this Id. The getter always returns the set made in
        /// the constructor. The setter calls Assign, which replaces the set's contents, running the
        /// detach callback for children removed and the attach callback for children added.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_BatchTicket", Storage = "_BatchTickets", ThisKey = "Id", OtherKey = "DriverId")]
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

        /// <summary>
        /// Matched on DefaultDriverId, so this set holds the vehicles that name this driver as
        /// their default.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_Vehicle", Storage = "_Vehicles", ThisKey = "Id", OtherKey = "DefaultDriverId")]
        public EntitySet<Vehicle> Vehicles
        {
            get
            {
                return this._Vehicles;
            }
            set
            {
                this._Vehicles.Assign(value);
            }
        }

        /// <summary>
        /// Vehicle schedules whose DriverId equals this driver's Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_VehicleSchedule", Storage = "_VehicleSchedules", ThisKey = "Id", OtherKey = "DriverId")]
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

        /// <summary>
        /// Collections whose DriverId equals this driver's Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_Collection", Storage = "_Collections", ThisKey = "Id", OtherKey = "DriverId")]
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
        /// Round templates whose DriverId equals this driver's Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_RoundTemplate", Storage = "_RoundTemplates", ThisKey = "Id", OtherKey = "DriverId")]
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

        /// <summary>
        /// Rounds whose DriverId is this driver. One Round can also appear in Rounds1 or Rounds2
        /// when the same driver holds more than one of its roles.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_Round", Storage = "_Rounds", ThisKey = "Id", OtherKey = "DriverId")]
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

        /// <summary>
        /// The association name Driver_Round1 must match the one used on the Round side for LINQ to
        /// SQL to pair the two ends.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_Round1", Storage = "_Rounds1", ThisKey = "Id", OtherKey = "Loader1Id")]
        public EntitySet<Round> Rounds1
        {
            get
            {
                return this._Rounds1;
            }
            set
            {
                this._Rounds1.Assign(value);
            }
        }

        /// <summary>
        /// Same pattern as Rounds1, keyed on Loader2Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_Round2", Storage = "_Rounds2", ThisKey = "Id", OtherKey = "Loader2Id")]
        public EntitySet<Round> Rounds2
        {
            get
            {
                return this._Rounds2;
            }
            set
            {
                this._Rounds2.Assign(value);
            }
        }

        /// <summary>
        /// Weighbridge jobs whose DriverId equals this driver's Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_WeighbridgeJob", Storage = "_WeighbridgeJobs", ThisKey = "Id", OtherKey = "DriverId")]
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
        /// Driver events whose DriverId equals this driver's Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_DriverEvent", Storage = "_DriverEvents", ThisKey = "Id", OtherKey = "DriverId")]
        public EntitySet<DriverEvent> DriverEvents
        {
            get
            {
                return this._DriverEvents;
            }
            set
            {
                this._DriverEvents.Assign(value);
            }
        }

        /// <summary>
        /// Schedules whose DriverId equals this driver's Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_Schedule", Storage = "_Schedules", ThisKey = "Id", OtherKey = "DriverId")]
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

        /// <summary>
        /// Mobile notification responses whose DriverId equals this driver's Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_NotificationMobileResponse", Storage = "_NotificationMobileResponses", ThisKey = "Id", OtherKey = "DriverId")]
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
        /// Driver and company links whose DriverId equals this driver's Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Driver_DriverCompany", Storage = "_DriverCompanies", ThisKey = "Id", OtherKey = "DriverId")]
        public EntitySet<DriverCompany> DriverCompanies
        {
            get
            {
                return this._DriverCompanies;
            }
            set
            {
                this._DriverCompanies.Assign(value);
            }
        }

        /// <summary>
        /// LINQ to SQL subscribes to this to take a copy of the original values before the first
        /// change, which it later compares to find what to update.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called before a field is written, never after, so listeners still see the old value. The
        /// handler is invoked directly from the field, and a subscriber that attaches or detaches
        /// on another thread during the call isn't guarded against.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Unlike the changing event, this one builds a new args object per call carrying the
        /// property's name.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs when a ticket is added to BatchTickets. Marking this driver as changing first lets
        /// the context record it before the relation moves. Then the child's own Driver reference
        /// is set to this driver, so both sides agree.
        /// </summary>
        private void attach_BatchTickets(BatchTicket entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Runs when a ticket leaves BatchTickets and clears the child's reference to this driver.
        /// </summary>
        private void detach_BatchTickets(BatchTicket entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Sets the vehicle's Driver reference, the side keyed on DefaultDriverId, to this driver.
        /// </summary>
        private void attach_Vehicles(Vehicle entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the vehicle's Driver reference when it leaves Vehicles.
        /// </summary>
        private void detach_Vehicles(Vehicle entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Points the added vehicle schedule at this driver.
        /// </summary>
        private void attach_VehicleSchedules(VehicleSchedule entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the vehicle schedule's driver when it leaves the set.
        /// </summary>
        private void detach_VehicleSchedules(VehicleSchedule entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Points the added collection at this driver.
        /// </summary>
        private void attach_Collections(Collection entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the collection's driver when it leaves the set.
        /// </summary>
        private void detach_Collections(Collection entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Points the added round template at this driver.
        /// </summary>
        private void attach_RoundTemplates(RoundTemplate entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the round template's driver when it leaves the set.
        /// </summary>
        private void detach_RoundTemplates(RoundTemplate entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Sets Round.Driver, the reference keyed on DriverId, not either loader reference.
        /// </summary>
        private void attach_Rounds(Round entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears only Round.Driver; the loader references on the same Round are untouched.
        /// </summary>
        private void detach_Rounds(Round entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Sets Driver1, the reference tied to Loader1Id, because this callback belongs to Rounds1.
        /// </summary>
        private void attach_Rounds1(Round entity)
        {
            this.SendPropertyChanging();
            entity.Driver1 = this;
        }

        /// <summary>
        /// Clears only Driver1, leaving Driver and Driver2 on the Round as they were.
        /// </summary>
        private void detach_Rounds1(Round entity)
        {
            this.SendPropertyChanging();
            entity.Driver1 = null;
        }

        /// <summary>
        /// Sets Driver2, the reference tied to Loader2Id, for rounds added to Rounds2.
        /// </summary>
        private void attach_Rounds2(Round entity)
        {
            this.SendPropertyChanging();
            entity.Driver2 = this;
        }

        /// <summary>
        /// Clears only Driver2 on the Round.
        /// </summary>
        private void detach_Rounds2(Round entity)
        {
            this.SendPropertyChanging();
            entity.Driver2 = null;
        }

        /// <summary>
        /// Points the added weighbridge job at this driver.
        /// </summary>
        private void attach_WeighbridgeJobs(WeighbridgeJob entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the weighbridge job's driver when it leaves the set.
        /// </summary>
        private void detach_WeighbridgeJobs(WeighbridgeJob entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Points the added driver event at this driver.
        /// </summary>
        private void attach_DriverEvents(DriverEvent entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the driver event's driver when it leaves the set.
        /// </summary>
        private void detach_DriverEvents(DriverEvent entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Points the added schedule at this driver.
        /// </summary>
        private void attach_Schedules(Schedule entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the schedule's driver when it leaves the set.
        /// </summary>
        private void detach_Schedules(Schedule entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Points the added notification response at this driver.
        /// </summary>
        private void attach_NotificationMobileResponses(NotificationMobileResponse entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the notification response's driver when it leaves the set.
        /// </summary>
        private void detach_NotificationMobileResponses(NotificationMobileResponse entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }

        /// <summary>
        /// Points the added driver and company link at this driver.
        /// </summary>
        private void attach_DriverCompanies(DriverCompany entity)
        {
            this.SendPropertyChanging();
            entity.Driver = this;
        }

        /// <summary>
        /// Clears the link's driver when it leaves DriverCompanies, the last of the thirteen
        /// relation sets.
        /// </summary>
        private void detach_DriverCompanies(DriverCompany entity)
        {
            this.SendPropertyChanging();
            entity.Driver = null;
        }
    }
}
