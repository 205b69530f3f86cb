/*
 * Maps each row of the dbo.InvoiceItem table to one object for LINQ to SQL, with a private field
 * per column and three EntityRef links to an Invoice, a TransactionItem and an Address. Every
 * column setter first compares the new value with the stored one. Only when they differ does it
 * raise PropertyChanging, write the field, then raise PropertyChanged with the property's name; a
 * change tracker listening to these events learns from them that the item is dirty. Three key
 * setters refuse to change once their association has been loaded or assigned. Those keys are
 * changed through the association properties instead, which update the related entity's
 * InvoiceItems collection on both sides and copy the related Id into the key field. No column
 * takes part in update conflict checks, and the identity key is filled in from the database after
 * insert.
 */
namespace Zalronia.DataBase {
    /// <summary>
    /// LINQ to SQL builds its queries from the ColumnAttribute and AssociationAttribute on each
    /// property below. Where a Storage name is given, it reads and writes that private field
    /// directly when it loads a row. Loading therefore raises no change events and does not trip
    /// the foreign key guards in the setters.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.InvoiceItem")]
    public class InvoiceItem : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Backing field for the identity key. It stays 0 on a new item until the insert is
        /// submitted and the value the database generated is read back into it.
        /// </summary>
        private long _Id;

        private long _InvoiceId;

        /// <summary>
        /// Nullable fields such as this one map columns that allow NULL. A null here is written
        /// back as NULL, not as zero, and null and 0 count as different values in every setter
        /// comparison.
        /// </summary>
        private global::System.Nullable<long> _ContractItemId;

        /// <summary>
        /// Written in two places: the TransactionItemId setter, and the TransactionItem association
        /// setter, which assigns it straight from the related entity's Id without going through the
        /// property.
        /// </summary>
        private global::System.Nullable<long> _TransactionItemId;

        private string _ProductDescription;

        private global::System.Nullable<global::System.DateTime> _EventTimestamp;

        private global::System.Nullable<int> _ProductCapacity;

        private global::System.Nullable<int> _ProductFrequency;

        private global::System.Nullable<decimal> _Quantity;

        private global::System.Nullable<decimal> _UnitPrice;

        private global::System.Nullable<decimal> _UnitPriceOverride;

        /// <summary>
        /// The Storage string in this column's attribute must match this field name exactly,
        /// spelling included, because LINQ to SQL finds the field by that string when it loads or
        /// saves the column.
        /// </summary>
        private global::System.Nullable<int> _UnitPriceFrequencyOveride;

        private global::System.Nullable<int> _Days;

        private global::System.Nullable<decimal> _DailyPrice;

        private global::System.Nullable<decimal> _TotalPrice;

        private global::System.Nullable<decimal> _HaulPrice;

        private global::System.Nullable<decimal> _Vat;

        private global::System.Nullable<long> _CollectionId;

        private string _CollectionAddressName;

        private string _CollectionAddress1;

        private string _CollectionAddress2;

        private string _CollectionAddress3;

        private string _CollectionAddress4;

        private string _CollectionTown;

        private string _CollectionCounty;

        private string _CollectionPostcode;

        private string _AccountName;

        private string _AccountRef;

        private string _AccountAddress1;

        private string _AccountAddress2;

        private string _AccountAddress3;

        private string _AccountAddress4;

        private string _AccountTown;

        private string _AccountCounty;

        private string _AccountPostcode;

        private string _VehicleReg;

        private string _VehicleDriver;

        private global::System.Nullable<int> _TradeContractId;

        private string _TradeContractRef;

        private string _WasteType;

        private string _UnitOfSaleCode;

        private string _UnitOfSaleDescription;

        private string _Outlet;

        private string _VatCode;

        private global::System.Nullable<decimal> _VatRate;

        private string _RFID;

        private string _ExceptionText;

        private global::System.Nullable<decimal> _Grossweight;

        private global::System.Nullable<decimal> _Tareweight;

        private global::System.Nullable<decimal> _Netweight;

        private string _Notes;

        private string _ContractOrderNo;

        private string _ContractItemOrderNo;

        private global::System.Nullable<int> _ProductId;

        private global::System.Nullable<int> _OutletId;

        private string _ProductCode;

        private global::System.Nullable<decimal> _QtyMultiplier;

        private global::System.Nullable<int> _AddressId;

        private global::System.Nullable<decimal> _BaseDivider;

        private string _BinsOnSite;

        private string _CollectionsPerFreq;

        private global::System.Nullable<bool> _Consolidated;

        private global::System.Nullable<bool> _ConsolidatedDate;

        private global::System.Nullable<bool> _CreateZeroValueInvoiceData;

        /// <summary>
        /// Unlike most flags here, _Deleted is a plain bool, and so is _ProductFreeForm further
        /// down. A new item therefore holds false for both rather than null until they are set.
        /// </summary>
        private bool _Deleted;

        private global::System.Nullable<decimal> _ProductPrice;

        /// <summary>
        /// Backs the public PostedNominalCode property. The two are joined only through the Storage
        /// string, so renaming this field means updating that attribute as well.
        /// </summary>
        private string _PostedLedgerCode;

        private string _PostedCostCentreCode;

        private string _PostedDepartmentCode;

        private global::System.Nullable<decimal> _HaulPriceTotal;

        private string _PostedHaulSaleNominalCode;

        private string _PostedHaulSaleCostCentreCode;

        private string _PostedHaulSaleDepartmentCode;

        private string _PostedTaxSaleNominalCode;

        private string _PostedTaxSaleCostCentreCode;

        private string _PostedTaxSaleDepartmentCode;

        private global::System.Nullable<bool> _PortalCreated;

        private global::System.Nullable<long> _PortalId;

        private global::System.Nullable<decimal> _CHUnitPrice;

        private global::System.Nullable<decimal> _CHTotalPrice;

        private global::System.Nullable<decimal> _CHDailyPrice;

        private global::System.Nullable<int> _CompanyId;

        private string _CompanyCode;

        private string _InvoiceNotes;

        private global::System.Nullable<decimal> _TotalProductPrice;

        private global::System.Nullable<decimal> _CHQuantity;

        private string _Period;

        private string _ThirdPartyContractNo;

        private bool _ProductFreeForm;

        private string _ProductFreeFormText;

        private global::System.Nullable<global::System.Guid> _ExternalItemId;

        private string _AccountAddressName;

        private global::System.Nullable<int> _WasteTypeId;

        private string _WasteTypeDescription;

        /// <summary>
        /// Backs the public UnitOfSaleId property; the attribute's Storage string is what links the
        /// two names.
        /// </summary>
        private global::System.Nullable<int> _UnitOfSaleCodeId;

        private global::System.Nullable<global::System.DateTime> _Created;

        private string _CreatedBy;

        private global::System.Nullable<global::System.DateTime> _LastModified;

        private string _LastModifiedBy;

        private global::System.Nullable<int> _CreditingType;

        /// <summary>
        /// Each EntityRef holds the single related row for one association. A default EntityRef has
        /// neither a loaded value nor a deferred source, so HasLoadedOrAssignedValue is false until
        /// an entity is assigned or one is loaded through it.
        /// </summary>
        private global::System.Data.Linq.EntityRef<Invoice> _Invoice;

