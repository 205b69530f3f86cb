/*
 * Maps a row of dbo.SmartWasteProduct, which holds several text columns, container and waste-type
 * flags, audit fields, an optional link to an EWCCode and a one-to-many set of
 * SmartWasteProductMapping rows. The EWCCode setter keeps both ends of its link consistent. It
 * removes this product from the old code's SmartWasteProducts collection, adds it to the new one,
 * and copies the new code's Id into EWCCodeId. The mappings set works from the other end,
 * repointing each added or removed mapping's SmartWasteProduct reference through attach and detach
 * callbacks wired in the constructor. All setters raise PropertyChanging before and
 * PropertyChanged after a real change.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SmartWasteProduct")]
	public partial class SmartWasteProduct : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single argument with an empty property name is reused for every changing event.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Nullable key: null means the product has no linked EWCCode.
		/// </summary>
		private System.Nullable<int> _EWCCodeId;
		
		/// <summary>
		/// Holds the linked code object; once it is loaded or assigned, EWCCodeId can no longer be
		/// written directly.
		/// </summary>
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private bool _IsContainer;
		
		private bool _IsWasteType;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private string _SmartWasteDescription;
		
		private string _SmartWasteEWCCode;
		
		private string _SmartWasteId;
		
		private string _SmartWasteVolume;
		
		private EntitySet<SmartWasteProductMapping> _SmartWasteProductMappings;
		
		public SmartWasteProduct()
		{
			this._EWCCode = default(EntityRef<EWCCode>);
			// The mappings set receives this product's attach and detach methods, so adding or
			// removing a mapping updates the mapping's own reference; creating it here means the
			// property does not return null.
			this._SmartWasteProductMappings = new EntitySet<SmartWasteProductMapping>(new Action<SmartWasteProductMapping>(this.attach_SmartWasteProductMappings), new Action<SmartWasteProductMapping>(this.detach_SmartWasteProductMappings));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EWCCodeId
		{
			get
			{
				return this._EWCCodeId;
			}
			set
			{
				if ((this._EWCCodeId != value))
				{
					// Writing the key while the reference holds a value would leave the two
					// disagreeing, so the setter throws
					// ForeignKeyReferenceAlreadyHasValueException; set EWCCode instead.
					if (this._EWCCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_SmartWasteProduct", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				// Example: moving a product from a code with Id 5 to a code with Id 9 clears the
				// reference, removes the product from the first code's SmartWasteProducts, stores
				// the new code, adds the product to its collection, and sets EWCCodeId to 9.
				EWCCode previousValue = this._EWCCode.Entity;
				// The body also runs when the value is unchanged but nothing has been loaded or
				// assigned yet, so assigning null on a fresh product still marks the reference as
				// assigned.
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing the reference before calling Remove means that if removal from
						// the old collection sets this product's EWCCode back to null, this setter
						// finds no change and returns instead of repeating the work.
						this._EWCCode.Entity = null;
						previousValue.SmartWasteProducts.Remove(this);
					}
					// The new reference is stored before the Add below, so if adding triggers an
					// assignment of the same code back to this product, the setter finds the value
					// equal and does nothing.
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.SmartWasteProducts.Add(this);
						// The key follows the new reference's Id.
						this._EWCCodeId = value.Id;
					}
					else
					{
						// Clearing the code sets the nullable key to null.
						this._EWCCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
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
		
		/// <summary>
		/// Bit NOT NULL flag, which starts as false on a new object.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsContainer", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsContainer
		{
			get
			{
				return this._IsContainer;
			}
			set
			{
				if ((this._IsContainer != value))
				{
					this.SendPropertyChanging();
					this._IsContainer = value;
					this.SendPropertyChanged("IsContainer");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsWasteType", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsWasteType
		{
			get
			{
				return this._IsWasteType;
			}
			set
			{
				if ((this._IsWasteType != value))
				{
					this.SendPropertyChanging();
					this._IsWasteType = value;
					this.SendPropertyChanged("IsWasteType");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteDescription
		{
			get
			{
				return this._SmartWasteDescription;
			}
			set
			{
				if ((this._SmartWasteDescription != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteDescription = value;
					this.SendPropertyChanged("SmartWasteDescription");
				}
			}
		}
		
		/// <summary>
		/// Free text column; nothing in this class keeps it in step with EWCCodeId or the EWCCode
		/// reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteEWCCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteEWCCode
		{
			get
			{
				return this._SmartWasteEWCCode;
			}
			set
			{
				if ((this._SmartWasteEWCCode != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteEWCCode = value;
					this.SendPropertyChanged("SmartWasteEWCCode");
				}
			}
		}
		
		/// <summary>
		/// Text identifier, separate from the database-generated Id used as this table's key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteId
		{
			get
			{
				return this._SmartWasteId;
			}
			set
			{
				if ((this._SmartWasteId != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteId = value;
					this.SendPropertyChanged("SmartWasteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteVolume", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SmartWasteVolume
		{
			get
			{
				return this._SmartWasteVolume;
			}
			set
			{
				if ((this._SmartWasteVolume != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteVolume = value;
					this.SendPropertyChanged("SmartWasteVolume");
				}
			}
		}
		
		/// <summary>
		/// One-to-many link to the mapping rows whose SmartWasteProductId equals this product's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteProduct_SmartWasteProductMapping", Storage="_SmartWasteProductMappings", ThisKey="Id", OtherKey="SmartWasteProductId")]
		public EntitySet<SmartWasteProductMapping> SmartWasteProductMappings
		{
			get
			{
				return this._SmartWasteProductMappings;
			}
			set
			{
				// Assign copies the given items into the existing set, so the attach and detach
				// callbacks wired in the constructor stay in place.
				this._SmartWasteProductMappings.Assign(value);
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, and does nothing when nobody is subscribed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds a fresh argument naming the changed property.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a mapping is added to the set: it raises this product's changing event and
		/// then points the mapping's SmartWasteProduct reference at this product.
		/// </summary>
		private void attach_SmartWasteProductMappings(SmartWasteProductMapping entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteProduct = this;
		}
		
		/// <summary>
		/// Runs when a mapping is removed from the set: it raises the changing event and clears the
		/// mapping's reference, which unlinks it on the mapping's side.
		/// </summary>
		private void detach_SmartWasteProductMappings(SmartWasteProductMapping entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteProduct = null;
		}
	}
}
