/*
 * Maps one row of the dbo.LicenceProduct table to an object for LINQ to SQL. The row links a
 * licence to a product through two nullable integer keys, and also holds a deleted flag and audit
 * columns. Every property setter ignores a value equal to the current one. Otherwise it raises
 * PropertyChanging, stores the value, then raises PropertyChanged, which lets a change-tracking
 * context notice edits. Each raw key shares state with its reference property: once the Product or
 * License reference is loaded or assigned, its key can no longer be set directly, and the License
 * setter keeps the key and the licence's LicenceProducts collection in step.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.LicenceProduct")]
	public class LicenceProduct : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One static instance is shared by every row and every property. The changing event
		/// therefore carries an empty property name, so listeners learn only that the object is
		/// about to change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _LicenceId;
		
		private bool _Deleted;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private EntityRef<Product> _Product;
		
		private EntityRef<License> _License;

        /// <summary>
        /// Both references start in their default state, neither loaded nor assigned, so
        /// HasLoadedOrAssignedValue is false. ProductId and LicenceId stay freely settable until a
        /// reference is loaded or set.
        /// </summary>
        public LicenceProduct()
		{
			this._Product = default(EntityRef<Product>);
			this._License = default(EntityRef<License>);
		}
		
		/// <summary>
		/// The database fills this identity value on insert, and AutoSync.OnInsert reads it back
		/// into _Id afterwards. UpdateCheck.Never, here and on the other columns, keeps these
		/// values out of any optimistic concurrency comparison on update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="bigint NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					// Once the Product reference is loaded or assigned, the key may only follow
					// that reference, so writing a different key here throws
					// ForeignKeyReferenceAlreadyHasValueException.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LicenceId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LicenceId
		{
			get
			{
				return this._LicenceId;
			}
			set
			{
				if ((this._LicenceId != value))
				{
					if (this._License.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LicenceId = value;
					this.SendPropertyChanged("LicenceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="datetime NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		/// CanBeNull=false marks this column as non-nullable to the mapping, even though the string
		/// property itself accepts null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="nvarchar(100)", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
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
		/// This setter only swaps the referenced entity and raises the events. It writes nothing to
		/// _ProductId, touches no collection on Product, and does nothing when the same instance is
		/// assigned again.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_LicenceProduct", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					this._Product.Entity = value;
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="License_LicenceProduct", Storage="_License", ThisKey="LicenceId", OtherKey="Id", IsForeignKey=true)]
		public License License
		{
			get
			{
				return this._License.Entity;
			}
			set
			{
				License previousValue = this._License.Entity;
				// The second test lets an assignment run even when it equals the current value,
				// including null, as long as the reference has never been loaded or assigned, so
				// the reference then counts as assigned.
				if (((previousValue != value) 
							|| (this._License.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the row leaves the old licence's
						// LicenceProducts collection, so during that removal this row already
						// points at no licence.
						this._License.Entity = null;
						previousValue.LicenceProducts.Remove(this);
					}
					this._License.Entity = value;
					if ((value != null))
					{
						value.LicenceProducts.Add(this);
						// The key goes straight into the field because the LicenceId setter would
						// now throw. For example, a License with Id 7 makes LicenceId 7, and null
						// makes it null. Only a License change notification is raised, none for
						// LicenceId.
						this._LicenceId = value.Id;
					}
					else
					{
						this._LicenceId = default(Nullable<int>);
					}
					this.SendPropertyChanged("License");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This is raised before the backing field is written, so a listener still sees the old
		/// value in place.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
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
