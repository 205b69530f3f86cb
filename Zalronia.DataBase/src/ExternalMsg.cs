/*
 * Maps rows of dbo.ExternalMsg to change-tracked objects and owns the one-to-many link to
 * ExternalMsgItem rows whose ExternalMsgId equals this message's Id. Besides text columns such as
 * Identifier, Table, Application and FailedReason, it carries nullable Created, Sent, Applied and
 * Failed timestamps and three byte-sized codes, MsgDirection, TargetType and Type, whose values
 * nothing here interprets. The constructor wires the ExternalMsgItems set to
 * attach_ExternalMsgItems and detach_ExternalMsgItems, which set or clear each item's ExternalMsg
 * reference. That setter on the item then copies or clears its ExternalMsgId, so adding an item to
 * the set is enough to link it.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ExternalMsg")]
	public partial class ExternalMsg : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared empty-name instance, so PropertyChanging never reports which column is
		/// changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Null means no time has been recorded; Applied, Created, Failed and Sent each map to a
		/// nullable DateTime column and all start null on a new instance.
		/// </summary>
		private System.Nullable<System.DateTime> _Applied;
		
		private System.Nullable<System.DateTime> _Created;
		
		private bool _Deleted;
		
		/// <summary>
		/// Created once in the constructor and never replaced; the property setter only refills it.
		/// </summary>
		private EntitySet<ExternalMsgItem> _ExternalMsgItems;
		
		private System.Nullable<System.DateTime> _Failed;
		
		private string _FailedReason;
		
		private string _Identifier;
		
		/// <summary>
		/// Byte fields back TinyInt NOT NULL columns that hold 0 to 255; a new instance stores 0
		/// for MsgDirection, TargetType and Type until they are set.
		/// </summary>
		private byte _MsgDirection;
		
		private System.Nullable<System.DateTime> _Sent;
		
		private string _Table;
		
		private byte _TargetType;
		
		private string _Application;
		
		private string _CreatedBy;
		
		private byte _Type;
		
		public ExternalMsg()
		{
			// Passing this instance's methods as handlers ties every add and remove on the set to
			// the item's back-reference.
			this._ExternalMsgItems = new EntitySet<ExternalMsgItem>(new Action<ExternalMsgItem>(this.attach_ExternalMsgItems), new Action<ExternalMsgItem>(this.detach_ExternalMsgItems));
		}
		
		/// <summary>
		/// The database supplies Id on insert and AutoSync copies it back; items attached before
		/// that see whatever Id the message holds at the time.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Applied", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Applied
		{
			get
			{
				return this._Applied;
			}
			set
			{
				if ((this._Applied != value))
				{
					this.SendPropertyChanging();
					this._Applied = value;
					this.SendPropertyChanged("Applied");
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
				// The nullable comparison treats null to null as unchanged and any switch between
				// null and a date as a change.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Failed", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Failed
		{
			get
			{
				return this._Failed;
			}
			set
			{
				// Failed and FailedReason are separate columns, so setting one raises events only
				// for itself and leaves the other as it was.
				if ((this._Failed != value))
				{
					this.SendPropertyChanging();
					this._Failed = value;
					this.SendPropertyChanged("Failed");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FailedReason", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FailedReason
		{
			get
			{
				return this._FailedReason;
			}
			set
			{
				if ((this._FailedReason != value))
				{
					this.SendPropertyChanging();
					this._FailedReason = value;
					this.SendPropertyChanged("FailedReason");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Identifier", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Identifier
		{
			get
			{
				return this._Identifier;
			}
			set
			{
				if ((this._Identifier != value))
				{
					this.SendPropertyChanging();
					this._Identifier = value;
					this.SendPropertyChanged("Identifier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MsgDirection", DbType="TinyInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public byte MsgDirection
		{
			get
			{
				return this._MsgDirection;
			}
			set
			{
				// Both bytes are promoted to int for the comparison; equal codes skip the
				// notifications entirely.
				if ((this._MsgDirection != value))
				{
					this.SendPropertyChanging();
					this._MsgDirection = value;
					this.SendPropertyChanged("MsgDirection");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sent", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Sent
		{
			get
			{
				return this._Sent;
			}
			set
			{
				if ((this._Sent != value))
				{
					this.SendPropertyChanging();
					this._Sent = value;
					this.SendPropertyChanged("Sent");
				}
			}
		}
		
		/// <summary>
		/// Table is an ordinary string column exposed under the property name Table; nothing here
		/// relates it to the class's own mapped table name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Table", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Table
		{
			get
			{
				return this._Table;
			}
			set
			{
				if ((this._Table != value))
				{
					this.SendPropertyChanging();
					this._Table = value;
					this.SendPropertyChanged("Table");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TargetType", DbType="TinyInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public byte TargetType
		{
			get
			{
				return this._TargetType;
			}
			set
			{
				if ((this._TargetType != value))
				{
					this.SendPropertyChanging();
					this._TargetType = value;
					this.SendPropertyChanged("TargetType");
				}
			}
		}
		
		/// <summary>
		/// ThisKey Id and OtherKey ExternalMsgId join messages to items; the same association name
		/// appears on ExternalMsgItem.ExternalMsg, where IsForeignKey marks the item side as
		/// holding the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExternalMsg_ExternalMsgItem", Storage="_ExternalMsgItems", ThisKey="Id", OtherKey="ExternalMsgId")]
		public EntitySet<ExternalMsgItem> ExternalMsgItems
		{
			get
			{
				return this._ExternalMsgItems;
			}
			set
			{
				// Assign replaces the items: removed items go through detach_ExternalMsgItems and
				// added ones through attach_ExternalMsgItems.
				this._ExternalMsgItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Application", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Application
		{
			get
			{
				return this._Application;
			}
			set
			{
				if ((this._Application != value))
				{
					this.SendPropertyChanging();
					this._Application = value;
					this.SendPropertyChanged("Application");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="TinyInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public byte Type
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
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
		/// Notifies on the message first, then assigns the item's ExternalMsg, whose setter copies
		/// this message's current Id into the item's ExternalMsgId. For example, a message with Id
		/// 42 gives the item ExternalMsgId 42, while a message still holding Id 0 gives 0 at that
		/// moment.
		/// </summary>
		private void attach_ExternalMsgItems(ExternalMsgItem entity)
		{
			this.SendPropertyChanging();
			entity.ExternalMsg = this;
		}
		
		/// <summary>
		/// Setting the item's ExternalMsg to null also sets its ExternalMsgId to null, leaving the
		/// item unlinked rather than pointing at id 0.
		/// </summary>
		private void detach_ExternalMsgItems(ExternalMsgItem entity)
		{
			this.SendPropertyChanging();
			entity.ExternalMsg = null;
		}
	}
}
