/*
 * Maps a row of dbo.Event to an object that reports its changes through INotifyPropertyChanging
 * and INotifyPropertyChanged and reaches related rows through LINQ to SQL entity references and
 * sets. Scalar setters write their backing field only when the value differs, raising the changing
 * notice before the write and the changed notice after. Each foreign-key id shares state with a
 * navigation property. Setting the navigation property rewrites the id field and updates the other
 * side's Events collection. Setting the id directly throws once the reference has been loaded or
 * assigned. ParentId links an event to a parent event whose Events set lists its children.
 */
namespace Zalronia.DataBase
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;

    [Table(Name = "dbo.Event")]
    public class Event : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One instance is reused by every SendPropertyChanging call, so handlers always receive an
        /// empty property name and cannot tell from the arguments which property is about to
        /// change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private int _Id;

        private int _ActionTypeId;

        private System.Nullable<int> _AccountId;

        private System.Nullable<int> _AddressId;

        private string _Subject;

        private string _Notes;

        private string _Comments;

        private string _Assignee;

        /// <summary>
        /// Storage for ContactId; the Column attribute on ContactId names this field by string, so
        /// renaming the field means changing that Storage value too.
        /// </summary>
        private System.Nullable<int> _CotactId;

        private string _ContactName;

        private string _ContactEmail;

        /// <summary>
        /// Storage for ContactNumber; the changed notice carries the property name ContactNumber,
        /// not this field's name.
        /// </summary>
        private string _ContactNo;

        private System.Nullable<int> _Priority;

        private int _StatusId;

        private System.DateTime _LastModified;

        private string _LastModifiedBy;

        private System.DateTime _Created;

        private string _CreatedBy;

        private bool _Deleted;

        private System.Nullable<System.DateTime> _ActionDate;

        private System.Nullable<System.DateTime> _EndDate;

        private System.Nullable<int> _LookupId;

        private System.Nullable<int> _ParentId;

        private System.Nullable<int> _CaseId;

        /// <summary>
        /// Children of this event, meaning rows whose ParentId equals this Id; the callbacks wired
        /// in the constructor set or clear each child's Event1.
        /// </summary>
        private EntitySet<Event> _Events;

        /// <summary>
        /// Assignee rows whose EventId equals this Id.
        /// </summary>
        private EntitySet<EventAssignee> _EventAssignees;

        /// <summary>
        /// Each EntityRef holds the related object for one foreign key; its
        /// HasLoadedOrAssignedValue flag decides whether the matching id setter may still be used.
        /// </summary>
        private EntityRef<EventActionType> _EventActionType;

        private EntityRef<EventStatus> _EventStatus;

        private EntityRef<Event> _Event1;

        private EntityRef<Case> _Case;
        /// <summary>
        /// Builds both sets with callbacks that run on add and remove, and leaves each reference
        /// empty with nothing loaded or assigned, so the id setters are allowed until a related
        /// object is set.
        /// </summary>
        public Event()
        {
            _Events = new EntitySet<Event>(new Action<Event>(attach_Events), new Action<Event>(detach_Events));
            _EventAssignees = new EntitySet<EventAssignee>(new Action<EventAssignee>(attach_EventAssignees), new Action<EventAssignee>(detach_EventAssignees));
            _EventActionType = default(EntityRef<EventActionType>);
            _EventStatus = default(EntityRef<EventStatus>);
            _Event1 = default(EntityRef<Event>);
            _Case = default(EntityRef<Case>);
        }

        /// <summary>
        /// Primary key produced by the database: IsDbGenerated with AutoSync.OnInsert reads the
        /// identity back into this property after an insert, so a new Event keeps the default 0
        /// unless set before then.
        /// </summary>
        [Column(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                // Assigning the value already held is a no-op with no notices; setting Id to 5
                // when it is already 5 raises nothing.
                if ((this._Id != value))
                {
                    // Changing is raised before the write so a listener can still read the old
                    // value; changed is raised after, naming the property.
                    this.SendPropertyChanging();
                    this._Id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        [Column(Storage = "_ActionTypeId", DbType = "Int NOT NULL")]
        public int ActionTypeId
        {
            get
            {
                return this._ActionTypeId;
            }
            set
            {
                if ((this._ActionTypeId != value))
                {
                    // Once an action type object is loaded or assigned, the id must follow that
                    // object, so a direct change here would leave the two disagreeing; callers set
                    // EventActionType instead, which writes this field itself.
                    if (this._EventActionType.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._ActionTypeId = value;
                    this.SendPropertyChanged("ActionTypeId");
                }
            }
        }

        [Column(Storage = "_AccountId", DbType = "Int")]
        public System.Nullable<int> AccountId
        {
            get
            {
                return this._AccountId;
            }
            set
            {
                // Lifted comparison on int?: null against null counts as equal and raises nothing,
                // while null to 7 or 7 to null counts as a change.
                if ((this._AccountId != value))
                {
                    this.SendPropertyChanging();
                    this._AccountId = value;
                    this.SendPropertyChanged("AccountId");
                }
            }
        }

        [Column(Storage = "_AddressId", DbType = "Int")]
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
                    this.SendPropertyChanging();
                    this._AddressId = value;
                    this.SendPropertyChanged("AddressId");
                }
            }
        }

        /// <summary>
        /// CanBeNull = false describes the column to the mapping; the setter itself does not reject
        /// null.
        /// </summary>
        [Column(Storage = "_Subject", DbType = "NVarChar(500) NOT NULL", CanBeNull = false)]
        public string Subject
        {
            get
            {
                return this._Subject;
            }
            set
            {
                // String inequality compares contents, so assigning an equal but separate string
                // instance raises no notices.
                if ((this._Subject != value))
                {
                    this.SendPropertyChanging();
                    this._Subject = value;
                    this.SendPropertyChanged("Subject");
                }
            }
        }

        [Column(Storage = "_Notes", DbType = "NVarChar(MAX) NOT NULL")]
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

        [Column(Storage = "_Comments", DbType = "NVarChar(MAX)")]
        public string Comments
        {
            get
            {
                return this._Comments;
            }
            set
            {
                if ((this._Comments != value))
                {
                    this.SendPropertyChanging();
                    this._Comments = value;
                    this.SendPropertyChanged("Comments");
                }
            }
        }

        [Column(Storage = "_Assignee", DbType = "NVarChar(1000) NOT NULL", CanBeNull = false)]
        public string Assignee
        {
            get
            {
                return this._Assignee;
            }
            set
            {
                if ((this._Assignee != value))
                {
                    this.SendPropertyChanging();
                    this._Assignee = value;
                    this.SendPropertyChanged("Assignee");
                }
            }
        }

        [Column(Storage = "_CotactId", DbType = "Int")]
        public System.Nullable<int> ContactId
        {
            get
            {
                return this._CotactId;
            }
            set
            {
                if ((this._CotactId != value))
                {
                    this.SendPropertyChanging();
                    this._CotactId = value;
                    this.SendPropertyChanged("ContactId");
                }
            }
        }

        [Column(Storage = "_ContactName", DbType = "NVarChar(400)")]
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

        [Column(Storage = "_ContactEmail", DbType = "NVarChar(500)")]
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

        [Column(Storage = "_ContactNo", DbType = "NVarChar(40)")]
        public string ContactNumber
        {
            get
            {
                return this._ContactNo;
            }
            set
            {
                if ((this._ContactNo != value))
                {
                    this.SendPropertyChanging();
                    this._ContactNo = value;
                    this.SendPropertyChanged("ContactNumber");
                }
            }
        }

        [Column(Storage = "_Priority", DbType = "Int")]
        public System.Nullable<int> Priority
        {
            get
            {
                return this._Priority;
            }
            set
            {
                if ((this._Priority != value))
                {
                    this.SendPropertyChanging();
                    this._Priority = value;
                    this.SendPropertyChanged("Priority");
                }
            }
        }

        [Column(Storage = "_StatusId", DbType = "Int NOT NULL")]
        public int StatusId
        {
            get
            {
                return this._StatusId;
            }
            set
            {
                if ((this._StatusId != value))
                {
                    // Same rule as ActionTypeId: once an EventStatus object is loaded or assigned,
                    // change the status through EventStatus rather than this id.
                    if (this._EventStatus.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._StatusId = value;
                    this.SendPropertyChanged("StatusId");
                }
            }
        }

        [Column(Storage = "_LastModified", DbType = "DateTime NOT NULL")]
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

        [Column(Storage = "_LastModifiedBy", DbType = "NVarChar(500) NOT NULL", CanBeNull = false)]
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

        [Column(Storage = "_Created", DbType = "DateTime NOT NULL")]
        public System.DateTime Created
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

        [Column(Storage = "_CreatedBy", DbType = "NVarChar(500) NOT NULL", CanBeNull = false)]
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

        [Column(Storage = "_Deleted", DbType = "Bit NOT NULL")]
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
        /// UpdateCheck.Never leaves this column out of the optimistic concurrency check on update,
        /// while the columns above keep the default check; EndDate, LookupId, ParentId and CaseId
        /// are excluded the same way.
        /// </summary>
        [Column(Storage = "_ActionDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> ActionDate
        {
            get
            {
                return this._ActionDate;
            }
            set
            {
                if ((this._ActionDate != value))
                {
                    this.SendPropertyChanging();
                    this._ActionDate = value;
                    this.SendPropertyChanged("ActionDate");
                }
            }
        }

        [Column(Storage = "_EndDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<System.DateTime> EndDate
        {
            get
            {
                return this._EndDate;
            }
            set
            {
                if ((this._EndDate != value))
                {
                    this.SendPropertyChanging();
                    this._EndDate = value;
                    this.SendPropertyChanged("EndDate");
                }
            }
        }

        [Column(Storage = "_LookupId", DbType = "int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> LookupId
        {
            get
            {
                return this._LookupId;
            }
            set
            {
                if ((this._LookupId != value))
                {
                    this.SendPropertyChanging();
                    this._LookupId = value;
                    this.SendPropertyChanged("LookupId");
                }
            }
        }

        [Column(Storage = "_ParentId", DbType = "int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> ParentId
        {
            get
            {
                return this._ParentId;
            }
            set
            {
                if ((this._ParentId != value))
                {
                    // Once Event1 is loaded or assigned, the parent is changed through Event1,
                    // which writes this field and moves this event between the parents' Events
                    // sets.
                    if (this._Event1.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._ParentId = value;
                    this.SendPropertyChanged("ParentId");
                }
            }
        }

        [Column(Storage = "_CaseId", DbType = "int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> CaseId
        {
            get
            {
                return this._CaseId;
            }
            set
            {
                if ((this._CaseId != value))
                {
                    // Once a Case object is loaded or assigned, the link is changed through the
                    // Case property instead of this id.
                    if (this._Case.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._CaseId = value;
                    this.SendPropertyChanged("CaseId");
                }
            }
        }

        /// <summary>
        /// Self-association: this set and Event1 share the name Event_Event, pairing the children
        /// listed here, by this Id, with each child's ParentId.
        /// </summary>
        [Association(Name = "Event_Event", Storage = "_Events", ThisKey = "Id", OtherKey = "ParentId")]
        public EntitySet<Event> Events
        {
            get
            {
                return this._Events;
            }
            set
            {
                // Assign changes the contents of the existing set instead of replacing the field,
                // so the callbacks wired in the constructor stay in place.
                this._Events.Assign(value);
            }
        }

        [Association(Name = "Event_EventAssignee", Storage = "_EventAssignees", ThisKey = "Id", OtherKey = "EventId")]
        public EntitySet<EventAssignee> EventAssignees
        {
            get
            {
                return this._EventAssignees;
            }
            set
            {
                this._EventAssignees.Assign(value);
            }
        }

        [Association(Name = "EventActionType_Event", Storage = "_EventActionType", ThisKey = "ActionTypeId", OtherKey = "Id", IsForeignKey = true)]
        public EventActionType EventActionType
        {
            get
            {
                return this._EventActionType.Entity;
            }
            set
            {
                EventActionType previousValue = this._EventActionType.Entity;
                // Proceeds when the object differs or when nothing has been loaded or assigned
                // yet, so a first assignment goes through even if it matches the current empty
                // value.
                if (((previousValue != value)
                            || (this._EventActionType.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // The reference is cleared before leaving the old action type's Events, so
                        // when that set's detach callback sets EventActionType to null on this
                        // event, the nested call finds null already stored and changes nothing.
                        this._EventActionType.Entity = null;
                        previousValue.Events.Remove(this);
                    }
                    // Stored before value.Events.Add, because Add runs
                    // EventActionType.attach_Events, which sets this property to the same object
                    // again; the guard then sees no difference, so the recursion stops after one
                    // level.
                    this._EventActionType.Entity = value;
                    if ((value != null))
                    {
                        value.Events.Add(this);
                        // Written straight to the field rather than through ActionTypeId, whose
                        // setter would throw now that the reference holds an assigned value; no
                        // ActionTypeId changed notice is raised. Id is copied once here, so a
                        // later change to the type's Id is not carried over.
                        this._ActionTypeId = value.Id;
                    }
                    else
                    {
                        // The key is non-nullable, so clearing the action type leaves ActionTypeId
                        // at 0 rather than null.
                        this._ActionTypeId = default(int);
                    }
                    this.SendPropertyChanged("EventActionType");
                }
            }
        }

        [Association(Name = "EventStatus_Event", Storage = "_EventStatus", ThisKey = "StatusId", OtherKey = "Id", IsForeignKey = true)]
        public EventStatus EventStatus
        {
            get
            {
                return this._EventStatus.Entity;
            }
            set
            {
                // Follows the same steps as EventActionType, keeping StatusId and the status
                // object's Events collection in step.
                EventStatus previousValue = this._EventStatus.Entity;
                if (((previousValue != value)
                            || (this._EventStatus.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._EventStatus.Entity = null;
                        previousValue.Events.Remove(this);
                    }
                    this._EventStatus.Entity = value;
                    if ((value != null))
                    {
                        value.Events.Add(this);
                        this._StatusId = value.Id;
                    }
                    else
                    {
                        // Clearing the status leaves StatusId at 0, since the key is a plain int.
                        this._StatusId = default(int);
                    }
                    this.SendPropertyChanged("EventStatus");
                }
            }
        }

        [Association(Name = "Event_Event", Storage = "_Event1", ThisKey = "ParentId", OtherKey = "Id", IsForeignKey = true)]
        public Event Event1
        {
            get
            {
                return this._Event1.Entity;
            }
            set
            {
                Event previousValue = this._Event1.Entity;
                if (((previousValue != value)
                            || (this._Event1.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Event1.Entity = null;
                        previousValue.Events.Remove(this);
                    }
                    // Example: setting child.Event1 = parent stores parent here, then
                    // parent.Events.Add(child) runs parent.attach_Events(child), which sets
                    // child.Event1 = parent again. The inner call finds parent already stored and
                    // the reference assigned, so it returns without notices, and _ParentId then
                    // becomes parent.Id.
                    this._Event1.Entity = value;
                    if ((value != null))
                    {
                        value.Events.Add(this);
                        this._ParentId = value.Id;
                    }
                    else
                    {
                        // The parent key is nullable, so clearing the parent sets ParentId to
                        // null, unlike the action type and status keys, which fall back to 0.
                        this._ParentId = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("Event1");
                }
            }
        }

        [Association(Name = "Case_Event", Storage = "_Case", ThisKey = "CaseId", OtherKey = "Id", IsForeignKey = true)]
        public Case Case
        {
            get
            {
                return this._Case.Entity;
            }
            set
            {
                // Same pattern for the Case link: the old case's Events loses this event, the new
                // one gains it, and _CaseId follows the new case's Id.
                Case previousValue = this._Case.Entity;
                if (((previousValue != value)
                            || (this._Case.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Case.Entity = null;
                        previousValue.Events.Remove(this);
                    }
                    this._Case.Entity = value;
                    if ((value != null))
                    {
                        value.Events.Add(this);
                        this._CaseId = value.Id;
                    }
                    else
                    {
                        // A cleared case leaves CaseId null.
                        this._CaseId = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("Case");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can change how notices go out. The attach and detach callbacks
        /// also call it, so changes to this event's child sets mark the event itself as changing.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Allocates fresh arguments on each call carrying the property name, which for ContactId
        /// and ContactNumber differs from the storage field name.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Runs when a child is added to Events: marks this parent as changing, then sets the
        /// child's Event1, whose setter writes the child's ParentId from this Id and calls Add on
        /// this set again.
        /// </summary>
        private void attach_Events(Event entity)
        {
            this.SendPropertyChanging();
            entity.Event1 = this;
        }

        /// <summary>
        /// Runs when a child leaves Events: clearing the child's Event1 resets its ParentId to
        /// null.
        /// </summary>
        private void detach_Events(Event entity)
        {
            this.SendPropertyChanging();
            entity.Event1 = null;
        }

        private void attach_EventAssignees(EventAssignee entity)
        {
            this.SendPropertyChanging();
            // Points the added assignee row back at this event through its Event property.
            entity.Event = this;
        }

        private void detach_EventAssignees(EventAssignee entity)
        {
            this.SendPropertyChanging();
            // Detaches a removed assignee row from this event by clearing its Event property.
            entity.Event = null;
        }
    }
}
