namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.EWCCode")]
	public class EWCCode : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Code;
		
		private string _Description;
		
		private string _Catagory;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private bool _PushToHandheld;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _DisposalOperationCodeId;
		
		private System.Nullable<int> _RecoveryOperationCodeId;
		
		private System.Nullable<int> _StateCode;
		
		private System.Nullable<decimal> _Conversion;
		
		private string _EAReportCode;
		
		private System.Nullable<int> _TypeOfWaste;
		
		private bool _IsEOWCode;
		
		private EntitySet<BatchTicket> _BatchTickets;
		
		private EntitySet<TradeSingleCharge> _TradeSingleCharges;
		
		private EntitySet<Product> _Products;
		
		private EntitySet<TradeContractItem> _TradeContractItems;
		
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		private EntitySet<SkipOrder> _SkipOrders;
		
		private EntitySet<Collection> _Collections;
		
		private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;
		
		private EntitySet<WeighbridgeTemplateItem> _WeighbridgeTemplateItems;
		
		private EntitySet<WasteActivity> _WasteActivities;
		
		private EntitySet<OutletPreTreatment> _OutletPreTreatments;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private EntitySet<EWCWasteStream> _EWCWasteStreams;
		
		private EntitySet<SmartWasteProduct> _SmartWasteProducts;
		
		private EntityRef<SolderiaJob> _SolderiaJobs;
		
		private EntitySet<HazOrderItem> _HazOrderItems;
		
		private EntityRef<WasteOperationCode> _WasteOperationCode;
		
		private EntityRef<WasteOperationCode> _WasteOperationCode1;

		public EWCCode()
		{
			this._BatchTickets = new EntitySet<BatchTicket>(new Action<BatchTicket>(this.attach_BatchTickets), new Action<BatchTicket>(this.detach_BatchTickets));
			this._TradeSingleCharges = new EntitySet<TradeSingleCharge>(new Action<TradeSingleCharge>(this.attach_TradeSingleCharges), new Action<TradeSingleCharge>(this.detach_TradeSingleCharges));
			this._Products = new EntitySet<Product>(new Action<Product>(this.attach_Products), new Action<Product>(this.detach_Products));
			this._TradeContractItems = new EntitySet<TradeContractItem>(new Action<TradeContractItem>(this.attach_TradeContractItems), new Action<TradeContractItem>(this.detach_TradeContractItems));
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._SkipOrders = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders), new Action<SkipOrder>(this.detach_SkipOrders));
			this._Collections = new EntitySet<Collection>(new Action<Collection>(this.attach_Collections), new Action<Collection>(this.detach_Collections));
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._WeighbridgeTemplateItems = new EntitySet<WeighbridgeTemplateItem>(new Action<WeighbridgeTemplateItem>(this.attach_WeighbridgeTemplateItems), new Action<WeighbridgeTemplateItem>(this.detach_WeighbridgeTemplateItems));
			this._WasteActivities = new EntitySet<WasteActivity>(new Action<WasteActivity>(this.attach_WasteActivities), new Action<WasteActivity>(this.detach_WasteActivities));
			this._OutletPreTreatments = new EntitySet<OutletPreTreatment>(new Action<OutletPreTreatment>(this.attach_OutletPreTreatments), new Action<OutletPreTreatment>(this.detach_OutletPreTreatments));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._EWCWasteStreams = new EntitySet<EWCWasteStream>(new Action<EWCWasteStream>(this.attach_EWCWasteStreams), new Action<EWCWasteStream>(this.detach_EWCWasteStreams));
			this._SmartWasteProducts = new EntitySet<SmartWasteProduct>(new Action<SmartWasteProduct>(this.attach_SmartWasteProducts), new Action<SmartWasteProduct>(this.detach_SmartWasteProducts));
			this._SolderiaJobs = default(EntityRef<SolderiaJob>);
			this._HazOrderItems = new EntitySet<HazOrderItem>(new Action<HazOrderItem>(this.attach_HazOrderItems), new Action<HazOrderItem>(this.detach_HazOrderItems));
			this._WasteOperationCode = default(EntityRef<WasteOperationCode>);
			this._WasteOperationCode1 = default(EntityRef<WasteOperationCode>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(10)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Catagory", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Catagory
		{
			get
			{
				return this._Catagory;
			}
			set
			{
				if ((this._Catagory != value))
				{
					this.SendPropertyChanging();
					this._Catagory = value;
					this.SendPropertyChanged("Catagory");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string LastModifiedUser
		{
			get
			{
				return this._LastModifiedUser;
			}
			set
			{
				if ((this._LastModifiedUser != value))
				{
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PushToHandheld", DbType="BIT", UpdateCheck=UpdateCheck.Never)]
		public bool PushToHandheld
		{
			get
			{
				return this._PushToHandheld;
			}
			set
			{
				if ((this._PushToHandheld != value))
				{
					this.SendPropertyChanging();
					this._PushToHandheld = value;
					this.SendPropertyChanged("PushToHandheld");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalOperationCodeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DisposalOperationCodeId
		{
			get
			{
				return this._DisposalOperationCodeId;
			}
			set
			{
				if ((this._DisposalOperationCodeId != value))
				{
					if (this._WasteOperationCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DisposalOperationCodeId = value;
					this.SendPropertyChanged("DisposalOperationCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecoveryOperationCodeId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RecoveryOperationCodeId
		{
			get
			{
				return this._RecoveryOperationCodeId;
			}
			set
			{
				if ((this._RecoveryOperationCodeId != value))
				{
					if (this._WasteOperationCode1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RecoveryOperationCodeId = value;
					this.SendPropertyChanged("RecoveryOperationCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StateCode", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StateCode
		{
			get
			{
				return this._StateCode;
			}
			set
			{
				if ((this._StateCode != value))
				{
					this.SendPropertyChanging();
					this._StateCode = value;
					this.SendPropertyChanged("StateCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Conversion", DbType="decimal", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Conversion
		{
			get
			{
				return this._Conversion;
			}
			set
			{
				if ((this._Conversion != value))
				{
					this.SendPropertyChanging();
					this._Conversion = value;
					this.SendPropertyChanged("Conversion");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EAReportCode", DbType="NVarChar(10)", UpdateCheck=UpdateCheck.Never)]
		public string EAReportCode
		{
			get
			{
				return this._EAReportCode;
			}
			set
			{
				if ((this._EAReportCode != value))
				{
					this.SendPropertyChanging();
					this._EAReportCode = value;
					this.SendPropertyChanged("EAReportCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TypeOfWaste", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TypeOfWaste
		{
			get
			{
				return this._TypeOfWaste;
			}
			set
			{
				if ((this._TypeOfWaste != value))
				{
					this.SendPropertyChanging();
					this._TypeOfWaste = value;
					this.SendPropertyChanged("TypeOfWaste");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsEOWCode", DbType="bit not null default 0", UpdateCheck=UpdateCheck.Never)]
		public bool IsEOWCode
		{
			get
			{
				return this._IsEOWCode;
			}
			set
			{
				if ((this._IsEOWCode != value))
				{
					this.SendPropertyChanging();
					this._IsEOWCode = value;
					this.SendPropertyChanged("IsEOWCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_BatchTicket", Storage="_BatchTickets", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<BatchTicket> BatchTickets
		{
			get
			{
				return this._BatchTickets;
			}
			set
			{
				this._BatchTickets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_TradeSingleCharge", Storage="_TradeSingleCharges", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<TradeSingleCharge> TradeSingleCharges
		{
			get
			{
				return this._TradeSingleCharges;
			}
			set
			{
				this._TradeSingleCharges.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_Product", Storage="_Products", ThisKey="Id", OtherKey="EWCCodeId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_TradeContractItem", Storage="_TradeContractItems", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<TradeContractItem> TradeContractItems
		{
			get
			{
				return this._TradeContractItems;
			}
			set
			{
				this._TradeContractItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this._MaterialOrderItems;
			}
			set
			{
				this._MaterialOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_SkipOrder", Storage="_SkipOrders", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<SkipOrder> SkipOrders
		{
			get
			{
				return this._SkipOrders;
			}
			set
			{
				this._SkipOrders.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_Collection", Storage="_Collections", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<Collection> Collections
		{
			get
			{
				return this._Collections;
			}
			set
			{
				this._Collections.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="EWCCodeId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_WeighbridgeTemplateItem", Storage="_WeighbridgeTemplateItems", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<WeighbridgeTemplateItem> WeighbridgeTemplateItems
		{
			get
			{
				return this._WeighbridgeTemplateItems;
			}
			set
			{
				this._WeighbridgeTemplateItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_WasteActivity", Storage="_WasteActivities", ThisKey="Id", OtherKey="EwcCodeId")]
		public EntitySet<WasteActivity> WasteActivities
		{
			get
			{
				return this._WasteActivities;
			}
			set
			{
				this._WasteActivities.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_OutletPreTreatment", Storage="_OutletPreTreatments", ThisKey="Id", OtherKey="EwcCodeId")]
		public EntitySet<OutletPreTreatment> OutletPreTreatments
		{
			get
			{
				return this._OutletPreTreatments;
			}
			set
			{
				this._OutletPreTreatments.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<RMCOrderItem> RMCOrderItems
		{
			get
			{
				return this._RMCOrderItems;
			}
			set
			{
				this._RMCOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="EWCCodeId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_EWCWasteStream", Storage="_EWCWasteStreams", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<EWCWasteStream> EWCWasteStreams
		{
			get
			{
				return this._EWCWasteStreams;
			}
			set
			{
				this._EWCWasteStreams.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_SmartWasteProduct", Storage="_SmartWasteProducts", ThisKey="Id", OtherKey="EWCCodeId")]
		public EntitySet<SmartWasteProduct> SmartWasteProducts
		{
			get
			{
				return this._SmartWasteProducts;
			}
			set
			{
				this._SmartWasteProducts.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_SolderiaJob", Storage="_SolderiaJobs", ThisKey="Id", OtherKey="EWCCodeId", IsUnique=true, IsForeignKey=false)]
		public SolderiaJob SolderiaJob
		{
			get
			{
				return this._SolderiaJobs.Entity;
			}
			set
			{
				SolderiaJob previousValue = this._SolderiaJobs.Entity;
				if (((previousValue != value) 
							|| (this._SolderiaJobs.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SolderiaJobs.Entity = null;
						previousValue.EWCCode = null;
					}
					this._SolderiaJobs.Entity = value;
					if ((value != null))
					{
						value.EWCCode = this;
					}
					this.SendPropertyChanged("SolderiaJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_HazOrderItem", Storage="_HazOrderItems", ThisKey="Id", OtherKey="EWCId")]
		public EntitySet<HazOrderItem> HazOrderItems
		{
			get
			{
				return this._HazOrderItems;
			}
			set
			{
				this._HazOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WasteOperationCode_EWCCode", Storage="_WasteOperationCode", ThisKey="DisposalOperationCodeId", OtherKey="Id", IsForeignKey=true)]
		public WasteOperationCode WasteOperationCode
		{
			get
			{
				return this._WasteOperationCode.Entity;
			}
			set
			{
				WasteOperationCode previousValue = this._WasteOperationCode.Entity;
				if (((previousValue != value) 
							|| (this._WasteOperationCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WasteOperationCode.Entity = null;
						previousValue.EWCCodes.Remove(this);
					}
					this._WasteOperationCode.Entity = value;
					if ((value != null))
					{
						value.EWCCodes.Add(this);
						this._DisposalOperationCodeId = value.Id;
					}
					else
					{
						this._DisposalOperationCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("WasteOperationCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WasteOperationCode_EWCCode1", Storage="_WasteOperationCode1", ThisKey="RecoveryOperationCodeId", OtherKey="Id", IsForeignKey=true)]
		public WasteOperationCode WasteOperationCode1
		{
			get
			{
				return this._WasteOperationCode1.Entity;
			}
			set
			{
				WasteOperationCode previousValue = this._WasteOperationCode1.Entity;
				if (((previousValue != value) 
							|| (this._WasteOperationCode1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WasteOperationCode1.Entity = null;
						previousValue.EWCCodes1.Remove(this);
					}
					this._WasteOperationCode1.Entity = value;
					if ((value != null))
					{
						value.EWCCodes1.Add(this);
						this._RecoveryOperationCodeId = value.Id;
					}
					else
					{
						this._RecoveryOperationCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("WasteOperationCode1");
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

		private void attach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_BatchTickets(BatchTicket entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_TradeSingleCharges(TradeSingleCharge entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_Products(Product entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_Collections(Collection entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_WasteActivities(WasteActivity entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_WasteActivities(WasteActivity entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_OutletPreTreatments(OutletPreTreatment entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_OutletPreTreatments(OutletPreTreatment entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_EWCWasteStreams(EWCWasteStream entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_EWCWasteStreams(EWCWasteStream entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_SmartWasteProducts(SmartWasteProduct entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_SmartWasteProducts(SmartWasteProduct entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
		
		private void attach_HazOrderItems(HazOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = this;
		}
		
		private void detach_HazOrderItems(HazOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.EWCCode = null;
		}
	}
}
