namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// Represents a Duty of Care
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DutyofCare")]
	public class DutyofCare : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _Id;

		private System.Nullable<System.DateTime> _Created;

		private string _CreatedBy;

		private System.Nullable<int> _ContractId;

		private string _ContractRef;

		private System.Nullable<System.DateTime> _DateFrom;

		private System.Nullable<System.DateTime> _DateTo;

		private bool _Signed;

		private System.Nullable<System.DateTime> _SignedDate;

		private System.Nullable<decimal> _PriceAtRun;

		private string _DOCRef;

		private System.Nullable<int> _DocRunTrackerId;

		private System.Nullable<System.DateTime> _PreviousDutyOfCareDue;
		
		private System.Nullable<char> _PeriodType;
		
		private System.Nullable<int> _Days;
		
		private System.Nullable<decimal> _DayRate;
		
		private System.Nullable<System.DateTime> _PreviousDutyOfCarePaymentDue;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;

        private bool _IsEmailed;

        private bool _IsSetForEmail;

        private bool _IsPrinted;
		
		private System.Nullable<long> _SkipOrderId;
		
		private string _SkipOrderNo;

        private System.Nullable<int> _AddressId;

        private int _RunType;

        private EntitySet<DutyofCareUnsigned> _DutyofCareUnsigneds;

        private EntitySet<DutyOfCareItem> _DutyOfCareItems;

        private EntityRef<DocRunTracker> _DocRunTracker;

        private EntityRef<TradeContract> _TradeContract;

        private EntityRef<SkipOrder> _SkipOrder;

        private EntityRef<Address> _Address;

        #region [---- EventHandlers ----]
        public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		#endregion [---- EventHandlers ----]

		public DutyofCare()
		{
			this._DutyofCareUnsigneds = new EntitySet<DutyofCareUnsigned>(new Action<DutyofCareUnsigned>(this.attach_DutyofCareUnsigneds), new Action<DutyofCareUnsigned>(this.detach_DutyofCareUnsigneds));
			this._DutyOfCareItems = new EntitySet<DutyOfCareItem>(new Action<DutyOfCareItem>(this.attach_DutyOfCareItems), new Action<DutyOfCareItem>(this.detach_DutyOfCareItems));
			this._DocRunTracker = default(EntityRef<DocRunTracker>);
			this._TradeContract = default(EntityRef<TradeContract>);
			this._SkipOrder = default(EntityRef<SkipOrder>);
			this._Address = default(EntityRef<Address>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContractId
		{
			get
			{
				return this._ContractId;
			}
			set
			{
				if ((this._ContractId != value))
				{
					if (this._TradeContract.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ContractId = value;
					this.SendPropertyChanged("ContractId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContractRef", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ContractRef
		{
			get
			{
				return this._ContractRef;
			}
			set
			{
				if ((this._ContractRef != value))
				{
					this.SendPropertyChanging();
					this._ContractRef = value;
					this.SendPropertyChanged("ContractRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateFrom", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateTo", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateTo
		{
			get
			{
				return this._DateTo;
			}
			set
			{
				if ((this._DateTo != value))
				{
					this.SendPropertyChanging();
					this._DateTo = value;
					this.SendPropertyChanged("DateTo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Signed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Signed
		{
			get
			{
				return this._Signed;
			}
			set
			{
				if ((this._Signed != value))
				{
					this.SendPropertyChanging();
					this._Signed = value;
					this.SendPropertyChanged("Signed");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SignedDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> SignedDate
		{
			get
			{
				return this._SignedDate;
			}
			set
			{
				if ((this._SignedDate != value))
				{
					this.SendPropertyChanging();
					this._SignedDate = value;
					this.SendPropertyChanged("SignedDate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceAtRun", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PriceAtRun
		{
			get
			{
				return this._PriceAtRun;
			}
			set
			{
				if ((this._PriceAtRun != value))
				{
					this.SendPropertyChanging();
					this._PriceAtRun = value;
					this.SendPropertyChanged("PriceAtRun");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DOCRef", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string DOCRef
		{
			get
			{
				return this._DOCRef;
			}
			set
			{
				if ((this._DOCRef != value))
				{
					this.SendPropertyChanging();
					this._DOCRef = value;
					this.SendPropertyChanged("DOCRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DocRunTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DocRunTrackerId
		{
			get
			{
				return this._DocRunTrackerId;
			}
			set
			{
				if ((this._DocRunTrackerId != value))
				{
					if (this._DocRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DocRunTrackerId = value;
					this.SendPropertyChanged("DocRunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousDutyOfCareDue", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PreviousDutyOfCareDue
		{
			get
			{
				return this._PreviousDutyOfCareDue;
			}
			set
			{
				if ((this._PreviousDutyOfCareDue != value))
				{
					this.SendPropertyChanging();
					this._PreviousDutyOfCareDue = value;
					this.SendPropertyChanged("PreviousDutyOfCareDue");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PeriodType", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> PeriodType
		{
			get
			{
				return this._PeriodType;
			}
			set
			{
				if ((this._PeriodType != value))
				{
					this.SendPropertyChanging();
					this._PeriodType = value;
					this.SendPropertyChanged("PeriodType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Days", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Days
		{
			get
			{
				return this._Days;
			}
			set
			{
				if ((this._Days != value))
				{
					this.SendPropertyChanging();
					this._Days = value;
					this.SendPropertyChanged("Days");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DayRate", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> DayRate
		{
			get
			{
				return this._DayRate;
			}
			set
			{
				if ((this._DayRate != value))
				{
					this.SendPropertyChanging();
					this._DayRate = value;
					this.SendPropertyChanged("DayRate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousDutyOfCarePaymentDue", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PreviousDutyOfCarePaymentDue
		{
			get
			{
				return this._PreviousDutyOfCarePaymentDue;
			}
			set
			{
				if ((this._PreviousDutyOfCarePaymentDue != value))
				{
					this.SendPropertyChanging();
					this._PreviousDutyOfCarePaymentDue = value;
					this.SendPropertyChanged("PreviousDutyOfCarePaymentDue");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsEmailed", DbType="bit NOT NULL DEFAULT 0", UpdateCheck=UpdateCheck.Never)]
        public bool IsEmailed
        {
            get
            {
                return this._IsEmailed;
            }
            set
            {
                if ((this._IsEmailed != value))
                {
                    this.SendPropertyChanging();
                    this._IsEmailed = value;
                    this.SendPropertyChanged("IsEmailed");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsSetForEmail", DbType="bit NOT NULL DEFAULT 0", UpdateCheck=UpdateCheck.Never)]
        public bool IsSetForEmail
        {
            get
            {
                return this._IsSetForEmail;
            }
            set
            {
                if ((this._IsSetForEmail != value))
                {
                    this.SendPropertyChanging();
                    this._IsSetForEmail = value;
                    this.SendPropertyChanged("IsSetForEmail");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPrinted", DbType="bit NOT NULL DEFAULT 0", UpdateCheck=UpdateCheck.Never)]
        public bool IsPrinted
        {
            get
            {
                return this._IsPrinted;
            }
            set
            {
                if ((this._IsPrinted != value))
                {
                    this.SendPropertyChanging();
                    this._IsPrinted = value;
                    this.SendPropertyChanged("IsPrinted");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderId
		{
			get
			{
				return this._SkipOrderId;
			}
			set
			{
				if ((this._SkipOrderId != value))
				{
					if (this._SkipOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SkipOrderId = value;
					this.SendPropertyChanged("SkipOrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SkipOrderNo
		{
			get
			{
				return this._SkipOrderNo;
			}
			set
			{
				if ((this._SkipOrderNo != value))
				{
					this.SendPropertyChanging();
					this._SkipOrderNo = value;
					this.SendPropertyChanged("SkipOrderNo");
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AddressId", DbType = "int", UpdateCheck = UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RunType",  DbType = "int", UpdateCheck = UpdateCheck.Never)]
        public int RunType
        {
            get
            {
                return this._RunType;
            }
            set
            {
                if ((this._RunType != value))
                {
                    this.SendPropertyChanging();
                    this._RunType = value;
                    this.SendPropertyChanged("RunType");
                }
            }
        }                
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DutyofCare_DutyofCareUnsigned", Storage="_DutyofCareUnsigneds", ThisKey="Id", OtherKey="DutyofCareId")]
		public EntitySet<DutyofCareUnsigned> DutyofCareUnsigneds
		{
			get
			{
				return this._DutyofCareUnsigneds;
			}
			set
			{
				this._DutyofCareUnsigneds.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DutyofCare_DutyOfCareItem", Storage="_DutyOfCareItems", ThisKey="Id", OtherKey="DOCId")]
		public EntitySet<DutyOfCareItem> DutyOfCareItems
		{
			get
			{
				return this._DutyOfCareItems;
			}
			set
			{
				this._DutyOfCareItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DocRunTracker_DutyofCare", Storage="_DocRunTracker", ThisKey="DocRunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public DocRunTracker DocRunTracker
		{
			get
			{
				return this._DocRunTracker.Entity;
			}
			set
			{
				DocRunTracker previousValue = this._DocRunTracker.Entity;
				if (((previousValue != value) 
							|| (this._DocRunTracker.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._DocRunTracker.Entity = null;
						previousValue.DutyofCares.Remove(this);
					}
					this._DocRunTracker.Entity = value;
					if ((value != null))
					{
						value.DutyofCares.Add(this);
						this._DocRunTrackerId = value.Id;
					}
					else
					{
						this._DocRunTrackerId = default(Nullable<int>);
					}
					this.SendPropertyChanged("DocRunTracker");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContract_DutyofCare", Storage="_TradeContract", ThisKey="ContractId", OtherKey="Id", IsForeignKey=true)]
		public TradeContract TradeContract
		{
			get
			{
				return this._TradeContract.Entity;
			}
			set
			{
				TradeContract previousValue = this._TradeContract.Entity;
				if (((previousValue != value) 
							|| (this._TradeContract.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContract.Entity = null;
						previousValue.DutyofCares.Remove(this);
					}
					this._TradeContract.Entity = value;
					if ((value != null))
					{
						value.DutyofCares.Add(this);
						this._ContractId = value.Id;
					}
					else
					{
						this._ContractId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TradeContract");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_DutyofCare", Storage="_SkipOrder", ThisKey="SkipOrderId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.DutyofCares.Remove(this);
					}
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						value.DutyofCares.Add(this);
						this._SkipOrderId = value.Id;
					}
					else
					{
						this._SkipOrderId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_DutyofCare", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
        public Address Address
        {
            get
            {
                return this._Address.Entity;
            }
            set
            {
                Address previousValue = this._Address.Entity;
                if ((previousValue != value))
                {
                    this.SendPropertyChanging();
                    this._Address.Entity = value;
                    this.SendPropertyChanged("Address");
                }
            }
        }

        #region [---- Methods ----]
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
		#endregion [---- Methods ----]

		private void attach_DutyofCareUnsigneds(DutyofCareUnsigned entity)
		{
			this.SendPropertyChanging();
			entity.DutyofCare = this;
		}
		
		private void detach_DutyofCareUnsigneds(DutyofCareUnsigned entity)
		{
			this.SendPropertyChanging();
			entity.DutyofCare = null;
		}
		
		private void attach_DutyOfCareItems(DutyOfCareItem entity)
		{
			this.SendPropertyChanging();
			entity.DutyofCare = this;
		}
		
		private void detach_DutyOfCareItems(DutyOfCareItem entity)
		{
			this.SendPropertyChanging();
			entity.DutyofCare = null;
		}
	}
}
#pragma warning restore 1591
