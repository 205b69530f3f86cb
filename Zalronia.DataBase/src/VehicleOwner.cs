/*
 * Maps dbo.VehicleOwner rows to LINQ to SQL objects that announce each change; each row links a
 * vehicle to an optional account and address and carries audit fields. Setters ignore equal values
 * and wrap writes in PropertyChanging and PropertyChanged. All three references follow one rule:
 * assigning the entity copies its Id into the key, and setting a key directly throws once its
 * entity is loaded or assigned. Only Vehicle updates the other side, moving this row between
 * vehicles' VehicleOwners collections; Account and Address change this object alone.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VehicleOwner")]
	public partial class VehicleOwner : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared argument with an empty property name, reused by every PropertyChanging raise
		/// in this class.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		public VehicleOwner()
		{
			this._Vehicle = default(EntityRef<Vehicle>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
		}
		
		/// <summary>
		/// Database identity key, copied back into _Id after an insert and left out of conflict
		/// checks.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleId
		{
			get
			{
				return this._VehicleId;
			}
			set
			{
				if ((this._VehicleId != value))
				{
					// Throws while a Vehicle object is loaded or assigned, so the key cannot
					// contradict it; reassign through Vehicle.
					if (this._Vehicle.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleId = value;
					this.SendPropertyChanged("VehicleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_VehicleOwner", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				Vehicle previousValue = this._Vehicle.Entity;
				// Entered on any change, and on the first assignment even of the same value. So
				// null on a new owner clears VehicleId and marks the reference assigned.
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is emptied before the old vehicle's VehicleOwners loses
						// this row, so this owner no longer points at that vehicle while it is
						// removed.
						this._Vehicle.Entity = null;
						previousValue.VehicleOwners.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.VehicleOwners.Add(this);
						// The key is taken from the vehicle's Id at this moment and written to the
						// field, bypassing the guard in VehicleId; no VehicleId change event is
						// raised.
						this._VehicleId = value.Id;
					}
					else
					{
						this._VehicleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// The Account and Address keys follow the same guard: once the related object
					// is loaded or assigned, change it through the reference property.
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
		/// Audit text is stored as given. Nothing in this class fills Created, CreatedBy,
		/// LastModified or LastModifiedBy, so callers must set them.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_VehicleOwner", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Only this side changes; no collection on either account is touched,
						// unlike the Vehicle setter.
						this._Account.Entity = null;
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						this._AccountId = value.Id;
					}
					else
					{
						// AccountId is nullable, so assigning null stores null rather than 0.
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_VehicleOwner", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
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
						// As with Account, no collection on either address is updated; only this
						// reference and AddressId change.
						this._Address.Entity = null;
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						// For example, an address with Id 7 sets AddressId to 7 and raises only an
						// Address change event, not an AddressId one.
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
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
