/*
 * A LINQ to SQL entity mapped to the dbo.AddressHaulageRate table, with each column exposed as a
 * property over a private backing field. Every column setter does nothing when the value is
 * unchanged; otherwise it raises PropertyChanging, stores the value, then raises PropertyChanged
 * with the property name, which lets a change-tracking context record the edit. The Address and
 * Outlet references are held in EntityRef fields and are kept in step with the AddressId and
 * OutletId keys. Setting a reference also updates the other entity's AddressHaulageRates
 * collection, and the raw key setters refuse changes once a reference has been loaded or assigned.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;



namespace Zalronia.DataBase
{
	[Table(Name="dbo.AddressHaulageRate")]
	public class AddressHaulageRate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single shared instance with an empty property name, so PropertyChanging never says
		/// which property is about to change, and raising it allocates nothing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _AddressId;
		
		private System.Nullable<int> _SupplierId;

		private System.Nullable<int> _OutletId;

		private System.Nullable<char> _PayCode;
		
		private System.Nullable<decimal> _Cost1;
		
		private System.Nullable<decimal> _Cost2;
		
		private System.Nullable<decimal> _Cost3;
		
		private System.Nullable<System.DateTime> _DateFrom;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private EntityRef<Address> _Address;
		
		private EntityRef<Outlet> _Outlet;
		
		public AddressHaulageRate()
		{
			// A default EntityRef holds no entity and reports HasLoadedOrAssignedValue as false
			// until it is loaded or assigned, which is what the key setters and association
			// setters test.
			this._Address = default(EntityRef<Address>);
			this._Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// The database generates the identity, and AutoSync.OnInsert reads it back into _Id after
		/// an insert. UpdateCheck.Never on this and every other column keeps the column out of the
		/// concurrency comparison on update and delete.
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
				// Because of this equality test, assigning the current value raises no events and
				// so does not mark the entity as changed.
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
		
		[Column(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[Column(Storage="_AddressId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// Once Address is loaded or assigned, the key can only change through the
					// Address property. For example, after rate.Address = a, setting
					// rate.AddressId = 5 throws ForeignKeyReferenceAlreadyHasValueException.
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
		/// SupplierId has no association in this class, so unlike AddressId and OutletId it has no
		/// guard.
		/// </summary>
		[Column(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierId
		{
			get
			{
				return this._SupplierId;
			}
			set
			{
				if ((this._SupplierId != value))
				{
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
		[Column(Storage="_OutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// A Char(1) column maps to a nullable char, so a missing value is null, not a blank
		/// character.
		/// </summary>
		[Column(Storage="_PayCode", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> PayCode
		{
			get
			{
				return this._PayCode;
			}
			set
			{
				if ((this._PayCode != value))
				{
					this.SendPropertyChanging();
					this._PayCode = value;
					this.SendPropertyChanged("PayCode");
				}
			}
		}
		
		/// <summary>
		/// Money columns map to nullable decimal, as do Cost2 and Cost3.
		/// </summary>
		[Column(Storage="_Cost1", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Cost1
		{
			get
			{
				return this._Cost1;
			}
			set
			{
				if ((this._Cost1 != value))
				{
					this.SendPropertyChanging();
					this._Cost1 = value;
					this.SendPropertyChanged("Cost1");
				}
			}
		}
		
		[Column(Storage="_Cost2", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Cost2
		{
			get
			{
				return this._Cost2;
			}
			set
			{
				if ((this._Cost2 != value))
				{
					this.SendPropertyChanging();
					this._Cost2 = value;
					this.SendPropertyChanged("Cost2");
				}
			}
		}
		
		[Column(Storage="_Cost3", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Cost3
		{
			get
			{
				return this._Cost3;
			}
			set
			{
				if ((this._Cost3 != value))
				{
					this.SendPropertyChanging();
					this._Cost3 = value;
					this.SendPropertyChanged("Cost3");
				}
			}
		}
		
		[Column(Storage="_DateFrom", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateFrom
		{
			get
			{
				return this._DateFrom;
			}
			set
			{
				if ((this._DateFrom != value))
				{
					this.SendPropertyChanging();
					this._DateFrom = value;
					this.SendPropertyChanged("DateFrom");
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
		
		[Column(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// A NOT NULL bit maps to a plain bool, so a new instance starts with Deleted false.
		/// </summary>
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
		
		/// <summary>
		/// Joins this row's AddressId to Address.Id. IsForeignKey marks this side as the one
		/// holding the key.
		/// </summary>
		[Association(Name="Address_AddressHaulageRate", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				// The second test lets the first assignment run even when it is null, so the
				// reference becomes assigned and the key is cleared.
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removing this row from the old address's
						// collection, so any re-entrant call into this setter finds nothing left
						// to detach.
						this._Address.Entity = null;
						previousValue.AddressHaulageRates.Remove(this);
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						value.AddressHaulageRates.Add(this);
						// Writes the field directly because the AddressId setter would now throw,
						// the reference having just been assigned. For example, an address with Id
						// 42 sets _AddressId to 42.
						this._AddressId = value.Id;
					}
					else
					{
						// Detaching the address leaves the key null rather than keeping the old
						// id.
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// Same pattern as Address: this row's OutletId is joined to Outlet.Id, and
		/// Outlet.AddressHaulageRates is the collection kept in step.
		/// </summary>
		[Association(Name="Outlet_AddressHaulageRate", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.AddressHaulageRates.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.AddressHaulageRates.Add(this);
						// The field is written directly for the same reason as in the Address
						// setter: the OutletId setter would throw here.
						this._OutletId = value.Id;
					}
					else
					{
						this._OutletId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// It is virtual so a subclass can change how or whether the event is raised. Setters call
		/// it before the field changes.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A new event-args object carries each property name, unlike the shared empty instance
		/// used for PropertyChanging.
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
