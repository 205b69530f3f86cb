/*
 * Maps one row of the dbo.MaterialOrderItem table onto an object for LINQ to SQL: column values
 * sit in private fields behind attributed properties, and related rows are reached through
 * EntityRef references and EntitySet collections. A column setter does nothing for an equal value;
 * otherwise it calls a partial Changing hook, raises PropertyChanging, stores the value, raises
 * PropertyChanged with the property name, then calls a partial Changed hook. A foreign key id can
 * be changed only while its reference is unloaded and unassigned; after that, relinking goes
 * through the reference property, which rewrites the id and keeps both sides' collections in step.
 */
namespace Zalronia.DataBase {
	using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System;

    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.MaterialOrderItem")]
    public partial class MaterialOrderItem : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared instance serves every PropertyChanging event raised by any item, so no
        /// allocation happens per change; its property name is empty, so a listener learns only
        /// that this item is about to change, not which property is changing.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// Primary key filled by the database as an identity value; a new item holds 0 here until
        /// it has been inserted and the generated value has been read back into this field.
        /// </summary>
        private long _Id;

        private System.Nullable<System.DateTime> _Created;

        private string _CreatedBy;

        /// <summary>
        /// A plain long rather than a nullable one, because the column is NOT NULL; when the
        /// MaterialOrder reference is set to null this drops to 0 instead of to null.
        /// </summary>
        private long _MaterialOrderId;

        /// <summary>
        /// Nullable because the column accepts NULL; a null here means no product row is linked,
        /// and the Product reference then has nothing to load.
        /// </summary>
        private System.Nullable<int> _ProductId;

        private System.Nullable<int> _UnitId;

        private System.Nullable<int> _OutletId;

        private System.Nullable<decimal> _QtyReqd;

        private System.Nullable<decimal> _ProductPrice;

        /// <summary>
        /// Key behind the Supplier reference, since that association uses HaulierId as its key;
        /// setting Supplier rewrites this field, and the HaulierId setter is guarded by _Supplier
        /// rather than by any haulier-named field.
        /// </summary>
        private System.Nullable<int> _HaulierId;

        /// <summary>
        /// Held as a nullable char to match the Char(1) column, with null standing for NULL in the
        /// row; the same holds for _HaulierSellCode.
        /// </summary>
        private System.Nullable<char> _HaulierCostCode;

        private System.Nullable<decimal> _HaulierUnitCost;

        private System.Nullable<decimal> _HaulierCost;

        private System.Nullable<char> _HaulierSellCode;

        private System.Nullable<decimal> _HaulierUnitSell;

        private System.Nullable<decimal> _HaulierSell;

        private System.Nullable<decimal> _ProductUnitCost;

        private System.Nullable<decimal> _CommisionUnitCost;

        private System.Nullable<decimal> _CommissionCost;

        private System.Nullable<decimal> _SpreaderUnitCost;

        private System.Nullable<decimal> _SpreaderCost;

        private System.Nullable<decimal> _UnitPrice;

        private System.Nullable<decimal> _DscountPercentage;

        private System.Nullable<decimal> _DiscountAmount;

        private System.Nullable<decimal> _SubTotal;

        private System.Nullable<int> _TaxCodeId;

        private System.Nullable<decimal> _TaxAmount;

        private System.Nullable<decimal> _Nett;

        private System.Nullable<int> _VatCodeId;

        private System.Nullable<decimal> _Vat;

        private System.Nullable<decimal> _Total;

        /// <summary>
        /// Non-nullable int for an Int NOT NULL column, so a new item starts at 0 until a status is
        /// assigned.
        /// </summary>
        private int _Status;

        private System.Nullable<System.DateTime> _LastModified;

        private string _LastModifiedBy;

        /// <summary>
        /// Bit NOT NULL column held as a plain bool; a new item starts false.
        /// </summary>
        private bool _Deleted;

        private System.Nullable<decimal> _SupplierUnitCost;

        private System.Nullable<decimal> _SupplierHaulSell;

        private System.Nullable<decimal> _SupplierHaulBuy;

        private System.Nullable<decimal> _SupplierBuy;

        private System.Nullable<int> _EWCCodeId;

        private System.Nullable<int> _PriceId;

        private System.Nullable<int> _PriceLevel;

        private bool _IsRecurrence;

        private System.Nullable<int> _PenId;

        private System.Nullable<int> _VehicleTypeId;

        /// <summary>
        /// Plain id column with no association in this class, so its setter has no reference guard
        /// and nothing here keeps it in step with any loaded entity or with
        /// OriginalMaterialOrderItemId.
        /// </summary>
        private System.Nullable<long> _ParentOrderItemId;

        private string _CustomerOrderNo;

        private System.Nullable<int> _PriceUpdateType;

        private System.Nullable<System.DateTime> _PriceUpdateFixedTo;

        private System.Nullable<System.DateTime> _StartDate;

        private string _Notes;

        private bool _Hidden;

        private System.Nullable<int> _ZoneId;

        private bool _FlatRate;

        /// <summary>
        /// Non-nullable char, so a new item holds the char default '\0' until assigned; the DEFAULT
        /// named in the mapping's DbType text is a database-side default and does not change what
        /// this field starts as.
        /// </summary>
        private char _ProductPriceBuyOrSell;

        /// <summary>
        /// Starts false in a new item, whatever default the column definition text names.
        /// </summary>
        private bool _AllowQuantityExceededOnCreate;

        private System.Nullable<int> _Order;

        private bool _RebateHidden;

        /// <summary>
        /// Key of the self-reference: it names another MaterialOrderItem row, which this item
        /// reaches as MaterialOrderItem1 while this item appears in that row's MaterialOrderItems
        /// set.
        /// </summary>
        private System.Nullable<long> _OriginalMaterialOrderItemId;

        private System.Nullable<int> _QuoteItemId;

        /// <summary>
        /// A second key pointing at a Supplier row, separate from HaulierId; it backs the
        /// SpreadingSupplier reference, so one item can name two different suppliers at once.
        /// </summary>
        private System.Nullable<int> _SpreadingSupplierId;

        private System.Nullable<decimal> _SpreadingUnitRate;

        private System.Nullable<decimal> _MinPrice;

        private System.Nullable<decimal> _MaxPrice;

        private System.Nullable<int> _RecurrenceJobQty;

        private System.Nullable<int> _FrequencySetupId;

        private string _ImportReference;

        /// <summary>
        /// Holds MaterialJobItem rows whose MaterialOrderItemId equals this item's Id; it is built
        /// in the constructor with handlers that keep each child's back-reference in step with
        /// membership.
        /// </summary>
        private EntitySet<MaterialJobItem> _MaterialJobItems;

