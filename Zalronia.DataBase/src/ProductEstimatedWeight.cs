/*
 * Maps one row of dbo.ProductEstimatedWeight to a LINQ to SQL entity that links an optional
 * Product, a second Product reached through WasteTypeId, and an optional Account, along with a
 * nullable decimal weight and audit columns. Scalar setters skip equal values and otherwise raise
 * PropertyChanging before the write and PropertyChanged after it. The three key setters throw once
 * their matching reference is loaded or assigned. The reference setters keep both sides in step:
 * they remove this object from the old parent's collection, add it to the new one and copy the
 * parent's Id straight into the key field.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Zalronia.Core;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ProductEstimatedWeight")]
	public class ProductEstimatedWeight : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _WasteTypeId;
		
		private System.Nullable<decimal> _EstimatedWeight;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private System.Nullable<int> _AccountId;
		
		private EntityRef<Product> _Product;
		
		/// <summary>
		/// _Product and _Product1 both point at Product rows, _Product through ProductId and
		/// _Product1 through WasteTypeId. Each is paired with its own collection on Product.
		/// </summary>
		private EntityRef<Product> _Product1;
		
		private EntityRef<Account> _Account;
		
		public ProductEstimatedWeight()
		{
			// Starting every EntityRef empty leaves HasLoadedOrAssignedValue false. That lets
			// ProductId, WasteTypeId and AccountId be set freely and makes the first assignment of
			// each reference run its setter body.
			this._Product = default(EntityRef<Product>);
			this._Product1 = default(EntityRef<Product>);
			this._Account = default(EntityRef<Account>);
		}
		
		/// <summary>
		/// IDENTITY column: the database generates Id on insert and AutoSync.OnInsert copies it
		/// back, so the value is 0 until the row has been submitted.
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
		
		/// <summary>
		/// NVarChar(250) caps CreatedBy and LastModifiedBy at 250 characters in the column. No
		/// CanBeNull flag is given, so the mapping allows null.
		/// </summary>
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
					// Rejects a new ProductId once Product has been loaded or assigned. Change the
					// key through the Product property instead, which writes _ProductId itself.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					// WasteTypeId is guarded by _Product1 because its association targets Product,
					// not a separate waste-type entity.
					if (this._Product1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstimatedWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> EstimatedWeight
		{
			get
			{
				return this._EstimatedWeight;
			}
			set
			{
				if ((this._EstimatedWeight != value))
				{
					this.SendPropertyChanging();
					this._EstimatedWeight = value;
					this.SendPropertyChanged("EstimatedWeight");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountId
		{
			get
			{
				return this._AccountId;
			}
			set
			{
				if ((this._AccountId != value))
				{
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductEstimatedWeight", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				// The second test lets the first assignment run even when previousValue already
				// equals value (for example null to null). The reference then counts as assigned
				// and _ProductId is brought in line.
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove, so this object no longer points
						// at the old product while it is taken out of that product's
						// ProductEstimatedWeights.
						this._Product.Entity = null;
						previousValue.ProductEstimatedWeights.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						// Adding to the new product's collection keeps the reverse side in step.
						// The key is then written to the field rather than through ProductId,
						// whose setter would throw now that _Product holds an assigned value.
						// Example: assigning a Product with Id 7 puts this object in that
						// product's ProductEstimatedWeights and sets _ProductId to 7.
						value.ProductEstimatedWeights.Add(this);
						this._ProductId = value.Id;
					}
					else
					{
						// Setting Product to null clears _ProductId to null rather than leaving
						// the old key.
						this._ProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductEstimatedWeight1", Storage="_Product1", ThisKey="WasteTypeId", OtherKey="Id", IsForeignKey=true)]
		public Product Product1
		{
			get
			{
				return this._Product1.Entity;
			}
			set
			{
				Product previousValue = this._Product1.Entity;
				// Same sequence as Product, but it uses ProductEstimatedWeights1 on Product and
				// writes the product's Id into _WasteTypeId.
				if (((previousValue != value) 
							|| (this._Product1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product1.Entity = null;
						previousValue.ProductEstimatedWeights1.Remove(this);
					}
					this._Product1.Entity = value;
					if ((value != null))
					{
						value.ProductEstimatedWeights1.Add(this);
						this._WasteTypeId = value.Id;
					}
					else
					{
						this._WasteTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_ProductEstimatedWeight", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				// Same sequence for Account: the object moves between
				// Account.ProductEstimatedWeights collections, and _AccountId follows value.Id or
				// becomes null when value is null.
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Account.Entity = null;
						previousValue.ProductEstimatedWeights.Remove(this);
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						value.ProductEstimatedWeights.Add(this);
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before each write so a tracking listener can snapshot the row first. A reference
		/// setter raises it once, even though it also changes the key field.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Only the named property is reported. When a reference setter also rewrites the key
		/// field, no separate "ProductId", "WasteTypeId" or "AccountId" notice is sent.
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
#pragma warning restore 1591
