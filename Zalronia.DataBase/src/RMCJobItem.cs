/*
 * Maps one row of the dbo.RMCJobItem table to a LINQ to SQL entity, holding its columns as backing
 * fields and its links to other rows as EntityRef and EntitySet members. Every column setter
 * compares the new value with the stored one. Only when they differ does it raise PropertyChanging
 * with a shared empty-named argument before the write and PropertyChanged with the property's name
 * after it. A foreign-key id setter refuses a new value once its matching reference has been
 * loaded or assigned. From then on the link is changed through the reference property, which
 * updates the id field, the old and new parents' RMCJobItems collections and the change events
 * together. The two child collections are wired in the constructor to callbacks that point each
 * added child at this row and each removed child away from it.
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

	/// <summary>
	/// Binds the class to the dbo.RMCJobItem table. Each Column attribute names in Storage the
	/// backing field the mapper reads and writes directly, so rows loaded from the database fill
	/// the fields without passing through the setters or raising their events.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCJobItem")]
	public class RMCJobItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared argument object whose property name is the empty string, passed on every
		/// PropertyChanging raise. Listeners therefore learn only that some value of this entity is
		/// about to change, not which one. Reusing a single instance avoids an allocation per
		/// notification.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		/// <summary>
		/// Holds 0 on a new instance until the database assigns the identity value on insert; see
		/// the Id mapping.
		/// </summary>
		private long _Id;
		private System.Nullable<System.DateTime> _Created;
		private string _CreatedBy;
		private System.Nullable<long> _RMCJobId;
		private System.Nullable<long> _RMCOrderItemId;
		private System.Nullable<decimal> _Qty;
		private System.Nullable<System.DateTime> _LastUpdated;
		private string _LastUpdatedBy;
		/// <summary>
		/// The bool and char fields are not nullable, so a new instance starts with false or '\0'
		/// in them, while every Nullable field starts as null.
		/// </summary>
		private bool _Deleted;
		private System.Nullable<long> _WeighbridgeJobItemId;
		private bool _CreatedFromWeighbridge;
		private System.Nullable<int> _TareWeight;
		private System.Nullable<System.DateTime> _TareWeightDateTime;
		private System.Nullable<char> _TareWeightType;
		private string _TareWeightUser;
		private System.Nullable<int> _TareTally;
		private System.Nullable<int> _GrossWeight;
		private System.Nullable<System.DateTime> _GrossWeightDateTime;
		private System.Nullable<char> _GrossWeightType;
		private string _GrossWeightUser;
		private System.Nullable<int> _GrossTally;
		private System.Nullable<int> _NetWeight;
		private System.Nullable<decimal> _QtyRecorded;
		private string _ExternalWeighbridgeTicketNo;
		private string _HaulageCostUnitCode;
		private System.Nullable<decimal> _HaulageCostUnitCost;
		private System.Nullable<decimal> _Nett;
		private System.Nullable<decimal> _Vatt;
		private System.Nullable<decimal> _Total;
		private System.Nullable<int> _ProductId;
		private System.Nullable<int> _UnitId;
		private bool _PriceModifiedViaUpdateDetails;
		private System.Nullable<int> _PenId;
		private System.Nullable<int> _VehicleTypeId;
		private string _CustomerOrderNo;
		private System.Nullable<int> _EWCCodeId;
		private System.Nullable<int> _PriceId;
		private System.Nullable<int> _TaxCodeId;
		private System.Nullable<decimal> _HaulierSellUnitPrice;
		private System.Nullable<char> _HaulierSellCode;
		private System.Nullable<decimal> _SupplierBuy;
		private System.Nullable<decimal> _ProductPrice;
		private System.Nullable<decimal> _UnitPrice;
		private System.Nullable<decimal> _SupplierUnitCost;
		private System.Nullable<decimal> _SupplierHaulBuy;
		private System.Nullable<decimal> _SupplierHaulSell;
		private System.Nullable<int> _PriceLevel;
		private System.Nullable<int> _VatCodeId;
		private char _ProductPriceBuyOrSell;
		private string _Notes;
		private System.Nullable<int> _VehicleLoadPositionId;
		private string _BatchBookRef;
		private System.Nullable<int> _SlumpId;
		private System.Nullable<int> _CementContent;
		private System.Nullable<int> _SlumpClassId;
		private System.Nullable<int> _SlumpValue;

		/// <summary>
		/// WeighbridgeJobItem rows whose RMCJobItemId equals this row's Id. This is a separate link
		/// from _WeighbridgeJobItem below, which follows this row's own WeighbridgeJobItemId in the
		/// other direction.
		/// </summary>
		private EntitySet<WeighbridgeJobItem> _WeighbridgeJobItems;

		/// <summary>
		/// Child RMCJobItemItem rows matched by their JobItemId column against this row's Id.
		/// </summary>
		private EntitySet<RMCJobItemItem> _RMCJobItemItems;

		/// <summary>
		/// Each EntityRef holds the single row that a foreign-key column points at, plus a flag
		/// saying whether it has been loaded or assigned. The id setters test that flag before
		/// allowing a change.
		/// </summary>
		private EntityRef<VehicleLoadPosition> _VehicleLoadPosition;

		private EntityRef<EWCCode> _EWCCode;

		private EntityRef<Pen> _Pen;

		private EntityRef<Price> _Price;

		private EntityRef<Product> _Product;

		private EntityRef<RMCJob> _RMCJob;

		private EntityRef<RMCOrderItem> _RMCOrderItem;

		private EntityRef<TaxCode> _TaxCode;

		private EntityRef<UnitOfSale> _UnitOfSale;

		private EntityRef<VehicleType> _VehicleType;

		private EntityRef<WeighbridgeJobItem> _WeighbridgeJobItem;

		/// <summary>
		/// _RMCClass is keyed by SlumpClassId and _RMCSlump by SlumpId, not by columns that share
		/// their names.
		/// </summary>
		private EntityRef<RMCClass> _RMCClass;

		private EntityRef<RMCSlump> _RMCSlump;

		/// <summary>
		/// Wires both child collections to this instance's callbacks. Adding a child to either set
		/// then also points the child at this row, and removing one clears that link.
		/// </summary>
		public RMCJobItem()
		{
			this._WeighbridgeJobItems = new EntitySet<WeighbridgeJobItem>(new Action<WeighbridgeJobItem>(this.attach_WeighbridgeJobItems), new Action<WeighbridgeJobItem>(this.detach_WeighbridgeJobItems));
			this._RMCJobItemItems = new EntitySet<RMCJobItemItem>(new Action<RMCJobItemItem>(this.attach_RMCJobItemItems), new Action<RMCJobItemItem>(this.detach_RMCJobItemItems));
			// Resetting each EntityRef to its default leaves it with no entity and no loaded or
			// assigned value. That state is what lets the id setters accept values on a fresh
			// instance, and reading a reference in this state yields null.
			this._VehicleLoadPosition = default(EntityRef<VehicleLoadPosition>);
			this._EWCCode = default(EntityRef<EWCCode>);
			this._Pen = default(EntityRef<Pen>);
			this._Price = default(EntityRef<Price>);
			this._Product = default(EntityRef<Product>);
			this._RMCJob = default(EntityRef<RMCJob>);
			this._RMCOrderItem = default(EntityRef<RMCOrderItem>);
			this._TaxCode = default(EntityRef<TaxCode>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._VehicleType = default(EntityRef<VehicleType>);
			this._WeighbridgeJobItem = default(EntityRef<WeighbridgeJobItem>);
			this._RMCClass = default(EntityRef<RMCClass>);
			this._RMCSlump = default(EntityRef<RMCSlump>);
		}

		/// <summary>
		/// Primary key filled by the database identity. IsDbGenerated keeps it out of insert
		/// statements, and AutoSync.OnInsert reads the new value back into _Id after the insert, so
		/// read Id after submitting rather than assigning it. The setter has no guard beyond the
		/// change test.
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
				// The inequality test makes a repeated assignment silent. Setting Id to 42 when it
				// already holds 42 raises neither event, so a tracker listening to
				// PropertyChanging records no edit.
				if ((this._Id != value))
				{
					// PropertyChanging goes out before the field is written, so a listener can
					// still read the old value; PropertyChanged goes out after, so it sees the new
					// one. Swapping the two would hand a snapshotting tracker the new value as the
					// original.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}

		/// <summary>
		/// UpdateCheck.Never, used on every column in this class, keeps the column out of
		/// optimistic concurrency checks. Updates to this row are therefore not compared against
		/// the values first read.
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
				// With nullable values, two nulls are equal and raise nothing. Null against any
				// date, or two different dates, counts as a change and raises both events.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
				}
			}
		}

		/// <summary>
		/// The setter does not check the 250-character limit. A longer string is accepted here and
		/// only meets that limit when it is written to the database.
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
				// For strings, != compares contents rather than references, so assigning an equal
				// string built elsewhere raises no events.
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}

		/// <summary>
		/// Foreign key to the parent RMCJob row. It is kept in step with the RMCJob reference
		/// property further down, which writes _RMCJobId directly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCJobId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCJobId
		{
			get
			{
				return this._RMCJobId;
			}
			set
			{
				if ((this._RMCJobId != value))
				{
					// Once the RMCJob reference has been loaded or assigned, even to null, a
					// different id is refused with ForeignKeyReferenceAlreadyHasValueException,
					// because the id and the reference would otherwise disagree. The check runs
					// before any event, so a refused call leaves the field and listeners
					// untouched; change the parent through RMCJob instead. Assigning the current
					// id again never reaches the check.
					if (this._RMCJob.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCJobId = value;
					this.SendPropertyChanged("RMCJobId");
				}
			}
		}

		/// <summary>
		/// Same guard as RMCJobId, tied to the RMCOrderItem reference. The column is BigInt, so it
		/// maps to Nullable&lt;long&gt; rather than the Nullable&lt;int&gt; used by the lookup ids
		/// below.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCOrderItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> RMCOrderItemId
		{
			get
			{
				return this._RMCOrderItemId;
			}
			set
			{
				if ((this._RMCOrderItemId != value))
				{
					if (this._RMCOrderItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RMCOrderItemId = value;
					this.SendPropertyChanged("RMCOrderItemId");
				}
			}
		}

		/// <summary>
		/// Stored with two decimal places, while QtyRecorded keeps three.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Qty", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._Qty = value;
					this.SendPropertyChanged("Qty");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdated", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> LastUpdated
		{
			get
			{
				return this._LastUpdated;
			}
			set
			{
				if ((this._LastUpdated != value))
				{
					this.SendPropertyChanging();
					this._LastUpdated = value;
					this.SendPropertyChanged("LastUpdated");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastUpdatedBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string LastUpdatedBy
		{
			get
			{
				return this._LastUpdatedBy;
			}
			set
			{
				if ((this._LastUpdatedBy != value))
				{
					this.SendPropertyChanging();
					this._LastUpdatedBy = value;
					this.SendPropertyChanged("LastUpdatedBy");
				}
			}
		}

		/// <summary>
		/// Bit NOT NULL maps to a plain bool, so the value is never null and a new instance starts
		/// as false. Nothing in this class filters or hides rows on it; setting it is an ordinary
		/// column change.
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
		/// Points this row at one WeighbridgeJobItem and is guarded by the WeighbridgeJobItem
		/// reference, as RMCJobId is. It is independent of the WeighbridgeJobItems collection,
		/// which is matched on the other table's RMCJobItemId instead.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeighbridgeJobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> WeighbridgeJobItemId
		{
			get
			{
				return this._WeighbridgeJobItemId;
			}
			set
			{
				if ((this._WeighbridgeJobItemId != value))
				{
					if (this._WeighbridgeJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._WeighbridgeJobItemId = value;
					this.SendPropertyChanged("WeighbridgeJobItemId");
				}
			}
		}

		/// <summary>
		/// Stored flag only. The class does not derive it from WeighbridgeJobItemId or from either
		/// weighbridge association, so it holds whatever callers assign.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedFromWeighbridge", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool CreatedFromWeighbridge
		{
			get
			{
				return this._CreatedFromWeighbridge;
			}
			set
			{
				if ((this._CreatedFromWeighbridge != value))
				{
					this.SendPropertyChanging();
					this._CreatedFromWeighbridge = value;
					this.SendPropertyChanged("CreatedFromWeighbridge");
				}
			}
		}

		/// <summary>
		/// Whole-number Int column. Each weighing is stored as a group of weight, time, type code,
		/// user and tally, and every part is a separate column with no check linking it to the
		/// others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TareWeight
		{
			get
			{
				return this._TareWeight;
			}
			set
			{
				if ((this._TareWeight != value))
				{
					this.SendPropertyChanging();
					this._TareWeight = value;
					this.SendPropertyChanged("TareWeight");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> TareWeightDateTime
		{
			get
			{
				return this._TareWeightDateTime;
			}
			set
			{
				if ((this._TareWeightDateTime != value))
				{
					this.SendPropertyChanging();
					this._TareWeightDateTime = value;
					this.SendPropertyChanged("TareWeightDateTime");
				}
			}
		}

		/// <summary>
		/// Char(1) maps to Nullable&lt;char&gt;. Null means no code is stored; otherwise it holds a
		/// single character that this class does not interpret.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightType", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> TareWeightType
		{
			get
			{
				return this._TareWeightType;
			}
			set
			{
				if ((this._TareWeightType != value))
				{
					this.SendPropertyChanging();
					this._TareWeightType = value;
					this.SendPropertyChanged("TareWeightType");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareWeightUser", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string TareWeightUser
		{
			get
			{
				return this._TareWeightUser;
			}
			set
			{
				if ((this._TareWeightUser != value))
				{
					this.SendPropertyChanging();
					this._TareWeightUser = value;
					this.SendPropertyChanged("TareWeightUser");
				}
			}
		}

		/// <summary>
		/// Plain integer counter for the tare group; no other field is updated when it changes.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TareTally", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TareTally
		{
			get
			{
				return this._TareTally;
			}
			set
			{
				if ((this._TareTally != value))
				{
					this.SendPropertyChanging();
					this._TareTally = value;
					this.SendPropertyChanged("TareTally");
				}
			}
		}

		/// <summary>
		/// Gross group mirrors the tare group column for column, with the same independent setters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GrossWeight
		{
			get
			{
				return this._GrossWeight;
			}
			set
			{
				if ((this._GrossWeight != value))
				{
					this.SendPropertyChanging();
					this._GrossWeight = value;
					this.SendPropertyChanged("GrossWeight");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightDateTime", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> GrossWeightDateTime
		{
			get
			{
				return this._GrossWeightDateTime;
			}
			set
			{
				if ((this._GrossWeightDateTime != value))
				{
					this.SendPropertyChanging();
					this._GrossWeightDateTime = value;
					this.SendPropertyChanged("GrossWeightDateTime");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightType", DbType="Char(1)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<char> GrossWeightType
		{
			get
			{
				return this._GrossWeightType;
			}
			set
			{
				if ((this._GrossWeightType != value))
				{
					this.SendPropertyChanging();
					this._GrossWeightType = value;
					this.SendPropertyChanged("GrossWeightType");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossWeightUser", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string GrossWeightUser
		{
			get
			{
				return this._GrossWeightUser;
			}
			set
			{
				if ((this._GrossWeightUser != value))
				{
					this.SendPropertyChanging();
					this._GrossWeightUser = value;
					this.SendPropertyChanged("GrossWeightUser");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GrossTally", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> GrossTally
		{
			get
			{
				return this._GrossTally;
			}
			set
			{
				if ((this._GrossTally != value))
				{
					this.SendPropertyChanging();
					this._GrossTally = value;
					this.SendPropertyChanged("GrossTally");
				}
			}
		}

		/// <summary>
		/// Stored, not computed: nothing here derives it from GrossWeight and TareWeight. With a
		/// gross of 24000 and a tare of 9000, the 15000 appears only if a caller assigns it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NetWeight", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NetWeight
		{
			get
			{
				return this._NetWeight;
			}
			set
			{
				if ((this._NetWeight != value))
				{
					this.SendPropertyChanging();
					this._NetWeight = value;
					this.SendPropertyChanged("NetWeight");
				}
			}
		}

		/// <summary>
		/// Scale 3 against Qty's scale 2. A value of 1.234 fits this column exactly but carries one
		/// digit more than Qty can keep once stored.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QtyRecorded", DbType="Decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> QtyRecorded
		{
			get
			{
				return this._QtyRecorded;
			}
			set
			{
				if ((this._QtyRecorded != value))
				{
					this.SendPropertyChanging();
					this._QtyRecorded = value;
					this.SendPropertyChanged("QtyRecorded");
				}
			}
		}

		/// <summary>
		/// Text column allowing up to 500 characters, twice the 250 allowed for the user and order
		/// reference fields.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ExternalWeighbridgeTicketNo", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
		public string ExternalWeighbridgeTicketNo
		{
			get
			{
				return this._ExternalWeighbridgeTicketNo;
			}
			set
			{
				if ((this._ExternalWeighbridgeTicketNo != value))
				{
					this.SendPropertyChanging();
					this._ExternalWeighbridgeTicketNo = value;
					this.SendPropertyChanged("ExternalWeighbridgeTicketNo");
				}
			}
		}

		/// <summary>
		/// Short code column limited to ten characters in the database.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageCostUnitCode", DbType="NVarChar(10)", UpdateCheck=UpdateCheck.Never)]
		public string HaulageCostUnitCode
		{
			get
			{
				return this._HaulageCostUnitCode;
			}
			set
			{
				if ((this._HaulageCostUnitCode != value))
				{
					this.SendPropertyChanging();
					this._HaulageCostUnitCode = value;
					this.SendPropertyChanged("HaulageCostUnitCode");
				}
			}
		}

		/// <summary>
		/// Money columns map to Nullable&lt;decimal&gt;, but the database type keeps four decimal
		/// places. A value such as 12.34567 assigned here comes back from the database with four
		/// digits after the point.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulageCostUnitCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulageCostUnitCost
		{
			get
			{
				return this._HaulageCostUnitCost;
			}
			set
			{
				if ((this._HaulageCostUnitCost != value))
				{
					this.SendPropertyChanging();
					this._HaulageCostUnitCost = value;
					this.SendPropertyChanged("HaulageCostUnitCost");
				}
			}
		}

		/// <summary>
		/// Nett, Vatt and Total are three separately stored amounts, and no setter recomputes one
		/// from the others. A Nett of 100.00 and a Vatt of 20.00 leave Total unchanged until 120.00
		/// is assigned to it.
		/// </summary>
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
					this.SendPropertyChanging();
					this._Nett = value;
					this.SendPropertyChanged("Nett");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Vatt", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Vatt
		{
			get
			{
				return this._Vatt;
			}
			set
			{
				if ((this._Vatt != value))
				{
					this.SendPropertyChanging();
					this._Vatt = value;
					this.SendPropertyChanged("Vatt");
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
					this.SendPropertyChanging();
					this._Total = value;
					this.SendPropertyChanged("Total");
				}
			}
		}

		/// <summary>
		/// Guarded by the Product reference in the same way as RMCJobId.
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
					if (this._Product.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}

		/// <summary>
		/// The id is called UnitId, but its guard and association use the UnitOfSale reference.
		/// Once UnitOfSale has been loaded or assigned, set that property instead.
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
		/// Plain stored flag. None of the price setters in this class touches it, so it changes
		/// only when assigned directly.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceModifiedViaUpdateDetails", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool PriceModifiedViaUpdateDetails
		{
			get
			{
				return this._PriceModifiedViaUpdateDetails;
			}
			set
			{
				if ((this._PriceModifiedViaUpdateDetails != value))
				{
					this.SendPropertyChanging();
					this._PriceModifiedViaUpdateDetails = value;
					this.SendPropertyChanged("PriceModifiedViaUpdateDetails");
				}
			}
		}

		/// <summary>
		/// Guarded by the Pen reference; a differing id is refused once Pen has been loaded or
		/// assigned.
		/// </summary>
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
					this.SendPropertyChanging();
					this._PenId = value;
					this.SendPropertyChanged("PenId");
				}
			}
		}

		/// <summary>
		/// Guarded by the VehicleType reference in the same way.
		/// </summary>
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
		/// Free text with a 250-character column limit and no link to any order row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomerOrderNo", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		/// Guarded by the EWCCode reference in the same way.
		/// </summary>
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
					this.SendPropertyChanging();
					this._EWCCodeId = value;
					this.SendPropertyChanged("EWCCodeId");
				}
			}
		}

		/// <summary>
		/// Guarded by the Price reference. It is independent of the stored price amounts below,
		/// which are not refreshed when the linked price changes.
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
					this.SendPropertyChanging();
					this._PriceId = value;
					this.SendPropertyChanged("PriceId");
				}
			}
		}

		/// <summary>
		/// Guarded by the TaxCode reference in the same way.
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
					this.SendPropertyChanging();
					this._TaxCodeId = value;
					this.SendPropertyChanged("TaxCodeId");
				}
			}
		}

		/// <summary>
		/// Money amount stored beside HaulierSellCode; neither is derived from the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HaulierSellUnitPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> HaulierSellUnitPrice
		{
			get
			{
				return this._HaulierSellUnitPrice;
			}
			set
			{
				if ((this._HaulierSellUnitPrice != value))
				{
					this.SendPropertyChanging();
					this._HaulierSellUnitPrice = value;
					this.SendPropertyChanged("HaulierSellUnitPrice");
				}
			}
		}

		/// <summary>
		/// Single-character code stored beside HaulierSellUnitPrice; this class does not interpret
		/// it.
		/// </summary>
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
					this.SendPropertyChanging();
					this._HaulierSellCode = value;
					this.SendPropertyChanged("HaulierSellCode");
				}
			}
		}

		/// <summary>
		/// SupplierBuy, ProductPrice, UnitPrice, SupplierUnitCost, SupplierHaulBuy and
		/// SupplierHaulSell are independent Money columns. None is derived from another or from the
		/// Price reference.
		/// </summary>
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
					this.SendPropertyChanging();
					this._SupplierBuy = value;
					this.SendPropertyChanged("SupplierBuy");
				}
			}
		}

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
					this.SendPropertyChanging();
					this._ProductPrice = value;
					this.SendPropertyChanged("ProductPrice");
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
					this.SendPropertyChanging();
					this._UnitPrice = value;
					this.SendPropertyChanged("UnitPrice");
				}
			}
		}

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
					this.SendPropertyChanging();
					this._SupplierUnitCost = value;
					this.SendPropertyChanged("SupplierUnitCost");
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
					this.SendPropertyChanging();
					this._SupplierHaulBuy = value;
					this.SendPropertyChanged("SupplierHaulBuy");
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
					this.SendPropertyChanging();
					this._SupplierHaulSell = value;
					this.SendPropertyChanged("SupplierHaulSell");
				}
			}
		}

		/// <summary>
		/// Plain Int column, not a foreign key. It has no reference and no guard, unlike PriceId.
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
					this.SendPropertyChanging();
					this._PriceLevel = value;
					this.SendPropertyChanged("PriceLevel");
				}
			}
		}

		/// <summary>
		/// Unlike TaxCodeId, this id has no reference property in this class. Its setter therefore
		/// has no guard, and the class accepts any value, including one that matches no row.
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
					this.SendPropertyChanging();
					this._VatCodeId = value;
					this.SendPropertyChanged("VatCodeId");
				}
			}
		}

		/// <summary>
		/// Char(1) NOT NULL maps to a non-nullable char. A new instance holds '\0' until assigned,
		/// and that character is what an insert would write if no caller sets it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductPriceBuyOrSell", DbType="Char(1) NOT NULL", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._ProductPriceBuyOrSell = value;
					this.SendPropertyChanged("ProductPriceBuyOrSell");
				}
			}
		}

		/// <summary>
		/// Free text limited to 250 characters by the column, not by the setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Notes", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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

		/// <summary>
		/// Guarded by the VehicleLoadPosition reference in the same way as the other foreign-key
		/// ids.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VehicleLoadPositionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VehicleLoadPositionId
		{
			get
			{
				return this._VehicleLoadPositionId;
			}
			set
			{
				if ((this._VehicleLoadPositionId != value))
				{
					if (this._VehicleLoadPosition.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VehicleLoadPositionId = value;
					this.SendPropertyChanged("VehicleLoadPositionId");
				}
			}
		}

		/// <summary>
		/// Text column limited to 100 characters, with no reference attached.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchBookRef", DbType="nvarchar(100)", UpdateCheck=UpdateCheck.Never)]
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

		/// <summary>
		/// Guarded by the RMCSlump reference, whose name differs from this id's.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SlumpId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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

		/// <summary>
		/// Plain integer column with no reference; the class places no range on it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CementContent", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CementContent
		{
			get
			{
				return this._CementContent;
			}
			set
			{
				if ((this._CementContent != value))
				{
					this.SendPropertyChanging();
					this._CementContent = value;
					this.SendPropertyChanged("CementContent");
				}
			}
		}

		/// <summary>
		/// Guarded by the RMCClass reference rather than by a reference named after the slump
		/// class.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SlumpClassId", DbType="int", UpdateCheck=UpdateCheck.Never)]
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
					this.SendPropertyChanging();
					this._SlumpClassId = value;
					this.SendPropertyChanged("SlumpClassId");
				}
			}
		}

		/// <summary>
		/// Plain integer stored beside SlumpId; no link between the two is kept here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SlumpValue", DbType="int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SlumpValue
		{
			get
			{
				return this._SlumpValue;
			}
			set
			{
				if ((this._SlumpValue != value))
				{
					this.SendPropertyChanging();
					this._SlumpValue = value;
					this.SendPropertyChanged("SlumpValue");
				}
			}
		}

		/// <summary>
		/// ThisKey Id and OtherKey RMCJobItemId: the set holds WeighbridgeJobItem rows whose
		/// RMCJobItemId equals this Id. On a new row, Id is still 0 until the insert fills it.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJobItem_WeighbridgeJobItem", Storage="_WeighbridgeJobItems", ThisKey="Id", OtherKey="RMCJobItemId")]
		public EntitySet<WeighbridgeJobItem> WeighbridgeJobItems
		{
			get
			{
				return this._WeighbridgeJobItems;
			}
			set
			{
				// Assign replaces the contents of the existing set rather than swapping in a new
				// object. The attach and detach callbacks wired in the constructor therefore keep
				// running for each item added or removed.
				this._WeighbridgeJobItems.Assign(value);
			}
		}

		/// <summary>
		/// Children are matched on their JobItemId column against this row's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJobItem_RMCJobItemItem", Storage="_RMCJobItemItems", ThisKey="Id", OtherKey="JobItemId")]
		public EntitySet<RMCJobItemItem> RMCJobItemItems
		{
			get
			{
				return this._RMCJobItemItems;
			}
			set
			{
				this._RMCJobItemItems.Assign(value);
			}
		}

		/// <summary>
		/// Reference side of the VehicleLoadPositionId key. This setter is the way to relink the
		/// row once the reference is in use, because it updates the id, both parents' RMCJobItems
		/// collections and the events together. Every reference property below follows the same
		/// steps.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleLoadPosition_RMCJobItem", Storage="_VehicleLoadPosition", ThisKey="VehicleLoadPositionId", OtherKey="Id", IsForeignKey=true)]
		public VehicleLoadPosition VehicleLoadPosition
		{
			get
			{
				return this._VehicleLoadPosition.Entity;
			}
			set
			{
				// Reading Entity may load the current parent from the database when the reference
				// is deferred, so the old parent is known before it is replaced.
				VehicleLoadPosition previousValue = this._VehicleLoadPosition.Entity;
				// Runs when the parent really changes, or when nothing has been loaded or assigned
				// yet; the second case lets a first assignment of null still mark the reference as
				// assigned. Assigning the same loaded parent again does nothing.
				if (((previousValue != value) 
							|| (this._VehicleLoadPosition.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old parent's collection is told. If
						// that removal calls back into this setter, the inner call sees previous
						// and new values both null with a value already assigned, and returns at
						// once instead of looping.
						this._VehicleLoadPosition.Entity = null;
						previousValue.RMCJobItems.Remove(this);
					}
					// The new entity is set before it is added to its collection. A call back from
					// Add then finds previousValue equal to value and returns without repeating
					// the work.
					this._VehicleLoadPosition.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
						// The id is copied from the parent at this moment and written to the field
						// directly, bypassing the VehicleLoadPositionId setter whose guard would
						// now throw. For a parent with Id 7 the field becomes 7.
						this._VehicleLoadPositionId = value.Id;
					}
					else
					{
						// Clearing the reference also sets the id to null, so the row is saved
						// with no parent.
						this._VehicleLoadPositionId = default(Nullable<int>);
					}
					// Only the reference name is announced. No PropertyChanged is raised for
					// VehicleLoadPositionId, even though its field changed.
					this.SendPropertyChanged("VehicleLoadPosition");
				}
			}
		}

		/// <summary>
		/// Same relinking steps, writing _EWCCodeId and adding or removing this row in EWCCode's
		/// RMCJobItems.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_RMCJobItem", Storage="_EWCCode", ThisKey="EWCCodeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
						this._EWCCodeId = value.Id;
					}
					else
					{
						this._EWCCodeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}

		/// <summary>
		/// Same relinking steps, keeping _PenId and the Pen's RMCJobItems in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Pen_RMCJobItem", Storage="_Pen", ThisKey="PenId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._Pen.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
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
		/// Same relinking steps for the Price reference and _PriceId. The stored price amounts
		/// above stay as they were.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_RMCJobItem", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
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
		/// Same relinking steps for Product and _ProductId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Product_RMCJobItem", Storage="_Product", ThisKey="ProductId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._Product.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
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
		/// Same relinking steps for the parent job. Its key is a long, so clearing writes
		/// default(Nullable&lt;long&gt;) into _RMCJobId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJob_RMCJobItem", Storage="_RMCJob", ThisKey="RMCJobId", OtherKey="Id", IsForeignKey=true)]
		public RMCJob RMCJob
		{
			get
			{
				return this._RMCJob.Entity;
			}
			set
			{
				RMCJob previousValue = this._RMCJob.Entity;
				if (((previousValue != value) 
							|| (this._RMCJob.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCJob.Entity = null;
						previousValue.RMCJobItems.Remove(this);
					}
					this._RMCJob.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
						this._RMCJobId = value.Id;
					}
					else
					{
						this._RMCJobId = default(Nullable<long>);
					}
					this.SendPropertyChanged("RMCJob");
				}
			}
		}

		/// <summary>
		/// Same relinking steps for RMCOrderItem, again with a long key that becomes null when
		/// cleared.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCOrderItem_RMCJobItem", Storage="_RMCOrderItem", ThisKey="RMCOrderItemId", OtherKey="Id", IsForeignKey=true)]
		public RMCOrderItem RMCOrderItem
		{
			get
			{
				return this._RMCOrderItem.Entity;
			}
			set
			{
				RMCOrderItem previousValue = this._RMCOrderItem.Entity;
				if (((previousValue != value) 
							|| (this._RMCOrderItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCOrderItem.Entity = null;
						previousValue.RMCJobItems.Remove(this);
					}
					this._RMCOrderItem.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
						this._RMCOrderItemId = value.Id;
					}
					else
					{
						this._RMCOrderItemId = default(Nullable<long>);
					}
					this.SendPropertyChanged("RMCOrderItem");
				}
			}
		}

		/// <summary>
		/// Same relinking steps for TaxCode and _TaxCodeId. VatCodeId is not touched.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_RMCJobItem", Storage="_TaxCode", ThisKey="TaxCodeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._TaxCode.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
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
		/// Relinks UnitOfSale but writes the differently named _UnitId field.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCJobItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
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
		/// Same relinking steps for VehicleType and _VehicleTypeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VehicleType_RMCJobItem", Storage="_VehicleType", ThisKey="VehicleTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._VehicleType.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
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
		/// Adds this row to the chosen WeighbridgeJobItem's RMCJobItems and writes
		/// _WeighbridgeJobItemId. This is separate from this row's own WeighbridgeJobItems set and
		/// from CreatedFromWeighbridge.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="WeighbridgeJobItem_RMCJobItem", Storage="_WeighbridgeJobItem", ThisKey="WeighbridgeJobItemId", OtherKey="Id", IsForeignKey=true)]
		public WeighbridgeJobItem WeighbridgeJobItem
		{
			get
			{
				return this._WeighbridgeJobItem.Entity;
			}
			set
			{
				WeighbridgeJobItem previousValue = this._WeighbridgeJobItem.Entity;
				if (((previousValue != value) 
							|| (this._WeighbridgeJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._WeighbridgeJobItem.Entity = null;
						previousValue.RMCJobItems.Remove(this);
					}
					this._WeighbridgeJobItem.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
						this._WeighbridgeJobItemId = value.Id;
					}
					else
					{
						this._WeighbridgeJobItemId = default(Nullable<long>);
					}
					this.SendPropertyChanged("WeighbridgeJobItem");
				}
			}
		}

		/// <summary>
		/// Relinks RMCClass but writes the _SlumpClassId field, as its ThisKey names.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCClass_RMCJobItem", Storage="_RMCClass", ThisKey="SlumpClassId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._RMCClass.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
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

		/// <summary>
		/// Relinks RMCSlump and writes _SlumpId. SlumpValue is left unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCJobItem", Storage="_RMCSlump", ThisKey="SlumpId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCJobItems.Remove(this);
					}
					this._RMCSlump.Entity = value;
					if ((value != null))
					{
						value.RMCJobItems.Add(this);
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

		/// <summary>
		/// Raised by every setter and by the collection callbacks. A DataContext can subscribe to
		/// it to record original values before the first edit.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Protected and virtual so a subclass can change how notifications go out. With no
		/// subscribers nothing is raised, and every call passes the shared empty-name argument.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Builds a fresh argument per call carrying the given name: the column property's name for
		/// column setters, and the reference name for association setters.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Called by the _WeighbridgeJobItems set when an item is added. It signals that this row
		/// is changing, then points the child's RMCJobItem at this row, so the child side agrees
		/// with the set.
		/// </summary>
		private void attach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCJobItem = this;
		}

		/// <summary>
		/// Called when an item leaves the set. Clearing the child's RMCJobItem breaks the link from
		/// the child side as well.
		/// </summary>
		private void detach_WeighbridgeJobItems(WeighbridgeJobItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCJobItem = null;
		}

		/// <summary>
		/// Same attach step for the RMCJobItemItems set: the added child's RMCJobItem is pointed at
		/// this row.
		/// </summary>
		private void attach_RMCJobItemItems(RMCJobItemItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCJobItem = this;
		}

		/// <summary>
		/// Same detach step for RMCJobItemItems: the removed child's RMCJobItem is set to null.
		/// </summary>
		private void detach_RMCJobItemItems(RMCJobItemItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCJobItem = null;
		}
	}
}
#pragma warning restore 1591
