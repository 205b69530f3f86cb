/*
 * Maps one row of the dbo.RMCJobItemItem table for LINQ to SQL, exposing each column as a property
 * and three foreign keys (JobItemId, UnitId, ProductId) both as raw ids and as entity references.
 * Every setter follows the same order: skip when the value is unchanged, raise PropertyChanging,
 * write the backing field, then raise PropertyChanged, so a change tracker sees the old state
 * before it is lost. A raw id and its reference share state: assigning a reference rewrites the
 * id, and once a reference is loaded or assigned the raw id can no longer be set directly.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCJobItemItem")]
	public partial class RMCJobItemItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// event, because the changing event never says which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<long> _JobItemId;
		
		/// <summary>
		/// Holds the loaded or assigned parent; JobItemId mirrors its Id whenever this reference is
		/// set through the RMCJobItem property.
		/// </summary>
		private EntityRef<RMCJobItem> _RMCJobItem;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private bool _Deleted;
		
		private bool _IsProductionCost;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<decimal> _Qty;
		
		private System.Nullable<decimal> _QtyRecorded;
		
		private System.Nullable<decimal> _QtyRecordedUnit;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		public RMCJobItemItem()
		{
			// Starting each reference at its default leaves it unloaded and unassigned, which is
			// what lets the raw id setters work before any entity is attached.
			this._RMCJobItem = default(EntityRef<RMCJobItem>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Product = default(EntityRef<Product>);
		}
		
		/// <summary>
		/// The database generates this identity value and it is read back into the field after an
		/// insert; like every column here, it takes no part in update conflict checks.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> JobItemId
		{
			get
			{
				return this._JobItemId;
			}
			set
			{
				if ((this._JobItemId != value))
				{
					// Once the parent entity is loaded or assigned, the id must change through
					// RMCJobItem instead, so a direct change throws rather than let the id and the
					// reference disagree.
					if (this._RMCJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._JobItemId = value;
					this.SendPropertyChanged("JobItemId");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJobItem_RMCJobItemItem", Storage="_RMCJobItem", ThisKey="JobItemId", OtherKey="Id", IsForeignKey=true)]
		public RMCJobItem RMCJobItem
		{
			get
			{
				return this._RMCJobItem.Entity;
			}
			set
			{
				RMCJobItem previousValue = this._RMCJobItem.Entity;
				// Proceeds when the entity differs or the reference has never been loaded or
				// assigned, so even assigning null to an untouched reference marks it as assigned
				// and clears the id.
				if (((previousValue != value) 
							|| (this._RMCJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this item is removed from the old
						// parent's collection, so that removal does not see a link that still
						// points back to the old parent.
						this._RMCJobItem.Entity = null;
						previousValue.RMCJobItemItems.Remove(this);
					}
					this._RMCJobItem.Entity = value;
					if ((value != null))
					{
						// Example: assigning a parent whose Id is 7 adds this item to that
						// parent's RMCJobItemItems and sets JobItemId to 7; assigning null sets
						// JobItemId to null.
						value.RMCJobItemItems.Add(this);
						this._JobItemId = value.Id;
					}
					else
					{
						this._JobItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("RMCJobItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCJobItemItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
						// The unit of sale keeps its own RMCJobItemItems collection, which is kept
						// in step the same way as the parent job item's.
						previousValue.RMCJobItemItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.RMCJobItemItems.Add(this);
						// UnitId follows the new unit's Id, or becomes null when the unit is
						// cleared.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsProductionCost", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		/// Qty, QtyRecorded and QtyRecordedUnit each map to a nullable Decimal(18,2) column, so the
		/// database holds two decimal places.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyRecorded", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QtyRecorded
		{
			get
			{
				return this._QtyRecorded;
			}
			set
			{
				if ((this._QtyRecorded != value))
				{
					this.SendPropertyChanging();
					this._QtyRecorded = value;
					this.SendPropertyChanged("QtyRecorded");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyRecordedUnit", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QtyRecordedUnit
		{
			get
			{
				return this._QtyRecordedUnit;
			}
			set
			{
				if ((this._QtyRecordedUnit != value))
				{
					this.SendPropertyChanging();
					this._QtyRecordedUnit = value;
					this.SendPropertyChanged("QtyRecordedUnit");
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
					// Same guard as JobItemId: once a Product is attached, the product must be
					// changed through the Product property.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCJobItemItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
						// Unlike the other two references, no collection on the old or new Product
						// is touched here; only the reference and ProductId change.
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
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
		
		/// <summary>
		/// Raised before a field is overwritten; both helpers do nothing when no handler is
		/// subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Carries the name of the changed property, unlike the changing event, and builds new
		/// event arguments on each call.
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
