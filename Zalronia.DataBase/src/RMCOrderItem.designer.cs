#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCOrderItem")]
	public class RMCOrderItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private long _OrderId;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _UnitId;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<decimal> _QtyReqd;
		
		private System.Nullable<decimal> _ProductCost;
		
		private System.Nullable<decimal> _ProductUnitCost;
		
		private System.Nullable<decimal> _ProductSell;
		
		private System.Nullable<decimal> _ProductSellCost;
		
		private System.Nullable<int> _HaulierId;
		
		private System.Nullable<char> _HaulierCostCode;
		
		private System.Nullable<decimal> _HaulierUnitCost;
		
		private System.Nullable<decimal> _HaulierCost;
		
		private System.Nullable<char> _HaulierSellCode;
		
		private System.Nullable<decimal> _HaulierUnitSell;
		
		private System.Nullable<decimal> _HaulierSell;
		
		private System.Nullable<decimal> _UnitPrice;
		
		private System.Nullable<int> _TaxCodeId;
		
		private System.Nullable<decimal> _TaxAmount;
		
		private System.Nullable<decimal> _Nett;
		
		private System.Nullable<int> _VatCodeId;
		
		private System.Nullable<decimal> _Vat;
		
		private System.Nullable<decimal> _Total;
		
		private int _Status;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private System.Nullable<int> _EWCCodeId;
		
		private System.Nullable<int> _PriceId;
		
		private System.Nullable<int> _PriceLevel;
		
		private bool _IsRecurrence;
		
		private System.Nullable<int> _PenId;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private string _CustomerOrderNo;
		
		private System.Nullable<int> _PriceUpdateType;
		
		private System.Nullable<System.DateTime> _PriceUpdateFixedTo;
		
		private System.Nullable<System.DateTime> _StartDate;
		
		private string _Notes;
		
		private bool _Hidden;
		
		private System.Nullable<int> _ZoneId;
		
		private bool _FlatRate;
		
		private System.Nullable<int> _CustCemCont;
		
		private System.Nullable<int> _ActualCemCont;
		
		private System.Nullable<decimal> _NewtonStrength;
		
		private System.Nullable<decimal> _Margin;
		
		private string _BatchBookRef;
		
		private System.Nullable<long> _OriginalRMCOrderItemId;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private EntitySet<RMCOrderItemItem> _RMCOrderItemItems;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private EntityRef<Supplier> _Supplier;
		
		private EntityRef<Pen> _Pen;
		
		private EntityRef<Price> _Price;
		
		private EntityRef<Product> _Product;
		
		private EntityRef<RMCOrder> _RMCOrder;
		
		private EntityRef<TaxCode> _TaxCode;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private EntityRef<VATCode> _VATCode;
		
		private EntityRef<VehicleType> _VehicleType;
		
		private EntityRef<Zone> _Zone;
		
		private EntityRef<Outlet> _Outlet;
		
		public RMCOrderItem()
		{
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._RMCOrderItemItems = new EntitySet<RMCOrderItemItem>(new Action<RMCOrderItemItem>(this.attach_RMCOrderItemItems), new Action<RMCOrderItemItem>(this.detach_RMCOrderItemItems));
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Pen = default(EntityRef<Pen>);
			this._Price = default(EntityRef<Price>);
			this._Product = default(EntityRef<Product>);
			this._RMCOrder = default(EntityRef<RMCOrder>);
			this._TaxCode = default(EntityRef<TaxCode>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._VATCode = default(EntityRef<VATCode>);
			this._VehicleType = default(EntityRef<VehicleType>);
			this._Zone = default(EntityRef<Zone>);
			this._Outlet = default(EntityRef<Outlet>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long OrderId
		{
			get
			{
				return this._OrderId;
			}
			set
			{
				if ((this._OrderId != value))
				{
					if (this._RMCOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OrderId = value;
					this.SendPropertyChanged("OrderId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitId
		{
			get
			{
				return this._UnitId;
			}
			set
			{
				if ((this._UnitId != value))
				{
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitId = value;
					this.SendPropertyChanged("UnitId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyReqd", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QtyReqd
		{
			get
			{
				return this._QtyReqd;
			}
			set
			{
				if ((this._QtyReqd != value))
				{
					this.SendPropertyChanging();
					this._QtyReqd = value;
					this.SendPropertyChanged("QtyReqd");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductCost
		{
			get
			{
				return this._ProductCost;
			}
			set
			{
				if ((this._ProductCost != value))
				{
					this.SendPropertyChanging();
					this._ProductCost = value;
					this.SendPropertyChanged("ProductCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductUnitCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductUnitCost
		{
			get
			{
				return this._ProductUnitCost;
			}
			set
			{
				if ((this._ProductUnitCost != value))
				{
					this.SendPropertyChanging();
					this._ProductUnitCost = value;
					this.SendPropertyChanged("ProductUnitCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductSell", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductSell
		{
			get
			{
				return this._ProductSell;
			}
			set
			{
				if ((this._ProductSell != value))
				{
					this.SendPropertyChanging();
					this._ProductSell = value;
					this.SendPropertyChanged("ProductSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductSellCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductUnitSell
		{
			get
			{
				return this._ProductSellCost;
			}
			set
			{
				if ((this._ProductSellCost != value))
				{
					this.SendPropertyChanging();
					this._ProductSellCost = value;
					this.SendPropertyChanged("ProductUnitSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> HaulierId
		{
			get
			{
				return this._HaulierId;
			}
			set
			{
				if ((this._HaulierId != value))
				{
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._HaulierId = value;
					this.SendPropertyChanged("HaulierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierCostCode", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> HaulierCostCode
		{
			get
			{
				return this._HaulierCostCode;
			}
			set
			{
				if ((this._HaulierCostCode != value))
				{
					this.SendPropertyChanging();
					this._HaulierCostCode = value;
					this.SendPropertyChanged("HaulierCostCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierUnitCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulierUnitCost
		{
			get
			{
				return this._HaulierUnitCost;
			}
			set
			{
				if ((this._HaulierUnitCost != value))
				{
					this.SendPropertyChanging();
					this._HaulierUnitCost = value;
					this.SendPropertyChanged("HaulierUnitCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulierCost
		{
			get
			{
				return this._HaulierCost;
			}
			set
			{
				if ((this._HaulierCost != value))
				{
					this.SendPropertyChanging();
					this._HaulierCost = value;
					this.SendPropertyChanged("HaulierCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierSellCode", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> HaulierSellCode
		{
			get
			{
				return this._HaulierSellCode;
			}
			set
			{
				if ((this._HaulierSellCode != value))
				{
					this.SendPropertyChanging();
					this._HaulierSellCode = value;
					this.SendPropertyChanged("HaulierSellCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierUnitSell", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulierUnitSell
		{
			get
			{
				return this._HaulierUnitSell;
			}
			set
			{
				if ((this._HaulierUnitSell != value))
				{
					this.SendPropertyChanging();
					this._HaulierUnitSell = value;
					this.SendPropertyChanged("HaulierUnitSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierSell", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulierSell
		{
			get
			{
				return this._HaulierSell;
			}
			set
			{
				if ((this._HaulierSell != value))
				{
					this.SendPropertyChanging();
					this._HaulierSell = value;
					this.SendPropertyChanged("HaulierSell");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> UnitPrice
		{
			get
			{
				return this._UnitPrice;
			}
			set
			{
				if ((this._UnitPrice != value))
				{
					this.SendPropertyChanging();
					this._UnitPrice = value;
					this.SendPropertyChanged("UnitPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TaxCodeId
		{
			get
			{
				return this._TaxCodeId;
			}
			set
			{
				if ((this._TaxCodeId != value))
				{
					if (this._TaxCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TaxCodeId = value;
					this.SendPropertyChanged("TaxCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxAmount", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TaxAmount
		{
			get
			{
				return this._TaxAmount;
			}
			set
			{
				if ((this._TaxAmount != value))
				{
					this.SendPropertyChanging();
					this._TaxAmount = value;
					this.SendPropertyChanged("TaxAmount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Nett", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Nett
		{
			get
			{
				return this._Nett;
			}
			set
			{
				if ((this._Nett != value))
				{
					this.SendPropertyChanging();
					this._Nett = value;
					this.SendPropertyChanged("Nett");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VatCodeId
		{
			get
			{
				return this._VatCodeId;
			}
			set
			{
				if ((this._VatCodeId != value))
				{
					if (this._VATCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VatCodeId = value;
					this.SendPropertyChanged("VatCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Vat", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Vat
		{
			get
			{
				return this._Vat;
			}
			set
			{
				if ((this._Vat != value))
				{
					this.SendPropertyChanging();
					this._Vat = value;
					this.SendPropertyChanged("Vat");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Total", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Total
		{
			get
			{
				return this._Total;
			}
			set
			{
				if ((this._Total != value))
				{
					this.SendPropertyChanging();
					this._Total = value;
					this.SendPropertyChanged("Total");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int Status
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EWCCodeId
		{
			get
			{
				return this._EWCCodeId;
			}
			set
			{
				if ((this._EWCCodeId != value))
				{
					if (this._EWCCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceId
		{
			get
			{
				return this._PriceId;
			}
			set
			{
				if ((this._PriceId != value))
				{
					if (this._Price.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PriceId = value;
					this.SendPropertyChanged("PriceId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceLevel", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceLevel
		{
			get
			{
				return this._PriceLevel;
			}
			set
			{
				if ((this._PriceLevel != value))
				{
					this.SendPropertyChanging();
					this._PriceLevel = value;
					this.SendPropertyChanged("PriceLevel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsRecurrence", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsRecurrence
		{
			get
			{
				return this._IsRecurrence;
			}
			set
			{
				if ((this._IsRecurrence != value))
				{
					this.SendPropertyChanging();
					this._IsRecurrence = value;
					this.SendPropertyChanged("IsRecurrence");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PenId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PenId
		{
			get
			{
				return this._PenId;
			}
			set
			{
				if ((this._PenId != value))
				{
					if (this._Pen.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PenId = value;
					this.SendPropertyChanged("PenId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdateType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceUpdateType
		{
			get
			{
				return this._PriceUpdateType;
			}
			set
			{
				if ((this._PriceUpdateType != value))
				{
					this.SendPropertyChanging();
					this._PriceUpdateType = value;
					this.SendPropertyChanged("PriceUpdateType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdateFixedTo", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> PriceUpdateFixedTo
		{
			get
			{
				return this._PriceUpdateFixedTo;
			}
			set
			{
				if ((this._PriceUpdateFixedTo != value))
				{
					this.SendPropertyChanging();
					this._PriceUpdateFixedTo = value;
					this.SendPropertyChanged("PriceUpdateFixedTo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> StartDate
		{
			get
			{
				return this._StartDate;
			}
			set
			{
				if ((this._StartDate != value))
				{
					this.SendPropertyChanging();
					this._StartDate = value;
					this.SendPropertyChanged("StartDate");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Hidden", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Hidden
		{
			get
			{
				return this._Hidden;
			}
			set
			{
				if ((this._Hidden != value))
				{
					this.SendPropertyChanging();
					this._Hidden = value;
					this.SendPropertyChanged("Hidden");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FlatRate", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool FlatRate
		{
			get
			{
				return this._FlatRate;
			}
			set
			{
				if ((this._FlatRate != value))
				{
					this.SendPropertyChanging();
					this._FlatRate = value;
					this.SendPropertyChanged("FlatRate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustCemCont", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CustCemCont
		{
			get
			{
				return this._CustCemCont;
			}
			set
			{
				if ((this._CustCemCont != value))
				{
					this.SendPropertyChanging();
					this._CustCemCont = value;
					this.SendPropertyChanged("CustCemCont");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActualCemCont", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ActualCemCont
		{
			get
			{
				return this._ActualCemCont;
			}
			set
			{
				if ((this._ActualCemCont != value))
				{
					this.SendPropertyChanging();
					this._ActualCemCont = value;
					this.SendPropertyChanged("ActualCemCont");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewtonStrength", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> NewtonStrength
		{
			get
			{
				return this._NewtonStrength;
			}
			set
			{
				if ((this._NewtonStrength != value))
				{
					this.SendPropertyChanging();
					this._NewtonStrength = value;
					this.SendPropertyChanged("NewtonStrength");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Margin", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Margin
		{
			get
			{
				return this._Margin;
			}
			set
			{
				if ((this._Margin != value))
				{
					this.SendPropertyChanging();
					this._Margin = value;
					this.SendPropertyChanged("Margin");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchBookRef", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
		public string BatchBookRef
		{
			get
			{
				return this._BatchBookRef;
			}
			set
			{
				if ((this._BatchBookRef != value))
				{
					this.SendPropertyChanging();
					this._BatchBookRef = value;
					this.SendPropertyChanged("BatchBookRef");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalRMCOrderItemId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> OriginalRMCOrderItemId
		{
			get
			{
				return this._OriginalRMCOrderItemId;
			}
			set
			{
				if ((this._OriginalRMCOrderItemId != value))
				{
					this.SendPropertyChanging();
					this._OriginalRMCOrderItemId = value;
					this.SendPropertyChanged("OriginalRMCOrderItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCOrderItem_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="RMCOrderItemId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				this._RMCJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCOrderItem_RMCOrderItemItem", Storage="_RMCOrderItemItems", ThisKey="Id", OtherKey="OrderItemId")]
		public EntitySet<RMCOrderItemItem> RMCOrderItemItems
		{
			get
			{
				return this._RMCOrderItemItems;
			}
			set
			{
				this._RMCOrderItemItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_RMCOrderItem", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._EWCCode.Entity = null;
						previousValue.RMCOrderItems.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._EWCCodeId = value.Id;
					}
					else
					{
						this._EWCCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_RMCOrderItem", Storage="_Supplier", ThisKey="HaulierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCOrderItems.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._HaulierId = value.Id;
					}
					else
					{
						this._HaulierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Pen_RMCOrderItem", Storage="_Pen", ThisKey="PenId", OtherKey="Id", IsForeignKey=true)]
		public Pen Pen
		{
			get
			{
				return this._Pen.Entity;
			}
			set
			{
				Pen previousValue = this._Pen.Entity;
				if (((previousValue != value) 
							|| (this._Pen.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Pen.Entity = null;
						previousValue.RMCOrderItems.Remove(this);
					}
					this._Pen.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._PenId = value.Id;
					}
					else
					{
						this._PenId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Pen");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_RMCOrderItem", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price
		{
			get
			{
				return this._Price.Entity;
			}
			set
			{
				Price previousValue = this._Price.Entity;
				if (((previousValue != value) 
							|| (this._Price.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price.Entity = null;
						previousValue.RMCOrderItems.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._PriceId = value.Id;
					}
					else
					{
						this._PriceId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCOrderItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCOrderItems.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCOrder_RMCOrderItem", Storage="_RMCOrder", ThisKey="OrderId", OtherKey="Id", IsForeignKey=true)]
		public RMCOrder RMCOrder
		{
			get
			{
				return this._RMCOrder.Entity;
			}
			set
			{
				RMCOrder previousValue = this._RMCOrder.Entity;
				if (((previousValue != value) 
							|| (this._RMCOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCOrder.Entity = null;
						previousValue.RMCOrderItems.Remove(this);
					}
					this._RMCOrder.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._OrderId = value.Id;
					}
					else
					{
						this._OrderId = default(long);
					}
					this.SendPropertyChanged("RMCOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_RMCOrderItem", Storage="_TaxCode", ThisKey="TaxCodeId", OtherKey="Id", IsForeignKey=true)]
		public TaxCode TaxCode
		{
			get
			{
				return this._TaxCode.Entity;
			}
			set
			{
				TaxCode previousValue = this._TaxCode.Entity;
				if (((previousValue != value) 
							|| (this._TaxCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TaxCode.Entity = null;
						previousValue.RMCOrderItems.Remove(this);
					}
					this._TaxCode.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._TaxCodeId = value.Id;
					}
					else
					{
						this._TaxCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TaxCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCOrderItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.RMCOrderItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._UnitId = value.Id;
					}
					else
					{
						this._UnitId = default(Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_RMCOrderItem", Storage="_VATCode", ThisKey="VatCodeId", OtherKey="Id", IsForeignKey=true)]
		public VATCode VATCode
		{
			get
			{
				return this._VATCode.Entity;
			}
			set
			{
				VATCode previousValue = this._VATCode.Entity;
				if (((previousValue != value) 
							|| (this._VATCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._VATCode.Entity = null;
						previousValue.RMCOrderItems.Remove(this);
					}
					this._VATCode.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._VatCodeId = value.Id;
					}
					else
					{
						this._VatCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_RMCOrderItem", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCOrderItems.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._VehicleTypeId = value.Id;
					}
					else
					{
						this._VehicleTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("VehicleType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_RMCOrderItem", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCOrderItems.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._ZoneId = value.Id;
					}
					else
					{
						this._ZoneId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Zone");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCOrderItem", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCOrderItems.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.RMCOrderItems.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						this._OutletId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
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
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCOrderItem = this;
		}
		
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCOrderItem = null;
		}
		
		private void attach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCOrderItem = this;
		}
		
		private void detach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCOrderItem = null;
		}
	}
}
#pragma warning restore 1591
