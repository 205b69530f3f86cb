/*
 * Maps one row of the dbo.PriceUpdate2 table to an object that LINQ to SQL can query, track and
 * write back. Each mapped property reads and writes a private field named in its Storage setting.
 * A setter runs only when the new value differs from the stored one, and it then raises
 * PropertyChanging before the store and PropertyChanged after it. Through these two events a
 * DataContext learns which rows became dirty. The one-to-many link to PriceUpdate2RunItem rows is
 * held in an EntitySet. Its attach and detach callbacks keep each child's PriceUpdate2 reference
 * pointing at this parent, or at null once the child is removed.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Common;
using System.ComponentModel;

namespace Zalronia.DataBase
{
    /// <summary>
    /// The mapped table name includes the dbo schema. Queries against this class and submitted
    /// changes from it go to that table.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceUpdate2")]
    public class PriceUpdate2 : INotifyPropertyChanging, INotifyPropertyChanged
    {
        
        /// <summary>
        /// One shared instance with an empty property name is passed on every PropertyChanging
        /// event. Listeners therefore learn that something is about to change but not which
        /// property. Only PropertyChanged carries the name.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        /// <summary>
        /// Backing field for the identity key. It stays 0 on a new instance until an insert has
        /// been submitted and the generated value has been read back.
        /// </summary>
        private int _Id;
        
        /// <summary>
        /// Nullable DateTime fields map to nullable datetime columns, so null stands for a database
        /// NULL rather than for any default date.
        /// </summary>
        private System.Nullable<System.DateTime> _Created;
        
        private string _CreatedBy;
        
        private System.Nullable<System.DateTime> _StartDate;
        
        private string _Description;
        
        private string _Type;
        
        private string _TargetType;
        
        private string _NewPriceType;
        
        /// <summary>
        /// Optional price figure stored with two decimal places. NewPriceValue2 to NewPriceValue10
        /// follow the same mapping, but how they are used together is not set here.
        /// </summary>
        private System.Nullable<decimal> _NewPriceValue;
        
        private string _Filters;
        
        private System.Nullable<System.DateTime> _LastRun;
        
        private System.Nullable<System.DateTime> _LastTestExport;
        
        private System.Nullable<System.DateTime> _LastModified;
        
        private string _LastModifiedBy;
        
        /// <summary>
        /// Non-nullable flag that maps to a Bit NOT NULL column. A new instance starts as false, so
        /// false is what is written on insert unless it is set.
        /// </summary>
        private bool _Deleted;
        
        private string _NewPriceType2;
        
        private System.Nullable<decimal> _NewPriceValue2;
        
        private System.Nullable<System.DateTime> _OrdersGreaterThanDate;
        
        private System.Nullable<System.DateTime> _PriceEndate;
        
        /// <summary>
        /// Plain bool fields start as false on a new instance. That false value is what an insert
        /// writes for these bit columns unless the property is set first.
        /// </summary>
        private bool _OrderMustHaveJob;
        
        private bool _OrderMustHaveValue;
        
        private bool _PriceChangeMinMax;
        
        private System.Nullable<System.DateTime> _ScheduledDate;
        
        private string _ScheduledBy;
        
        /// <summary>
        /// Integer status stored in an int column. A new instance holds 0, and the meaning of each
        /// value is decided by code outside this class.
        /// </summary>
        private int _ScheduledStatus;
        
        private System.Nullable<System.DateTime> _ScheduledStarted;
        
        private System.Nullable<System.DateTime> _ScheduledFinished;
        
        private bool _MarkReplacedAsComplete;
        
        private string _NewPriceType3;
        
        private System.Nullable<decimal> _NewPriceValue3;
        
        private bool _IncreaseJobsAfterRun;
        
        private bool _OrderAddTonnage;
        
        private System.Nullable<decimal> _NewPriceValue4;
        
        private System.Nullable<decimal> _NewPriceValue5;
        
        private System.Nullable<decimal> _NewPriceValue6;
        
        private System.Nullable<decimal> _NewPriceValue7;
        
        private System.Nullable<decimal> _NewPriceValue8;
        
        private System.Nullable<decimal> _NewPriceValue9;
        
        private System.Nullable<decimal> _NewPriceValue10;
        
        private bool _IncludePriceBands;
        
        private string _EmailTo;
        
        /// <summary>
        /// Stored with three decimal places, one more than the price value columns.
        /// </summary>
        private System.Nullable<decimal> _PBWAboveKGChange;
        
        /// <summary>
        /// Maps to a SQL Server money column. That type keeps four decimal places, unlike the
        /// decimal(18,2) price values.
        /// </summary>
        private System.Nullable<decimal> _SkipOrderChargesPPU;
        
        private System.Nullable<decimal> _SkipOrderChargesQty;
        
        /// <summary>
        /// Holds the child run items linked by their PriceUpdate2Id. It is created once in the
        /// constructor and never replaced, only refilled through Assign.
        /// </summary>
        private EntitySet<PriceUpdate2RunItem> _PriceUpdate2RunItems;

        /// <summary>
        /// The EntitySet must exist before the PriceUpdate2RunItems property is read or set.
        /// Without it the getter would return null and the setter's Assign call would throw a
        /// NullReferenceException.
        /// </summary>
        public PriceUpdate2()
        {
            // The two delegates are called by the EntitySet whenever an item is added to or
            // removed from it. This keeps each child's back-reference in step with the collection.
            this._PriceUpdate2RunItems = new EntitySet<PriceUpdate2RunItem>(new Action<PriceUpdate2RunItem>(this.attach_PriceUpdate2RunItems), new Action<PriceUpdate2RunItem>(this.detach_PriceUpdate2RunItems));
        }
        
        /// <summary>
        /// IsDbGenerated with AutoSync.OnInsert means the server produces the identity value on
        /// insert. The context then copies it back into _Id, so after SubmitChanges a new row's Id
        /// changes from 0 to its assigned key. UpdateCheck.Never keeps this column out of the
        /// concurrency check on updates.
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
                // The inequality guard makes setting an equal value a no-op: no events fire and
                // the entity is not marked as changed. For example, assigning 5 when Id is already
                // 5 does nothing.
                if ((this._Id != value))
                {
                    // PropertyChanging must fire before the field is overwritten, so a listener
                    // can still see the old state. PropertyChanged fires after the store, so its
                    // listeners see the new value.
                    this.SendPropertyChanging();
                    this._Id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// Every column in this class uses UpdateCheck.Never. An UPDATE therefore matches the row
        /// by primary key alone, and concurrent edits by another user are overwritten rather than
        /// reported as conflicts.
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
                // The lifted != on Nullable<DateTime> returns true when exactly one side is null
                // or both hold different dates. It returns false when both are null, so assigning
                // null to an already-null field raises no events.
                if ((this._Created != value))
                {
                    this.SendPropertyChanging();
                    this._Created = value;
                    this.SendPropertyChanged("Created");
                }
            }
        }
        
        /// <summary>
        /// NVarChar(250) limits the column on the server side. Nothing in this setter checks
        /// length, so an overlong string only fails when changes are submitted.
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
                // String != compares contents, not references. Assigning a different string object
                // with the same text is ignored.
                if ((this._CreatedBy != value))
                {
                    this.SendPropertyChanging();
                    this._CreatedBy = value;
                    this.SendPropertyChanged("CreatedBy");
                }
            }
        }
        
        /// <summary>
        /// Nullable date with no default. A new instance leaves it null until it is set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StartDate", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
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
                    this.SendPropertyChanging();
                    this._StartDate = value;
                    this.SendPropertyChanged("StartDate");
                }
            }
        }
        
        /// <summary>
        /// NVarChar(MAX) imposes no practical length limit, so long free text can be stored here.
        /// </summary>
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
        
        /// <summary>
        /// Short text column of up to 50 characters. The allowed values are not checked in this
        /// class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Type", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                // Same guard-then-notify pattern as every other setter. Changing Type to a new
                // string marks the row dirty for the next SubmitChanges.
                if ((this._Type != value))
                {
                    this.SendPropertyChanging();
                    this._Type = value;
                    this.SendPropertyChanged("Type");
                }
            }
        }
        
        /// <summary>
        /// Another text column of up to 50 characters. Any value is accepted here without
        /// validation.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TargetType", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string TargetType
        {
            get
            {
                return this._TargetType;
            }
            set
            {
                if ((this._TargetType != value))
                {
                    this.SendPropertyChanging();
                    this._TargetType = value;
                    this.SendPropertyChanged("TargetType");
                }
            }
        }
        
        /// <summary>
        /// Stored as free text of up to 50 characters. Pairing it with NewPriceValue is left to
        /// callers.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceType", DbType="NVarChar(50)", UpdateCheck=UpdateCheck.Never)]
        public string NewPriceType
        {
            get
            {
                return this._NewPriceType;
            }
            set
            {
                if ((this._NewPriceType != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceType = value;
                    this.SendPropertyChanged("NewPriceType");
                }
            }
        }
        
        /// <summary>
        /// The database keeps two decimal places. A value such as 12.345 set here will not come
        /// back unchanged after it is saved and reloaded.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue
        {
            get
            {
                return this._NewPriceValue;
            }
            set
            {
                // Decimal equality ignores trailing zeros. Changing 1.0m to 1.00m is treated as no
                // change, and no events fire.
                if ((this._NewPriceValue != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue = value;
                    this.SendPropertyChanged("NewPriceValue");
                }
            }
        }
        
        /// <summary>
        /// Stored as unbounded text. Its format is not parsed or checked in this class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Filters", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
        public string Filters
        {
            get
            {
                return this._Filters;
            }
            set
            {
                if ((this._Filters != value))
                {
                    this.SendPropertyChanging();
                    this._Filters = value;
                    this.SendPropertyChanged("Filters");
                }
            }
        }
        
        /// <summary>
        /// Like the other DateTime columns, this maps to SQL datetime. That type cannot hold dates
        /// before the year 1753, so a value such as DateTime.MinValue fails on submit.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastRun", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<System.DateTime> LastRun
        {
            get
            {
                return this._LastRun;
            }
            set
            {
                if ((this._LastRun != value))
                {
                    this.SendPropertyChanging();
                    this._LastRun = value;
                    this.SendPropertyChanged("LastRun");
                }
            }
        }
        
        /// <summary>
        /// Nullable timestamp written only through this setter. The class itself never sets it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastTestExport", DbType="DateTime", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<System.DateTime> LastTestExport
        {
            get
            {
                return this._LastTestExport;
            }
            set
            {
                if ((this._LastTestExport != value))
                {
                    this.SendPropertyChanging();
                    this._LastTestExport = value;
                    this.SendPropertyChanged("LastTestExport");
                }
            }
        }
        
        /// <summary>
        /// Nullable timestamp. Nothing here updates it automatically when other properties change.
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
                    this.SendPropertyChanging();
                    this._LastModified = value;
                    this.SendPropertyChanged("LastModified");
                }
            }
        }
        
        /// <summary>
        /// Text up to 250 characters. Like CreatedBy, it is filled in by callers.
        /// </summary>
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
                    this.SendPropertyChanging();
                    this._LastModifiedBy = value;
                    this.SendPropertyChanged("LastModifiedBy");
                }
            }
        }
        
        /// <summary>
        /// An ordinary column. Setting it to true only updates this row's flag on submit; it does
        /// not delete the row or its run items.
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
                // Bool comparison guard: assigning the current value raises no events and leaves
                // the row unchanged.
                if ((this._Deleted != value))
                {
                    this.SendPropertyChanging();
                    this._Deleted = value;
                    this.SendPropertyChanged("Deleted");
                }
            }
        }
        
        /// <summary>
        /// The lower-case type names used from here on name the same SQL Server types as the
        /// upper-case ones above.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceType2", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
        public string NewPriceType2
        {
            get
            {
                return this._NewPriceType2;
            }
            set
            {
                if ((this._NewPriceType2 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceType2 = value;
                    this.SendPropertyChanged("NewPriceType2");
                }
            }
        }
        
        /// <summary>
        /// Same two-decimal mapping and equality behaviour as NewPriceValue.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue2", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue2
        {
            get
            {
                return this._NewPriceValue2;
            }
            set
            {
                if ((this._NewPriceValue2 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue2 = value;
                    this.SendPropertyChanged("NewPriceValue2");
                }
            }
        }
        
        /// <summary>
        /// Nullable datetime column. Null leaves the value unset rather than standing for any
        /// default date.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrdersGreaterThanDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<System.DateTime> OrdersGreaterThanDate
        {
            get
            {
                return this._OrdersGreaterThanDate;
            }
            set
            {
                if ((this._OrdersGreaterThanDate != value))
                {
                    this.SendPropertyChanging();
                    this._OrdersGreaterThanDate = value;
                    this.SendPropertyChanged("OrdersGreaterThanDate");
                }
            }
        }
        
        /// <summary>
        /// The property is spelled PriceEndate, and queries and code must use that exact name.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceEndate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<System.DateTime> PriceEndate
        {
            get
            {
                return this._PriceEndate;
            }
            set
            {
                if ((this._PriceEndate != value))
                {
                    this.SendPropertyChanging();
                    this._PriceEndate = value;
                    this.SendPropertyChanged("PriceEndate");
                }
            }
        }
        
        /// <summary>
        /// The property is a non-nullable bool over a bit column. A new instance writes false
        /// unless it is set.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderMustHaveJob", DbType="bit", UpdateCheck=UpdateCheck.Never)]
        public bool OrderMustHaveJob
        {
            get
            {
                return this._OrderMustHaveJob;
            }
            set
            {
                if ((this._OrderMustHaveJob != value))
                {
                    this.SendPropertyChanging();
                    this._OrderMustHaveJob = value;
                    this.SendPropertyChanged("OrderMustHaveJob");
                }
            }
        }
        
        /// <summary>
        /// Same non-nullable bool mapping as OrderMustHaveJob.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderMustHaveValue", DbType="bit", UpdateCheck=UpdateCheck.Never)]
        public bool OrderMustHaveValue
        {
            get
            {
                return this._OrderMustHaveValue;
            }
            set
            {
                if ((this._OrderMustHaveValue != value))
                {
                    this.SendPropertyChanging();
                    this._OrderMustHaveValue = value;
                    this.SendPropertyChanged("OrderMustHaveValue");
                }
            }
        }
        
        /// <summary>
        /// Plain bit flag with the same default of false on new instances.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceChangeMinMax", DbType="bit", UpdateCheck=UpdateCheck.Never)]
        public bool PriceChangeMinMax
        {
            get
            {
                return this._PriceChangeMinMax;
            }
            set
            {
                if ((this._PriceChangeMinMax != value))
                {
                    this.SendPropertyChanging();
                    this._PriceChangeMinMax = value;
                    this.SendPropertyChanged("PriceChangeMinMax");
                }
            }
        }
        
        /// <summary>
        /// Nullable datetime. Together with ScheduledBy, ScheduledStatus, ScheduledStarted and
        /// ScheduledFinished it forms a group of columns that other code fills in.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledDate", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<System.DateTime> ScheduledDate
        {
            get
            {
                return this._ScheduledDate;
            }
            set
            {
                if ((this._ScheduledDate != value))
                {
                    this.SendPropertyChanging();
                    this._ScheduledDate = value;
                    this.SendPropertyChanged("ScheduledDate");
                }
            }
        }
        
        /// <summary>
        /// Text up to 250 characters, unchecked here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledBy", DbType="nvarchar(250)", UpdateCheck=UpdateCheck.Never)]
        public string ScheduledBy
        {
            get
            {
                return this._ScheduledBy;
            }
            set
            {
                if ((this._ScheduledBy != value))
                {
                    this.SendPropertyChanging();
                    this._ScheduledBy = value;
                    this.SendPropertyChanged("ScheduledBy");
                }
            }
        }
        
        /// <summary>
        /// Because int is a value type, the guard compares numerically. A new instance holds 0, so
        /// assigning 0 to it raises no events.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledStatus", DbType="int", UpdateCheck=UpdateCheck.Never)]
        public int ScheduledStatus
        {
            get
            {
                return this._ScheduledStatus;
            }
            set
            {
                if ((this._ScheduledStatus != value))
                {
                    this.SendPropertyChanging();
                    this._ScheduledStatus = value;
                    this.SendPropertyChanged("ScheduledStatus");
                }
            }
        }
        
        /// <summary>
        /// Nullable timestamp that starts as null on a new instance.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledStarted", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<System.DateTime> ScheduledStarted
        {
            get
            {
                return this._ScheduledStarted;
            }
            set
            {
                if ((this._ScheduledStarted != value))
                {
                    this.SendPropertyChanging();
                    this._ScheduledStarted = value;
                    this.SendPropertyChanged("ScheduledStarted");
                }
            }
        }
        
        /// <summary>
        /// Nullable timestamp that starts as null. Nothing here requires it to be later than
        /// ScheduledStarted.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduledFinished", DbType="datetime", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<System.DateTime> ScheduledFinished
        {
            get
            {
                return this._ScheduledFinished;
            }
            set
            {
                if ((this._ScheduledFinished != value))
                {
                    this.SendPropertyChanging();
                    this._ScheduledFinished = value;
                    this.SendPropertyChanged("ScheduledFinished");
                }
            }
        }
        
        /// <summary>
        /// Bit flag that defaults to false on new instances.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MarkReplacedAsComplete", DbType="bit", UpdateCheck=UpdateCheck.Never)]
        public bool MarkReplacedAsComplete
        {
            get
            {
                return this._MarkReplacedAsComplete;
            }
            set
            {
                if ((this._MarkReplacedAsComplete != value))
                {
                    this.SendPropertyChanging();
                    this._MarkReplacedAsComplete = value;
                    this.SendPropertyChanged("MarkReplacedAsComplete");
                }
            }
        }
        
        /// <summary>
        /// Text up to 50 characters, mirroring NewPriceType and NewPriceType2.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceType3", DbType="nvarchar(50)", UpdateCheck=UpdateCheck.Never)]
        public string NewPriceType3
        {
            get
            {
                return this._NewPriceType3;
            }
            set
            {
                if ((this._NewPriceType3 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceType3 = value;
                    this.SendPropertyChanged("NewPriceType3");
                }
            }
        }
        
        /// <summary>
        /// Two-decimal value following the same rounding and equality rules as NewPriceValue.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue3", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue3
        {
            get
            {
                return this._NewPriceValue3;
            }
            set
            {
                if ((this._NewPriceValue3 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue3 = value;
                    this.SendPropertyChanged("NewPriceValue3");
                }
            }
        }
        
        /// <summary>
        /// Bit flag that defaults to false on new instances.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncreaseJobsAfterRun", DbType="bit", UpdateCheck=UpdateCheck.Never)]
        public bool IncreaseJobsAfterRun
        {
            get
            {
                return this._IncreaseJobsAfterRun;
            }
            set
            {
                if ((this._IncreaseJobsAfterRun != value))
                {
                    this.SendPropertyChanging();
                    this._IncreaseJobsAfterRun = value;
                    this.SendPropertyChanged("IncreaseJobsAfterRun");
                }
            }
        }
        
        /// <summary>
        /// Bit flag that defaults to false on new instances.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderAddTonnage", DbType="bit", UpdateCheck=UpdateCheck.Never)]
        public bool OrderAddTonnage
        {
            get
            {
                return this._OrderAddTonnage;
            }
            set
            {
                if ((this._OrderAddTonnage != value))
                {
                    this.SendPropertyChanging();
                    this._OrderAddTonnage = value;
                    this.SendPropertyChanged("OrderAddTonnage");
                }
            }
        }
        
        /// <summary>
        /// NewPriceValue4 to NewPriceValue10 have no matching NewPriceType column. Each is an
        /// independent nullable two-decimal value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue4", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue4
        {
            get
            {
                return this._NewPriceValue4;
            }
            set
            {
                if ((this._NewPriceValue4 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue4 = value;
                    this.SendPropertyChanged("NewPriceValue4");
                }
            }
        }
        
        /// <summary>
        /// Same mapping as NewPriceValue4.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue5", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue5
        {
            get
            {
                return this._NewPriceValue5;
            }
            set
            {
                if ((this._NewPriceValue5 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue5 = value;
                    this.SendPropertyChanged("NewPriceValue5");
                }
            }
        }
        
        /// <summary>
        /// Same mapping as NewPriceValue4.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue6", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue6
        {
            get
            {
                return this._NewPriceValue6;
            }
            set
            {
                if ((this._NewPriceValue6 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue6 = value;
                    this.SendPropertyChanged("NewPriceValue6");
                }
            }
        }
        
        /// <summary>
        /// Same mapping as NewPriceValue4.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue7", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue7
        {
            get
            {
                return this._NewPriceValue7;
            }
            set
            {
                if ((this._NewPriceValue7 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue7 = value;
                    this.SendPropertyChanged("NewPriceValue7");
                }
            }
        }
        
        /// <summary>
        /// Same mapping as NewPriceValue4.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue8", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue8
        {
            get
            {
                return this._NewPriceValue8;
            }
            set
            {
                if ((this._NewPriceValue8 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue8 = value;
                    this.SendPropertyChanged("NewPriceValue8");
                }
            }
        }
        
        /// <summary>
        /// Same mapping as NewPriceValue4.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue9", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue9
        {
            get
            {
                return this._NewPriceValue9;
            }
            set
            {
                if ((this._NewPriceValue9 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue9 = value;
                    this.SendPropertyChanged("NewPriceValue9");
                }
            }
        }
        
        /// <summary>
        /// Last of the numbered price values, with the same nullable two-decimal mapping.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewPriceValue10", DbType="decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> NewPriceValue10
        {
            get
            {
                return this._NewPriceValue10;
            }
            set
            {
                if ((this._NewPriceValue10 != value))
                {
                    this.SendPropertyChanging();
                    this._NewPriceValue10 = value;
                    this.SendPropertyChanged("NewPriceValue10");
                }
            }
        }
        
        /// <summary>
        /// Bit flag that defaults to false on new instances.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IncludePriceBands", DbType="bit", UpdateCheck=UpdateCheck.Never)]
        public bool IncludePriceBands
        {
            get
            {
                return this._IncludePriceBands;
            }
            set
            {
                if ((this._IncludePriceBands != value))
                {
                    this.SendPropertyChanging();
                    this._IncludePriceBands = value;
                    this.SendPropertyChanged("IncludePriceBands");
                }
            }
        }
        
        /// <summary>
        /// Text up to 500 characters. How multiple recipients would be separated is not set or
        /// checked here.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EmailTo", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
        public string EmailTo
        {
            get
            {
                return this._EmailTo;
            }
            set
            {
                if ((this._EmailTo != value))
                {
                    this.SendPropertyChanging();
                    this._EmailTo = value;
                    this.SendPropertyChanged("EmailTo");
                }
            }
        }
        
        /// <summary>
        /// Three decimal places. For example, 0.125 is kept exactly, whereas the decimal(18,2)
        /// columns could not keep it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PBWAboveKGChange", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> PBWAboveKGChange
        {
            get
            {
                return this._PBWAboveKGChange;
            }
            set
            {
                if ((this._PBWAboveKGChange != value))
                {
                    this.SendPropertyChanging();
                    this._PBWAboveKGChange = value;
                    this.SendPropertyChanged("PBWAboveKGChange");
                }
            }
        }
        
        /// <summary>
        /// Money keeps four decimal places. Any extra digits given here are adjusted by the server
        /// on save.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderChargesPPU", DbType="Money", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> SkipOrderChargesPPU
        {
            get
            {
                return this._SkipOrderChargesPPU;
            }
            set
            {
                if ((this._SkipOrderChargesPPU != value))
                {
                    this.SendPropertyChanging();
                    this._SkipOrderChargesPPU = value;
                    this.SendPropertyChanged("SkipOrderChargesPPU");
                }
            }
        }
        
        /// <summary>
        /// Three decimal places, like PBWAboveKGChange.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SkipOrderChargesQty", DbType="decimal(18,3)", UpdateCheck=UpdateCheck.Never)]
        public System.Nullable<decimal> SkipOrderChargesQty
        {
            get
            {
                return this._SkipOrderChargesQty;
            }
            set
            {
                if ((this._SkipOrderChargesQty != value))
                {
                    this.SendPropertyChanging();
                    this._SkipOrderChargesQty = value;
                    this.SendPropertyChanged("SkipOrderChargesQty");
                }
            }
        }
        
        /// <summary>
        /// Links this row's Id to PriceUpdate2Id on PriceUpdate2RunItem. With a live DataContext
        /// and no load options, the items are fetched the first time the set is enumerated.
        /// </summary>
        [global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceUpdate2_PriceUpdate2RunItem", Storage="_PriceUpdate2RunItems", ThisKey="Id", OtherKey="PriceUpdate2Id")]
        public EntitySet<PriceUpdate2RunItem> PriceUpdate2RunItems
        {
            get
            {
                return this._PriceUpdate2RunItems;
            }
            set
            {
                // Assign refills the existing EntitySet rather than swapping the reference. Each
                // removed item goes through detach and each added item through attach, so
                // back-references stay consistent.
                this._PriceUpdate2RunItems.Assign(value);
            }
        }
        
        /// <summary>
        /// Raised with the shared empty-name arguments before any mapped field changes, and also
        /// before run items are attached or detached.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>
        /// Raised with the property's name after a mapped field has changed. The run-item callbacks
        /// do not raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Virtual, so a subclass can add behaviour here. An override that skips the base call
        /// would stop the context from noticing the change.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // With no subscriber, for example an instance not attached to any DataContext, the
            // event is simply not raised.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Virtual, and it allocates new arguments on each call because, unlike PropertyChanging,
        /// the property name is included.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // Only raised when a subscriber exists. A detached instance pays no cost beyond
                // the comparison in the setter.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called by the EntitySet when a run item is added. The parent reports a pending change
        /// first, then points the child's PriceUpdate2 at itself so both sides of the link agree.
        /// </summary>
        private void attach_PriceUpdate2RunItems(PriceUpdate2RunItem entity)
        {
            this.SendPropertyChanging();
            entity.PriceUpdate2 = this;
        }
        
        /// <summary>
        /// Called by the EntitySet when a run item is removed. It reports a pending change on the
        /// parent and clears the child's PriceUpdate2, leaving that child without a parent in
        /// memory.
        /// </summary>
        private void detach_PriceUpdate2RunItems(PriceUpdate2RunItem entity)
        {
            this.SendPropertyChanging();
            entity.PriceUpdate2 = null;
        }
    }
}
