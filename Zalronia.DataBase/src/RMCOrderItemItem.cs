/*
 * Maps one row of dbo.RMCOrderItemItem for LINQ to SQL. The row records a quantity and a money
 * value for a product and unit of sale, tied to an RMC order item and to an RMC polynomial item,
 * with two flags, a deleted marker and audit columns. Every setter skips unchanged values;
 * otherwise it raises PropertyChanging, stores the value, then raises PropertyChanged, which is
 * how a tracking context learns of edits. Four nullable keys are each paired with a reference
 * property. Once a reference is loaded or assigned, its key changes only through that reference,
 * whose setter moves this row between the parents' RMCOrderItemItems collections and copies the
 * parent's Id into the key.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCOrderItemItem")]
	public class RMCOrderItemItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// This instance is static and shared. PropertyChanging is raised with this empty property
		/// name for every property, so it signals only that some change is coming.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<long> _OrderItemId;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _UnitId;
		
		private System.Nullable<decimal> _Qty;
		
		private System.Nullable<decimal> _Value;
		
		private System.Nullable<int> _PolynomialItemId;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private bool _IsProductionCost;
		
		private bool _WaterAdjustmentAdded;
		
		private EntityRef<RMCOrderItem> _RMCOrderItem;
		
		private EntityRef<RMCPolynomialItem> _RMCPolynomialItem;
		
		private EntityRef<Product> _Product;
		
		private EntityRef<UnitOfSale> _UnitOfSale;

        /// <summary>
        /// All four references start unloaded and unassigned, so OrderItemId, ProductId, UnitId and
        /// PolynomialItemId can be set directly until their reference is loaded or assigned.
        /// </summary>
        public RMCOrderItemItem()
		{
			this._RMCOrderItem = default(EntityRef<RMCOrderItem>);
			this._RMCPolynomialItem = default(EntityRef<RMCPolynomialItem>);
			this._Product = default(EntityRef<Product>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
		}
		
		/// <summary>
		/// The database generates this identity, and AutoSync.OnInsert writes the new key back into
		/// _Id after the insert. UpdateCheck.Never keeps it out of any concurrency comparison, as
		/// it does for most columns here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
		/// This column is nullable here, so a row may lack a creation time. CreatedBy and
		/// LastModifiedBy are nullable NVarChar(250) columns.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// This is a nullable BigInt key, which matches the long Id of RMCOrderItem that the
		/// association copies into it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> OrderItemId
		{
			get
			{
				return this._OrderItemId;
			}
			set
			{
				if ((this._OrderItemId != value))
				{
					// Writing a different key throws ForeignKeyReferenceAlreadyHasValueException
					// once RMCOrderItem is loaded or assigned; the key then follows the reference
					// only.
					if (this._RMCOrderItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OrderItemId = value;
					this.SendPropertyChanged("OrderItemId");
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
					// UnitId has the same guard as the other keys: with UnitOfSale loaded or
					// assigned, it changes only through the UnitOfSale property.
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
		
		/// <summary>
		/// Decimal(18,3) allows three digits after the point and up to fifteen before it, so a
		/// quantity of 2.5 is held as 2.500.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Qty
		{
			get
			{
				return this._Qty;
			}
			set
			{
				if ((this._Qty != value))
				{
					this.SendPropertyChanging();
					this._Qty = value;
					this.SendPropertyChanged("Qty");
				}
			}
		}
		
		/// <summary>
		/// This maps to a Money column. The CLR type is a nullable decimal, so a missing value
		/// reads as null rather than 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="Money", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PolynomialItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PolynomialItemId
		{
			get
			{
				return this._PolynomialItemId;
			}
			set
			{
				if ((this._PolynomialItemId != value))
				{
					// PolynomialItemId has the same rule as the other keys: once the
					// RMCPolynomialItem reference is loaded or assigned, a different key here
					// throws.
					if (this._RMCPolynomialItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PolynomialItemId = value;
					this.SendPropertyChanged("PolynomialItemId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// The column is bit, while the property is a non-nullable bool that is false on a new
		/// object until set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsProductionCost", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool IsProductionCost
		{
			get
			{
				return this._IsProductionCost;
			}
			set
			{
				if ((this._IsProductionCost != value))
				{
					this.SendPropertyChanging();
					this._IsProductionCost = value;
					this.SendPropertyChanged("IsProductionCost");
				}
			}
		}
		
		/// <summary>
		/// This is the only column here without UpdateCheck.Never. It keeps the mapping's default
		/// check, so its original value takes part in the optimistic concurrency comparison when
		/// the row is updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaterAdjustmentAdded", DbType="bit")]
		public bool WaterAdjustmentAdded
		{
			get
			{
				return this._WaterAdjustmentAdded;
			}
			set
			{
				if ((this._WaterAdjustmentAdded != value))
				{
					this.SendPropertyChanging();
					this._WaterAdjustmentAdded = value;
					this.SendPropertyChanged("WaterAdjustmentAdded");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCOrderItem_RMCOrderItemItem", Storage="_RMCOrderItem", ThisKey="OrderItemId", OtherKey="Id", IsForeignKey=true)]
		public RMCOrderItem RMCOrderItem
		{
			get
			{
				return this._RMCOrderItem.Entity;
			}
			set
			{
				RMCOrderItem previousValue = this._RMCOrderItem.Entity;
				// The block runs when the order item changes. It also runs on any assignment, null
				// included, while the reference has never been loaded or assigned, so the first
				// assignment marks it assigned.
				if (((previousValue != value) 
							|| (this._RMCOrderItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is emptied before the old order item's collection drops
						// this row, so during that removal the row no longer points at the old
						// parent.
						this._RMCOrderItem.Entity = null;
						previousValue.RMCOrderItemItems.Remove(this);
					}
					this._RMCOrderItem.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItemItems.Add(this);
						// The field is written directly, not through the property, because the
						// OrderItemId setter would throw now. An order item with Id 5000000000
						// gives OrderItemId 5000000000, which fits because both sides are long.
						this._OrderItemId = value.Id;
					}
					else
					{
						this._OrderItemId = default(Nullable<long>);
					}
					this.SendPropertyChanged("RMCOrderItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCPolynomialItem_RMCOrderItemItem", Storage="_RMCPolynomialItem", ThisKey="PolynomialItemId", OtherKey="Id", IsForeignKey=true)]
		public RMCPolynomialItem RMCPolynomialItem
		{
			get
			{
				return this._RMCPolynomialItem.Entity;
			}
			set
			{
				RMCPolynomialItem previousValue = this._RMCPolynomialItem.Entity;
				// This uses the same move between RMCOrderItemItems collections as RMCOrderItem,
				// here for the polynomial item, whose int Id ends up in _PolynomialItemId.
				if (((previousValue != value) 
							|| (this._RMCPolynomialItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCPolynomialItem.Entity = null;
						previousValue.RMCOrderItemItems.Remove(this);
					}
					this._RMCPolynomialItem.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItemItems.Add(this);
						this._PolynomialItemId = value.Id;
					}
					else
					{
						// Unlinking the polynomial item also resets its key to null, so the two
						// never disagree after this setter.
						this._PolynomialItemId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCPolynomialItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCOrderItemItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				// A product replacement detaches the row from the old product's RMCOrderItemItems
				// before attaching it to the new one.
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product.Entity = null;
						previousValue.RMCOrderItemItems.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItemItems.Add(this);
						// For example, a product with Id 42 sets ProductId to 42. Only the Product
						// change event is raised, none for ProductId.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCOrderItemItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						// The row leaves the old unit's RMCOrderItemItems after the reference is
						// cleared, in the same order as the other association setters.
						previousValue.RMCOrderItemItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItemItems.Add(this);
						// The unit's Id is copied into the key field, bypassing the UnitId setter,
						// which would throw because the reference is now assigned.
						this._UnitId = value.Id;
					}
					else
					{
						this._UnitId = default(Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This is called before each field write, so listeners such as a change-tracking context
		/// can act while the old value is still present.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// This is raised after the write with the property's name, for example "UnitOfSale" after
		/// a unit change.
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
