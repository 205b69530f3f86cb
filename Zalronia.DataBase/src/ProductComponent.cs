/*
 * Maps one row of dbo.ProductComponent to a LINQ to SQL entity. Each column is held in a private
 * field and exposed through a property that raises PropertyChanging before a write and
 * PropertyChanged after it, which lets a change tracker see the old value before it is replaced.
 * Five EntityRef fields hold related UnitOfSale, Product (twice, through different key columns),
 * Address and SkipOrder rows. Each association setter copies the related entity's Id into the
 * matching key field. While an association is loaded or assigned, that key field cannot be set
 * directly. All columns use UpdateCheck.Never, so none of them take part in optimistic concurrency
 * checks on update.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ProductComponent")]
	public partial class ProductComponent : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name, created once and reused for every
		/// PropertyChanging event, so subscribers are told that something will change but not which
		/// property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		/// <summary>
		/// Holds the related UnitOfSale separately from _UnitOfSaleId. The UnitOfSale setter keeps
		/// the two in step, and the UnitOfSaleId setter refuses changes once this reference holds a
		/// value.
		/// </summary>
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _ProductComponentId;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<long> _SkipJobId;
		
		private System.Nullable<long> _SkipOrderId;
		
		private System.Nullable<decimal> _ValueOf;
		
		private EntityRef<Product> _Product;
		
		private System.Nullable<int> _AddressId;
		
		private bool _IsStockControl;
		
		private System.Nullable<int> _StockCalculationUnitId;
		
		private EntityRef<Address> _Address;
		
		/// <summary>
		/// A second Product reference, joined through _ProductComponentId rather than _ProductId,
		/// so one row can point at two different products.
		/// </summary>
		private EntityRef<Product> _Product1;
		
		private EntityRef<SkipOrder> _SkipOrder;
		
		public ProductComponent()
		{
			// Each EntityRef starts with no loaded or assigned value, which is what lets the key
			// setters accept direct writes until an association is assigned or loaded.
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Product = default(EntityRef<Product>);
			this._Address = default(EntityRef<Address>);
			this._Product1 = default(EntityRef<Product>);
			this._SkipOrder = default(EntityRef<SkipOrder>);
		}
		
		/// <summary>
		/// Identity primary key generated by the database. AutoSync.OnInsert reads the new value
		/// back into _Id after an insert, so it stays 0 on a new object until it is saved.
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
				// Assigning the current value again raises no events and leaves the entity
				// unmarked.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				// Both sides are nullable ints, so null to null counts as equal and does nothing,
				// while null to 5 counts as a change.
				if ((this._UnitOfSaleId != value))
				{
					// Once UnitOfSale is loaded or assigned, the key is derived from it. A direct
					// write here would make the key and the reference disagree, so it throws
					// instead.
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// PropertyChanging must fire before the field changes so that a listener can
					// capture the original value.
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
				}
			}
		}
		
		/// <summary>
		/// Joins UnitOfSaleId to UnitOfSale.Id. Assigning this property is the way to change the
		/// key once the reference is in use.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_ProductComponent", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				// Reading Entity can trigger a deferred load of the current related row before the
				// comparison.
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				// The second test lets a first assignment run even when it equals the current
				// value (for example null on a never-touched reference), which marks the reference
				// as assigned and sets the key.
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removing this from the old parent's
						// collection, so that removal sees this object as already detached.
						this._UnitOfSale.Entity = null;
						previousValue.ProductComponents.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						// Only this association keeps the other side's collection in step. The
						// Product, Address, Product1 and SkipOrder setters change just this
						// object.
						value.ProductComponents.Add(this);
						// Example: assigning a UnitOfSale with Id 7 sets _UnitOfSaleId to 7. A
						// later UnitOfSaleId = 9 then throws
						// ForeignKeyReferenceAlreadyHasValueException.
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						// Assigning null clears the key to null as well.
						this._UnitOfSaleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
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
		
		/// <summary>
		/// A NOT NULL bit column, so it maps to a plain bool that defaults to false on a new
		/// object.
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
		/// Key for Product1, not for Product. It is locked by _Product1 the same way ProductId is
		/// locked by _Product.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductComponentId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductComponentId
		{
			get
			{
				return this._ProductComponentId;
			}
			set
			{
				if ((this._ProductComponentId != value))
				{
					if (this._Product1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductComponentId = value;
					this.SendPropertyChanged("ProductComponentId");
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
		
		/// <summary>
		/// No association uses this column, so it has no guard and can be set freely.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipJobId
		{
			get
			{
				return this._SkipJobId;
			}
			set
			{
				if ((this._SkipJobId != value))
				{
					this.SendPropertyChanging();
					this._SkipJobId = value;
					this.SendPropertyChanged("SkipJobId");
				}
			}
		}
		
		/// <summary>
		/// The key type is long (BigInt), matching the Nullable&lt;long&gt; reset in the SkipOrder
		/// setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderId
		{
			get
			{
				return this._SkipOrderId;
			}
			set
			{
				if ((this._SkipOrderId != value))
				{
					if (this._SkipOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipOrderId = value;
					this.SendPropertyChanged("SkipOrderId");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) column. Values with more than two decimal places are held as given in
		/// memory, and the database column's scale governs what is stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ValueOf", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ValueOf
		{
			get
			{
				return this._ValueOf;
			}
			set
			{
				if ((this._ValueOf != value))
				{
					this.SendPropertyChanging();
					this._ValueOf = value;
					this.SendPropertyChanged("ValueOf");
				}
			}
		}
		
		/// <summary>
		/// Joins ProductId to Product.Id. It keeps ProductId in step but leaves the Product side
		/// untouched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductComponent", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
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
						// Writes the field directly, bypassing the ProductId setter, whose guard
						// would throw because _Product has just been assigned.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsStockControl", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsStockControl
		{
			get
			{
				return this._IsStockControl;
			}
			set
			{
				if ((this._IsStockControl != value))
				{
					this.SendPropertyChanging();
					this._IsStockControl = value;
					this.SendPropertyChanged("IsStockControl");
				}
			}
		}
		
		/// <summary>
		/// Like SkipJobId, this has no association, so writes are unguarded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockCalculationUnitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StockCalculationUnitId
		{
			get
			{
				return this._StockCalculationUnitId;
			}
			set
			{
				if ((this._StockCalculationUnitId != value))
				{
					this.SendPropertyChanging();
					this._StockCalculationUnitId = value;
					this.SendPropertyChanged("StockCalculationUnitId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_ProductComponent", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Product, but the key written is _ProductComponentId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductComponent1", Storage="_Product1", ThisKey="ProductComponentId", OtherKey="Id", IsForeignKey=true)]
		public Product Product1
		{
			get
			{
				return this._Product1.Entity;
			}
			set
			{
				Product previousValue = this._Product1.Entity;
				if (((previousValue != value) 
							|| (this._Product1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product1.Entity = null;
					}
					this._Product1.Entity = value;
					if ((value != null))
					{
						this._ProductComponentId = value.Id;
					}
					else
					{
						this._ProductComponentId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_ProductComponent", Storage="_SkipOrder", ThisKey="SkipOrderId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrder SkipOrder
		{
			get
			{
				return this._SkipOrder.Entity;
			}
			set
			{
				SkipOrder previousValue = this._SkipOrder.Entity;
				if (((previousValue != value) 
							|| (this._SkipOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipOrder.Entity = null;
					}
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						// SkipOrder.Id is copied into the long key field, so a SkipOrder with Id
						// 42 makes SkipOrderId 42.
						this._SkipOrderId = value.Id;
					}
					else
					{
						this._SkipOrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}
		
		/// <summary>
		/// Raised before any mapped property changes, always with the shared empty-name arguments.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a change with the property's name. Association setters report the
		/// association name, not the key name, even though they also change the key.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when there are no subscribers. Callers invoke it before writing the field.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new arguments on each call because the property name differs, unlike the
		/// shared instance used for PropertyChanging.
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
