/*
 * Maps one row of dbo.ContainerWeightAlert to an object that LINQ to SQL can read, track and save.
 * The row holds a nullable upper and lower weight threshold and two optional links into the
 * Product table, one exposed as Product and one as WasteType. Every setter does nothing when the
 * new value equals the old one; otherwise it raises PropertyChanging, stores the value and raises
 * PropertyChanged with the property's name. Each foreign-key id must stay in step with its
 * EntityRef: assigning Product or WasteType rewrites the matching id, and writing an id directly
 * is refused once its reference has been loaded or assigned.
 */
#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ContainerWeightAlert")]
	public class ContainerWeightAlert : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging raise, so
		/// listeners learn that some value is about to change but not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Live;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _WasteTypeId;
		
		private System.Nullable<decimal> _UpperThreshold;
		
		private System.Nullable<decimal> _LowerThreshold;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		/// <summary>
		/// Both references point at Product rows; this one is keyed by ProductId and the next by
		/// WasteTypeId.
		/// </summary>
		private EntityRef<Product> _Product;
		
		private EntityRef<Product> _WasteType;
		
		public ContainerWeightAlert()
		{
			// Starting both references unassigned lets a first assignment to Product or WasteType
			// run its body even when the value is null.
			this._Product = default(EntityRef<Product>);
			this._WasteType = default(EntityRef<Product>);
		}

		/// <summary>
		/// The database identity fills Id on insert, and AutoSync.OnInsert reads it back
		/// afterwards. UpdateCheck.Never, used on every column here, keeps the column out of the
		/// optimistic concurrency check on update.
		/// </summary>
		[Column(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Equal values raise no events; for the nullable columns two nulls count as equal,
				// so setting null over null is a no-op.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[Column(Storage="_Created", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_CreatedBy", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_Live", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
    	public bool Live
		{
			get
			{
				return this._Live;
			}
			set
			{
				if ((this._Live != value))
				{
					this.SendPropertyChanging();
					this._Live = value;
					this.SendPropertyChanged("Live");
				}
			}
		}
		
		[Column(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// Once Product holds a loaded or assigned row, the id may only change through
					// Product: with ProductId 5 and Product loaded, setting 5 again returns
					// quietly but setting 6 throws.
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
		
		[Column(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					if (this._WasteType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,3) keeps three digits after the point and at most fifteen before it, for
		/// example 123.456; null leaves this side without a value.
		/// </summary>
		[Column(Storage="_UpperThreshold", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<decimal> UpperThreshold
		{
			get
			{
				return this._UpperThreshold;
			}
			set
			{
				if ((this._UpperThreshold != value))
				{
					this.SendPropertyChanging();
					this._UpperThreshold = value;
					this.SendPropertyChanged("UpperThreshold");
				}
			}
		}
		
		[Column(Storage="_LowerThreshold", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
    	public System.Nullable<decimal> LowerThreshold
		{
			get
			{
				return this._LowerThreshold;
			}
			set
			{
				if ((this._LowerThreshold != value))
				{
					this.SendPropertyChanging();
					this._LowerThreshold = value;
					this.SendPropertyChanged("LowerThreshold");
				}
			}
		}
		
		[Column(Storage="_LastModified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_LastModifiedBy", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ContainerWeightAlert", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				// The second clause lets the body run on an unassigned reference even when both
				// old and new values are null, so that case still marks the reference assigned and
				// clears ProductId.
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this alert leaves the old product's
						// ContainerWeightAlerts, so both sides are detached before the new link is
						// made.
						this._Product.Entity = null;
						previousValue.ContainerWeightAlerts.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.ContainerWeightAlerts.Add(this);
						// The id follows the new row without passing through the ProductId setter
						// and its guard, so assigning a Product whose Id is 7 sets ProductId to 7.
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
		/// Same pattern as Product, but through WasteTypeId and the other product's
		/// ContainerWeightAlerts1 collection; assigning a Product with Id 12 here sets WasteTypeId
		/// to 12.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ContainerWeightAlert1", Storage="_WasteType", ThisKey="WasteTypeId", OtherKey="Id", IsForeignKey=true)]
		public Product WasteType
		{
			get
			{
				return this._WasteType.Entity;
			}
			set
			{
				Product previousValue = this._WasteType.Entity;
				if (((previousValue != value) 
							|| (this._WasteType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WasteType.Entity = null;
						previousValue.ContainerWeightAlerts1.Remove(this);
					}
					this._WasteType.Entity = value;
					if ((value != null))
					{
						value.ContainerWeightAlerts1.Add(this);
						this._WasteTypeId = value.Id;
					}
					else
					{
						this._WasteTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("WasteType");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		

		/// <summary>
		/// Raised before a field is overwritten, so a listener still sees the old value; virtual,
		/// so a subclass can replace the notification.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the field holds its new value, with the property name, so listeners can
		/// re-read just that property.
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
