namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SkipJob")]
	public partial class SkipJob : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<int> _TippOutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _InQueryTypeId;
		
		private EntityRef<InQueryType> _InQueryType;
		
		private System.Nullable<long> _VehicleScheduleId;
		
		private EntityRef<VehicleSchedule> _VehicleSchedule;
		
		private System.Nullable<int> _WasteAnalysisExceptionTypeId;
		
		private EntityRef<ExceptionType> _WasteAnalysisExceptionType;
		
		private EntitySet<HazJobItem> _HazJobItems;
		
		private System.Nullable<int> _SupplierId;
		
		private EntityRef<Supplier> _Supplier;
		
		private bool _Deleted;
		
		public SkipJob()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._InQueryType = default(EntityRef<InQueryType>);
			this._VehicleSchedule = default(EntityRef<VehicleSchedule>);
			this._WasteAnalysisExceptionType = default(EntityRef<ExceptionType>);
			this._HazJobItems = new EntitySet<HazJobItem>(new Action<HazJobItem>(this.attach_HazJobItems), new Action<HazJobItem>(this.detach_HazJobItems));
			this._Supplier = default(EntityRef<Supplier>);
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
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TippOutletId = value;
					this.SendPropertyChanged("TippOutletId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_SkipJob", Storage="_Outlet", ThisKey="TippOutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipJobs.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
						this._TippOutletId = value.Id;
					}
					else
					{
						this._TippOutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="InQueryType_SkipJob", Storage="_InQueryType", ThisKey="InQueryTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipJobs.Remove(this);
					}
					this._InQueryType.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleSchedule_SkipJob", Storage="_VehicleSchedule", ThisKey="VehicleScheduleId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipJobs.Remove(this);
					}
					this._VehicleSchedule.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ExceptionType_SkipJob", Storage="_WasteAnalysisExceptionType", ThisKey="WasteAnalysisExceptionTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipJobs.Remove(this);
					}
					this._WasteAnalysisExceptionType.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_HazJobItem", Storage="_HazJobItems", ThisKey="Id", OtherKey="SkipJobId")]
		public EntitySet<HazJobItem> HazJobItems
		{
			get
			{
				return this._HazJobItems;
			}
			set
			{
				this._HazJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_SkipJob", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.SkipJobs.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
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
		
		private void attach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = this;
		}
		
		private void detach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = null;
		}
	}
}
