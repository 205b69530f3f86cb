/*
 * Maps a row of dbo.Notification for LINQ to SQL. The row holds title, description, timing, target
 * and audit columns, each exposed through a setter that raises PropertyChanging and
 * PropertyChanged only when the value differs. The one association is a parent-side EntitySet of
 * NotificationParam rows, matched by their NotificationId. The constructor builds that set with
 * attach and detach callbacks. Adding a param therefore points the param's Notification back at
 * this row, and removing it clears that pointer. In both cases this object raises its changing
 * event first.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Notification")]
	public partial class Notification : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared args with an empty name: listeners are told that a change is coming, not which
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.Guid> _Guid;
		
		/// <summary>
		/// Created once in the constructor and never replaced. The NotificationParams setter copies
		/// items into this instance rather than swapping it.
		/// </summary>
		private EntitySet<NotificationParam> _NotificationParams;
		
		private System.Nullable<System.DateTime> _ConfirmedDateTime;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Bit NOT NULL, so new objects start with Deleted false.
		/// </summary>
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _LookupId;
		
		private System.Nullable<System.DateTime> _NotifyDateTime;
		
		private string _NotifyDescription;
		
		private string _NotifyTitle;
		
		/// <summary>
		/// Int NOT NULL, like _Type. Both start at 0 on a new object and are stored as plain ints
		/// with no mapping in this class.
		/// </summary>
		private int _TargetDevice;
		
		private string _TargetUser;
		
		private int _Type;
		
		public Notification()
		{
			// attach_NotificationParams runs whenever an entity is added to the set and
			// detach_NotificationParams whenever one is removed. This keeps the child's back
			// reference in step with membership.
			this._NotificationParams = new EntitySet<NotificationParam>(new Action<NotificationParam>(this.attach_NotificationParams), new Action<NotificationParam>(this.detach_NotificationParams));
		}
		
		/// <summary>
		/// The database generates the identity, and AutoSync.OnInsert copies it into _Id after an
		/// insert.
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
		
		/// <summary>
		/// Not marked as database generated, so it stays null until a caller assigns a value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Guid", DbType="UniqueIdentifier", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.Guid> Guid
		{
			get
			{
				return this._Guid;
			}
			set
			{
				// Nullable comparison: null to null counts as equal and raises nothing, while null
				// to a value, or back again, counts as a change.
				if ((this._Guid != value))
				{
					this.SendPropertyChanging();
					this._Guid = value;
					this.SendPropertyChanged("Guid");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConfirmedDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ConfirmedDateTime
		{
			get
			{
				return this._ConfirmedDateTime;
			}
			set
			{
				if ((this._ConfirmedDateTime != value))
				{
					this.SendPropertyChanging();
					this._ConfirmedDateTime = value;
					this.SendPropertyChanged("ConfirmedDateTime");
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
		/// Nothing in this class sets LastModified or LastModifiedBy; callers must fill them in.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LookupId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LookupId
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotifyDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> NotifyDateTime
		{
			get
			{
				return this._NotifyDateTime;
			}
			set
			{
				if ((this._NotifyDateTime != value))
				{
					this.SendPropertyChanging();
					this._NotifyDateTime = value;
					this.SendPropertyChanged("NotifyDateTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotifyDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotifyDescription
		{
			get
			{
				return this._NotifyDescription;
			}
			set
			{
				if ((this._NotifyDescription != value))
				{
					this.SendPropertyChanging();
					this._NotifyDescription = value;
					this.SendPropertyChanged("NotifyDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotifyTitle", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotifyTitle
		{
			get
			{
				return this._NotifyTitle;
			}
			set
			{
				if ((this._NotifyTitle != value))
				{
					this.SendPropertyChanging();
					this._NotifyTitle = value;
					this.SendPropertyChanged("NotifyTitle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TargetDevice", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int TargetDevice
		{
			get
			{
				return this._TargetDevice;
			}
			set
			{
				if ((this._TargetDevice != value))
				{
					this.SendPropertyChanging();
					this._TargetDevice = value;
					this.SendPropertyChanged("TargetDevice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TargetUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TargetUser
		{
			get
			{
				return this._TargetUser;
			}
			set
			{
				if ((this._TargetUser != value))
				{
					this.SendPropertyChanging();
					this._TargetUser = value;
					this.SendPropertyChanged("TargetUser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		/// <summary>
		/// Parent side of the link: ThisKey Id is matched against NotificationParam.NotificationId,
		/// so this table holds no key column for it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Notification_NotificationParam", Storage="_NotificationParams", ThisKey="Id", OtherKey="NotificationId")]
		public EntitySet<NotificationParam> NotificationParams
		{
			get
			{
				return this._NotificationParams;
			}
			set
			{
				// Assign replaces the set's contents in place. The attach and detach callbacks
				// then run for the items that enter and leave, so each param's Notification stays
				// in step.
				this._NotificationParams.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing without subscribers.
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
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a param is added to NotificationParams. This Notification first reports that
		/// it is changing, then the param's own Notification reference is pointed at this object.
		/// </summary>
		private void attach_NotificationParams(NotificationParam entity)
		{
			this.SendPropertyChanging();
			entity.Notification = this;
		}
		
		/// <summary>
		/// Runs when a param leaves the set. It reports the change, then clears the param's
		/// Notification reference.
		/// </summary>
		private void detach_NotificationParams(NotificationParam entity)
		{
			this.SendPropertyChanging();
			entity.Notification = null;
		}
	}
}
