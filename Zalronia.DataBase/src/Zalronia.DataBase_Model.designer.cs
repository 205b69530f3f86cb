namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MaterialJobItem")]
	public partial class MaterialJobItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<long> _MaterialJobId;
		
		private System.Nullable<long> _MaterialOrderItemId;
		
		private System.Nullable<decimal> _Qty;
		
		private System.Nullable<System.DateTime> _LastUpdated;
		
		private string _LastUpdatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<long> _WeighbridgeJobItemId;
		
		private bool _CreatedFromWeighbridge;
		
		private System.Nullable<int> _TareWeight;
		
		private System.Nullable<System.DateTime> _TareWeightDateTime;
		
		private System.Nullable<char> _TareWeightType;
		
		private string _TareWeightUser;
		
		private System.Nullable<int> _TareTally;
		
		private System.Nullable<int> _GrossWeight;
		
		private System.Nullable<System.DateTime> _GrossWeightDateTime;
		
		private System.Nullable<char> _GrossWeightType;
		
		private string _GrossWeightUser;
		
		private System.Nullable<int> _GrossTally;
		
		private System.Nullable<int> _NetWeight;
		
		private System.Nullable<decimal> _QtyRecorded;
		
		private string _ExternalWeighbridgeTicketNo;
		
		private string _HaulageCostUnitCode;
		
		private System.Nullable<decimal> _HaulageCostUnitCost;
		
		private System.Nullable<decimal> _Nett;
		
		private System.Nullable<decimal> _Vatt;
		
		private System.Nullable<decimal> _Total;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _UnitId;
		
		private bool _PriceModifiedViaUpdateDetails;
		
		private System.Nullable<int> _PenId;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private string _CustomerOrderNo;
		
		private System.Nullable<int> _EWCCodeId;
		
		private System.Nullable<int> _PriceId;
		
		private System.Nullable<int> _PriceLevel;
		
		private System.Nullable<int> _TaxCodeId;
		
		private System.Nullable<int> _VatCodeId;
		
		private System.Nullable<char> _HaulierSellCode;
		
		private System.Nullable<decimal> _HaulierSellUnitPrice;
		
		private System.Nullable<decimal> _SupplierBuy;
		
		private System.Nullable<decimal> _SupplierUnitCost;
		
		private System.Nullable<decimal> _SupplierHaulSell;
		
		private System.Nullable<decimal> _SupplierHaulBuy;
		
		private System.Nullable<decimal> _ProductPrice;
		
		private System.Nullable<decimal> _UnitPrice;
		
		private char _ProductPriceBuyOrSell;
		
		private string _Notes;
		
		private System.Nullable<int> _VehicleLoadPositionId;
		
		private bool _RebateHidden;
		
		private System.Nullable<int> _PriceBandingId;
		
		private System.Nullable<int> _SpreadingSupplierId;
		
		private System.Nullable<decimal> _SpreadingUnitRate;

		private string _LoadingNotes;

		private System.Nullable<int> _LoadingExceptionId;

        private System.Nullable<decimal> _LoadingQuantity;

        private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;
		
		private EntitySet<EntityMaterialJobItemLink> _EntityMaterialJobItemLinks;
		
		private EntityRef<MaterialJob> _MaterialJob;
		
		private EntityRef<Pen> _Pen;
		
		private EntityRef<Product> _Product;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private EntityRef<VehicleType> _VehicleType;
		
		private EntityRef<MaterialOrderItem> _MaterialOrderItem;
		
		private EntityRef<WeighbridgeJobItem> _WeighbridgeJobItem;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private EntityRef<Price> _Price;
		
		private EntityRef<TaxCode> _TaxCode;
		
		private EntityRef<VATCode> _VATCode;
		
		private EntityRef<VehicleLoadPosition> _VehicleLoadPosition;
		
		private EntityRef<PriceBanding> _PriceBanding;
		
		private EntityRef<Supplier> _SpreadingSupplier;
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void OnIdChanging(long value);
    partial void OnIdChanged();
    partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
    partial void OnCreatedChanged();
    partial void OnCreatedByChanging(string value);
    partial void OnCreatedByChanged();
    partial void OnMaterialJobIdChanging(System.Nullable<long> value);
    partial void OnMaterialJobIdChanged();
    partial void OnMaterialOrderItemIdChanging(System.Nullable<long> value);
    partial void OnMaterialOrderItemIdChanged();
    partial void OnQtyChanging(System.Nullable<decimal> value);
    partial void OnQtyChanged();
    partial void OnLastUpdatedChanging(System.Nullable<System.DateTime> value);
    partial void OnLastUpdatedChanged();
    partial void OnLastUpdatedByChanging(string value);
    partial void OnLastUpdatedByChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnWeighbridgeJobItemIdChanging(System.Nullable<long> value);
    partial void OnWeighbridgeJobItemIdChanged();
    partial void OnCreatedFromWeighbridgeChanging(bool value);
    partial void OnCreatedFromWeighbridgeChanged();
    partial void OnTareWeightChanging(System.Nullable<int> value);
    partial void OnTareWeightChanged();
    partial void OnTareWeightDateTimeChanging(System.Nullable<System.DateTime> value);
    partial void OnTareWeightDateTimeChanged();
    partial void OnTareWeightTypeChanging(System.Nullable<char> value);
    partial void OnTareWeightTypeChanged();
    partial void OnTareWeightUserChanging(string value);
    partial void OnTareWeightUserChanged();
    partial void OnTareTallyChanging(System.Nullable<int> value);
    partial void OnTareTallyChanged();
    partial void OnGrossWeightChanging(System.Nullable<int> value);
    partial void OnGrossWeightChanged();
    partial void OnGrossWeightDateTimeChanging(System.Nullable<System.DateTime> value);
    partial void OnGrossWeightDateTimeChanged();
    partial void OnGrossWeightTypeChanging(System.Nullable<char> value);
    partial void OnGrossWeightTypeChanged();
    partial void OnGrossWeightUserChanging(string value);
    partial void OnGrossWeightUserChanged();
    partial void OnGrossTallyChanging(System.Nullable<int> value);
    partial void OnGrossTallyChanged();
    partial void OnNetWeightChanging(System.Nullable<int> value);
    partial void OnNetWeightChanged();
    partial void OnQtyRecordedChanging(System.Nullable<decimal> value);
    partial void OnQtyRecordedChanged();
    partial void OnExternalWeighbridgeTicketNoChanging(string value);
    partial void OnExternalWeighbridgeTicketNoChanged();
    partial void OnHaulageCostUnitCodeChanging(string value);
    partial void OnHaulageCostUnitCodeChanged();
    partial void OnHaulageCostUnitCostChanging(System.Nullable<decimal> value);
    partial void OnHaulageCostUnitCostChanged();
    partial void OnNettChanging(System.Nullable<decimal> value);
    partial void OnNettChanged();
    partial void OnVattChanging(System.Nullable<decimal> value);
    partial void OnVattChanged();
    partial void OnTotalChanging(System.Nullable<decimal> value);
    partial void OnTotalChanged();
    partial void OnProductIdChanging(System.Nullable<int> value);
    partial void OnProductIdChanged();
    partial void OnUnitIdChanging(System.Nullable<int> value);
    partial void OnUnitIdChanged();
    partial void OnPriceModifiedViaUpdateDetailsChanging(bool value);
    partial void OnPriceModifiedViaUpdateDetailsChanged();
    partial void OnPenIdChanging(System.Nullable<int> value);
    partial void OnPenIdChanged();
    partial void OnVehicleTypeIdChanging(System.Nullable<int> value);
    partial void OnVehicleTypeIdChanged();
    partial void OnCustomerOrderNoChanging(string value);
    partial void OnCustomerOrderNoChanged();
    partial void OnEWCCodeIdChanging(System.Nullable<int> value);
    partial void OnEWCCodeIdChanged();
    partial void OnPriceIdChanging(System.Nullable<int> value);
    partial void OnPriceIdChanged();
    partial void OnPriceLevelChanging(System.Nullable<int> value);
    partial void OnPriceLevelChanged();
    partial void OnTaxCodeIdChanging(System.Nullable<int> value);
    partial void OnTaxCodeIdChanged();
    partial void OnVatCodeIdChanging(System.Nullable<int> value);
    partial void OnVatCodeIdChanged();
    partial void OnHaulierSellCodeChanging(System.Nullable<char> value);
    partial void OnHaulierSellCodeChanged();
    partial void OnHaulierSellUnitPriceChanging(System.Nullable<decimal> value);
    partial void OnHaulierSellUnitPriceChanged();
    partial void OnSupplierBuyChanging(System.Nullable<decimal> value);
    partial void OnSupplierBuyChanged();
    partial void OnSupplierUnitCostChanging(System.Nullable<decimal> value);
    partial void OnSupplierUnitCostChanged();
    partial void OnSupplierHaulSellChanging(System.Nullable<decimal> value);
    partial void OnSupplierHaulSellChanged();
    partial void OnSupplierHaulBuyChanging(System.Nullable<decimal> value);
    partial void OnSupplierHaulBuyChanged();
    partial void OnProductPriceChanging(System.Nullable<decimal> value);
    partial void OnProductPriceChanged();
    partial void OnUnitPriceChanging(System.Nullable<decimal> value);
    partial void OnUnitPriceChanged();
    partial void OnProductPriceBuyOrSellChanging(char value);
    partial void OnProductPriceBuyOrSellChanged();
    partial void OnNotesChanging(string value);
    partial void OnNotesChanged();
    partial void OnVehicleLoadPositionIdChanging(System.Nullable<int> value);
    partial void OnVehicleLoadPositionIdChanged();
    partial void OnRebateHiddenChanging(bool value);
    partial void OnRebateHiddenChanged();
    partial void OnPriceBandingIdChanging(System.Nullable<int> value);
    partial void OnPriceBandingIdChanged();
    partial void OnSpreadingSupplierIdChanging(System.Nullable<int> value);
    partial void OnSpreadingSupplierIdChanged();
    partial void OnSpreadingUnitRateChanging(System.Nullable<decimal> value);
    partial void OnSpreadingUnitRateChanged();
    partial void OnLoadingNotesChanging(string value);
    partial void OnLoadingNotesChanged();
    partial void OnLoadingExceptionIdChanging(System.Nullable<int> value);
    partial void OnLoadingExceptionIdChanged();
    partial void OnLoadingQuantityChanging(System.Nullable<decimal> value);
    partial void OnLoadingQuantityChanged();
    #endregion
		
		public MaterialJobItem()
		{
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._EntityMaterialJobItemLinks = new EntitySet<EntityMaterialJobItemLink>(new Action<EntityMaterialJobItemLink>(this.attach_EntityMaterialJobItemLinks), new Action<EntityMaterialJobItemLink>(this.detach_EntityMaterialJobItemLinks));
			this._MaterialJob = default(EntityRef<MaterialJob>);
			this._Pen = default(EntityRef<Pen>);
			this._Product = default(EntityRef<Product>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._VehicleType = default(EntityRef<VehicleType>);
			this._MaterialOrderItem = default(EntityRef<MaterialOrderItem>);
			this._WeighbridgeJobItem = default(EntityRef<WeighbridgeJobItem>);
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Price = default(EntityRef<Price>);
			this._TaxCode = default(EntityRef<TaxCode>);
			this._VATCode = default(EntityRef<VATCode>);
			this._VehicleLoadPosition = default(EntityRef<VehicleLoadPosition>);
			this._PriceBanding = default(EntityRef<PriceBanding>);
			this._SpreadingSupplier = default(EntityRef<Supplier>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialJobId
		{
			get
			{
				return this._MaterialJobId;
			}
			set
			{
				if ((this._MaterialJobId != value))
				{
					if (this._MaterialJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnMaterialJobIdChanging(value);
					this.SendPropertyChanging();
					this._MaterialJobId = value;
					this.SendPropertyChanged("MaterialJobId");
					this.OnMaterialJobIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialOrderItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialOrderItemId
		{
			get
			{
				return this._MaterialOrderItemId;
			}
			set
			{
				if ((this._MaterialOrderItemId != value))
				{
					if (this._MaterialOrderItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnMaterialOrderItemIdChanging(value);
					this.SendPropertyChanging();
					this._MaterialOrderItemId = value;
					this.SendPropertyChanged("MaterialOrderItemId");
					this.OnMaterialOrderItemIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Qty
		{
			get
			{
				return this._Qty;
			}
			set
			{
				if ((this._Qty != value))
				{
					this.OnQtyChanging(value);
					this.SendPropertyChanging();
					this._Qty = value;
					this.SendPropertyChanged("Qty");
					this.OnQtyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdated", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastUpdated
		{
			get
			{
				return this._LastUpdated;
			}
			set
			{
				if ((this._LastUpdated != value))
				{
					this.OnLastUpdatedChanging(value);
					this.SendPropertyChanging();
					this._LastUpdated = value;
					this.SendPropertyChanged("LastUpdated");
					this.OnLastUpdatedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string LastUpdatedBy
		{
			get
			{
				return this._LastUpdatedBy;
			}
			set
			{
				if ((this._LastUpdatedBy != value))
				{
					this.OnLastUpdatedByChanging(value);
					this.SendPropertyChanging();
					this._LastUpdatedBy = value;
					this.SendPropertyChanged("LastUpdatedBy");
					this.OnLastUpdatedByChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeJobItemId
		{
			get
			{
				return this._WeighbridgeJobItemId;
			}
			set
			{
				if ((this._WeighbridgeJobItemId != value))
				{
					if (this._WeighbridgeJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnWeighbridgeJobItemIdChanging(value);
					this.SendPropertyChanging();
					this._WeighbridgeJobItemId = value;
					this.SendPropertyChanged("WeighbridgeJobItemId");
					this.OnWeighbridgeJobItemIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedFromWeighbridge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreatedFromWeighbridge
		{
			get
			{
				return this._CreatedFromWeighbridge;
			}
			set
			{
				if ((this._CreatedFromWeighbridge != value))
				{
					this.OnCreatedFromWeighbridgeChanging(value);
					this.SendPropertyChanging();
					this._CreatedFromWeighbridge = value;
					this.SendPropertyChanged("CreatedFromWeighbridge");
					this.OnCreatedFromWeighbridgeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TareWeight
		{
			get
			{
				return this._TareWeight;
			}
			set
			{
				if ((this._TareWeight != value))
				{
					this.OnTareWeightChanging(value);
					this.SendPropertyChanging();
					this._TareWeight = value;
					this.SendPropertyChanged("TareWeight");
					this.OnTareWeightChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TareWeightDateTime
		{
			get
			{
				return this._TareWeightDateTime;
			}
			set
			{
				if ((this._TareWeightDateTime != value))
				{
					this.OnTareWeightDateTimeChanging(value);
					this.SendPropertyChanging();
					this._TareWeightDateTime = value;
					this.SendPropertyChanged("TareWeightDateTime");
					this.OnTareWeightDateTimeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightType", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> TareWeightType
		{
			get
			{
				return this._TareWeightType;
			}
			set
			{
				if ((this._TareWeightType != value))
				{
					this.OnTareWeightTypeChanging(value);
					this.SendPropertyChanging();
					this._TareWeightType = value;
					this.SendPropertyChanged("TareWeightType");
					this.OnTareWeightTypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightUser", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string TareWeightUser
		{
			get
			{
				return this._TareWeightUser;
			}
			set
			{
				if ((this._TareWeightUser != value))
				{
					this.OnTareWeightUserChanging(value);
					this.SendPropertyChanging();
					this._TareWeightUser = value;
					this.SendPropertyChanged("TareWeightUser");
					this.OnTareWeightUserChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareTally", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TareTally
		{
			get
			{
				return this._TareTally;
			}
			set
			{
				if ((this._TareTally != value))
				{
					this.OnTareTallyChanging(value);
					this.SendPropertyChanging();
					this._TareTally = value;
					this.SendPropertyChanged("TareTally");
					this.OnTareTallyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GrossWeight
		{
			get
			{
				return this._GrossWeight;
			}
			set
			{
				if ((this._GrossWeight != value))
				{
					this.OnGrossWeightChanging(value);
					this.SendPropertyChanging();
					this._GrossWeight = value;
					this.SendPropertyChanged("GrossWeight");
					this.OnGrossWeightChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> GrossWeightDateTime
		{
			get
			{
				return this._GrossWeightDateTime;
			}
			set
			{
				if ((this._GrossWeightDateTime != value))
				{
					this.OnGrossWeightDateTimeChanging(value);
					this.SendPropertyChanging();
					this._GrossWeightDateTime = value;
					this.SendPropertyChanged("GrossWeightDateTime");
					this.OnGrossWeightDateTimeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightType", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> GrossWeightType
		{
			get
			{
				return this._GrossWeightType;
			}
			set
			{
				if ((this._GrossWeightType != value))
				{
					this.OnGrossWeightTypeChanging(value);
					this.SendPropertyChanging();
					this._GrossWeightType = value;
					this.SendPropertyChanged("GrossWeightType");
					this.OnGrossWeightTypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightUser", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string GrossWeightUser
		{
			get
			{
				return this._GrossWeightUser;
			}
			set
			{
				if ((this._GrossWeightUser != value))
				{
					this.OnGrossWeightUserChanging(value);
					this.SendPropertyChanging();
					this._GrossWeightUser = value;
					this.SendPropertyChanged("GrossWeightUser");
					this.OnGrossWeightUserChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossTally", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GrossTally
		{
			get
			{
				return this._GrossTally;
			}
			set
			{
				if ((this._GrossTally != value))
				{
					this.OnGrossTallyChanging(value);
					this.SendPropertyChanging();
					this._GrossTally = value;
					this.SendPropertyChanged("GrossTally");
					this.OnGrossTallyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NetWeight
		{
			get
			{
				return this._NetWeight;
			}
			set
			{
				if ((this._NetWeight != value))
				{
					this.OnNetWeightChanging(value);
					this.SendPropertyChanging();
					this._NetWeight = value;
					this.SendPropertyChanged("NetWeight");
					this.OnNetWeightChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyRecorded", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QtyRecorded
		{
			get
			{
				return this._QtyRecorded;
			}
			set
			{
				if ((this._QtyRecorded != value))
				{
					this.OnQtyRecordedChanging(value);
					this.SendPropertyChanging();
					this._QtyRecorded = value;
					this.SendPropertyChanged("QtyRecorded");
					this.OnQtyRecordedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalWeighbridgeTicketNo", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalWeighbridgeTicketNo
		{
			get
			{
				return this._ExternalWeighbridgeTicketNo;
			}
			set
			{
				if ((this._ExternalWeighbridgeTicketNo != value))
				{
					this.OnExternalWeighbridgeTicketNoChanging(value);
					this.SendPropertyChanging();
					this._ExternalWeighbridgeTicketNo = value;
					this.SendPropertyChanged("ExternalWeighbridgeTicketNo");
					this.OnExternalWeighbridgeTicketNoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageCostUnitCode", DbType="NVarChar(10)", UpdateCheck=UpdateCheck.Never)]
		public string HaulageCostUnitCode
		{
			get
			{
				return this._HaulageCostUnitCode;
			}
			set
			{
				if ((this._HaulageCostUnitCode != value))
				{
					this.OnHaulageCostUnitCodeChanging(value);
					this.SendPropertyChanging();
					this._HaulageCostUnitCode = value;
					this.SendPropertyChanged("HaulageCostUnitCode");
					this.OnHaulageCostUnitCodeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageCostUnitCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageCostUnitCost
		{
			get
			{
				return this._HaulageCostUnitCost;
			}
			set
			{
				if ((this._HaulageCostUnitCost != value))
				{
					this.OnHaulageCostUnitCostChanging(value);
					this.SendPropertyChanging();
					this._HaulageCostUnitCost = value;
					this.SendPropertyChanged("HaulageCostUnitCost");
					this.OnHaulageCostUnitCostChanged();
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
					this.OnNettChanging(value);
					this.SendPropertyChanging();
					this._Nett = value;
					this.SendPropertyChanged("Nett");
					this.OnNettChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Vatt", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Vatt
		{
			get
			{
				return this._Vatt;
			}
			set
			{
				if ((this._Vatt != value))
				{
					this.OnVattChanging(value);
					this.SendPropertyChanging();
					this._Vatt = value;
					this.SendPropertyChanged("Vatt");
					this.OnVattChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceModifiedViaUpdateDetails", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PriceModifiedViaUpdateDetails
		{
			get
			{
				return this._PriceModifiedViaUpdateDetails;
			}
			set
			{
				if ((this._PriceModifiedViaUpdateDetails != value))
				{
					this.OnPriceModifiedViaUpdateDetailsChanging(value);
					this.SendPropertyChanging();
					this._PriceModifiedViaUpdateDetails = value;
					this.SendPropertyChanged("PriceModifiedViaUpdateDetails");
					this.OnPriceModifiedViaUpdateDetailsChanged();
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
					this.OnVehicleTypeIdChanging(value);
					this.SendPropertyChanging();
					this._VehicleTypeId = value;
					this.SendPropertyChanged("VehicleTypeId");
					this.OnVehicleTypeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnCustomerOrderNoChanging(value);
					this.SendPropertyChanging();
					this._CustomerOrderNo = value;
					this.SendPropertyChanged("CustomerOrderNo");
					this.OnCustomerOrderNoChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCCodeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceLevel", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaxCodeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					this.OnTaxCodeIdChanging(value);
					this.SendPropertyChanging();
					this._TaxCodeId = value;
					this.SendPropertyChanged("TaxCodeId");
					this.OnTaxCodeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VatCodeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierSellCode", DbType="char(1)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnHaulierSellCodeChanging(value);
					this.SendPropertyChanging();
					this._HaulierSellCode = value;
					this.SendPropertyChanged("HaulierSellCode");
					this.OnHaulierSellCodeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierSellUnitPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulierSellUnitPrice
		{
			get
			{
				return this._HaulierSellUnitPrice;
			}
			set
			{
				if ((this._HaulierSellUnitPrice != value))
				{
					this.OnHaulierSellUnitPriceChanging(value);
					this.SendPropertyChanging();
					this._HaulierSellUnitPrice = value;
					this.SendPropertyChanged("HaulierSellUnitPrice");
					this.OnHaulierSellUnitPriceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierBuy", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SupplierBuy
		{
			get
			{
				return this._SupplierBuy;
			}
			set
			{
				if ((this._SupplierBuy != value))
				{
					this.OnSupplierBuyChanging(value);
					this.SendPropertyChanging();
					this._SupplierBuy = value;
					this.SendPropertyChanged("SupplierBuy");
					this.OnSupplierBuyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierUnitCost", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SupplierUnitCost
		{
			get
			{
				return this._SupplierUnitCost;
			}
			set
			{
				if ((this._SupplierUnitCost != value))
				{
					this.OnSupplierUnitCostChanging(value);
					this.SendPropertyChanging();
					this._SupplierUnitCost = value;
					this.SendPropertyChanged("SupplierUnitCost");
					this.OnSupplierUnitCostChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierHaulSell", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SupplierHaulSell
		{
			get
			{
				return this._SupplierHaulSell;
			}
			set
			{
				if ((this._SupplierHaulSell != value))
				{
					this.OnSupplierHaulSellChanging(value);
					this.SendPropertyChanging();
					this._SupplierHaulSell = value;
					this.SendPropertyChanged("SupplierHaulSell");
					this.OnSupplierHaulSellChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierHaulBuy", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SupplierHaulBuy
		{
			get
			{
				return this._SupplierHaulBuy;
			}
			set
			{
				if ((this._SupplierHaulBuy != value))
				{
					this.OnSupplierHaulBuyChanging(value);
					this.SendPropertyChanging();
					this._SupplierHaulBuy = value;
					this.SendPropertyChanged("SupplierHaulBuy");
					this.OnSupplierHaulBuyChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPriceBuyOrSell", DbType="char DEFAULT 'S'", UpdateCheck=UpdateCheck.Never)]
		public char ProductPriceBuyOrSell
		{
			get
			{
				return this._ProductPriceBuyOrSell;
			}
			set
			{
				if ((this._ProductPriceBuyOrSell != value))
				{
					this.OnProductPriceBuyOrSellChanging(value);
					this.SendPropertyChanging();
					this._ProductPriceBuyOrSell = value;
					this.SendPropertyChanged("ProductPriceBuyOrSell");
					this.OnProductPriceBuyOrSellChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnNotesChanging(value);
					this.SendPropertyChanging();
					this._Notes = value;
					this.SendPropertyChanged("Notes");
					this.OnNotesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleLoadPositionId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleLoadPositionId
		{
			get
			{
				return this._VehicleLoadPositionId;
			}
			set
			{
				if ((this._VehicleLoadPositionId != value))
				{
					if (this._VehicleLoadPosition.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnVehicleLoadPositionIdChanging(value);
					this.SendPropertyChanging();
					this._VehicleLoadPositionId = value;
					this.SendPropertyChanged("VehicleLoadPositionId");
					this.OnVehicleLoadPositionIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RebateHidden", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool RebateHidden
		{
			get
			{
				return this._RebateHidden;
			}
			set
			{
				if ((this._RebateHidden != value))
				{
					this.OnRebateHiddenChanging(value);
					this.SendPropertyChanging();
					this._RebateHidden = value;
					this.SendPropertyChanged("RebateHidden");
					this.OnRebateHiddenChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceBandingId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceBandingId
		{
			get
			{
				return this._PriceBandingId;
			}
			set
			{
				if ((this._PriceBandingId != value))
				{
					if (this._PriceBanding.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPriceBandingIdChanging(value);
					this.SendPropertyChanging();
					this._PriceBandingId = value;
					this.SendPropertyChanged("PriceBandingId");
					this.OnPriceBandingIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreadingSupplierId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SpreadingSupplierId
		{
			get
			{
				return this._SpreadingSupplierId;
			}
			set
			{
				if ((this._SpreadingSupplierId != value))
				{
					if (this._SpreadingSupplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSpreadingSupplierIdChanging(value);
					this.SendPropertyChanging();
					this._SpreadingSupplierId = value;
					this.SendPropertyChanged("SpreadingSupplierId");
					this.OnSpreadingSupplierIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreadingUnitRate", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SpreadingUnitRate
		{
			get
			{
				return this._SpreadingUnitRate;
			}
			set
			{
				if ((this._SpreadingUnitRate != value))
				{
					this.OnSpreadingUnitRateChanging(value);
					this.SendPropertyChanging();
					this._SpreadingUnitRate = value;
					this.SendPropertyChanged("SpreadingUnitRate");
					this.OnSpreadingUnitRateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingNotes", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string LoadingItemNotes
		{
			get
			{
				return this._LoadingNotes;
			}
			set
			{
				if ((this._LoadingNotes != value))
				{
					this.OnLoadingNotesChanging(value);
					this.SendPropertyChanging();
					this._LoadingNotes = value;
					this.SendPropertyChanged("LoadingItemNotes");
					this.OnLoadingNotesChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingExceptionId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LoadingItemExceptionId
		{
			get
			{
				return this._LoadingExceptionId;
			}
			set
			{
				if ((this._LoadingExceptionId != value))
				{
					this.OnLoadingExceptionIdChanging(value);
					this.SendPropertyChanging();
					this._LoadingExceptionId = value;
					this.SendPropertyChanged("LoadingItemExceptionId");
					this.OnLoadingExceptionIdChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LoadingQuantity", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> LoadingQuantity
		{
			get
			{
				return this._LoadingQuantity;
			}
			set
			{
				if ((this._LoadingQuantity != value))
				{
					this.OnLoadingQuantityChanging(value);
					this.SendPropertyChanging();
					this._LoadingQuantity = value;
					this.SendPropertyChanged("LoadingQuantity");
					this.OnLoadingQuantityChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJobItem_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="MaterialJobItemId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJobItem_EntityMaterialJobItemLink", Storage="_EntityMaterialJobItemLinks", ThisKey="Id", OtherKey="MaterialJobItemId")]
		public EntitySet<EntityMaterialJobItemLink> EntityMaterialJobItemLinks
		{
			get
			{
				return this._EntityMaterialJobItemLinks;
			}
			set
			{
				this._EntityMaterialJobItemLinks.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialJob_MaterialJobItem", Storage="_MaterialJob", ThisKey="MaterialJobId", OtherKey="Id", IsForeignKey=true)]
		public MaterialJob MaterialJob
		{
			get
			{
				return this._MaterialJob.Entity;
			}
			set
			{
				MaterialJob previousValue = this._MaterialJob.Entity;
				if (((previousValue != value) 
							|| (this._MaterialJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialJob.Entity = null;
						previousValue.MaterialJobItems.Remove(this);
					}
					this._MaterialJob.Entity = value;
					if ((value != null))
					{
						value.MaterialJobItems.Add(this);
						this._MaterialJobId = value.Id;
					}
					else
					{
						this._MaterialJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("MaterialJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Pen_MaterialJobItem", Storage="_Pen", ThisKey="PenId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.MaterialJobItems.Remove(this);
					}
					this._Pen.Entity = value;
					if ((value != null))
					{
						value.MaterialJobItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_MaterialJobItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.MaterialJobItems.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.MaterialJobItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_MaterialJobItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.MaterialJobItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.MaterialJobItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_MaterialJobItem", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.MaterialJobItems.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						value.MaterialJobItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrderItem_MaterialJobItem", Storage="_MaterialOrderItem", ThisKey="MaterialOrderItemId", OtherKey="Id", IsForeignKey=true)]
		public MaterialOrderItem MaterialOrderItem
		{
			get
			{
				return this._MaterialOrderItem.Entity;
			}
			set
			{
				MaterialOrderItem previousValue = this._MaterialOrderItem.Entity;
				if (((previousValue != value) 
							|| (this._MaterialOrderItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialOrderItem.Entity = null;
						previousValue.MaterialJobItems.Remove(this);
					}
					this._MaterialOrderItem.Entity = value;
					if ((value != null))
					{
						value.MaterialJobItems.Add(this);
						this._MaterialOrderItemId = value.Id;
					}
					else
					{
						this._MaterialOrderItemId = default(Nullable<long>);
					}
					this.SendPropertyChanged("MaterialOrderItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJobItem_MaterialJobItem", Storage="_WeighbridgeJobItem", ThisKey="WeighbridgeJobItemId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJobItem WeighbridgeJobItem
		{
			get
			{
				return this._WeighbridgeJobItem.Entity;
			}
			set
			{
				WeighbridgeJobItem previousValue = this._WeighbridgeJobItem.Entity;
				if (((previousValue != value) 
							|| (this._WeighbridgeJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WeighbridgeJobItem.Entity = null;
						previousValue.MaterialJobItems.Remove(this);
					}
					this._WeighbridgeJobItem.Entity = value;
					if ((value != null))
					{
						value.MaterialJobItems.Add(this);
						this._WeighbridgeJobItemId = value.Id;
					}
					else
					{
						this._WeighbridgeJobItemId = default(Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJobItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_MaterialJobItem", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					this._EWCCode.Entity = value;
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_MaterialJobItem", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price
		{
			get
			{
				return this._Price.Entity;
			}
			set
			{
				Price previousValue = this._Price.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					this._Price.Entity = value;
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_MaterialJobItem", Storage="_TaxCode", ThisKey="TaxCodeId", OtherKey="Id", IsForeignKey=true)]
		public TaxCode TaxCode
		{
			get
			{
				return this._TaxCode.Entity;
			}
			set
			{
				TaxCode previousValue = this._TaxCode.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					this._TaxCode.Entity = value;
					this.SendPropertyChanged("TaxCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_MaterialJobItem", Storage="_VATCode", ThisKey="VatCodeId", OtherKey="Id", IsForeignKey=true)]
		public VATCode VATCode
		{
			get
			{
				return this._VATCode.Entity;
			}
			set
			{
				VATCode previousValue = this._VATCode.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					this._VATCode.Entity = value;
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleLoadPosition_MaterialJobItem", Storage="_VehicleLoadPosition", ThisKey="VehicleLoadPositionId", OtherKey="Id", IsForeignKey=true)]
		public VehicleLoadPosition VehicleLoadPosition
		{
			get
			{
				return this._VehicleLoadPosition.Entity;
			}
			set
			{
				VehicleLoadPosition previousValue = this._VehicleLoadPosition.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					this._VehicleLoadPosition.Entity = value;
					this.SendPropertyChanged("VehicleLoadPosition");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceBanding_MaterialJobItem", Storage="_PriceBanding", ThisKey="PriceBandingId", OtherKey="Id", IsForeignKey=true)]
		public PriceBanding PriceBanding
		{
			get
			{
				return this._PriceBanding.Entity;
			}
			set
			{
				PriceBanding previousValue = this._PriceBanding.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					this._PriceBanding.Entity = value;
					this.SendPropertyChanged("PriceBanding");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_MaterialJobItem", Storage="_SpreadingSupplier", ThisKey="SpreadingSupplierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier SpreadingSupplier
		{
			get
			{
				return this._SpreadingSupplier.Entity;
			}
			set
			{
				Supplier previousValue = this._SpreadingSupplier.Entity;
				if ((previousValue != value))
				{
					this.SendPropertyChanging();
					this._SpreadingSupplier.Entity = value;
					this.SendPropertyChanged("SpreadingSupplier");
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
			entity.MaterialJobItem = this;
		}
		
		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJobItem = null;
		}
		
		private void attach_EntityMaterialJobItemLinks(EntityMaterialJobItemLink entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJobItem = this;
		}
		
		private void detach_EntityMaterialJobItemLinks(EntityMaterialJobItemLink entity)
		{
			this.SendPropertyChanging();
			entity.MaterialJobItem = null;
		}
	}
}
#pragma warning restore 1591
