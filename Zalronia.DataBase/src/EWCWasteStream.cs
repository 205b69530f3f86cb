/*
 * Maps rows of dbo.EWCWasteStream to objects for LINQ to SQL. Each column property stores into the
 * private field named by its Storage attribute. The two optional keys, EWCCodeId and ProductId,
 * are each paired with an EntityRef, so the row can be reached by id or by object. Every setter
 * that changes a value raises PropertyChanging before the write and PropertyChanged after it. The
 * association setters write the key fields directly, while the key setters refuse to run once the
 * matching reference holds a value.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.EWCWasteStream")]
	public partial class EWCWasteStream : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every setter. PropertyChanging always carries an empty
		/// property name, so a listener learns only that something on this object is about to
		/// change, not what.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<int> _AccountSegmentId;
		
		private bool _Deleted;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		public EWCWasteStream()
		{
			// A default EntityRef holds nothing and has not been loaded or assigned, so
			// HasLoadedOrAssignedValue starts false and EWCCodeId and ProductId can be changed
			// freely until an entity is attached or loaded.
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Product = default(EntityRef<Product>);
		}
		
		/// <summary>
		/// The database assigns this identity on insert, and AutoSync reads it back into _Id.
		/// UpdateCheck.Never, used on every column here, keeps the column out of the original-value
		/// comparison when updates are checked for conflicts.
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
				// Nothing is raised when the value is unchanged, so assigning the same id again
				// produces no notifications.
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
					// Once EWCCode is loaded or assigned, the raw key could otherwise name a
					// different row from the entity, so the change must go through EWCCode
					// instead. Example: after EWCCode is set to a code with Id 7, setting
					// EWCCodeId to 8 throws, while setting it to 7 does nothing because the value
					// is equal.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountSegmentId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AccountSegmentId
		{
			get
			{
				return this._AccountSegmentId;
			}
			set
			{
				if ((this._AccountSegmentId != value))
				{
					this.SendPropertyChanging();
					this._AccountSegmentId = value;
					this.SendPropertyChanged("AccountSegmentId");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_EWCWasteStream", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				// The second test lets the body run for an equal value when the reference is
				// untouched. For example, assigning null on a fresh object still marks the
				// reference as assigned and writes null to _EWCCodeId.
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old code's collection is told. If
						// that Remove leads back into this setter with null, the setter finds
						// nothing to change and does not repeat.
						this._EWCCode.Entity = null;
						previousValue.EWCWasteStreams.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						// This object joins the new code's EWCWasteStreams so both ends match. The
						// key is then copied straight into the field, because the EWCCodeId setter
						// would throw now that the reference is assigned.
						value.EWCWasteStreams.Add(this);
						this._EWCCodeId = value.Id;
					}
					else
					{
						this._EWCCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_EWCWasteStream", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				// Unlike EWCCode, this setter only compares with the current entity and touches no
				// collection on the Product side. The key is still copied into _ProductId so that
				// ProductId matches the object.
				if ((this._Product.Entity != value))
				{
					this.SendPropertyChanging();
					this._Product.Entity = value;
					if ((value != null))
					{
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before each field write, so a listener can still read the values the object held
		/// before the change.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates a new argument per call carrying the name passed by the setter. Association
		/// setters pass the association's name, for example "EWCCode", not the key column's name.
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
