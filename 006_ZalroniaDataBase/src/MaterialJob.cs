namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MaterialJob")]
	public partial class MaterialJob : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private EntitySet<PaymentBreakdown> _PaymentBreakdowns;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _TippOutletId;
		
		private EntityRef<Outlet> _Outlet1;
		
		private EntitySet<MaterialJobItem> _MaterialJobItems;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private EntityRef<VehicleType> _VehicleType;
		
		private System.Nullable<int> _InQueryTypeId;
		
		private EntityRef<InQueryType> _InQueryType;
		
		private System.Nullable<long> _VehicleScheduleId;
		
		private EntityRef<VehicleSchedule> _VehicleSchedule;
		
		private System.Nullable<int> _WasteAnalysisExceptionTypeId;
		
		private EntityRef<ExceptionType> _WasteAnalysisExceptionType;
		
		private bool _Deleted;
		
		private bool _Cancelled;
		
		private System.Nullable<System.DateTime> _Date;
		
		private string _EstTimeToSite;
		
		private System.Nullable<long> _MaterialOrderId;
		
		private bool _MinMaxPriceAdjusted;
		
		private string _OriginalTicketNo;
		
		private string _TicketNo;
		
		private System.Nullable<System.DateTime> _TimeComplete;
		
		private System.Nullable<System.DateTime> _TimeLoadingStarted;
		
		private System.Nullable<System.DateTime> _TimeOnCollectSite;
		
		private System.Nullable<System.DateTime> _TimeOnDeliverSite;
		
		private System.Nullable<System.DateTime> _TimeOnRouteToCollect;
		
		private System.Nullable<System.DateTime> _TimeOnRouteToDeliver;
		
		private System.Nullable<System.DateTime> _TimeUnloadingStarted;
		
		private EntityRef<MaterialOrder> _MaterialOrder;
		
		public MaterialJob()
		{
			this._PaymentBreakdowns = new EntitySet<PaymentBreakdown>(new Action<PaymentBreakdown>(this.attach_PaymentBreakdowns), new Action<PaymentBreakdown>(this.detach_PaymentBreakdowns));
			this._Outlet = default(EntityRef<Outlet>);
			this._Outlet1 = default(EntityRef<Outlet>);
			this._MaterialJobItems = new EntitySet<MaterialJobItem>(new Action<MaterialJobItem>(this.attach_MaterialJobItems), new Action<MaterialJobItem>(this.detach_MaterialJobItems));
			this._VehicleType = default(EntityRef<VehicleType>);
			this._InQueryType = default(EntityRef<InQueryType>);
			this._VehicleSchedule = default(EntityRef<VehicleSchedule>);
			this._WasteAnalysisExceptionType = default(EntityRef<ExceptionType>);
			this._MaterialOrder = default(EntityRef<MaterialOrder>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippOutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TippOutletId
		{
			get
			{
				return this._TippOutletId;
			}
			set
			{
				if ((this._TippOutletId != value))
				{
					if (this._Outlet1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TippOutletId = value;
					this.SendPropertyChanged("TippOutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleTypeId
		{
			get
			{
				return this._VehicleTypeId;
			}
			set
			{
				if ((this._VehicleTypeId != value))
				{
					if (this._VehicleType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleTypeId = value;
					this.SendPropertyChanged("VehicleTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InQueryTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> InQueryTypeId
		{
			get
			{
				return this._InQueryTypeId;
			}
			set
			{
				if ((this._InQueryTypeId != value))
				{
					if (this._InQueryType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._InQueryTypeId = value;
					this.SendPropertyChanged("InQueryTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleScheduleId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> VehicleScheduleId
		{
			get
			{
				return this._VehicleScheduleId;
			}
			set
			{
				if ((this._VehicleScheduleId != value))
				{
					if (this._VehicleSchedule.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleScheduleId = value;
					this.SendPropertyChanged("VehicleScheduleId");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_PaymentBreakdown", Storage="_PaymentBreakdowns", ThisKey="Id", OtherKey="MaterialJobId")]
		public EntitySet<PaymentBreakdown> PaymentBreakdowns
		{
			get
			{
				return this._PaymentBreakdowns;
			}
			set
			{
				this._PaymentBreakdowns.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialJob", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.MaterialJobs.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.MaterialJobs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialJob1", Storage="_Outlet1", ThisKey="TippOutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet1
		{
			get
			{
				return this._Outlet1.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet1.Entity;
				if (((previousValue != value) 
							|| (this._Outlet1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet1.Entity = null;
						previousValue.MaterialJobs1.Remove(this);
					}
					this._Outlet1.Entity = value;
					if ((value != null))
					{
						value.MaterialJobs1.Add(this);
						this._TippOutletId = value.Id;
					}
					else
					{
						this._TippOutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_MaterialJobItem", Storage="_MaterialJobItems", ThisKey="Id", OtherKey="MaterialJobId")]
		public EntitySet<MaterialJobItem> MaterialJobItems
		{
			get
			{
				return this._MaterialJobItems;
			}
			set
			{
				this._MaterialJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_MaterialJob", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
		public VehicleType VehicleType
		{
			get
			{
				return this._VehicleType.Entity;
			}
			set
			{
				VehicleType previousValue = this._VehicleType.Entity;
				if (((previousValue != value) 
							|| (this._VehicleType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VehicleType.Entity = null;
						previousValue.MaterialJobs.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						value.MaterialJobs.Add(this);
						this._VehicleTypeId = value.Id;
					}
					else
					{
						this._VehicleTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("VehicleType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InQueryType_MaterialJob", Storage="_InQueryType", ThisKey="InQueryTypeId", OtherKey="Id", IsForeignKey=true)]
		public InQueryType InQueryType
		{
			get
			{
				return this._InQueryType.Entity;
			}
			set
			{
				InQueryType previousValue = this._InQueryType.Entity;
				if (((previousValue != value) 
							|| (this._InQueryType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._InQueryType.Entity = null;
						previousValue.MaterialJobs.Remove(this);
					}
					this._InQueryType.Entity = value;
					if ((value != null))
					{
						value.MaterialJobs.Add(this);
						this._InQueryTypeId = value.Id;
					}
					else
					{
						this._InQueryTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("InQueryType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_MaterialJob", Storage="_VehicleSchedule", ThisKey="VehicleScheduleId", OtherKey="Id", IsForeignKey=true)]
		public VehicleSchedule VehicleSchedule
		{
			get
			{
				return this._VehicleSchedule.Entity;
			}
			set
			{
				VehicleSchedule previousValue = this._VehicleSchedule.Entity;
				if (((previousValue != value) 
							|| (this._VehicleSchedule.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VehicleSchedule.Entity = null;
						previousValue.MaterialJobs.Remove(this);
					}
					this._VehicleSchedule.Entity = value;
					if ((value != null))
					{
						value.MaterialJobs.Add(this);
						this._VehicleScheduleId = value.Id;
					}
					else
					{
						this._VehicleScheduleId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("VehicleSchedule");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_MaterialJob", Storage="_WasteAnalysisExceptionType", ThisKey="WasteAnalysisExceptionTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.MaterialJobs.Remove(this);
					}
					this._WasteAnalysisExceptionType.Entity = value;
					if ((value != null))
					{
						value.MaterialJobs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cancelled", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Cancelled
		{
			get
			{
				return this._Cancelled;
			}
			set
			{
				if ((this._Cancelled != value))
				{
					this.SendPropertyChanging();
					this._Cancelled = value;
					this.SendPropertyChanged("Cancelled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Date", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Date
		{
			get
			{
				return this._Date;
			}
			set
			{
				if ((this._Date != value))
				{
					this.SendPropertyChanging();
					this._Date = value;
					this.SendPropertyChanged("Date");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstTimeToSite", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EstTimeToSite
		{
			get
			{
				return this._EstTimeToSite;
			}
			set
			{
				if ((this._EstTimeToSite != value))
				{
					this.SendPropertyChanging();
					this._EstTimeToSite = value;
					this.SendPropertyChanged("EstTimeToSite");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialOrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialOrderId
		{
			get
			{
				return this._MaterialOrderId;
			}
			set
			{
				if ((this._MaterialOrderId != value))
				{
					if (this._MaterialOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialOrderId = value;
					this.SendPropertyChanged("MaterialOrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinMaxPriceAdjusted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MinMaxPriceAdjusted
		{
			get
			{
				return this._MinMaxPriceAdjusted;
			}
			set
			{
				if ((this._MinMaxPriceAdjusted != value))
				{
					this.SendPropertyChanging();
					this._MinMaxPriceAdjusted = value;
					this.SendPropertyChanged("MinMaxPriceAdjusted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OriginalTicketNo
		{
			get
			{
				return this._OriginalTicketNo;
			}
			set
			{
				if ((this._OriginalTicketNo != value))
				{
					this.SendPropertyChanging();
					this._OriginalTicketNo = value;
					this.SendPropertyChanged("OriginalTicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketNo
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeComplete", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeComplete
		{
			get
			{
				return this._TimeComplete;
			}
			set
			{
				if ((this._TimeComplete != value))
				{
					this.SendPropertyChanging();
					this._TimeComplete = value;
					this.SendPropertyChanged("TimeComplete");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeLoadingStarted", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeLoadingStarted
		{
			get
			{
				return this._TimeLoadingStarted;
			}
			set
			{
				if ((this._TimeLoadingStarted != value))
				{
					this.SendPropertyChanging();
					this._TimeLoadingStarted = value;
					this.SendPropertyChanged("TimeLoadingStarted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnCollectSite", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnCollectSite
		{
			get
			{
				return this._TimeOnCollectSite;
			}
			set
			{
				if ((this._TimeOnCollectSite != value))
				{
					this.SendPropertyChanging();
					this._TimeOnCollectSite = value;
					this.SendPropertyChanged("TimeOnCollectSite");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnDeliverSite", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnDeliverSite
		{
			get
			{
				return this._TimeOnDeliverSite;
			}
			set
			{
				if ((this._TimeOnDeliverSite != value))
				{
					this.SendPropertyChanging();
					this._TimeOnDeliverSite = value;
					this.SendPropertyChanged("TimeOnDeliverSite");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnRouteToCollect", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnRouteToCollect
		{
			get
			{
				return this._TimeOnRouteToCollect;
			}
			set
			{
				if ((this._TimeOnRouteToCollect != value))
				{
					this.SendPropertyChanging();
					this._TimeOnRouteToCollect = value;
					this.SendPropertyChanged("TimeOnRouteToCollect");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeOnRouteToDeliver", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeOnRouteToDeliver
		{
			get
			{
				return this._TimeOnRouteToDeliver;
			}
			set
			{
				if ((this._TimeOnRouteToDeliver != value))
				{
					this.SendPropertyChanging();
					this._TimeOnRouteToDeliver = value;
					this.SendPropertyChanged("TimeOnRouteToDeliver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeUnloadingStarted", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TimeUnloadingStarted
		{
			get
			{
				return this._TimeUnloadingStarted;
			}
			set
			{
				if ((this._TimeUnloadingStarted != value))
				{
					this.SendPropertyChanging();
					this._TimeUnloadingStarted = value;
					this.SendPropertyChanged("TimeUnloadingStarted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrder_MaterialJob", Storage="_MaterialOrder", ThisKey="MaterialOrderId", OtherKey="Id", IsForeignKey=true)]
		public MaterialOrder MaterialOrder
		{
			get
			{
				return this._MaterialOrder.Entity;
			}
			set
			{
				MaterialOrder previousValue = this._MaterialOrder.Entity;
				if (((previousValue != value) 
							|| (this._MaterialOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialOrder.Entity = null;
					}
					this._MaterialOrder.Entity = value;
					if ((value != null))
					{
						this._MaterialOrderId = value.Id;
					}
					else
					{
						this._MaterialOrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("MaterialOrder");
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
		
		private void attach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = this;
		}
		
		private void detach_PaymentBreakdowns(PaymentBreakdown entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = null;
		}
		
		private void attach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = this;
		}
		
		private void detach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJob = null;
		}
	}
}
