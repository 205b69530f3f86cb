namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WeighbridgeTemplateItem")]
	public partial class WeighbridgeTemplateItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<long> _WeighbridgeTemplateId;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _UnitId;
		
		private System.Nullable<int> _ContainerId;
		
		private System.Nullable<int> _EWCCodeId;
		
		private System.Nullable<decimal> _QtyUnits;
		
		private System.Nullable<decimal> _UnitPrice;
		
		private System.Nullable<decimal> _ProdRevenue;
		
		private System.Nullable<decimal> _HaulUnitCost;
		
		private System.Nullable<decimal> _HaulUnitSell;
		
		private System.Nullable<decimal> _HaulCost;
		
		private System.Nullable<decimal> _HaulSell;
		
		private System.Nullable<decimal> _GoodsNettTotal;
		
		private System.Nullable<decimal> _Tax;
		
		private System.Nullable<decimal> _NettTotal;
		
		private System.Nullable<int> _VatCodeId;
		
		private System.Nullable<decimal> _VatRate;
		
		private System.Nullable<decimal> _VatTotal;
		
		private System.Nullable<decimal> _Total;
		
		private System.Nullable<int> _TippingLocationId;
		
		private string _SealNo;
		
		private System.Nullable<int> _NoOfBags;
		
		private string _PointsOfLoading;
		
		private string _EndUse;
		
		private bool _Purchase;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private System.Nullable<int> _WeighbridgeDeviceId;
		
		private bool _PricePerUnitModifiedAtWeighbridge;
		
		private System.Nullable<int> _PriceId;
		
		private System.Nullable<int> _PriceLevel;
		
		private System.Nullable<decimal> _ProductPrice;
		
		private System.Nullable<int> _PenId;
		
		private System.Nullable<decimal> _RequestedQty;
		
		private System.Nullable<int> _LoadingPointId;
		
		private System.Nullable<int> _SortOrder;
		
		private System.Nullable<int> _BayId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private EntityRef<Pen> _Pen;
		
		private EntityRef<Price> _Price;
		
		private EntityRef<Product> _Product;
		
		private EntityRef<Location> _Location;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private EntityRef<VATCode> _VATCode;
		
		private EntityRef<WeighbridgeTemplate> _WeighbridgeTemplate;
		
    #region Extensibility Method Definitions
    partial void OnLoaded();
    partial void OnValidate(System.Data.Linq.ChangeAction action);
    partial void OnCreated();
    partial void OnIdChanging(long value);
    partial void OnIdChanged();
    partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
    partial void OnCreatedChanged();
    partial void OnCreatedByChanging(string value);
    partial void OnCreatedByChanged();
    partial void OnWeighbridgeTemplateIdChanging(System.Nullable<long> value);
    partial void OnWeighbridgeTemplateIdChanged();
    partial void OnProductIdChanging(System.Nullable<int> value);
    partial void OnProductIdChanged();
    partial void OnUnitIdChanging(System.Nullable<int> value);
    partial void OnUnitIdChanged();
    partial void OnContainerIdChanging(System.Nullable<int> value);
    partial void OnContainerIdChanged();
    partial void OnEWCCodeIdChanging(System.Nullable<int> value);
    partial void OnEWCCodeIdChanged();
    partial void OnQtyUnitsChanging(System.Nullable<decimal> value);
    partial void OnQtyUnitsChanged();
    partial void OnUnitPriceChanging(System.Nullable<decimal> value);
    partial void OnUnitPriceChanged();
    partial void OnProdRevenueChanging(System.Nullable<decimal> value);
    partial void OnProdRevenueChanged();
    partial void OnHaulUnitCostChanging(System.Nullable<decimal> value);
    partial void OnHaulUnitCostChanged();
    partial void OnHaulUnitSellChanging(System.Nullable<decimal> value);
    partial void OnHaulUnitSellChanged();
    partial void OnHaulCostChanging(System.Nullable<decimal> value);
    partial void OnHaulCostChanged();
    partial void OnHaulSellChanging(System.Nullable<decimal> value);
    partial void OnHaulSellChanged();
    partial void OnGoodsNettTotalChanging(System.Nullable<decimal> value);
    partial void OnGoodsNettTotalChanged();
    partial void OnTaxChanging(System.Nullable<decimal> value);
    partial void OnTaxChanged();
    partial void OnNettTotalChanging(System.Nullable<decimal> value);
    partial void OnNettTotalChanged();
    partial void OnVatCodeIdChanging(System.Nullable<int> value);
    partial void OnVatCodeIdChanged();
    partial void OnVatRateChanging(System.Nullable<decimal> value);
    partial void OnVatRateChanged();
    partial void OnVatTotalChanging(System.Nullable<decimal> value);
    partial void OnVatTotalChanged();
    partial void OnTotalChanging(System.Nullable<decimal> value);
    partial void OnTotalChanged();
    partial void OnTippingLocationIdChanging(System.Nullable<int> value);
    partial void OnTippingLocationIdChanged();
    partial void OnSealNoChanging(string value);
    partial void OnSealNoChanged();
    partial void OnNoOfBagsChanging(System.Nullable<int> value);
    partial void OnNoOfBagsChanged();
    partial void OnPointsOfLoadingChanging(string value);
    partial void OnPointsOfLoadingChanged();
    partial void OnEndUseChanging(string value);
    partial void OnEndUseChanged();
    partial void OnPurchaseChanging(bool value);
    partial void OnPurchaseChanged();
    partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
    partial void OnLastModifiedChanged();
    partial void OnLastModifiedByChanging(string value);
    partial void OnLastModifiedByChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnWeighbridgeDeviceIdChanging(System.Nullable<int> value);
    partial void OnWeighbridgeDeviceIdChanged();
    partial void OnPricePerUnitModifiedAtWeighbridgeChanging(bool value);
    partial void OnPricePerUnitModifiedAtWeighbridgeChanged();
    partial void OnPriceIdChanging(System.Nullable<int> value);
    partial void OnPriceIdChanged();
    partial void OnPriceLevelChanging(System.Nullable<int> value);
    partial void OnPriceLevelChanged();
    partial void OnProductPriceChanging(System.Nullable<decimal> value);
    partial void OnProductPriceChanged();
    partial void OnPenIdChanging(System.Nullable<int> value);
    partial void OnPenIdChanged();
    partial void OnRequestedQtyChanging(System.Nullable<decimal> value);
    partial void OnRequestedQtyChanged();
    partial void OnLoadingPointIdChanging(System.Nullable<int> value);
    partial void OnLoadingPointIdChanged();
    partial void OnSortOrderChanging(System.Nullable<int> value);
    partial void OnSortOrderChanged();
    partial void OnBayIdChanging(System.Nullable<int> value);
    partial void OnBayIdChanged();
    #endregion
		
		public WeighbridgeTemplateItem()
		{
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Pen = default(EntityRef<Pen>);
			this._Price = default(EntityRef<Price>);
			this._Product = default(EntityRef<Product>);
			this._Location = default(EntityRef<Location>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._VATCode = default(EntityRef<VATCode>);
			this._WeighbridgeTemplate = default(EntityRef<WeighbridgeTemplate>);
			OnCreated();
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
					this.OnIdChanging(value);
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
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
					this.OnCreatedChanging(value);
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
					this.OnCreatedChanged();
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
					this.OnCreatedByChanging(value);
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
					this.OnCreatedByChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeTemplateId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeTemplateId
		{
			get
			{
				return this._WeighbridgeTemplateId;
			}
			set
			{
				if ((this._WeighbridgeTemplateId != value))
				{
					if (this._WeighbridgeTemplate.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnWeighbridgeTemplateIdChanging(value);
					this.SendPropertyChanging();
					this._WeighbridgeTemplateId = value;
					this.SendPropertyChanged("WeighbridgeTemplateId");
					this.OnWeighbridgeTemplateIdChanged();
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
					this.OnProductIdChanging(value);
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
					this.OnProductIdChanged();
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
					this.OnUnitIdChanging(value);
					this.SendPropertyChanging();
					this._UnitId = value;
					this.SendPropertyChanged("UnitId");
					this.OnUnitIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ContainerId
		{
			get
			{
				return this._ContainerId;
			}
			set
			{
				if ((this._ContainerId != value))
				{
					this.OnContainerIdChanging(value);
					this.SendPropertyChanging();
					this._ContainerId = value;
					this.SendPropertyChanged("ContainerId");
					this.OnContainerIdChanged();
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
					this.OnEWCCodeIdChanging(value);
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
					this.OnEWCCodeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyUnits", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QtyUnits
		{
			get
			{
				return this._QtyUnits;
			}
			set
			{
				if ((this._QtyUnits != value))
				{
					this.OnQtyUnitsChanging(value);
					this.SendPropertyChanging();
					this._QtyUnits = value;
					this.SendPropertyChanged("QtyUnits");
					this.OnQtyUnitsChanged();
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
					this.OnUnitPriceChanging(value);
					this.SendPropertyChanging();
					this._UnitPrice = value;
					this.SendPropertyChanged("UnitPrice");
					this.OnUnitPriceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProdRevenue", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProdRevenue
		{
			get
			{
				return this._ProdRevenue;
			}
			set
			{
				if ((this._ProdRevenue != value))
				{
					this.OnProdRevenueChanging(value);
					this.SendPropertyChanging();
					this._ProdRevenue = value;
					this.SendPropertyChanged("ProdRevenue");
					this.OnProdRevenueChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulUnitCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulUnitCost
		{
			get
			{
				return this._HaulUnitCost;
			}
			set
			{
				if ((this._HaulUnitCost != value))
				{
					this.OnHaulUnitCostChanging(value);
					this.SendPropertyChanging();
					this._HaulUnitCost = value;
					this.SendPropertyChanged("HaulUnitCost");
					this.OnHaulUnitCostChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulUnitSell", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulUnitSell
		{
			get
			{
				return this._HaulUnitSell;
			}
			set
			{
				if ((this._HaulUnitSell != value))
				{
					this.OnHaulUnitSellChanging(value);
					this.SendPropertyChanging();
					this._HaulUnitSell = value;
					this.SendPropertyChanged("HaulUnitSell");
					this.OnHaulUnitSellChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulCost
		{
			get
			{
				return this._HaulCost;
			}
			set
			{
				if ((this._HaulCost != value))
				{
					this.OnHaulCostChanging(value);
					this.SendPropertyChanging();
					this._HaulCost = value;
					this.SendPropertyChanged("HaulCost");
					this.OnHaulCostChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulSell", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulSell
		{
			get
			{
				return this._HaulSell;
			}
			set
			{
				if ((this._HaulSell != value))
				{
					this.OnHaulSellChanging(value);
					this.SendPropertyChanging();
					this._HaulSell = value;
					this.SendPropertyChanged("HaulSell");
					this.OnHaulSellChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GoodsNettTotal", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> GoodsNettTotal
		{
			get
			{
				return this._GoodsNettTotal;
			}
			set
			{
				if ((this._GoodsNettTotal != value))
				{
					this.OnGoodsNettTotalChanging(value);
					this.SendPropertyChanging();
					this._GoodsNettTotal = value;
					this.SendPropertyChanged("GoodsNettTotal");
					this.OnGoodsNettTotalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Tax", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Tax
		{
			get
			{
				return this._Tax;
			}
			set
			{
				if ((this._Tax != value))
				{
					this.OnTaxChanging(value);
					this.SendPropertyChanging();
					this._Tax = value;
					this.SendPropertyChanged("Tax");
					this.OnTaxChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NettTotal", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> NettTotal
		{
			get
			{
				return this._NettTotal;
			}
			set
			{
				if ((this._NettTotal != value))
				{
					this.OnNettTotalChanging(value);
					this.SendPropertyChanging();
					this._NettTotal = value;
					this.SendPropertyChanged("NettTotal");
					this.OnNettTotalChanged();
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
					this.OnVatCodeIdChanging(value);
					this.SendPropertyChanging();
					this._VatCodeId = value;
					this.SendPropertyChanged("VatCodeId");
					this.OnVatCodeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatRate", DbType="Decimal(18,0)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> VatRate
		{
			get
			{
				return this._VatRate;
			}
			set
			{
				if ((this._VatRate != value))
				{
					this.OnVatRateChanging(value);
					this.SendPropertyChanging();
					this._VatRate = value;
					this.SendPropertyChanged("VatRate");
					this.OnVatRateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatTotal", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> VatTotal
		{
			get
			{
				return this._VatTotal;
			}
			set
			{
				if ((this._VatTotal != value))
				{
					this.OnVatTotalChanging(value);
					this.SendPropertyChanging();
					this._VatTotal = value;
					this.SendPropertyChanged("VatTotal");
					this.OnVatTotalChanged();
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
					this.OnTotalChanging(value);
					this.SendPropertyChanging();
					this._Total = value;
					this.SendPropertyChanged("Total");
					this.OnTotalChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TippingLocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TippingLocationId
		{
			get
			{
				return this._TippingLocationId;
			}
			set
			{
				if ((this._TippingLocationId != value))
				{
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnTippingLocationIdChanging(value);
					this.SendPropertyChanging();
					this._TippingLocationId = value;
					this.SendPropertyChanged("TippingLocationId");
					this.OnTippingLocationIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SealNo", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string SealNo
		{
			get
			{
				return this._SealNo;
			}
			set
			{
				if ((this._SealNo != value))
				{
					this.OnSealNoChanging(value);
					this.SendPropertyChanging();
					this._SealNo = value;
					this.SendPropertyChanged("SealNo");
					this.OnSealNoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NoOfBags", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NoOfBags
		{
			get
			{
				return this._NoOfBags;
			}
			set
			{
				if ((this._NoOfBags != value))
				{
					this.OnNoOfBagsChanging(value);
					this.SendPropertyChanging();
					this._NoOfBags = value;
					this.SendPropertyChanged("NoOfBags");
					this.OnNoOfBagsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PointsOfLoading", DbType="VarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PointsOfLoading
		{
			get
			{
				return this._PointsOfLoading;
			}
			set
			{
				if ((this._PointsOfLoading != value))
				{
					this.OnPointsOfLoadingChanging(value);
					this.SendPropertyChanging();
					this._PointsOfLoading = value;
					this.SendPropertyChanged("PointsOfLoading");
					this.OnPointsOfLoadingChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EndUse", DbType="VarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string EndUse
		{
			get
			{
				return this._EndUse;
			}
			set
			{
				if ((this._EndUse != value))
				{
					this.OnEndUseChanging(value);
					this.SendPropertyChanging();
					this._EndUse = value;
					this.SendPropertyChanged("EndUse");
					this.OnEndUseChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Purchase", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Purchase
		{
			get
			{
				return this._Purchase;
			}
			set
			{
				if ((this._Purchase != value))
				{
					this.OnPurchaseChanging(value);
					this.SendPropertyChanging();
					this._Purchase = value;
					this.SendPropertyChanged("Purchase");
					this.OnPurchaseChanged();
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
					this.OnLastModifiedChanging(value);
					this.SendPropertyChanging();
					this._LastModified = value;
					this.SendPropertyChanged("LastModified");
					this.OnLastModifiedChanged();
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
					this.OnLastModifiedByChanging(value);
					this.SendPropertyChanging();
					this._LastModifiedBy = value;
					this.SendPropertyChanged("LastModifiedBy");
					this.OnLastModifiedByChanged();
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
					this.OnDeletedChanging(value);
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
					this.OnDeletedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeDeviceId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WeighbridgeDeviceId
		{
			get
			{
				return this._WeighbridgeDeviceId;
			}
			set
			{
				if ((this._WeighbridgeDeviceId != value))
				{
					this.OnWeighbridgeDeviceIdChanging(value);
					this.SendPropertyChanging();
					this._WeighbridgeDeviceId = value;
					this.SendPropertyChanged("WeighbridgeDeviceId");
					this.OnWeighbridgeDeviceIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerUnitModifiedAtWeighbridge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PricePerUnitModifiedAtWeighbridge
		{
			get
			{
				return this._PricePerUnitModifiedAtWeighbridge;
			}
			set
			{
				if ((this._PricePerUnitModifiedAtWeighbridge != value))
				{
					this.OnPricePerUnitModifiedAtWeighbridgeChanging(value);
					this.SendPropertyChanging();
					this._PricePerUnitModifiedAtWeighbridge = value;
					this.SendPropertyChanged("PricePerUnitModifiedAtWeighbridge");
					this.OnPricePerUnitModifiedAtWeighbridgeChanged();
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
					this.OnPriceIdChanging(value);
					this.SendPropertyChanging();
					this._PriceId = value;
					this.SendPropertyChanged("PriceId");
					this.OnPriceIdChanged();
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
					this.OnPriceLevelChanging(value);
					this.SendPropertyChanging();
					this._PriceLevel = value;
					this.SendPropertyChanged("PriceLevel");
					this.OnPriceLevelChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductPrice
		{
			get
			{
				return this._ProductPrice;
			}
			set
			{
				if ((this._ProductPrice != value))
				{
					this.OnProductPriceChanging(value);
					this.SendPropertyChanging();
					this._ProductPrice = value;
					this.SendPropertyChanged("ProductPrice");
					this.OnProductPriceChanged();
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
					this.OnPenIdChanging(value);
					this.SendPropertyChanging();
					this._PenId = value;
					this.SendPropertyChanged("PenId");
					this.OnPenIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequestedQty", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RequestedQty
		{
			get
			{
				return this._RequestedQty;
			}
			set
			{
				if ((this._RequestedQty != value))
				{
					this.OnRequestedQtyChanging(value);
					this.SendPropertyChanging();
					this._RequestedQty = value;
					this.SendPropertyChanged("RequestedQty");
					this.OnRequestedQtyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingPointId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LoadingPointId
		{
			get
			{
				return this._LoadingPointId;
			}
			set
			{
				if ((this._LoadingPointId != value))
				{
					this.OnLoadingPointIdChanging(value);
					this.SendPropertyChanging();
					this._LoadingPointId = value;
					this.SendPropertyChanged("LoadingPointId");
					this.OnLoadingPointIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SortOrder", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SortOrder
		{
			get
			{
				return this._SortOrder;
			}
			set
			{
				if ((this._SortOrder != value))
				{
					this.OnSortOrderChanging(value);
					this.SendPropertyChanging();
					this._SortOrder = value;
					this.SendPropertyChanged("SortOrder");
					this.OnSortOrderChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BayId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BayId
		{
			get
			{
				return this._BayId;
			}
			set
			{
				if ((this._BayId != value))
				{
					this.OnBayIdChanging(value);
					this.SendPropertyChanging();
					this._BayId = value;
					this.SendPropertyChanged("BayId");
					this.OnBayIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_WeighbridgeTemplateItem", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplateItems.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplateItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Pen_WeighbridgeTemplateItem", Storage="_Pen", ThisKey="PenId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplateItems.Remove(this);
					}
					this._Pen.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplateItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_WeighbridgeTemplateItem", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplateItems.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplateItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_WeighbridgeTemplateItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplateItems.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplateItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_WeighbridgeTemplateItem", Storage="_Location", ThisKey="TippingLocationId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplateItems.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplateItems.Add(this);
						this._TippingLocationId = value.Id;
					}
					else
					{
						this._TippingLocationId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_WeighbridgeTemplateItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplateItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplateItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_WeighbridgeTemplateItem", Storage="_VATCode", ThisKey="VatCodeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.WeighbridgeTemplateItems.Remove(this);
					}
					this._VATCode.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplateItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeTemplate_WeighbridgeTemplateItem", Storage="_WeighbridgeTemplate", ThisKey="WeighbridgeTemplateId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeTemplate WeighbridgeTemplate
		{
			get
			{
				return this._WeighbridgeTemplate.Entity;
			}
			set
			{
				WeighbridgeTemplate previousValue = this._WeighbridgeTemplate.Entity;
				if (((previousValue != value) 
							|| (this._WeighbridgeTemplate.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WeighbridgeTemplate.Entity = null;
						previousValue.WeighbridgeTemplateItems.Remove(this);
					}
					this._WeighbridgeTemplate.Entity = value;
					if ((value != null))
					{
						value.WeighbridgeTemplateItems.Add(this);
						this._WeighbridgeTemplateId = value.Id;
					}
					else
					{
						this._WeighbridgeTemplateId = default(Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeTemplate");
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
#pragma warning restore 1591