        /// <summary>
        /// Collection side of the self-reference: items whose OriginalMaterialOrderItemId points
        /// back at this item's Id.
        /// </summary>
        private EntitySet<MaterialOrderItem> _MaterialOrderItems;

        /// <summary>
        /// PriceBanding rows tied to this item through their MaterialOrderItemId column.
        /// </summary>
        private EntitySet<PriceBanding> _PriceBandings;

        /// <summary>
        /// Each EntityRef holds at most one related entity plus a record of whether it has been
        /// loaded or assigned; that record is what the id setters check before allowing a key
        /// change, and what the reference setters check to decide whether an assignment must run.
        /// </summary>
        private EntityRef<EWCCode> _EWCCode;

        private EntityRef<Pen> _Pen;

        private EntityRef<Price> _Price;

        private EntityRef<Product> _Product;

        private EntityRef<TaxCode> _TaxCode;

        private EntityRef<UnitOfSale> _UnitOfSale;

        private EntityRef<VATCode> _VATCode;

        private EntityRef<VehicleType> _VehicleType;

        /// <summary>
        /// Supplier reached through HaulierId, distinct from _SpreadingSupplier even though both
        /// hold the same entity type and may hold the same supplier.
        /// </summary>
        private EntityRef<Supplier> _Supplier;

        private EntityRef<Zone> _Zone;

        /// <summary>
        /// The row named by OriginalMaterialOrderItemId, another MaterialOrderItem from the same
        /// table.
        /// </summary>
        private EntityRef<MaterialOrderItem> _MaterialOrderItem1;

        private EntityRef<MaterialOrder> _MaterialOrder;

        /// <summary>
        /// Supplier reached through SpreadingSupplierId; its setter, unlike most reference setters
        /// here, touches no collection on the Supplier.
        /// </summary>
        private EntityRef<Supplier> _SpreadingSupplier;

        private EntityRef<Outlet> _Outlet;

        private EntityRef<FrequencySetup> _FrequencySetup;

    #region Extensibility Method Definitions
    /// <summary>
    /// Called at the end of the constructor once every set and reference is in place, so an
    /// implementing part of the partial class can set starting values there. A partial method with
    /// no implementing declaration does nothing when called.
    /// </summary>
    partial void OnCreated();
    /// <summary>
    /// Each Changing hook receives the incoming value before it is stored and before
    /// PropertyChanging is raised, so an implementation can inspect it or refuse it by throwing,
    /// which leaves the field and events untouched; the paired Changed hook runs after
    /// PropertyChanged, with the new value already stored.
    /// </summary>
    partial void OnIdChanging(long value);
    partial void OnIdChanged();
    partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
    partial void OnCreatedChanged();
    partial void OnCreatedByChanging(string value);
    partial void OnCreatedByChanged();
    partial void OnMaterialOrderIdChanging(long value);
    partial void OnMaterialOrderIdChanged();
    partial void OnProductIdChanging(System.Nullable<int> value);
    partial void OnProductIdChanged();
    partial void OnUnitIdChanging(System.Nullable<int> value);
    partial void OnUnitIdChanged();
    partial void OnOutletIdChanging(System.Nullable<int> value);
    partial void OnOutletIdChanged();
    partial void OnQtyReqdChanging(System.Nullable<decimal> value);
    partial void OnQtyReqdChanged();
    partial void OnProductPriceChanging(System.Nullable<decimal> value);
    partial void OnProductPriceChanged();
    partial void OnHaulierIdChanging(System.Nullable<int> value);
    partial void OnHaulierIdChanged();
    partial void OnHaulierCostCodeChanging(System.Nullable<char> value);
    partial void OnHaulierCostCodeChanged();
    partial void OnHaulierUnitCostChanging(System.Nullable<decimal> value);
    partial void OnHaulierUnitCostChanged();
    partial void OnHaulierCostChanging(System.Nullable<decimal> value);
    partial void OnHaulierCostChanged();
    partial void OnHaulierSellCodeChanging(System.Nullable<char> value);
    partial void OnHaulierSellCodeChanged();
    partial void OnHaulierUnitSellChanging(System.Nullable<decimal> value);
    partial void OnHaulierUnitSellChanged();
    partial void OnHaulierSellChanging(System.Nullable<decimal> value);
    partial void OnHaulierSellChanged();
    partial void OnProductUnitCostChanging(System.Nullable<decimal> value);
    partial void OnProductUnitCostChanged();
    partial void OnCommisionUnitCostChanging(System.Nullable<decimal> value);
    partial void OnCommisionUnitCostChanged();
    partial void OnCommissionCostChanging(System.Nullable<decimal> value);
    partial void OnCommissionCostChanged();
    partial void OnSpreaderUnitCostChanging(System.Nullable<decimal> value);
    partial void OnSpreaderUnitCostChanged();
    partial void OnSpreaderCostChanging(System.Nullable<decimal> value);
    partial void OnSpreaderCostChanged();
    partial void OnUnitPriceChanging(System.Nullable<decimal> value);
    partial void OnUnitPriceChanged();
    partial void OnDscountPercentageChanging(System.Nullable<decimal> value);
    partial void OnDscountPercentageChanged();
    partial void OnDiscountAmountChanging(System.Nullable<decimal> value);
    partial void OnDiscountAmountChanged();
    partial void OnSubTotalChanging(System.Nullable<decimal> value);
    partial void OnSubTotalChanged();
    partial void OnTaxCodeIdChanging(System.Nullable<int> value);
    partial void OnTaxCodeIdChanged();
    partial void OnTaxAmountChanging(System.Nullable<decimal> value);
    partial void OnTaxAmountChanged();
    partial void OnNettChanging(System.Nullable<decimal> value);
    partial void OnNettChanged();
    partial void OnVatCodeIdChanging(System.Nullable<int> value);
    partial void OnVatCodeIdChanged();
    partial void OnVatChanging(System.Nullable<decimal> value);
    partial void OnVatChanged();
    partial void OnTotalChanging(System.Nullable<decimal> value);
    partial void OnTotalChanged();
    partial void OnStatusChanging(int value);
    partial void OnStatusChanged();
    partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
    partial void OnLastModifiedChanged();
    partial void OnLastModifiedByChanging(string value);
    partial void OnLastModifiedByChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnSupplierUnitCostChanging(System.Nullable<decimal> value);
    partial void OnSupplierUnitCostChanged();
    partial void OnSupplierHaulSellChanging(System.Nullable<decimal> value);
    partial void OnSupplierHaulSellChanged();
    partial void OnSupplierHaulBuyChanging(System.Nullable<decimal> value);
    partial void OnSupplierHaulBuyChanged();
    partial void OnSupplierBuyChanging(System.Nullable<decimal> value);
    partial void OnSupplierBuyChanged();
    partial void OnEWCCodeIdChanging(System.Nullable<int> value);
    partial void OnEWCCodeIdChanged();
    partial void OnPriceIdChanging(System.Nullable<int> value);
    partial void OnPriceIdChanged();
    partial void OnPriceLevelChanging(System.Nullable<int> value);
    partial void OnPriceLevelChanged();
    partial void OnIsRecurrenceChanging(bool value);
    partial void OnIsRecurrenceChanged();
    partial void OnPenIdChanging(System.Nullable<int> value);
    partial void OnPenIdChanged();
    partial void OnVehicleTypeIdChanging(System.Nullable<int> value);
    partial void OnVehicleTypeIdChanged();
    partial void OnParentOrderItemIdChanging(System.Nullable<long> value);
    partial void OnParentOrderItemIdChanged();
    partial void OnCustomerOrderNoChanging(string value);
    partial void OnCustomerOrderNoChanged();
    partial void OnPriceUpdateTypeChanging(System.Nullable<int> value);
    partial void OnPriceUpdateTypeChanged();
    partial void OnPriceUpdateFixedToChanging(System.Nullable<System.DateTime> value);
    partial void OnPriceUpdateFixedToChanged();
    partial void OnStartDateChanging(System.Nullable<System.DateTime> value);
    partial void OnStartDateChanged();
    partial void OnNotesChanging(string value);
    partial void OnNotesChanged();
    partial void OnHiddenChanging(bool value);
    partial void OnHiddenChanged();
    partial void OnZoneIdChanging(System.Nullable<int> value);
    partial void OnZoneIdChanged();
    partial void OnFlatRateChanging(bool value);
    partial void OnFlatRateChanged();
    partial void OnProductPriceBuyOrSellChanging(char value);
    partial void OnProductPriceBuyOrSellChanged();
    partial void OnAllowQuantityExceededOnCreateChanging(bool value);
    partial void OnAllowQuantityExceededOnCreateChanged();
    partial void OnOrderChanging(System.Nullable<int> value);
    partial void OnOrderChanged();
    partial void OnRebateHiddenChanging(bool value);
    partial void OnRebateHiddenChanged();
    partial void OnOriginalMaterialOrderItemIdChanging(System.Nullable<long> value);
    partial void OnOriginalMaterialOrderItemIdChanged();
    partial void OnQuoteItemIdChanging(System.Nullable<int> value);
    partial void OnQuoteItemIdChanged();
    partial void OnSpreadingSupplierIdChanging(System.Nullable<int> value);
    partial void OnSpreadingSupplierIdChanged();
    partial void OnSpreadingUnitRateChanging(System.Nullable<decimal> value);
    partial void OnSpreadingUnitRateChanged();
    partial void OnMinPriceChanging(System.Nullable<decimal> value);
    partial void OnMinPriceChanged();
    partial void OnMaxPriceChanging(System.Nullable<decimal> value);
    partial void OnMaxPriceChanged();
    partial void OnRecurrenceJobQtyChanging(System.Nullable<int> value);
    partial void OnRecurrenceJobQtyChanged();
    partial void OnFrequencySetupIdChanging(System.Nullable<int> value);
    partial void OnFrequencySetupIdChanged();
    partial void OnImportReferenceChanging(string value);
    partial void OnImportReferenceChanged();
    #endregion

