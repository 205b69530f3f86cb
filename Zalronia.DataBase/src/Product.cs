/*
 * Maps a row of dbo.Product, with dozens of scalar columns, a set of nullable foreign keys each
 * paired with an EntityRef, and many EntitySet collections of rows that point back at a product.
 * Scalar setters compare, notify changing, store and then notify changed. Key setters refuse to
 * run once their entity side holds a value. The entity setters update the related object's
 * collection where one is maintained and copy its Id into the key. Collections are wired in the
 * constructor to handlers that set or clear each child's reference to this product. RMCProductId
 * is shared by two associations, so both write the same field.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Product")]
	public partial class Product : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single argument object serves every PropertyChanging raise on this class, so its empty
		/// property name tells listeners only that some field is about to change, not which.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Children in RMCJobItem whose ProductId equals this Id; the set is created in the
		/// constructor with its attach and detach handlers.
		/// </summary>
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		/// <summary>
		/// Key column for the Outlet reference held in _Outlet; the Outlet setter keeps the two
		/// equal.
		/// </summary>
		private System.Nullable<int> _DefaultOutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// ProductCharge rows whose ParentProductId is this Id; attaching one sets its Product
		/// reference.
		/// </summary>
		private EntitySet<ProductCharge> _ProductCharges;
		
		/// <summary>
		/// A second ProductCharge collection matched on ChargeProductId, whose handlers set
		/// Product1. One charge row can sit in one product's ProductCharges and another product's
		/// ProductCharges1.
		/// </summary>
		private EntitySet<ProductCharge> _ProductCharges1;
		
		private EntitySet<RMCOrderItemItem> _RMCOrderItemItems;
		
		private EntitySet<QuoteItem> _QuoteItems;
		
		/// <summary>
		/// ProductEstimatedWeight rows matched on ProductId; the next field matches the same type
		/// on WasteTypeId and its handlers set Product1.
		/// </summary>
		private EntitySet<ProductEstimatedWeight> _ProductEstimatedWeights;
		
		private EntitySet<ProductEstimatedWeight> _ProductEstimatedWeights1;
		
		private EntitySet<MaterialJobItem> _MaterialJobItems;
		
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		/// <summary>
		/// Key column for _EWCCode; the EWCCodeId setter refuses changes once that reference is
		/// loaded or assigned.
		/// </summary>
		private System.Nullable<int> _EWCCodeId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private EntityRef<VehicleType> _VehicleType;
		
		/// <summary>
		/// One column backs two references, _RMCProduct and _RMCProduct1, so whichever of those
		/// entity setters runs last decides the stored key.
		/// </summary>
		private System.Nullable<int> _RMCProductId;
		
		private EntityRef<RMCProduct> _RMCProduct;
		
		private EntityRef<RMCProduct> _RMCProduct1;
		
		/// <summary>
		/// RMCProduct rows whose ParentProductId is this Id, a separate link from the RMCProductId
		/// key above.
		/// </summary>
		private EntitySet<RMCProduct> _RMCProducts;
		
		private EntitySet<WeighbridgeTemplateItem> _WeighbridgeTemplateItems;
		
		private EntitySet<Price> _Prices;
		
		/// <summary>
		/// Two ContainerWeightAlert collections: this one matches ProductId and sets the alert's
		/// Product, while _ContainerWeightAlerts1 matches WasteTypeId and sets its WasteType.
		/// </summary>
		private EntitySet<ContainerWeightAlert> _ContainerWeightAlerts;
		
		private EntitySet<ContainerWeightAlert> _ContainerWeightAlerts1;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		/// <summary>
		/// RoundTemplate rows whose DefaultTipWasteTypeId equals this Id; their handlers still set
		/// the template's Product reference.
		/// </summary>
		private EntitySet<RoundTemplate> _RoundTemplates;
		
		/// <summary>
		/// Key behind _Round; unlike the other keys, its entity setter updates no collection on the
		/// other side.
		/// </summary>
		private System.Nullable<int> _RoundId;
		
		private EntityRef<Round> _Round;
		
		/// <summary>
		/// Key behind _ActivityCode, which is declared further down next to _VATCode.
		/// </summary>
		private System.Nullable<int> _ActivityCodeId;
		
		private bool _Aggregate;
		
		private bool _BulkyItem;
		
		private string _Code;
		
		private bool _Container;
		
		private System.Nullable<decimal> _Conversion;
		
		private System.Nullable<System.DateTime> _Created;
		
		private bool _Deleted;
		
		private string _Description;
		
		private System.Nullable<decimal> _EnergyRecoveredPercentage;
		
		private bool _EnergyRecovery;
		
		private bool _ExtraItem;
		
		/// <summary>
		/// Nullable decimal stored with two decimal places; null and 0 are distinct states.
		/// </summary>
		private System.Nullable<decimal> _HandheldPriceUpdatePercenatge;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private string _NominalAccountCode;
		
		private bool _NonFerrous;
		
		private bool _ProductComponent;
		
		private System.Nullable<int> _ProductTypeId;
		
		/// <summary>
		/// Nullable bool, so null, true and false are three separate stored states, unlike the Bit
		/// NOT NULL flags around it.
		/// </summary>
		private System.Nullable<bool> _Recycled;
		
		private System.Nullable<decimal> _RecycledPercentage;
		
		private bool _StockControl;
		
		/// <summary>
		/// Plain nullable int with no paired EntityRef, so its setter has no guard and nothing in
		/// this class resolves the id to a product.
		/// </summary>
		private System.Nullable<int> _StockFallThroughProductId;
		
		private System.Nullable<int> _VATCodeId;
		
		private System.Nullable<decimal> _Volume;
		
		private bool _WasteType;
		
		/// <summary>
		/// References for ActivityCode and VATCode; their setters only copy ids and do not add this
		/// product to any collection on the other side.
		/// </summary>
		private EntityRef<ActivityCode> _ActivityCode;
		
		private EntityRef<VATCode> _VATCode;
		
		private string _ABPCategory;
		
		private bool _AppendNotesToOrders;
		
		private bool _AutoQuote;
		
		private System.Nullable<decimal> _CancelCharge;
		
		private System.Nullable<int> _Capacity;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Plain nullable int with no association, so its setter only compares, notifies and
		/// stores.
		/// </summary>
		private System.Nullable<int> _DefaultBayId;
		
		private bool _ExcludeFromWasteReport;
		
		private string _ExternalRef3;
		
		private string _ExtraDescription;
		
		private bool _Hazardous;
		
		private bool _IncluOfTax;
		
		private bool _IsAdditionalWeighbridge;
		
		private string _MapColour;
		
		private bool _MaterialInboundSwitchType;
		
		private System.Nullable<decimal> _MaxPrice;
		
		private System.Nullable<decimal> _MobileSignatureIfCollectedGreaterThanQty;
		
		private System.Nullable<decimal> _MoisturePercent;
		
		private System.Nullable<decimal> _Multiplier;
		
		private string _NominalCostCentreCode;
		
		private string _Notes;
		
		private string _NotesPrivate;
		
		private System.Nullable<int> _Order;
		
		/// <summary>
		/// Binary column held as an array; the setter compares array references, so editing bytes
		/// inside the current array raises no change notice.
		/// </summary>
		private byte[] _PortalImage;
		
		private string _PortalOrder;
		
		private string _PortalProductDescription;
		
		private bool _PushToHandheld;
		
		private System.Nullable<int> _QuoteOrder;
		
		private string _RepGroup;
		
		private System.Nullable<bool> _RequiresContainerNo;
		
		private System.Nullable<int> _SmartWasteWasteManagementRoute;
		
		private bool _SpreaderRequired;
		
		private System.Nullable<int> _TaxCodeId;
		
		private System.Nullable<int> _TypeOfWaste;
		
		private EntitySet<OutletProduct> _OutletProducts;
		
		private EntitySet<ProductComponent> _ProductComponents;
		
		private EntitySet<SmartWasteProductMapping> _SmartWasteProductMappings;
		
		/// <summary>
		/// References for ProductType and TaxCode, both updated on this side only, like
		/// _ActivityCode.
		/// </summary>
		private EntityRef<ProductType> _ProductType;
		
		private EntityRef<TaxCode> _TaxCode;
		
		private bool _LinkWeighbridgeQuantity;
		
		private System.Nullable<decimal> _StockLower;
		
		private bool _SingleInvoiceType;
		
		private System.Nullable<decimal> _EstWeight;
		
		private bool _ExcludeHaulageCalculations;
		
		private bool _InvoiceIncludeOverride;
		
		private string _OpsDriverSheetColour;
		
		private System.Nullable<decimal> _WeighbridgeNetWeightWarningLevel;
		
		/// <summary>
		/// Builds every collection with its attach and detach handlers and leaves every EntityRef
		/// in its default, empty state. A new product can therefore have its key columns written
		/// directly until a reference is loaded or assigned.
		/// </summary>
		public Product()
		{
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._Outlet = default(EntityRef<Outlet>);
			this._ProductCharges = new EntitySet<ProductCharge>(new Action<ProductCharge>(this.attach_ProductCharges), new Action<ProductCharge>(this.detach_ProductCharges));
			this._ProductCharges1 = new EntitySet<ProductCharge>(new Action<ProductCharge>(this.attach_ProductCharges1), new Action<ProductCharge>(this.detach_ProductCharges1));
			this._RMCOrderItemItems = new EntitySet<RMCOrderItemItem>(new Action<RMCOrderItemItem>(this.attach_RMCOrderItemItems), new Action<RMCOrderItemItem>(this.detach_RMCOrderItemItems));
			this._QuoteItems = new EntitySet<QuoteItem>(new Action<QuoteItem>(this.attach_QuoteItems), new Action<QuoteItem>(this.detach_QuoteItems));
			this._ProductEstimatedWeights = new EntitySet<ProductEstimatedWeight>(new Action<ProductEstimatedWeight>(this.attach_ProductEstimatedWeights), new Action<ProductEstimatedWeight>(this.detach_ProductEstimatedWeights));
			this._ProductEstimatedWeights1 = new EntitySet<ProductEstimatedWeight>(new Action<ProductEstimatedWeight>(this.attach_ProductEstimatedWeights1), new Action<ProductEstimatedWeight>(this.detach_ProductEstimatedWeights1));
			this._MaterialJobItems = new EntitySet<MaterialJobItem>(new Action<MaterialJobItem>(this.attach_MaterialJobItems), new Action<MaterialJobItem>(this.detach_MaterialJobItems));
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._EWCCode = default(EntityRef<EWCCode>);
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._VehicleType = default(EntityRef<VehicleType>);
			// Both references start empty; giving either one a value later blocks direct writes to
			// RMCProductId.
			this._RMCProduct = default(EntityRef<RMCProduct>);
			this._RMCProduct1 = default(EntityRef<RMCProduct>);
			this._RMCProducts = new EntitySet<RMCProduct>(new Action<RMCProduct>(this.attach_RMCProducts), new Action<RMCProduct>(this.detach_RMCProducts));
			this._WeighbridgeTemplateItems = new EntitySet<WeighbridgeTemplateItem>(new Action<WeighbridgeTemplateItem>(this.attach_WeighbridgeTemplateItems), new Action<WeighbridgeTemplateItem>(this.detach_WeighbridgeTemplateItems));
			this._Prices = new EntitySet<Price>(new Action<Price>(this.attach_Prices), new Action<Price>(this.detach_Prices));
			this._ContainerWeightAlerts = new EntitySet<ContainerWeightAlert>(new Action<ContainerWeightAlert>(this.attach_ContainerWeightAlerts), new Action<ContainerWeightAlert>(this.detach_ContainerWeightAlerts));
			this._ContainerWeightAlerts1 = new EntitySet<ContainerWeightAlert>(new Action<ContainerWeightAlert>(this.attach_ContainerWeightAlerts1), new Action<ContainerWeightAlert>(this.detach_ContainerWeightAlerts1));
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Location = default(EntityRef<Location>);
			this._RoundTemplates = new EntitySet<RoundTemplate>(new Action<RoundTemplate>(this.attach_RoundTemplates), new Action<RoundTemplate>(this.detach_RoundTemplates));
			this._Round = default(EntityRef<Round>);
			this._ActivityCode = default(EntityRef<ActivityCode>);
			this._VATCode = default(EntityRef<VATCode>);
			this._OutletProducts = new EntitySet<OutletProduct>(new Action<OutletProduct>(this.attach_OutletProducts), new Action<OutletProduct>(this.detach_OutletProducts));
			this._ProductComponents = new EntitySet<ProductComponent>(new Action<ProductComponent>(this.attach_ProductComponents), new Action<ProductComponent>(this.detach_ProductComponents));
			this._SmartWasteProductMappings = new EntitySet<SmartWasteProductMapping>(new Action<SmartWasteProductMapping>(this.attach_SmartWasteProductMappings), new Action<SmartWasteProductMapping>(this.detach_SmartWasteProductMappings));
			this._ProductType = default(EntityRef<ProductType>);
			this._TaxCode = default(EntityRef<TaxCode>);
		}
		
		/// <summary>
		/// Identity key assigned by the database: a new product holds 0 until SubmitChanges inserts
		/// it and AutoSync.OnInsert copies the generated value back. Every collection here whose
		/// ThisKey is Id matches children against this value.
		/// </summary>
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
		
		/// <summary>
		/// Key for the Outlet reference; the column name differs from the reference name, so
		/// setting Outlet is what changes this column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultOutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DefaultOutletId
		{
			get
			{
				return this._DefaultOutletId;
			}
			set
			{
				if ((this._DefaultOutletId != value))
				{
					// Example: after Outlet has been loaded or assigned, writing DefaultOutletId =
					// 3 throws ForeignKeyReferenceAlreadyHasValueException, and the change has to
					// go through Outlet instead.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DefaultOutletId = value;
					this.SendPropertyChanged("DefaultOutletId");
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
					// Guard on the EWCCode side; assigning the value already held passes the outer
					// test only when it differs, so an equal write never reaches the throw.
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
		
		/// <summary>
		/// Shared key for both RMCProduct and RMCProduct1, which the two association attributes map
		/// to this one column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RMCProductId
		{
			get
			{
				return this._RMCProductId;
			}
			set
			{
				if ((this._RMCProductId != value))
				{
					// Either reference holding a value blocks the write; the second check runs
					// only when the first one passes.
					if (this._RMCProduct.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					if (this._RMCProduct1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCProductId = value;
					this.SendPropertyChanged("RMCProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				if ((this._UnitOfSaleId != value))
				{
					// Same guard: a direct write is allowed only while _UnitOfSale has not been
					// loaded or assigned.
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> LocationId
		{
			get
			{
				return this._LocationId;
			}
			set
			{
				if ((this._LocationId != value))
				{
					// Location guard; after Location is set, LocationId follows it and cannot be
					// written on its own.
					if (this._Location.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._LocationId = value;
					this.SendPropertyChanged("LocationId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundId
		{
			get
			{
				return this._RoundId;
			}
			set
			{
				if ((this._RoundId != value))
				{
					// Guarded like the other keys, even though the Round setter below does not
					// test HasLoadedOrAssignedValue.
					if (this._Round.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RoundId = value;
					this.SendPropertyChanged("RoundId");
				}
			}
		}
		
		/// <summary>
		/// Children matched on RMCJobItem.ProductId; attach_RMCJobItems and detach_RMCJobItems keep
		/// each child's Product reference in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="ProductId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				// Assign swaps the contents, not the set object, so removed children pass through
				// the detach handler and new ones through the attach handler.
				this._RMCJobItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Entity side of DefaultOutletId; the matching collection on Outlet is Products.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_Product", Storage="_Outlet", ThisKey="DefaultOutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Proceeds when the outlet differs, or when the reference has never been loaded or
				// assigned. In the second case, Outlet = null on a fresh product still records an
				// assignment and writes a null key.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If removal calls back into this
						// setter, that call sees null already stored with the reference assigned
						// and returns without recursing.
						this._Outlet.Entity = null;
						previousValue.Products.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// The new outlet is stored before Add, so a callback that assigns Outlet =
						// this changes nothing. The key then follows: an Outlet with Id 9 leaves
						// DefaultOutletId at 9.
						value.Products.Add(this);
						this._DefaultOutletId = value.Id;
					}
					else
					{
						// A null outlet becomes a NULL DefaultOutletId on save.
						this._DefaultOutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Charges where this product is the parent, matched on ParentProductId; the attach handler
		/// sets the charge's Product.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductCharge", Storage="_ProductCharges", ThisKey="Id", OtherKey="ParentProductId")]
		public EntitySet<ProductCharge> ProductCharges
		{
			get
			{
				return this._ProductCharges;
			}
			set
			{
				this._ProductCharges.Assign(value);
			}
		}
		
		/// <summary>
		/// Charges matched on ChargeProductId; the attach handler sets Product1, not Product.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductCharge1", Storage="_ProductCharges1", ThisKey="Id", OtherKey="ChargeProductId")]
		public EntitySet<ProductCharge> ProductCharges1
		{
			get
			{
				return this._ProductCharges1;
			}
			set
			{
				this._ProductCharges1.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCOrderItemItem", Storage="_RMCOrderItemItems", ThisKey="Id", OtherKey="ProductId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_QuoteItem", Storage="_QuoteItems", ThisKey="Id", OtherKey="ProductId")]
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
		
		/// <summary>
		/// Estimated weights matched on ProductId, linked back through Product.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductEstimatedWeight", Storage="_ProductEstimatedWeights", ThisKey="Id", OtherKey="ProductId")]
		public EntitySet<ProductEstimatedWeight> ProductEstimatedWeights
		{
			get
			{
				return this._ProductEstimatedWeights;
			}
			set
			{
				this._ProductEstimatedWeights.Assign(value);
			}
		}
		
		/// <summary>
		/// Estimated weights matched on WasteTypeId, linked back through Product1.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductEstimatedWeight1", Storage="_ProductEstimatedWeights1", ThisKey="Id", OtherKey="WasteTypeId")]
		public EntitySet<ProductEstimatedWeight> ProductEstimatedWeights1
		{
			get
			{
				return this._ProductEstimatedWeights1;
			}
			set
			{
				this._ProductEstimatedWeights1.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_MaterialJobItem", Storage="_MaterialJobItems", ThisKey="Id", OtherKey="ProductId")]
		public EntitySet<MaterialJobItem> MaterialJobItems
		{
			get
			{
				return this._MaterialJobItems;
			}
			set
			{
				this._MaterialJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="ProductId")]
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
		
		/// <summary>
		/// Entity side of EWCCodeId; moves this product between EWCCode.Products collections and
		/// copies the code's Id into the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_Product", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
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
						// Cleared before Remove, as in Outlet, so a re-entrant call during removal
						// finds nothing to change.
						previousValue.Products.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.Products.Add(this);
						this._EWCCodeId = value.Id;
					}
					else
					{
						this._EWCCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="ProductId")]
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
		
		/// <summary>
		/// Entity side of VehicleTypeId; the collection kept in step is VehicleType.Products.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_Product", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Products.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						value.Products.Add(this);
						this._VehicleTypeId = value.Id;
					}
					else
					{
						this._VehicleTypeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("VehicleType");
				}
			}
		}
		
		/// <summary>
		/// Writes the shared RMCProductId and keeps RMCProduct.Products in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCProduct_Product", Storage="_RMCProduct", ThisKey="RMCProductId", OtherKey="Id", IsForeignKey=true)]
		public RMCProduct RMCProduct
		{
			get
			{
				return this._RMCProduct.Entity;
			}
			set
			{
				RMCProduct previousValue = this._RMCProduct.Entity;
				if (((previousValue != value) 
							|| (this._RMCProduct.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCProduct.Entity = null;
						previousValue.Products.Remove(this);
					}
					this._RMCProduct.Entity = value;
					if ((value != null))
					{
						value.Products.Add(this);
						this._RMCProductId = value.Id;
					}
					else
					{
						this._RMCProductId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RMCProduct");
				}
			}
		}
		
		/// <summary>
		/// Keeps Products1 on the RMCProduct side in step, yet writes the same RMCProductId as
		/// RMCProduct. For example, setting RMCProduct to an entity with Id 2 and then RMCProduct1
		/// to one with Id 4 leaves the column at 4, while RMCProduct still returns the first
		/// entity.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCProduct_Product1", Storage="_RMCProduct1", ThisKey="RMCProductId", OtherKey="Id", IsForeignKey=true)]
		public RMCProduct RMCProduct1
		{
			get
			{
				return this._RMCProduct1.Entity;
			}
			set
			{
				RMCProduct previousValue = this._RMCProduct1.Entity;
				if (((previousValue != value) 
							|| (this._RMCProduct1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCProduct1.Entity = null;
						// Removal uses Products1, the collection that pairs with this reference,
						// not Products.
						previousValue.Products1.Remove(this);
					}
					this._RMCProduct1.Entity = value;
					if ((value != null))
					{
						value.Products1.Add(this);
						this._RMCProductId = value.Id;
					}
					else
					{
						this._RMCProductId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RMCProduct1");
				}
			}
		}
		
		/// <summary>
		/// RMCProduct rows whose ParentProductId equals this Id; attaching one sets its Product
		/// reference, which is unrelated to RMCProductId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCProduct", Storage="_RMCProducts", ThisKey="Id", OtherKey="ParentProductId")]
		public EntitySet<RMCProduct> RMCProducts
		{
			get
			{
				return this._RMCProducts;
			}
			set
			{
				this._RMCProducts.Assign(value);
			}
		}
		
		/// <summary>
		/// Template items matched on ProductId, each pointed back here by
		/// attach_WeighbridgeTemplateItems.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_WeighbridgeTemplateItem", Storage="_WeighbridgeTemplateItems", ThisKey="Id", OtherKey="ProductId")]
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
		
		/// <summary>
		/// Price rows matched on ProductId; the same Price type is also collected under PriceGroup
		/// through PriceGroupId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_Price", Storage="_Prices", ThisKey="Id", OtherKey="ProductId")]
		public EntitySet<Price> Prices
		{
			get
			{
				return this._Prices;
			}
			set
			{
				this._Prices.Assign(value);
			}
		}
		
		/// <summary>
		/// Alerts whose ProductId equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ContainerWeightAlert", Storage="_ContainerWeightAlerts", ThisKey="Id", OtherKey="ProductId")]
		public EntitySet<ContainerWeightAlert> ContainerWeightAlerts
		{
			get
			{
				return this._ContainerWeightAlerts;
			}
			set
			{
				this._ContainerWeightAlerts.Assign(value);
			}
		}
		
		/// <summary>
		/// Alerts matched on WasteTypeId; their handlers set the alert's WasteType, not its
		/// Product.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ContainerWeightAlert1", Storage="_ContainerWeightAlerts1", ThisKey="Id", OtherKey="WasteTypeId")]
		public EntitySet<ContainerWeightAlert> ContainerWeightAlerts1
		{
			get
			{
				return this._ContainerWeightAlerts1;
			}
			set
			{
				this._ContainerWeightAlerts1.Assign(value);
			}
		}
		
		/// <summary>
		/// Entity side of UnitOfSaleId, keeping UnitOfSale.Products in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_Product", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Products.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.Products.Add(this);
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						this._UnitOfSaleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		/// <summary>
		/// Entity side of LocationId, keeping Location.Products in step with the same clear,
		/// remove, store, add order.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_Product", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Products.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.Products.Add(this);
						this._LocationId = value.Id;
					}
					else
					{
						this._LocationId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Location");
				}
			}
		}
		
		/// <summary>
		/// Templates whose DefaultTipWasteTypeId is this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RoundTemplate", Storage="_RoundTemplates", ThisKey="Id", OtherKey="DefaultTipWasteTypeId")]
		public EntitySet<RoundTemplate> RoundTemplates
		{
			get
			{
				return this._RoundTemplates;
			}
			set
			{
				this._RoundTemplates.Assign(value);
			}
		}
		
		/// <summary>
		/// Entity side of RoundId, with no collection maintained on Round.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Round_Product", Storage="_Round", ThisKey="RoundId", OtherKey="Id", IsForeignKey=true)]
		public Round Round
		{
			get
			{
				return this._Round.Entity;
			}
			set
			{
				// Only identity is compared, so assigning the Round already held, or null to an
				// empty reference, does nothing; no Remove or Add runs on any Round collection.
				if ((this._Round.Entity != value))
				{
					this.SendPropertyChanging();
					this._Round.Entity = value;
					if ((value != null))
					{
						// Example: a Round with Id 11 sets RoundId to 11.
						this._RoundId = value.Id;
					}
					else
					{
						this._RoundId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Round");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ActivityCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ActivityCodeId
		{
			get
			{
				return this._ActivityCodeId;
			}
			set
			{
				if ((this._ActivityCodeId != value))
				{
					// ActivityCode guard: the key can change directly only while that reference is
					// unset.
					if (this._ActivityCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ActivityCodeId = value;
					this.SendPropertyChanged("ActivityCodeId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag; a new product starts at false, the default for bool.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Aggregate", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Aggregate
		{
			get
			{
				return this._Aggregate;
			}
			set
			{
				if ((this._Aggregate != value))
				{
					this.SendPropertyChanging();
					this._Aggregate = value;
					this.SendPropertyChanged("Aggregate");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BulkyItem", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool BulkyItem
		{
			get
			{
				return this._BulkyItem;
			}
			set
			{
				if ((this._BulkyItem != value))
				{
					this.SendPropertyChanging();
					this._BulkyItem = value;
					this.SendPropertyChanged("BulkyItem");
				}
			}
		}
		
		/// <summary>
		/// String != compares by value, so assigning an equal string raises no notifications.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Container", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Container
		{
			get
			{
				return this._Container;
			}
			set
			{
				if ((this._Container != value))
				{
					this.SendPropertyChanging();
					this._Container = value;
					this.SendPropertyChanged("Container");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2), so two decimal places are stored; null means no conversion value is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Conversion", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Bit NOT NULL column holding true or false.
		/// </summary>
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnergyRecoveredPercentage", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> EnergyRecoveredPercentage
		{
			get
			{
				return this._EnergyRecoveredPercentage;
			}
			set
			{
				if ((this._EnergyRecoveredPercentage != value))
				{
					this.SendPropertyChanging();
					this._EnergyRecoveredPercentage = value;
					this.SendPropertyChanged("EnergyRecoveredPercentage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnergyRecovery", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool EnergyRecovery
		{
			get
			{
				return this._EnergyRecovery;
			}
			set
			{
				if ((this._EnergyRecovery != value))
				{
					this.SendPropertyChanging();
					this._EnergyRecovery = value;
					this.SendPropertyChanged("EnergyRecovery");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraItem", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ExtraItem
		{
			get
			{
				return this._ExtraItem;
			}
			set
			{
				if ((this._ExtraItem != value))
				{
					this.SendPropertyChanging();
					this._ExtraItem = value;
					this.SendPropertyChanged("ExtraItem");
				}
			}
		}
		
		/// <summary>
		/// Name kept as declared; the string passed to SendPropertyChanged matches it exactly,
		/// which listeners that look up properties by name rely on.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HandheldPriceUpdatePercenatge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HandheldPriceUpdatePercenatge
		{
			get
			{
				return this._HandheldPriceUpdatePercenatge;
			}
			set
			{
				if ((this._HandheldPriceUpdatePercenatge != value))
				{
					this.SendPropertyChanging();
					this._HandheldPriceUpdatePercenatge = value;
					this.SendPropertyChanged("HandheldPriceUpdatePercenatge");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedUser", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalAccountCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NominalAccountCode
		{
			get
			{
				return this._NominalAccountCode;
			}
			set
			{
				if ((this._NominalAccountCode != value))
				{
					this.SendPropertyChanging();
					this._NominalAccountCode = value;
					this.SendPropertyChanged("NominalAccountCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NonFerrous", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool NonFerrous
		{
			get
			{
				return this._NonFerrous;
			}
			set
			{
				if ((this._NonFerrous != value))
				{
					this.SendPropertyChanging();
					this._NonFerrous = value;
					this.SendPropertyChanged("NonFerrous");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductComponent", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ProductComponent
		{
			get
			{
				return this._ProductComponent;
			}
			set
			{
				if ((this._ProductComponent != value))
				{
					this.SendPropertyChanging();
					this._ProductComponent = value;
					this.SendPropertyChanged("ProductComponent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductTypeId
		{
			get
			{
				return this._ProductTypeId;
			}
			set
			{
				if ((this._ProductTypeId != value))
				{
					// ProductType guard; once ProductType is loaded or assigned, change the key
					// through that property.
					if (this._ProductType.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductTypeId = value;
					this.SendPropertyChanged("ProductTypeId");
				}
			}
		}
		
		/// <summary>
		/// Nullable Bit column: null, true and false are all storable.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Recycled", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Recycled
		{
			get
			{
				return this._Recycled;
			}
			set
			{
				if ((this._Recycled != value))
				{
					this.SendPropertyChanging();
					this._Recycled = value;
					this.SendPropertyChanged("Recycled");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecycledPercentage", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> RecycledPercentage
		{
			get
			{
				return this._RecycledPercentage;
			}
			set
			{
				if ((this._RecycledPercentage != value))
				{
					this.SendPropertyChanging();
					this._RecycledPercentage = value;
					this.SendPropertyChanged("RecycledPercentage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockControl", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool StockControl
		{
			get
			{
				return this._StockControl;
			}
			set
			{
				if ((this._StockControl != value))
				{
					this.SendPropertyChanging();
					this._StockControl = value;
					this.SendPropertyChanged("StockControl");
				}
			}
		}
		
		/// <summary>
		/// No paired reference and no guard, so any id, including one that matches no product, is
		/// stored as given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockFallThroughProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StockFallThroughProductId
		{
			get
			{
				return this._StockFallThroughProductId;
			}
			set
			{
				if ((this._StockFallThroughProductId != value))
				{
					this.SendPropertyChanging();
					this._StockFallThroughProductId = value;
					this.SendPropertyChanged("StockFallThroughProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VATCodeId
		{
			get
			{
				return this._VATCodeId;
			}
			set
			{
				if ((this._VATCodeId != value))
				{
					// VATCode guard, mirroring the other keys.
					if (this._VATCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VATCodeId = value;
					this.SendPropertyChanged("VATCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Volume", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Volume
		{
			get
			{
				return this._Volume;
			}
			set
			{
				if ((this._Volume != value))
				{
					this.SendPropertyChanging();
					this._Volume = value;
					this.SendPropertyChanged("Volume");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteType", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool WasteType
		{
			get
			{
				return this._WasteType;
			}
			set
			{
				if ((this._WasteType != value))
				{
					this.SendPropertyChanging();
					this._WasteType = value;
					this.SendPropertyChanged("WasteType");
				}
			}
		}
		
		/// <summary>
		/// Entity side of ActivityCodeId; unlike Outlet, it touches no collection on ActivityCode.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ActivityCode_Product", Storage="_ActivityCode", ThisKey="ActivityCodeId", OtherKey="Id", IsForeignKey=true)]
		public ActivityCode ActivityCode
		{
			get
			{
				return this._ActivityCode.Entity;
			}
			set
			{
				ActivityCode previousValue = this._ActivityCode.Entity;
				// Runs for a different entity or a never-loaded reference, matching the test used
				// by the other references.
				if (((previousValue != value) 
							|| (this._ActivityCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ActivityCode.Entity = null;
					}
					this._ActivityCode.Entity = value;
					if ((value != null))
					{
						// Example: an ActivityCode with Id 6 sets ActivityCodeId to 6; a null
						// value sets the key to null.
						this._ActivityCodeId = value.Id;
					}
					else
					{
						this._ActivityCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("ActivityCode");
				}
			}
		}
		
		/// <summary>
		/// Entity side of VATCodeId, updating this side only.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_Product", Storage="_VATCode", ThisKey="VATCodeId", OtherKey="Id", IsForeignKey=true)]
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
					}
					this._VATCode.Entity = value;
					if ((value != null))
					{
						// Copies the VAT code's Id into VATCodeId at the moment of assignment.
						this._VATCodeId = value.Id;
					}
					else
					{
						this._VATCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("VATCode");
				}
			}
		}
		
		/// <summary>
		/// NVarChar(MAX) text column; null and empty string are distinct values here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ABPCategory", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ABPCategory
		{
			get
			{
				return this._ABPCategory;
			}
			set
			{
				if ((this._ABPCategory != value))
				{
					this.SendPropertyChanging();
					this._ABPCategory = value;
					this.SendPropertyChanged("ABPCategory");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AppendNotesToOrders", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AppendNotesToOrders
		{
			get
			{
				return this._AppendNotesToOrders;
			}
			set
			{
				if ((this._AppendNotesToOrders != value))
				{
					this.SendPropertyChanging();
					this._AppendNotesToOrders = value;
					this.SendPropertyChanged("AppendNotesToOrders");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AutoQuote", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool AutoQuote
		{
			get
			{
				return this._AutoQuote;
			}
			set
			{
				if ((this._AutoQuote != value))
				{
					this.SendPropertyChanging();
					this._AutoQuote = value;
					this.SendPropertyChanged("AutoQuote");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) charge; null is kept apart from 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CancelCharge", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CancelCharge
		{
			get
			{
				return this._CancelCharge;
			}
			set
			{
				if ((this._CancelCharge != value))
				{
					this.SendPropertyChanging();
					this._CancelCharge = value;
					this.SendPropertyChanged("CancelCharge");
				}
			}
		}
		
		/// <summary>
		/// Nullable int column with no guard.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Capacity", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Capacity
		{
			get
			{
				return this._Capacity;
			}
			set
			{
				if ((this._Capacity != value))
				{
					this.SendPropertyChanging();
					this._Capacity = value;
					this.SendPropertyChanged("Capacity");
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
		
		/// <summary>
		/// Plain key value with no paired reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultBayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DefaultBayId
		{
			get
			{
				return this._DefaultBayId;
			}
			set
			{
				if ((this._DefaultBayId != value))
				{
					this.SendPropertyChanging();
					this._DefaultBayId = value;
					this.SendPropertyChanged("DefaultBayId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcludeFromWasteReport", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ExcludeFromWasteReport
		{
			get
			{
				return this._ExcludeFromWasteReport;
			}
			set
			{
				if ((this._ExcludeFromWasteReport != value))
				{
					this.SendPropertyChanging();
					this._ExcludeFromWasteReport = value;
					this.SendPropertyChanged("ExcludeFromWasteReport");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef3", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef3
		{
			get
			{
				return this._ExternalRef3;
			}
			set
			{
				if ((this._ExternalRef3 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef3 = value;
					this.SendPropertyChanged("ExternalRef3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtraDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ExtraDescription
		{
			get
			{
				return this._ExtraDescription;
			}
			set
			{
				if ((this._ExtraDescription != value))
				{
					this.SendPropertyChanging();
					this._ExtraDescription = value;
					this.SendPropertyChanged("ExtraDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Hazardous", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Hazardous
		{
			get
			{
				return this._Hazardous;
			}
			set
			{
				if ((this._Hazardous != value))
				{
					this.SendPropertyChanging();
					this._Hazardous = value;
					this.SendPropertyChanged("Hazardous");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL flag, defaulting to false on a new product.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncluOfTax", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IncluOfTax
		{
			get
			{
				return this._IncluOfTax;
			}
			set
			{
				if ((this._IncluOfTax != value))
				{
					this.SendPropertyChanging();
					this._IncluOfTax = value;
					this.SendPropertyChanged("IncluOfTax");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsAdditionalWeighbridge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool IsAdditionalWeighbridge
		{
			get
			{
				return this._IsAdditionalWeighbridge;
			}
			set
			{
				if ((this._IsAdditionalWeighbridge != value))
				{
					this.SendPropertyChanging();
					this._IsAdditionalWeighbridge = value;
					this.SendPropertyChanged("IsAdditionalWeighbridge");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MapColour", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string MapColour
		{
			get
			{
				return this._MapColour;
			}
			set
			{
				if ((this._MapColour != value))
				{
					this.SendPropertyChanging();
					this._MapColour = value;
					this.SendPropertyChanged("MapColour");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialInboundSwitchType", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool MaterialInboundSwitchType
		{
			get
			{
				return this._MaterialInboundSwitchType;
			}
			set
			{
				if ((this._MaterialInboundSwitchType != value))
				{
					this.SendPropertyChanging();
					this._MaterialInboundSwitchType = value;
					this.SendPropertyChanged("MaterialInboundSwitchType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MaxPrice
		{
			get
			{
				return this._MaxPrice;
			}
			set
			{
				if ((this._MaxPrice != value))
				{
					this.SendPropertyChanging();
					this._MaxPrice = value;
					this.SendPropertyChanged("MaxPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MobileSignatureIfCollectedGreaterThanQty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MobileSignatureIfCollectedGreaterThanQty
		{
			get
			{
				return this._MobileSignatureIfCollectedGreaterThanQty;
			}
			set
			{
				if ((this._MobileSignatureIfCollectedGreaterThanQty != value))
				{
					this.SendPropertyChanging();
					this._MobileSignatureIfCollectedGreaterThanQty = value;
					this.SendPropertyChanged("MobileSignatureIfCollectedGreaterThanQty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MoisturePercent", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> MoisturePercent
		{
			get
			{
				return this._MoisturePercent;
			}
			set
			{
				if ((this._MoisturePercent != value))
				{
					this.SendPropertyChanging();
					this._MoisturePercent = value;
					this.SendPropertyChanged("MoisturePercent");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Multiplier", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Multiplier
		{
			get
			{
				return this._Multiplier;
			}
			set
			{
				if ((this._Multiplier != value))
				{
					this.SendPropertyChanging();
					this._Multiplier = value;
					this.SendPropertyChanged("Multiplier");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NominalCostCentreCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NominalCostCentreCode
		{
			get
			{
				return this._NominalCostCentreCode;
			}
			set
			{
				if ((this._NominalCostCentreCode != value))
				{
					this.SendPropertyChanging();
					this._NominalCostCentreCode = value;
					this.SendPropertyChanged("NominalCostCentreCode");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NotesPrivate", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string NotesPrivate
		{
			get
			{
				return this._NotesPrivate;
			}
			set
			{
				if ((this._NotesPrivate != value))
				{
					this.SendPropertyChanging();
					this._NotesPrivate = value;
					this.SendPropertyChanged("NotesPrivate");
				}
			}
		}
		
		/// <summary>
		/// Maps the Order column through _Order; it is a plain nullable int.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Order", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				if ((this._Order != value))
				{
					this.SendPropertyChanging();
					this._Order = value;
					this.SendPropertyChanged("Order");
				}
			}
		}
		
		/// <summary>
		/// VarBinary(MAX) column; the != test compares array references, so assigning a new array
		/// with identical bytes still raises notifications.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalImage", DbType="VarBinary(MAX)", UpdateCheck=UpdateCheck.Never)]
		public byte[] PortalImage
		{
			get
			{
				return this._PortalImage;
			}
			set
			{
				if ((this._PortalImage != value))
				{
					this.SendPropertyChanging();
					this._PortalImage = value;
					this.SendPropertyChanged("PortalImage");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalOrder", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PortalOrder
		{
			get
			{
				return this._PortalOrder;
			}
			set
			{
				if ((this._PortalOrder != value))
				{
					this.SendPropertyChanging();
					this._PortalOrder = value;
					this.SendPropertyChanged("PortalOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalProductDescription", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string PortalProductDescription
		{
			get
			{
				return this._PortalProductDescription;
			}
			set
			{
				if ((this._PortalProductDescription != value))
				{
					this.SendPropertyChanging();
					this._PortalProductDescription = value;
					this.SendPropertyChanged("PortalProductDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PushToHandheld", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteOrder", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> QuoteOrder
		{
			get
			{
				return this._QuoteOrder;
			}
			set
			{
				if ((this._QuoteOrder != value))
				{
					this.SendPropertyChanging();
					this._QuoteOrder = value;
					this.SendPropertyChanged("QuoteOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RepGroup", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string RepGroup
		{
			get
			{
				return this._RepGroup;
			}
			set
			{
				if ((this._RepGroup != value))
				{
					this.SendPropertyChanging();
					this._RepGroup = value;
					this.SendPropertyChanged("RepGroup");
				}
			}
		}
		
		/// <summary>
		/// Nullable Bit column, so null is a stored state separate from false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RequiresContainerNo", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> RequiresContainerNo
		{
			get
			{
				return this._RequiresContainerNo;
			}
			set
			{
				if ((this._RequiresContainerNo != value))
				{
					this.SendPropertyChanging();
					this._RequiresContainerNo = value;
					this.SendPropertyChanged("RequiresContainerNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteWasteManagementRoute", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SmartWasteWasteManagementRoute
		{
			get
			{
				return this._SmartWasteWasteManagementRoute;
			}
			set
			{
				if ((this._SmartWasteWasteManagementRoute != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteWasteManagementRoute = value;
					this.SendPropertyChanged("SmartWasteWasteManagementRoute");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreaderRequired", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SpreaderRequired
		{
			get
			{
				return this._SpreaderRequired;
			}
			set
			{
				if ((this._SpreaderRequired != value))
				{
					this.SendPropertyChanging();
					this._SpreaderRequired = value;
					this.SendPropertyChanged("SpreaderRequired");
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
					// TaxCode guard, matching the other key setters.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TypeOfWaste", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// OutletProduct rows matched on ProductId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_OutletProduct", Storage="_OutletProducts", ThisKey="Id", OtherKey="ProductId")]
		public EntitySet<OutletProduct> OutletProducts
		{
			get
			{
				return this._OutletProducts;
			}
			set
			{
				this._OutletProducts.Assign(value);
			}
		}
		
		/// <summary>
		/// The bool property ProductComponent and the row type ProductComponent share a name; in
		/// type positions such as this one, the name means the type.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_ProductComponent", Storage="_ProductComponents", ThisKey="Id", OtherKey="ProductId")]
		public EntitySet<ProductComponent> ProductComponents
		{
			get
			{
				return this._ProductComponents;
			}
			set
			{
				this._ProductComponents.Assign(value);
			}
		}
		
		/// <summary>
		/// Mapping rows matched on ProductId, each pointed back through its Product reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_SmartWasteProductMapping", Storage="_SmartWasteProductMappings", ThisKey="Id", OtherKey="ProductId")]
		public EntitySet<SmartWasteProductMapping> SmartWasteProductMappings
		{
			get
			{
				return this._SmartWasteProductMappings;
			}
			set
			{
				this._SmartWasteProductMappings.Assign(value);
			}
		}
		
		/// <summary>
		/// Entity side of ProductTypeId, updating this side only.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ProductType_Product", Storage="_ProductType", ThisKey="ProductTypeId", OtherKey="Id", IsForeignKey=true)]
		public ProductType ProductType
		{
			get
			{
				return this._ProductType.Entity;
			}
			set
			{
				ProductType previousValue = this._ProductType.Entity;
				if (((previousValue != value) 
							|| (this._ProductType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ProductType.Entity = null;
					}
					this._ProductType.Entity = value;
					if ((value != null))
					{
						this._ProductTypeId = value.Id;
					}
					else
					{
						this._ProductTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("ProductType");
				}
			}
		}
		
		/// <summary>
		/// Entity side of TaxCodeId; a TaxCode with Id 5 sets TaxCodeId to 5, and null clears it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_Product", Storage="_TaxCode", ThisKey="TaxCodeId", OtherKey="Id", IsForeignKey=true)]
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
					}
					this._TaxCode.Entity = value;
					if ((value != null))
					{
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
		
		/// <summary>
		/// Bit NOT NULL flag, false on a new product.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LinkWeighbridgeQuantity", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool LinkWeighbridgeQuantity
		{
			get
			{
				return this._LinkWeighbridgeQuantity;
			}
			set
			{
				if ((this._LinkWeighbridgeQuantity != value))
				{
					this.SendPropertyChanging();
					this._LinkWeighbridgeQuantity = value;
					this.SendPropertyChanged("LinkWeighbridgeQuantity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockLower", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> StockLower
		{
			get
			{
				return this._StockLower;
			}
			set
			{
				if ((this._StockLower != value))
				{
					this.SendPropertyChanging();
					this._StockLower = value;
					this.SendPropertyChanged("StockLower");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SingleInvoiceType", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool SingleInvoiceType
		{
			get
			{
				return this._SingleInvoiceType;
			}
			set
			{
				if ((this._SingleInvoiceType != value))
				{
					this.SendPropertyChanging();
					this._SingleInvoiceType = value;
					this.SendPropertyChanged("SingleInvoiceType");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) weight; null means no estimate is stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstWeight", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> EstWeight
		{
			get
			{
				return this._EstWeight;
			}
			set
			{
				if ((this._EstWeight != value))
				{
					this.SendPropertyChanging();
					this._EstWeight = value;
					this.SendPropertyChanged("EstWeight");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcludeHaulageCalculations", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool ExcludeHaulageCalculations
		{
			get
			{
				return this._ExcludeHaulageCalculations;
			}
			set
			{
				if ((this._ExcludeHaulageCalculations != value))
				{
					this.SendPropertyChanging();
					this._ExcludeHaulageCalculations = value;
					this.SendPropertyChanged("ExcludeHaulageCalculations");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InvoiceIncludeOverride", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool InvoiceIncludeOverride
		{
			get
			{
				return this._InvoiceIncludeOverride;
			}
			set
			{
				if ((this._InvoiceIncludeOverride != value))
				{
					this.SendPropertyChanging();
					this._InvoiceIncludeOverride = value;
					this.SendPropertyChanged("InvoiceIncludeOverride");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OpsDriverSheetColour", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string OpsDriverSheetColour
		{
			get
			{
				return this._OpsDriverSheetColour;
			}
			set
			{
				if ((this._OpsDriverSheetColour != value))
				{
					this.SendPropertyChanging();
					this._OpsDriverSheetColour = value;
					this.SendPropertyChanged("OpsDriverSheetColour");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) level; null means no level is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeNetWeightWarningLevel", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WeighbridgeNetWeightWarningLevel
		{
			get
			{
				return this._WeighbridgeNetWeightWarningLevel;
			}
			set
			{
				if ((this._WeighbridgeNetWeightWarningLevel != value))
				{
					this.SendPropertyChanging();
					this._WeighbridgeNetWeightWarningLevel = value;
					this.SendPropertyChanged("WeighbridgeNetWeightWarningLevel");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before a field changes so the DataContext can capture original values; the null
		/// check skips the raise when nobody listens.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A fresh argument per call carries the exact property name, unlike the shared one used
		/// for changing notices.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when an RMCJobItem is added to RMCJobItems; the notice goes out first, then the
		/// child's Product is pointed here.
		/// </summary>
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		/// <summary>
		/// Runs on removal from RMCJobItems and clears the child's Product reference.
		/// </summary>
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_ProductCharges(ProductCharge entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_ProductCharges(ProductCharge entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		/// <summary>
		/// Attaches through Product1 because this collection matches ChargeProductId rather than
		/// ParentProductId.
		/// </summary>
		private void attach_ProductCharges1(ProductCharge entity)
		{
			this.SendPropertyChanging();
			entity.Product1 = this;
		}
		
		private void detach_ProductCharges1(ProductCharge entity)
		{
			this.SendPropertyChanging();
			entity.Product1 = null;
		}
		
		private void attach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_QuoteItems(QuoteItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_ProductEstimatedWeights(ProductEstimatedWeight entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_ProductEstimatedWeights(ProductEstimatedWeight entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		/// <summary>
		/// The WasteTypeId-matched weights link back through Product1.
		/// </summary>
		private void attach_ProductEstimatedWeights1(ProductEstimatedWeight entity)
		{
			this.SendPropertyChanging();
			entity.Product1 = this;
		}
		
		private void detach_ProductEstimatedWeights1(ProductEstimatedWeight entity)
		{
			this.SendPropertyChanging();
			entity.Product1 = null;
		}
		
		private void attach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_MaterialJobItems(MaterialJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		/// <summary>
		/// Children from RMCProducts link back through Product, not through either of the
		/// RMCProduct references above.
		/// </summary>
		private void attach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_RMCProducts(RMCProduct entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		/// <summary>
		/// Adding a Price to Prices points that Price's Product here.
		/// </summary>
		private void attach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_Prices(Price entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_ContainerWeightAlerts(ContainerWeightAlert entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_ContainerWeightAlerts(ContainerWeightAlert entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		/// <summary>
		/// Alerts reached through WasteTypeId link back via WasteType.
		/// </summary>
		private void attach_ContainerWeightAlerts1(ContainerWeightAlert entity)
		{
			this.SendPropertyChanging();
			entity.WasteType = this;
		}
		
		private void detach_ContainerWeightAlerts1(ContainerWeightAlert entity)
		{
			this.SendPropertyChanging();
			entity.WasteType = null;
		}
		
		/// <summary>
		/// Templates link back through Product even though they are matched on
		/// DefaultTipWasteTypeId.
		/// </summary>
		private void attach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_OutletProducts(OutletProduct entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_OutletProducts(OutletProduct entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_ProductComponents(ProductComponent entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		private void detach_ProductComponents(ProductComponent entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
		
		private void attach_SmartWasteProductMappings(SmartWasteProductMapping entity)
		{
			this.SendPropertyChanging();
			entity.Product = this;
		}
		
		/// <summary>
		/// Clears the Product reference of a mapping removed from SmartWasteProductMappings.
		/// </summary>
		private void detach_SmartWasteProductMappings(SmartWasteProductMapping entity)
		{
			this.SendPropertyChanging();
			entity.Product = null;
		}
	}
}
