/*
 * Maps a dbo.StockLog row: many scalar columns plus seven foreign keys, each paired with an
 * EntityRef, to Outlet, Bay through BayId, Bay again through SourceBayId (exposed as Bay1),
 * Location, StockEntity, StockItem and WeighbridgeJob. The key setters throw once their reference
 * is loaded or assigned, and the reference setters write the key field directly so the pair stays
 * equal. The Outlet, Bay, Bay1 and Location setters also keep the parent's collection in step.
 * Bay1 uses the separate StockLogs1 collection, so one Bay can hold a log in either role. The
 * StockEntity and StockItem setters change only the reference and key; the matching StockLogs sets
 * on those classes call them from their attach and detach callbacks. Columns such as
 * PreviousEntityId, NextProductId and SourceSupplierId have no EntityRef here and are plain
 * values.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.StockLog")]
	public partial class StockLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Reused for every changing event on every StockLog instance. The empty name gives
		/// listeners no property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _BayId;
		
		private EntityRef<Bay> _Bay;
		
		/// <summary>
		/// Key for the second Bay association. It is paired with _Bay1, not _Bay, so BayId and
		/// SourceBayId can name different bays.
		/// </summary>
		private System.Nullable<int> _SourceBayId;
		
		/// <summary>
		/// Reference for the Bay_StockLog1 association, keyed by SourceBayId.
		/// </summary>
		private EntityRef<Bay> _Bay1;
		
		private System.Nullable<int> _LocationId;
		
		private EntityRef<Location> _Location;
		
		private System.Nullable<int> _StockEntityId;
		
		private EntityRef<StockEntity> _StockEntity;
		
		private System.Nullable<int> _StockItemId;
		
		private EntityRef<StockItem> _StockItem;
		
		private System.Nullable<int> _AdditionType;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private string _EnteredAt;
		
		private System.Nullable<decimal> _FinancialValue;
		
		private System.Nullable<decimal> _FinancialValueTotal;
		
		private System.Nullable<System.DateTime> _Modified;
		
		private string _ModifiedBy;
		
		private System.Nullable<int> _NextEntityId;
		
		private System.Nullable<int> _NextProductId;
		
		private string _Notes;
		
		private System.Nullable<int> _PreviousEntityId;
		
		private System.Nullable<decimal> _PreviousLevel;
		
		private System.Nullable<int> _PreviousLocationId;
		
		private System.Nullable<int> _PreviousProductId;
		
		private string _ProcessCode;
		
		private System.Nullable<int> _ProcessMovementType;
		
		private System.Nullable<int> _SourceHaulierId;
		
		private System.Nullable<int> _SourceOutletId;
		
		private System.Nullable<int> _SourceSupplierId;
		
		private string _SourceTicketNo;
		
		private System.Nullable<int> _Status;
		
		private string _TicketNo;
		
		private System.Nullable<decimal> _Value;
		
		/// <summary>
		/// BigInt column, so this key and the Id it copies are long rather than int.
		/// </summary>
		private System.Nullable<long> _WeighbridgeJobId;
		
		private EntityRef<WeighbridgeJob> _WeighbridgeJob;
		
		private System.Nullable<System.DateTime> _ReconcilledDateTime;
		
		/// <summary>
		/// Seven EntityRefs start empty and unloaded, and no collection needs building. Every key
		/// column can therefore be set directly on a new log until its reference is read or
		/// assigned.
		/// </summary>
		public StockLog()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._Bay = default(EntityRef<Bay>);
			this._Bay1 = default(EntityRef<Bay>);
			this._Location = default(EntityRef<Location>);
			this._StockEntity = default(EntityRef<StockEntity>);
			this._StockItem = default(EntityRef<StockItem>);
			this._WeighbridgeJob = default(EntityRef<WeighbridgeJob>);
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
					// Once the Outlet reference is loaded or assigned, a different OutletId throws
					// ForeignKeyReferenceAlreadyHasValueException.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// Guarded by _Bay only. SourceBayId has its own guard on _Bay1, so setting Bay
					// does not lock SourceBayId.
					if (this._Bay.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._BayId = value;
					this.SendPropertyChanged("BayId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceBayId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SourceBayId
		{
			get
			{
				return this._SourceBayId;
			}
			set
			{
				if ((this._SourceBayId != value))
				{
					// Checks _Bay1, the reference paired with SourceBayId.
					if (this._Bay1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SourceBayId = value;
					this.SendPropertyChanged("SourceBayId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockEntityId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StockEntityId
		{
			get
			{
				return this._StockEntityId;
			}
			set
			{
				if ((this._StockEntityId != value))
				{
					// Once the StockEntity reference is assigned, for example by
					// StockEntity.attach_StockLogs, this key cannot change on its own.
					if (this._StockEntity.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._StockEntityId = value;
					this.SendPropertyChanged("StockEntityId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StockItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> StockItemId
		{
			get
			{
				return this._StockItemId;
			}
			set
			{
				if ((this._StockItemId != value))
				{
					// Same guard for StockItem. After a StockItem's attach callback runs,
					// StockItemId is changed only through the StockItem property.
					if (this._StockItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._StockItemId = value;
					this.SendPropertyChanged("StockItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_StockLog", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// Proceeds on a real change, or whenever the reference is still unloaded. Setting
				// null on a fresh log whose OutletId was set directly therefore clears OutletId.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Cleared before Remove, so a re-entrant call from the old Outlet's
						// collection finds no change to make.
						this._Outlet.Entity = null;
						previousValue.StockLogs.Remove(this);
					}
					// Set before Add, so a call back from value.StockLogs sees this value already
					// assigned and stops.
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.StockLogs.Add(this);
						// Written to the field, because the OutletId setter would now throw on the
						// assigned reference.
						this._OutletId = value.Id;
					}
					else
					{
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockLog", Storage="_Bay", ThisKey="BayId", OtherKey="Id", IsForeignKey=true)]
		public Bay Bay
		{
			get
			{
				return this._Bay.Entity;
			}
			set
			{
				Bay previousValue = this._Bay.Entity;
				// Same sequence as Outlet, using the Bay's StockLogs collection and the BayId key.
				if (((previousValue != value) 
							|| (this._Bay.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Bay.Entity = null;
						previousValue.StockLogs.Remove(this);
					}
					this._Bay.Entity = value;
					if ((value != null))
					{
						value.StockLogs.Add(this);
						this._BayId = value.Id;
					}
					else
					{
						this._BayId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bay");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Bay_StockLog1", Storage="_Bay1", ThisKey="SourceBayId", OtherKey="Id", IsForeignKey=true)]
		public Bay Bay1
		{
			get
			{
				return this._Bay1.Entity;
			}
			set
			{
				Bay previousValue = this._Bay1.Entity;
				// Same sequence, but on the Bay's StockLogs1 collection and the SourceBayId key.
				// Assigning one Bay object to both Bay and Bay1 puts the log in both of its
				// collections.
				if (((previousValue != value) 
							|| (this._Bay1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Bay1.Entity = null;
						// Removal is from StockLogs1, the collection for this association, not
						// from StockLogs.
						previousValue.StockLogs1.Remove(this);
					}
					this._Bay1.Entity = value;
					if ((value != null))
					{
						value.StockLogs1.Add(this);
						this._SourceBayId = value.Id;
					}
					else
					{
						this._SourceBayId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Bay1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Location_StockLog", Storage="_Location", ThisKey="LocationId", OtherKey="Id", IsForeignKey=true)]
		public Location Location
		{
			get
			{
				return this._Location.Entity;
			}
			set
			{
				Location previousValue = this._Location.Entity;
				// Same sequence for Location, its StockLogs collection and the LocationId key.
				if (((previousValue != value) 
							|| (this._Location.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Location.Entity = null;
						previousValue.StockLogs.Remove(this);
					}
					this._Location.Entity = value;
					if ((value != null))
					{
						value.StockLogs.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="StockEntity_StockLog", Storage="_StockEntity", ThisKey="StockEntityId", OtherKey="Id", IsForeignKey=true)]
		public StockEntity StockEntity
		{
			get
			{
				return this._StockEntity.Entity;
			}
			set
			{
				// Only an actual reference change proceeds; there is no unloaded-reference case as
				// in the other setters. On a fresh log with StockEntityId set to 4 directly,
				// assigning null sees null equal to null and leaves the key at 4.
				if ((this._StockEntity.Entity != value))
				{
					this.SendPropertyChanging();
					// No collection on the StockEntity side is touched here. When the change
					// starts from StockEntity.StockLogs, the attach or detach callback calls this
					// setter, and calling Add or Remove from here would loop back into that set.
					this._StockEntity.Entity = value;
					if ((value != null))
					{
						// Copies value.Id at this moment straight into the field, bypassing the
						// StockEntityId guard.
						this._StockEntityId = value.Id;
					}
					else
					{
						this._StockEntityId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("StockEntity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="StockItem_StockLog", Storage="_StockItem", ThisKey="StockItemId", OtherKey="Id", IsForeignKey=true)]
		public StockItem StockItem
		{
			get
			{
				return this._StockItem.Entity;
			}
			set
			{
				// Works like the StockEntity setter: a plain reference swap that only StockItem's
				// attach and detach callbacks pair with its StockLogs set.
				if ((this._StockItem.Entity != value))
				{
					this.SendPropertyChanging();
					this._StockItem.Entity = value;
					if ((value != null))
					{
						// Key written to the field; it holds whatever value.Id is at assignment
						// time.
						this._StockItemId = value.Id;
					}
					else
					{
						this._StockItemId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("StockItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AdditionType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AdditionType
		{
			get
			{
				return this._AdditionType;
			}
			set
			{
				if ((this._AdditionType != value))
				{
					this.SendPropertyChanging();
					this._AdditionType = value;
					this.SendPropertyChanged("AdditionType");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EnteredAt", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string EnteredAt
		{
			get
			{
				return this._EnteredAt;
			}
			set
			{
				if ((this._EnteredAt != value))
				{
					this.SendPropertyChanging();
					this._EnteredAt = value;
					this.SendPropertyChanged("EnteredAt");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FinancialValue", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> FinancialValue
		{
			get
			{
				return this._FinancialValue;
			}
			set
			{
				if ((this._FinancialValue != value))
				{
					this.SendPropertyChanging();
					this._FinancialValue = value;
					this.SendPropertyChanged("FinancialValue");
				}
			}
		}
		
		/// <summary>
		/// Decimal(18,2) with numeric equality, so 10.5 and 10.50 compare equal and no change is
		/// recorded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FinancialValueTotal", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> FinancialValueTotal
		{
			get
			{
				return this._FinancialValueTotal;
			}
			set
			{
				if ((this._FinancialValueTotal != value))
				{
					this.SendPropertyChanging();
					this._FinancialValueTotal = value;
					this.SendPropertyChanged("FinancialValueTotal");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Modified", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> Modified
		{
			get
			{
				return this._Modified;
			}
			set
			{
				if ((this._Modified != value))
				{
					this.SendPropertyChanging();
					this._Modified = value;
					this.SendPropertyChanged("Modified");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ModifiedBy
		{
			get
			{
				return this._ModifiedBy;
			}
			set
			{
				if ((this._ModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._ModifiedBy = value;
					this.SendPropertyChanged("ModifiedBy");
				}
			}
		}
		
		/// <summary>
		/// No EntityRef is paired with this column in this class, so it has no foreign-key guard
		/// and is kept in step by nothing here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NextEntityId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NextEntityId
		{
			get
			{
				return this._NextEntityId;
			}
			set
			{
				if ((this._NextEntityId != value))
				{
					this.SendPropertyChanging();
					this._NextEntityId = value;
					this.SendPropertyChanged("NextEntityId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NextProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NextProductId
		{
			get
			{
				return this._NextProductId;
			}
			set
			{
				if ((this._NextProductId != value))
				{
					this.SendPropertyChanging();
					this._NextProductId = value;
					this.SendPropertyChanged("NextProductId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousEntityId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PreviousEntityId
		{
			get
			{
				return this._PreviousEntityId;
			}
			set
			{
				if ((this._PreviousEntityId != value))
				{
					this.SendPropertyChanging();
					this._PreviousEntityId = value;
					this.SendPropertyChanged("PreviousEntityId");
				}
			}
		}
		
		/// <summary>
		/// Decimal column, compared numerically like the other decimal properties.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousLevel", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PreviousLevel
		{
			get
			{
				return this._PreviousLevel;
			}
			set
			{
				if ((this._PreviousLevel != value))
				{
					this.SendPropertyChanging();
					this._PreviousLevel = value;
					this.SendPropertyChanged("PreviousLevel");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousLocationId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PreviousLocationId
		{
			get
			{
				return this._PreviousLocationId;
			}
			set
			{
				if ((this._PreviousLocationId != value))
				{
					this.SendPropertyChanging();
					this._PreviousLocationId = value;
					this.SendPropertyChanged("PreviousLocationId");
				}
			}
		}
		
		/// <summary>
		/// Plain int column; no reference here depends on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PreviousProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PreviousProductId
		{
			get
			{
				return this._PreviousProductId;
			}
			set
			{
				if ((this._PreviousProductId != value))
				{
					this.SendPropertyChanging();
					this._PreviousProductId = value;
					this.SendPropertyChanged("PreviousProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProcessCode", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string ProcessCode
		{
			get
			{
				return this._ProcessCode;
			}
			set
			{
				if ((this._ProcessCode != value))
				{
					this.SendPropertyChanging();
					this._ProcessCode = value;
					this.SendPropertyChanged("ProcessCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProcessMovementType", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProcessMovementType
		{
			get
			{
				return this._ProcessMovementType;
			}
			set
			{
				if ((this._ProcessMovementType != value))
				{
					this.SendPropertyChanging();
					this._ProcessMovementType = value;
					this.SendPropertyChanged("ProcessMovementType");
				}
			}
		}
		
		/// <summary>
		/// Plain column, like SourceOutletId and SourceSupplierId below, with no association or
		/// guard in this class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceHaulierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SourceHaulierId
		{
			get
			{
				return this._SourceHaulierId;
			}
			set
			{
				if ((this._SourceHaulierId != value))
				{
					this.SendPropertyChanging();
					this._SourceHaulierId = value;
					this.SendPropertyChanged("SourceHaulierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceOutletId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SourceOutletId
		{
			get
			{
				return this._SourceOutletId;
			}
			set
			{
				if ((this._SourceOutletId != value))
				{
					this.SendPropertyChanging();
					this._SourceOutletId = value;
					this.SendPropertyChanged("SourceOutletId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceSupplierId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SourceSupplierId
		{
			get
			{
				return this._SourceSupplierId;
			}
			set
			{
				if ((this._SourceSupplierId != value))
				{
					this.SendPropertyChanging();
					this._SourceSupplierId = value;
					this.SendPropertyChanged("SourceSupplierId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourceTicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string SourceTicketNo
		{
			get
			{
				return this._SourceTicketNo;
			}
			set
			{
				if ((this._SourceTicketNo != value))
				{
					this.SendPropertyChanging();
					this._SourceTicketNo = value;
					this.SendPropertyChanged("SourceTicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Status", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if ((this._Status != value))
				{
					this.SendPropertyChanging();
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TicketNo", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string TicketNo
		{
			get
			{
				return this._TicketNo;
			}
			set
			{
				if ((this._TicketNo != value))
				{
					this.SendPropertyChanging();
					this._TicketNo = value;
					this.SendPropertyChanged("TicketNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this.SendPropertyChanging();
					this._Value = value;
					this.SendPropertyChanged("Value");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeJobId
		{
			get
			{
				return this._WeighbridgeJobId;
			}
			set
			{
				if ((this._WeighbridgeJobId != value))
				{
					// Once the WeighbridgeJob reference is loaded or assigned, a different
					// WeighbridgeJobId throws.
					if (this._WeighbridgeJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WeighbridgeJobId = value;
					this.SendPropertyChanged("WeighbridgeJobId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJob_StockLog", Storage="_WeighbridgeJob", ThisKey="WeighbridgeJobId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJob WeighbridgeJob
		{
			get
			{
				return this._WeighbridgeJob.Entity;
			}
			set
			{
				WeighbridgeJob previousValue = this._WeighbridgeJob.Entity;
				// Same entry rule as the other guarded references. The body updates only the
				// reference and the long key, and calls nothing on the WeighbridgeJob side.
				if (((previousValue != value) 
							|| (this._WeighbridgeJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WeighbridgeJob.Entity = null;
					}
					this._WeighbridgeJob.Entity = value;
					if ((value != null))
					{
						// Written to the field to avoid the WeighbridgeJobId guard. It copies the
						// long Id as it is now.
						this._WeighbridgeJobId = value.Id;
					}
					else
					{
						this._WeighbridgeJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJob");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReconcilledDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> ReconcilledDateTime
		{
			get
			{
				return this._ReconcilledDateTime;
			}
			set
			{
				// Nullable DateTime equality compares ticks only, so a value that differs only in
				// Kind is not recorded as a change.
				if ((this._ReconcilledDateTime != value))
				{
					this.SendPropertyChanging();
					this._ReconcilledDateTime = value;
					this.SendPropertyChanged("ReconcilledDateTime");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				// Raised before every write so that change tracking can capture the original
				// values. The shared args carry an empty property name.
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Listeners receive the exact property name; for reference setters this is the
				// reference name, such as "Bay1", not the key name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
