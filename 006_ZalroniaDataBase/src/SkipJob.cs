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
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _CustOrderNo;
		
		private System.Nullable<System.DateTime> _Date;
		
		private string _DriverHandheldActual;
		
		private System.Nullable<int> _HazConsignmentNoteId;
		
		private bool _IsProductExchange;
		
		private string _Notes;
		
		private System.Nullable<long> _OrderId;
		
		private string _OrderedBy;
		
		private string _OriginalTicketNo;
		
		private System.Nullable<decimal> _PaymentNett;
		
		private System.Nullable<decimal> _PaymentTotal;
		
		private System.Nullable<int> _PaymentType;
		
		private System.Nullable<decimal> _PaymentVatt;
		
		private string _ShortNotes;
		
		private string _SiteContact;
		
		private string _SiteTel;
		
		private System.Nullable<int> _Status;
		
		private System.Nullable<char> _SurchargeBuyOrSell;
		
		private string _TicketNo;
		
		private string _Time;
		
		private string _Type;
		
		private int _VehicleScheduleOrder;
		
		private EntitySet<Payment> _Payments;
		
		private EntitySet<SkipJobCharge> _SkipJobCharges;
		
		private EntityRef<SkipOrder> _SkipOrder;
		
		private System.Nullable<int> _ProductId;
		
		private EntityRef<Product> _Product;
		
		private System.Nullable<int> _WasteTypeId;
		
		private EntityRef<Product> _Product1;
		
		public SkipJob()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._InQueryType = default(EntityRef<InQueryType>);
			this._VehicleSchedule = default(EntityRef<VehicleSchedule>);
			this._WasteAnalysisExceptionType = default(EntityRef<ExceptionType>);
			this._HazJobItems = new EntitySet<HazJobItem>(new Action<HazJobItem>(this.attach_HazJobItems), new Action<HazJobItem>(this.detach_HazJobItems));
			this._Supplier = default(EntityRef<Supplier>);
			this._Payments = new EntitySet<Payment>(new Action<Payment>(this.attach_Payments), new Action<Payment>(this.detach_Payments));
			this._SkipJobCharges = new EntitySet<SkipJobCharge>(new Action<SkipJobCharge>(this.attach_SkipJobCharges), new Action<SkipJobCharge>(this.detach_SkipJobCharges));
			this._SkipOrder = default(EntityRef<SkipOrder>);
			this._Product = default(EntityRef<Product>);
			this._Product1 = default(EntityRef<Product>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustOrderNo
		{
			get
			{
				return this._CustOrderNo;
			}
			set
			{
				if ((this._CustOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustOrderNo = value;
					this.SendPropertyChanged("CustOrderNo");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverHandheldActual", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string DriverHandheldActual
		{
			get
			{
				return this._DriverHandheldActual;
			}
			set
			{
				if ((this._DriverHandheldActual != value))
				{
					this.SendPropertyChanging();
					this._DriverHandheldActual = value;
					this.SendPropertyChanged("DriverHandheldActual");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazConsignmentNoteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HazConsignmentNoteId
		{
			get
			{
				return this._HazConsignmentNoteId;
			}
			set
			{
				if ((this._HazConsignmentNoteId != value))
				{
					this.SendPropertyChanging();
					this._HazConsignmentNoteId = value;
					this.SendPropertyChanged("HazConsignmentNoteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsProductExchange", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsProductExchange
		{
			get
			{
				return this._IsProductExchange;
			}
			set
			{
				if ((this._IsProductExchange != value))
				{
					this.SendPropertyChanging();
					this._IsProductExchange = value;
					this.SendPropertyChanged("IsProductExchange");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> OrderId
		{
			get
			{
				return this._OrderId;
			}
			set
			{
				if ((this._OrderId != value))
				{
					if (this._SkipOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OrderId = value;
					this.SendPropertyChanged("OrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OrderedBy
		{
			get
			{
				return this._OrderedBy;
			}
			set
			{
				if ((this._OrderedBy != value))
				{
					this.SendPropertyChanging();
					this._OrderedBy = value;
					this.SendPropertyChanged("OrderedBy");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentNett", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PaymentNett
		{
			get
			{
				return this._PaymentNett;
			}
			set
			{
				if ((this._PaymentNett != value))
				{
					this.SendPropertyChanging();
					this._PaymentNett = value;
					this.SendPropertyChanged("PaymentNett");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentTotal", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PaymentTotal
		{
			get
			{
				return this._PaymentTotal;
			}
			set
			{
				if ((this._PaymentTotal != value))
				{
					this.SendPropertyChanging();
					this._PaymentTotal = value;
					this.SendPropertyChanged("PaymentTotal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PaymentType
		{
			get
			{
				return this._PaymentType;
			}
			set
			{
				if ((this._PaymentType != value))
				{
					this.SendPropertyChanging();
					this._PaymentType = value;
					this.SendPropertyChanged("PaymentType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentVatt", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PaymentVatt
		{
			get
			{
				return this._PaymentVatt;
			}
			set
			{
				if ((this._PaymentVatt != value))
				{
					this.SendPropertyChanging();
					this._PaymentVatt = value;
					this.SendPropertyChanged("PaymentVatt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ShortNotes", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ShortNotes
		{
			get
			{
				return this._ShortNotes;
			}
			set
			{
				if ((this._ShortNotes != value))
				{
					this.SendPropertyChanging();
					this._ShortNotes = value;
					this.SendPropertyChanged("ShortNotes");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteContact", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteContact
		{
			get
			{
				return this._SiteContact;
			}
			set
			{
				if ((this._SiteContact != value))
				{
					this.SendPropertyChanging();
					this._SiteContact = value;
					this.SendPropertyChanged("SiteContact");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SiteTel", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SiteTel
		{
			get
			{
				return this._SiteTel;
			}
			set
			{
				if ((this._SiteTel != value))
				{
					this.SendPropertyChanging();
					this._SiteTel = value;
					this.SendPropertyChanged("SiteTel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SurchargeBuyOrSell", DbType="NChar(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> SurchargeBuyOrSell
		{
			get
			{
				return this._SurchargeBuyOrSell;
			}
			set
			{
				if ((this._SurchargeBuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._SurchargeBuyOrSell = value;
					this.SendPropertyChanged("SurchargeBuyOrSell");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Time", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Time
		{
			get
			{
				return this._Time;
			}
			set
			{
				if ((this._Time != value))
				{
					this.SendPropertyChanging();
					this._Time = value;
					this.SendPropertyChanged("Time");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Type
		{
			get
			{
				return this._Type;
			}
			set
			{
				if ((this._Type != value))
				{
					this.SendPropertyChanging();
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleScheduleOrder", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int VehicleScheduleOrder
		{
			get
			{
				return this._VehicleScheduleOrder;
			}
			set
			{
				if ((this._VehicleScheduleOrder != value))
				{
					this.SendPropertyChanging();
					this._VehicleScheduleOrder = value;
					this.SendPropertyChanged("VehicleScheduleOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_Payment", Storage="_Payments", ThisKey="Id", OtherKey="SkipJobId")]
		public EntitySet<Payment> Payments
		{
			get
			{
				return this._Payments;
			}
			set
			{
				this._Payments.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJob_SkipJobCharge", Storage="_SkipJobCharges", ThisKey="Id", OtherKey="SkipJobId")]
		public EntitySet<SkipJobCharge> SkipJobCharges
		{
			get
			{
				return this._SkipJobCharges;
			}
			set
			{
				this._SkipJobCharges.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_SkipJob", Storage="_SkipOrder", ThisKey="OrderId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrder SkipOrder
		{
			get
			{
				return this._SkipOrder.Entity;
			}
			set
			{
				SkipOrder previousValue = this._SkipOrder.Entity;
				if (((previousValue != value) 
							|| (this._SkipOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipOrder.Entity = null;
						previousValue.SkipJobs.Remove(this);
					}
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						value.SkipJobs.Add(this);
						this._OrderId = value.Id;
					}
					else
					{
						this._OrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				if ((this._ProductId != value))
				{
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipJob", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
		public Product Product
		{
			get
			{
				return this._Product.Entity;
			}
			set
			{
				Product previousValue = this._Product.Entity;
				if (((previousValue != value) 
							|| (this._Product.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product.Entity = null;
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						this._ProductId = value.Id;
					}
					else
					{
						this._ProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					if (this._Product1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SkipJob1", Storage="_Product1", ThisKey="WasteTypeId", OtherKey="Id", IsForeignKey=true)]
		public Product Product1
		{
			get
			{
				return this._Product1.Entity;
			}
			set
			{
				Product previousValue = this._Product1.Entity;
				if (((previousValue != value) 
							|| (this._Product1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Product1.Entity = null;
					}
					this._Product1.Entity = value;
					if ((value != null))
					{
						this._WasteTypeId = value.Id;
					}
					else
					{
						this._WasteTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product1");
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
		
		private void attach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = this;
		}
		
		private void detach_Payments(Payment entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = null;
		}
		
		private void attach_SkipJobCharges(SkipJobCharge entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = this;
		}
		
		private void detach_SkipJobCharges(SkipJobCharge entity)
		{
			this.SendPropertyChanging();
			entity.SkipJob = null;
		}
	}
}
