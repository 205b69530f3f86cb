/*
 * Maps a dbo.StockEntity row: scalar columns, foreign keys to Bay, UnitOfSale, Location and
 * Product, and a collection of StockLog rows that point back to this row. Each foreign key is held
 * twice, once as a nullable int column and once as an EntityRef, and the setters keep the two in
 * step. Setting a reference property rewrites the key field. For Bay, UnitOfSale and Location it
 * also moves this object out of the old parent's StockEntities collection and into the new one's.
 * A key column may be set directly only while its reference is neither loaded nor assigned. Adding
 * or removing StockLog items goes through attach_StockLogs and detach_StockLogs, which set each
 * log's StockEntity property.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.StockEntity")]
	public partial class StockEntity : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every PropertyChanging event this class raises; its empty name does not
		/// identify the property being changed.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// _CurrentBayId and _Bay describe the same link. The Bay setter writes this field directly
		/// so that the two never disagree.
		/// </summary>
		private System.Nullable<int> _CurrentBayId;
		
		private EntityRef<Bay> _Bay;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<int> _CurrentLocationId;
		
		private EntityRef<Location> _Location;
		
		private System.Nullable<int> _ContainerId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<decimal> _FinancialValue;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _Name;
		
		private string _Notes;
		
		private System.Nullable<int> _ProductId;
		
		private string _Reference;
		
		private string _ScanReference;
		
		private System.Nullable<int> _ScanType;
		
		private System.Nullable<int> _Status;
		
		private System.Nullable<int> _StockItemId;
		
		private System.Nullable<int> _Type;
		
		private System.Nullable<decimal> _Value;
		
		/// <summary>
		/// Built in the constructor with callbacks attached, so it is never null on a constructed
		/// object.
		/// </summary>
		private EntitySet<StockLog> _StockLogs;
		
		private EntityRef<Product> _Product;
		
		/// <summary>
		/// The EntityRef fields start as defaults that hold no entity and report
		/// HasLoadedOrAssignedValue false, which is what lets the key setters accept values on a
		/// fresh object. Only the EntitySet needs real construction, so that it can run the attach
		/// and detach callbacks.
		/// </summary>
		public StockEntity()
		{
			this._Bay = default(EntityRef<Bay>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Location = default(EntityRef<Location>);
			this._StockLogs = new EntitySet<StockLog>(new Action<StockLog>(this.attach_StockLogs), new Action<StockLog>(this.detach_StockLogs));
			this._Product = default(EntityRef<Product>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrentBayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CurrentBayId
		{
			get
			{
				return this._CurrentBayId;
			}
			set
			{
				if ((this._CurrentBayId != value))
				{
					// Once the Bay reference has been loaded or assigned, the key cannot change on
					// its own. After Bay = someBay, setting CurrentBayId to a different number
					// throws ForeignKeyReferenceAlreadyHasValueException. Assigning the same
					// number passes, because the guard only runs on a change. Change the link
					// through the Bay property instead.
					if (this._Bay.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CurrentBayId = value;
					this.SendPropertyChanged("CurrentBayId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitId
		{
			get
			{
				return this._UnitId;
			}
			set
			{
				if ((this._UnitId != value))
				{
					// Same rule as for CurrentBayId, tied to the UnitOfSale reference: once that
					// reference is loaded or assigned, UnitId is changed only through the
					// UnitOfSale property.
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitId = value;
					this.SendPropertyChanged("UnitId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrentLocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CurrentLocationId
		{
			get
			{
				return this._CurrentLocationId;
			}
			set
			{
				if ((this._CurrentLocationId != value))
				{
					// Same rule, tied to the Location reference.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CurrentLocationId = value;
					this.SendPropertyChanged("CurrentLocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockEntity", Storage="_Bay", ThisKey="CurrentBayId", OtherKey="Id", IsForeignKey=true)]
		public Bay Bay
		{
			get
			{
				return this._Bay.Entity;
			}
			set
			{
				// Reading _Bay.Entity can load the related Bay through the DataContext when
				// deferred loading is in use, so previousValue reflects the stored link rather
				// than an empty reference.
				Bay previousValue = this._Bay.Entity;
				// The second test lets an unloaded reference be set even to its current value. For
				// example, on a fresh object whose CurrentBayId was set to 5 directly, assigning
				// Bay = null still enters here: null equals null, but nothing is loaded yet. The
				// else branch then clears the key to null.
				if (((previousValue != value) 
							|| (this._Bay.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove is called on the old Bay's
						// collection. Any call back into this setter from that side then finds
						// previousValue null and the reference already assigned, and does nothing.
						this._Bay.Entity = null;
						previousValue.StockEntities.Remove(this);
					}
					// The new reference is stored before Add for the same reason: a call back from
					// the new Bay's collection sees the same value already assigned and stops.
					this._Bay.Entity = value;
					if ((value != null))
					{
						value.StockEntities.Add(this);
						// The key is written to the field, not to the CurrentBayId property,
						// because the property would throw now that _Bay holds an assigned value.
						// It copies value.Id as it is at this moment, and this setter never
						// refreshes it later.
						this._CurrentBayId = value.Id;
					}
					else
					{
						this._CurrentBayId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bay");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_StockEntity", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				// Same sequence as the Bay setter, using the UnitOfSale's StockEntities collection
				// and the UnitId key.
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.StockEntities.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.StockEntities.Add(this);
						this._UnitId = value.Id;
					}
					else
					{
						this._UnitId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_StockEntity", Storage="_Location", ThisKey="CurrentLocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				// Same sequence again, for the Location reference and the CurrentLocationId key.
				Location previousValue = this._Location.Entity;
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.StockEntities.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.StockEntities.Add(this);
						this._CurrentLocationId = value.Id;
					}
					else
					{
						this._CurrentLocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContainerId
		{
			get
			{
				return this._ContainerId;
			}
			set
			{
				// ContainerId has no EntityRef in this class, so it is a plain column with no
				// foreign-key guard.
				if ((this._ContainerId != value))
				{
					this.SendPropertyChanging();
					this._ContainerId = value;
					this.SendPropertyChanged("ContainerId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FinancialValue", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> FinancialValue
		{
			get
			{
				return this._FinancialValue;
			}
			set
			{
				// Decimal comparison is numeric, so replacing 1.0 with 1.00 counts as no change
				// and raises no events. The Decimal(18,2) column stores two fractional digits.
				if ((this._FinancialValue != value))
				{
					this.SendPropertyChanging();
					this._FinancialValue = value;
					this.SendPropertyChanged("FinancialValue");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					// Guarded like the other keys: once the Product reference is loaded or
					// assigned, change this key through Product.
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reference
		{
			get
			{
				return this._Reference;
			}
			set
			{
				if ((this._Reference != value))
				{
					this.SendPropertyChanging();
					this._Reference = value;
					this.SendPropertyChanged("Reference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScanReference", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ScanReference
		{
			get
			{
				return this._ScanReference;
			}
			set
			{
				if ((this._ScanReference != value))
				{
					this.SendPropertyChanging();
					this._ScanReference = value;
					this.SendPropertyChanged("ScanReference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScanType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ScanType
		{
			get
			{
				return this._ScanType;
			}
			set
			{
				if ((this._ScanType != value))
				{
					this.SendPropertyChanging();
					this._ScanType = value;
					this.SendPropertyChanged("ScanType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StockItemId
		{
			get
			{
				return this._StockItemId;
			}
			set
			{
				if ((this._StockItemId != value))
				{
					this.SendPropertyChanging();
					this._StockItemId = value;
					this.SendPropertyChanged("StockItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Type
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="StockEntity_StockLog", Storage="_StockLogs", ThisKey="Id", OtherKey="StockEntityId")]
		public EntitySet<StockLog> StockLogs
		{
			get
			{
				return this._StockLogs;
			}
			set
			{
				// Assign refills the existing EntitySet with the given items instead of replacing
				// the field, so the attach and detach callbacks set in the constructor stay wired.
				this._StockLogs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_StockEntity", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				// Unlike the other three reference setters, this one only swaps the reference and
				// the key. It calls nothing on the Product side.
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						// Written to the field, bypassing the ProductId guard that would otherwise
						// throw now that _Product is assigned.
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Raised before every field write. DataContext change tracking relies on this
				// event to copy the original values before the first change.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Each call creates new event args carrying the property name, unlike the shared
				// changing args.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called by _StockLogs when a log is added. It raises this object's changing event, then
		/// sets the log's StockEntity; that setter copies this object's Id into the log's
		/// StockEntityId.
		/// </summary>
		private void attach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.StockEntity = this;
		}
		
		/// <summary>
		/// Called when a log is removed from _StockLogs. Setting the log's StockEntity to null also
		/// sets its StockEntityId to null.
		/// </summary>
		private void detach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.StockEntity = null;
		}
	}
}