        #region TO Ignore
        /// <summary>
        /// Unmapped, as it carries no Column attribute, so LINQ to SQL neither loads nor saves it;
        /// the value is worked out on every read from Outlet and its ActivityCode. Reading Outlet
        /// can load it from the database when deferred loading is active, so each read may cost a
        /// query the first time.
        /// </summary>
        public Zalronia.Core.External.TrafficDirection TraficDirection {
            get {
                // Outbound is the default. A missing outlet id, an unloaded or absent Outlet, or no
                // activity code all give Outbound.
                Zalronia.Core.External.TrafficDirection o = Zalronia.Core.External.TrafficDirection.Outbound;

                if (this.OutletId.HasValue && this.Outlet != null) {
                    if (this.Outlet.ActivityCode != null) {
                        // The code is trimmed and upper-cased before the test: a stored " w "
                        // becomes "W" and gives Inbound, while "WX" or an empty code stays
                        // Outbound. Trim and ToUpper are called on Code directly, so this relies
                        // on Code being non-null whenever an ActivityCode is present.
                        if (this.Outlet.ActivityCode.Code.Trim().ToUpper() == "I" || this.Outlet.ActivityCode.Code.Trim().ToUpper() == "W") {
                            o = Zalronia.Core.External.TrafficDirection.Inbound;
                        }
                    }
                }
                return o;
            }
        }

        /// <summary>
        /// Integer form of TraficDirection: 1 where that property gives Inbound, 0 where it gives Outbound.
        /// The test is repeated here rather than shared, so any change to one must be made to the
        /// other to keep them agreeing.
        /// </summary>
        public int TraficDirectionAsInt {
            // Like TraficDirection it is unmapped and recomputed on each read, so it can also
            // trigger a load of Outlet and its ActivityCode.
            get {
                // The number returned is the underlying value of whichever enum member is chosen,
                // so it follows the enum's own numbering rather than numbers fixed here;
                // renumbering the enum changes what this property yields.
                int o = (int)Zalronia.Core.External.TrafficDirection.Outbound;

                if (this.OutletId.HasValue && this.Outlet != null) {
                    if (this.Outlet.ActivityCode != null) {
                        if (this.Outlet.ActivityCode.Code.Trim().ToUpper() == "I" || this.Outlet.ActivityCode.Code.Trim().ToUpper() == "W") {
                            o = (int)Zalronia.Core.External.TrafficDirection.Inbound;
                        }
                    }
                }
                return o;
            }
        }
		#endregion

