/*
 * Maps rows of dbo.AddressProjectPhase for LINQ to SQL, linking an Address to a ProjectPhase over
 * an optional FromDate to ToDate span, with created and last-modified stamps. Both references are
 * nullable-key associations. Their setters copy the referenced row's Id into AddressId or
 * ProjectPhaseId, or null when cleared, and neither setter touches a collection on the other side.
 * Key setters throw once their reference is loaded or assigned. Every setter raises
 * PropertyChanging, writes, then raises PropertyChanged, and does nothing if the new value equals
 * the old.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AddressProjectPhase")]
	public partial class AddressProjectPhase : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every PropertyChanging event, so listeners are told that something changes
		/// but not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _AddressId;
		
		private EntityRef<Address> _Address;
		
		private bool _Deleted;
		
		/// <summary>
		/// FromDate and ToDate are independent nullable columns. Nothing here checks that one
		/// precedes the other, so either may be null or the two may be out of order.
		/// </summary>
		private System.Nullable<System.DateTime> _FromDate;
		
		/// <summary>
		/// LastModified is DateTime NOT NULL, while Created is nullable. An unset LastModified
		/// stays at DateTime.MinValue, because nothing in this class stamps it.
		/// </summary>
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _ProjectPhaseId;
		
		private EntityRef<ProjectPhase> _ProjectPhase;
		
		private System.Nullable<System.DateTime> _ToDate;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Both references start neither loaded nor assigned, which keeps AddressId and
		/// ProjectPhaseId open to direct assignment until one is touched.
		/// </summary>
		public AddressProjectPhase()
		{
			this._Address = default(EntityRef<Address>);
			this._ProjectPhase = default(EntityRef<ProjectPhase>);
		}
		
		/// <summary>
		/// Identity key filled by the database and read back after insert. Changes to it still
		/// raise both events like any other column.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// Once an Address is loaded or assigned, AddressId may change only through the
					// Address property, which keeps the key equal to that Address's Id.
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FromDate
		{
			get
			{
				return this._FromDate;
			}
			set
			{
				if ((this._FromDate != value))
				{
					this.SendPropertyChanging();
					this._FromDate = value;
					this.SendPropertyChanged("FromDate");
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
				// String != compares text, so assigning an equal but separate string raises no
				// events, and null against null is also equal.
				if ((this._LastModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectPhaseId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProjectPhaseId
		{
			get
			{
				return this._ProjectPhaseId;
			}
			set
			{
				if ((this._ProjectPhaseId != value))
				{
					// Guards ProjectPhaseId the same way: a direct change throws while the
					// ProjectPhase reference holds a loaded or assigned value.
					if (this._ProjectPhase.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProjectPhaseId = value;
					this.SendPropertyChanged("ProjectPhaseId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ToDate
		{
			get
			{
				return this._ToDate;
			}
			set
			{
				if ((this._ToDate != value))
				{
					this.SendPropertyChanging();
					this._ToDate = value;
					this.SendPropertyChanged("ToDate");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_AddressProjectPhase", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				// The setter compares only the entity. Assigning null when the entity is already
				// null is skipped, so that assignment leaves the reference state unchanged.
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					if ((value != null))
					{
						// The key follows the Address's current Id. An Address with Id 3 gives
						// AddressId 3, and a null Address gives null.
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ProjectPhase_AddressProjectPhase", Storage="_ProjectPhase", ThisKey="ProjectPhaseId", OtherKey="Id", IsForeignKey=true)]
		public ProjectPhase ProjectPhase
		{
			get
			{
				return this._ProjectPhase.Entity;
			}
			set
			{
				if ((this._ProjectPhase.Entity != value))
				{
					this.SendPropertyChanging();
					this._ProjectPhase.Entity = value;
					if ((value != null))
					{
						// ProjectPhaseId takes the phase's Id when one is assigned. Clearing the
						// phase below writes null, since the column allows NULL.
						this._ProjectPhaseId = value.Id;
					}
					else
					{
						this._ProjectPhaseId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("ProjectPhase");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Fired before the write, so a listener can still read the old value from this
				// object.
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
