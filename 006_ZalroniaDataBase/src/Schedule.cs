namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Schedule")]
	public partial class Schedule : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DriverId;
		
		private EntityRef<Driver> _Driver;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<int> _RoundTemplateId;
		
		private EntityRef<RoundTemplate> _RoundTemplate;
		
		public Schedule()
		{
			this._Driver = default(EntityRef<Driver>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._RoundTemplate = default(EntityRef<RoundTemplate>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundTemplateId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundTemplateId
		{
			get
			{
				return this._RoundTemplateId;
			}
			set
			{
				if ((this._RoundTemplateId != value))
				{
					if (this._RoundTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundTemplateId = value;
					this.SendPropertyChanged("RoundTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_Schedule", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
		public Driver Driver
		{
			get
			{
				return this._Driver.Entity;
			}
			set
			{
				Driver previousValue = this._Driver.Entity;
				if (((previousValue != value) 
							|| (this._Driver.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Driver.Entity = null;
						previousValue.Schedules.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						value.Schedules.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_Schedule", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
		public Vehicle Vehicle
		{
			get
			{
				return this._Vehicle.Entity;
			}
			set
			{
				Vehicle previousValue = this._Vehicle.Entity;
				if (((previousValue != value) 
							|| (this._Vehicle.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Vehicle.Entity = null;
						previousValue.Schedules.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.Schedules.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_Schedule", Storage="_RoundTemplate", ThisKey="RoundTemplateId", OtherKey="Id", IsForeignKey=true)]
		public RoundTemplate RoundTemplate
		{
			get
			{
				return this._RoundTemplate.Entity;
			}
			set
			{
				RoundTemplate previousValue = this._RoundTemplate.Entity;
				if (((previousValue != value) 
							|| (this._RoundTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RoundTemplate.Entity = null;
						previousValue.Schedules.Remove(this);
					}
					this._RoundTemplate.Entity = value;
					if ((value != null))
					{
						value.Schedules.Add(this);
						this._RoundTemplateId = value.Id;
					}
					else
					{
						this._RoundTemplateId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RoundTemplate");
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