        /// <summary>
        /// Builds an item with empty child sets and references that are neither loaded nor
        /// assigned; every column field keeps its type default, such as 0, false, null or '\0',
        /// until set.
        /// </summary>
        public MaterialOrderItem()
        {
            // Each set receives an attach and a detach handler that it calls whenever an entity is
            // added or removed, so the child's own reference to this item follows its membership
            // in the set.
            this._MaterialJobItems = new EntitySet<MaterialJobItem>(new Action<MaterialJobItem>(this.attach_MaterialJobItems), new Action<MaterialJobItem>(this.detach_MaterialJobItems));
            this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
            this._PriceBandings = new EntitySet<PriceBanding>(new Action<PriceBanding>(this.attach_PriceBandings), new Action<PriceBanding>(this.detach_PriceBandings));
            // Every EntityRef starts at its default, unloaded and unassigned, which is the only
            // state in which the matching id setter still accepts a change without throwing.
            this._EWCCode = default(EntityRef<EWCCode>);
            this._Pen = default(EntityRef<Pen>);
            this._Price = default(EntityRef<Price>);
            this._Product = default(EntityRef<Product>);
            this._TaxCode = default(EntityRef<TaxCode>);
            this._UnitOfSale = default(EntityRef<UnitOfSale>);
            this._VATCode = default(EntityRef<VATCode>);
            this._VehicleType = default(EntityRef<VehicleType>);
            this._Supplier = default(EntityRef<Supplier>);
            this._Zone = default(EntityRef<Zone>);
            this._MaterialOrderItem1 = default(EntityRef<MaterialOrderItem>);
            this._MaterialOrder = default(EntityRef<MaterialOrder>);
            this._SpreadingSupplier = default(EntityRef<Supplier>);
            this._Outlet = default(EntityRef<Outlet>);
            this._FrequencySetup = default(EntityRef<FrequencySetup>);
            // Runs last so an implementation of the hook sees fully built sets and references.
            OnCreated();
        }

