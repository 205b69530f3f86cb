/*
 * Maps a dbo.StockItem row, with nullable foreign keys to Bay, UnitOfSale, Location and Product,
 * audit columns named Created and Modified, and a collection of StockLog rows keyed by their
 * StockItemId. Each key has a matching EntityRef. The reference setters keep key and reference
 * equal, and the key setters refuse a change once the reference is loaded or assigned. The Bay,
 * UnitOfSale and Location setters also move this object between the StockItems collections of the
 * old and new parent. Items added to or removed from StockLogs have their StockItem property set
 * through the attach and detach callbacks.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.StockItem")]
	public partial class StockItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single empty-named args object is reused for all changing events, so a handler cannot
		/// tell which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Key column for the Bay link. It is written by the Bay setter, or directly only while
		/// _Bay is untouched.
		/// </summary>
		private System.Nullable<int> _BayId;
		
		private EntityRef<Bay> _Bay;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<decimal> _FinancialValue;
		
		private System.Nullable<System.DateTime> _Modified;
		
		private string _ModifiedBy;
		
		private System.Nullable<decimal> _Value;
		
		private EntitySet<StockLog> _StockLogs;
		
		private EntityRef<Product> _Product;
		
		/// <summary>
		/// Default EntityRefs report no loaded or assigned value, so the key properties can be set
		/// freely until a reference is read or assigned. The EntitySet is wired to attach_StockLogs
		/// and detach_StockLogs.
		/// </summary>
		public StockItem()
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BayId
		{
			get
			{
				return this._BayId;
			}
			set
			{
				if ((this._BayId != value))
				{
					// After the Bay reference is loaded or assigned, a different BayId throws
					// ForeignKeyReferenceAlreadyHasValueException, so the key cannot point at one
					// Bay while the reference holds another.
					if (this._Bay.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BayId = value;
					this.SendPropertyChanged("BayId");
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
					// Same guard, against the UnitOfSale reference.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					// Same guard, against the Location reference.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockItem", Storage="_Bay", ThisKey="BayId", OtherKey="Id", IsForeignKey=true)]
		public Bay Bay
		{
			get
			{
				return this._Bay.Entity;
			}
			set
			{
				Bay previousValue = this._Bay.Entity;
				// Enters on a real change, or on any assignment while the reference is still
				// unloaded. So assigning null to a fresh item whose BayId was set directly still
				// clears BayId.
				if (((previousValue != value) 
							|| (this._Bay.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before Remove means a re-entrant call from the
						// old Bay's side sees nothing to change and returns at once.
						this._Bay.Entity = null;
						previousValue.StockItems.Remove(this);
					}
					this._Bay.Entity = value;
					if ((value != null))
					{
						// The reference is already set when Add runs, so a call back from the new
						// Bay's collection finds the value in place and does nothing.
						value.StockItems.Add(this);
						// Written to the field to bypass the BayId guard, which would throw
						// because _Bay is now assigned.
						this._BayId = value.Id;
					}
					else
					{
						this._BayId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bay");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_StockItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				// Same steps as the Bay setter, applied to UnitOfSale.StockItems and UnitId.
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.StockItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.StockItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_StockItem", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				Location previousValue = this._Location.Entity;
				// Same steps again, for Location.StockItems and LocationId.
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.StockItems.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.StockItems.Add(this);
						this._LocationId = value.Id;
					}
					else
					{
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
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
					// Once the Product reference is loaded or assigned, a new ProductId throws, so
					// change the link through Product instead.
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
				// Nullable decimal comparison is numeric: an assignment that changes only the
				// scale, such as 5.0 to 5.00, is not treated as a change.
				if ((this._FinancialValue != value))
				{
					this.SendPropertyChanging();
					this._FinancialValue = value;
					this.SendPropertyChanged("FinancialValue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Modified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Modified
		{
			get
			{
				return this._Modified;
			}
			set
			{
				if ((this._Modified != value))
				{
					this.SendPropertyChanging();
					this._Modified = value;
					this.SendPropertyChanged("Modified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ModifiedBy
		{
			get
			{
				return this._ModifiedBy;
			}
			set
			{
				if ((this._ModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._ModifiedBy = value;
					this.SendPropertyChanged("ModifiedBy");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="StockItem_StockLog", Storage="_StockLogs", ThisKey="Id", OtherKey="StockItemId")]
		public EntitySet<StockLog> StockLogs
		{
			get
			{
				return this._StockLogs;
			}
			set
			{
				// Assign keeps the same EntitySet instance and refills it, so the callbacks given
				// in the constructor are not lost.
				this._StockLogs.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_StockItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				// The Product setter updates only the reference and ProductId. It does not touch
				// any collection on the Product side.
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
						// Key copied from value.Id at assignment time, through the field so that
						// the ProductId guard is not triggered.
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
				// Every setter calls this before writing, so change tracking can copy the old
				// values before the object changes.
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
		/// Runs when a log is added to StockLogs. The log's StockItem setter then copies this Id
		/// into its StockItemId.
		/// </summary>
		private void attach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.StockItem = this;
		}
		
		/// <summary>
		/// Runs when a log is removed from StockLogs. Clearing the log's StockItem also clears its
		/// StockItemId.
		/// </summary>
		private void detach_StockLogs(StockLog entity)
		{
			this.SendPropertyChanging();
			entity.StockItem = null;
		}
	}
}
