/*
 * Maps rows of the dbo.AddressOutlet table to objects for LINQ to SQL, linking one Address and one
 * Outlet through two integer key columns. Every property setter follows the same order: it skips
 * unchanged values, raises PropertyChanging, writes the field, then raises PropertyChanged with
 * the property name, so a change tracker sees each edit before and after it happens. The Outlet
 * and Address references share state with the OutletId and AddressId fields. Assigning a reference
 * rewrites its key, and once a reference is loaded or assigned, the key setter refuses direct
 * edits.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.AddressOutlet")]
	public partial class AddressOutlet : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name serves every PropertyChanging event of
		/// every row. Raising the event therefore allocates nothing, and listeners learn only that
		/// some column of this object is about to change, not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _OutletId;
		
		/// <summary>
		/// Holds the related Outlet row. While HasLoadedOrAssignedValue is false, OutletId may be
		/// set directly. After that, the key changes only through the Outlet property.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		private int _AddressId;
		
		private bool _Deleted;
		
		private System.DateTime _Created;
		
		private string _CreatedBy;
		
		private EntityRef<Address> _Address;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public AddressOutlet()
		{
			// A default EntityRef has neither loaded nor been assigned a value, which is the state
			// that lets OutletId and AddressId be set directly on a new object.
			this._Outlet = default(EntityRef<Outlet>);
			this._Address = default(EntityRef<Address>);
		}
		
		/// <summary>
		/// The database generates this identity key, and AutoSync.OnInsert copies the generated
		/// number back into _Id after an insert. UpdateCheck.Never, used on every column here,
		/// keeps the value out of concurrency comparisons on update.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int OutletId
		{
			get
			{
				return this._OutletId;
			}
			set
			{
				if ((this._OutletId != value))
				{
					// Once the Outlet reference is loaded or assigned, a changed key could
					// disagree with the reference, so the change throws. Assigning the same key is
					// let through by the equality test above, without this check.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int AddressId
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
		
		/// <summary>
		/// Maps a Bit NOT NULL column to a plain flag; nothing in this class reads it or hides rows
		/// where it is true.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_AddressOutlet", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The second test lets a null assignment proceed on a reference that was never
				// loaded. That marks the reference as assigned even though its entity stays null,
				// which then blocks direct OutletId edits.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this row is removed from the old
						// Outlet's AddressOutlets collection. If that removal calls back into this
						// setter with null, the call finds no previous value on an assigned
						// reference and does nothing.
						this._Outlet.Entity = null;
						previousValue.AddressOutlets.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.AddressOutlets.Add(this);
						// The key is copied from the Outlet at this moment. An Outlet with Id 7
						// gives OutletId 7, while an Outlet still holding Id 0 gives 0.
						this._OutletId = value.Id;
					}
					else
					{
						// Because the column is Int NOT NULL, clearing the reference leaves
						// OutletId at 0 rather than null.
						this._OutletId = default(int);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_AddressOutlet", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				// This setter compares only the entity. Unlike the Outlet setter, it touches no
				// collection on the Address side; it swaps the reference and rewrites AddressId.
				if ((this._Address.Entity != value))
				{
					this.SendPropertyChanging();
					this._Address.Entity = value;
					if ((value != null))
					{
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(int);
					}
					this.SendPropertyChanged("Address");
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Raised before the field is written, so a listener can still read the old value
				// from this object.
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