        private global::System.Data.Linq.EntityRef<TransactionItem> _TransactionItem;

        private global::System.Data.Linq.EntityRef<Address> _Address;

        public InvoiceItem() {
            // All three references are reset to their default, which leaves every association
            // empty and unloaded. Because of that, InvoiceId, TransactionItemId and AddressId can
            // still be set directly on a freshly built item, until the matching association
            // property is assigned.
            this._Invoice = default(global::System.Data.Linq.EntityRef<Invoice>);
            this._TransactionItem = default(global::System.Data.Linq.EntityRef<TransactionItem>);
            this._Address = default(global::System.Data.Linq.EntityRef<Address>);
        }

        /// <summary>
        /// Identity primary key. IsDbGenerated keeps it out of INSERT statements, and
        /// AutoSync.OnInsert reads the generated value back into _Id once SubmitChanges inserts the
        /// row. UpdateCheck.Never is used on every column in this class. It leaves a column out of
        /// the WHERE clause built for updates and deletes, so a row is matched by its key alone.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Id", AutoSync = global::System.Data.Linq.Mapping.AutoSync.OnInsert, DbType = "BigInt NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public long Id {
            get {
                return this._Id;
            }
            set {
                // The equality guard means that assigning the value already held raises no events
                // and marks nothing as changed. For example, assigning 5 while _Id is 5 returns at
                // once.
                if ((this._Id != value)) {
                    // PropertyChanging fires before the write so that a listener tracking changes
                    // can take its copy of the original values while they are still unchanged.
                    // Moving this call after the assignment would let that copy hold the new value
                    // as the original.
                    this.SendPropertyChanging();
                    this._Id = value;
                    // The string passed must be the property name, because PropertyChanged
                    // listeners such as data bindings match on it to refresh the right member.
                    this.SendPropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// BigInt NOT NULL maps to a non-nullable long, so an item that has no Invoice holds 0 here
        /// rather than null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_InvoiceId", DbType = "BigInt NOT NULL", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public long InvoiceId {
            get {
                return this._InvoiceId;
            }
            set {
                if ((this._InvoiceId != value)) {
                    // Once the Invoice reference has been loaded or assigned, changing the raw key
                    // would leave the key and the reference pointing at different invoices, so the
                    // setter throws instead. To move the item to another invoice, assign the
                    // Invoice property. The check only runs when the new key differs, so
                    // reassigning the current key never throws.
                    if (this._Invoice.HasLoadedOrAssignedValue) {
                        throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._InvoiceId = value;
                    this.SendPropertyChanged("InvoiceId");
                }
            }
        }
        
        /// <summary>
        /// No association in this class uses this key, so its setter has no foreign key guard and
        /// accepts any long or null at any time.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ContractItemId", DbType = "BigInt", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<long> ContractItemId {
            get {
                return this._ContractItemId;
            }
            set {
                if ((this._ContractItemId != value)) {
                    this.SendPropertyChanging();
                    this._ContractItemId = value;
                    this.SendPropertyChanged("ContractItemId");
                }
            }
        }
        
        /// <summary>
        /// Nullable key: null means the item has no TransactionItem. The TransactionItem setter
        /// also writes null here when it is given null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TransactionItemId", DbType = "BigInt", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<long> TransactionItemId {
            get {
                return this._TransactionItemId;
            }
            set {
                if ((this._TransactionItemId != value)) {
                    // The same guard as on InvoiceId. After TransactionItem has been loaded or
                    // set, even assigning null here throws. To clear the link, set TransactionItem
                    // to null, which also nulls this key.
                    if (this._TransactionItem.HasLoadedOrAssignedValue) {
                        throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._TransactionItemId = value;
                    this.SendPropertyChanged("TransactionItemId");
                }
            }
        }
        
        /// <summary>
        /// NVarChar(MAX) holds Unicode text of any practical length. The string != comparison
        /// checks contents, so assigning an equal string from another instance raises no events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProductDescription", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string ProductDescription {
            get {
                return this._ProductDescription;
            }
            set {
                if ((this._ProductDescription != value)) {
                    this.SendPropertyChanging();
                    this._ProductDescription = value;
                    this.SendPropertyChanged("ProductDescription");
                }
            }
        }
        
