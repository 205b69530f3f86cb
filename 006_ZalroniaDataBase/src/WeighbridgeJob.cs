namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WeighbridgeJob")]
	public partial class WeighbridgeJob : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _DriverId;
		
		private EntityRef<Driver> _Driver;
		
		private System.Nullable<int> _VehicleId;
		
		private EntityRef<Vehicle> _Vehicle;
		
		private System.Nullable<int> _WasteAnalysisExceptionTypeId;
		
		private EntityRef<ExceptionType> _WasteAnalysisExceptionType;
		
		private System.Nullable<int> _HualierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		private System.Nullable<int> _RoundTemplateId;
		
		private EntityRef<RoundTemplate> _RoundTemplate;
		
		private System.Nullable<int> _ZoneId;
		
		private EntityRef<Zone> _Zone;
		
		private System.Nullable<int> _AccountId;
		
		private string _Address1;
		
		private string _Address2;
		
		private string _Address3;
		
		private string _Address4;
		
		private System.Nullable<int> _AddressId;
		
		private string _AddressName;
		
		private string _AddressNo;
		
		private string _CustomerOrderRef;
		
		private string _DriverOverride;
		
		private string _Notes;
		
		private string _Postcode;
		
		private System.Nullable<long> _TicketNo;
		
		private string _VehicleOverride;
		
		private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;
		
		private System.Nullable<int> _AreaCodeId;
		
		private EntityRef<AreaCode> _AreaCode;
		
		public WeighbridgeJob()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._Driver = default(EntityRef<Driver>);
			this._Vehicle = default(EntityRef<Vehicle>);
			this._WasteAnalysisExceptionType = default(EntityRef<ExceptionType>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Location = default(EntityRef<Location>);
			this._RoundTemplate = default(EntityRef<RoundTemplate>);
			this._Zone = default(EntityRef<Zone>);
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._AreaCode = default(EntityRef<AreaCode>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteAnalysisExceptionTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteAnalysisExceptionTypeId
		{
			get
			{
				return this._WasteAnalysisExceptionTypeId;
			}
			set
			{
				if ((this._WasteAnalysisExceptionTypeId != value))
				{
					if (this._WasteAnalysisExceptionType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteAnalysisExceptionTypeId = value;
					this.SendPropertyChanged("WasteAnalysisExceptionTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HualierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HualierId
		{
			get
			{
				return this._HualierId;
			}
			set
			{
				if ((this._HualierId != value))
				{
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HualierId = value;
					this.SendPropertyChanged("HualierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ZoneId
		{
			get
			{
				return this._ZoneId;
			}
			set
			{
				if ((this._ZoneId != value))
				{
					if (this._Zone.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ZoneId = value;
					this.SendPropertyChanged("ZoneId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_WeighbridgeJob", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Driver_WeighbridgeJob", Storage="_Driver", ThisKey="DriverId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Driver.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Vehicle_WeighbridgeJob", Storage="_Vehicle", ThisKey="VehicleId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Vehicle.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_WeighbridgeJob", Storage="_WasteAnalysisExceptionType", ThisKey="WasteAnalysisExceptionTypeId", OtherKey="Id", IsForeignKey=true)]
		public ExceptionType WasteAnalysisExceptionType
		{
			get
			{
				return this._WasteAnalysisExceptionType.Entity;
			}
			set
			{
				ExceptionType previousValue = this._WasteAnalysisExceptionType.Entity;
				if (((previousValue != value) 
							|| (this._WasteAnalysisExceptionType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WasteAnalysisExceptionType.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._WasteAnalysisExceptionType.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._WasteAnalysisExceptionTypeId = value.Id;
					}
					else
					{
						this._WasteAnalysisExceptionTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("WasteAnalysisExceptionType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_WeighbridgeJob", Storage="_Supplier", ThisKey="HualierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				Supplier previousValue = this._Supplier.Entity;
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._HualierId = value.Id;
					}
					else
					{
						this._HualierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeJob", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				Location previousValue = this._Location.Entity;
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._LocationId = value.Id;
					}
					else
					{
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RoundTemplate_WeighbridgeJob", Storage="_RoundTemplate", ThisKey="RoundTemplateId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._RoundTemplate.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_WeighbridgeJob", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
		public Zone Zone
		{
			get
			{
				return this._Zone.Entity;
			}
			set
			{
				Zone previousValue = this._Zone.Entity;
				if (((previousValue != value) 
							|| (this._Zone.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Zone.Entity = null;
						previousValue.WeighbridgeJobs.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeJobs.Add(this);
						this._ZoneId = value.Id;
					}
					else
					{
						this._ZoneId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Zone");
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
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address1
		{
			get
			{
				return this._Address1;
			}
			set
			{
				if ((this._Address1 != value))
				{
					this.SendPropertyChanging();
					this._Address1 = value;
					this.SendPropertyChanged("Address1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address2
		{
			get
			{
				return this._Address2;
			}
			set
			{
				if ((this._Address2 != value))
				{
					this.SendPropertyChanging();
					this._Address2 = value;
					this.SendPropertyChanged("Address2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address3
		{
			get
			{
				return this._Address3;
			}
			set
			{
				if ((this._Address3 != value))
				{
					this.SendPropertyChanging();
					this._Address3 = value;
					this.SendPropertyChanged("Address3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Address4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Address4
		{
			get
			{
				return this._Address4;
			}
			set
			{
				if ((this._Address4 != value))
				{
					this.SendPropertyChanging();
					this._Address4 = value;
					this.SendPropertyChanged("Address4");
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
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressName
		{
			get
			{
				return this._AddressName;
			}
			set
			{
				if ((this._AddressName != value))
				{
					this.SendPropertyChanging();
					this._AddressName = value;
					this.SendPropertyChanged("AddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AddressNo
		{
			get
			{
				return this._AddressNo;
			}
			set
			{
				if ((this._AddressNo != value))
				{
					this.SendPropertyChanging();
					this._AddressNo = value;
					this.SendPropertyChanged("AddressNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderRef
		{
			get
			{
				return this._CustomerOrderRef;
			}
			set
			{
				if ((this._CustomerOrderRef != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderRef = value;
					this.SendPropertyChanged("CustomerOrderRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverOverride
		{
			get
			{
				return this._DriverOverride;
			}
			set
			{
				if ((this._DriverOverride != value))
				{
					this.SendPropertyChanging();
					this._DriverOverride = value;
					this.SendPropertyChanged("DriverOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				if ((this._Notes != value))
				{
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Postcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Postcode
		{
			get
			{
				return this._Postcode;
			}
			set
			{
				if ((this._Postcode != value))
				{
					this.SendPropertyChanging();
					this._Postcode = value;
					this.SendPropertyChanged("Postcode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TicketNo
		{
			get
			{
				return this._TicketNo;
			}
			set
			{
				if ((this._TicketNo != value))
				{
					this.SendPropertyChanging();
					this._TicketNo = value;
					this.SendPropertyChanged("TicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleOverride", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VehicleOverride
		{
			get
			{
				return this._VehicleOverride;
			}
			set
			{
				if ((this._VehicleOverride != value))
				{
					this.SendPropertyChanging();
					this._VehicleOverride = value;
					this.SendPropertyChanged("VehicleOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="WeighbridgeJobId")]
		public EntitySet<WeighbridgeJobItem> WeighbridgeJobItems
		{
			get
			{
				return this._WeighbridgeJobItems;
			}
			set
			{
				this._WeighbridgeJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AreaCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AreaCodeId
		{
			get
			{
				return this._AreaCodeId;
			}
			set
			{
				if ((this._AreaCodeId != value))
				{
					if (this._AreaCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AreaCodeId = value;
					this.SendPropertyChanged("AreaCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="AreaCode_WeighbridgeJob", Storage="_AreaCode", ThisKey="AreaCodeId", OtherKey="Id", IsForeignKey=true)]
		public AreaCode AreaCode
		{
			get
			{
				return this._AreaCode.Entity;
			}
			set
			{
				AreaCode previousValue = this._AreaCode.Entity;
				if (((previousValue != value) 
							|| (this._AreaCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._AreaCode.Entity = null;
					}
					this._AreaCode.Entity = value;
					if ((value != null))
					{
						this._AreaCodeId = value.Id;
					}
					else
					{
						this._AreaCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("AreaCode");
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
		
		private void attach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJob = this;
		}
		
		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.WeighbridgeJob = null;
		}
	}
}
