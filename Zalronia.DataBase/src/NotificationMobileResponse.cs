/*
 * Maps a row of dbo.NotificationMobileResponse for LINQ to SQL. The row holds device and user ids,
 * a decimal location with its timestamp, presented and dismissed times, a round id, and links to a
 * driver, a vehicle and a notification. Each scalar setter raises PropertyChanging and
 * PropertyChanged only when the value differs. Driver, Vehicle and Notification each pair a
 * nullable int key with an entity reference. The Driver and Vehicle setters also move this row
 * between the old and new parent's NotificationMobileResponses collections, while the Notification
 * setter changes only this object. A raw key write is refused once its reference has been loaded
 * or assigned, so links must then be changed through the entity properties.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.NotificationMobileResponse")]
	public partial class NotificationMobileResponse : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single args object with an empty name is shared by all changing notifications of this
		/// type.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Key half of the Driver link. The Driver setter writes it from Driver.Id.
		/// </summary>
		private System.Nullable<int> _DriverId;
		
		private EntityRef<Driver> _Driver;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private string _DeviceId;
		
		private System.Nullable<decimal> _Latitude;
		
		private System.Nullable<System.DateTime> _LocationTimestamp;
		
		private System.Nullable<decimal> _Longitude;
		
		private System.Nullable<System.DateTime> _MessageDismissed;
		
		private System.Nullable<System.DateTime> _MessagePresented;
		
		/// <summary>
		/// Plain nullable int with no association, so no reference check guards its setter.
		/// </summary>
		private System.Nullable<int> _RoundId;
		
		private string _UserId;
		
		private System.Nullable<int> _NotificationId;
		
		private EntityRef<Notification> _Notification;
		
		/// <summary>
		/// All three references start empty and unassigned. This is what lets the raw key setters
		/// run until a reference is loaded or assigned.
		/// </summary>
		public NotificationMobileResponse()
		{
			this._Driver = default(EntityRef<Driver>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._Notification = default(EntityRef<Notification>);
		}
		
		/// <summary>
		/// The database generates the identity, and AutoSync.OnInsert copies it into _Id after an
		/// insert.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DriverId
		{
			get
			{
				return this._DriverId;
			}
			set
			{
				if ((this._DriverId != value))
				{
					// Once Driver is loaded or assigned, the key may change only through the
					// Driver setter. A direct write here throws
					// ForeignKeyReferenceAlreadyHasValueException, because key and reference could
					// otherwise disagree.
					if (this._Driver.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DriverId = value;
					this.SendPropertyChanged("DriverId");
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
					// Same rule for the vehicle link: assign Vehicle rather than VehicleId once
					// the reference holds a value.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_NotificationMobileResponse", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				Driver previousValue = this._Driver.Entity;
				// The second test lets the first assignment run even when value equals the current
				// entity, for example null on an unset reference. The key is then cleared and the
				// reference counts as assigned.
				if (((previousValue != value) 
							|| (this._Driver.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is nulled before Remove. Any re-entry into this setter
						// during Remove then sees null on both sides with the reference already
						// assigned, and returns at once.
						this._Driver.Entity = null;
						previousValue.NotificationMobileResponses.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						// The row joins the new driver's collection before the key is copied: a
						// Driver with Id 12 gives DriverId 12, and null clears the key.
						value.NotificationMobileResponses.Add(this);
						this._DriverId = value.Id;
					}
					else
					{
						this._DriverId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Driver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_NotificationMobileResponse", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				Vehicle previousValue = this._Vehicle.Entity;
				// Same steps as Driver, applied to the vehicle link and the vehicle's
				// NotificationMobileResponses collection.
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Vehicle.Entity = null;
						previousValue.NotificationMobileResponses.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.NotificationMobileResponses.Add(this);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeviceId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DeviceId
		{
			get
			{
				return this._DeviceId;
			}
			set
			{
				if ((this._DeviceId != value))
				{
					this.SendPropertyChanging();
					this._DeviceId = value;
					this.SendPropertyChanged("DeviceId");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) keeps two digits after the point, like Longitude, so any finer precision
		/// in a coordinate is lost once the row is stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Latitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Latitude
		{
			get
			{
				return this._Latitude;
			}
			set
			{
				if ((this._Latitude != value))
				{
					this.SendPropertyChanging();
					this._Latitude = value;
					this.SendPropertyChanged("Latitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LocationTimestamp
		{
			get
			{
				return this._LocationTimestamp;
			}
			set
			{
				if ((this._LocationTimestamp != value))
				{
					this.SendPropertyChanging();
					this._LocationTimestamp = value;
					this.SendPropertyChanged("LocationTimestamp");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Longitude", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Longitude
		{
			get
			{
				return this._Longitude;
			}
			set
			{
				if ((this._Longitude != value))
				{
					this.SendPropertyChanging();
					this._Longitude = value;
					this.SendPropertyChanged("Longitude");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MessageDismissed", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MessageDismissed
		{
			get
			{
				return this._MessageDismissed;
			}
			set
			{
				// Nullable DateTime: null to null raises nothing, while setting a time where there
				// was none counts as a change.
				if ((this._MessageDismissed != value))
				{
					this.SendPropertyChanging();
					this._MessageDismissed = value;
					this.SendPropertyChanged("MessageDismissed");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MessagePresented", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> MessagePresented
		{
			get
			{
				return this._MessagePresented;
			}
			set
			{
				if ((this._MessagePresented != value))
				{
					this.SendPropertyChanging();
					this._MessagePresented = value;
					this.SendPropertyChanged("MessagePresented");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundId
		{
			get
			{
				return this._RoundId;
			}
			set
			{
				if ((this._RoundId != value))
				{
					this.SendPropertyChanging();
					this._RoundId = value;
					this.SendPropertyChanged("RoundId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				if ((this._UserId != value))
				{
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotificationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NotificationId
		{
			get
			{
				return this._NotificationId;
			}
			set
			{
				if ((this._NotificationId != value))
				{
					// Once Notification is loaded or assigned, a direct key write throws
					// ForeignKeyReferenceAlreadyHasValueException; assign Notification instead.
					if (this._Notification.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._NotificationId = value;
					this.SendPropertyChanged("NotificationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Notification_NotificationMobileResponse", Storage="_Notification", ThisKey="NotificationId", OtherKey="Id", IsForeignKey=true)]
		public Notification Notification
		{
			get
			{
				return this._Notification.Entity;
			}
			set
			{
				Notification previousValue = this._Notification.Entity;
				// Same guard as Driver, including the first-assignment case. Only this object
				// changes here: no collection on the Notification side is touched.
				if (((previousValue != value) 
							|| (this._Notification.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clears the old reference. With no collection to update, the new value is
						// stored straight after.
						this._Notification.Entity = null;
					}
					this._Notification.Entity = value;
					if ((value != null))
					{
						// The key follows the entity: a Notification with Id 5 gives
						// NotificationId 5, and null clears it.
						this._NotificationId = value.Id;
					}
					else
					{
						this._NotificationId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Notification");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when no listener is attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A fresh args object carries the property name. After a link change it reports "Driver",
		/// "Vehicle" or "Notification", even though the matching key changed too.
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
