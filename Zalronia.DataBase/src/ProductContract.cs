/*
 * Maps one dbo.ProductContract row for LINQ to SQL and keeps its key columns in step with the
 * related objects. Each setter that really changes a value raises PropertyChanging before the
 * write and PropertyChanged after it, so a change tracker can capture the old state first. Four
 * references (TradeContractItem, Bin, Address, Product) live in EntityRef fields. Assigning one of
 * them rewrites the matching key field, and once a reference is loaded or assigned the AddressId,
 * BinId and TradeContractItemId setters refuse direct edits. Only TradeContractItem also updates a
 * collection on the other side.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ProductContract")]
	public partial class ProductContract : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed on every PropertyChanging, so
		/// listeners learn that this entity is about to change but not which member, and no
		/// allocation happens per call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _AddressId;
		
		private System.Nullable<int> _BinId;
		
		private System.Nullable<int> _ContractItemId;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _FromDate;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<System.DateTime> _ToDate;
		
		private System.Nullable<int> _TradeContractItemId;
		
		private EntityRef<TradeContractItem> _TradeContractItem;
		
		private EntityRef<Bin> _Bin;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private EntityRef<Address> _Address;
		
		private EntityRef<Product> _Product;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _FromAddressId;
		
		public ProductContract()
		{
			// Starting from default(EntityRef) leaves each reference with no entity, neither
			// loaded nor assigned, so the key setters accept direct values until a related object
			// is assigned or fetched.
			this._TradeContractItem = default(EntityRef<TradeContractItem>);
			this._Bin = default(EntityRef<Bin>);
			this._Address = default(EntityRef<Address>);
			this._Product = default(EntityRef<Product>);
		}
		
		/// <summary>
		/// The database assigns this identity on insert, and AutoSync.OnInsert reads it back into
		/// _Id afterwards; UpdateCheck.Never keeps it out of the optimistic concurrency comparison,
		/// as it does for most columns here.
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
				// The equality test makes assigning the current value a no-op: no events fire and
				// a tracker sees nothing to save.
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
					// Once Address holds a loaded or assigned object, the key may only change
					// through the Address property, because otherwise key and object could name
					// different rows; a differing value throws
					// ForeignKeyReferenceAlreadyHasValueException.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BinId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BinId
		{
			get
			{
				return this._BinId;
			}
			set
			{
				if ((this._BinId != value))
				{
					// Same rule as AddressId, guarded by _Bin: after Bin is set or loaded, change
					// BinId by assigning Bin.
					if (this._Bin.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BinId = value;
					this.SendPropertyChanged("BinId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContractItemId
		{
			get
			{
				return this._ContractItemId;
			}
			set
			{
				if ((this._ContractItemId != value))
				{
					this.SendPropertyChanging();
					this._ContractItemId = value;
					this.SendPropertyChanged("ContractItemId");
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
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractItemId
		{
			get
			{
				return this._TradeContractItemId;
			}
			set
			{
				if ((this._TradeContractItemId != value))
				{
					// Guarded the same way; to move this contract to another item, assign
					// TradeContractItem so that both the key and the items' ProductContracts
					// collections follow.
					if (this._TradeContractItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractItemId = value;
					this.SendPropertyChanged("TradeContractItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_ProductContract", Storage="_TradeContractItem", ThisKey="TradeContractItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem
		{
			get
			{
				return this._TradeContractItem.Entity;
			}
			set
			{
				TradeContractItem previousValue = this._TradeContractItem.Entity;
				// The second test lets the first assignment run even when the value matches. For
				// example, on a new instance TradeContractItem = null finds previousValue null
				// equal to value, but the reference is not yet assigned, so the block runs, stores
				// null and clears the key; from then on TradeContractItemId can no longer be set
				// directly.
				if (((previousValue != value) 
							|| (this._TradeContractItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared before leaving the old item's collection, so if that
						// removal calls back into this setter with null, the guard sees null equal
						// to null on an assigned reference and returns without recursing.
						this._TradeContractItem.Entity = null;
						previousValue.ProductContracts.Remove(this);
					}
					this._TradeContractItem.Entity = value;
					if ((value != null))
					{
						// Joining the new item's ProductContracts keeps both sides of the graph in
						// step; the key is copied from value.Id as it is now, so an item not yet
						// inserted passes its unsaved Id.
						value.ProductContracts.Add(this);
						this._TradeContractItemId = value.Id;
					}
					else
					{
						this._TradeContractItemId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TradeContractItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bin_ProductContract", Storage="_Bin", ThisKey="BinId", OtherKey="Id", IsForeignKey=true)]
		public Bin Bin
		{
			get
			{
				return this._Bin.Entity;
			}
			set
			{
				Bin previousValue = this._Bin.Entity;
				if (((previousValue != value) 
							|| (this._Bin.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Bin.Entity = null;
					}
					this._Bin.Entity = value;
					if ((value != null))
					{
						// Bin, Address and Product are tracked from this side only: neither the
						// old nor the new object is told. The key field is written directly,
						// bypassing the BinId guard, so only "Bin" is announced, not "BinId".
						this._BinId = value.Id;
					}
					else
					{
						this._BinId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Bin");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_ProductContract", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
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
						// Clearing the reference also nulls the key, so a submit would store NULL
						// in AddressId.
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductContract", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
		
		/// <summary>
		/// Created, CreatedBy and FromAddressId set no UpdateCheck, so they take the
		/// ColumnAttribute default of Always: on update their original values are compared in the
		/// WHERE clause, and a row changed meanwhile in these columns makes the submit report a
		/// conflict.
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
		/// The column holds at most 50 characters, unlike LastModifiedBy's NVarChar(MAX).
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
		
		/// <summary>
		/// A plain column with no association, so there is no guard and no related object to keep
		/// in sync.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromAddressId", DbType="Int")]
		public System.Nullable<int> FromAddressId
		{
			get
			{
				return this._FromAddressId;
			}
			set
			{
				if ((this._FromAddressId != value))
				{
					this.SendPropertyChanging();
					this._FromAddressId = value;
					this.SendPropertyChanged("FromAddressId");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before a field is written; a subscriber reading the entity at this moment still
		/// sees the old values.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new args on each call, carrying the name the setter passed; association setters
		/// pass the reference name, not the key name.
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
