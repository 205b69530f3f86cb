/*
 * Maps the dbo.BatchPlant table as a LINQ to SQL entity. Each column property keeps its value in a
 * private field and, only when a new value differs from the stored one, raises PropertyChanging
 * before the write and PropertyChanged after it, so a DataContext change tracker can snapshot and
 * record the edit. The Outlet association keeps the OutletId key field, the referenced Outlet and
 * that Outlet's BatchPlants collection in step. Every column here is mapped with
 * UpdateCheck.Never, so none takes part in conflict detection when an update is submitted.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.BatchPlant")]
	public partial class BatchPlant : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance is used for every PropertyChanging event, so no allocation happens
		/// per set; because its property name is empty, listeners learn only that some property is
		/// about to change, not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Raw foreign key value; it is kept in step with _Outlet by the Outlet setter, which
		/// writes this field directly.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// Holds the referenced Outlet; its HasLoadedOrAssignedValue flag decides whether OutletId
		/// may still be set directly.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		private string _Code;
		
		private System.Nullable<int> _ConnectType;
		
		private bool _Deleted;
		
		private string _ExtReference1;
		
		private string _ExtReference2;
		
		private string _ExtReference3;
		
		private string _ExtReference4;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _LastReceivedIn;
		
		private System.Nullable<System.DateTime> _LastSentOut;
		
		private string _Name;
		
		private string _Notes;
		
		private string _Version;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		public BatchPlant()
		{
			// A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false
			// until the DataContext loads it or the Outlet setter assigns it.
			this._Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// The database generates this identity value; AutoSync.OnInsert makes LINQ to SQL read it
		/// back after an insert and store it through this property.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OutletId
		{
			get
			{
				return this._OutletId;
			}
			set
			{
				if ((this._OutletId != value))
				{
					// Once the Outlet reference is loaded or assigned, changing the raw key would
					// leave it disagreeing with the referenced entity, so the setter throws;
					// callers must assign Outlet instead.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OutletId = value;
					this.SendPropertyChanged("OutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConnectType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ConnectType
		{
			get
			{
				return this._ConnectType;
			}
			set
			{
				if ((this._ConnectType != value))
				{
					this.SendPropertyChanging();
					this._ConnectType = value;
					this.SendPropertyChanged("ConnectType");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtReference1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtReference1
		{
			get
			{
				return this._ExtReference1;
			}
			set
			{
				if ((this._ExtReference1 != value))
				{
					this.SendPropertyChanging();
					this._ExtReference1 = value;
					this.SendPropertyChanged("ExtReference1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtReference2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtReference2
		{
			get
			{
				return this._ExtReference2;
			}
			set
			{
				if ((this._ExtReference2 != value))
				{
					this.SendPropertyChanging();
					this._ExtReference2 = value;
					this.SendPropertyChanged("ExtReference2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtReference3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtReference3
		{
			get
			{
				return this._ExtReference3;
			}
			set
			{
				if ((this._ExtReference3 != value))
				{
					this.SendPropertyChanging();
					this._ExtReference3 = value;
					this.SendPropertyChanged("ExtReference3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtReference4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtReference4
		{
			get
			{
				return this._ExtReference4;
			}
			set
			{
				if ((this._ExtReference4 != value))
				{
					this.SendPropertyChanging();
					this._ExtReference4 = value;
					this.SendPropertyChanged("ExtReference4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastReceivedIn", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastReceivedIn
		{
			get
			{
				return this._LastReceivedIn;
			}
			set
			{
				if ((this._LastReceivedIn != value))
				{
					this.SendPropertyChanging();
					this._LastReceivedIn = value;
					this.SendPropertyChanged("LastReceivedIn");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastSentOut", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastSentOut
		{
			get
			{
				return this._LastSentOut;
			}
			set
			{
				if ((this._LastSentOut != value))
				{
					this.SendPropertyChanging();
					this._LastSentOut = value;
					this.SendPropertyChanged("LastSentOut");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Version", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				if ((this._Version != value))
				{
					this.SendPropertyChanging();
					this._Version = value;
					this.SendPropertyChanged("Version");
				}
			}
		}
		
		/// <summary>
		/// Links OutletId on this row to Outlet.Id; IsForeignKey marks this side as the one holding
		/// the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_BatchPlant", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The second test lets an assignment go through even when the value equals the
				// current entity (for example null on a fresh object), which moves the reference
				// into the assigned state.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					// The old Outlet's Entity is cleared before removing this plant from its
					// collection; if that removal sets Outlet back to null on this object, the
					// check above then sees null on both sides with a value assigned and does
					// nothing.
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.BatchPlants.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// The key field is written directly rather than through OutletId, because
						// the reference is already assigned and that setter would throw; for
						// example an Outlet whose Id is 7 leaves _OutletId holding 7.
						value.BatchPlants.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the key to null, so the row is saved
						// with no outlet.
						this._OutletId = default(System.Nullable<int>);
					}
					// Only an "Outlet" change notification is raised, even though the key field
					// changed as well; no separate "OutletId" notification follows.
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Created is NOT NULL in the table, so a value must be supplied before insert; a new
		/// object starts with the default DateTime.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before a field changes, with no effect when nothing is subscribed; it is virtual
		/// so a derived class can replace the notification.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike the changing event, this passes the actual property name, building new event
		/// arguments on each call.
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
