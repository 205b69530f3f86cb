/*
 * Maps each row of the dbo.Permit table to a LINQ to SQL entity and keeps its scalar columns,
 * foreign-key fields and related objects in step. Each column setter runs a partial hook, raises
 * PropertyChanging so the change tracker can snapshot the row, writes the field, then raises
 * PropertyChanged and a second hook. Each reference property (Permit1, PermitArea, Account and the
 * rest) also moves this object between the parents' Permits collections and copies the parent's Id
 * into the matching foreign-key field. A foreign-key field cannot be set directly once its
 * reference is loaded or assigned. The two child collections use attach and detach callbacks so
 * that adding or removing a child rewrites that child's back reference.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Permit")]
	public partial class Permit : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance is used for every PropertyChanging raise, so no object is allocated
		/// per change; its name is empty, so listeners learn only that this object is about to
		/// change, not which property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Primary key. The database fills it on insert, so a new object holds 0 until it has been
		/// submitted.
		/// </summary>
		private int _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Raw foreign key behind the Account reference. The Account setter writes this field
		/// directly, bypassing the AccountId setter and its guard.
		/// </summary>
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<int> _AddressId;
		
		/// <summary>
		/// The only foreign key stored as a non-nullable value; clearing SkipOrder resets it to 0
		/// rather than null.
		/// </summary>
		private long _SkipOrderId;
		
		private System.Nullable<int> _PermitAreaId;
		
		private System.Nullable<System.DateTime> _FromDate;
		
		private System.Nullable<System.DateTime> _ToDate;
		
		private bool _Billed;
		
		/// <summary>
		/// Foreign key behind the TransactionItem reference, not behind a property named after it.
		/// </summary>
		private System.Nullable<long> _BilledTransactionItemId;
		
		private System.Nullable<long> _SkipOrderChargeId;
		
		private System.Nullable<long> _SkipJobChargeId;
		
		/// <summary>
		/// Self-referencing key: it points at another Permit, which is exposed as Permit1, while
		/// that permit lists this one in its Permits set.
		/// </summary>
		private System.Nullable<int> _ExtensionPermitId;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<System.DateTime> _DateReqExtFromCouncil;
		
		private System.Nullable<System.DateTime> _DateRecExtFromCouncil;
		
		private System.Nullable<System.DateTime> _DateHiddenFromView;
		
		private string _DateHiddenFromViewBy;
		
		private string _Ref;
		
		private string _CustomerOrderNo;
		
		private System.Nullable<decimal> _OverridePrice;
		
		private bool _ExcludeFromAlerts;
		
		/// <summary>
		/// No reference property is paired with this key, so its setter has no loaded-reference
		/// guard.
		/// </summary>
		private System.Nullable<int> _PaymentId;
		
		private System.Nullable<long> _PortalId;
		
		private System.Nullable<bool> _PortalCreated;
		
		private System.Nullable<decimal> _PPU;
		
		private System.Nullable<decimal> _Qty;
		
		private int _Status;
		
		private bool _PreviousSystemPermit;
		
		/// <summary>
		/// Child side of the Permit_Permit association: the permits whose ExtensionPermitId equals
		/// this Id.
		/// </summary>
		private EntitySet<Permit> _Permits;
		
		/// <summary>
		/// Permits that point here through their PermitId. This is separate from _SkipJobCharge,
		/// which is the charge this permit points at through SkipJobChargeId.
		/// </summary>
		private EntitySet<SkipJobCharge> _SkipJobCharges;
		
		/// <summary>
		/// Parent side of Permit_Permit: the permit named by _ExtensionPermitId. The backing field
		/// is used when the setter needs to skip the ExtensionPermitId guard.
		/// </summary>
		private EntityRef<Permit> _Permit1;
		
		private EntityRef<PermitArea> _PermitArea;
		
		private EntityRef<SkipOrderCharge> _SkipOrderCharge;
		
		private EntityRef<TransactionItem> _TransactionItem;
		
		private EntityRef<SkipJobCharge> _SkipJobCharge;
		
		private EntityRef<Account> _Account;
		
		private EntityRef<SkipOrder> _SkipOrder;
		
		private EntityRef<Address> _Address;
    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks for other parts of this class. A call to any hook that has no body is removed
    /// at compile time, so an unimplemented hook costs nothing. Each Changing hook sees the
    /// incoming value before the field is written.
    /// </summary>
    partial void OnLoaded();
    partial void OnValidate(System.Data.Linq.ChangeAction action);
    partial void OnCreated();
    partial void OnIdChanging(int value);
    partial void OnIdChanged();
    partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
    partial void OnCreatedChanged();
    partial void OnCreatedByChanging(string value);
    partial void OnCreatedByChanged();
    partial void OnAccountIdChanging(System.Nullable<int> value);
    partial void OnAccountIdChanged();
    partial void OnAddressIdChanging(System.Nullable<int> value);
    partial void OnAddressIdChanged();
    partial void OnSkipOrderIdChanging(long value);
    partial void OnSkipOrderIdChanged();
    partial void OnPermitAreaIdChanging(System.Nullable<int> value);
    partial void OnPermitAreaIdChanged();
    partial void OnFromDateChanging(System.Nullable<System.DateTime> value);
    partial void OnFromDateChanged();
    partial void OnToDateChanging(System.Nullable<System.DateTime> value);
    partial void OnToDateChanged();
    partial void OnBilledChanging(bool value);
    partial void OnBilledChanged();
    partial void OnBilledTransactionItemIdChanging(System.Nullable<long> value);
    partial void OnBilledTransactionItemIdChanged();
    partial void OnSkipOrderChargeIdChanging(System.Nullable<long> value);
    partial void OnSkipOrderChargeIdChanged();
    partial void OnSkipJobChargeIdChanging(System.Nullable<long> value);
    partial void OnSkipJobChargeIdChanged();
    partial void OnExtensionPermitIdChanging(System.Nullable<int> value);
    partial void OnExtensionPermitIdChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
    partial void OnLastModifiedChanged();
    partial void OnLastModifiedByChanging(string value);
    partial void OnLastModifiedByChanged();
    partial void OnDateReqExtFromCouncilChanging(System.Nullable<System.DateTime> value);
    partial void OnDateReqExtFromCouncilChanged();
    partial void OnDateRecExtFromCouncilChanging(System.Nullable<System.DateTime> value);
    partial void OnDateRecExtFromCouncilChanged();
    partial void OnDateHiddenFromViewChanging(System.Nullable<System.DateTime> value);
    partial void OnDateHiddenFromViewChanged();
    partial void OnDateHiddenFromViewByChanging(string value);
    partial void OnDateHiddenFromViewByChanged();
    partial void OnRefChanging(string value);
    partial void OnRefChanged();
    partial void OnCustomerOrderNoChanging(string value);
    partial void OnCustomerOrderNoChanged();
    partial void OnOverridePriceChanging(System.Nullable<decimal> value);
    partial void OnOverridePriceChanged();
    partial void OnExcludeFromAlertsChanging(bool value);
    partial void OnExcludeFromAlertsChanged();
    partial void OnPaymentIdChanging(System.Nullable<int> value);
    partial void OnPaymentIdChanged();
    partial void OnPortalIdChanging(System.Nullable<long> value);
    partial void OnPortalIdChanged();
    partial void OnPortalCreatedChanging(System.Nullable<bool> value);
    partial void OnPortalCreatedChanged();
    partial void OnPPUChanging(System.Nullable<decimal> value);
    partial void OnPPUChanged();
    partial void OnQtyChanging(System.Nullable<decimal> value);
    partial void OnQtyChanged();
    partial void OnStatusChanging(int value);
    partial void OnStatusChanged();
    partial void OnPreviousSystemPermitChanging(bool value);
    partial void OnPreviousSystemPermitChanged();
    #endregion
		
		/// <summary>
		/// Each EntitySet is given callbacks so that adding or removing a child fixes up that
		/// child's reference back to this object. The EntityRefs start as default, which means
		/// neither loaded nor assigned, so every foreign-key setter is open until a reference is
		/// touched. OnCreated runs last, so the hook sees all associations already set up.
		/// </summary>
		public Permit()
		{
			this._Permits = new EntitySet<Permit>(new Action<Permit>(this.attach_Permits), new Action<Permit>(this.detach_Permits));
			this._SkipJobCharges = new EntitySet<SkipJobCharge>(new Action<SkipJobCharge>(this.attach_SkipJobCharges), new Action<SkipJobCharge>(this.detach_SkipJobCharges));
			this._Permit1 = default(EntityRef<Permit>);
			this._PermitArea = default(EntityRef<PermitArea>);
			this._SkipOrderCharge = default(EntityRef<SkipOrderCharge>);
			this._TransactionItem = default(EntityRef<TransactionItem>);
			this._SkipJobCharge = default(EntityRef<SkipJobCharge>);
			this._Account = default(EntityRef<Account>);
			this._SkipOrder = default(EntityRef<SkipOrder>);
			this._Address = default(EntityRef<Address>);
			OnCreated();
		}
		
		/// <summary>
		/// AutoSync.OnInsert reads the generated identity back into _Id after insert. As with every
		/// column here, UpdateCheck.Never leaves it out of the optimistic concurrency comparison,
		/// so an UPDATE matches on the primary key alone.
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
				// Setting the current value raises no events and leaves the tracker untouched. The
				// order matters: SendPropertyChanging must fire before the write so the change
				// tracker can capture the old value.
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
				// Nullable comparison treats two nulls as equal, so null to null is a no-op, while
				// null to any date counts as a change.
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
		
		/// <summary>
		/// Throws ForeignKeyReferenceAlreadyHasValueException once Account has been loaded or
		/// assigned; after that the key can only be changed through the Account property. Setting
		/// it to its current value passes the equality test first, so that never throws.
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
					this.OnAccountIdChanging(value);
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
					this.OnAccountIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Same guard as AccountId, keyed to the Address reference.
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
					this.OnAddressIdChanging(value);
					this.SendPropertyChanging();
					this._AddressId = value;
					this.SendPropertyChanged("AddressId");
					this.OnAddressIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Guarded by the SkipOrder reference. The column is NOT NULL, so 0 is the value written
		/// when no order is set.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderId", DbType="BigInt NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public long SkipOrderId
		{
			get
			{
				return this._SkipOrderId;
			}
			set
			{
				if ((this._SkipOrderId != value))
				{
					if (this._SkipOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSkipOrderIdChanging(value);
					this.SendPropertyChanging();
					this._SkipOrderId = value;
					this.SendPropertyChanged("SkipOrderId");
					this.OnSkipOrderIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Guarded by the PermitArea reference; assigning PermitArea rewrites this key without
		/// passing through this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PermitAreaId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PermitAreaId
		{
			get
			{
				return this._PermitAreaId;
			}
			set
			{
				if ((this._PermitAreaId != value))
				{
					if (this._PermitArea.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPermitAreaIdChanging(value);
					this.SendPropertyChanging();
					this._PermitAreaId = value;
					this.SendPropertyChanged("PermitAreaId");
					this.OnPermitAreaIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> FromDate
		{
			get
			{
				return this._FromDate;
			}
			set
			{
				if ((this._FromDate != value))
				{
					this.OnFromDateChanging(value);
					this.SendPropertyChanging();
					this._FromDate = value;
					this.SendPropertyChanged("FromDate");
					this.OnFromDateChanged();
				}
			}
		}
		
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
					this.OnToDateChanging(value);
					this.SendPropertyChanging();
					this._ToDate = value;
					this.SendPropertyChanged("ToDate");
					this.OnToDateChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Billed", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Billed
		{
			get
			{
				return this._Billed;
			}
			set
			{
				if ((this._Billed != value))
				{
					this.OnBilledChanging(value);
					this.SendPropertyChanging();
					this._Billed = value;
					this.SendPropertyChanged("Billed");
					this.OnBilledChanged();
				}
			}
		}
		
		/// <summary>
		/// Guarded by the TransactionItem reference. This key and the Billed flag are separate
		/// columns, and nothing in this class keeps the two consistent.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BilledTransactionItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> BilledTransactionItemId
		{
			get
			{
				return this._BilledTransactionItemId;
			}
			set
			{
				if ((this._BilledTransactionItemId != value))
				{
					if (this._TransactionItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnBilledTransactionItemIdChanging(value);
					this.SendPropertyChanging();
					this._BilledTransactionItemId = value;
					this.SendPropertyChanged("BilledTransactionItemId");
					this.OnBilledTransactionItemIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Guarded by the SkipOrderCharge reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderChargeId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipOrderChargeId
		{
			get
			{
				return this._SkipOrderChargeId;
			}
			set
			{
				if ((this._SkipOrderChargeId != value))
				{
					if (this._SkipOrderCharge.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSkipOrderChargeIdChanging(value);
					this.SendPropertyChanging();
					this._SkipOrderChargeId = value;
					this.SendPropertyChanged("SkipOrderChargeId");
					this.OnSkipOrderChargeIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Guarded by the SkipJobCharge reference; the SkipJobCharges collection plays no part
		/// here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipJobChargeId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> SkipJobChargeId
		{
			get
			{
				return this._SkipJobChargeId;
			}
			set
			{
				if ((this._SkipJobChargeId != value))
				{
					if (this._SkipJobCharge.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSkipJobChargeIdChanging(value);
					this.SendPropertyChanging();
					this._SkipJobChargeId = value;
					this.SendPropertyChanged("SkipJobChargeId");
					this.OnSkipJobChargeIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Guarded by Permit1 rather than by a property named after this key. For example, once
		/// Permit1 has been read from the database, changing this value throws.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExtensionPermitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ExtensionPermitId
		{
			get
			{
				return this._ExtensionPermitId;
			}
			set
			{
				if ((this._ExtensionPermitId != value))
				{
					if (this._Permit1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnExtensionPermitIdChanging(value);
					this.SendPropertyChanging();
					this._ExtensionPermitId = value;
					this.SendPropertyChanged("ExtensionPermitId");
					this.OnExtensionPermitIdChanged();
				}
			}
		}
		
		/// <summary>
		/// A plain column; no query or association in this class filters on it.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateReqExtFromCouncil", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateReqExtFromCouncil
		{
			get
			{
				return this._DateReqExtFromCouncil;
			}
			set
			{
				if ((this._DateReqExtFromCouncil != value))
				{
					this.OnDateReqExtFromCouncilChanging(value);
					this.SendPropertyChanging();
					this._DateReqExtFromCouncil = value;
					this.SendPropertyChanged("DateReqExtFromCouncil");
					this.OnDateReqExtFromCouncilChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateRecExtFromCouncil", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateRecExtFromCouncil
		{
			get
			{
				return this._DateRecExtFromCouncil;
			}
			set
			{
				if ((this._DateRecExtFromCouncil != value))
				{
					this.OnDateRecExtFromCouncilChanging(value);
					this.SendPropertyChanging();
					this._DateRecExtFromCouncil = value;
					this.SendPropertyChanged("DateRecExtFromCouncil");
					this.OnDateRecExtFromCouncilChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateHiddenFromView", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> DateHiddenFromView
		{
			get
			{
				return this._DateHiddenFromView;
			}
			set
			{
				if ((this._DateHiddenFromView != value))
				{
					this.OnDateHiddenFromViewChanging(value);
					this.SendPropertyChanging();
					this._DateHiddenFromView = value;
					this.SendPropertyChanged("DateHiddenFromView");
					this.OnDateHiddenFromViewChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateHiddenFromViewBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string DateHiddenFromViewBy
		{
			get
			{
				return this._DateHiddenFromViewBy;
			}
			set
			{
				if ((this._DateHiddenFromViewBy != value))
				{
					this.OnDateHiddenFromViewByChanging(value);
					this.SendPropertyChanging();
					this._DateHiddenFromViewBy = value;
					this.SendPropertyChanged("DateHiddenFromViewBy");
					this.OnDateHiddenFromViewByChanged();
				}
			}
		}
		
		/// <summary>
		/// Stored as nvarchar(max), so there is no length limit to enforce on this side.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Ref", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
		public string Ref
		{
			get
			{
				return this._Ref;
			}
			set
			{
				if ((this._Ref != value))
				{
					this.OnRefChanging(value);
					this.SendPropertyChanging();
					this._Ref = value;
					this.SendPropertyChanged("Ref");
					this.OnRefChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Mapped to the money type. Null is stored as NULL; nothing in this class gives it a
		/// fallback.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OverridePrice", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OverridePrice
		{
			get
			{
				return this._OverridePrice;
			}
			set
			{
				if ((this._OverridePrice != value))
				{
					this.OnOverridePriceChanging(value);
					this.SendPropertyChanging();
					this._OverridePrice = value;
					this.SendPropertyChanged("OverridePrice");
					this.OnOverridePriceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExcludeFromAlerts", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public bool ExcludeFromAlerts
		{
			get
			{
				return this._ExcludeFromAlerts;
			}
			set
			{
				if ((this._ExcludeFromAlerts != value))
				{
					this.OnExcludeFromAlertsChanging(value);
					this.SendPropertyChanging();
					this._ExcludeFromAlerts = value;
					this.SendPropertyChanged("ExcludeFromAlerts");
					this.OnExcludeFromAlertsChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PaymentId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PaymentId
		{
			get
			{
				return this._PaymentId;
			}
			set
			{
				if ((this._PaymentId != value))
				{
					this.OnPaymentIdChanging(value);
					this.SendPropertyChanging();
					this._PaymentId = value;
					this.SendPropertyChanged("PaymentId");
					this.OnPaymentIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> PortalId
		{
			get
			{
				return this._PortalId;
			}
			set
			{
				if ((this._PortalId != value))
				{
					this.OnPortalIdChanging(value);
					this.SendPropertyChanging();
					this._PortalId = value;
					this.SendPropertyChanged("PortalId");
					this.OnPortalIdChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PortalCreated", DbType="bit", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<bool> PortalCreated
		{
			get
			{
				return this._PortalCreated;
			}
			set
			{
				if ((this._PortalCreated != value))
				{
					this.OnPortalCreatedChanging(value);
					this.SendPropertyChanging();
					this._PortalCreated = value;
					this.SendPropertyChanged("PortalCreated");
					this.OnPortalCreatedChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PPU", DbType="money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PPU
		{
			get
			{
				return this._PPU;
			}
			set
			{
				if ((this._PPU != value))
				{
					this.OnPPUChanging(value);
					this.SendPropertyChanging();
					this._PPU = value;
					this.SendPropertyChanged("PPU");
					this.OnPPUChanged();
				}
			}
		}
		
		/// <summary>
		/// The column keeps two decimal places, so a quantity such as 1.234 set here does not keep
		/// its full precision in the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// Stored as a plain int; this class attaches no meaning to particular values.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
		
		/// <summary>
		/// The database default of 0 matches a new object's false, so an unset value stores the
		/// same either way.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousSystemPermit", DbType="Bit NOT NULL DEFAULT 0", UpdateCheck=UpdateCheck.Never)]
		public bool PreviousSystemPermit
		{
			get
			{
				return this._PreviousSystemPermit;
			}
			set
			{
				if ((this._PreviousSystemPermit != value))
				{
					this.OnPreviousSystemPermitChanging(value);
					this.SendPropertyChanging();
					this._PreviousSystemPermit = value;
					this.SendPropertyChanged("PreviousSystemPermit");
					this.OnPreviousSystemPermitChanged();
				}
			}
		}
		
		/// <summary>
		/// Assign replaces the whole contents. Each removed child goes through detach_Permits and
		/// each added child through attach_Permits, so their Permit1 and ExtensionPermitId follow.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Permit_Permit", Storage="_Permits", ThisKey="Id", OtherKey="ExtensionPermitId")]
		public EntitySet<Permit> Permits
		{
			get
			{
				return this._Permits;
			}
			set
			{
				this._Permits.Assign(value);
			}
		}
		
		/// <summary>
		/// Assign routes every child through attach_SkipJobCharges or detach_SkipJobCharges, which
		/// reset the child's Permit reference.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Permit_SkipJobCharge", Storage="_SkipJobCharges", ThisKey="Id", OtherKey="PermitId")]
		public EntitySet<SkipJobCharge> SkipJobCharges
		{
			get
			{
				return this._SkipJobCharges;
			}
			set
			{
				this._SkipJobCharges.Assign(value);
			}
		}
		
		/// <summary>
		/// The guard also passes when the reference has never been loaded or assigned, so assigning
		/// null the first time still marks it as assigned, and from then on ExtensionPermitId is
		/// locked. The old entity is cleared before previousValue.Permits.Remove(this). Remove
		/// calls detach_Permits, which sets Permit1 = null on this object again; that re-entrant
		/// call finds null already stored and stops at the guard. Adding to value.Permits re-enters
		/// through attach_Permits with the same value and is stopped the same way. Example:
		/// assigning a permit with Id 7 sets ExtensionPermitId to 7, and assigning null then sets
		/// it to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Permit_Permit", Storage="_Permit1", ThisKey="ExtensionPermitId", OtherKey="Id", IsForeignKey=true)]
		public Permit Permit1
		{
			get
			{
				return this._Permit1.Entity;
			}
			set
			{
				Permit previousValue = this._Permit1.Entity;
				if (((previousValue != value) 
							|| (this._Permit1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Permit1.Entity = null;
						previousValue.Permits.Remove(this);
					}
					this._Permit1.Entity = value;
					if ((value != null))
					{
						value.Permits.Add(this);
						this._ExtensionPermitId = value.Id;
					}
					else
					{
						this._ExtensionPermitId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Permit1");
				}
			}
		}
		
		/// <summary>
		/// Same sequence as Permit1: leave the old area's Permits, join the new one's, then copy
		/// its Id into _PermitAreaId, or null when none.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PermitArea_Permit", Storage="_PermitArea", ThisKey="PermitAreaId", OtherKey="Id", IsForeignKey=true)]
		public PermitArea PermitArea
		{
			get
			{
				return this._PermitArea.Entity;
			}
			set
			{
				PermitArea previousValue = this._PermitArea.Entity;
				if (((previousValue != value) 
							|| (this._PermitArea.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._PermitArea.Entity = null;
						previousValue.Permits.Remove(this);
					}
					this._PermitArea.Entity = value;
					if ((value != null))
					{
						value.Permits.Add(this);
						this._PermitAreaId = value.Id;
					}
					else
					{
						this._PermitAreaId = default(Nullable<int>);
					}
					this.SendPropertyChanged("PermitArea");
				}
			}
		}
		
		/// <summary>
		/// Follows the Permit1 sequence, with _SkipOrderChargeId receiving the charge's Id or null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrderCharge_Permit", Storage="_SkipOrderCharge", ThisKey="SkipOrderChargeId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrderCharge SkipOrderCharge
		{
			get
			{
				return this._SkipOrderCharge.Entity;
			}
			set
			{
				SkipOrderCharge previousValue = this._SkipOrderCharge.Entity;
				if (((previousValue != value) 
							|| (this._SkipOrderCharge.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipOrderCharge.Entity = null;
						previousValue.Permits.Remove(this);
					}
					this._SkipOrderCharge.Entity = value;
					if ((value != null))
					{
						value.Permits.Add(this);
						this._SkipOrderChargeId = value.Id;
					}
					else
					{
						this._SkipOrderChargeId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipOrderCharge");
				}
			}
		}
		
		/// <summary>
		/// Follows the Permit1 sequence. The Id copied from the item lands in
		/// _BilledTransactionItemId, so that key changes without Billed changing.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_Permit", Storage="_TransactionItem", ThisKey="BilledTransactionItemId", OtherKey="Id", IsForeignKey=true)]
		public TransactionItem TransactionItem
		{
			get
			{
				return this._TransactionItem.Entity;
			}
			set
			{
				TransactionItem previousValue = this._TransactionItem.Entity;
				if (((previousValue != value) 
							|| (this._TransactionItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TransactionItem.Entity = null;
						previousValue.Permits.Remove(this);
					}
					this._TransactionItem.Entity = value;
					if ((value != null))
					{
						value.Permits.Add(this);
						this._BilledTransactionItemId = value.Id;
					}
					else
					{
						this._BilledTransactionItemId = default(Nullable<long>);
					}
					this.SendPropertyChanged("TransactionItem");
				}
			}
		}
		
		/// <summary>
		/// Follows the Permit1 sequence for the charge this permit points at. Joining that charge's
		/// Permits collection is separate from this permit's own SkipJobCharges set.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipJobCharge_Permit", Storage="_SkipJobCharge", ThisKey="SkipJobChargeId", OtherKey="Id", IsForeignKey=true)]
		public SkipJobCharge SkipJobCharge
		{
			get
			{
				return this._SkipJobCharge.Entity;
			}
			set
			{
				SkipJobCharge previousValue = this._SkipJobCharge.Entity;
				if (((previousValue != value) 
							|| (this._SkipJobCharge.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipJobCharge.Entity = null;
						previousValue.Permits.Remove(this);
					}
					this._SkipJobCharge.Entity = value;
					if ((value != null))
					{
						value.Permits.Add(this);
						this._SkipJobChargeId = value.Id;
					}
					else
					{
						this._SkipJobChargeId = default(Nullable<long>);
					}
					this.SendPropertyChanged("SkipJobCharge");
				}
			}
		}
		
		/// <summary>
		/// Follows the Permit1 sequence; passing null detaches the permit from its account and sets
		/// _AccountId to null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Account_Permit", Storage="_Account", ThisKey="AccountId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Permits.Remove(this);
					}
					this._Account.Entity = value;
					if ((value != null))
					{
						value.Permits.Add(this);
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
		/// Follows the Permit1 sequence, except that passing null writes 0 into _SkipOrderId,
		/// because that column cannot hold null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SkipOrder_Permit", Storage="_SkipOrder", ThisKey="SkipOrderId", OtherKey="Id", IsForeignKey=true)]
		public SkipOrder SkipOrder
		{
			get
			{
				return this._SkipOrder.Entity;
			}
			set
			{
				SkipOrder previousValue = this._SkipOrder.Entity;
				if (((previousValue != value) 
							|| (this._SkipOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._SkipOrder.Entity = null;
						previousValue.Permits.Remove(this);
					}
					this._SkipOrder.Entity = value;
					if ((value != null))
					{
						value.Permits.Add(this);
						this._SkipOrderId = value.Id;
					}
					else
					{
						this._SkipOrderId = default(long);
					}
					this.SendPropertyChanged("SkipOrder");
				}
			}
		}
		
		/// <summary>
		/// Follows the Permit1 sequence, with _AddressId receiving the address's Id or null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Address_Permit", Storage="_Address", ThisKey="AddressId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.Permits.Remove(this);
					}
					this._Address.Entity = value;
					if ((value != null))
					{
						value.Permits.Add(this);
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
		/// Raised before any column or reference changes; the change tracker relies on it to
		/// capture original values.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each change with the property's name. Reference setters report the
		/// reference's name, not the foreign key they also rewrite.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when there are no subscribers. Called before each write, and also from the
		/// collection callbacks when a child is added or removed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Builds new event args on each call, because each one carries a different property name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Runs when a permit is added to Permits. Setting its Permit1 to this object moves it out
		/// of any other permit's set and copies this Id into its ExtensionPermitId.
		/// </summary>
		private void attach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Permit1 = this;
		}
		
		/// <summary>
		/// Runs when a permit leaves Permits. Clearing its Permit1 sets its ExtensionPermitId to
		/// null.
		/// </summary>
		private void detach_Permits(Permit entity)
		{
			this.SendPropertyChanging();
			entity.Permit1 = null;
		}
		
		/// <summary>
		/// Runs when a charge is added to SkipJobCharges and points that charge's Permit property
		/// at this object.
		/// </summary>
		private void attach_SkipJobCharges(SkipJobCharge entity)
		{
			this.SendPropertyChanging();
			entity.Permit = this;
		}
		
		/// <summary>
		/// Runs when a charge leaves SkipJobCharges and clears that charge's Permit property.
		/// </summary>
		private void detach_SkipJobCharges(SkipJobCharge entity)
		{
			this.SendPropertyChanging();
			entity.Permit = null;
		}
	}
}
#pragma warning restore 1591