        /// <summary>
        /// Nullable DateTime comparison looks at ticks only. Assigning the same moment with a
        /// different DateTimeKind therefore counts as no change and keeps the old Kind.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_EventTimestamp", DbType = "DateTime", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<System.DateTime> EventTimestamp {
            get {
                return this._EventTimestamp;
            }
            set {
                if ((this._EventTimestamp != value)) {
                    this.SendPropertyChanging();
                    this._EventTimestamp = value;
                    this.SendPropertyChanged("EventTimestamp");
                }
            }
        }
        
        /// <summary>
        /// The lifted != treats null and 0 as different. Changing ProductCapacity from null to 0
        /// raises both events, while 0 to 0 raises none.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProductCapacity", DbType = "Int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> ProductCapacity {
            get {
                return this._ProductCapacity;
            }
            set {
                if ((this._ProductCapacity != value)) {
                    this.SendPropertyChanging();
                    this._ProductCapacity = value;
                    this.SendPropertyChanged("ProductCapacity");
                }
            }
        }
        
        /// <summary>
        /// An int column with no range check in the setter, so negative or zero frequencies are
        /// accepted here and stored as given.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProductFrequency", DbType = "Int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> ProductFrequency {
            get {
                return this._ProductFrequency;
            }
            set {
                if ((this._ProductFrequency != value)) {
                    this.SendPropertyChanging();
                    this._ProductFrequency = value;
                    this.SendPropertyChanged("ProductFrequency");
                }
            }
        }
        
        /// <summary>
        /// Decimal(9,3) allows six digits before the point and three after, so the largest value it
        /// holds is 999999.999. Decimal equality ignores trailing zeros: with 2.5 held, assigning
        /// 2.50 is no change, raises nothing, and the field keeps 2.5.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Quantity", DbType = "Decimal(9,3)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> Quantity {
            get {
                return this._Quantity;
            }
            set {
                if ((this._Quantity != value)) {
                    this.SendPropertyChanging();
                    this._Quantity = value;
                    this.SendPropertyChanged("Quantity");
                }
            }
        }
        
        /// <summary>
        /// The SQL money type keeps four decimal places, so digits beyond the fourth on the C#
        /// decimal are not kept by the column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UnitPrice", DbType = "Money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> UnitPrice {
            get {
                return this._UnitPrice;
            }
            set {
                if ((this._UnitPrice != value)) {
                    this.SendPropertyChanging();
                    this._UnitPrice = value;
                    this.SendPropertyChanged("UnitPrice");
                }
            }
        }
        
        /// <summary>
        /// A separate money column from UnitPrice. Setting one never changes the other, and null
        /// here differs from an override of 0 in the setter comparison.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UnitPriceOverride", DbType = "Money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> UnitPriceOverride {
            get {
                return this._UnitPriceOverride;
            }
            set {
                if ((this._UnitPriceOverride != value)) {
                    this.SendPropertyChanging();
                    this._UnitPriceOverride = value;
                    this.SendPropertyChanged("UnitPriceOverride");
                }
            }
        }
        
        /// <summary>
        /// PropertyChanged reports this exact name, so bindings and listeners must use the same
        /// spelling to react to it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UnitPriceFrequencyOveride", DbType = "Int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> UnitPriceFrequencyOveride {
            get {
                return this._UnitPriceFrequencyOveride;
            }
            set {
                if ((this._UnitPriceFrequencyOveride != value)) {
                    this.SendPropertyChanging();
                    this._UnitPriceFrequencyOveride = value;
                    this.SendPropertyChanged("UnitPriceFrequencyOveride");
                }
            }
        }
        
        /// <summary>
        /// Nothing here links Days to DailyPrice or TotalPrice. Each is stored exactly as assigned,
        /// so any product of days and price has to be worked out before it is set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Days", DbType = "Int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> Days {
            get {
                return this._Days;
            }
            set {
                if ((this._Days != value)) {
                    this.SendPropertyChanging();
                    this._Days = value;
                    this.SendPropertyChanged("Days");
                }
            }
        }
        
        /// <summary>
        /// Money column, nullable, so an unpriced day and a price of 0 stay distinguishable.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_DailyPrice", DbType = "Money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> DailyPrice {
            get {
                return this._DailyPrice;
            }
            set {
                if ((this._DailyPrice != value)) {
                    this.SendPropertyChanging();
                    this._DailyPrice = value;
                    this.SendPropertyChanged("DailyPrice");
                }
            }
        }
        
        /// <summary>
        /// Stored, not derived: the getter returns the value last set or loaded, even if Quantity,
        /// UnitPrice or Days change afterwards.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TotalPrice", DbType = "Money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> TotalPrice {
            get {
                return this._TotalPrice;
            }
            set {
                if ((this._TotalPrice != value)) {
                    this.SendPropertyChanging();
                    this._TotalPrice = value;
                    this.SendPropertyChanged("TotalPrice");
                }
            }
        }
        
        /// <summary>
        /// Money column independent of HaulPriceTotal, which has its own narrower decimal type
        /// further down.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_HaulPrice", DbType = "Money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> HaulPrice {
            get {
                return this._HaulPrice;
            }
            set {
                if ((this._HaulPrice != value)) {
                    this.SendPropertyChanging();
                    this._HaulPrice = value;
                    this.SendPropertyChanged("HaulPrice");
                }
            }
        }
        
        /// <summary>
        /// Decimal(18,3) leaves fifteen integer digits and three fractional ones, so an amount such
        /// as 12.3456 carries one more place than the column keeps.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Vat", DbType = "Decimal(18,3)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> Vat {
            get {
                return this._Vat;
            }
            set {
                if ((this._Vat != value)) {
                    this.SendPropertyChanging();
                    this._Vat = value;
                    this.SendPropertyChanged("Vat");
                }
            }
        }
        
        /// <summary>
        /// BigInt and nullable, with no association and no guard here, so it can be set freely.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionId", DbType = "BigInt", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<long> CollectionId {
            get {
                return this._CollectionId;
            }
            set {
                if ((this._CollectionId != value)) {
                    this.SendPropertyChanging();
                    this._CollectionId = value;
                    this.SendPropertyChanged("CollectionId");
                }
            }
        }
        
        /// <summary>
        /// This and the collection address columns down to CollectionPostcode are plain columns of
        /// this row, separate from the Address association. Setting Address does not fill them, and
        /// setting them does not touch AddressId.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionAddressName", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionAddressName {
            get {
                return this._CollectionAddressName;
            }
            set {
                if ((this._CollectionAddressName != value)) {
                    this.SendPropertyChanging();
                    this._CollectionAddressName = value;
                    this.SendPropertyChanged("CollectionAddressName");
                }
            }
        }
        
        /// <summary>
        /// Four numbered address lines, each NVarChar(MAX), follow the same compare, notify, write
        /// pattern and accept null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionAddress1", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionAddress1 {
            get {
                return this._CollectionAddress1;
            }
            set {
                if ((this._CollectionAddress1 != value)) {
                    this.SendPropertyChanging();
                    this._CollectionAddress1 = value;
                    this.SendPropertyChanged("CollectionAddress1");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionAddress2", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionAddress2 {
            get {
                return this._CollectionAddress2;
            }
            set {
                if ((this._CollectionAddress2 != value)) {
                    this.SendPropertyChanging();
                    this._CollectionAddress2 = value;
                    this.SendPropertyChanged("CollectionAddress2");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionAddress3", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionAddress3 {
            get {
                return this._CollectionAddress3;
            }
            set {
                if ((this._CollectionAddress3 != value)) {
                    this.SendPropertyChanging();
                    this._CollectionAddress3 = value;
                    this.SendPropertyChanged("CollectionAddress3");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionAddress4", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionAddress4 {
            get {
                return this._CollectionAddress4;
            }
            set {
                if ((this._CollectionAddress4 != value)) {
                    this.SendPropertyChanging();
                    this._CollectionAddress4 = value;
                    this.SendPropertyChanged("CollectionAddress4");
                }
            }
        }
        
        /// <summary>
        /// Town and county are unbounded text columns, while the postcode below is capped at 50
        /// characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionTown", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionTown {
            get {
                return this._CollectionTown;
            }
            set {
                if ((this._CollectionTown != value)) {
                    this.SendPropertyChanging();
                    this._CollectionTown = value;
                    this.SendPropertyChanged("CollectionTown");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionCounty", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionCounty {
            get {
                return this._CollectionCounty;
            }
            set {
                if ((this._CollectionCounty != value)) {
                    this.SendPropertyChanging();
                    this._CollectionCounty = value;
                    this.SendPropertyChanged("CollectionCounty");
                }
            }
        }
        
        /// <summary>
        /// The column holds at most 50 characters, but the setter does not check length. A longer
        /// string is accepted in memory, and only the database can refuse it when changes are
        /// submitted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionPostcode", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionPostcode {
            get {
                return this._CollectionPostcode;
            }
            set {
                if ((this._CollectionPostcode != value)) {
                    this.SendPropertyChanging();
                    this._CollectionPostcode = value;
                    this.SendPropertyChanged("CollectionPostcode");
                }
            }
        }

        /// <summary>
        /// The account columns from here to AccountPostcode are independent text columns with
        /// change notification, the same shape as the collection group and tied to no entity.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountName", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountName {
            get {
                return this._AccountName;
            }
            set {
                if ((this._AccountName != value)) {
                    this.SendPropertyChanging();
                    this._AccountName = value;
                    this.SendPropertyChanged("AccountName");
                }
            }
        }
        
        /// <summary>
        /// Limited to 50 characters by the column; the setter does not trim or check it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountRef", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountRef {
            get {
                return this._AccountRef;
            }
            set {
                if ((this._AccountRef != value)) {
                    this.SendPropertyChanging();
                    this._AccountRef = value;
                    this.SendPropertyChanged("AccountRef");
                }
            }
        }
        
        /// <summary>
        /// The account address lines are NVarChar(MAX), so unlike the reference and postcode they
        /// have no length cap in the column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountAddress1", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountAddress1 {
            get {
                return this._AccountAddress1;
            }
            set {
                if ((this._AccountAddress1 != value)) {
                    this.SendPropertyChanging();
                    this._AccountAddress1 = value;
                    this.SendPropertyChanged("AccountAddress1");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountAddress2", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountAddress2 {
            get {
                return this._AccountAddress2;
            }
            set {
                if ((this._AccountAddress2 != value)) {
                    this.SendPropertyChanging();
                    this._AccountAddress2 = value;
                    this.SendPropertyChanged("AccountAddress2");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountAddress3", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountAddress3 {
            get {
                return this._AccountAddress3;
            }
            set {
                if ((this._AccountAddress3 != value)) {
                    this.SendPropertyChanging();
                    this._AccountAddress3 = value;
                    this.SendPropertyChanged("AccountAddress3");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountAddress4", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountAddress4 {
            get {
                return this._AccountAddress4;
            }
            set {
                if ((this._AccountAddress4 != value)) {
                    this.SendPropertyChanging();
                    this._AccountAddress4 = value;
                    this.SendPropertyChanged("AccountAddress4");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountTown", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountTown {
            get {
                return this._AccountTown;
            }
            set {
                if ((this._AccountTown != value)) {
                    this.SendPropertyChanging();
                    this._AccountTown = value;
                    this.SendPropertyChanged("AccountTown");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountCounty", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountCounty {
            get {
                return this._AccountCounty;
            }
            set {
                if ((this._AccountCounty != value)) {
                    this.SendPropertyChanging();
                    this._AccountCounty = value;
                    this.SendPropertyChanged("AccountCounty");
                }
            }
        }
        
        /// <summary>
        /// 50 characters at most in the column, the same limit as CollectionPostcode.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountPostcode", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountPostcode {
            get {
                return this._AccountPostcode;
            }
            set {
                if ((this._AccountPostcode != value)) {
                    this.SendPropertyChanging();
                    this._AccountPostcode = value;
                    this.SendPropertyChanged("AccountPostcode");
                }
            }
        }

        /// <summary>
        /// NVarChar(50); an overlong registration string is only rejected when the database
        /// receives it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VehicleReg", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string VehicleReg {
            get {
                return this._VehicleReg;
            }
            set {
                if ((this._VehicleReg != value)) {
                    this.SendPropertyChanging();
                    this._VehicleReg = value;
                    this.SendPropertyChanged("VehicleReg");
                }
            }
        }
        
        /// <summary>
        /// Stored as free text up to 50 characters, not as a link to any entity.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VehicleDriver", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string VehicleDriver {
            get {
                return this._VehicleDriver;
            }
            set {
                if ((this._VehicleDriver != value)) {
                    this.SendPropertyChanging();
                    this._VehicleDriver = value;
                    this.SendPropertyChanged("VehicleDriver");
                }
            }
        }
        
        /// <summary>
        /// The trade contract is described by two columns, this int and the TradeContractRef text.
        /// The class keeps them apart and does not check that they agree.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TradeContractId", DbType = "Int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> TradeContractId {
            get {
                return this._TradeContractId;
            }
            set {
                if ((this._TradeContractId != value)) {
                    this.SendPropertyChanging();
                    this._TradeContractId = value;
                    this.SendPropertyChanged("TradeContractId");
                }
            }
        }
        
        /// <summary>
        /// Unbounded text, set separately from TradeContractId.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TradeContractRef", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string TradeContractRef {
            get {
                return this._TradeContractRef;
            }
            set {
                if ((this._TradeContractRef != value)) {
                    this.SendPropertyChanging();
                    this._TradeContractRef = value;
                    this.SendPropertyChanged("TradeContractRef");
                }
            }
        }
        
        /// <summary>
        /// A 50 character column, separate from WasteTypeId and WasteTypeDescription further down.
        /// Each is set on its own and none updates another.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_WasteType", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string WasteType {
            get {
                return this._WasteType;
            }
            set {
                if ((this._WasteType != value)) {
                    this.SendPropertyChanging();
                    this._WasteType = value;
                    this.SendPropertyChanged("WasteType");
                }
            }
        }
        
        /// <summary>
        /// Text code, separate from the numeric UnitOfSaleId column; the setters do not keep them
        /// in step.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UnitOfSaleCode", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string UnitOfSaleCode {
            get {
                return this._UnitOfSaleCode;
            }
            set {
                if ((this._UnitOfSaleCode != value)) {
                    this.SendPropertyChanging();
                    this._UnitOfSaleCode = value;
                    this.SendPropertyChanged("UnitOfSaleCode");
                }
            }
        }
        
        /// <summary>
        /// Description text stored on the row, independent of UnitOfSaleCode.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UnitOfSaleDescription", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string UnitOfSaleDescription {
            get {
                return this._UnitOfSaleDescription;
            }
            set {
                if ((this._UnitOfSaleDescription != value)) {
                    this.SendPropertyChanging();
                    this._UnitOfSaleDescription = value;
                    this.SendPropertyChanged("UnitOfSaleDescription");
                }
            }
        }
        
        /// <summary>
        /// Text column distinct from OutletId; setting either leaves the other as it was.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Outlet", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string Outlet {
            get {
                return this._Outlet;
            }
            set {
                if ((this._Outlet != value)) {
                    this.SendPropertyChanging();
                    this._Outlet = value;
                    this.SendPropertyChanged("Outlet");
                }
            }
        }
        
        /// <summary>
        /// Limited to 50 characters; it is not checked against VatRate in this class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VatCode", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string VatCode {
            get {
                return this._VatCode;
            }
            set {
                if ((this._VatCode != value)) {
                    this.SendPropertyChanging();
                    this._VatCode = value;
                    this.SendPropertyChanged("VatCode");
                }
            }
        }
        
        /// <summary>
        /// Stored with three decimal places. No conversion is applied in the setter, so the value
        /// is kept in whatever form it was assigned.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_VatRate", DbType = "Decimal(18,3)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> VatRate {
            get {
                return this._VatRate;
            }
            set {
                if ((this._VatRate != value)) {
                    this.SendPropertyChanging();
                    this._VatRate = value;
                    this.SendPropertyChanged("VatRate");
                }
            }
        }
        
        /// <summary>
        /// Unbounded text; the setter does no parsing or format check.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_RFID", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string RFID {
            get {
                return this._RFID;
            }
            set {
                if ((this._RFID != value)) {
                    this.SendPropertyChanging();
                    this._RFID = value;
                    this.SendPropertyChanged("RFID");
                }
            }
        }
        
        /// <summary>
        /// Free text of any length, and null when nothing has been set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ExceptionText", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string ExceptionText {
            get {
                return this._ExceptionText;
            }
            set {
                if ((this._ExceptionText != value)) {
                    this.SendPropertyChanging();
                    this._ExceptionText = value;
                    this.SendPropertyChanged("ExceptionText");
                }
            }
        }
        
        /// <summary>
        /// Decimal(9,2) caps the weight at 9999999.99, with two places kept.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Grossweight", DbType = "Decimal(9,2)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> Grossweight {
            get {
                return this._Grossweight;
            }
            set {
                if ((this._Grossweight != value)) {
                    this.SendPropertyChanging();
                    this._Grossweight = value;
                    this.SendPropertyChanged("Grossweight");
                }
            }
        }
        
        /// <summary>
        /// Same type and range as Grossweight, and set independently of it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Tareweight", DbType = "Decimal(9,2)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> Tareweight {
            get {
                return this._Tareweight;
            }
            set {
                if ((this._Tareweight != value)) {
                    this.SendPropertyChanging();
                    this._Tareweight = value;
                    this.SendPropertyChanged("Tareweight");
                }
            }
        }
        
        /// <summary>
        /// Netweight is stored as given; the class never computes it. Setting Grossweight to
        /// 1200.00 and Tareweight to 300.00 leaves Netweight unchanged until other code sets it to
        /// 900.00.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Netweight", DbType = "Decimal(9,2)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> Netweight {
            get {
                return this._Netweight;
            }
            set {
                if ((this._Netweight != value)) {
                    this.SendPropertyChanging();
                    this._Netweight = value;
                    this.SendPropertyChanged("Netweight");
                }
            }
        }
        
        /// <summary>
        /// VarChar rather than NVarChar like the other text columns, so the column uses a
        /// single-byte code page, and characters outside it may not survive a round trip.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Notes", DbType = "VarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string Notes {
            get {
                return this._Notes;
            }
            set {
                if ((this._Notes != value)) {
                    this.SendPropertyChanging();
                    this._Notes = value;
                    this.SendPropertyChanged("Notes");
                }
            }
        }
        
        /// <summary>
        /// Contract and item order numbers are two separate text columns with no link between them
        /// here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ContractOrderNo", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string ContractOrderNo {
            get {
                return this._ContractOrderNo;
            }
            set {
                if ((this._ContractOrderNo != value)) {
                    this.SendPropertyChanging();
                    this._ContractOrderNo = value;
                    this.SendPropertyChanged("ContractOrderNo");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ContractItemOrderNo", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string ContractItemOrderNo {
            get {
                return this._ContractItemOrderNo;
            }
            set {
                if ((this._ContractItemOrderNo != value)) {
                    this.SendPropertyChanging();
                    this._ContractItemOrderNo = value;
                    this.SendPropertyChanged("ContractItemOrderNo");
                }
            }
        }
        
        /// <summary>
        /// Int key with no association in this class, so it is stored without any guard.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProductId", DbType = "Int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> ProductId {
            get {
                return this._ProductId;
            }
            set {
                if ((this._ProductId != value)) {
                    this.SendPropertyChanging();
                    this._ProductId = value;
                    this.SendPropertyChanged("ProductId");
                }
            }
        }
        
        /// <summary>
        /// Numeric counterpart to the Outlet text column; they are not kept in step.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_OutletId", DbType = "Int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> OutletId {
            get {
                return this._OutletId;
            }
            set {
                if ((this._OutletId != value)) {
                    this.SendPropertyChanging();
                    this._OutletId = value;
                    this.SendPropertyChanged("OutletId");
                }
            }
        }
        
        /// <summary>
        /// Limited to 50 characters; the setter does not check it against ProductId.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProductCode", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string ProductCode {
            get {
                return this._ProductCode;
            }
            set {
                if ((this._ProductCode != value)) {
                    this.SendPropertyChanging();
                    this._ProductCode = value;
                    this.SendPropertyChanged("ProductCode");
                }
            }
        }
        
        /// <summary>
        /// Scale 0 means the column keeps whole numbers only, so a multiplier such as 1.5 set here
        /// cannot keep its fraction once stored.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_QtyMultiplier", DbType = "Decimal(38,0)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> QtyMultiplier {
            get {
                return this._QtyMultiplier;
            }
            set {
                if ((this._QtyMultiplier != value)) {
                    this.SendPropertyChanging();
                    this._QtyMultiplier = value;
                    this.SendPropertyChanged("QtyMultiplier");
                }
            }
        }
        
        /// <summary>
        /// Nullable int key for the Address association. Null means no address, and the Address
        /// setter writes null here when it is given null.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AddressId", DbType = "Int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> AddressId {
            get {
                return this._AddressId;
            }
            set {
                if ((this._AddressId != value)) {
                    // Throws once Address has been loaded or assigned, for the same reason as the
                    // other key guards. Change the address through the Address property instead.
                    if (this._Address.HasLoadedOrAssignedValue) {
                        throw new global::System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._AddressId = value;
                    this.SendPropertyChanged("AddressId");
                }
            }
        }
        
        /// <summary>
        /// Nullable decimal with three places. The setter accepts null and 0 alike, so any code
        /// that divides by it has to handle both itself.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_BaseDivider", DbType = "Decimal(18,3)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> BaseDivider {
            get {
                return this._BaseDivider;
            }
            set {
                if ((this._BaseDivider != value)) {
                    this.SendPropertyChanging();
                    this._BaseDivider = value;
                    this.SendPropertyChanged("BaseDivider");
                }
            }
        }
        
        /// <summary>
        /// Held as text up to 50 characters, not as a number, so no arithmetic or range check
        /// applies here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_BinsOnSite", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string BinsOnSite {
            get {
                return this._BinsOnSite;
            }
            set {
                if ((this._BinsOnSite != value)) {
                    this.SendPropertyChanging();
                    this._BinsOnSite = value;
                    this.SendPropertyChanged("BinsOnSite");
                }
            }
        }
        
        /// <summary>
        /// Also text rather than a count, capped at 50 characters by the column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CollectionsPerFreq", DbType = "NVarChar(50)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CollectionsPerFreq {
            get {
                return this._CollectionsPerFreq;
            }
            set {
                if ((this._CollectionsPerFreq != value)) {
                    this.SendPropertyChanging();
                    this._CollectionsPerFreq = value;
                    this.SendPropertyChanged("CollectionsPerFreq");
                }
            }
        }
        
        /// <summary>
        /// A nullable Bit, so it has three states: true, false and null, and each counts as
        /// different from the others in the setter comparison.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Consolidated", DbType = "Bit", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<bool> Consolidated {
            get {
                return this._Consolidated;
            }
            set {
                if ((this._Consolidated != value)) {
                    this.SendPropertyChanging();
                    this._Consolidated = value;
                    this.SendPropertyChanged("Consolidated");
                }
            }
        }
        
        /// <summary>
        /// Despite the name, this maps a Bit to Nullable&lt;bool&gt; and holds true, false or null,
        /// not a date.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ConsolidatedDate", DbType = "Bit", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<bool> ConsolidatedDate {
            get {
                return this._ConsolidatedDate;
            }
            set {
                if ((this._ConsolidatedDate != value)) {
                    this.SendPropertyChanging();
                    this._ConsolidatedDate = value;
                    this.SendPropertyChanged("ConsolidatedDate");
                }
            }
        }
        
        /// <summary>
        /// Three-state flag; null differs from false when compared in the setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CreateZeroValueInvoiceData", DbType = "Bit", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<bool> CreateZeroValueInvoiceData {
            get {
                return this._CreateZeroValueInvoiceData;
            }
            set {
                if ((this._CreateZeroValueInvoiceData != value)) {
                    this.SendPropertyChanging();
                    this._CreateZeroValueInvoiceData = value;
                    this.SendPropertyChanged("CreateZeroValueInvoiceData");
                }
            }
        }
        
        /// <summary>
        /// Non-nullable bool over a bit column. Setting it to true changes a column value only; the
        /// row stays in dbo.InvoiceItem.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Deleted", DbType = "bit", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public bool Deleted {
            get {
                return this._Deleted;
            }
            set {
                if ((this._Deleted != value)) {
                    this.SendPropertyChanging();
                    this._Deleted = value;
                    this.SendPropertyChanged("Deleted");
                }
            }
        }
        
        /// <summary>
        /// The DbType names decimal with no precision or scale, unlike the money columns used for
        /// the other prices.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProductPrice", DbType = "decimal", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> ProductPrice {
            get {
                return this._ProductPrice;
            }
            set {
                if ((this._ProductPrice != value)) {
                    this.SendPropertyChanging();
                    this._ProductPrice = value;
                    this.SendPropertyChanged("ProductPrice");
                }
            }
        }
        
        /// <summary>
        /// The attribute gives no Name, so the column name is taken from the property,
        /// PostedNominalCode, while Storage points at _PostedLedgerCode. The change notification
        /// also uses the property name.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedLedgerCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedNominalCode {
            get {
                return this._PostedLedgerCode;
            }
            set {
                if ((this._PostedLedgerCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedLedgerCode = value;
                    this.SendPropertyChanged("PostedNominalCode");
                }
            }
        }
        
        /// <summary>
        /// The posted codes come in three sets, one for the line itself, one for the haul sale and
        /// one for the tax sale. Each code is a separate 100 character column, with no validation
        /// here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedCostCentreCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedCostCentreCode {
            get {
                return this._PostedCostCentreCode;
            }
            set {
                if ((this._PostedCostCentreCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedCostCentreCode = value;
                    this.SendPropertyChanged("PostedCostCentreCode");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedDepartmentCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedDepartmentCode {
            get {
                return this._PostedDepartmentCode;
            }
            set {
                if ((this._PostedDepartmentCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedDepartmentCode = value;
                    this.SendPropertyChanged("PostedDepartmentCode");
                }
            }
        }
        
        /// <summary>
        /// decimal(9, 4) allows five integer digits and four decimal places, so the largest value
        /// it holds is 99999.9999. A total of 100000 does not fit.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_HaulPriceTotal", DbType = "decimal(9, 4)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> HaulPriceTotal {
            get {
                return this._HaulPriceTotal;
            }
            set {
                if ((this._HaulPriceTotal != value)) {
                    this.SendPropertyChanging();
                    this._HaulPriceTotal = value;
                    this.SendPropertyChanged("HaulPriceTotal");
                }
            }
        }
        
        /// <summary>
        /// Haul sale set of codes, each up to 100 characters, set independently of the line's own
        /// codes.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedHaulSaleNominalCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedHaulSaleNominalCode {
            get {
                return this._PostedHaulSaleNominalCode;
            }
            set {
                if ((this._PostedHaulSaleNominalCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedHaulSaleNominalCode = value;
                    this.SendPropertyChanged("PostedHaulSaleNominalCode");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedHaulSaleCostCentreCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedHaulSaleCostCentreCode {
            get {
                return this._PostedHaulSaleCostCentreCode;
            }
            set {
                if ((this._PostedHaulSaleCostCentreCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedHaulSaleCostCentreCode = value;
                    this.SendPropertyChanged("PostedHaulSaleCostCentreCode");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedHaulSaleDepartmentCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedHaulSaleDepartmentCode {
            get {
                return this._PostedHaulSaleDepartmentCode;
            }
            set {
                if ((this._PostedHaulSaleDepartmentCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedHaulSaleDepartmentCode = value;
                    this.SendPropertyChanged("PostedHaulSaleDepartmentCode");
                }
            }
        }
        
        /// <summary>
        /// Tax sale set of codes, the same shape and limits as the haul sale set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedTaxSaleNominalCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedTaxSaleNominalCode {
            get {
                return this._PostedTaxSaleNominalCode;
            }
            set {
                if ((this._PostedTaxSaleNominalCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedTaxSaleNominalCode = value;
                    this.SendPropertyChanged("PostedTaxSaleNominalCode");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedTaxSaleCostCentreCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedTaxSaleCostCentreCode {
            get {
                return this._PostedTaxSaleCostCentreCode;
            }
            set {
                if ((this._PostedTaxSaleCostCentreCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedTaxSaleCostCentreCode = value;
                    this.SendPropertyChanged("PostedTaxSaleCostCentreCode");
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PostedTaxSaleDepartmentCode", DbType = "nvarchar(100)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string PostedTaxSaleDepartmentCode {
            get {
                return this._PostedTaxSaleDepartmentCode;
            }
            set {
                if ((this._PostedTaxSaleDepartmentCode != value)) {
                    this.SendPropertyChanging();
                    this._PostedTaxSaleDepartmentCode = value;
                    this.SendPropertyChanged("PostedTaxSaleDepartmentCode");
                }
            }
        }
        
        /// <summary>
        /// Nullable bit: null and false are different values here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PortalCreated", DbType = "bit", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<bool> PortalCreated {
            get {
                return this._PortalCreated;
            }
            set {
                if ((this._PortalCreated != value)) {
                    this.SendPropertyChanging();
                    this._PortalCreated = value;
                    this.SendPropertyChanged("PortalCreated");
                }
            }
        }
        
        /// <summary>
        /// Nullable long with no association, so it is set without a guard.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_PortalId", DbType = "int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<long> PortalId {
            get {
                return this._PortalId;
            }
            set {
                if ((this._PortalId != value)) {
                    this.SendPropertyChanging();
                    this._PortalId = value;
                    this.SendPropertyChanged("PortalId");
                }
            }
        }
        
        /// <summary>
        /// Money column with four decimal places, set separately from UnitPrice.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CHUnitPrice", DbType = "money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> CHUnitPrice {
            get {
                return this._CHUnitPrice;
            }
            set {
                if ((this._CHUnitPrice != value)) {
                    this.SendPropertyChanging();
                    this._CHUnitPrice = value;
                    this.SendPropertyChanged("CHUnitPrice");
                }
            }
        }
        
        /// <summary>
        /// Stored as assigned and not computed from CHUnitPrice or CHQuantity.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CHTotalPrice", DbType = "money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> CHTotalPrice {
            get {
                return this._CHTotalPrice;
            }
            set {
                if ((this._CHTotalPrice != value)) {
                    this.SendPropertyChanging();
                    this._CHTotalPrice = value;
                    this.SendPropertyChanged("CHTotalPrice");
                }
            }
        }
        
        /// <summary>
        /// Money column independent of DailyPrice.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CHDailyPrice", DbType = "money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> CHDailyPrice {
            get {
                return this._CHDailyPrice;
            }
            set {
                if ((this._CHDailyPrice != value)) {
                    this.SendPropertyChanging();
                    this._CHDailyPrice = value;
                    this.SendPropertyChanged("CHDailyPrice");
                }
            }
        }
        
        /// <summary>
        /// Int column with no association, so changing it needs no other step.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CompanyId", DbType = "int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> CompanyId {
            get {
                return this._CompanyId;
            }
            set {
                if ((this._CompanyId != value)) {
                    this.SendPropertyChanging();
                    this._CompanyId = value;
                    this.SendPropertyChanged("CompanyId");
                }
            }
        }
        
        /// <summary>
        /// Up to 250 characters; not checked against CompanyId.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CompanyCode", DbType = "nvarchar(250)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CompanyCode {
            get {
                return this._CompanyCode;
            }
            set {
                if ((this._CompanyCode != value)) {
                    this.SendPropertyChanging();
                    this._CompanyCode = value;
                    this.SendPropertyChanged("CompanyCode");
                }
            }
        }
        
        /// <summary>
        /// Unbounded Unicode text, separate from the VarChar Notes column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_InvoiceNotes", DbType = "nvarchar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string InvoiceNotes {
            get {
                return this._InvoiceNotes;
            }
            set {
                if ((this._InvoiceNotes != value)) {
                    this.SendPropertyChanging();
                    this._InvoiceNotes = value;
                    this.SendPropertyChanged("InvoiceNotes");
                }
            }
        }
        
        /// <summary>
        /// Money column stored as given, not derived from ProductPrice or a quantity.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_TotalProductPrice", DbType = "money", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> TotalProductPrice {
            get {
                return this._TotalProductPrice;
            }
            set {
                if ((this._TotalProductPrice != value)) {
                    this.SendPropertyChanging();
                    this._TotalProductPrice = value;
                    this.SendPropertyChanged("TotalProductPrice");
                }
            }
        }
        
        /// <summary>
        /// Two decimal places, one fewer than Quantity, so a value such as 2.125 keeps its third
        /// place in Quantity but not here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CHQuantity", DbType = "Decimal(18,2)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<decimal> CHQuantity {
            get {
                return this._CHQuantity;
            }
            set {
                if ((this._CHQuantity != value)) {
                    this.SendPropertyChanging();
                    this._CHQuantity = value;
                    this.SendPropertyChanged("CHQuantity");
                }
            }
        }
        
        /// <summary>
        /// Text up to 30 characters rather than a date, so no date parsing or range applies here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Period", DbType = "nvarchar(30)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string Period {
            get {
                return this._Period;
            }
            set {
                if ((this._Period != value)) {
                    this.SendPropertyChanging();
                    this._Period = value;
                    this.SendPropertyChanged("Period");
                }
            }
        }
        
        /// <summary>
        /// Up to 300 characters, the longest bounded text column in this class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ThirdPartyContractNo", DbType = "nvarchar(300)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string ThirdPartyContractNo {
            get {
                return this._ThirdPartyContractNo;
            }
            set {
                if ((this._ThirdPartyContractNo != value)) {
                    this.SendPropertyChanging();
                    this._ThirdPartyContractNo = value;
                    this.SendPropertyChanged("ThirdPartyContractNo");
                }
            }
        }
        
        /// <summary>
        /// Non-nullable bool that starts false; nothing here requires ProductFreeFormText to be set
        /// when it is true.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProductFreeForm", DbType = "bit", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public bool ProductFreeForm {
            get {
                return this._ProductFreeForm;
            }
            set {
                if ((this._ProductFreeForm != value)) {
                    this.SendPropertyChanging();
                    this._ProductFreeForm = value;
                    this.SendPropertyChanged("ProductFreeForm");
                }
            }
        }
        
        /// <summary>
        /// Unbounded text kept whatever ProductFreeForm holds.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ProductFreeFormText", DbType = "NVarChar(MAX)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string ProductFreeFormText {
            get {
                return this._ProductFreeFormText;
            }
            set {
                if ((this._ProductFreeFormText != value)) {
                    this.SendPropertyChanging();
                    this._ProductFreeFormText = value;
                    this.SendPropertyChanged("ProductFreeFormText");
                }
            }
        }
        
        /// <summary>
        /// Maps to UniqueIdentifier NULL. Nothing here generates a value, so it stays null on a new
        /// item until assigned. Guid equality compares all 16 bytes.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ExternalItemId", DbType = "UniqueIdentifier NULL", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<System.Guid> ExternalItemId {
            get {
                return this._ExternalItemId;
            }
            set {
                if ((this._ExternalItemId != value)) {
                    this.SendPropertyChanging();
                    this._ExternalItemId = value;
                    this.SendPropertyChanged("ExternalItemId");
                }
            }
        }
        
        /// <summary>
        /// Unbounded text, set separately from the account address lines.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_AccountAddressName", DbType = "nvarchar(max)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string AccountAddressName {
            get {
                return this._AccountAddressName;
            }
            set {
                if ((this._AccountAddressName != value)) {
                    this.SendPropertyChanging();
                    this._AccountAddressName = value;
                    this.SendPropertyChanged("AccountAddressName");
                }
            }
        }
        
        /// <summary>
        /// Int key with no association, separate from both WasteType text columns.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_WasteTypeId", DbType = "int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> WasteTypeId {
            get {
                return this._WasteTypeId;
            }
            set {
                if ((this._WasteTypeId != value)) {
                    this.SendPropertyChanging();
                    this._WasteTypeId = value;
                    this.SendPropertyChanged("WasteTypeId");
                }
            }
        }
        
        /// <summary>
        /// Unbounded description stored on the row; setting WasteTypeId does not fill it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_WasteTypeDescription", DbType = "nvarchar(max)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string WasteTypeDescription {
            get {
                return this._WasteTypeDescription;
            }
            set {
                if ((this._WasteTypeDescription != value)) {
                    this.SendPropertyChanging();
                    this._WasteTypeDescription = value;
                    this.SendPropertyChanged("WasteTypeDescription");
                }
            }
        }
        
        /// <summary>
        /// The attribute has no Name, so the column is named after the property, UnitOfSaleId,
        /// while Storage points at _UnitOfSaleCodeId.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_UnitOfSaleCodeId", DbType = "int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> UnitOfSaleId {
            get {
                return this._UnitOfSaleCodeId;
            }
            set {
                if ((this._UnitOfSaleCodeId != value)) {
                    this.SendPropertyChanging();
                    this._UnitOfSaleCodeId = value;
                    this.SendPropertyChanged("UnitOfSaleId");
                }
            }
        }
        
        /// <summary>
        /// Nullable and not filled by this class, so a new item holds null until code sets it. The
        /// SQL datetime column rounds times to about three milliseconds.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_Created", DbType = "DateTime", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<System.DateTime> Created {
            get {
                return this._Created;
            }
            set {
                if ((this._Created != value)) {
                    this.SendPropertyChanging();
                    this._Created = value;
                    this.SendPropertyChanged("Created");
                }
            }
        }
        
        /// <summary>
        /// Up to 250 characters, set only by whoever assigns it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CreatedBy", DbType = "NVarChar(250)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string CreatedBy {
            get {
                return this._CreatedBy;
            }
            set {
                if ((this._CreatedBy != value)) {
                    this.SendPropertyChanging();
                    this._CreatedBy = value;
                    this.SendPropertyChanged("CreatedBy");
                }
            }
        }
        
        /// <summary>
        /// No setter updates it automatically: changing any other property leaves LastModified as
        /// it was.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastModified", DbType = "DateTime", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<System.DateTime> LastModified {
            get {
                return this._LastModified;
            }
            set {
                if ((this._LastModified != value)) {
                    this.SendPropertyChanging();
                    this._LastModified = value;
                    this.SendPropertyChanged("LastModified");
                }
            }
        }
        
        /// <summary>
        /// Up to 250 characters, independent of CreatedBy.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_LastModifiedBy", DbType = "NVarChar(250)", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string LastModifiedBy {
            get {
                return this._LastModifiedBy;
            }
            set {
                if ((this._LastModifiedBy != value)) {
                    this.SendPropertyChanging();
                    this._LastModifiedBy = value;
                    this.SendPropertyChanged("LastModifiedBy");
                }
            }
        }
        
        /// <summary>
        /// Nullable int with no check on its range in the setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CreditingType", DbType = "int", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public global::System.Nullable<int> CreditingType {
            get {
                return this._CreditingType;
            }
            set {
                if ((this._CreditingType != value)) {
                    this.SendPropertyChanging();
                    this._CreditingType = value;
                    this.SendPropertyChanged("CreditingType");
                }
            }
        }

        /// <summary>
        /// IsForeignKey marks this side as holding the key: InvoiceId here is matched to Id on
        /// Invoice. On a row loaded by a DataContext, reading the getter can run a deferred query
        /// to fetch the invoice.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Invoice_InvoiceItem", Storage = "_Invoice", ThisKey = "InvoiceId", OtherKey = "Id", IsForeignKey = true)]
        public Invoice Invoice {
            get {
                return this._Invoice.Entity;
            }
            set {
                // Reading Entity here may itself load the current invoice, so previousValue
                // reflects the stored link before anything changes.
                Invoice previousValue = this._Invoice.Entity;
                // The body runs when a different invoice is assigned, or when the reference was
                // never loaded or assigned. The second case means assigning null to a fresh item
                // still runs: it marks the reference as assigned and sets InvoiceId to 0.
                if (((previousValue != value) 
                            || (this._Invoice.HasLoadedOrAssignedValue == false))) {
                    this.SendPropertyChanging();
                    if ((previousValue != null)) {
                        // The reference is cleared before the item is removed from the old
                        // invoice's list. If that removal assigns Invoice back to null on this
                        // item, the guard sees a null, already assigned reference and returns, so
                        // the two sides do not call each other in a loop.
                        this._Invoice.Entity = null;
                        previousValue.InvoiceItems.Remove(this);
                    }
                    // From here on the reference counts as assigned, which is what makes the
                    // InvoiceId setter throw afterwards.
                    this._Invoice.Entity = value;
                    if ((value != null)) {
                        // Adds this item to the new invoice's InvoiceItems, so both ends agree in
                        // memory without a reload.
                        value.InvoiceItems.Add(this);
                        // The key is written to the field, not through InvoiceId, because that
                        // setter would now throw. It copies the Id the invoice holds at this
                        // moment, and no separate InvoiceId notification is raised.
                        this._InvoiceId = value.Id;
                    }
                    else {
                        // With no invoice the key becomes 0, because InvoiceId is a non-nullable
                        // long.
                        this._InvoiceId = default(long);
                    }
                    // Listeners get one change, for Invoice; the key field changed underneath it
                    // without a PropertyChanged of its own.
                    this.SendPropertyChanged("Invoice");
                }
            }
        }
        
        /// <summary>
        /// The same pattern as Invoice, but ThisKey is the nullable TransactionItemId, so the link
        /// can be absent altogether rather than pointing at key 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "TransactionItem_InvoiceItem", Storage = "_TransactionItem", ThisKey = "TransactionItemId", OtherKey = "Id", IsForeignKey = true)]
        public TransactionItem TransactionItem {
            get {
                return this._TransactionItem.Entity;
            }
            set {
                // May load the current transaction item before anything is changed, so the removal
                // step below sees the stored link.
                TransactionItem previousValue = this._TransactionItem.Entity;
                if (((previousValue != value) 
                            || (this._TransactionItem.HasLoadedOrAssignedValue == false))) {
                    this.SendPropertyChanging();
                    if ((previousValue != null)) {
                        // The reference is cleared first so that a call back into this setter
                        // during removal finds nothing left to do.
                        this._TransactionItem.Entity = null;
                        previousValue.InvoiceItems.Remove(this);
                    }
                    this._TransactionItem.Entity = value;
                    if ((value != null)) {
                        // Keeps the new transaction item's InvoiceItems collection in step with
                        // this reference.
                        value.InvoiceItems.Add(this);
                        // Written to the field to get past the TransactionItemId guard, which
                        // would throw now that the reference is set.
                        this._TransactionItemId = value.Id;
                    }
                    else {
                        // Clearing the link stores null rather than 0, since this key column
                        // allows NULL.
                        this._TransactionItemId = default(global::System.Nullable<long>);
                    }
                    this.SendPropertyChanged("TransactionItem");
                }
            }
        }

        /// <summary>
        /// The same pattern again, keyed on the nullable int AddressId and matched to Id on
        /// Address.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name = "Address_InvoiceItem", Storage = "_Address", ThisKey = "AddressId", OtherKey = "Id", IsForeignKey = true)]
        public Address Address {
            get {
                return this._Address.Entity;
            }
            set {
                // Captures the current address, loading it if needed, so the right collection is
                // updated below.
                Address previousValue = this._Address.Entity;
                if (((previousValue != value) 
                            || (this._Address.HasLoadedOrAssignedValue == false))) {
                    this.SendPropertyChanging();
                    if ((previousValue != null)) {
                        // Cleared before removal, as in the other associations, so any call back
                        // into this setter returns at its guard.
                        this._Address.Entity = null;
                        previousValue.InvoiceItems.Remove(this);
                    }
                    this._Address.Entity = value;
                    if ((value != null)) {
                        // Adds this item to the new address's InvoiceItems, keeping both ends in
                        // step in memory.
                        value.InvoiceItems.Add(this);
                        // Copies Address.Id into the int key field directly, bypassing the
                        // AddressId setter so its guard is not hit.
                        this._AddressId = value.Id;
                    }
                    else {
                        // No address leaves AddressId null.
                        this._AddressId = default(global::System.Nullable<int>);
                    }
                    this.SendPropertyChanged("Address");
                }
            }
        }
        
        /// <summary>
        /// A static instance of <see cref="global::System.ComponentModel.PropertyChangingEventArgs" />.
        /// </summary>
        private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(string.Empty);
        
        /// <summary>
        /// Raised by SendPropertyChanging before every accepted change, always with an empty
        /// property name.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Raised by SendPropertyChanged after every accepted change, with the changed property's
        /// name.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Called before any property (<see cref="PropertyChanging">PropertyChanging</see> event) is changed.
        /// </summary>
        protected virtual void SendPropertyChanging() {
            // Does nothing if there are no subscribers. The same static args with an empty name
            // are passed for every property, so a listener learns that the object is about to
            // change, but not which property.
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, InvoiceItem.emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Called after any property (<see cref="PropertyChanged">PropertyChanged</see> event) is changed.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected virtual void SendPropertyChanged(string propertyName) {
            // The delegate is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null to invoke.
            global::System.ComponentModel.PropertyChangedEventHandler h = this.PropertyChanged;
            if ((h != null)) {
                // A new PropertyChangedEventArgs is built for each call, carrying the property
                // name, unlike the shared args used for PropertyChanging.
                h(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
