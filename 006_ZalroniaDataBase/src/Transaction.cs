namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Transaction")]
	public partial class Transaction : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private EntitySet<ExternalTicket> _ExternalTickets;
		
		private EntitySet<TransactionItem> _TransactionItems;
		
		private string _AccountCode;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private bool _CashSale;
		
		private string _CollectionAddress1;
		
		private string _CollectionAddress2;
		
		private string _CollectionAddress3;
		
		private string _CollectionAddress4;
		
		private string _CollectionAddressName;
		
		private string _CollectionAddressNo;
		
		private string _CollectionCounty;
		
		private string _CollectionPostcode;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _CustomerOrderNo;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _EventTimestamp;
		
		private System.Nullable<int> _EventTypeId;
		
		private string _HaulierName;
		
		private System.Nullable<long> _MaterialOrderId;
		
		private System.Nullable<int> _MaterialTicketId;
		
		private string _Notes;
		
		private string _OriginalTicketNo;
		
		private string _SalesRepCode;
		
		private string _SupplierFromName;
		
		private string _TicketNo;
		
		private string _TipOutletCode;
		
		private string _TippTicketNo;
		
		private System.Nullable<decimal> _TotalPrice;
		
		private string _VehicleDriver;
		
		private string _VehicleReg;
		
		private string _SalesRepName;
		
		public Transaction()
		{
			this._ExternalTickets = new EntitySet<ExternalTicket>(new Action<ExternalTicket>(this.attach_ExternalTickets), new Action<ExternalTicket>(this.detach_ExternalTickets));
			this._TransactionItems = new EntitySet<TransactionItem>(new Action<TransactionItem>(this.attach_TransactionItems), new Action<TransactionItem>(this.detach_TransactionItems));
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Transaction_ExternalTicket", Storage="_ExternalTickets", ThisKey="Id", OtherKey="TransactionId")]
		public EntitySet<ExternalTicket> ExternalTickets
		{
			get
			{
				return this._ExternalTickets;
			}
			set
			{
				this._ExternalTickets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Transaction_TransactionItem", Storage="_TransactionItems", ThisKey="Id", OtherKey="TransactionId")]
		public EntitySet<TransactionItem> TransactionItems
		{
			get
			{
				return this._TransactionItems;
			}
			set
			{
				this._TransactionItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string AccountCode
		{
			get
			{
				return this._AccountCode;
			}
			set
			{
				if ((this._AccountCode != value))
				{
					this.SendPropertyChanging();
					this._AccountCode = value;
					this.SendPropertyChanged("AccountCode");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashSale", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CashSale
		{
			get
			{
				return this._CashSale;
			}
			set
			{
				if ((this._CashSale != value))
				{
					this.SendPropertyChanging();
					this._CashSale = value;
					this.SendPropertyChanged("CashSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddress1", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddress1
		{
			get
			{
				return this._CollectionAddress1;
			}
			set
			{
				if ((this._CollectionAddress1 != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddress1 = value;
					this.SendPropertyChanged("CollectionAddress1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddress2", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddress2
		{
			get
			{
				return this._CollectionAddress2;
			}
			set
			{
				if ((this._CollectionAddress2 != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddress2 = value;
					this.SendPropertyChanged("CollectionAddress2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddress3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddress3
		{
			get
			{
				return this._CollectionAddress3;
			}
			set
			{
				if ((this._CollectionAddress3 != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddress3 = value;
					this.SendPropertyChanged("CollectionAddress3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddress4", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddress4
		{
			get
			{
				return this._CollectionAddress4;
			}
			set
			{
				if ((this._CollectionAddress4 != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddress4 = value;
					this.SendPropertyChanged("CollectionAddress4");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddressName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddressName
		{
			get
			{
				return this._CollectionAddressName;
			}
			set
			{
				if ((this._CollectionAddressName != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddressName = value;
					this.SendPropertyChanged("CollectionAddressName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionAddressNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionAddressNo
		{
			get
			{
				return this._CollectionAddressNo;
			}
			set
			{
				if ((this._CollectionAddressNo != value))
				{
					this.SendPropertyChanging();
					this._CollectionAddressNo = value;
					this.SendPropertyChanged("CollectionAddressNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionCounty", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionCounty
		{
			get
			{
				return this._CollectionCounty;
			}
			set
			{
				if ((this._CollectionCounty != value))
				{
					this.SendPropertyChanging();
					this._CollectionCounty = value;
					this.SendPropertyChanged("CollectionCounty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CollectionPostcode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CollectionPostcode
		{
			get
			{
				return this._CollectionPostcode;
			}
			set
			{
				if ((this._CollectionPostcode != value))
				{
					this.SendPropertyChanging();
					this._CollectionPostcode = value;
					this.SendPropertyChanged("CollectionPostcode");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string CustomerOrderNo
		{
			get
			{
				return this._CustomerOrderNo;
			}
			set
			{
				if ((this._CustomerOrderNo != value))
				{
					this.SendPropertyChanging();
					this._CustomerOrderNo = value;
					this.SendPropertyChanged("CustomerOrderNo");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTimestamp", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> EventTimestamp
		{
			get
			{
				return this._EventTimestamp;
			}
			set
			{
				if ((this._EventTimestamp != value))
				{
					this.SendPropertyChanging();
					this._EventTimestamp = value;
					this.SendPropertyChanged("EventTimestamp");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EventTypeId
		{
			get
			{
				return this._EventTypeId;
			}
			set
			{
				if ((this._EventTypeId != value))
				{
					this.SendPropertyChanging();
					this._EventTypeId = value;
					this.SendPropertyChanged("EventTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string HaulierName
		{
			get
			{
				return this._HaulierName;
			}
			set
			{
				if ((this._HaulierName != value))
				{
					this.SendPropertyChanging();
					this._HaulierName = value;
					this.SendPropertyChanged("HaulierName");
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
					this.SendPropertyChanging();
					this._MaterialOrderId = value;
					this.SendPropertyChanged("MaterialOrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialTicketId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MaterialTicketId
		{
			get
			{
				return this._MaterialTicketId;
			}
			set
			{
				if ((this._MaterialTicketId != value))
				{
					this.SendPropertyChanging();
					this._MaterialTicketId = value;
					this.SendPropertyChanged("MaterialTicketId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesRepCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SalesRepCode
		{
			get
			{
				return this._SalesRepCode;
			}
			set
			{
				if ((this._SalesRepCode != value))
				{
					this.SendPropertyChanging();
					this._SalesRepCode = value;
					this.SendPropertyChanged("SalesRepCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierFromName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SupplierFromName
		{
			get
			{
				return this._SupplierFromName;
			}
			set
			{
				if ((this._SupplierFromName != value))
				{
					this.SendPropertyChanging();
					this._SupplierFromName = value;
					this.SendPropertyChanged("SupplierFromName");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TipOutletCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TipOutletCode
		{
			get
			{
				return this._TipOutletCode;
			}
			set
			{
				if ((this._TipOutletCode != value))
				{
					this.SendPropertyChanging();
					this._TipOutletCode = value;
					this.SendPropertyChanged("TipOutletCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TippTicketNo
		{
			get
			{
				return this._TippTicketNo;
			}
			set
			{
				if ((this._TippTicketNo != value))
				{
					this.SendPropertyChanging();
					this._TippTicketNo = value;
					this.SendPropertyChanged("TippTicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TotalPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TotalPrice
		{
			get
			{
				return this._TotalPrice;
			}
			set
			{
				if ((this._TotalPrice != value))
				{
					this.SendPropertyChanging();
					this._TotalPrice = value;
					this.SendPropertyChanged("TotalPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleDriver", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VehicleDriver
		{
			get
			{
				return this._VehicleDriver;
			}
			set
			{
				if ((this._VehicleDriver != value))
				{
					this.SendPropertyChanging();
					this._VehicleDriver = value;
					this.SendPropertyChanged("VehicleDriver");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleReg", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string VehicleReg
		{
			get
			{
				return this._VehicleReg;
			}
			set
			{
				if ((this._VehicleReg != value))
				{
					this.SendPropertyChanging();
					this._VehicleReg = value;
					this.SendPropertyChanged("VehicleReg");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SalesRepName", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SalesRepName
		{
			get
			{
				return this._SalesRepName;
			}
			set
			{
				if ((this._SalesRepName != value))
				{
					this.SendPropertyChanging();
					this._SalesRepName = value;
					this.SendPropertyChanged("SalesRepName");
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
		
		private void attach_ExternalTickets(ExternalTicket entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = this;
		}
		
		private void detach_ExternalTickets(ExternalTicket entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = null;
		}
		
		private void attach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = this;
		}
		
		private void detach_TransactionItems(TransactionItem entity)
		{
			this.SendPropertyChanging();
			entity.Transaction = null;
		}
	}
}
