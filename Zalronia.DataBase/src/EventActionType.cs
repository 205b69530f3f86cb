/*
 * Maps a row of dbo.EventActionType, whose Events set holds the Event rows with an ActionTypeId
 * equal to its Id. Scalar setters follow the same pattern as Event: compare with the field, raise
 * the changing notice, write, then raise the changed notice. The set's attach and detach callbacks
 * set or clear each Event's EventActionType. Event's setter then writes ActionTypeId and calls
 * back into this set, so membership and key stay in step whichever side starts the change.
 */
namespace Zalronia.DataBase
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    [Table(Name = "dbo.EventActionType")]
    public class EventActionType : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Reused by every SendPropertyChanging call, so handlers always see an empty property
        /// name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _Id;

        private string _Description;

        private System.Nullable<bool> _Locked;

        private System.DateTime _LastModified;

        private string _LastModifiedBy;

        private System.Nullable<System.DateTime> _Created;

        private string _CreatedBy;

        private bool _Deleted;

        private string _MapColour;

        private string _Code;

        private System.Nullable<bool> _IncludeInSummary;

        private bool _RaiseNotification;

        /// <summary>
        /// Events whose ActionTypeId matches this Id, kept in step through the callbacks wired in
        /// the constructor.
        /// </summary>
        private EntitySet<Event> _Events;
        public EventActionType()
        {
            // Creates the set with attach and detach callbacks, so each add or remove also sets or
            // clears that Event's EventActionType.
            _Events = new EntitySet<Event>(new Action<Event>(attach_Events), new Action<Event>(detach_Events));
        }

        /// <summary>
        /// Identity key read back after insert. Every column of this class has UpdateCheck.Never,
        /// so an update is not compared against earlier values and a concurrent change to the row
        /// is overwritten rather than reported as a conflict.
        /// </summary>
        [Column(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_Description", DbType = "NVarChar(255) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_Locked", DbType = "Bit", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<bool> Locked
        {
            get
            {
                return this._Locked;
            }
            set
            {
                // Nullable comparison: null differs from both true and false, so moving from null
                // to false raises both notices.
                if ((this._Locked != value))
                {
                    this.SendPropertyChanging();
                    this._Locked = value;
                    this.SendPropertyChanged("Locked");
                }
            }
        }

        [Column(Storage = "_LastModified", DbType = "DateTime NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public System.DateTime LastModified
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

        [Column(Storage = "_LastModifiedBy", DbType = "NVarChar(250) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_Created", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_CreatedBy", DbType = "NVarChar(250) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_Deleted", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_MapColour", DbType = "nvarchar(20)", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string MapColour
        {
            get
            {
                return this._MapColour;
            }
            set
            {
                // The setter does not enforce CanBeNull = false; a null is stored and notified
                // like any other value.
                if ((this._MapColour != value))
                {
                    this.SendPropertyChanging();
                    this._MapColour = value;
                    this.SendPropertyChanged("MapColour");
                }
            }
        }

        [Column(Storage = "_Code", DbType = "nvarchar(10)", UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_IncludeInSummary", DbType = "bit", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<bool> IncludeInSummary
        {
            get
            {
                return this._IncludeInSummary;
            }
            set
            {
                if ((this._IncludeInSummary != value))
                {
                    this.SendPropertyChanging();
                    this._IncludeInSummary = value;
                    this.SendPropertyChanged("IncludeInSummary");
                }
            }
        }

        [Column(Storage = "_RaiseNotification", DbType = "bit", UpdateCheck = UpdateCheck.Never)]
        public bool RaiseNotification
        {
            get
            {
                return this._RaiseNotification;
            }
            set
            {
                if ((this._RaiseNotification != value))
                {
                    this.SendPropertyChanging();
                    this._RaiseNotification = value;
                    this.SendPropertyChanged("RaiseNotification");
                }
            }
        }

        /// <summary>
        /// ThisKey Id and OtherKey ActionTypeId pair with Event's EventActionType association of
        /// the same name.
        /// </summary>
        [Association(Name = "EventActionType_Event", Storage = "_Events", ThisKey = "Id", OtherKey = "ActionTypeId")]
        public EntitySet<Event> Events
        {
            get
            {
                return this._Events;
            }
            set
            {
                // Assign changes the existing set's contents instead of replacing the field, so
                // the callbacks stay attached.
                this._Events.Assign(value);
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised before each field write and by the attach and detach callbacks, so adding or
        /// removing an Event also marks this action type as changing.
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
                // New arguments per call, carrying the name of the property that changed.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Example: if e.EventActionType = B where e had type A, e leaves A.Events, stores B, then
        /// calls B.Events.Add(e), which lands here and sets e.EventActionType = B again. That
        /// nested call sees B already stored and returns, and e.ActionTypeId becomes B.Id.
        /// </summary>
        private void attach_Events(Event entity)
        {
            this.SendPropertyChanging();
            entity.EventActionType = this;
        }

        private void detach_Events(Event entity)
        {
            // Clearing the reference sets the event's ActionTypeId to 0, the default of its
            // non-nullable key.
            this.SendPropertyChanging();
            entity.EventActionType = null;
        }
    }
}
