/*
 * Maps rows of dbo.ZoneRate for LINQ to SQL: sell and cost amounts, distances, times, dates and
 * audit columns. It also holds references to VehicleType, Zone, Supplier, SupplierGroup and Outlet
 * rows in EntityRef fields. Scalar setters skip unchanged values, then call a hook, raise
 * PropertyChanging, store the value, raise PropertyChanged and call a second hook. Each foreign
 * key property is paired with a navigation property. Once that reference is loaded or assigned,
 * the key can change only through the navigation setter. For four of the five references that
 * setter keeps the key field and the other entity's ZoneRates collection in step;
 * SupplierGroupLookup only swaps the referenced entity.
 */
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ZoneRate")]
	public partial class ZoneRate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every PropertyChanging event, so nothing is allocated per change, but
		/// listeners are not told which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Identity primary key set by the database; AutoSync.OnInsert copies the generated value
		/// back after an insert.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Key joined to Zone.Id by the Zone association. While a Zone is loaded or assigned, only
		/// the Zone setter may change it.
		/// </summary>
		private System.Nullable<int> _ZoneId;
		
		private string _DistFrom;
		
		private string _DistTo;
		
		/// <summary>
		/// Char(1) column read as a single character; null when the column is NULL.
		/// </summary>
		private System.Nullable<char> _PayCode;
		
		/// <summary>
		/// The Supplier association joins on this column (ThisKey is HaulierId), and the Supplier
		/// setter writes this field.
		/// </summary>
		private System.Nullable<int> _HaulierId;
		
		private System.Nullable<int> _OutletId;
		
		private string _Distance;
		
		private System.Nullable<decimal> _Sell1;
		
		private System.Nullable<decimal> _Sell2;
		
		private System.Nullable<decimal> _Sell3;
		
		private System.Nullable<decimal> _Cost1;
		
		private System.Nullable<decimal> _Cost2;
		
		private System.Nullable<decimal> _Cost3;
		
		private System.Nullable<System.DateTime> _FromDate;
		
		private System.Nullable<decimal> _DriverSurcharge;
		
		private System.Nullable<int> _VehicleTypeId;
		
		private string _EstTime;
		
		/// <summary>
		/// Bit NOT NULL column held as a plain bool, so a new ZoneRate is saved with false unless
		/// this is set.
		/// </summary>
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _Created;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedUser;
		
		private string _EstTimeToSite;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _SupplierGroupId;
		
		/// <summary>
		/// Holds the referenced VehicleType. HasLoadedOrAssignedValue turns true once the entity is
		/// fetched or assigned, and the VehicleTypeId setter checks that flag.
		/// </summary>
		private EntityRef<VehicleType> _VehicleType;
		
		private EntityRef<Zone> _Zone;
		
		private EntityRef<Supplier> _Supplier;
		
		/// <summary>
		/// Storage for SupplierGroupLookup. Its setter assigns Entity without touching
		/// SupplierGroupId, yet the SupplierGroupId setter still checks this field's flag.
		/// </summary>
		private EntityRef<SupplierGroup> _SupplierGroupLookup;
		
		private EntityRef<Outlet> _Outlet;
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void OnIdChanging(int value);
    partial void OnIdChanged();
    partial void OnZoneIdChanging(System.Nullable<int> value);
    partial void OnZoneIdChanged();
    partial void OnDistFromChanging(string value);
    partial void OnDistFromChanged();
    partial void OnDistToChanging(string value);
    partial void OnDistToChanged();
    partial void OnPayCodeChanging(System.Nullable<char> value);
    partial void OnPayCodeChanged();
    partial void OnHaulierIdChanging(System.Nullable<int> value);
    partial void OnHaulierIdChanged();
    partial void OnOutletIdChanging(System.Nullable<int> value);
    partial void OnOutletIdChanged();
    partial void OnDistanceChanging(string value);
    partial void OnDistanceChanged();
    partial void OnSell1Changing(System.Nullable<decimal> value);
    partial void OnSell1Changed();
    partial void OnSell2Changing(System.Nullable<decimal> value);
    partial void OnSell2Changed();
    partial void OnSell3Changing(System.Nullable<decimal> value);
    partial void OnSell3Changed();
    partial void OnCost1Changing(System.Nullable<decimal> value);
    partial void OnCost1Changed();
    partial void OnCost2Changing(System.Nullable<decimal> value);
    partial void OnCost2Changed();
    partial void OnCost3Changing(System.Nullable<decimal> value);
    partial void OnCost3Changed();
    partial void OnFromDateChanging(System.Nullable<System.DateTime> value);
    partial void OnFromDateChanged();
    partial void OnDriverSurchargeChanging(System.Nullable<decimal> value);
    partial void OnDriverSurchargeChanged();
    partial void OnVehicleTypeIdChanging(System.Nullable<int> value);
    partial void OnVehicleTypeIdChanged();
    partial void OnEstTimeChanging(string value);
    partial void OnEstTimeChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
    partial void OnCreatedChanged();
    partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
    partial void OnLastModifiedChanged();
    partial void OnLastModifiedUserChanging(string value);
    partial void OnLastModifiedUserChanged();
    partial void OnEstTimeToSiteChanging(string value);
    partial void OnEstTimeToSiteChanged();
    partial void OnCreatedByChanging(string value);
    partial void OnCreatedByChanged();
    partial void OnSupplierGroupIdChanging(System.Nullable<int> value);
    partial void OnSupplierGroupIdChanged();
    #endregion
		
		public ZoneRate()
		{
			// default(EntityRef<T>) holds nothing and reports HasLoadedOrAssignedValue as false.
			// On a fresh object every key property can therefore be set directly until its
			// navigation property is assigned.
			this._VehicleType = default(EntityRef<VehicleType>);
			this._Zone = default(EntityRef<Zone>);
			this._Supplier = default(EntityRef<Supplier>);
			this._SupplierGroupLookup = default(EntityRef<SupplierGroup>);
			this._Outlet = default(EntityRef<Outlet>);
			// OnCreated runs after the references are reset, so an implementation can assign keys
			// or navigation properties safely.
			OnCreated();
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
					this.OnIdChanging(value);
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
					this.OnIdChanged();
				}
			}
		}
		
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
					// Once Zone holds a loaded or assigned entity, changing ZoneId alone would
					// leave the key naming a different row than that entity. The setter throws
					// before any hook or event runs. Change Zone instead, or set ZoneId before
					// Zone is touched.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DistFrom", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string DistFrom
		{
			get
			{
				return this._DistFrom;
			}
			set
			{
				if ((this._DistFrom != value))
				{
					this.OnDistFromChanging(value);
					this.SendPropertyChanging();
					this._DistFrom = value;
					this.SendPropertyChanged("DistFrom");
					this.OnDistFromChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DistTo", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string DistTo
		{
			get
			{
				return this._DistTo;
			}
			set
			{
				if ((this._DistTo != value))
				{
					this.OnDistToChanging(value);
					this.SendPropertyChanging();
					this._DistTo = value;
					this.SendPropertyChanged("DistTo");
					this.OnDistToChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PayCode", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> PayCode
		{
			get
			{
				return this._PayCode;
			}
			set
			{
				// Nullable comparison: null to null counts as equal and null to a character counts
				// as a change. Assigning null twice raises events only once.
				if ((this._PayCode != value))
				{
					this.OnPayCodeChanging(value);
					this.SendPropertyChanging();
					this._PayCode = value;
					this.SendPropertyChanged("PayCode");
					this.OnPayCodeChanged();
				}
			}
		}
		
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
					// Same guard as ZoneId, applied to the Supplier reference, whose key is
					// HaulierId.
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
					// Same guard for the Outlet reference; set Outlet rather than OutletId once
					// that reference is loaded.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Distance", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string Distance
		{
			get
			{
				return this._Distance;
			}
			set
			{
				if ((this._Distance != value))
				{
					this.OnDistanceChanging(value);
					this.SendPropertyChanging();
					this._Distance = value;
					this.SendPropertyChanged("Distance");
					this.OnDistanceChanged();
				}
			}
		}
		
		/// <summary>
		/// This and the other Money columns hold at most four decimal places in SQL Server, so a
		/// decimal with more places is not stored exactly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sell1", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Sell1
		{
			get
			{
				return this._Sell1;
			}
			set
			{
				if ((this._Sell1 != value))
				{
					this.OnSell1Changing(value);
					this.SendPropertyChanging();
					this._Sell1 = value;
					this.SendPropertyChanged("Sell1");
					this.OnSell1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sell2", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Sell2
		{
			get
			{
				return this._Sell2;
			}
			set
			{
				if ((this._Sell2 != value))
				{
					this.OnSell2Changing(value);
					this.SendPropertyChanging();
					this._Sell2 = value;
					this.SendPropertyChanged("Sell2");
					this.OnSell2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Sell3", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Sell3
		{
			get
			{
				return this._Sell3;
			}
			set
			{
				if ((this._Sell3 != value))
				{
					this.OnSell3Changing(value);
					this.SendPropertyChanging();
					this._Sell3 = value;
					this.SendPropertyChanged("Sell3");
					this.OnSell3Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cost1", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Cost1
		{
			get
			{
				return this._Cost1;
			}
			set
			{
				if ((this._Cost1 != value))
				{
					this.OnCost1Changing(value);
					this.SendPropertyChanging();
					this._Cost1 = value;
					this.SendPropertyChanged("Cost1");
					this.OnCost1Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cost2", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Cost2
		{
			get
			{
				return this._Cost2;
			}
			set
			{
				if ((this._Cost2 != value))
				{
					this.OnCost2Changing(value);
					this.SendPropertyChanging();
					this._Cost2 = value;
					this.SendPropertyChanged("Cost2");
					this.OnCost2Changed();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cost3", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Cost3
		{
			get
			{
				return this._Cost3;
			}
			set
			{
				if ((this._Cost3 != value))
				{
					this.OnCost3Changing(value);
					this.SendPropertyChanging();
					this._Cost3 = value;
					this.SendPropertyChanged("Cost3");
					this.OnCost3Changed();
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DriverSurcharge", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> DriverSurcharge
		{
			get
			{
				return this._DriverSurcharge;
			}
			set
			{
				if ((this._DriverSurcharge != value))
				{
					this.OnDriverSurchargeChanging(value);
					this.SendPropertyChanging();
					this._DriverSurcharge = value;
					this.SendPropertyChanged("DriverSurcharge");
					this.OnDriverSurchargeChanged();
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
					// Guard for the VehicleType reference: throws if VehicleType was loaded or
					// assigned, so the key cannot drift from the referenced entity.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstTime", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
		public string EstTime
		{
			get
			{
				return this._EstTime;
			}
			set
			{
				if ((this._EstTime != value))
				{
					this.OnEstTimeChanging(value);
					this.SendPropertyChanging();
					this._EstTime = value;
					this.SendPropertyChanged("EstTime");
					this.OnEstTimeChanged();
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
					this.OnLastModifiedUserChanging(value);
					this.SendPropertyChanging();
					this._LastModifiedUser = value;
					this.SendPropertyChanged("LastModifiedUser");
					this.OnLastModifiedUserChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EstTimeToSite", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public string EstTimeToSite
		{
			get
			{
				return this._EstTimeToSite;
			}
			set
			{
				if ((this._EstTimeToSite != value))
				{
					this.OnEstTimeToSiteChanging(value);
					this.SendPropertyChanging();
					this._EstTimeToSite = value;
					this.SendPropertyChanged("EstTimeToSite");
					this.OnEstTimeToSiteChanged();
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
					this.OnCreatedByChanging(value);
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
					this.OnCreatedByChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SupplierGroupId", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SupplierGroupId
		{
			get
			{
				return this._SupplierGroupId;
			}
			set
			{
				if ((this._SupplierGroupId != value))
				{
					// The flag checked here is also set by assigning SupplierGroupLookup, a setter
					// that never writes SupplierGroupId. After any such assignment this setter
					// throws, so the key must be set first.
					if (this._SupplierGroupLookup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnSupplierGroupIdChanging(value);
					this.SendPropertyChanging();
					this._SupplierGroupId = value;
					this.SendPropertyChanged("SupplierGroupId");
					this.OnSupplierGroupIdChanged();
				}
			}
		}
		
		/// <summary>
		/// Navigation to the VehicleType whose Id matches VehicleTypeId; reading it returns
		/// whatever the EntityRef currently holds.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_ZoneRate", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
		public VehicleType VehicleType
		{
			get
			{
				return this._VehicleType.Entity;
			}
			set
			{
				VehicleType previousValue = this._VehicleType.Entity;
				// The block also runs when the same value is assigned to a reference never loaded,
				// for example null on a new ZoneRate. That still marks the reference assigned and
				// clears the key.
				if (((previousValue != value) 
							|| (this._VehicleType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is emptied before this rate is removed from the old
						// VehicleType's ZoneRates, so during that removal this side already shows
						// no vehicle type.
						this._VehicleType.Entity = null;
						previousValue.ZoneRates.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						// Adding to the new VehicleType's collection keeps both sides linked in
						// memory. The key is then copied from value.Id: a VehicleType with Id 7
						// gives VehicleTypeId 7. Writing the field directly skips the
						// VehicleTypeId guard, hooks and events.
						value.ZoneRates.Add(this);
						this._VehicleTypeId = value.Id;
					}
					else
					{
						// Assigning null clears the key, so the row is saved with no vehicle type.
						this._VehicleTypeId = default(Nullable<int>);
					}
					// Only the navigation property is reported; no event or hook announces that
					// VehicleTypeId changed with it.
					this.SendPropertyChanged("VehicleType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Zone_ZoneRate", Storage="_Zone", ThisKey="ZoneId", OtherKey="Id", IsForeignKey=true)]
		public Zone Zone
		{
			get
			{
				return this._Zone.Entity;
			}
			set
			{
				// Same steps as VehicleType: detach from the old Zone's ZoneRates, attach to the
				// new one, and copy its Id into ZoneId, or clear ZoneId when null.
				Zone previousValue = this._Zone.Entity;
				if (((previousValue != value) 
							|| (this._Zone.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Zone.Entity = null;
						previousValue.ZoneRates.Remove(this);
					}
					this._Zone.Entity = value;
					if ((value != null))
					{
						value.ZoneRates.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Supplier_ZoneRate", Storage="_Supplier", ThisKey="HaulierId", OtherKey="Id", IsForeignKey=true)]
		public Supplier Supplier
		{
			get
			{
				return this._Supplier.Entity;
			}
			set
			{
				// Same steps as VehicleType, but the key written is HaulierId and the collections
				// updated are each Supplier's ZoneRates.
				Supplier previousValue = this._Supplier.Entity;
				if (((previousValue != value) 
							|| (this._Supplier.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Supplier.Entity = null;
						previousValue.ZoneRates.Remove(this);
					}
					this._Supplier.Entity = value;
					if ((value != null))
					{
						value.ZoneRates.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SupplierGroup_ZoneRate", Storage="_SupplierGroupLookup", ThisKey="SupplierGroupId", OtherKey="Id", IsForeignKey=true)]
		public SupplierGroup SupplierGroupLookup
		{
			get
			{
				return this._SupplierGroupLookup.Entity;
			}
			set
			{
				// Only the entity changes here: SupplierGroupId keeps its old value and no
				// SupplierGroup collection is updated. A reference that holds null and receives
				// null is left unmarked. Assigning a group marks it assigned, after which setting
				// SupplierGroupId throws.
				if ((this._SupplierGroupLookup.Entity != value))
				{
					this.SendPropertyChanging();
					this._SupplierGroupLookup.Entity = value;
					this.SendPropertyChanged("SupplierGroupLookup");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_ZoneRate", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				// Same steps as VehicleType, writing OutletId and updating each Outlet's ZoneRates
				// collection.
				Outlet previousValue = this._Outlet.Entity;
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.ZoneRates.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.ZoneRates.Add(this);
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises PropertyChanging with the empty-name argument; without subscribers the null check
		/// skips the call.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Each call allocates an argument carrying the name string passed by the setter.
		/// Navigation setters pass their own property names, never the key name.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