        /// <summary>
        /// With IsDbGenerated and AutoSync OnInsert, LINQ to SQL reads the identity back into _Id
        /// after the row is inserted, so Id is meaningful only once the item has been submitted; as
        /// the primary key it is also what LINQ to SQL uses to tell rows apart.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
        public long Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                // The equality test stops an assignment of the same value from raising events,
                // calling hooks or marking the item as changed.
                if ((this._Id != value))
                {
                    this.OnIdChanging(value);
                    // Raised before the field is written, because LINQ to SQL's change tracker
                    // listens to this event to copy the original values; raised after the write,
                    // the old value would already be gone.
                    this.SendPropertyChanging();
                    this._Id = value;
                    // Carries the property name, unlike the changing notice, so a bound UI can
                    // refresh just this property.
                    this.SendPropertyChanged("Id");
                    this.OnIdChanged();
                }
            }
        }

        /// <summary>
        /// Created and CreatedBy are plain columns; nothing in this class fills them, so they hold
        /// whatever the creating code assigns, or null.
        /// </summary>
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

        /// <summary>
        /// The column holds at most 250 characters. The != test on strings compares contents, so
        /// assigning an equal string held in a different instance raises no events.
        /// </summary>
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

        /// <summary>
        /// The setter refuses changes once the MaterialOrder reference has been loaded or assigned;
        /// before that, writing this id alone relinks the item to another order.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialOrderId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public long MaterialOrderId
        {
            get
            {
                return this._MaterialOrderId;
            }
            set
            {
                if ((this._MaterialOrderId != value))
                {
					// HasLoadedOrAssignedValue turns true once MaterialOrder has been loaded or
					// set through its property; from then on only setting MaterialOrder can change
					// the link, which keeps the id and the reference from naming two different
					// orders.
					if (this._MaterialOrder.HasLoadedOrAssignedValue)
					{
						// LINQ to SQL's exception for a key changed under an assigned reference;
						// it is thrown before any hook, event or field write, so the item is left
						// as it was.
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.OnMaterialOrderIdChanging(value);
                    this.SendPropertyChanging();
                    // Only the key field is written here; no collection on any MaterialOrder
                    // entity is updated by this setter.
                    this._MaterialOrderId = value;
                    this.SendPropertyChanged("MaterialOrderId");
                    this.OnMaterialOrderIdChanged();
                }
            }
        }

        /// <summary>
        /// Same guard as MaterialOrderId, here against the Product reference: on a new item,
        /// setting ProductId to 5 works; once Product has been assigned, setting ProductId to 6
        /// throws.
        /// </summary>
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
					// After Product has been loaded or assigned, relinking means assigning a
					// Product entity, whose setter writes _ProductId directly without passing
					// through this guard.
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

        /// <summary>
        /// UnitId pairs with the UnitOfSale reference, so the guard below checks _UnitOfSale.
        /// </summary>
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

        /// <summary>
        /// TraficDirection reads this before Outlet, so a null here gives Outbound without any lookup.
        /// </summary>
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
					// Throws once Outlet has been loaded or assigned. Because TraficDirection and
					// TraficDirectionAsInt read Outlet, merely reading either of them on an item
					// with an OutletId can load the reference, after which setting OutletId
					// throws.
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.OnOutletIdChanging(value);
                    this.SendPropertyChanging();
                    this._OutletId = value;
                    this.SendPropertyChanged("OutletId");
                    this.OnOutletIdChanged();
                }
            }
        }

        /// <summary>
        /// Decimal(18,2) keeps two decimal places, so a quantity of 2.345 set here will not come
        /// back unchanged after a save and reload; this setter itself does no rounding.
        /// </summary>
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
                    this.OnQtyReqdChanging(value);
                    this.SendPropertyChanging();
                    this._QtyReqd = value;
                    this.SendPropertyChanged("QtyReqd");
                    this.OnQtyReqdChanged();
                }
            }
        }

        /// <summary>
        /// Money columns keep four decimal places, more than the Decimal(18,2) columns such as
        /// QtyReqd and DscountPercentage, so prices hold finer fractions than quantities and
        /// percentages do.
        /// </summary>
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

        /// <summary>
        /// Key of the Supplier association; the guard below checks _Supplier, not
        /// _SpreadingSupplier, so the two supplier links can be changed independently.
        /// </summary>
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
					// After Supplier has been loaded or assigned, the link changes only by
					// assigning Supplier, whose setter writes _HaulierId itself.
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.OnHaulierIdChanging(value);
                    this.SendPropertyChanging();
                    this._HaulierId = value;
                    this.SendPropertyChanged("HaulierId");
                    this.OnHaulierIdChanged();
                }
            }
        }

        /// <summary>
        /// Nullable char comparison treats null and any character as different and two nulls as
        /// equal, so clearing an already-null code raises nothing.
        /// </summary>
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
                    this.OnHaulierCostCodeChanging(value);
                    this.SendPropertyChanging();
                    this._HaulierCostCode = value;
                    this.SendPropertyChanged("HaulierCostCode");
                    this.OnHaulierCostCodeChanged();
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
                    this.OnHaulierSellCodeChanging(value);
                    this.SendPropertyChanging();
                    this._HaulierSellCode = value;
                    this.SendPropertyChanged("HaulierSellCode");
                    this.OnHaulierSellCodeChanged();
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CommisionUnitCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> CommisionUnitCost
        {
            get
            {
                return this._CommisionUnitCost;
            }
            set
            {
                if ((this._CommisionUnitCost != value))
                {
                    this.OnCommisionUnitCostChanging(value);
                    this.SendPropertyChanging();
                    this._CommisionUnitCost = value;
                    this.SendPropertyChanged("CommisionUnitCost");
                    this.OnCommisionUnitCostChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CommissionCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> CommissionCost
        {
            get
            {
                return this._CommissionCost;
            }
            set
            {
                if ((this._CommissionCost != value))
                {
                    this.OnCommissionCostChanging(value);
                    this.SendPropertyChanging();
                    this._CommissionCost = value;
                    this.SendPropertyChanged("CommissionCost");
                    this.OnCommissionCostChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreaderUnitCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> SpreaderUnitCost
        {
            get
            {
                return this._SpreaderUnitCost;
            }
            set
            {
                if ((this._SpreaderUnitCost != value))
                {
                    this.OnSpreaderUnitCostChanging(value);
                    this.SendPropertyChanging();
                    this._SpreaderUnitCost = value;
                    this.SendPropertyChanged("SpreaderUnitCost");
                    this.OnSpreaderUnitCostChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SpreaderCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> SpreaderCost
        {
            get
            {
                return this._SpreaderCost;
            }
            set
            {
                if ((this._SpreaderCost != value))
                {
                    this.OnSpreaderCostChanging(value);
                    this.SendPropertyChanging();
                    this._SpreaderCost = value;
                    this.SendPropertyChanged("SpreaderCost");
                    this.OnSpreaderCostChanged();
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

        /// <summary>
        /// The column keeps two decimal places, so 12.5 is stored as 12.50 and 12.345 cannot be
        /// stored exactly; the value is kept as given with no link to DiscountAmount.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DscountPercentage", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> DscountPercentage
        {
            get
            {
                return this._DscountPercentage;
            }
            set
            {
                if ((this._DscountPercentage != value))
                {
                    this.OnDscountPercentageChanging(value);
                    this.SendPropertyChanging();
                    this._DscountPercentage = value;
                    this.SendPropertyChanged("DscountPercentage");
                    this.OnDscountPercentageChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DiscountAmount", DbType="Money", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> DiscountAmount
        {
            get
            {
                return this._DiscountAmount;
            }
            set
            {
                if ((this._DiscountAmount != value))
                {
                    this.OnDiscountAmountChanging(value);
                    this.SendPropertyChanging();
                    this._DiscountAmount = value;
                    this.SendPropertyChanged("DiscountAmount");
                    this.OnDiscountAmountChanged();
                }
            }
        }

        /// <summary>
        /// SubTotal, TaxAmount, Nett, Vat and Total are each stored as assigned; nothing in this
        /// class derives one from another, so they agree only as far as the code that sets them
        /// makes them agree.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SubTotal", DbType="Money", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> SubTotal
        {
            get
            {
                return this._SubTotal;
            }
            set
            {
                if ((this._SubTotal != value))
                {
                    this.OnSubTotalChanging(value);
                    this.SendPropertyChanging();
                    this._SubTotal = value;
                    this.SendPropertyChanged("SubTotal");
                    this.OnSubTotalChanged();
                }
            }
        }

        /// <summary>
        /// Guarded by the TaxCode reference; TaxCodeId and VatCodeId are separate keys with
        /// separate references.
        /// </summary>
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
                    this.OnTaxCodeIdChanging(value);
                    this.SendPropertyChanging();
                    this._TaxCodeId = value;
                    this.SendPropertyChanged("TaxCodeId");
                    this.OnTaxCodeIdChanged();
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
                    this.OnTaxAmountChanging(value);
                    this.SendPropertyChanging();
                    this._TaxAmount = value;
                    this.SendPropertyChanged("TaxAmount");
                    this.OnTaxAmountChanged();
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

        /// <summary>
        /// Guarded by _VATCode; once VATCode has been loaded or assigned, the key changes only
        /// through the VATCode property, which writes this field directly.
        /// </summary>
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
                    this.OnVatChanging(value);
                    this.SendPropertyChanging();
                    this._Vat = value;
                    this.SendPropertyChanged("Vat");
                    this.OnVatChanged();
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

        /// <summary>
        /// Non-nullable, so an item always carries a status number, 0 until one is set; the meaning
        /// of each number is not defined in this class.
        /// </summary>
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
                    this.OnStatusChanging(value);
                    this.SendPropertyChanging();
                    this._Status = value;
                    this.SendPropertyChanged("Status");
                    this.OnStatusChanged();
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

        /// <summary>
        /// Stored as a column like any other; nothing in this class filters out or reacts to items
        /// whose flag is true.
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
                    this.OnDeletedChanging(value);
                    this.SendPropertyChanging();
                    this._Deleted = value;
                    this.SendPropertyChanged("Deleted");
                    this.OnDeletedChanged();
                }
            }
        }

        /// <summary>
        /// SupplierUnitCost, SupplierHaulSell, SupplierHaulBuy and SupplierBuy are stored as given,
        /// with no derivation from the haulier or product figures in this class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierUnitCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierHaulSell", DbType="Money", UpdateCheck=UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierHaulBuy", DbType="Money", UpdateCheck=UpdateCheck.Never)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierBuy", DbType="Money", UpdateCheck=UpdateCheck.Never)]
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

        /// <summary>
        /// Guarded by the Price reference; the PriceLevel column below is a plain int with no such
        /// guard.
        /// </summary>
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

        /// <summary>
        /// Plain nullable int with no association, so it can be changed at any time regardless of
        /// which Price is linked.
        /// </summary>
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

        /// <summary>
        /// Bit NOT NULL column held as a plain bool; a new item starts false, and RecurrenceJobQty
        /// and FrequencySetupId are not adjusted when it changes.
        /// </summary>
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
                    this.OnIsRecurrenceChanging(value);
                    this.SendPropertyChanging();
                    this._IsRecurrence = value;
                    this.SendPropertyChanged("IsRecurrence");
                    this.OnIsRecurrenceChanged();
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

        /// <summary>
        /// No reference guards this setter, so the id can be changed whenever, and nothing here
        /// checks that it names an existing item.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParentOrderItemId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<long> ParentOrderItemId
        {
            get
            {
                return this._ParentOrderItemId;
            }
            set
            {
                if ((this._ParentOrderItemId != value))
                {
                    this.OnParentOrderItemIdChanging(value);
                    this.SendPropertyChanging();
                    this._ParentOrderItemId = value;
                    this.SendPropertyChanged("ParentOrderItemId");
                    this.OnParentOrderItemIdChanged();
                }
            }
        }

        /// <summary>
        /// Column holds at most 250 characters; null and empty are different values here and each
        /// counts as a change from the other.
        /// </summary>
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdateType", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
                    this.OnPriceUpdateTypeChanging(value);
                    this.SendPropertyChanging();
                    this._PriceUpdateType = value;
                    this.SendPropertyChanged("PriceUpdateType");
                    this.OnPriceUpdateTypeChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdateFixedTo", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
                    this.OnPriceUpdateFixedToChanging(value);
                    this.SendPropertyChanging();
                    this._PriceUpdateFixedTo = value;
                    this.SendPropertyChanged("PriceUpdateFixedTo");
                    this.OnPriceUpdateFixedToChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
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
                    this.OnStartDateChanging(value);
                    this.SendPropertyChanging();
                    this._StartDate = value;
                    this.SendPropertyChanged("StartDate");
                    this.OnStartDateChanged();
                }
            }
        }

        /// <summary>
        /// nvarchar(MAX) column, so notes of any length fit; equal contents raise no events.
        /// </summary>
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

        /// <summary>
        /// Separate from RebateHidden; each flag is stored on its own, and nothing in this class
        /// filters items by either.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Hidden", DbType="bit", UpdateCheck=UpdateCheck.Never)]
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
                    this.OnHiddenChanging(value);
                    this.SendPropertyChanging();
                    this._Hidden = value;
                    this.SendPropertyChanged("Hidden");
                    this.OnHiddenChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZoneId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
                    this.OnZoneIdChanging(value);
                    this.SendPropertyChanging();
                    this._ZoneId = value;
                    this.SendPropertyChanged("ZoneId");
                    this.OnZoneIdChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FlatRate", DbType="bit", UpdateCheck=UpdateCheck.Never)]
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
                    this.OnFlatRateChanging(value);
                    this.SendPropertyChanging();
                    this._FlatRate = value;
                    this.SendPropertyChanged("FlatRate");
                    this.OnFlatRateChanged();
                }
            }
        }

        /// <summary>
        /// Non-nullable char: a new item holds '\0' here until assigned, and the 'S' named in the
        /// DbType text is a database-side default rather than the field's starting value.
        /// </summary>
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

        /// <summary>
        /// Unlike the other columns this one sets no UpdateCheck, so LINQ to SQL's default applies
        /// and its original value takes part in the optimistic concurrency check when the row is
        /// updated.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AllowQuantityExceededOnCreate", DbType="Bit DEFAULT 1")]
        public bool AllowQuantityExceededOnCreate
        {
            get
            {
                return this._AllowQuantityExceededOnCreate;
            }
            set
            {
                if ((this._AllowQuantityExceededOnCreate != value))
                {
                    this.OnAllowQuantityExceededOnCreateChanging(value);
                    this.SendPropertyChanging();
                    this._AllowQuantityExceededOnCreate = value;
                    this.SendPropertyChanged("AllowQuantityExceededOnCreate");
                    this.OnAllowQuantityExceededOnCreateChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Order", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
                    this.OnOrderChanging(value);
                    this.SendPropertyChanging();
                    this._Order = value;
                    this.SendPropertyChanged("Order");
                    this.OnOrderChanged();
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

        /// <summary>
        /// Key of the self-reference; it points at the item this one was made from and backs
        /// MaterialOrderItem1.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalMaterialOrderItemId", DbType="bigint", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<long> OriginalMaterialOrderItemId
        {
            get
            {
                return this._OriginalMaterialOrderItemId;
            }
            set
            {
                if ((this._OriginalMaterialOrderItemId != value))
                {
					// Guarded by _MaterialOrderItem1; once that reference is loaded or assigned,
					// relinking goes through MaterialOrderItem1, which also moves this item
					// between the two items' MaterialOrderItems sets.
					if (this._MaterialOrderItem1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.OnOriginalMaterialOrderItemIdChanging(value);
                    this.SendPropertyChanging();
                    this._OriginalMaterialOrderItemId = value;
                    this.SendPropertyChanged("OriginalMaterialOrderItemId");
                    this.OnOriginalMaterialOrderItemIdChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuoteItemId", DbType="int", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<int> QuoteItemId
        {
            get
            {
                return this._QuoteItemId;
            }
            set
            {
                if ((this._QuoteItemId != value))
                {
                    this.OnQuoteItemIdChanging(value);
                    this.SendPropertyChanging();
                    this._QuoteItemId = value;
                    this.SendPropertyChanged("QuoteItemId");
                    this.OnQuoteItemIdChanged();
                }
            }
        }

        /// <summary>
        /// Key behind SpreadingSupplier, guarded by _SpreadingSupplier rather than by the haulier
        /// Supplier reference.
        /// </summary>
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
					// Once SpreadingSupplier has been loaded or assigned, only setting
					// SpreadingSupplier changes this key.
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> MinPrice
        {
            get
            {
                return this._MinPrice;
            }
            set
            {
                if ((this._MinPrice != value))
                {
                    this.OnMinPriceChanging(value);
                    this.SendPropertyChanging();
                    this._MinPrice = value;
                    this.SendPropertyChanged("MinPrice");
                    this.OnMinPriceChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaxPrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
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
                    this.OnMaxPriceChanging(value);
                    this.SendPropertyChanging();
                    this._MaxPrice = value;
                    this.SendPropertyChanged("MaxPrice");
                    this.OnMaxPriceChanged();
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RecurrenceJobQty", DbType="int", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<int> RecurrenceJobQty
        {
            get
            {
                return this._RecurrenceJobQty;
            }
            set
            {
                if ((this._RecurrenceJobQty != value))
                {
                    this.OnRecurrenceJobQtyChanging(value);
                    this.SendPropertyChanging();
                    this._RecurrenceJobQty = value;
                    this.SendPropertyChanged("RecurrenceJobQty");
                    this.OnRecurrenceJobQtyChanged();
                }
            }
        }

        /// <summary>
        /// Guarded by the FrequencySetup reference; the guard fires once FrequencySetup has been
        /// loaded or assigned, even if it was set to null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FrequencySetupId", DbType="int", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<int> FrequencySetupId
        {
            get
            {
                return this._FrequencySetupId;
            }
            set
            {
                if ((this._FrequencySetupId != value))
                {
					if (this._FrequencySetup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
                    this.OnFrequencySetupIdChanging(value);
                    this.SendPropertyChanging();
                    this._FrequencySetupId = value;
                    this.SendPropertyChanged("FrequencySetupId");
                    this.OnFrequencySetupIdChanged();
                }
            }
        }

        /// <summary>
        /// nvarchar(MAX) text column with no association or check in this class.
        /// </summary>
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

        /// <summary>
        /// One-to-many: each MaterialJobItem whose MaterialOrderItemId equals this Id belongs here,
        /// and the set is filled when first used if the item is attached to a context.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrderItem_MaterialJobItem", Storage="_MaterialJobItems", ThisKey="Id", OtherKey="MaterialOrderItemId")]
        public EntitySet<MaterialJobItem> MaterialJobItems
        {
            get
            {
                return this._MaterialJobItems;
            }
            set
            {
                // Assign replaces the set's whole contents with the given sequence; items leaving
                // run detach_MaterialJobItems and items arriving run attach_MaterialJobItems, so
                // their references follow.
                this._MaterialJobItems.Assign(value);
            }
        }

        /// <summary>
        /// Reverse side of MaterialOrderItem1: the same association name ties this set to
        /// OriginalMaterialOrderItemId on the other items.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrderItem_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="OriginalMaterialOrderItemId")]
        public EntitySet<MaterialOrderItem> MaterialOrderItems
        {
            get
            {
                return this._MaterialOrderItems;
            }
            set
            {
                // Replacing the set unlinks dropped items and links new ones through
                // detach_MaterialOrderItems and attach_MaterialOrderItems, which rewrite each
                // item's OriginalMaterialOrderItemId.
                this._MaterialOrderItems.Assign(value);
            }
        }

        /// <summary>
        /// PriceBanding children matched on MaterialOrderItemId, managed through
        /// attach_PriceBandings and detach_PriceBandings.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrderItem_PriceBanding", Storage="_PriceBandings", ThisKey="Id", OtherKey="MaterialOrderItemId")]
        public EntitySet<PriceBanding> PriceBandings
        {
            get
            {
                return this._PriceBandings;
            }
            set
            {
                // Assigning a sequence replaces all current bandings, and each removed banding is
                // unlinked from this item by its detach handler.
                this._PriceBandings.Assign(value);
            }
        }

        /// <summary>
        /// Relinks the item to another EWCCode: it drops this item from the old code's
        /// MaterialOrderItems set, stores the new reference, adds the item to the new code's set
        /// and copies the new code's Id into _EWCCodeId. Assigning null unlinks and clears the key.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_MaterialOrderItem", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
        public EWCCode EWCCode
        {
            get
            {
                return this._EWCCode.Entity;
            }
            set
            {
                // Reading Entity can load the current EWCCode when deferred loading is active, so
                // previousValue is the real current parent rather than only what was assigned.
                EWCCode previousValue = this._EWCCode.Entity;
                // The second test lets an assignment run on a fresh reference even when the value
                // equals the current null, so setting null on a new item still marks the reference
                // as assigned and clears the key.
                if (((previousValue != value) 
                            || (this._EWCCode.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        // Cleared before Remove: if the old parent's detach handler sets this
                        // property back to null, as this class's own detach handlers do for their
                        // children, the re-entered setter finds null already stored and does
                        // nothing more.
                        this._EWCCode.Entity = null;
                        // Removes this item from the old code's set so the old parent no longer
                        // lists it in memory.
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    // Stored before Add for the same reason: if Add runs the new parent's attach
                    // handler and that assigns this property again, the equality test above sees
                    // no change.
                    this._EWCCode.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
                        // Writes the private field directly, bypassing the EWCCodeId setter, whose
                        // guard would throw now that the reference is assigned; for example,
                        // linking code 7 sets the key to 7.
                        this._EWCCodeId = value.Id;
                    }
                    else
                    {
                        // Unlinking clears the key to null, so an EWCCodeId of 7 becomes null.
                        this._EWCCodeId = default(Nullable<int>);
                    }
                    // Only EWCCode is announced; listeners bound to EWCCodeId are not told that
                    // the key changed as well.
                    this.SendPropertyChanged("EWCCode");
                }
            }
        }

        /// <summary>
        /// Same pattern as EWCCode, keyed by PenId: the item moves from the old Pen's
        /// MaterialOrderItems to the new one's and _PenId follows the new Pen's Id, or becomes
        /// null.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Pen_MaterialOrderItem", Storage="_Pen", ThisKey="PenId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._Pen.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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

        /// <summary>
        /// Same pattern, keyed by PriceId; the PriceLevel column is left untouched when the linked
        /// Price changes.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_MaterialOrderItem", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._Price.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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

        /// <summary>
        /// Same pattern, keyed by ProductId; assigning a Product rewrites ProductId but leaves
        /// price and cost columns such as ProductPrice and ProductUnitCost as they were.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_MaterialOrderItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._Product.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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

        /// <summary>
        /// Same pattern, keyed by TaxCodeId; TaxAmount is not recomputed when the tax code changes.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_MaterialOrderItem", Storage="_TaxCode", ThisKey="TaxCodeId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._TaxCode.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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
        /// Same pattern, but the key it writes is UnitId, since that is the association's key for
        /// UnitOfSale.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_MaterialOrderItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._UnitOfSale.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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

        /// <summary>
        /// Same pattern, writing VatCodeId; the Vat amount column is not recomputed here.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_MaterialOrderItem", Storage="_VATCode", ThisKey="VatCodeId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._VATCode.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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

        /// <summary>
        /// Same pattern, keyed by VehicleTypeId.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_MaterialOrderItem", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._VehicleType.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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

        /// <summary>
        /// Writes HaulierId, the association's key, so assigning a Supplier here sets the haulier
        /// link and leaves SpreadingSupplierId alone.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_MaterialOrderItem", Storage="_Supplier", ThisKey="HaulierId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._Supplier.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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

        /// <summary>
        /// Simpler than the other reference setters: it stores the reference and rewrites ZoneId,
        /// but nothing on the Zone side is touched.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_MaterialOrderItem", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
        public Zone Zone
        {
            get
            {
                return this._Zone.Entity;
            }
            set
            {
                // Compares only the entities, so on a fresh reference assigning null does nothing:
                // ZoneId keeps its value and the reference stays unassigned, leaving the ZoneId
                // setter still usable.
                if ((this._Zone.Entity != value))
                {
                    this.SendPropertyChanging();
                    // No collection on Zone is updated, so only this item's reference and key
                    // change in memory.
                    this._Zone.Entity = value;
                    if ((value != null))
                    {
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

        /// <summary>
        /// Self-reference to the item this one was made from; assigning item A to item B sets B's
        /// OriginalMaterialOrderItemId to A's Id and adds B to A's MaterialOrderItems.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrderItem_MaterialOrderItem", Storage="_MaterialOrderItem1", ThisKey="OriginalMaterialOrderItemId", OtherKey="Id", IsForeignKey=true)]
        public MaterialOrderItem MaterialOrderItem1
        {
            get
            {
                return this._MaterialOrderItem1.Entity;
            }
            set
            {
                MaterialOrderItem previousValue = this._MaterialOrderItem1.Entity;
                if (((previousValue != value) 
                            || (this._MaterialOrderItem1.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._MaterialOrderItem1.Entity = null;
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._MaterialOrderItem1.Entity = value;
                    if ((value != null))
                    {
                        // value.MaterialOrderItems is the other item's own set, whose attach
                        // handler assigns MaterialOrderItem1 back to this item; the value stored
                        // just above makes that assignment a no-op.
                        value.MaterialOrderItems.Add(this);
                        this._OriginalMaterialOrderItemId = value.Id;
                    }
                    else
                    {
                        this._OriginalMaterialOrderItemId = default(Nullable<long>);
                    }
                    this.SendPropertyChanged("MaterialOrderItem1");
                }
            }
        }

        /// <summary>
        /// Same pattern, keyed by MaterialOrderId; moving an item between orders takes it out of
        /// the old order's MaterialOrderItems and puts it into the new order's.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrder_MaterialOrderItem", Storage="_MaterialOrder", ThisKey="MaterialOrderId", OtherKey="Id", IsForeignKey=true)]
        public MaterialOrder MaterialOrder
        {
            get
            {
                return this._MaterialOrder.Entity;
            }
            set
            {
                MaterialOrder previousValue = this._MaterialOrder.Entity;
                if (((previousValue != value) 
                            || (this._MaterialOrder.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._MaterialOrder.Entity = null;
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._MaterialOrder.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
                        this._MaterialOrderId = value.Id;
                    }
                    else
                    {
                        // default(long) is 0 because the key is not nullable, so after clearing,
                        // MaterialOrderId reads 0 rather than null.
                        this._MaterialOrderId = default(long);
                    }
                    this.SendPropertyChanged("MaterialOrder");
                }
            }
        }

        /// <summary>
        /// Stores the reference and rewrites SpreadingSupplierId only; no Supplier collection is
        /// changed.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_MaterialOrderItem1", Storage="_SpreadingSupplier", ThisKey="SpreadingSupplierId", OtherKey="Id", IsForeignKey=true)]
        public Supplier SpreadingSupplier
        {
            get
            {
                return this._SpreadingSupplier.Entity;
            }
            set
            {
                // Compares only the entities, so on a fresh reference assigning null leaves
                // SpreadingSupplierId as it was and the reference unassigned.
                if ((this._SpreadingSupplier.Entity != value))
                {
                    this.SendPropertyChanging();
                    this._SpreadingSupplier.Entity = value;
                    if ((value != null))
                    {
                        this._SpreadingSupplierId = value.Id;
                    }
                    else
                    {
                        this._SpreadingSupplierId = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("SpreadingSupplier");
                }
            }
        }

        /// <summary>
        /// Same pattern, keyed by OutletId; because TraficDirection and TraficDirectionAsInt read
        /// this reference, assigning another Outlet can change what they return.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_MaterialOrderItem", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._Outlet.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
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

        /// <summary>
        /// Same pattern, keyed by FrequencySetupId; IsRecurrence and RecurrenceJobQty are left
        /// unchanged.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="FrequencySetup_MaterialOrderItem", Storage="_FrequencySetup", ThisKey="FrequencySetupId", OtherKey="Id", IsForeignKey=true)]
        public FrequencySetup FrequencySetup
        {
            get
            {
                return this._FrequencySetup.Entity;
            }
            set
            {
                FrequencySetup previousValue = this._FrequencySetup.Entity;
                if (((previousValue != value) 
                            || (this._FrequencySetup.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._FrequencySetup.Entity = null;
                        previousValue.MaterialOrderItems.Remove(this);
                    }
                    this._FrequencySetup.Entity = value;
                    if ((value != null))
                    {
                        value.MaterialOrderItems.Add(this);
                        this._FrequencySetupId = value.Id;
                    }
                    else
                    {
                        this._FrequencySetupId = default(Nullable<int>);
                    }
                    this.SendPropertyChanged("FrequencySetup");
                }
            }
        }

        /// <summary>
        /// Raised by every column setter, every reference setter that makes a change and every
        /// attach and detach handler, always with the shared empty-name arguments.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised after each column and reference change with that property's name; attach and
        /// detach handlers raise no changed notice of their own.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a derived class can change how the notice is raised; the event is read once
        /// into the test and again for the call, with no local copy.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// A new PropertyChangedEventArgs is built for each notice because, unlike the changing
        /// notice, it carries the property name.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called by _MaterialJobItems when a job item is added; the changing notice comes first so
        /// the tracker records this item before the link is made.
        /// </summary>
        private void attach_MaterialJobItems(MaterialJobItem entity)
        {
            this.SendPropertyChanging();
            // Goes through the child's MaterialOrderItem setter, which, if it follows the pattern
            // used in this class, writes the child's key from this Id; for a new item that Id is
            // still 0 at this point.
            entity.MaterialOrderItem = this;
        }

        /// <summary>
        /// Called when a job item leaves the set; it unlinks the child by nulling its reference,
        /// which removes the child from the set in memory but does not delete it here.
        /// </summary>
        private void detach_MaterialJobItems(MaterialJobItem entity)
        {
            this.SendPropertyChanging();
            entity.MaterialOrderItem = null;
        }

        /// <summary>
        /// Called when an item is added to MaterialOrderItems; setting the child's
        /// MaterialOrderItem1 to this writes the child's OriginalMaterialOrderItemId from this Id.
        /// </summary>
        private void attach_MaterialOrderItems(MaterialOrderItem entity)
        {
            this.SendPropertyChanging();
            entity.MaterialOrderItem1 = this;
        }

        /// <summary>
        /// Called when an item leaves MaterialOrderItems; clearing MaterialOrderItem1 also sets the
        /// child's OriginalMaterialOrderItemId to null through that setter.
        /// </summary>
        private void detach_MaterialOrderItems(MaterialOrderItem entity)
        {
            this.SendPropertyChanging();
            entity.MaterialOrderItem1 = null;
        }

        /// <summary>
        /// Called when a PriceBanding is added; it makes the banding point at this item through the
        /// banding's own MaterialOrderItem property.
        /// </summary>
        private void attach_PriceBandings(PriceBanding entity)
        {
            this.SendPropertyChanging();
            entity.MaterialOrderItem = this;
        }

        /// <summary>
        /// Called when a PriceBanding leaves the set; it clears the banding's reference to this
        /// item, and nothing here removes the banding row itself.
        /// </summary>
        private void detach_PriceBandings(PriceBanding entity)
        {
            this.SendPropertyChanging();
            entity.MaterialOrderItem = null;
        }
    }
}
