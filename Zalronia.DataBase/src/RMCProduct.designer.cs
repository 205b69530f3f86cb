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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCProduct")]
	public class RMCProduct : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _ConrceteGradeId;
		
		private string _FullDescription;
		
		private string _ConformDescription;
		
		private System.Nullable<int> _AggregateSizeId;
		
		private System.Nullable<int> _AggregateTypeId;
		
		private System.Nullable<int> _CementTypeId;
		
		private System.Nullable<int> _MinimumCemContent;
		
		private System.Nullable<int> _ClassId;
		
		private System.Nullable<int> _SlumpId;
		
		private System.Nullable<int> _MixTypeId;
		
		private System.Nullable<decimal> _WaterCemRatio;
		
		private string _BatchBookRef;
		
		private bool _DynamicMix;
		
		private System.Nullable<int> _BatchId;
		
		private System.Nullable<System.DateTime> _LastCalculated;
		
		private string _SpecialRequirements;
		
		private bool _WRA;
		
		private bool _AirE;
		
		private bool _PumpMix;
		
		private System.Nullable<decimal> _CostPrice;
		
		private System.Nullable<decimal> _SellPrice;
		
		private System.Nullable<decimal> _NewtonStrength;
		
		private string _Category;
		
		private bool _CategoryPick;
		
		private string _FileId;
		
		private System.Nullable<int> _Chloride;
		
		private System.Nullable<int> _DC;
		
		private System.Nullable<int> _Density;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _FixedMix;

		private int _Type;

        private System.Nullable<int> _ParentProductId;

		private string _PlantProductCode;

		private string _PlantUnitConversion;

		private EntitySet<Product> _Products;
		
		private EntitySet<Product> _Products1;

		private EntityRef<RMCAggregateSize> _RMCAggregateSize;

		private EntityRef<RMCAggregateType> _RMCAggregateType;

		private EntityRef<RMCCementType> _RMCCementType;

		private EntityRef<RMCClass> _RMCClass;

		private EntityRef<RMCConcreteGrade> _RMCConcreteGrade;

		private EntityRef<RMCMixType> _RMCMixType;

		private EntityRef<RMCSlump> _RMCSlump;

		private EntityRef<Product> _Product;
		public RMCProduct()
		{
			this._Products = new EntitySet<Product>(new Action<Product>(this.attach_Products), new Action<Product>(this.detach_Products));
			this._Products1 = new EntitySet<Product>(new Action<Product>(this.attach_Products1), new Action<Product>(this.detach_Products1));
			this._RMCAggregateSize = default(EntityRef<RMCAggregateSize>);
			this._RMCAggregateType = default(EntityRef<RMCAggregateType>);
			this._RMCCementType = default(EntityRef<RMCCementType>);
			this._RMCClass = default(EntityRef<RMCClass>);
			this._RMCConcreteGrade = default(EntityRef<RMCConcreteGrade>);
			this._RMCMixType = default(EntityRef<RMCMixType>);
			this._RMCSlump = default(EntityRef<RMCSlump>);
			this._Product = default(EntityRef<Product>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConrceteGradeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ConrceteGradeId
		{
			get
			{
				return this._ConrceteGradeId;
			}
			set
			{
				if ((this._ConrceteGradeId != value))
				{
					if (this._RMCConcreteGrade.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ConrceteGradeId = value;
					this.SendPropertyChanged("ConrceteGradeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FullDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FullDescription
		{
			get
			{
				return this._FullDescription;
			}
			set
			{
				if ((this._FullDescription != value))
				{
					this.SendPropertyChanging();
					this._FullDescription = value;
					this.SendPropertyChanged("FullDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ConformDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ConformDescription
		{
			get
			{
				return this._ConformDescription;
			}
			set
			{
				if ((this._ConformDescription != value))
				{
					this.SendPropertyChanging();
					this._ConformDescription = value;
					this.SendPropertyChanged("ConformDescription");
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
					this.SendPropertyChanging();
					this._AggregateSizeId = value;
					this.SendPropertyChanged("AggregateSizeId");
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
					this.SendPropertyChanging();
					this._AggregateTypeId = value;
					this.SendPropertyChanged("AggregateTypeId");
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
					this.SendPropertyChanging();
					this._CementTypeId = value;
					this.SendPropertyChanged("CementTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinimumCemContent", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MinimumCemContent
		{
			get
			{
				return this._MinimumCemContent;
			}
			set
			{
				if ((this._MinimumCemContent != value))
				{
					this.SendPropertyChanging();
					this._MinimumCemContent = value;
					this.SendPropertyChanged("MinimumCemContent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ClassId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ClassId
		{
			get
			{
				return this._ClassId;
			}
			set
			{
				if ((this._ClassId != value))
				{
					if (this._RMCClass.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ClassId = value;
					this.SendPropertyChanged("ClassId");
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
					this.SendPropertyChanging();
					this._SlumpId = value;
					this.SendPropertyChanged("SlumpId");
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
					this.SendPropertyChanging();
					this._MixTypeId = value;
					this.SendPropertyChanged("MixTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaterCemRatio", DbType="decimal(9,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaterCemRatio
		{
			get
			{
				return this._WaterCemRatio;
			}
			set
			{
				if ((this._WaterCemRatio != value))
				{
					this.SendPropertyChanging();
					this._WaterCemRatio = value;
					this.SendPropertyChanged("WaterCemRatio");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchBookRef", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DynamicMix", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool DynamicMix
		{
			get
			{
				return this._DynamicMix;
			}
			set
			{
				if ((this._DynamicMix != value))
				{
					this.SendPropertyChanging();
					this._DynamicMix = value;
					this.SendPropertyChanged("DynamicMix");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BatchId
		{
			get
			{
				return this._BatchId;
			}
			set
			{
				if ((this._BatchId != value))
				{
					this.SendPropertyChanging();
					this._BatchId = value;
					this.SendPropertyChanged("BatchId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastCalculated", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastCalculated
		{
			get
			{
				return this._LastCalculated;
			}
			set
			{
				if ((this._LastCalculated != value))
				{
					this.SendPropertyChanging();
					this._LastCalculated = value;
					this.SendPropertyChanged("LastCalculated");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpecialRequirements", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SpecialRequirements
		{
			get
			{
				return this._SpecialRequirements;
			}
			set
			{
				if ((this._SpecialRequirements != value))
				{
					this.SendPropertyChanging();
					this._SpecialRequirements = value;
					this.SendPropertyChanged("SpecialRequirements");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WRA", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WRA
		{
			get
			{
				return this._WRA;
			}
			set
			{
				if ((this._WRA != value))
				{
					this.SendPropertyChanging();
					this._WRA = value;
					this.SendPropertyChanged("WRA");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AirE", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AirE
		{
			get
			{
				return this._AirE;
			}
			set
			{
				if ((this._AirE != value))
				{
					this.SendPropertyChanging();
					this._AirE = value;
					this.SendPropertyChanged("AirE");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PumpMix", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PumpMix
		{
			get
			{
				return this._PumpMix;
			}
			set
			{
				if ((this._PumpMix != value))
				{
					this.SendPropertyChanging();
					this._PumpMix = value;
					this.SendPropertyChanged("PumpMix");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CostPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CostPrice
		{
			get
			{
				return this._CostPrice;
			}
			set
			{
				if ((this._CostPrice != value))
				{
					this.SendPropertyChanging();
					this._CostPrice = value;
					this.SendPropertyChanged("CostPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SellPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> SellPrice
		{
			get
			{
				return this._SellPrice;
			}
			set
			{
				if ((this._SellPrice != value))
				{
					this.SendPropertyChanging();
					this._SellPrice = value;
					this.SendPropertyChanged("SellPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewtonStrength", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Category", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string Category
		{
			get
			{
				return this._Category;
			}
			set
			{
				if ((this._Category != value))
				{
					this.SendPropertyChanging();
					this._Category = value;
					this.SendPropertyChanged("Category");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CategoryPick", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CategoryPick
		{
			get
			{
				return this._CategoryPick;
			}
			set
			{
				if ((this._CategoryPick != value))
				{
					this.SendPropertyChanging();
					this._CategoryPick = value;
					this.SendPropertyChanged("CategoryPick");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FileId", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string FileId
		{
			get
			{
				return this._FileId;
			}
			set
			{
				if ((this._FileId != value))
				{
					this.SendPropertyChanging();
					this._FileId = value;
					this.SendPropertyChanged("FileId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Chloride", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Chloride
		{
			get
			{
				return this._Chloride;
			}
			set
			{
				if ((this._Chloride != value))
				{
					this.SendPropertyChanging();
					this._Chloride = value;
					this.SendPropertyChanged("Chloride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DC", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DC
		{
			get
			{
				return this._DC;
			}
			set
			{
				if ((this._DC != value))
				{
					this.SendPropertyChanging();
					this._DC = value;
					this.SendPropertyChanged("DC");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Density", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Density
		{
			get
			{
				return this._Density;
			}
			set
			{
				if ((this._Density != value))
				{
					this.SendPropertyChanging();
					this._Density = value;
					this.SendPropertyChanged("Density");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FixedMix", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool FixedMix
		{
			get
			{
				return this._FixedMix;
			}
			set
			{
				if ((this._FixedMix != value))
				{
					this.SendPropertyChanging();
					this._FixedMix = value;
					this.SendPropertyChanged("FixedMix");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public int Type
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentProductId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ParentProductId
		{
			get
			{
				return this._ParentProductId;
			}
			set
			{
				if ((this._ParentProductId != value))
				{
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ParentProductId = value;
					this.SendPropertyChanged("ParentProductId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantProductCode", DbType="nvarchar(500)", UpdateCheck=UpdateCheck.Never)]
		public string PlantProductCode
		{
			get
			{
				return this._PlantProductCode;
			}
			set
			{
				if ((this._PlantProductCode != value))
				{
					this.SendPropertyChanging();
					this._PlantProductCode = value;
					this.SendPropertyChanged("PlantProductCode");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PlantUnitConversion", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string PlantUnitConversion
		{
			get
			{
				return this._PlantUnitConversion;
			}
			set
			{
				if ((this._PlantUnitConversion != value))
				{
					this.SendPropertyChanging();
					this._PlantUnitConversion = value;
					this.SendPropertyChanged("PlantUnitConversion");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCProduct_Product", Storage="_Products", ThisKey="Id", OtherKey="RMCProductId")]
		public EntitySet<Product> Products
		{
			get
			{
				return this._Products;
			}
			set
			{
				this._Products.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCProduct_Product1", Storage="_Products1", ThisKey="Id", OtherKey="RMCProductId")]
		public EntitySet<Product> Products1
		{
			get
			{
				return this._Products1;
			}
			set
			{
				this._Products1.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCAggregateSize_RMCProduct", Storage="_RMCAggregateSize", ThisKey="AggregateSizeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCProducts.Remove(this);
					}
					this._RMCAggregateSize.Entity = value;
					if ((value != null))
					{
						value.RMCProducts.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCAggregateType_RMCProduct", Storage="_RMCAggregateType", ThisKey="AggregateTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCProducts.Remove(this);
					}
					this._RMCAggregateType.Entity = value;
					if ((value != null))
					{
						value.RMCProducts.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCProduct", Storage="_RMCCementType", ThisKey="CementTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCProducts.Remove(this);
					}
					this._RMCCementType.Entity = value;
					if ((value != null))
					{
						value.RMCProducts.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCClass_RMCProduct", Storage="_RMCClass", ThisKey="ClassId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCProducts.Remove(this);
					}
					this._RMCClass.Entity = value;
					if ((value != null))
					{
						value.RMCProducts.Add(this);
						this._ClassId = value.Id;
					}
					else
					{
						this._ClassId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCClass");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCConcreteGrade_RMCProduct", Storage="_RMCConcreteGrade", ThisKey="ConrceteGradeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCProducts.Remove(this);
					}
					this._RMCConcreteGrade.Entity = value;
					if ((value != null))
					{
						value.RMCProducts.Add(this);
						this._ConrceteGradeId = value.Id;
					}
					else
					{
						this._ConrceteGradeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCConcreteGrade");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCMixType_RMCProduct", Storage="_RMCMixType", ThisKey="MixTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCProducts.Remove(this);
					}
					this._RMCMixType.Entity = value;
					if ((value != null))
					{
						value.RMCProducts.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCProduct", Storage="_RMCSlump", ThisKey="SlumpId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCProducts.Remove(this);
					}
					this._RMCSlump.Entity = value;
					if ((value != null))
					{
						value.RMCProducts.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCProduct", Storage="_Product", ThisKey="ParentProductId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCProducts.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.RMCProducts.Add(this);
						this._ParentProductId = value.Id;
					}
					else
					{
						this._ParentProductId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Product");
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
		
		private void attach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.RMCProduct = this;
		}
		
		private void detach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.RMCProduct = null;
		}
		
		private void attach_Products1(Product entity)
		{
			this.SendPropertyChanging();
			entity.RMCProduct1 = this;
		}
		
		private void detach_Products1(Product entity)
		{
			this.SendPropertyChanging();
			entity.RMCProduct1 = null;
		}
	}
}
#pragma warning restore 1591
