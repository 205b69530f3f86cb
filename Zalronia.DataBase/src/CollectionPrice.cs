/*
 * Maps one row of the dbo.CollectionPrice table for LINQ to SQL: three nullable prices, audit
 * columns, a soft-delete flag and a link to a Collection row. Every setter does nothing when the
 * value is unchanged. Otherwise it raises PropertyChanging, stores the value, then raises
 * PropertyChanged, which lets a data context record original values and build updates. The foreign
 * key is held twice, in the CollectionId column and in the Collection reference. Once that
 * reference is loaded or assigned, the Collection setter is the way to change both together.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.CollectionPrice")]
	public partial class CollectionPrice : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every property, so PropertyChanging never names the
		/// property and listeners only learn that some value is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<decimal> _CHPrice;
		
		private System.Nullable<long> _CollectionId;
		
		private System.Nullable<decimal> _OverridePrice;
		
		private System.Nullable<decimal> _Price;
		
		/// <summary>
		/// Starts empty; once it has been loaded or assigned, direct writes to CollectionId are
		/// refused.
		/// </summary>
		private EntityRef<Collection> _Collection;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		public CollectionPrice()
		{
			// An empty EntityRef has no loaded or assigned value, so CollectionId stays writable
			// until Collection is set or loaded.
			this._Collection = default(EntityRef<Collection>);
		}
		
		/// <summary>
		/// The database assigns Id on insert and AutoSync.OnInsert copies it back into the object,
		/// so a new instance reads 0 until SubmitChanges has inserted it.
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
				// Skipping equal values means reassigning the current value raises no events and
				// does not mark the row as modified; every setter here uses the same guard.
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
		/// Like Price and OverridePrice this is a nullable Decimal(18,2) column, so null means no
		/// value rather than zero and the database keeps two decimal places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHPrice
		{
			get
			{
				return this._CHPrice;
			}
			set
			{
				if ((this._CHPrice != value))
				{
					this.SendPropertyChanging();
					this._CHPrice = value;
					this.SendPropertyChanged("CHPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> CollectionId
		{
			get
			{
				return this._CollectionId;
			}
			set
			{
				if ((this._CollectionId != value))
				{
					// Once the Collection reference has been loaded or assigned, changing the key
					// alone would leave the two disagreeing, so the setter throws; assign
					// Collection instead.
					if (this._Collection.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CollectionId = value;
					this.SendPropertyChanged("CollectionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OverridePrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OverridePrice
		{
			get
			{
				return this._OverridePrice;
			}
			set
			{
				if ((this._OverridePrice != value))
				{
					this.SendPropertyChanging();
					this._OverridePrice = value;
					this.SendPropertyChanged("OverridePrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Price", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Price
		{
			get
			{
				return this._Price;
			}
			set
			{
				if ((this._Price != value))
				{
					this.SendPropertyChanging();
					this._Price = value;
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		/// <summary>
		/// Reading Entity may make the data context load the related row on demand; ThisKey and
		/// OtherKey join CollectionId to Collection.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Collection_CollectionPrice", Storage="_Collection", ThisKey="CollectionId", OtherKey="Id", IsForeignKey=true)]
		public Collection Collection
		{
			get
			{
				return this._Collection.Entity;
			}
			set
			{
				if ((this._Collection.Entity != value))
				{
					this.SendPropertyChanging();
					this._Collection.Entity = value;
					// Writes the backing field directly, bypassing the CollectionId setter and its
					// check, and raises only a Collection change. For example, assigning a
					// Collection whose Id is 7 leaves CollectionId at 7, and assigning null resets
					// it to null.
					if ((value != null))
					{
						this._CollectionId = value.Id;
					}
					else
					{
						this._CollectionId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("Collection");
				}
			}
		}
		
		/// <summary>
		/// Unlike the other columns, Created and CreatedBy set no UpdateCheck. LINQ to SQL's
		/// default therefore puts their original values in the WHERE clause of updates and deletes
		/// as an optimistic concurrency check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime")]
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
		/// The column is NVarChar(50), unlike the NVarChar(MAX) LastModifiedBy, so longer values
		/// cannot be stored as they are when changes are submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)")]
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
		/// Raised before a field changes so a tracking data context can snapshot original values;
		/// an override that skips it hides the change from such listeners.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates new event args on each call, carrying the property name passed by the calling
		/// setter.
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
