/*
 * Maps one row of the dbo.ProductCharge table to an object for LINQ to SQL. Each column is a
 * property over a private field. A setter that changes a value raises PropertyChanging before the
 * write and PropertyChanged after it, which lets a DataContext track edits. Four key columns each
 * pair with an EntityRef association. Setting an association keeps its key field and the related
 * object's collection in step. Setting a key directly once its reference is loaded or assigned
 * throws. Every column uses UpdateCheck.Never, so none of them take part in optimistic concurrency
 * checks when updates are submitted.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ProductCharge")]
	public class ProductCharge : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name, reused by SendPropertyChanging for
		/// every property. PropertyChanging listeners therefore never learn which property is about
		/// to change, and no new args object is allocated per set.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private int _ParentProductId;
		
		private int _ChargeProductId;
		
		private int _UnitOfSaleId;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<System.DateTime> _Date;
		
		private string _Reference1;
		
		private string _CustomerOrderNo;
		
		private System.Nullable<decimal> _Quantity;
		
		private System.Nullable<decimal> _PricePerUnit;
		
		private System.Nullable<decimal> _CHPricePerUnit;
		
		private char _BuyOrSell;
		
		private bool _IsDefaultSelected;
		
		private bool _DoPriceLookup;

		private bool _UseInSkips;

		/// <summary>
		/// Holds the Product reached through ParentProductId. _Product1 below holds a second
		/// Product reached through ChargeProductId; the association attributes decide which key
		/// each one uses.
		/// </summary>
		private EntityRef<Product> _Product;
		
		private EntityRef<Product> _Product1;
		
		private EntityRef<Outlet> _Outlet;
		
		private EntityRef<UnitOfSale> _UnitOfSale;

		/// <summary>
		/// A default EntityRef has no loaded or assigned value. Until one of the association
		/// setters runs or LINQ to SQL loads it, the matching key setters stay free to change the
		/// raw id.
		/// </summary>
		public ProductCharge()
		{
			this._Product = default(EntityRef<Product>);
			this._Product1 = default(EntityRef<Product>);
			this._Outlet = default(EntityRef<Outlet>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
		}
		
		/// <summary>
		/// The database generates this identity value on insert, and AutoSync.OnInsert copies it
		/// back into _Id after the insert is submitted. A value set here before insert is not the
		/// one the row ends up with.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="int IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Assigning the current value raises no events, so the entity is not reported as
				// changed. The same guard appears in every setter below.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Mapped as not nullable, unlike LastModifiedBy, but the setter itself still accepts null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="nvarchar(MAX)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="bit", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentProductId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int ParentProductId
		{
			get
			{
				return this._ParentProductId;
			}
			set
			{
				if ((this._ParentProductId != value))
				{
					// Once Product is loaded or assigned, a changed raw id would disagree with the
					// reference, so this throws. For example, after Product is set to a product
					// with Id 7, setting ParentProductId to 9 throws, while setting it to 7 is
					// stopped by the equality check first. Change the key through Product instead.
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ParentProductId = value;
					this.SendPropertyChanged("ParentProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChargeProductId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int ChargeProductId
		{
			get
			{
				return this._ChargeProductId;
			}
			set
			{
				if ((this._ChargeProductId != value))
				{
					// Same rule as ParentProductId, tied to _Product1 rather than _Product.
					if (this._Product1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ChargeProductId = value;
					this.SendPropertyChanged("ChargeProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				if ((this._UnitOfSaleId != value))
				{
					// Same rule, tied to _UnitOfSale.
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
				}
			}
		}
		
		/// <summary>
		/// The only nullable key, so Outlet is the one optional association; clearing Outlet sets
		/// this back to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					// Same rule, tied to _Outlet.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference1", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Reference1
		{
			get
			{
				return this._Reference1;
			}
			set
			{
				if ((this._Reference1 != value))
				{
					this.SendPropertyChanging();
					this._Reference1 = value;
					this.SendPropertyChanged("Reference1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderNo
		{
			get
			{
				return this._CustomerOrderNo;
			}
			set
			{
				if ((this._CustomerOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderNo = value;
					this.SendPropertyChanged("CustomerOrderNo");
				}
			}
		}
		
		/// <summary>
		/// The column keeps two decimal places, so a more precise decimal does not come back
		/// unchanged after a save and reload.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Quantity", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Quantity
		{
			get
			{
				return this._Quantity;
			}
			set
			{
				if ((this._Quantity != value))
				{
					this.SendPropertyChanging();
					this._Quantity = value;
					this.SendPropertyChanged("Quantity");
				}
			}
		}
		
		/// <summary>
		/// The money column keeps four decimal places, the same as CHPricePerUnit below.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerUnit", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PricePerUnit
		{
			get
			{
				return this._PricePerUnit;
			}
			set
			{
				if ((this._PricePerUnit != value))
				{
					this.SendPropertyChanging();
					this._PricePerUnit = value;
					this.SendPropertyChanged("PricePerUnit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CHPricePerUnit", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CHPricePerUnit
		{
			get
			{
				return this._CHPricePerUnit;
			}
			set
			{
				if ((this._CHPricePerUnit != value))
				{
					this.SendPropertyChanging();
					this._CHPricePerUnit = value;
					this.SendPropertyChanged("CHPricePerUnit");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BuyOrSell", DbType="char", UpdateCheck=UpdateCheck.Never)]
		public char BuyOrSell
		{
			get
			{
				return this._BuyOrSell;
			}
			set
			{
				if ((this._BuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._BuyOrSell = value;
					this.SendPropertyChanged("BuyOrSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsDefaultSelected", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool IsDefaultSelected
		{
			get
			{
				return this._IsDefaultSelected;
			}
			set
			{
				if ((this._IsDefaultSelected != value))
				{
					this.SendPropertyChanging();
					this._IsDefaultSelected = value;
					this.SendPropertyChanged("IsDefaultSelected");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DoPriceLookup", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool DoPriceLookup
		{
			get
			{
				return this._DoPriceLookup;
			}
			set
			{
				if ((this._DoPriceLookup != value))
				{
					this.SendPropertyChanging();
					this._DoPriceLookup = value;
					this.SendPropertyChanged("DoPriceLookup");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UseInSkips", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool UseInSkips
		{
			get
			{
				return this._UseInSkips;
			}
			set
			{
				if ((this._UseInSkips != value))
				{
					this.SendPropertyChanging();
					this._UseInSkips = value;
					this.SendPropertyChanged("UseInSkips");
				}
			}
		}
		/// <summary>
		/// Joins ParentProductId on this row to Id on the Product.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductCharge", Storage="_Product", ThisKey="ParentProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				// The second test lets the first assignment through even when it repeats the
				// current value, such as null on a new object. That marks the reference as
				// assigned and blocks later direct ParentProductId edits.
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If removing from the old
						// collection sets this property back to null, the guard then sees null
						// against null with an assigned value and does nothing.
						this._Product.Entity = null;
						previousValue.ProductCharges.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.ProductCharges.Add(this);
						// Writes the field, not the ParentProductId setter, because that setter
						// would throw now that the reference is assigned. The parent's Id is
						// copied as it is at this moment; for example, assigning a product whose
						// Id is 12 sets ParentProductId to 12.
						this._ParentProductId = value.Id;
					}
					else
					{
						// Clearing the reference sets the key to 0 and raises no separate event
						// for it.
						this._ParentProductId = default(int);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		/// <summary>
		/// Joins ChargeProductId to Id on a Product and uses that product's ProductCharges1
		/// collection. A single product can therefore appear on both sides of different charges
		/// through two separate lists.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductCharge1", Storage="_Product1", ThisKey="ChargeProductId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.ProductCharges1.Remove(this);
					}
					this._Product1.Entity = value;
					if ((value != null))
					{
						value.ProductCharges1.Add(this);
						this._ChargeProductId = value.Id;
					}
					else
					{
						this._ChargeProductId = default(int);
					}
					this.SendPropertyChanged("Product1");
				}
			}
		}
		
		/// <summary>
		/// Joins the nullable OutletId to Id on an Outlet.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_ProductCharge", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.ProductCharges.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.ProductCharges.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// Clearing the outlet stores null rather than 0, matching the nullable
						// column.
						this._OutletId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Joins UnitOfSaleId to Id on a UnitOfSale, following the same detach, attach and key-copy
		/// order as Product.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_ProductCharge", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.ProductCharges.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.ProductCharges.Add(this);
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						this._UnitOfSaleId = default(int);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		/// <summary>
		/// In LINQ to SQL the DataContext subscribes here, so this event must be raised before a
		/// field changes for the original values to be captured.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Every setter calls this before it writes a field. Calling it after the write would let
		/// tracking capture the already-changed state.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new args object is built per call so it can carry the name. The association setters
		/// pass the association's name, such as Product, and raise nothing for the key field they
		/// update alongside it.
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
