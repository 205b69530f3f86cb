/*
 * Maps one row of the dbo.VehicleSchedule table to an object that LINQ to SQL can load, track and
 * save. Each mapped column lives in a private field behind a property whose setter raises
 * PropertyChanging before and PropertyChanged after a real change, which is how a DataContext
 * learns the entity was edited. Child rows are held in EntitySet collections whose attach and
 * detach callbacks keep each child's back-reference in step. Parent rows (Location, Vehicle,
 * Driver) are held in EntityRef fields whose setters update both sides of the link and the
 * matching foreign-key id. One unmapped property derives a count of live jobs from three of the
 * child collections.
 */
namespace Zalronia.DataBase
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;
    
    
    /// <summary>
    /// Only members carrying Column or Association attributes are read from or written to this
    /// table, so ActiveTicketsCount is computed in memory and never stored.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VehicleSchedule")]
    public class VehicleSchedule : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared instance is passed for every PropertyChanging event; its empty property name
        /// says the entity as a whole is about to change rather than naming a property, and sharing
        /// it avoids an allocation per setter call.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Filled by the database on insert and read back into this field; see the Id property.
        /// </summary>
        private long _Id;
        
        /// <summary>
        /// The three nullable int ids are foreign keys; besides their own setters, the Vehicle,
        /// Location and Driver setters write these fields directly without raising the id's own
        /// change events.
        /// </summary>
        private System.Nullable<int> _VehicleId;
        
        private System.Nullable<System.DateTime> _Created;
        
        private System.Nullable<System.DateTime> _Date;
        
        private System.Nullable<int> _LocationId;
        
        private string _Description;
        
        /// <summary>
        /// Non-nullable bools default to false, so a new row that never sets Deleted, Active or
        /// DriverChangedByOps is written with false.
        /// </summary>
        private bool _Deleted;
        
        private System.Nullable<System.DateTime> _LastModified;
        
        private string _LastModifiedBy;
        
        private bool _Active;
        
        private System.Nullable<int> _DriverId;
        
        private System.Nullable<System.DateTime> _DriverIdLastModified;
        
        private string _DriverIdLastModifiedBy;
        
        private bool _DriverChangedByOps;
        
        /// <summary>
        /// Child collections loaded by the association on first access; created once in the
        /// constructor and never replaced, only refilled through Assign.
        /// </summary>
        private EntitySet<OperationsUserSetting> _OperationsUserSettings;
        
        private EntitySet<TicketDeAssignLog> _TicketDeAssignLogs;
        
        private EntitySet<MaterialJob> _MaterialJobs;
        
        private EntitySet<SkipJob> _SkipJobs;
        
        private EntitySet<RMCJob> _RMCJobs;
        
        /// <summary>
        /// Single parent references; a default EntityRef holds nothing and reports no loaded or
        /// assigned value until it is read from a DataContext or set.
        /// </summary>
        private EntityRef<Location> _Location;
        
        private EntityRef<Vehicle> _Vehicle;
        
        private EntityRef<Driver> _Driver;

        /// <summary>
        /// Each EntitySet gets an attach and a detach callback, so adding a child to any of these
        /// collections points that child's VehicleSchedule at this instance, and removing it clears
        /// that link.
        /// </summary>
        public VehicleSchedule()
        {
            this._OperationsUserSettings = new EntitySet<OperationsUserSetting>(new Action<OperationsUserSetting>(this.attach_OperationsUserSettings), new Action<OperationsUserSetting>(this.detach_OperationsUserSettings));
            this._TicketDeAssignLogs = new EntitySet<TicketDeAssignLog>(new Action<TicketDeAssignLog>(this.attach_TicketDeAssignLogs), new Action<TicketDeAssignLog>(this.detach_TicketDeAssignLogs));
            this._MaterialJobs = new EntitySet<MaterialJob>(new Action<MaterialJob>(this.attach_MaterialJobs), new Action<MaterialJob>(this.detach_MaterialJobs));
            this._SkipJobs = new EntitySet<SkipJob>(new Action<SkipJob>(this.attach_SkipJobs), new Action<SkipJob>(this.detach_SkipJobs));
            this._RMCJobs = new EntitySet<RMCJob>(new Action<RMCJob>(this.attach_RMCJobs), new Action<RMCJob>(this.detach_RMCJobs));
            this._Location = default(EntityRef<Location>);
            this._Vehicle = default(EntityRef<Vehicle>);
            this._Driver = default(EntityRef<Driver>);
        }

        /// <summary>
        /// Not mapped to a column; adds up the non-deleted children of the material, RMC and skip
        /// job collections. Reading the collections may load them from the database when the entity
        /// is attached to a context with deferred loading. Example: 2 material jobs with one
        /// deleted, 3 RMC jobs none deleted and no skip jobs gives 1 + 3 + 0 = 4.
        /// </summary>
        public int ActiveTicketsCount
        {
            get
            {
                var count = MaterialJobs != null ? MaterialJobs.Count(mj => !mj.Deleted) : 0;
                count += RMCJobs != null ? RMCJobs.Count(rmc => !rmc.Deleted) : 0;
                count += SkipJobs != null ? SkipJobs.Count(sj => !sj.Deleted) : 0;
                return count;
            }
        }

        /// <summary>
        /// Identity primary key: AutoSync.OnInsert copies the generated value into _Id after the
        /// insert, so a new entity reads 0 until it is submitted. UpdateCheck.Never, used on every
        /// column here, leaves the column out of the original-value conditions of UPDATE
        /// statements, so conflicting edits are not detected through it.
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
                // Assigning the value already held does nothing, so no events fire and the
                // DataContext does not see a modification.
                if ((this._Id != value))
                {
                    // Changing is raised before the field is written so a change tracker can
                    // capture the old state first.
                    this.SendPropertyChanging();
                    this._Id = value;
                    this.SendPropertyChanged("Id");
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
                    // Once the Vehicle reference has been loaded or assigned, the id may not be
                    // set on its own; it throws ForeignKeyReferenceAlreadyHasValueException, and
                    // the change has to go through the Vehicle property, which rewrites _VehicleId
                    // itself.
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
                    // Same guard as VehicleId: after Location is loaded or assigned, change the
                    // location through the Location property instead.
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
        
        /// <summary>
        /// Unbounded NVarChar(MAX) text; null is allowed and compared with != like any other value.
        /// </summary>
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
        /// LastModified and LastModifiedBy are plain columns; nothing in this class fills them, so
        /// callers set them alongside their edits.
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Active", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public bool Active
        {
            get
            {
                return this._Active;
            }
            set
            {
                if ((this._Active != value))
                {
                    this.SendPropertyChanging();
                    this._Active = value;
                    this.SendPropertyChanged("Active");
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
                    // Same guard as VehicleId: once Driver is loaded or assigned, DriverId changes
                    // only through the Driver property.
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
        /// Neither the DriverId nor the Driver setter touches DriverIdLastModified or
        /// DriverIdLastModifiedBy; they change only when set explicitly.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverIdLastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<System.DateTime> DriverIdLastModified
        {
            get
            {
                return this._DriverIdLastModified;
            }
            set
            {
                if ((this._DriverIdLastModified != value))
                {
                    this.SendPropertyChanging();
                    this._DriverIdLastModified = value;
                    this.SendPropertyChanged("DriverIdLastModified");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverIdLastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
        public string DriverIdLastModifiedBy
        {
            get
            {
                return this._DriverIdLastModifiedBy;
            }
            set
            {
                if ((this._DriverIdLastModifiedBy != value))
                {
                    this.SendPropertyChanging();
                    this._DriverIdLastModifiedBy = value;
                    this.SendPropertyChanged("DriverIdLastModifiedBy");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverChangedByOps", DbType="bit", UpdateCheck=UpdateCheck.Never)]
        public bool DriverChangedByOps
        {
            get
            {
                return this._DriverChangedByOps;
            }
            set
            {
                if ((this._DriverChangedByOps != value))
                {
                    this.SendPropertyChanging();
                    this._DriverChangedByOps = value;
                    this.SendPropertyChanged("DriverChangedByOps");
                }
            }
        }
        
        /// <summary>
        /// Children whose VehicleScheduleId equals this Id. The setter copies the given items into
        /// the existing set through Assign instead of replacing the instance, so the attach and
        /// detach callbacks stay wired up.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_OperationsUserSetting", Storage="_OperationsUserSettings", ThisKey="Id", OtherKey="VehicleScheduleId")]
        public EntitySet<OperationsUserSetting> OperationsUserSettings
        {
            get
            {
                return this._OperationsUserSettings;
            }
            set
            {
                this._OperationsUserSettings.Assign(value);
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_TicketDeAssignLog", Storage="_TicketDeAssignLogs", ThisKey="Id", OtherKey="VehicleScheduleId")]
        public EntitySet<TicketDeAssignLog> TicketDeAssignLogs
        {
            get
            {
                return this._TicketDeAssignLogs;
            }
            set
            {
                this._TicketDeAssignLogs.Assign(value);
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_MaterialJob", Storage="_MaterialJobs", ThisKey="Id", OtherKey="VehicleScheduleId")]
        public EntitySet<MaterialJob> MaterialJobs
        {
            get
            {
                return this._MaterialJobs;
            }
            set
            {
                this._MaterialJobs.Assign(value);
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_SkipJob", Storage="_SkipJobs", ThisKey="Id", OtherKey="VehicleScheduleId")]
        public EntitySet<SkipJob> SkipJobs
        {
            get
            {
                return this._SkipJobs;
            }
            set
            {
                this._SkipJobs.Assign(value);
            }
        }
        
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_RMCJob", Storage="_RMCJobs", ThisKey="Id", OtherKey="VehicleScheduleId")]
        public EntitySet<RMCJob> RMCJobs
        {
            get
            {
                return this._RMCJobs;
            }
            set
            {
                this._RMCJobs.Assign(value);
            }
        }
        
        /// <summary>
        /// IsForeignKey marks this side as the one holding the key, LocationId, that points at
        /// Location.Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_VehicleSchedule", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
        public Location Location
        {
            get
            {
                return this._Location.Entity;
            }
            set
            {
                Location previousValue = this._Location.Entity;
                // The second test lets a null assignment run on a reference that was never loaded,
                // which marks it as assigned and clears LocationId even though the entity is
                // already null.
                if (((previousValue != value) 
                            || (this._Location.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before removing this from the old parent's
                        // collection; if that removal calls back into this setter with null, the
                        // nested call sees no change and returns at once instead of recursing.
                        this._Location.Entity = null;
                        previousValue.VehicleSchedules.Remove(this);
                    }
                    this._Location.Entity = value;
                    if ((value != null))
                    {
                        // Likewise, if the Add calls back into this setter with the same value,
                        // the reference already holds it and the nested call does nothing; the key
                        // is then copied from the parent's Id straight into the field, bypassing
                        // the LocationId guard.
                        value.VehicleSchedules.Add(this);
                        this._LocationId = value.Id;
                    }
                    else
                    {
                        // Detaching from a location also clears the foreign key, so saving writes
                        // NULL to LocationId.
                        this._LocationId = default(Nullable<int>);
                    }
                    // Only "Location" is announced as changed, although LocationId changed with
                    // it.
                    this.SendPropertyChanged("Location");
                }
            }
        }
        
        /// <summary>
        /// Same pattern as Location, keyed by VehicleId against Vehicle.Id.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_VehicleSchedule", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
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
                    // Raised once before both sides of the link and _VehicleId are altered, in the
                    // same order as the Location setter.
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Vehicle.Entity = null;
                        previousValue.VehicleSchedules.Remove(this);
                    }
                    this._Vehicle.Entity = value;
                    if ((value != null))
                    {
                        value.VehicleSchedules.Add(this);
                        this._VehicleId = value.Id;
                    }
                    else
                    {
                        this._VehicleId = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("Vehicle");
                }
            }
        }
        
        /// <summary>
        /// Same pattern as Location, keyed by DriverId against Driver.Id; the driver's own
        /// VehicleSchedules collection is updated on both removal and addition.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_VehicleSchedule", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.VehicleSchedules.Remove(this);
                    }
                    this._Driver.Entity = value;
                    if ((value != null))
                    {
                        value.VehicleSchedules.Add(this);
                        // The driver's Id becomes the stored DriverId; a later Driver = null
                        // resets it to null.
                        this._DriverId = value.Id;
                    }
                    else
                    {
                        this._DriverId = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("Driver");
                }
            }
        }
        
        /// <summary>
        /// PropertyChanging and PropertyChanged are raised only through the two Send methods below;
        /// a DataContext tracking this entity subscribes to them.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Does nothing when there are no subscribers; virtual so a derived class can change how
        /// notifications are raised.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// A fresh event-args object carrying the property name is created for each change, unlike
        /// the shared one used for Changing.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Called by the EntitySet when a child is added; this entity is marked as changing first,
        /// then the child's reference is pointed here, which lets the child's own setter update its
        /// side and key.
        /// </summary>
        private void attach_OperationsUserSettings(OperationsUserSetting entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = this;
        }
        
        /// <summary>
        /// Called when a child is removed from the set; setting the child's reference to null
        /// breaks the link from the child's side.
        /// </summary>
        private void detach_OperationsUserSettings(OperationsUserSetting entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = null;
        }
        
        /// <summary>
        /// Same pairing as OperationsUserSettings, for the deassign log children.
        /// </summary>
        private void attach_TicketDeAssignLogs(TicketDeAssignLog entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = this;
        }
        
        private void detach_TicketDeAssignLogs(TicketDeAssignLog entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = null;
        }
        
        /// <summary>
        /// Material jobs attached here are among those counted by ActiveTicketsCount unless they
        /// are marked deleted.
        /// </summary>
        private void attach_MaterialJobs(MaterialJob entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = this;
        }
        
        private void detach_MaterialJobs(MaterialJob entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = null;
        }
        
        /// <summary>
        /// Same attach and detach pairing for skip jobs, also counted by ActiveTicketsCount.
        /// </summary>
        private void attach_SkipJobs(SkipJob entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = this;
        }
        
        private void detach_SkipJobs(SkipJob entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = null;
        }
        
        /// <summary>
        /// Same attach and detach pairing for RMC jobs, the third collection ActiveTicketsCount
        /// sums.
        /// </summary>
        private void attach_RMCJobs(RMCJob entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = this;
        }
        
        /// <summary>
        /// Removing an RMC job from the set clears its VehicleSchedule, so it no longer contributes
        /// to this schedule's count.
        /// </summary>
        private void detach_RMCJobs(RMCJob entity)
        {
            this.SendPropertyChanging();
            entity.VehicleSchedule = null;
        }
    }
}
