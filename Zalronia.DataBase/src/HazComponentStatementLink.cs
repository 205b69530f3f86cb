/*
 * Maps a row of dbo.HazComponentStatementLink, which joins one HazComponent to one HazStatement
 * through two nullable foreign key columns, plus a Deleted flag and nullable audit fields. Each
 * side of the link is exposed twice: as a raw key (HazComponentId, HazStatementId) and as an
 * EntityRef-backed object reference (HazComponent, HazStatement). Assigning a reference also
 * updates the matching key and moves this link between the old and new parent's
 * HazComponentStatementLinks collections. Assigning a raw key is refused once its reference has
 * been loaded or assigned, so after that point the reference property is the way to change the
 * link.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazComponentStatementLink")]
	public partial class HazComponentStatementLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _HazComponentId;
		
		/// <summary>
		/// Holds the related HazComponent; its HasLoadedOrAssignedValue flag tells the key setter
		/// whether a reference is already in play.
		/// </summary>
		private EntityRef<HazComponent> _HazComponent;
		
		private System.Nullable<int> _HazStatementId;
		
		private EntityRef<HazStatement> _HazStatement;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public HazComponentStatementLink()
		{
			// Both references start empty, so HasLoadedOrAssignedValue is false and the key
			// properties may be set directly on a new object until either reference is read or
			// assigned.
			this._HazComponent = default(EntityRef<HazComponent>);
			this._HazStatement = default(EntityRef<HazStatement>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazComponentId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazComponentId
		{
			get
			{
				return this._HazComponentId;
			}
			set
			{
				if ((this._HazComponentId != value))
				{
					// Once the reference has been loaded or assigned, changing only the raw key
					// would leave key and reference disagreeing, so the setter throws
					// ForeignKeyReferenceAlreadyHasValueException instead; the check sits inside
					// the inequality test, so re-assigning the same id is still allowed.
					if (this._HazComponent.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazComponentId = value;
					this.SendPropertyChanged("HazComponentId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazStatementId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazStatementId
		{
			get
			{
				return this._HazStatementId;
			}
			set
			{
				if ((this._HazStatementId != value))
				{
					// Same rule as HazComponentId: once the HazStatement reference is loaded or
					// assigned, the raw key can no longer be changed directly.
					if (this._HazStatement.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HazStatementId = value;
					this.SendPropertyChanged("HazStatementId");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazComponent_HazComponentStatementLink", Storage="_HazComponent", ThisKey="HazComponentId", OtherKey="Id", IsForeignKey=true)]
		public HazComponent HazComponent
		{
			get
			{
				return this._HazComponent.Entity;
			}
			set
			{
				HazComponent previousValue = this._HazComponent.Entity;
				// The setter proceeds when the new object differs, or when the reference has never
				// been loaded or assigned; the second case lets null assigned to an untouched
				// reference still be recorded and clear the key.
				if (((previousValue != value) 
							|| (this._HazComponent.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// _HazComponent.Entity is cleared before Remove, so if removal leads back
						// into this setter with null, previousValue is already null and the detach
						// is not repeated.
						this._HazComponent.Entity = null;
						previousValue.HazComponentStatementLinks.Remove(this);
					}
					this._HazComponent.Entity = value;
					if ((value != null))
					{
						// The link joins the new parent's collection and copies its Id into the
						// key; for example, assigning a HazComponent whose Id is 7 sets
						// HazComponentId to 7, while assigning null sets it to null.
						value.HazComponentStatementLinks.Add(this);
						this._HazComponentId = value.Id;
					}
					else
					{
						this._HazComponentId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("HazComponent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazStatement_HazComponentStatementLink", Storage="_HazStatement", ThisKey="HazStatementId", OtherKey="Id", IsForeignKey=true)]
		public HazStatement HazStatement
		{
			get
			{
				return this._HazStatement.Entity;
			}
			set
			{
				HazStatement previousValue = this._HazStatement.Entity;
				// Same steps as HazComponent: detach from the old statement and its collection,
				// attach to the new one, then copy its Id, or null, into HazStatementId.
				if (((previousValue != value) 
							|| (this._HazStatement.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazStatement.Entity = null;
						previousValue.HazComponentStatementLinks.Remove(this);
					}
					this._HazStatement.Entity = value;
					if ((value != null))
					{
						value.HazComponentStatementLinks.Add(this);
						this._HazStatementId = value.Id;
					}
					else
					{
						this._HazStatementId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("HazStatement");
				}
			}
		}
		
		/// <summary>
		/// Created and LastModified here are nullable DateTime columns, so a link can be inserted
		/// with them left as null, and no setter in this class fills them in.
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
		
		/// <summary>
		/// PropertyChanging fires for both key and reference changes, so a tracker records the
		/// original key before either path overwrites it.
		/// </summary>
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
