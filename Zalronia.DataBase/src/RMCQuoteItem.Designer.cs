#pragma warning disable 1591

namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCQuoteItem")]
	public partial class RMCQuoteItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _BatchBookRef;
		
		private System.Nullable<decimal> _Margin;
		
		private System.Nullable<int> _ActualCemCont;
		
		private System.Nullable<int> _CustCemCont;
		
		private System.Nullable<decimal> _NewtonStrength;
		
		private System.Nullable<decimal> _ProductUnitCost;
		
		private System.Nullable<decimal> _ProductCost;
		
		private System.Nullable<decimal> _ProductUnitSell;
		
		private System.Nullable<decimal> _ProductSell;
		
		private System.Nullable<decimal> _HaulierUnitCost;
		
		private System.Nullable<decimal> _HaulierCost;
		
		private System.Nullable<decimal> _HaulierUnitSell;
		
		private System.Nullable<decimal> _HaulierSell;
		
		private System.Nullable<int> _ConcreteGradeId;
		
		private System.Nullable<int> _AggregateTypeId;
		
		private System.Nullable<int> _AggregateSizeId;
		
		private System.Nullable<int> _CementTypeId;
		
		private System.Nullable<int> _SlumpClassId;
		
		private System.Nullable<int> _SlumpId;
		
		private System.Nullable<decimal> _WaterCementRatio;
		
		private System.Nullable<int> _MixTypeId;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;
		
		private System.Nullable<decimal> _ProductPriceFixedMix;
		
		private System.Nullable<int> _Loads;
		
		private string _ImportReference;

        private EntitySet<QuoteItem> _QuoteItems;

        private EntityRef<RMCAggregateSize> _RMCAggregateSize;
		
		private EntityRef<RMCAggregateType> _RMCAggregateType;
		
		private EntityRef<RMCCementType> _RMCCementType;
		
		private EntityRef<RMCConcreteGrade> _RMCConcreteGrade;
		
		private EntityRef<RMCMixType> _RMCMixType;
		
		private EntityRef<RMCSlump> _RMCSlump;
		
		private EntityRef<RMCClass> _RMCClass;
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void OnIdChanging(long value);
    partial void OnIdChanged();
    partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
    partial void OnCreatedChanged();
    partial void OnCreatedByChanging(string value);
    partial void OnCreatedByChanged();
    partial void OnBatchBookRefChanging(string value);
    partial void OnBatchBookRefChanged();
    partial void OnMarginChanging(System.Nullable<decimal> value);
    partial void OnMarginChanged();
    partial void OnActualCemContChanging(System.Nullable<int> value);
    partial void OnActualCemContChanged();
    partial void OnCustCemContChanging(System.Nullable<int> value);
    partial void OnCustCemContChanged();
    partial void OnNewtonStrengthChanging(System.Nullable<decimal> value);
    partial void OnNewtonStrengthChanged();
    partial void OnProductUnitCostChanging(System.Nullable<decimal> value);
    partial void OnProductUnitCostChanged();
    partial void OnProductCostChanging(System.Nullable<decimal> value);
    partial void OnProductCostChanged();
    partial void OnProductUnitSellChanging(System.Nullable<decimal> value);
    partial void OnProductUnitSellChanged();
    partial void OnProductSellChanging(System.Nullable<decimal> value);
    partial void OnProductSellChanged();
    partial void OnHaulierUnitCostChanging(System.Nullable<decimal> value);
    partial void OnHaulierUnitCostChanged();
    partial void OnHaulierCostChanging(System.Nullable<decimal> value);
    partial void OnHaulierCostChanged();
    partial void OnHaulierUnitSellChanging(System.Nullable<decimal> value);
    partial void OnHaulierUnitSellChanged();
    partial void OnHaulierSellChanging(System.Nullable<decimal> value);
    partial void OnHaulierSellChanged();
    partial void OnConcreteGradeIdChanging(System.Nullable<int> value);
    partial void OnConcreteGradeIdChanged();
    partial void OnAggregateTypeIdChanging(System.Nullable<int> value);
    partial void OnAggregateTypeIdChanged();
    partial void OnAggregateSizeIdChanging(System.Nullable<int> value);
    partial void OnAggregateSizeIdChanged();
    partial void OnCementTypeIdChanging(System.Nullable<int> value);
    partial void OnCementTypeIdChanged();
    partial void OnSlumpClassIdChanging(System.Nullable<int> value);
    partial void OnSlumpClassIdChanged();
    partial void OnSlumpIdChanging(System.Nullable<int> value);
    partial void OnSlumpIdChanged();
    partial void OnWaterCementRatioChanging(System.Nullable<decimal> value);
    partial void OnWaterCementRatioChanged();
    partial void OnMixTypeIdChanging(System.Nullable<int> value);
    partial void OnMixTypeIdChanged();
    partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
    partial void OnLastModifiedChanged();
    partial void OnLastModifiedByChanging(string value);
    partial void OnLastModifiedByChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnProductPriceFixedMixChanging(System.Nullable<decimal> value);
    partial void OnProductPriceFixedMixChanged();
    partial void OnLoadsChanging(System.Nullable<int> value);
    partial void OnLoadsChanged();
    partial void OnImportReferenceChanging(string value);
    partial void OnImportReferenceChanged();
    #endregion
		
		public RMCQuoteItem()
		{
			this._QuoteItems = new EntitySet<QuoteItem>(new Action<QuoteItem>(this.attach_QuoteItems), new Action<QuoteItem>(this.detach_QuoteItems));
			this._RMCAggregateSize = default(EntityRef<RMCAggregateSize>);
			this._RMCAggregateType = default(EntityRef<RMCAggregateType>);
			this._RMCCementType = default(EntityRef<RMCCementType>);
			this._RMCConcreteGrade = default(EntityRef<RMCConcreteGrade>);
			this._RMCMixType = default(EntityRef<RMCMixType>);
			this._RMCSlump = default(EntityRef<RMCSlump>);
			this._RMCClass = default(EntityRef<RMCClass>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchBookRef", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnBatchBookRefChanging(value);
					this.SendPropertyChanging();
					this._BatchBookRef = value;
					this.SendPropertyChanged("BatchBookRef");
					this.OnBatchBookRefChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Margin", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnMarginChanging(value);
					this.SendPropertyChanging();
					this._Margin = value;
					this.SendPropertyChanged("Margin");
					this.OnMarginChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActualCemCont", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					this.OnActualCemContChanging(value);
					this.SendPropertyChanging();
					this._ActualCemCont = value;
					this.SendPropertyChanged("ActualCemCont");
					this.OnActualCemContChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustCemCont", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					this.OnCustCemContChanging(value);
					this.SendPropertyChanging();
					this._CustCemCont = value;
					this.SendPropertyChanged("CustCemCont");
					this.OnCustCemContChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewtonStrength", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
					this.OnNewtonStrengthChanging(value);
					this.SendPropertyChanging();
					this._NewtonStrength = value;
					this.SendPropertyChanged("NewtonStrength");
					this.OnNewtonStrengthChanged();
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
					this.OnProductUnitCostChanging(value);
					this.SendPropertyChanging();
					this._ProductUnitCost = value;
					this.SendPropertyChanged("ProductUnitCost");
					this.OnProductUnitCostChanged();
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
					this.OnProductCostChanging(value);
					this.SendPropertyChanging();
					this._ProductCost = value;
					this.SendPropertyChanged("ProductCost");
					this.OnProductCostChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductUnitSell", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductUnitSell
		{
			get
			{
				return this._ProductUnitSell;
			}
			set
			{
				if ((this._ProductUnitSell != value))
				{
					this.OnProductUnitSellChanging(value);
					this.SendPropertyChanging();
					this._ProductUnitSell = value;
					this.SendPropertyChanged("ProductUnitSell");
					this.OnProductUnitSellChanged();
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
					this.OnProductSellChanging(value);
					this.SendPropertyChanging();
					this._ProductSell = value;
					this.SendPropertyChanged("ProductSell");
					this.OnProductSellChanged();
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
					this.OnHaulierUnitCostChanging(value);
					this.SendPropertyChanging();
					this._HaulierUnitCost = value;
					this.SendPropertyChanged("HaulierUnitCost");
					this.OnHaulierUnitCostChanged();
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
					this.OnHaulierCostChanging(value);
					this.SendPropertyChanging();
					this._HaulierCost = value;
					this.SendPropertyChanged("HaulierCost");
					this.OnHaulierCostChanged();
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
					this.OnHaulierUnitSellChanging(value);
					this.SendPropertyChanging();
					this._HaulierUnitSell = value;
					this.SendPropertyChanged("HaulierUnitSell");
					this.OnHaulierUnitSellChanged();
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
					this.OnHaulierSellChanging(value);
					this.SendPropertyChanging();
					this._HaulierSell = value;
					this.SendPropertyChanged("HaulierSell");
					this.OnHaulierSellChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConcreteGradeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ConcreteGradeId
		{
			get
			{
				return this._ConcreteGradeId;
			}
			set
			{
				if ((this._ConcreteGradeId != value))
				{
					if (this._RMCConcreteGrade.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnConcreteGradeIdChanging(value);
					this.SendPropertyChanging();
					this._ConcreteGradeId = value;
					this.SendPropertyChanged("ConcreteGradeId");
					this.OnConcreteGradeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AggregateTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AggregateTypeId
		{
			get
			{
				return this._AggregateTypeId;
			}
			set
			{
				if ((this._AggregateTypeId != value))
				{
					if (this._RMCAggregateType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnAggregateTypeIdChanging(value);
					this.SendPropertyChanging();
					this._AggregateTypeId = value;
					this.SendPropertyChanged("AggregateTypeId");
					this.OnAggregateTypeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AggregateSizeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AggregateSizeId
		{
			get
			{
				return this._AggregateSizeId;
			}
			set
			{
				if ((this._AggregateSizeId != value))
				{
					if (this._RMCAggregateSize.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnAggregateSizeIdChanging(value);
					this.SendPropertyChanging();
					this._AggregateSizeId = value;
					this.SendPropertyChanged("AggregateSizeId");
					this.OnAggregateSizeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CementTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CementTypeId
		{
			get
			{
				return this._CementTypeId;
			}
			set
			{
				if ((this._CementTypeId != value))
				{
					if (this._RMCCementType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnCementTypeIdChanging(value);
					this.SendPropertyChanging();
					this._CementTypeId = value;
					this.SendPropertyChanged("CementTypeId");
					this.OnCementTypeIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SlumpClassId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SlumpClassId
		{
			get
			{
				return this._SlumpClassId;
			}
			set
			{
				if ((this._SlumpClassId != value))
				{
					if (this._RMCClass.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSlumpClassIdChanging(value);
					this.SendPropertyChanging();
					this._SlumpClassId = value;
					this.SendPropertyChanged("SlumpClassId");
					this.OnSlumpClassIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SlumpId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SlumpId
		{
			get
			{
				return this._SlumpId;
			}
			set
			{
				if ((this._SlumpId != value))
				{
					if (this._RMCSlump.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSlumpIdChanging(value);
					this.SendPropertyChanging();
					this._SlumpId = value;
					this.SendPropertyChanged("SlumpId");
					this.OnSlumpIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaterCementRatio", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaterCementRatio
		{
			get
			{
				return this._WaterCementRatio;
			}
			set
			{
				if ((this._WaterCementRatio != value))
				{
					this.OnWaterCementRatioChanging(value);
					this.SendPropertyChanging();
					this._WaterCementRatio = value;
					this.SendPropertyChanged("WaterCementRatio");
					this.OnWaterCementRatioChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MixTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MixTypeId
		{
			get
			{
				return this._MixTypeId;
			}
			set
			{
				if ((this._MixTypeId != value))
				{
					if (this._RMCMixType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnMixTypeIdChanging(value);
					this.SendPropertyChanging();
					this._MixTypeId = value;
					this.SendPropertyChanged("MixTypeId");
					this.OnMixTypeIdChanged();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPriceFixedMix", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ProductPriceFixedMix
		{
			get
			{
				return this._ProductPriceFixedMix;
			}
			set
			{
				if ((this._ProductPriceFixedMix != value))
				{
					this.OnProductPriceFixedMixChanging(value);
					this.SendPropertyChanging();
					this._ProductPriceFixedMix = value;
					this.SendPropertyChanged("ProductPriceFixedMix");
					this.OnProductPriceFixedMixChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Loads", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Loads
		{
			get
			{
				return this._Loads;
			}
			set
			{
				if ((this._Loads != value))
				{
					this.OnLoadsChanging(value);
					this.SendPropertyChanging();
					this._Loads = value;
					this.SendPropertyChanged("Loads");
					this.OnLoadsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ImportReference", DbType="nvarchar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ImportReference
		{
			get
			{
				return this._ImportReference;
			}
			set
			{
				if ((this._ImportReference != value))
				{
					this.OnImportReferenceChanging(value);
					this.SendPropertyChanging();
					this._ImportReference = value;
					this.SendPropertyChanged("ImportReference");
					this.OnImportReferenceChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "RMCQuoteItem_QuoteItem", Storage = "_QuoteItems", ThisKey = "Id", OtherKey = "RMCQuoteItemId")]
        public EntitySet<QuoteItem> QuoteItems
        {
            get
            {
                return this._QuoteItems;
            }
            set
            {
                this._QuoteItems.Assign(value);
            }
        }

        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCAggregateSize_RMCQuoteItem", Storage="_RMCAggregateSize", ThisKey="AggregateSizeId", OtherKey="Id", IsForeignKey=true)]
		public RMCAggregateSize RMCAggregateSize
		{
			get
			{
				return this._RMCAggregateSize.Entity;
			}
			set
			{
				RMCAggregateSize previousValue = this._RMCAggregateSize.Entity;
				if (((previousValue != value) 
							|| (this._RMCAggregateSize.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCAggregateSize.Entity = null;
						previousValue.RMCQuoteItems.Remove(this);
					}
					this._RMCAggregateSize.Entity = value;
					if ((value != null))
					{
						value.RMCQuoteItems.Add(this);
						this._AggregateSizeId = value.Id;
					}
					else
					{
						this._AggregateSizeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCAggregateSize");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCAggregateType_RMCQuoteItem", Storage="_RMCAggregateType", ThisKey="AggregateTypeId", OtherKey="Id", IsForeignKey=true)]
		public RMCAggregateType RMCAggregateType
		{
			get
			{
				return this._RMCAggregateType.Entity;
			}
			set
			{
				RMCAggregateType previousValue = this._RMCAggregateType.Entity;
				if (((previousValue != value) 
							|| (this._RMCAggregateType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCAggregateType.Entity = null;
						previousValue.RMCQuoteItems.Remove(this);
					}
					this._RMCAggregateType.Entity = value;
					if ((value != null))
					{
						value.RMCQuoteItems.Add(this);
						this._AggregateTypeId = value.Id;
					}
					else
					{
						this._AggregateTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCAggregateType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCQuoteItem", Storage="_RMCCementType", ThisKey="CementTypeId", OtherKey="Id", IsForeignKey=true)]
		public RMCCementType RMCCementType
		{
			get
			{
				return this._RMCCementType.Entity;
			}
			set
			{
				RMCCementType previousValue = this._RMCCementType.Entity;
				if (((previousValue != value) 
							|| (this._RMCCementType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCCementType.Entity = null;
						previousValue.RMCQuoteItems.Remove(this);
					}
					this._RMCCementType.Entity = value;
					if ((value != null))
					{
						value.RMCQuoteItems.Add(this);
						this._CementTypeId = value.Id;
					}
					else
					{
						this._CementTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCCementType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCConcreteGrade_RMCQuoteItem", Storage="_RMCConcreteGrade", ThisKey="ConcreteGradeId", OtherKey="Id", IsForeignKey=true)]
		public RMCConcreteGrade RMCConcreteGrade
		{
			get
			{
				return this._RMCConcreteGrade.Entity;
			}
			set
			{
				RMCConcreteGrade previousValue = this._RMCConcreteGrade.Entity;
				if (((previousValue != value) 
							|| (this._RMCConcreteGrade.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCConcreteGrade.Entity = null;
						previousValue.RMCQuoteItems.Remove(this);
					}
					this._RMCConcreteGrade.Entity = value;
					if ((value != null))
					{
						value.RMCQuoteItems.Add(this);
						this._ConcreteGradeId = value.Id;
					}
					else
					{
						this._ConcreteGradeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCConcreteGrade");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCMixType_RMCQuoteItem", Storage="_RMCMixType", ThisKey="MixTypeId", OtherKey="Id", IsForeignKey=true)]
		public RMCMixType RMCMixType
		{
			get
			{
				return this._RMCMixType.Entity;
			}
			set
			{
				RMCMixType previousValue = this._RMCMixType.Entity;
				if (((previousValue != value) 
							|| (this._RMCMixType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCMixType.Entity = null;
						previousValue.RMCQuoteItems.Remove(this);
					}
					this._RMCMixType.Entity = value;
					if ((value != null))
					{
						value.RMCQuoteItems.Add(this);
						this._MixTypeId = value.Id;
					}
					else
					{
						this._MixTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCMixType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCQuoteItem", Storage="_RMCSlump", ThisKey="SlumpId", OtherKey="Id", IsForeignKey=true)]
		public RMCSlump RMCSlump
		{
			get
			{
				return this._RMCSlump.Entity;
			}
			set
			{
				RMCSlump previousValue = this._RMCSlump.Entity;
				if (((previousValue != value) 
							|| (this._RMCSlump.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCSlump.Entity = null;
						previousValue.RMCQuoteItems.Remove(this);
					}
					this._RMCSlump.Entity = value;
					if ((value != null))
					{
						value.RMCQuoteItems.Add(this);
						this._SlumpId = value.Id;
					}
					else
					{
						this._SlumpId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCSlump");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCClass_RMCQuoteItem", Storage="_RMCClass", ThisKey="SlumpClassId", OtherKey="Id", IsForeignKey=true)]
		public RMCClass RMCClass
		{
			get
			{
				return this._RMCClass.Entity;
			}
			set
			{
				RMCClass previousValue = this._RMCClass.Entity;
				if (((previousValue != value) 
							|| (this._RMCClass.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCClass.Entity = null;
						previousValue.RMCQuoteItems.Remove(this);
					}
					this._RMCClass.Entity = value;
					if ((value != null))
					{
						value.RMCQuoteItems.Add(this);
						this._SlumpClassId = value.Id;
					}
					else
					{
						this._SlumpClassId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCClass");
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

        private void attach_QuoteItems(QuoteItem entity)
        {
            this.SendPropertyChanging();
            entity.RMCQuoteItem = this;
        }

        private void detach_QuoteItems(QuoteItem entity)
        {
            this.SendPropertyChanging();
            entity.RMCQuoteItem = null;
        }
    }
}
#pragma warning restore 1591
