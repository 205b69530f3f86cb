/*
 * Maps one row of the dbo.PriceUpdate2RunItem table for LINQ to SQL: each column property wraps a
 * private field, and the DataContext reads and writes those fields directly through the Storage
 * names in the attributes. A column setter does nothing when the new value equals the stored one.
 * Otherwise it calls a partial OnXxxChanging hook, raises PropertyChanging, stores the value,
 * raises PropertyChanged with the property name, and calls OnXxxChanged. The PriceUpdate2Id key
 * and the PriceUpdate2 reference describe the same parent row and are kept in step. Once the
 * reference has been loaded or assigned, the raw key can no longer be set, so the parent is
 * changed through the reference. Every column is marked UpdateCheck.Never, so none of them is
 * compared in the WHERE clause of an UPDATE, and concurrent edits are not detected. Warning 1591,
 * about public members with no XML doc comments, is turned off for the file and turned back on at
 * its end.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceUpdate2RunItem")]
	public partial class PriceUpdate2RunItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A single args object with an empty property name is shared by every setter when it
		/// raises PropertyChanging. Listeners only learn that this object is about to change, not
		/// which member, and one shared instance saves an allocation on each write.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Backing field for the identity key. It stays 0 on a new object until an insert is
		/// submitted and the database value is read back.
		/// </summary>
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		/// <summary>
		/// Foreign key to the parent PriceUpdate2 row. It is written by the PriceUpdate2Id setter,
		/// or directly by the PriceUpdate2 association setter, which is how the key and the
		/// reference stay in step.
		/// </summary>
		private int _PriceUpdate2Id;
		
		/// <summary>
		/// OldPrice and NewPrice, and the numbered pairs further down, hold a value before and
		/// after a change. Each is nullable, so a price that was never recorded stays distinct from
		/// a zero price.
		/// </summary>
		private System.Nullable<decimal> _OldPrice;
		
		private System.Nullable<decimal> _NewPrice;
		
		/// <summary>
		/// Non-nullable column, so a new object starts as false and is inserted as false unless it
		/// is set.
		/// </summary>
		private bool _RolledBackPrice;
		
		private string _RolledBackPriceBy;
		
		private System.Nullable<System.DateTime> _RolledBackPriceDate;
		
		private string _UpdateType;
		
		private string _Reference;
		
		/// <summary>
		/// Backs the property named OrderId, not a property named after this field. The column
		/// attribute links the two through Storage="_SkipOrderId", so renaming the field also means
		/// editing that string.
		/// </summary>
		private string _SkipOrderId;

		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private bool _Deleted;

        private string _RunStamp;

        private string _OrderNo;

        private System.Nullable<decimal> _OldPrice1;

        private System.Nullable<decimal> _OldPrice2;

        private System.Nullable<decimal> _OldPrice3;

        private System.Nullable<decimal> _NewPrice1;

        private System.Nullable<decimal> _NewPrice2;

        private System.Nullable<decimal> _NewPrice3;

        private string _Reference2;

        private System.Nullable<decimal> _OldPrice4;

        private System.Nullable<decimal> _OldPrice5;

        private System.Nullable<decimal> _OldPrice6;

        private System.Nullable<decimal> _OldPrice7;

        private System.Nullable<decimal> _OldPrice8;

        private System.Nullable<decimal> _NewPrice4;

        private System.Nullable<decimal> _NewPrice5;

        private System.Nullable<decimal> _NewPrice6;

        private System.Nullable<decimal> _NewPrice7;

        private System.Nullable<decimal> _NewPrice8;

        private System.Nullable<decimal> _OldPrice9;

        private System.Nullable<decimal> _NewPrice9;

        private System.Nullable<decimal> _OldPrice10;

        private System.Nullable<decimal> _NewPrice10;

        private System.Nullable<decimal> _NewPBWAboveValue;

        private System.Nullable<decimal> _OldPBWAboveValue;

        private System.Nullable<decimal> _OldPPU;

        private System.Nullable<decimal> _NewPPU;

        private System.Nullable<decimal> _OldQty;

        private System.Nullable<decimal> _NewQty;

        private System.Nullable<decimal> _OldTotal;

        private System.Nullable<decimal> _NewTotal;

        private string _SkipOrderChargeId;

        private bool _IsPriceBandItem;

        /// <summary>
        /// Holds the parent PriceUpdate2 row. Its default value has neither loaded nor been
        /// assigned an entity, and the PriceUpdate2Id setter and the association setter both test
        /// that state.
        /// </summary>
        private EntityRef<PriceUpdate2> _PriceUpdate2;

    #region Extensibility Method Definitions
    /// <summary>
    /// Partial hooks for each property. Another part of this partial class may implement any of
    /// them. If none does, the language drops the call and the evaluation of its argument, so an
    /// unused hook costs nothing. Each Changing hook receives the incoming value before the field
    /// is written, and each Changed hook runs after PropertyChanged has been raised.
    /// </summary>
    partial void OnCreated();
    partial void OnIdChanging(long value);
    partial void OnIdChanged();
    partial void OnCreatedChanging(System.Nullable<System.DateTime> value);
    partial void OnCreatedChanged();
    partial void OnCreatedByChanging(string value);
    partial void OnCreatedByChanged();
    partial void OnPriceUpdate2IdChanging(int value);
    partial void OnPriceUpdate2IdChanged();
    partial void OnOldPriceChanging(System.Nullable<decimal> value);
    partial void OnOldPriceChanged();
    partial void OnNewPriceChanging(System.Nullable<decimal> value);
    partial void OnNewPriceChanged();
    partial void OnRolledBackPriceChanging(bool value);
    partial void OnRolledBackPriceChanged();
    partial void OnRolledBackPriceByChanging(string value);
    partial void OnRolledBackPriceByChanged();
    partial void OnRolledBackPriceDateChanging(System.Nullable<System.DateTime> value);
    partial void OnRolledBackPriceDateChanged();
    partial void OnUpdateTypeChanging(string value);
    partial void OnUpdateTypeChanged();
    partial void OnReferenceChanging(string value);
    partial void OnReferenceChanged();
    partial void OnOrderIdChanging(string value);
    partial void OnOrderIdChanged();
    partial void OnLastModifiedChanging(System.Nullable<System.DateTime> value);
    partial void OnLastModifiedChanged();
    partial void OnLastModifiedByChanging(string value);
    partial void OnLastModifiedByChanged();
    partial void OnDeletedChanging(bool value);
    partial void OnDeletedChanged();
    partial void OnRunStampChanging(string value);
    partial void OnRunStampChanged();
    partial void OnOrderNoChanging(string value);
    partial void OnOrderNoChanged();
    partial void OnOldPrice1Changing(System.Nullable<decimal> value);
    partial void OnOldPrice1Changed();
    partial void OnOldPrice2Changing(System.Nullable<decimal> value);
    partial void OnOldPrice2Changed();
    partial void OnOldPrice3Changing(System.Nullable<decimal> value);
    partial void OnOldPrice3Changed();
    partial void OnNewPrice1Changing(System.Nullable<decimal> value);
    partial void OnNewPrice1Changed();
    partial void OnNewPrice2Changing(System.Nullable<decimal> value);
    partial void OnNewPrice2Changed();
    partial void OnNewPrice3Changing(System.Nullable<decimal> value);
    partial void OnNewPrice3Changed();
    partial void OnReference2Changing(string value);
    partial void OnReference2Changed();
    partial void OnOldPrice4Changing(System.Nullable<decimal> value);
    partial void OnOldPrice4Changed();
    partial void OnOldPrice5Changing(System.Nullable<decimal> value);
    partial void OnOldPrice5Changed();
    partial void OnOldPrice6Changing(System.Nullable<decimal> value);
    partial void OnOldPrice6Changed();
    partial void OnOldPrice7Changing(System.Nullable<decimal> value);
    partial void OnOldPrice7Changed();
    partial void OnOldPrice8Changing(System.Nullable<decimal> value);
    partial void OnOldPrice8Changed();
    partial void OnNewPrice4Changing(System.Nullable<decimal> value);
    partial void OnNewPrice4Changed();
    partial void OnNewPrice5Changing(System.Nullable<decimal> value);
    partial void OnNewPrice5Changed();
    partial void OnNewPrice6Changing(System.Nullable<decimal> value);
    partial void OnNewPrice6Changed();
    partial void OnNewPrice7Changing(System.Nullable<decimal> value);
    partial void OnNewPrice7Changed();
    partial void OnNewPrice8Changing(System.Nullable<decimal> value);
    partial void OnNewPrice8Changed();
    partial void OnOldPrice9Changing(System.Nullable<decimal> value);
    partial void OnOldPrice9Changed();
    partial void OnNewPrice9Changing(System.Nullable<decimal> value);
    partial void OnNewPrice9Changed();
    partial void OnOldPrice10Changing(System.Nullable<decimal> value);
    partial void OnOldPrice10Changed();
    partial void OnNewPrice10Changing(System.Nullable<decimal> value);
    partial void OnNewPrice10Changed();
    partial void OnNewPBWAboveValueChanging(System.Nullable<decimal> value);
    partial void OnNewPBWAboveValueChanged();
    partial void OnOldPBWAboveValueChanging(System.Nullable<decimal> value);
    partial void OnOldPBWAboveValueChanged();
    partial void OnOldPPUChanging(System.Nullable<decimal> value);
    partial void OnOldPPUChanged();
    partial void OnNewPPUChanging(System.Nullable<decimal> value);
    partial void OnNewPPUChanged();
    partial void OnOldQtyChanging(System.Nullable<decimal> value);
    partial void OnOldQtyChanged();
    partial void OnNewQtyChanging(System.Nullable<decimal> value);
    partial void OnNewQtyChanged();
    partial void OnOldTotalChanging(System.Nullable<decimal> value);
    partial void OnOldTotalChanged();
    partial void OnNewTotalChanging(System.Nullable<decimal> value);
    partial void OnNewTotalChanged();
    partial void OnSkipOrderChargeIdChanging(string value);
    partial void OnSkipOrderChargeIdChanged();
    partial void OnIsPriceBandItemChanging(bool value);
    partial void OnIsPriceBandItemChanged();
    #endregion

        /// <summary>
        /// The parameterless constructor is the one LINQ to SQL uses when it turns a query row into
        /// an object, so OnCreated runs there too, before any column value has been set.
        /// </summary>
        public PriceUpdate2RunItem()
		{
			// Resets the reference to its empty state so that HasLoadedOrAssignedValue is false
			// until a parent is loaded or assigned.
			this._PriceUpdate2 = default(EntityRef<PriceUpdate2>);
			OnCreated();
		}
		
		/// <summary>
		/// Identity primary key. IsDbGenerated means the database supplies the value on insert, and
		/// AutoSync.OnInsert copies that value back into _Id after SubmitChanges. No column uses
		/// UpdateCheck, so the key alone identifies the row in an UPDATE or DELETE.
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
				// The equality guard keeps a write of the same value from raising any events.
				// Because of it, the change tracker does not treat the object as modified.
				if ((this._Id != value))
				{
					// The order matters. PropertyChanging has to fire while the field still holds
					// the old value so that a tracking DataContext can take its snapshot of
					// original values before the write.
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
				// Nullable DateTime values compare by their lifted !=. Going from null to a date,
				// or from a date to null, counts as a change, while null to null does not.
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
		/// The column holds at most 250 characters. SQL Server refuses a longer value when the
		/// changes are submitted, instead of cutting it short.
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
				// String != compares contents, so assigning an equal string held in a different
				// instance raises no events.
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
		/// Not-nullable int foreign key that points at PriceUpdate2.Id, as the association
		/// attribute further down declares.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceUpdate2Id", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int PriceUpdate2Id
		{
			get
			{
				return this._PriceUpdate2Id;
			}
			set
			{
				if ((this._PriceUpdate2Id != value))
				{
					// After the parent has been read through PriceUpdate2, or assigned to it,
					// changing the raw key throws. For example, with a loaded parent whose Id is
					// 5, setting PriceUpdate2Id to 7 throws
					// ForeignKeyReferenceAlreadyHasValueException. Assigning the parent whose Id
					// is 7 through PriceUpdate2 succeeds and sets this key to 7. Assigning the
					// same key again is stopped by the guard above, so it never reaches the throw.
					if (this._PriceUpdate2.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnPriceUpdate2IdChanging(value);
					this.SendPropertyChanging();
					this._PriceUpdate2Id = value;
					this.SendPropertyChanged("PriceUpdate2Id");
					this.OnPriceUpdate2IdChanged();
				}
			}
		}
		
		/// <summary>
		/// decimal(18,2) keeps two places after the point. A value with more decimal digits is not
		/// stored exactly as it was given.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> OldPrice
		{
			get
			{
				return this._OldPrice;
			}
			set
			{
				if ((this._OldPrice != value))
				{
					this.OnOldPriceChanging(value);
					this.SendPropertyChanging();
					this._OldPrice = value;
					this.SendPropertyChanged("OldPrice");
					this.OnOldPriceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> NewPrice
		{
			get
			{
				return this._NewPrice;
			}
			set
			{
				if ((this._NewPrice != value))
				{
					this.OnNewPriceChanging(value);
					this.SendPropertyChanging();
					this._NewPrice = value;
					this.SendPropertyChanged("NewPrice");
					this.OnNewPriceChanged();
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL: there is no null state, and a row that has not been rolled back reads as
		/// false.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RolledBackPrice", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool RolledBackPrice
		{
			get
			{
				return this._RolledBackPrice;
			}
			set
			{
				if ((this._RolledBackPrice != value))
				{
					this.OnRolledBackPriceChanging(value);
					this.SendPropertyChanging();
					this._RolledBackPrice = value;
					this.SendPropertyChanged("RolledBackPrice");
					this.OnRolledBackPriceChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RolledBackPriceBy", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string RolledBackPriceBy
		{
			get
			{
				return this._RolledBackPriceBy;
			}
			set
			{
				if ((this._RolledBackPriceBy != value))
				{
					this.OnRolledBackPriceByChanging(value);
					this.SendPropertyChanging();
					this._RolledBackPriceBy = value;
					this.SendPropertyChanged("RolledBackPriceBy");
					this.OnRolledBackPriceByChanged();
				}
			}
		}
		
		/// <summary>
		/// Nullable, so a missing date means no rollback time was recorded, no matter what
		/// RolledBackPrice says. The class does nothing to keep the two consistent.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RolledBackPriceDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.DateTime> RolledBackPriceDate
		{
			get
			{
				return this._RolledBackPriceDate;
			}
			set
			{
				if ((this._RolledBackPriceDate != value))
				{
					this.OnRolledBackPriceDateChanging(value);
					this.SendPropertyChanging();
					this._RolledBackPriceDate = value;
					this.SendPropertyChanged("RolledBackPriceDate");
					this.OnRolledBackPriceDateChanged();
				}
			}
		}
		
		/// <summary>
		/// Free-text column of at most 100 characters. This class puts no restriction on which
		/// values are allowed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpdateType", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string UpdateType
		{
			get
			{
				return this._UpdateType;
			}
			set
			{
				if ((this._UpdateType != value))
				{
					this.OnUpdateTypeChanging(value);
					this.SendPropertyChanging();
					this._UpdateType = value;
					this.SendPropertyChanged("UpdateType");
					this.OnUpdateTypeChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference", DbType="NVarChar(100)", UpdateCheck=UpdateCheck.Never)]
		public string Reference
		{
			get
			{
				return this._Reference;
			}
			set
			{
				if ((this._Reference != value))
				{
					this.OnReferenceChanging(value);
					this.SendPropertyChanging();
					this._Reference = value;
					this.SendPropertyChanged("Reference");
					this.OnReferenceChanged();
				}
			}
		}
		
		/// <summary>
		/// The public name is OrderId while the field is _SkipOrderId. Both the change events and
		/// the hooks use the name OrderId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderId", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
		public String OrderId
		{
			get
			{
				return this._SkipOrderId;
			}
			set
			{
				if ((this._SkipOrderId != value))
				{
					this.OnOrderIdChanging(value);
					this.SendPropertyChanging();
					this._SkipOrderId = value;
					this.SendPropertyChanged("OrderId");
					this.OnOrderIdChanged();
				}
			}
		}
		
		/// <summary>
		/// LastModified and LastModifiedBy are plain columns. Nothing in this class fills them in
		/// when another property changes, so callers have to set them.
		/// </summary>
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
		/// Bit NOT NULL flag. This class does not filter on it, so queries return rows with Deleted
		/// set to true unless they test it themselves.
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
        /// Plain nvarchar(50) column, set only by callers. Nothing in this class builds or checks
        /// its value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RunStamp", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
        public string RunStamp
		{
			get
			{
				return this._RunStamp;
			}
			set
			{
				if ((this._RunStamp != value))
				{
					this.OnRunStampChanging(value);
					this.SendPropertyChanging();
					this._RunStamp = value;
					this.SendPropertyChanged("RunStamp");
					this.OnRunStampChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderNo", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
        public string OrderNo
		{
			get
			{
				return this._OrderNo;
			}
			set
			{
				if ((this._OrderNo != value))
				{
					this.OnOrderNoChanging(value);
					this.SendPropertyChanging();
					this._OrderNo = value;
					this.SendPropertyChanged("OrderNo");
					this.OnOrderNoChanged();
				}
			}
		}

        /// <summary>
        /// The first of the numbered OldPrice and NewPrice columns, which run from 1 to 10. Each
        /// one is a nullable decimal(18,2) with its own hooks and events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice1", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice1
		{
			get
			{
				return this._OldPrice1;
			}
			set
			{
				if ((this._OldPrice1 != value))
				{
					this.OnOldPrice1Changing(value);
					this.SendPropertyChanging();
					this._OldPrice1 = value;
					this.SendPropertyChanged("OldPrice1");
					this.OnOldPrice1Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice2", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice2
		{
			get
			{
				return this._OldPrice2;
			}
			set
			{
				if ((this._OldPrice2 != value))
				{
					this.OnOldPrice2Changing(value);
					this.SendPropertyChanging();
					this._OldPrice2 = value;
					this.SendPropertyChanged("OldPrice2");
					this.OnOldPrice2Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice3", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice3
		{
			get
			{
				return this._OldPrice3;
			}
			set
			{
				if ((this._OldPrice3 != value))
				{
					this.OnOldPrice3Changing(value);
					this.SendPropertyChanging();
					this._OldPrice3 = value;
					this.SendPropertyChanged("OldPrice3");
					this.OnOldPrice3Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice1", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice1
		{
			get
			{
				return this._NewPrice1;
			}
			set
			{
				if ((this._NewPrice1 != value))
				{
					this.OnNewPrice1Changing(value);
					this.SendPropertyChanging();
					this._NewPrice1 = value;
					this.SendPropertyChanged("NewPrice1");
					this.OnNewPrice1Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice2", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice2
		{
			get
			{
				return this._NewPrice2;
			}
			set
			{
				if ((this._NewPrice2 != value))
				{
					this.OnNewPrice2Changing(value);
					this.SendPropertyChanging();
					this._NewPrice2 = value;
					this.SendPropertyChanged("NewPrice2");
					this.OnNewPrice2Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice3", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice3
		{
			get
			{
				return this._NewPrice3;
			}
			set
			{
				if ((this._NewPrice3 != value))
				{
					this.OnNewPrice3Changing(value);
					this.SendPropertyChanging();
					this._NewPrice3 = value;
					this.SendPropertyChanged("NewPrice3");
					this.OnNewPrice3Changed();
				}
			}
		}

        /// <summary>
        /// nvarchar(max), so unlike Reference (100 characters) this column has no practical length
        /// limit.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Reference2", DbType="nvarchar(max)", UpdateCheck=UpdateCheck.Never)]
        public String Reference2
		{
			get
			{
				return this._Reference2;
			}
			set
			{
				if ((this._Reference2 != value))
				{
					this.OnReference2Changing(value);
					this.SendPropertyChanging();
					this._Reference2 = value;
					this.SendPropertyChanged("Reference2");
					this.OnReference2Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice4", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice4
		{
			get
			{
				return this._OldPrice4;
			}
			set
			{
				if ((this._OldPrice4 != value))
				{
					this.OnOldPrice4Changing(value);
					this.SendPropertyChanging();
					this._OldPrice4 = value;
					this.SendPropertyChanged("OldPrice4");
					this.OnOldPrice4Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice5", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice5
		{
			get
			{
				return this._OldPrice5;
			}
			set
			{
				if ((this._OldPrice5 != value))
				{
					this.OnOldPrice5Changing(value);
					this.SendPropertyChanging();
					this._OldPrice5 = value;
					this.SendPropertyChanged("OldPrice5");
					this.OnOldPrice5Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice6", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice6
		{
			get
			{
				return this._OldPrice6;
			}
			set
			{
				if ((this._OldPrice6 != value))
				{
					this.OnOldPrice6Changing(value);
					this.SendPropertyChanging();
					this._OldPrice6 = value;
					this.SendPropertyChanged("OldPrice6");
					this.OnOldPrice6Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice7", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice7
		{
			get
			{
				return this._OldPrice7;
			}
			set
			{
				if ((this._OldPrice7 != value))
				{
					this.OnOldPrice7Changing(value);
					this.SendPropertyChanging();
					this._OldPrice7 = value;
					this.SendPropertyChanged("OldPrice7");
					this.OnOldPrice7Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice8", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice8
		{
			get
			{
				return this._OldPrice8;
			}
			set
			{
				if ((this._OldPrice8 != value))
				{
					this.OnOldPrice8Changing(value);
					this.SendPropertyChanging();
					this._OldPrice8 = value;
					this.SendPropertyChanged("OldPrice8");
					this.OnOldPrice8Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice4", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice4
		{
			get
			{
				return this._NewPrice4;
			}
			set
			{
				if ((this._NewPrice4 != value))
				{
					this.OnNewPrice4Changing(value);
					this.SendPropertyChanging();
					this._NewPrice4 = value;
					this.SendPropertyChanged("NewPrice4");
					this.OnNewPrice4Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice5", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice5
		{
			get
			{
				return this._NewPrice5;
			}
			set
			{
				if ((this._NewPrice5 != value))
				{
					this.OnNewPrice5Changing(value);
					this.SendPropertyChanging();
					this._NewPrice5 = value;
					this.SendPropertyChanged("NewPrice5");
					this.OnNewPrice5Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice6", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice6
		{
			get
			{
				return this._NewPrice6;
			}
			set
			{
				if ((this._NewPrice6 != value))
				{
					this.OnNewPrice6Changing(value);
					this.SendPropertyChanging();
					this._NewPrice6 = value;
					this.SendPropertyChanged("NewPrice6");
					this.OnNewPrice6Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice7", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice7
		{
			get
			{
				return this._NewPrice7;
			}
			set
			{
				if ((this._NewPrice7 != value))
				{
					this.OnNewPrice7Changing(value);
					this.SendPropertyChanging();
					this._NewPrice7 = value;
					this.SendPropertyChanged("NewPrice7");
					this.OnNewPrice7Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice8", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice8
		{
			get
			{
				return this._NewPrice8;
			}
			set
			{
				if ((this._NewPrice8 != value))
				{
					this.OnNewPrice8Changing(value);
					this.SendPropertyChanging();
					this._NewPrice8 = value;
					this.SendPropertyChanged("NewPrice8");
					this.OnNewPrice8Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice9", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice9
		{
			get
			{
				return this._OldPrice9;
			}
			set
			{
				if ((this._OldPrice9 != value))
				{
					this.OnOldPrice9Changing(value);
					this.SendPropertyChanging();
					this._OldPrice9 = value;
					this.SendPropertyChanged("OldPrice9");
					this.OnOldPrice9Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice9", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice9
		{
			get
			{
				return this._NewPrice9;
			}
			set
			{
				if ((this._NewPrice9 != value))
				{
					this.OnNewPrice9Changing(value);
					this.SendPropertyChanging();
					this._NewPrice9 = value;
					this.SendPropertyChanged("NewPrice9");
					this.OnNewPrice9Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPrice10", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPrice10
		{
			get
			{
				return this._OldPrice10;
			}
			set
			{
				if ((this._OldPrice10 != value))
				{
					this.OnOldPrice10Changing(value);
					this.SendPropertyChanging();
					this._OldPrice10 = value;
					this.SendPropertyChanged("OldPrice10");
					this.OnOldPrice10Changed();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPrice10", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPrice10
		{
			get
			{
				return this._NewPrice10;
			}
			set
			{
				if ((this._NewPrice10 != value))
				{
					this.OnNewPrice10Changing(value);
					this.SendPropertyChanging();
					this._NewPrice10 = value;
					this.SendPropertyChanged("NewPrice10");
					this.OnNewPrice10Changed();
				}
			}
		}

        /// <summary>
        /// The PBWAboveValue pair uses decimal(18,3), which keeps one more decimal place than the
        /// price columns.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPBWAboveValue", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPBWAboveValue
		{
			get
			{
				return this._NewPBWAboveValue;
			}
			set
			{
				if ((this._NewPBWAboveValue != value))
				{
					this.OnNewPBWAboveValueChanging(value);
					this.SendPropertyChanging();
					this._NewPBWAboveValue = value;
					this.SendPropertyChanged("NewPBWAboveValue");
					this.OnNewPBWAboveValueChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPBWAboveValue", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPBWAboveValue
		{
			get
			{
				return this._OldPBWAboveValue;
			}
			set
			{
				if ((this._OldPBWAboveValue != value))
				{
					this.OnOldPBWAboveValueChanging(value);
					this.SendPropertyChanging();
					this._OldPBWAboveValue = value;
					this.SendPropertyChanged("OldPBWAboveValue");
					this.OnOldPBWAboveValueChanged();
				}
			}
		}

        /// <summary>
        /// The PPU pair also uses decimal(18,3). Qty and Total, further down, go back to two
        /// decimal places.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldPPU", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldPPU
		{
			get
			{
				return this._OldPPU;
			}
			set
			{
				if ((this._OldPPU != value))
				{
					this.OnOldPPUChanging(value);
					this.SendPropertyChanging();
					this._OldPPU = value;
					this.SendPropertyChanged("OldPPU");
					this.OnOldPPUChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPPU", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewPPU
		{
			get
			{
				return this._NewPPU;
			}
			set
			{
				if ((this._NewPPU != value))
				{
					this.OnNewPPUChanging(value);
					this.SendPropertyChanging();
					this._NewPPU = value;
					this.SendPropertyChanged("NewPPU");
					this.OnNewPPUChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldQty", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldQty
		{
			get
			{
				return this._OldQty;
			}
			set
			{
				if ((this._OldQty != value))
				{
					this.OnOldQtyChanging(value);
					this.SendPropertyChanging();
					this._OldQty = value;
					this.SendPropertyChanged("OldQty");
					this.OnOldQtyChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewQty", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewQty
		{
			get
			{
				return this._NewQty;
			}
			set
			{
				if ((this._NewQty != value))
				{
					this.OnNewQtyChanging(value);
					this.SendPropertyChanging();
					this._NewQty = value;
					this.SendPropertyChanged("NewQty");
					this.OnNewQtyChanged();
				}
			}
		}

        /// <summary>
        /// OldTotal and NewTotal are stored as given. The class does not compute them from the
        /// quantity or per-unit fields.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OldTotal", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> OldTotal
		{
			get
			{
				return this._OldTotal;
			}
			set
			{
				if ((this._OldTotal != value))
				{
					this.OnOldTotalChanging(value);
					this.SendPropertyChanging();
					this._OldTotal = value;
					this.SendPropertyChanged("OldTotal");
					this.OnOldTotalChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewTotal", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public Nullable<decimal> NewTotal
		{
			get
			{
				return this._NewTotal;
			}
			set
			{
				if ((this._NewTotal != value))
				{
					this.OnNewTotalChanging(value);
					this.SendPropertyChanging();
					this._NewTotal = value;
					this.SendPropertyChanged("NewTotal");
					this.OnNewTotalChanged();
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderChargeId", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
        public String SkipOrderChargeId
		{
			get
			{
				return this._SkipOrderChargeId;
			}
			set
			{
				if ((this._SkipOrderChargeId != value))
				{
					this.OnSkipOrderChargeIdChanging(value);
					this.SendPropertyChanging();
					this._SkipOrderChargeId = value;
					this.SendPropertyChanged("SkipOrderChargeId");
					this.OnSkipOrderChargeIdChanged();
				}
			}
		}

        /// <summary>
        /// Bit NOT NULL flag, so a new object starts as false.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsPriceBandItem", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
        public bool IsPriceBandItem
		{
			get
			{
				return this._IsPriceBandItem;
			}
			set
			{
				if ((this._IsPriceBandItem != value))
				{
					this.OnIsPriceBandItemChanging(value);
					this.SendPropertyChanging();
					this._IsPriceBandItem = value;
					this.SendPropertyChanged("IsPriceBandItem");
					this.OnIsPriceBandItemChanged();
				}
			}
		}

        /// <summary>
        /// Links this row's PriceUpdate2Id to the Id of its PriceUpdate2 row. IsForeignKey marks
        /// this side as the one holding the key. The parent's PriceUpdate2RunItems collection is
        /// the other end, and the setter below updates it too.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceUpdate2_PriceUpdate2RunItem", Storage="_PriceUpdate2", ThisKey="PriceUpdate2Id", OtherKey="Id", IsForeignKey=true)]
		public PriceUpdate2 PriceUpdate2
		{
			get
			{
				// Returns the parent held by the EntityRef. When the object is attached to a
				// context that loads on demand, the first read may query the database for it.
				return this._PriceUpdate2.Entity;
			}
			set
			{
				PriceUpdate2 previousValue = this._PriceUpdate2.Entity;
				// The second condition lets the setter run even when the value is unchanged, as
				// long as nothing has been loaded or assigned yet. Setting null on a fresh object
				// therefore still marks the reference as assigned, and from then on the
				// PriceUpdate2Id setter throws on any real change.
				if (((previousValue != value) 
							|| (this._PriceUpdate2.HasLoadedOrAssignedValue == false)))
				{
					// One PropertyChanging covers the key and the reference together, because the
					// key field below is written directly and has no events of its own.
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before this item is taken out of the old
						// parent's collection. If that removal leads back into this setter with
						// null, previousValue is already null and HasLoadedOrAssignedValue is
						// true, so the guard skips the body and there is no recursion.
						this._PriceUpdate2.Entity = null;
						previousValue.PriceUpdate2RunItems.Remove(this);
					}
					this._PriceUpdate2.Entity = value;
					if ((value != null))
					{
						// Adds this item to the new parent's collection, so that both ends of the
						// relation agree before the key is copied.
						value.PriceUpdate2RunItems.Add(this);
						// The key is written to the field instead of through the PriceUpdate2Id
						// property, because that setter would now throw, since a value has just
						// been assigned. For example, assigning a parent with Id 12 leaves
						// PriceUpdate2Id at 12, and no PropertyChanged is raised for
						// "PriceUpdate2Id".
						this._PriceUpdate2Id = value.Id;
					}
					else
					{
						// Clearing the parent sets the key back to default(int), which is 0, while
						// the column itself is NOT NULL.
						this._PriceUpdate2Id = default(int);
					}
					this.SendPropertyChanged("PriceUpdate2");
				}
			}
		}
		
		/// <summary>
		/// Raised by every setter before a write, always with the shared args that carry an empty
		/// name. A LINQ to SQL DataContext subscribes to it to track changes.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after a write, with the property name. For the association this is
		/// "PriceUpdate2", and no event is raised for the key it changes along with it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Does nothing when there are no subscribers. It is virtual, so a derived class can add to
		/// or replace how the event is raised.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Creates new args on each call so that every listener receives the exact name of the
		/// property that changed.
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
