/*
 * Maps one row of the dbo.Price table to an object that LINQ to SQL can load, track and save. Each
 * scalar column sits behind a property whose setter does nothing when the value is unchanged.
 * Otherwise it raises PropertyChanging, stores the value and raises PropertyChanged, and the
 * change tracker uses these events to find modified rows. Nine foreign-key ids are paired with
 * EntityRef navigation properties, and each pair keeps the id and the referenced object in step.
 * Fourteen EntitySet collections hold rows that point back at this price, and their attach and
 * detach callbacks set the child's reference so both ends agree.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Zalronia.DataBase
{
	/// <summary>
	/// Binds the class to dbo.Price. Every column attribute in the class uses UpdateCheck.Never, so
	/// no column takes part in optimistic concurrency checks, and an update is written without
	/// comparing the row's original values.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Price")]
	public class Price : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared, read-only-in-practice instance is passed with every PropertyChanging event.
		/// Its property name is empty, so listeners learn only that something on this price is
		/// about to change, not which property. Reusing it avoids an allocation per setter call.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key, filled by the database identity column rather than by callers. See the Id
		/// property mapping.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Foreign-key id for the Product reference. It stays in step with _Product: the Product
		/// setter writes it directly, and the ProductId setter refuses changes once _Product is
		/// loaded or assigned.
		/// </summary>
		private System.Nullable<int> _ProductId;
		
		/// <summary>
		/// Foreign-key id for _UnitOfSale, kept in step the same way as _ProductId.
		/// </summary>
		private System.Nullable<int> _UnitId;
		
		/// <summary>
		/// Start of the validity window. _ToDate is the end. Neither setter compares the two, so
		/// any order of dates is accepted here.
		/// </summary>
		private System.Nullable<System.DateTime> _DateFrom;
		
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<int> _ZoneId;
		
		private System.Nullable<int> _PriceGroupId;
		
		private System.Nullable<int> _SupplierId;
		
		/// <summary>
		/// Money amounts. Null is a distinct state from zero, and the setters treat a change from
		/// null to 0 as a real change.
		/// </summary>
		private System.Nullable<decimal> _PriceCash;
		
		private System.Nullable<decimal> _PriceAccount;
		
		private System.Nullable<decimal> _HaulageSellBand1;
		
		private System.Nullable<decimal> _HaulageSellBand2;
		
		private System.Nullable<decimal> _HaulageSellBand3;
		
		/// <summary>
		/// Nullable bool with three states. Null, true and false are all distinct, so moving from
		/// null to false raises both events.
		/// </summary>
		private System.Nullable<bool> _Available;
		
		/// <summary>
		/// Non-nullable flag mapped to a NOT NULL bit column. A new instance starts as false.
		/// </summary>
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private bool _TonnageSurcharge;
		
		/// <summary>
		/// Stored as decimal(18,3), so it holds at most three decimal places. For example, 2.5 is
		/// kept as 2.500.
		/// </summary>
		private System.Nullable<decimal> _TonnageSurchargeGreaterThan;
		
		private System.Nullable<int> _WasteTypeId;
		
		private System.Nullable<decimal> _HaulageCostBand1;
		
		private System.Nullable<decimal> _HaulageCostBand2;
		
		private System.Nullable<decimal> _HaulageCostBand3;
		
		private System.Nullable<System.DateTime> _ToDate;
		
		private string _ExternalRef1;
		
		private string _ExternalRef2;
		
		private string _ExternalRef3;
		
		private bool _InclusiveOfTax;
		
		/// <summary>
		/// _MinPrice and _MaxPrice are independent nullable values. No setter checks that the
		/// minimum is at or below the maximum.
		/// </summary>
		private System.Nullable<decimal> _MinPrice;
		
		private System.Nullable<decimal> _MaxPrice;
		
		private string _CreatedBy;
		
		private string _CustomerOrderNo;
		
		private System.Nullable<decimal> _TonnageMinQty;
		
		private System.Nullable<decimal> _TonnageMaxQty;
		
		private bool _FlatRate;
		
		private System.Nullable<int> _ContainerId;
		
		private char _BuyOrSell;
		
		/// <summary>
		/// Child collections. Each row in these sets carries this price's Id in its own key column,
		/// as named in the association attributes below. The sets are created once in the
		/// constructor and never replaced.
		/// </summary>
		private EntitySet<PriceUpdatePrice> _PriceUpdatePrices;
		
		private EntitySet<TradeContractItem> _TradeContractItems;
		
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		/// <summary>
		/// Six separate SkipOrder collections. Each matches a different SkipOrder column
		/// (ColPriceId, DelPriceId, ExcPriceId, RepPriceId, TonPriceId, WLPriceId), so one skip
		/// order can appear in several of them for the same price.
		/// </summary>
		private EntitySet<SkipOrder> _SkipOrders;
		
		private EntitySet<SkipOrder> _SkipOrders1;
		
		private EntitySet<SkipOrder> _SkipOrders2;
		
		private EntitySet<SkipOrder> _SkipOrders3;
		
		private EntitySet<SkipOrder> _SkipOrders4;
		
		private EntitySet<SkipOrder> _SkipOrders5;
		
		private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;
		
		private EntitySet<WeighbridgeTemplateItem> _WeighbridgeTemplateItems;
		
		private EntitySet<PriceBanding> _PriceBandings;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		/// <summary>
		/// Parent references. Each EntityRef remembers whether it has been loaded or assigned, and
		/// the matching id setter checks that flag before allowing a raw id change.
		/// </summary>
		private EntityRef<PriceGroup> _PriceGroup;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private EntityRef<Zone> _Zone;
		
		private EntityRef<Product> _Product;
		
		private EntityRef<Supplier> _Supplier;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<Address> _Address;
		
		/// <summary>
		/// A second reference to Product, matched on ContainerId rather than ProductId.
		/// </summary>
		private EntityRef<Product> _Container;
		
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// These two fields map to columns whose properties are declared after the navigation
		/// properties. Neither takes part in an association.
		/// </summary>
		private bool _CreateZoneCharge;
		
		private System.Nullable<int> _DisposalTicketProductId;
		
		/// <summary>
		/// Builds each EntitySet with its attach and detach callbacks, so that adding or removing a
		/// child through the collection also rewires the child's back-reference. EntityRefs start
		/// empty and unloaded.
		/// </summary>
		public Price()
		{
			// The callbacks are bound here once. The collection setters later use Assign rather
			// than swapping instances, so these callbacks stay wired for the object's lifetime.
			this._PriceUpdatePrices = new EntitySet<PriceUpdatePrice>(new Action<PriceUpdatePrice>(this.attach_PriceUpdatePrices), new Action<PriceUpdatePrice>(this.detach_PriceUpdatePrices));
			this._TradeContractItems = new EntitySet<TradeContractItem>(new Action<TradeContractItem>(this.attach_TradeContractItems), new Action<TradeContractItem>(this.detach_TradeContractItems));
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			// The six SkipOrder sets each get their own callback pair, because each one sets a
			// different reference on SkipOrder (Price, Price1 through Price5).
			this._SkipOrders = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders), new Action<SkipOrder>(this.detach_SkipOrders));
			this._SkipOrders1 = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders1), new Action<SkipOrder>(this.detach_SkipOrders1));
			this._SkipOrders2 = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders2), new Action<SkipOrder>(this.detach_SkipOrders2));
			this._SkipOrders3 = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders3), new Action<SkipOrder>(this.detach_SkipOrders3));
			this._SkipOrders4 = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders4), new Action<SkipOrder>(this.detach_SkipOrders4));
			this._SkipOrders5 = new EntitySet<SkipOrder>(new Action<SkipOrder>(this.attach_SkipOrders5), new Action<SkipOrder>(this.detach_SkipOrders5));
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._WeighbridgeTemplateItems = new EntitySet<WeighbridgeTemplateItem>(new Action<WeighbridgeTemplateItem>(this.attach_WeighbridgeTemplateItems), new Action<WeighbridgeTemplateItem>(this.detach_WeighbridgeTemplateItems));
			this._PriceBandings = new EntitySet<PriceBanding>(new Action<PriceBanding>(this.attach_PriceBandings), new Action<PriceBanding>(this.detach_PriceBandings));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			// A default EntityRef holds no entity and has HasLoadedOrAssignedValue false. Until
			// something is loaded or assigned, the matching id setters stay usable.
			this._PriceGroup = default(EntityRef<PriceGroup>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._Zone = default(EntityRef<Zone>);
			this._Product = default(EntityRef<Product>);
			this._Supplier = default(EntityRef<Supplier>);
			this._Account = default(EntityRef<Account>);
			this._Address = default(EntityRef<Address>);
			this._Container = default(EntityRef<Product>);
			this._Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// The database generates this value on insert. AutoSync.OnInsert copies the generated
		/// identity back into _Id after the insert, so a new price reads 0 here until it has been
		/// submitted.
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
				// Equal values return early, so reassigning the current Id raises no events and
				// does not mark the entity as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Raw foreign-key setter for the Product link. If the Product reference has already been
		/// loaded or assigned, changing the id throws, and the link must then be changed through
		/// the Product property.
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
				// Lifted nullable comparison. Null compared with null counts as equal, and null
				// compared with any number counts as different, so clearing a set id is a change.
				if ((this._ProductId != value))
				{
					// For example, after Product is set to a product with Id 7, ProductId reads 7,
					// and assigning ProductId = 8 throws
					// ForeignKeyReferenceAlreadyHasValueException.
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					// Changing is raised before the field is written, so the change tracker can
					// capture the original value before it is lost.
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		/// <summary>
		/// Same guard as ProductId, tied to the UnitOfSale reference.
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
					this.SendPropertyChanging();
					this._UnitId = value;
					this.SendPropertyChanged("UnitId");
				}
			}
		}
		
		/// <summary>
		/// Plain column with no reference attached, so any value or null is accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateFrom", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateFrom
		{
			get
			{
				return this._DateFrom;
			}
			set
			{
				if ((this._DateFrom != value))
				{
					this.SendPropertyChanging();
					this._DateFrom = value;
					this.SendPropertyChanged("DateFrom");
				}
			}
		}
		
		/// <summary>
		/// Same guard as ProductId, tied to the Account reference. Once Account is loaded or
		/// assigned, only the Account setter may change this id.
		/// </summary>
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
					if (this._Account.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
				}
			}
		}
		
		/// <summary>
		/// Same guard, tied to the Address reference.
		/// </summary>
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
					if (this._Address.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
				}
			}
		}
		
		/// <summary>
		/// Same guard, tied to the Outlet reference.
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
		
		/// <summary>
		/// Same guard, tied to the Zone reference.
		/// </summary>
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
		
		/// <summary>
		/// Same guard, tied to the PriceGroup reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceGroupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceGroupId
		{
			get
			{
				return this._PriceGroupId;
			}
			set
			{
				if ((this._PriceGroupId != value))
				{
					if (this._PriceGroup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PriceGroupId = value;
					this.SendPropertyChanged("PriceGroupId");
				}
			}
		}
		
		/// <summary>
		/// Same guard, tied to the Supplier reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierId
		{
			get
			{
				return this._SupplierId;
			}
			set
			{
				if ((this._SupplierId != value))
				{
					if (this._Supplier.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SupplierId = value;
					this.SendPropertyChanged("SupplierId");
				}
			}
		}
		
		/// <summary>
		/// Mapped to the SQL money type, which keeps four decimal places on save.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceCash", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PriceCash
		{
			get
			{
				return this._PriceCash;
			}
			set
			{
				if ((this._PriceCash != value))
				{
					this.SendPropertyChanging();
					this._PriceCash = value;
					this.SendPropertyChanged("PriceCash");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceAccount", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PriceAccount
		{
			get
			{
				return this._PriceAccount;
			}
			set
			{
				if ((this._PriceAccount != value))
				{
					this.SendPropertyChanging();
					this._PriceAccount = value;
					this.SendPropertyChanged("PriceAccount");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageSellBand1", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageSellBand1
		{
			get
			{
				return this._HaulageSellBand1;
			}
			set
			{
				if ((this._HaulageSellBand1 != value))
				{
					this.SendPropertyChanging();
					this._HaulageSellBand1 = value;
					this.SendPropertyChanged("HaulageSellBand1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageSellBand2", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageSellBand2
		{
			get
			{
				return this._HaulageSellBand2;
			}
			set
			{
				if ((this._HaulageSellBand2 != value))
				{
					this.SendPropertyChanging();
					this._HaulageSellBand2 = value;
					this.SendPropertyChanged("HaulageSellBand2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageSellBand3", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageSellBand3
		{
			get
			{
				return this._HaulageSellBand3;
			}
			set
			{
				if ((this._HaulageSellBand3 != value))
				{
					this.SendPropertyChanging();
					this._HaulageSellBand3 = value;
					this.SendPropertyChanged("HaulageSellBand3");
				}
			}
		}
		
		/// <summary>
		/// Maps to a nullable bit, so the column can store null as well as true or false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Available", DbType="Bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> Available
		{
			get
			{
				return this._Available;
			}
			set
			{
				if ((this._Available != value))
				{
					this.SendPropertyChanging();
					this._Available = value;
					this.SendPropertyChanged("Available");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL bit. The non-nullable bool means a value is always written.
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
		
		/// <summary>
		/// Timestamps and user names are ordinary columns. Nothing in this class fills them in
		/// automatically when the entity is inserted or changed.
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
		
		/// <summary>
		/// Column capacity is 100 characters, shorter than the 250 used by the other text columns.
		/// </summary>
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
		
		/// <summary>
		/// NOT NULL flag stored separately from the threshold below. Setting one does not change
		/// the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageSurcharge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool TonnageSurcharge
		{
			get
			{
				return this._TonnageSurcharge;
			}
			set
			{
				if ((this._TonnageSurcharge != value))
				{
					this.SendPropertyChanging();
					this._TonnageSurcharge = value;
					this.SendPropertyChanged("TonnageSurcharge");
				}
			}
		}
		
		/// <summary>
		/// Three decimal places, matching TonnageMinQty and TonnageMaxQty.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageSurchargeGreaterThan", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageSurchargeGreaterThan
		{
			get
			{
				return this._TonnageSurchargeGreaterThan;
			}
			set
			{
				if ((this._TonnageSurchargeGreaterThan != value))
				{
					this.SendPropertyChanging();
					this._TonnageSurchargeGreaterThan = value;
					this.SendPropertyChanged("TonnageSurchargeGreaterThan");
				}
			}
		}
		
		/// <summary>
		/// An id column with no navigation property, so unlike the guarded ids above it can be
		/// changed freely.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WasteTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WasteTypeId
		{
			get
			{
				return this._WasteTypeId;
			}
			set
			{
				if ((this._WasteTypeId != value))
				{
					this.SendPropertyChanging();
					this._WasteTypeId = value;
					this.SendPropertyChanged("WasteTypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageCostBand1", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageCostBand1
		{
			get
			{
				return this._HaulageCostBand1;
			}
			set
			{
				if ((this._HaulageCostBand1 != value))
				{
					this.SendPropertyChanging();
					this._HaulageCostBand1 = value;
					this.SendPropertyChanged("HaulageCostBand1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageCostBand2", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageCostBand2
		{
			get
			{
				return this._HaulageCostBand2;
			}
			set
			{
				if ((this._HaulageCostBand2 != value))
				{
					this.SendPropertyChanging();
					this._HaulageCostBand2 = value;
					this.SendPropertyChanged("HaulageCostBand2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageCostBand3", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageCostBand3
		{
			get
			{
				return this._HaulageCostBand3;
			}
			set
			{
				if ((this._HaulageCostBand3 != value))
				{
					this.SendPropertyChanging();
					this._HaulageCostBand3 = value;
					this.SendPropertyChanged("HaulageCostBand3");
				}
			}
		}
		
		/// <summary>
		/// End of the validity window. It is nullable, so a price can have no end date.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ToDate
		{
			get
			{
				return this._ToDate;
			}
			set
			{
				if ((this._ToDate != value))
				{
					this.SendPropertyChanging();
					this._ToDate = value;
					this.SendPropertyChanged("ToDate");
				}
			}
		}
		
		/// <summary>
		/// Three free-text reference columns, each up to 250 characters, with null allowed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef1", DbType="NVARCHAR(250)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef1
		{
			get
			{
				return this._ExternalRef1;
			}
			set
			{
				if ((this._ExternalRef1 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef1 = value;
					this.SendPropertyChanged("ExternalRef1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef2", DbType="NVARCHAR(250)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalRef2
		{
			get
			{
				return this._ExternalRef2;
			}
			set
			{
				if ((this._ExternalRef2 != value))
				{
					this.SendPropertyChanging();
					this._ExternalRef2 = value;
					this.SendPropertyChanged("ExternalRef2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalRef3", DbType="NVARCHAR(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Non-nullable bool mapped to a BIT column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_InclusiveOfTax", DbType="BIT", UpdateCheck=UpdateCheck.Never)]
		public bool InclusiveOfTax
		{
			get
			{
				return this._InclusiveOfTax;
			}
			set
			{
				if ((this._InclusiveOfTax != value))
				{
					this.SendPropertyChanging();
					this._InclusiveOfTax = value;
					this.SendPropertyChanged("InclusiveOfTax");
				}
			}
		}
		
		/// <summary>
		/// The DbType is written in lower case here. SQL type names are case-insensitive, so this
		/// maps the same as Money elsewhere.
		/// </summary>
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
					this.SendPropertyChanging();
					this._MinPrice = value;
					this.SendPropertyChanged("MinPrice");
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
					this.SendPropertyChanging();
					this._MaxPrice = value;
					this.SendPropertyChanged("MaxPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._CustomerOrderNo = value;
					this.SendPropertyChanged("CustomerOrderNo");
				}
			}
		}
		
		/// <summary>
		/// Quantity bounds stored to three decimals. No setter checks that the minimum does not
		/// exceed the maximum.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageMinQty", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageMinQty
		{
			get
			{
				return this._TonnageMinQty;
			}
			set
			{
				if ((this._TonnageMinQty != value))
				{
					this.SendPropertyChanging();
					this._TonnageMinQty = value;
					this.SendPropertyChanged("TonnageMinQty");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TonnageMaxQty", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> TonnageMaxQty
		{
			get
			{
				return this._TonnageMaxQty;
			}
			set
			{
				if ((this._TonnageMaxQty != value))
				{
					this.SendPropertyChanging();
					this._TonnageMaxQty = value;
					this.SendPropertyChanged("TonnageMaxQty");
				}
			}
		}
		
		/// <summary>
		/// NOT NULL bit, false on a new instance.
		/// </summary>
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
		
		/// <summary>
		/// Guarded by the Container reference. Once Container is loaded or assigned, changing this
		/// id throws.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ContainerId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					if (this._Container.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ContainerId = value;
					this.SendPropertyChanged("ContainerId");
				}
			}
		}
		
		/// <summary>
		/// A single char column. The DbType text carries a SQL default of 'S', which the database
		/// applies only when it creates or fills the column itself.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BuyOrSell", DbType="char DEFAULT \'S\'", UpdateCheck=UpdateCheck.Never)]
		public char BuyOrSell
		{
			get
			{
				return this._BuyOrSell;
			}
			set
			{
				if ((this._BuyOrSell != value))
				{
					this.SendPropertyChanging();
					this._BuyOrSell = value;
					this.SendPropertyChanged("BuyOrSell");
				}
			}
		}
		
		/// <summary>
		/// Rows whose PriceId equals this Id. The collection is loaded on first access when the
		/// entity is attached to a DataContext.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_PriceUpdatePrice", Storage="_PriceUpdatePrices", ThisKey="Id", OtherKey="PriceId")]
		public EntitySet<PriceUpdatePrice> PriceUpdatePrices
		{
			get
			{
				return this._PriceUpdatePrices;
			}
			set
			{
				// Assign replaces the set's contents in place. Removed items run
				// detach_PriceUpdatePrices and added items run attach_PriceUpdatePrices, so each
				// child's reference is updated.
				this._PriceUpdatePrices.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_TradeContractItem", Storage="_TradeContractItems", ThisKey="Id", OtherKey="PriceId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="PriceId")]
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
		/// Skip orders whose ColPriceId equals this Id. They are linked back through
		/// SkipOrder.Price.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder", Storage="_SkipOrders", ThisKey="Id", OtherKey="ColPriceId")]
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
		
		/// <summary>
		/// Skip orders whose DelPriceId equals this Id. The attach and detach callbacks set
		/// SkipOrder.Price1.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder1", Storage="_SkipOrders1", ThisKey="Id", OtherKey="DelPriceId")]
		public EntitySet<SkipOrder> SkipOrders1
		{
			get
			{
				return this._SkipOrders1;
			}
			set
			{
				this._SkipOrders1.Assign(value);
			}
		}
		
		/// <summary>
		/// Skip orders matched on ExcPriceId and wired to SkipOrder.Price2.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder2", Storage="_SkipOrders2", ThisKey="Id", OtherKey="ExcPriceId")]
		public EntitySet<SkipOrder> SkipOrders2
		{
			get
			{
				return this._SkipOrders2;
			}
			set
			{
				this._SkipOrders2.Assign(value);
			}
		}
		
		/// <summary>
		/// Skip orders matched on RepPriceId and wired to SkipOrder.Price3.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder3", Storage="_SkipOrders3", ThisKey="Id", OtherKey="RepPriceId")]
		public EntitySet<SkipOrder> SkipOrders3
		{
			get
			{
				return this._SkipOrders3;
			}
			set
			{
				this._SkipOrders3.Assign(value);
			}
		}
		
		/// <summary>
		/// Skip orders matched on TonPriceId and wired to SkipOrder.Price4.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder4", Storage="_SkipOrders4", ThisKey="Id", OtherKey="TonPriceId")]
		public EntitySet<SkipOrder> SkipOrders4
		{
			get
			{
				return this._SkipOrders4;
			}
			set
			{
				this._SkipOrders4.Assign(value);
			}
		}
		
		/// <summary>
		/// Skip orders matched on WLPriceId and wired to SkipOrder.Price5.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_SkipOrder5", Storage="_SkipOrders5", ThisKey="Id", OtherKey="WLPriceId")]
		public EntitySet<SkipOrder> SkipOrders5
		{
			get
			{
				return this._SkipOrders5;
			}
			set
			{
				this._SkipOrders5.Assign(value);
			}
		}
		
		/// <summary>
		/// The remaining sets all match on the child's PriceId and use the same Assign pattern.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="PriceId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_WeighbridgeTemplateItem", Storage="_WeighbridgeTemplateItems", ThisKey="Id", OtherKey="PriceId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_PriceBanding", Storage="_PriceBandings", ThisKey="Id", OtherKey="PriceId")]
		public EntitySet<PriceBanding> PriceBandings
		{
			get
			{
				return this._PriceBandings;
			}
			set
			{
				this._PriceBandings.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="PriceId")]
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="PriceId")]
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
		
		/// <summary>
		/// Parent side of the PriceGroup link. The setter updates three things together: the
		/// reference, the id field, and membership in the group's Prices collection.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceGroup_Price", Storage="_PriceGroup", ThisKey="PriceGroupId", OtherKey="Id", IsForeignKey=true)]
		public PriceGroup PriceGroup
		{
			get
			{
				return this._PriceGroup.Entity;
			}
			set
			{
				// Reading Entity may trigger a deferred load of the current group, so the old
				// parent is known before it is replaced.
				PriceGroup previousValue = this._PriceGroup.Entity;
				// Runs when the group really changes. It also runs when nothing has been loaded or
				// assigned yet, so assigning null to an untouched reference still marks it as
				// assigned.
				if (((previousValue != value) 
							|| (this._PriceGroup.HasLoadedOrAssignedValue == false)))
				{
					// Raised before any of the three pieces of state move, so the tracker records
					// the original state first.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old group's collection is changed.
						// If that removal calls back into this setter with null, the re-entry
						// finds previousValue already equal to value and returns without looping.
						this._PriceGroup.Entity = null;
						previousValue.Prices.Remove(this);
					}
					// The new reference is stored before adding to the collection, for the same
					// reason. An attach callback that sets PriceGroup back to this group finds it
					// already in place and stops.
					this._PriceGroup.Entity = value;
					if ((value != null))
					{
						// Adds this price to the new group's Prices, keeping the other side of the
						// link consistent.
						value.Prices.Add(this);
						// Writes the field directly, not through PriceGroupId, because that setter
						// would throw now that the reference is assigned. For example, a group
						// with Id 12 makes PriceGroupId read 12. Only a "PriceGroup" changed event
						// is raised, not a "PriceGroupId" one.
						this._PriceGroupId = value.Id;
					}
					else
					{
						// Clearing the reference also clears the id to null, so the row is saved
						// with no group.
						this._PriceGroupId = default(Nullable<int>);
					}
					this.SendPropertyChanged("PriceGroup");
				}
			}
		}
		
		/// <summary>
		/// Same three-way update as PriceGroup, for UnitOfSale and UnitId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_Price", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Prices.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.Prices.Add(this);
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
		/// Same pattern for Zone and ZoneId, including clearing the reference before removal to
		/// stop re-entry.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_Price", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Prices.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.Prices.Add(this);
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
		/// Same pattern for Product and ProductId. After any assignment through here, the ProductId
		/// setter rejects raw changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_Price", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Prices.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.Prices.Add(this);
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
		/// Same pattern for Supplier and SupplierId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_Price", Storage="_Supplier", ThisKey="SupplierId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Prices.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.Prices.Add(this);
						this._SupplierId = value.Id;
					}
					else
					{
						this._SupplierId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Supplier");
				}
			}
		}
		
		/// <summary>
		/// Same pattern for Account and AccountId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Price", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
		public Account Account
		{
			get
			{
				return this._Account.Entity;
			}
			set
			{
				Account previousValue = this._Account.Entity;
				if (((previousValue != value) 
							|| (this._Account.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Account.Entity = null;
						previousValue.Prices.Remove(this);
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						value.Prices.Add(this);
						this._AccountId = value.Id;
					}
					else
					{
						this._AccountId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Account");
				}
			}
		}
		
		/// <summary>
		/// Same pattern for Address and AddressId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Price", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
		public Address Address
		{
			get
			{
				return this._Address.Entity;
			}
			set
			{
				Address previousValue = this._Address.Entity;
				if (((previousValue != value) 
							|| (this._Address.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Address.Entity = null;
						previousValue.Prices.Remove(this);
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						value.Prices.Add(this);
						this._AddressId = value.Id;
					}
					else
					{
						this._AddressId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Address");
				}
			}
		}
		
		/// <summary>
		/// A second Product reference, matched on ContainerId. Unlike the other references, this
		/// setter only swaps the referenced entity and raises events. It does not write
		/// _ContainerId or touch any collection on the product.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_Price1", Storage="_Container", ThisKey="ContainerId", OtherKey="Id", IsForeignKey=true)]
		public Product Container
		{
			get
			{
				return this._Container.Entity;
			}
			set
			{
				// Compares only the entity instance, with no check on HasLoadedOrAssignedValue, so
				// assigning null to an untouched reference does nothing.
				if ((this._Container.Entity != value))
				{
					this.SendPropertyChanging();
					this._Container.Entity = value;
					this.SendPropertyChanged("Container");
				}
			}
		}
		
		/// <summary>
		/// Same three-way update as PriceGroup, for Outlet and OutletId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_Price", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Prices.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.Prices.Add(this);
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
		/// NOT NULL flag declared after the navigation properties. It is a plain column with the
		/// usual change check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreateZoneCharge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreateZoneCharge
		{
			get
			{
				return this._CreateZoneCharge;
			}
			set
			{
				if ((this._CreateZoneCharge != value))
				{
					this.SendPropertyChanging();
					this._CreateZoneCharge = value;
					this.SendPropertyChanged("CreateZoneCharge");
				}
			}
		}
		
		/// <summary>
		/// An id column with no association, so any value or null can be set at any time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalTicketProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DisposalTicketProductId
		{
			get
			{
				return this._DisposalTicketProductId;
			}
			set
			{
				if ((this._DisposalTicketProductId != value))
				{
					this.SendPropertyChanging();
					this._DisposalTicketProductId = value;
					this.SendPropertyChanged("DisposalTicketProductId");
				}
			}
		}
		
		/// <summary>
		/// Raised with the shared empty-named args before every change. A DataContext uses it to
		/// take a snapshot of the original values.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Virtual, so a subclass can add behaviour. It checks the delegate for null so that no
		/// listener means no call.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Unlike SendPropertyChanging, this allocates new args on each call so listeners receive
		/// the exact property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a PriceUpdatePrice is added to PriceUpdatePrices. It raises Changing on this
		/// price first, then points the child at this price so both ends agree.
		/// </summary>
		private void attach_PriceUpdatePrices(PriceUpdatePrice entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		/// <summary>
		/// Runs on removal and clears the child's Price reference. The child itself stays in
		/// memory; only the link is cut.
		/// </summary>
		private void detach_PriceUpdatePrices(PriceUpdatePrice entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
		
		/// <summary>
		/// The same attach and detach pair, for each remaining collection's child type.
		/// </summary>
		private void attach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		private void detach_TradeContractItems(TradeContractItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
		
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
		
		private void attach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		private void detach_SkipOrders(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
		
		/// <summary>
		/// Sets Price1 rather than Price. SkipOrders1 pairs with SkipOrder.Price1, matching the
		/// DelPriceId association above.
		/// </summary>
		private void attach_SkipOrders1(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price1 = this;
		}
		
		private void detach_SkipOrders1(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price1 = null;
		}
		
		/// <summary>
		/// SkipOrders2 through SkipOrders5 follow the same pattern with Price2 through Price5. Each
		/// collection must keep its own numbered reference.
		/// </summary>
		private void attach_SkipOrders2(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price2 = this;
		}
		
		private void detach_SkipOrders2(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price2 = null;
		}
		
		private void attach_SkipOrders3(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price3 = this;
		}
		
		private void detach_SkipOrders3(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price3 = null;
		}
		
		private void attach_SkipOrders4(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price4 = this;
		}
		
		private void detach_SkipOrders4(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price4 = null;
		}
		
		private void attach_SkipOrders5(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price5 = this;
		}
		
		private void detach_SkipOrders5(SkipOrder entity)
		{
			this.SendPropertyChanging();
			entity.Price5 = null;
		}
		
		/// <summary>
		/// Weighbridge, banding and RMC children all use a reference named Price, like the first
		/// collections.
		/// </summary>
		private void attach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
		
		private void attach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		private void detach_WeighbridgeTemplateItems(WeighbridgeTemplateItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
		
		private void attach_PriceBandings(PriceBanding entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		private void detach_PriceBandings(PriceBanding entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
		
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
		
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = this;
		}
		
		/// <summary>
		/// The last detach callback. Like the others, it raises Changing on this price before
		/// clearing the child's link.
		/// </summary>
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.Price = null;
		}
	}
}
