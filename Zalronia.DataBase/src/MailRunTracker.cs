/*
 * Maps one row of the dbo.MailRunTracker table to an object that LINQ to SQL can load, track and
 * save. Every mapped setter ignores a value equal to the current one. Otherwise it raises
 * PropertyChanging, writes the field and raises PropertyChanged, so a listening DataContext
 * records the entity as modified before its first change. The LetterOptionsId and MailTemplateId
 * keys are each paired with a reference property: once that reference is loaded or assigned, the
 * key can only change through it. The MailQues collection links this row's Id to each MailQue's
 * MailRunTrackerId, and its attach and detach callbacks set or clear each item's MailRunTracker
 * back-reference.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MailRunTracker")]
	public partial class MailRunTracker : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Every PropertyChanging event sends this one shared instance, whose property name is
		/// empty. Listeners therefore learn that the object is about to change but not which
		/// member, and no new args object is allocated per set.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<int> _DutyOfCareRunTrackerId;
		
		private System.Nullable<int> _InvoiceRunTrackerId;
		
		private System.Nullable<System.DateTime> _LastUpdated;
		
		private string _LastUpdatedBy;
		
		private System.Nullable<int> _LetterOptionsId;
		
		private System.Nullable<int> _LetterTemplateId;
		
		private System.Nullable<int> _MailTemplateId;
		
		private System.Nullable<int> _RunType;
		
		/// <summary>
		/// Holds the MailQue rows whose MailRunTrackerId matches this row's Id. It is created in
		/// the constructor together with the callbacks that keep each child's back-reference in
		/// step.
		/// </summary>
		private EntitySet<MailQue> _MailQues;
		
		/// <summary>
		/// Holds the LetterOption matched by _LetterOptionsId. While it has neither a loaded nor an
		/// assigned entity, LetterOptionsId may still be written directly.
		/// </summary>
		private EntityRef<LetterOption> _LetterOption;
		
		private System.Nullable<System.DateTime> _StartMailRunDateTime;
		
		/// <summary>
		/// Holds the MailTemplate matched by _MailTemplateId and guards MailTemplateId the same way
		/// _LetterOption guards LetterOptionsId.
		/// </summary>
		private EntityRef<MailTemplate> _MailTemplate;
		
		public MailRunTracker()
		{
			// The set must exist before any Add or Assign. Both route new items through
			// attach_MailQues, and removals go through detach_MailQues.
			this._MailQues = new EntitySet<MailQue>(new Action<MailQue>(this.attach_MailQues), new Action<MailQue>(this.detach_MailQues));
			// A default EntityRef starts with no entity and HasLoadedOrAssignedValue false, which
			// is why the matching key setter accepts writes until a reference is assigned.
			this._LetterOption = default(EntityRef<LetterOption>);
			this._MailTemplate = default(EntityRef<MailTemplate>);
		}
		
		/// <summary>
		/// Primary key filled by the database: IsDbGenerated keeps it out of the INSERT, and
		/// AutoSync.OnInsert reads the new identity back into _Id afterwards. UpdateCheck.Never,
		/// used on every column in this class, leaves the column out of the optimistic concurrency
		/// comparison when updating.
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
				// Setting the value it already has raises no events and leaves the entity
				// unmodified.
				if ((this._Id != value))
				{
					// Raised before the write so a change tracker can capture the state before the
					// change. Writing first would let the tracker mistake the new value for the
					// original.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Nullable DateTime compared with lifted !=: null to null is no change, but null to any
		/// date, or any date to null, is a change.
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
		
		/// <summary>
		/// String != compares text, so assigning an equal string built elsewhere raises nothing and
		/// marks nothing modified.
		/// </summary>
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
		/// A Bit NOT NULL column maps to a plain bool, so a new instance starts false and the
		/// column never receives null.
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
		/// A plain int column with no reference object mapped to it in this class, so any value,
		/// including null, is stored without a guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DutyOfCareRunTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DutyOfCareRunTrackerId
		{
			get
			{
				return this._DutyOfCareRunTrackerId;
			}
			set
			{
				if ((this._DutyOfCareRunTrackerId != value))
				{
					this.SendPropertyChanging();
					this._DutyOfCareRunTrackerId = value;
					this.SendPropertyChanged("DutyOfCareRunTrackerId");
				}
			}
		}
		
		/// <summary>
		/// Like DutyOfCareRunTrackerId, a raw key that this class never checks or resolves.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceRunTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InvoiceRunTrackerId
		{
			get
			{
				return this._InvoiceRunTrackerId;
			}
			set
			{
				if ((this._InvoiceRunTrackerId != value))
				{
					this.SendPropertyChanging();
					this._InvoiceRunTrackerId = value;
					this.SendPropertyChanged("InvoiceRunTrackerId");
				}
			}
		}
		
		/// <summary>
		/// Nothing in this class fills this or LastUpdatedBy; they hold whatever the caller
		/// assigns.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdated", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastUpdated
		{
			get
			{
				return this._LastUpdated;
			}
			set
			{
				if ((this._LastUpdated != value))
				{
					this.SendPropertyChanging();
					this._LastUpdated = value;
					this.SendPropertyChanged("LastUpdated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdatedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LastUpdatedBy
		{
			get
			{
				return this._LastUpdatedBy;
			}
			set
			{
				if ((this._LastUpdatedBy != value))
				{
					this.SendPropertyChanging();
					this._LastUpdatedBy = value;
					this.SendPropertyChanged("LastUpdatedBy");
				}
			}
		}
		
		/// <summary>
		/// Key half of the LetterOption association: it holds the Id of the referenced
		/// LetterOption.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LetterOptionsId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LetterOptionsId
		{
			get
			{
				return this._LetterOptionsId;
			}
			set
			{
				if ((this._LetterOptionsId != value))
				{
					// Once LetterOption has been loaded or assigned, writing the raw key throws
					// ForeignKeyReferenceAlreadyHasValueException, since key and reference could
					// then disagree. In that state, assign LetterOption instead; its setter
					// updates this field.
					if (this._LetterOption.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LetterOptionsId = value;
					this.SendPropertyChanged("LetterOptionsId");
				}
			}
		}
		
		/// <summary>
		/// Unlike LetterOptionsId, no reference object is mapped to this key here, so it is a plain
		/// value with no guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LetterTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LetterTemplateId
		{
			get
			{
				return this._LetterTemplateId;
			}
			set
			{
				if ((this._LetterTemplateId != value))
				{
					this.SendPropertyChanging();
					this._LetterTemplateId = value;
					this.SendPropertyChanged("LetterTemplateId");
				}
			}
		}
		
		/// <summary>
		/// Key half of the MailTemplate association, guarded by _MailTemplate in the same way.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MailTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MailTemplateId
		{
			get
			{
				return this._MailTemplateId;
			}
			set
			{
				if ((this._MailTemplateId != value))
				{
					if (this._MailTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MailTemplateId = value;
					this.SendPropertyChanged("MailTemplateId");
				}
			}
		}
		
		/// <summary>
		/// Stored as a raw int; no enum conversion is applied to it in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RunType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RunType
		{
			get
			{
				return this._RunType;
			}
			set
			{
				if ((this._RunType != value))
				{
					this.SendPropertyChanging();
					this._RunType = value;
					this.SendPropertyChanged("RunType");
				}
			}
		}
		
		/// <summary>
		/// One-to-many from this row's Id to MailQue.MailRunTrackerId. IsForeignKey is absent, so
		/// the key column lives on the MailQue side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MailRunTracker_MailQue", Storage="_MailQues", ThisKey="Id", OtherKey="MailRunTrackerId")]
		public EntitySet<MailQue> MailQues
		{
			get
			{
				return this._MailQues;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than swapping the set
				// object, so the callbacks stay wired. Removed items pass through detach_MailQues
				// and added ones through attach_MailQues.
				this._MailQues.Assign(value);
			}
		}
		
		/// <summary>
		/// IsForeignKey marks this side as owning the key: LetterOptionsId here points at
		/// LetterOption.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="LetterOption_MailRunTracker", Storage="_LetterOption", ThisKey="LetterOptionsId", OtherKey="Id", IsForeignKey=true)]
		public LetterOption LetterOption
		{
			get
			{
				return this._LetterOption.Entity;
			}
			set
			{
				LetterOption previousValue = this._LetterOption.Entity;
				// The second test forces the write when nothing has been loaded or assigned yet.
				// Example: on a new tracker, previous and value are both null, yet the branch
				// still runs, marks the reference as assigned and sets LetterOptionsId to null.
				if (((previousValue != value) 
							|| (this._LetterOption.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clears the old reference before the new one is stored. This setter
						// updates no collection on LetterOption.
						this._LetterOption.Entity = null;
					}
					this._LetterOption.Entity = value;
					if ((value != null))
					{
						// Written straight to the field because the LetterOptionsId setter would
						// now throw, with the reference already assigned. The key is copied from
						// value.Id as it stands at this moment.
						this._LetterOptionsId = value.Id;
					}
					else
					{
						// A null reference gives a null key, so the row is saved with no letter
						// option.
						this._LetterOptionsId = default(Nullable<int>);
					}
					// Reports the reference's name only, although the key field changed as well;
					// listeners watching LetterOptionsId get no event.
					this.SendPropertyChanged("LetterOption");
				}
			}
		}
		
		/// <summary>
		/// A nullable date column; null to null is not a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartMailRunDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> StartMailRunDateTime
		{
			get
			{
				return this._StartMailRunDateTime;
			}
			set
			{
				if ((this._StartMailRunDateTime != value))
				{
					this.SendPropertyChanging();
					this._StartMailRunDateTime = value;
					this.SendPropertyChanged("StartMailRunDateTime");
				}
			}
		}
		
		/// <summary>
		/// IsForeignKey: MailTemplateId here points at MailTemplate.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MailTemplate_MailRunTracker", Storage="_MailTemplate", ThisKey="MailTemplateId", OtherKey="Id", IsForeignKey=true)]
		public MailTemplate MailTemplate
		{
			get
			{
				return this._MailTemplate.Entity;
			}
			set
			{
				MailTemplate previousValue = this._MailTemplate.Entity;
				// Same forced-write rule as LetterOption: an unloaded, unassigned reference is
				// always written, even when setting null over null.
				if (((previousValue != value) 
							|| (this._MailTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MailTemplate.Entity = null;
					}
					this._MailTemplate.Entity = value;
					if ((value != null))
					{
						// Bypasses the MailTemplateId setter, which would throw now that the
						// reference is assigned.
						this._MailTemplateId = value.Id;
					}
					else
					{
						// Clearing the reference clears the key as well.
						this._MailTemplateId = default(Nullable<int>);
					}
					this.SendPropertyChanged("MailTemplate");
				}
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-name args before every change, including changes to
		/// MailQues membership. LINQ to SQL's change tracking listens to this event.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each change with the property name; association setters report the
		/// reference name, not the key name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual so a subclass can hook every change; with no subscribers it does nothing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike SendPropertyChanging, this allocates new args on each call because each one
		/// carries its property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an item joins MailQues: raises this tracker's PropertyChanging, then points
		/// the item's MailRunTracker at this object.
		/// </summary>
		private void attach_MailQues(MailQue entity)
		{
			this.SendPropertyChanging();
			entity.MailRunTracker = this;
		}
		
		/// <summary>
		/// Runs when an item leaves MailQues: raises PropertyChanging and clears the item's
		/// MailRunTracker back-reference.
		/// </summary>
		private void detach_MailQues(MailQue entity)
		{
			this.SendPropertyChanging();
			entity.MailRunTracker = null;
		}
	}
}
