/*
 * Maps a dbo.ZalroniaLiveDevice row and its optional link to a Vehicle through VehicleId. Each
 * setter skips unchanged values; otherwise it raises PropertyChanging before the write and
 * PropertyChanged after it. The Vehicle setter keeps the key, the reference and the vehicle's
 * ZalroniaLiveDevices collection in step. VehicleId refuses direct changes once the reference has
 * been loaded or assigned. VehicleRegistration, UserName and the login times are independent text
 * and date columns that this code never derives from the Vehicle.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ZalroniaLiveDevice")]
	public partial class ZalroniaLiveDevice : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared args with an empty name, so PropertyChanging listeners are not told which
		/// property changes and no allocation happens per call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _VehicleId;
		
		/// <summary>
		/// Stays a default EntityRef, with HasLoadedOrAssignedValue false, until the vehicle is
		/// loaded or assigned through the Vehicle property.
		/// </summary>
		private EntityRef<Vehicle> _Vehicle;
		
		private bool _Deleted;
		
		private string _DeviceIdentifier;
		
		private System.Nullable<System.DateTime> _FirstLogonToday;
		
		private System.Nullable<System.DateTime> _LastLoginTime;
		
		private string _UserName;
		
		private string _VehicleRegistration;
		
		public ZalroniaLiveDevice()
		{
			this._Vehicle = default(EntityRef<Vehicle>);
		}
		
		/// <summary>
		/// Filled by the database identity column and copied back after insert. UpdateCheck.Never
		/// on every column leaves all of them out of concurrency checks.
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
					// After the reference is loaded or assigned, only the Vehicle property may
					// change the key, so that key and reference cannot disagree.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_ZalroniaLiveDevice", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				Vehicle previousValue = this._Vehicle.Entity;
				// Also enters when value equals the current entity but nothing was loaded or
				// assigned yet, so assigning null to a fresh device still marks the reference as
				// assigned.
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared before the device is removed from the old vehicle's
						// collection. If that removal leads back into this setter with null,
						// previousValue is already null and the nested call changes nothing.
						this._Vehicle.Entity = null;
						previousValue.ZalroniaLiveDevices.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						// Entity already holds value before the Add, so a call back into this
						// setter with the same vehicle finds nothing to change.
						value.ZalroniaLiveDevices.Add(this);
						// Sets the field, not the property, to bypass the throw in VehicleId. It
						// copies the vehicle's Id as it is at assignment, for example 0 on a
						// vehicle not yet inserted.
						this._VehicleId = value.Id;
					}
					else
					{
						// Clearing the vehicle also clears the key, so the row is saved with a
						// NULL VehicleId.
						this._VehicleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Vehicle");
				}
			}
		}
		
		/// <summary>
		/// A NOT NULL bit backed by a bool, so a new device is saved with false unless set. The
		/// shown code only stores the flag and never excludes such rows.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeviceIdentifier", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeviceIdentifier
		{
			get
			{
				return this._DeviceIdentifier;
			}
			set
			{
				if ((this._DeviceIdentifier != value))
				{
					this.SendPropertyChanging();
					this._DeviceIdentifier = value;
					this.SendPropertyChanged("DeviceIdentifier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FirstLogonToday", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FirstLogonToday
		{
			get
			{
				return this._FirstLogonToday;
			}
			set
			{
				if ((this._FirstLogonToday != value))
				{
					this.SendPropertyChanging();
					this._FirstLogonToday = value;
					this.SendPropertyChanged("FirstLogonToday");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastLoginTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastLoginTime
		{
			get
			{
				return this._LastLoginTime;
			}
			set
			{
				if ((this._LastLoginTime != value))
				{
					this.SendPropertyChanging();
					this._LastLoginTime = value;
					this.SendPropertyChanged("LastLoginTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UserName
		{
			get
			{
				return this._UserName;
			}
			set
			{
				if ((this._UserName != value))
				{
					this.SendPropertyChanging();
					this._UserName = value;
					this.SendPropertyChanged("UserName");
				}
			}
		}
		
		/// <summary>
		/// A separate text column. Assigning Vehicle leaves it untouched, so it can differ from the
		/// linked vehicle's own data.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleRegistration", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VehicleRegistration
		{
			get
			{
				return this._VehicleRegistration;
			}
			set
			{
				if ((this._VehicleRegistration != value))
				{
					this.SendPropertyChanging();
					this._VehicleRegistration = value;
					this.SendPropertyChanged("VehicleRegistration");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Runs before each field write so a listener can still read the old value.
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
