/*
 * Maps dbo.QuotePriceItem rows, each of which may refer to one Outlet and one UnitOfSale through
 * nullable key columns. For each link the key and the object reference are kept in step. Setting
 * the reference writes the key, and setting the key directly is refused once a reference has been
 * loaded or assigned. The reference setters also move this item between the parents'
 * QuotePriceItems collections. Scalar changes raise changing and changed events for a tracking
 * DataContext.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuotePriceItem")]
	public partial class QuotePriceItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Raw key for the outlet link; null means no outlet. It is written by the OutletId setter
		/// and by the Outlet setter.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// Holds the Outlet object. A default value means nothing has been loaded or assigned yet,
		/// which is the state the key setter checks.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public QuotePriceItem()
		{
			// A default EntityRef has no loaded or assigned value. The key setters therefore work
			// only until a reference is set or loaded.
			this._Outlet = default(EntityRef<Outlet>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// Once the Outlet object is loaded or assigned, changing only the key would
					// leave the two disagreeing, so the setter throws. For example, after
					// item.Outlet = o, item.OutletId = 5 throws, while item.Outlet = p also sets
					// the key to p.Id.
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
					// Same guard for the unit link: once UnitOfSale holds a loaded or assigned
					// value, the change must go through the UnitOfSale setter.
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
		/// IsForeignKey marks this side as holding the key. ThisKey OutletId is matched to
		/// Outlet.Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_QuotePriceItem", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Runs when the object differs, or when nothing has been loaded yet. This way even
				// a first assignment of null marks the reference as assigned.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the item is removed from the old parent.
						// Any call back into this setter during the removal then finds old and new
						// both null with a value assigned, and does nothing.
						this._Outlet.Entity = null;
						previousValue.QuotePriceItems.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Adds this item to the new parent's collection, then writes the key field
						// directly. Going through OutletId here would throw, because the reference
						// is now assigned.
						value.QuotePriceItems.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// A null reference gives a null key, so the row is stored with no outlet.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_QuotePriceItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				// Same flow as Outlet: the old parent loses this item, the new one gains it, and
				// UnitId follows the chosen object's Id.
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing before Remove has the same effect as for Outlet: a re-entrant
						// set sees no previous value and stops.
						this._UnitOfSale.Entity = null;
						previousValue.QuotePriceItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.QuotePriceItems.Add(this);
						this._UnitId = value.Id;
					}
					else
					{
						// No unit object means a null UnitId.
						this._UnitId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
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
				// A nullable timestamp column: setting null on null is no change, while null
				// against a date is a change.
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
