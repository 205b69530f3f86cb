/*
 * Represents a dbo.HazTypeLink row that joins one HazType to one HazWasteStream, with a Deleted
 * bit and audit columns for creation and last change. Each relation is stored twice: as an integer
 * key column and as an EntityRef holding the related object. Setting the object copies its Id into
 * the key, while setting the key directly is refused once the object has been loaded or assigned.
 * HazWasteStream adds and removes links through its HazTypeLinks set, whose callbacks set this
 * class's HazWasteStream property.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazTypeLink")]
	public partial class HazTypeLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _Deleted;
		
		private int _HazTypeId;
		
		private int _HazWasteStreamId;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Holds the related HazType, loaded on demand or assigned; its HasLoadedOrAssignedValue
		/// flag decides whether HazTypeId may still be written directly.
		/// </summary>
		private EntityRef<HazType> _HazType;
		
		private EntityRef<HazWasteStream> _HazWasteStream;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public HazTypeLink()
		{
			// default(EntityRef) is an empty reference that is neither loaded nor assigned, so the
			// key properties can be set freely until an association property is used.
			this._HazType = default(EntityRef<HazType>);
			this._HazWasteStream = default(EntityRef<HazWasteStream>);
		}
		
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazTypeId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int HazTypeId
		{
			get
			{
				return this._HazTypeId;
			}
			set
			{
				if ((this._HazTypeId != value))
				{
					// Once the reference holds an object, the key must come from it. Writing 5
					// while the loaded HazType has Id 3 throws
					// ForeignKeyReferenceAlreadyHasValueException, whereas writing 3 returns
					// earlier without throwing.
					if (this._HazType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazTypeId = value;
					this.SendPropertyChanged("HazTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazWasteStreamId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int HazWasteStreamId
		{
			get
			{
				return this._HazWasteStreamId;
			}
			set
			{
				if ((this._HazWasteStreamId != value))
				{
					// The same rule applies to the stream key: once that reference is in use,
					// change it through the HazWasteStream property.
					if (this._HazWasteStream.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazWasteStreamId = value;
					this.SendPropertyChanged("HazWasteStreamId");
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
				// Nullable comparison: null against a date counts as different, and two nulls
				// count as equal, so clearing an already empty value raises nothing.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazType_HazTypeLink", Storage="_HazType", ThisKey="HazTypeId", OtherKey="Id", IsForeignKey=true)]
		public HazType HazType
		{
			get
			{
				return this._HazType.Entity;
			}
			set
			{
				// Compares the related objects by reference, so assigning the same HazType again
				// does nothing.
				if ((this._HazType.Entity != value))
				{
					this.SendPropertyChanging();
					this._HazType.Entity = value;
					if ((value != null))
					{
						// Keeps the key in step with the object: a HazType with Id 7 gives
						// HazTypeId 7, and a HazType not yet inserted gives 0.
						this._HazTypeId = value.Id;
					}
					else
					{
						// HazTypeId is a non-null int, so clearing the reference writes 0 rather
						// than null.
						this._HazTypeId = default(int);
					}
					this.SendPropertyChanged("HazType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazWasteStream_HazTypeLink", Storage="_HazWasteStream", ThisKey="HazWasteStreamId", OtherKey="Id", IsForeignKey=true)]
		public HazWasteStream HazWasteStream
		{
			get
			{
				return this._HazWasteStream.Entity;
			}
			set
			{
				// Only this object and its key are updated here; the owning stream's HazTypeLinks
				// set calls this setter from its attach and detach callbacks.
				if ((this._HazWasteStream.Entity != value))
				{
					this.SendPropertyChanging();
					this._HazWasteStream.Entity = value;
					if ((value != null))
					{
						this._HazWasteStreamId = value.Id;
					}
					else
					{
						// Clearing the stream, as detach_HazTypeLinks does, leaves
						// HazWasteStreamId at 0.
						this._HazWasteStreamId = default(int);
					}
					this.SendPropertyChanged("HazWasteStream");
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
	}
}
