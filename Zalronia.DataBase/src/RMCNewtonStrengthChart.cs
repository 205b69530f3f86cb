/*
 * Maps one row of the dbo.RMCNewtonStrengthChart table to a LINQ to SQL entity, where each column
 * attribute points the mapper at a private backing field. Every setter compares the new value with
 * the stored one and, on a real change, raises PropertyChanging before the write and
 * PropertyChanged after it, which is what lets a change tracker capture state before the row is
 * edited. Seven nullable integer columns are foreign keys, each paired with an EntityRef-backed
 * association property. Setting an association keeps its key column in step and moves this row
 * between the parents' RMCNewtonStrengthCharts collections. Once an association has been loaded or
 * assigned, its key column can no longer be set directly, so callers must change that relation
 * through the entity property.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Zalronia.DataBase
{
    /// <summary>
    /// The attribute binds the class to the table so the mapper reads and writes rows through the
    /// Column and Association members below; unmapped members are not persisted.
    /// </summary>
    [Table(Name = "dbo.RMCNewtonStrengthChart")]
    public class RMCNewtonStrengthChart : INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// Backing fields hold the current values; the mapper writes them directly through the
        /// Storage names, so loading a row from the database raises no change events.
        /// </summary>
        private long _Id;

        private System.Nullable<System.DateTime> _Created;

        private string _CreatedBy;

        private string _FamilyCode;

        private string _Description;

        private System.Nullable<decimal> _NewtonStrength;

        private System.Nullable<int> _AggregateSizeId;

        private System.Nullable<int> _SlumpId;

        private System.Nullable<int> _MinimumCemContent;

        private System.Nullable<int> _OutletId;

        private System.Nullable<int> _CementTypeId;

        private System.Nullable<int> _MixTypeId;

        private System.Nullable<int> _ClassId;

        private System.Nullable<int> _AggregateTypeId;

        private string _NewtonCode;

        /// <summary>
        /// These three flags and Deleted map to NOT NULL bit columns, so a new instance starts with
        /// all four false and an insert writes 0 for each one the caller never set.
        /// </summary>
        private bool _WRA;

        private bool _AirE;

        private bool _PumpableMix;

        private string _IdCode;

        private string _Temp1;

        private string _Temp2;

        private string _Temp3;

        private string _Temp4;

        private string _Temp5;

        private string _Temp6;

        private string _Temp7;

        /// <summary>
        /// Deleted is an ordinary bit column here: setting it only changes the stored flag and
        /// nothing in this class removes the row.
        /// </summary>
        private bool _Deleted;

        private System.Nullable<System.DateTime> _LastModified;

        private string _LastModifiedBy;

        private EntityRef<RMCAggregateSize> _RMCAggregateSize;

        private EntityRef<RMCAggregateType> _RMCAggregateType;

        private EntityRef<RMCCementType> _RMCCementType;

        private EntityRef<RMCClass> _RMCClass;

        private EntityRef<RMCMixType> _RMCMixType;

        private EntityRef<RMCSlump> _RMCSlump;

        private EntityRef<Outlet> _Outlet;

        /// <summary>
        /// Each association starts as an empty EntityRef with no loaded or assigned value, so the
        /// matching key-id setters accept values until the association property is read or
        /// assigned.
        /// </summary>
        public RMCNewtonStrengthChart()
        {
            this._RMCAggregateSize = default(EntityRef<RMCAggregateSize>);
            this._RMCAggregateType = default(EntityRef<RMCAggregateType>);
            this._RMCCementType = default(EntityRef<RMCCementType>);
            this._RMCClass = default(EntityRef<RMCClass>);
            this._RMCMixType = default(EntityRef<RMCMixType>);
            this._RMCSlump = default(EntityRef<RMCSlump>);
            this._Outlet = default(EntityRef<Outlet>);
        }

        /// <summary>
        /// The database generates the identity value, and AutoSync.OnInsert reads it back into _Id
        /// after an insert, so a new instance shows 0 until it is saved; UpdateCheck.Never here and
        /// on every column keeps all of them out of optimistic-concurrency checks on update.
        /// </summary>
        [Column(Storage = "_Id", AutoSync = AutoSync.OnInsert, DbType = "BigInt NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = UpdateCheck.Never)]
        public long Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                // Equal values skip both events, so assigning the current value marks nothing as
                // changed; for the nullable and string properties below the same test treats null
                // against null as equal.
                if ((this._Id != value))
                {
                    // Changing is raised before the field is overwritten so listeners still see
                    // the old value, and Changed follows with the property name once the new value
                    // is in place.
                    this.SendPropertyChanging();
                    this._Id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Created and LastModified only store whatever the caller assigns; nothing in this class
        /// fills them in automatically.
        /// </summary>
        [Column(Storage = "_Created", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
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
        /// CreatedBy maps to an unbounded NVarChar(MAX) column, while LastModifiedBy and most other
        /// text columns are capped at 250 characters; string lengths are not checked in this class.
        /// </summary>
        [Column(Storage = "_CreatedBy", DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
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
        /// FamilyCode uses the same compare, notify and store pattern as the other plain text
        /// columns.
        /// </summary>
        [Column(Storage = "_FamilyCode", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string FamilyCode
        {
            get
            {
                return this._FamilyCode;
            }
            set
            {
                if ((this._FamilyCode != value))
                {
                    this.SendPropertyChanging();
                    this._FamilyCode = value;
                    this.SendPropertyChanged("FamilyCode");
                }
            }
        }

        [Column(Storage = "_Description", DbType = "NVarChar(500)", UpdateCheck = UpdateCheck.Never)]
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
        /// Maps to decimal(18,3): at most 18 digits in total, with three after the point, for
        /// example 32.500.
        /// </summary>
        [Column(Storage = "_NewtonStrength", DbType = "decimal(18,3)", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<decimal> NewtonStrength
        {
            get
            {
                return this._NewtonStrength;
            }
            set
            {
                if ((this._NewtonStrength != value))
                {
                    this.SendPropertyChanging();
                    this._NewtonStrength = value;
                    this.SendPropertyChanged("NewtonStrength");
                }
            }
        }

        /// <summary>
        /// Raw key for the aggregate size relation, kept in step by the RMCAggregateSize property
        /// when that property is assigned.
        /// </summary>
        [Column(Storage = "_AggregateSizeId", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> AggregateSizeId
        {
            get
            {
                return this._AggregateSizeId;
            }
            set
            {
                // The key may change freely only while the relation is untouched; for example,
                // setting AggregateSizeId to 3 on a fresh instance succeeds.
                if ((this._AggregateSizeId != value))
                {
                    // After RMCAggregateSize has been read, which loads it, or assigned, a
                    // differing key would disagree with the held entity, so the setter throws
                    // instead; the same guard appears on the other six key setters.
                    if (this._RMCAggregateSize.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._AggregateSizeId = value;
                    this.SendPropertyChanged("AggregateSizeId");
                }
            }
        }

        [Column(Storage = "_SlumpId", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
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
        /// MinimumCemContent is a plain integer column with no association, so it has no
        /// foreign-key guard.
        /// </summary>
        [Column(Storage = "_MinimumCemContent", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> MinimumCemContent
        {
            get
            {
                return this._MinimumCemContent;
            }
            set
            {
                if ((this._MinimumCemContent != value))
                {
                    this.SendPropertyChanging();
                    this._MinimumCemContent = value;
                    this.SendPropertyChanged("MinimumCemContent");
                }
            }
        }

        /// <summary>
        /// OutletId, CementTypeId, MixTypeId, ClassId and AggregateTypeId repeat the guarded-key
        /// pattern, each against its own EntityRef field.
        /// </summary>
        [Column(Storage = "_OutletId", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_CementTypeId", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> CementTypeId
        {
            get
            {
                return this._CementTypeId;
            }
            set
            {
                if ((this._CementTypeId != value))
                {
                    if (this._RMCCementType.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._CementTypeId = value;
                    this.SendPropertyChanged("CementTypeId");
                }
            }
        }

        [Column(Storage = "_MixTypeId", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> MixTypeId
        {
            get
            {
                return this._MixTypeId;
            }
            set
            {
                if ((this._MixTypeId != value))
                {
                    if (this._RMCMixType.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._MixTypeId = value;
                    this.SendPropertyChanged("MixTypeId");
                }
            }
        }

        [Column(Storage = "_ClassId", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> ClassId
        {
            get
            {
                return this._ClassId;
            }
            set
            {
                if ((this._ClassId != value))
                {
                    if (this._RMCClass.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._ClassId = value;
                    this.SendPropertyChanged("ClassId");
                }
            }
        }

        [Column(Storage = "_AggregateTypeId", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
        public System.Nullable<int> AggregateTypeId
        {
            get
            {
                return this._AggregateTypeId;
            }
            set
            {
                if ((this._AggregateTypeId != value))
                {
                    if (this._RMCAggregateType.HasLoadedOrAssignedValue)
                    {
                        throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
                    }
                    this.SendPropertyChanging();
                    this._AggregateTypeId = value;
                    this.SendPropertyChanged("AggregateTypeId");
                }
            }
        }

        [Column(Storage = "_NewtonCode", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string NewtonCode
        {
            get
            {
                return this._NewtonCode;
            }
            set
            {
                if ((this._NewtonCode != value))
                {
                    this.SendPropertyChanging();
                    this._NewtonCode = value;
                    this.SendPropertyChanged("NewtonCode");
                }
            }
        }

        /// <summary>
        /// WRA is stored as-is; the property only records the flag and applies no rule to it.
        /// </summary>
        [Column(Storage = "_WRA", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public bool WRA
        {
            get
            {
                return this._WRA;
            }
            set
            {
                if ((this._WRA != value))
                {
                    this.SendPropertyChanging();
                    this._WRA = value;
                    this.SendPropertyChanged("WRA");
                }
            }
        }

        [Column(Storage = "_AirE", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public bool AirE
        {
            get
            {
                return this._AirE;
            }
            set
            {
                if ((this._AirE != value))
                {
                    this.SendPropertyChanging();
                    this._AirE = value;
                    this.SendPropertyChanged("AirE");
                }
            }
        }

        [Column(Storage = "_PumpableMix", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public bool PumpableMix
        {
            get
            {
                return this._PumpableMix;
            }
            set
            {
                if ((this._PumpableMix != value))
                {
                    this.SendPropertyChanging();
                    this._PumpableMix = value;
                    this.SendPropertyChanged("PumpableMix");
                }
            }
        }

        /// <summary>
        /// IdCode is a free text column; nothing here ties it to Id or checks it for uniqueness.
        /// </summary>
        [Column(Storage = "_IdCode", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string IdCode
        {
            get
            {
                return this._IdCode;
            }
            set
            {
                if ((this._IdCode != value))
                {
                    this.SendPropertyChanging();
                    this._IdCode = value;
                    this.SendPropertyChanged("IdCode");
                }
            }
        }

        /// <summary>
        /// Temp1 through Temp7 are seven identical NVarChar(250) columns with the plain setter
        /// pattern and no validation.
        /// </summary>
        [Column(Storage = "_Temp1", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Temp1
        {
            get
            {
                return this._Temp1;
            }
            set
            {
                if ((this._Temp1 != value))
                {
                    this.SendPropertyChanging();
                    this._Temp1 = value;
                    this.SendPropertyChanged("Temp1");
                }
            }
        }

        [Column(Storage = "_Temp2", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Temp2
        {
            get
            {
                return this._Temp2;
            }
            set
            {
                if ((this._Temp2 != value))
                {
                    this.SendPropertyChanging();
                    this._Temp2 = value;
                    this.SendPropertyChanged("Temp2");
                }
            }
        }

        [Column(Storage = "_Temp3", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Temp3
        {
            get
            {
                return this._Temp3;
            }
            set
            {
                if ((this._Temp3 != value))
                {
                    this.SendPropertyChanging();
                    this._Temp3 = value;
                    this.SendPropertyChanged("Temp3");
                }
            }
        }

        [Column(Storage = "_Temp4", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Temp4
        {
            get
            {
                return this._Temp4;
            }
            set
            {
                if ((this._Temp4 != value))
                {
                    this.SendPropertyChanging();
                    this._Temp4 = value;
                    this.SendPropertyChanged("Temp4");
                }
            }
        }

        [Column(Storage = "_Temp5", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Temp5
        {
            get
            {
                return this._Temp5;
            }
            set
            {
                if ((this._Temp5 != value))
                {
                    this.SendPropertyChanging();
                    this._Temp5 = value;
                    this.SendPropertyChanged("Temp5");
                }
            }
        }

        [Column(Storage = "_Temp6", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Temp6
        {
            get
            {
                return this._Temp6;
            }
            set
            {
                if ((this._Temp6 != value))
                {
                    this.SendPropertyChanging();
                    this._Temp6 = value;
                    this.SendPropertyChanged("Temp6");
                }
            }
        }

        [Column(Storage = "_Temp7", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
        public string Temp7
        {
            get
            {
                return this._Temp7;
            }
            set
            {
                if ((this._Temp7 != value))
                {
                    this.SendPropertyChanging();
                    this._Temp7 = value;
                    this.SendPropertyChanged("Temp7");
                }
            }
        }

        /// <summary>
        /// Filters over this table have to test Deleted themselves, because the mapping does not
        /// exclude flagged rows.
        /// </summary>
        [Column(Storage = "_Deleted", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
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
        /// LastModified and LastModifiedBy are written only when a caller sets them, so they can
        /// stay null after edits.
        /// </summary>
        [Column(Storage = "_LastModified", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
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
        /// Last plain column; everything after it is an association or the change-notification
        /// plumbing.
        /// </summary>
        [Column(Storage = "_LastModifiedBy", DbType = "NVarChar(250)", UpdateCheck = UpdateCheck.Never)]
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
        /// Links AggregateSizeId to the Id of the aggregate size row; IsForeignKey marks this row
        /// as the child holding the key. The getter reads EntityRef.Entity, which can load the
        /// parent on first access and then counts as loaded for the key guard.
        /// </summary>
        [Association(Name = "RMCAggregateSize_RMCNewtonStrengthChart", Storage = "_RMCAggregateSize", ThisKey = "AggregateSizeId", OtherKey = "Id", IsForeignKey = true)]
        public RMCAggregateSize RMCAggregateSize
        {
            get
            {
                return this._RMCAggregateSize.Entity;
            }
            set
            {
                // The old parent is captured first so this row can later be taken out of that
                // parent's collection.
                RMCAggregateSize previousValue = this._RMCAggregateSize.Entity;
                // The body runs on a real change, and also when nothing has been loaded or
                // assigned yet, so even assigning null to a fresh instance marks the relation as
                // assigned and clears the key.
                if (((previousValue != value) || (this._RMCAggregateSize.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    // The old link is detached before the new one is attached, so this row never
                    // ends up in both parents' collections.
                    if ((previousValue != null))
                    {
                        // The reference is cleared before the old parent's collection is told to
                        // drop this row, so during that Remove call the row no longer points at
                        // the old parent.
                        this._RMCAggregateSize.Entity = null;
                        previousValue.RMCNewtonStrengthCharts.Remove(this);
                    }
                    // The new entity is stored before the collection Add and the key write, so the
                    // reference already points at the new parent while those steps run.
                    this._RMCAggregateSize.Entity = value;
                    if ((value != null))
                    {
                        value.RMCNewtonStrengthCharts.Add(this);
                        // Writing the field directly avoids the AggregateSizeId setter, which
                        // would throw now that the reference is assigned; for example, assigning a
                        // size whose Id is 4 leaves AggregateSizeId at 4.
                        this._AggregateSizeId = value.Id;
                    }
                    else
                    {
                        // Assigning null clears both the reference and the key, so the column is
                        // saved as NULL.
                        this._AggregateSizeId = default(System.Nullable<int>);
                    }
                    // Only the association name is announced; no separate change event is raised
                    // for AggregateSizeId even though its value changed.
                    this.SendPropertyChanged("RMCAggregateSize");
                }
            }
        }

        /// <summary>
        /// Same detach, attach and key-sync steps, keeping AggregateTypeId in step with the
        /// assigned aggregate type.
        /// </summary>
        [Association(Name = "RMCAggregateType_RMCNewtonStrengthChart", Storage = "_RMCAggregateType", ThisKey = "AggregateTypeId", OtherKey = "Id", IsForeignKey = true)]
        public RMCAggregateType RMCAggregateType
        {
            get
            {
                return this._RMCAggregateType.Entity;
            }
            set
            {
                RMCAggregateType previousValue = this._RMCAggregateType.Entity;
                if (((previousValue != value) || (this._RMCAggregateType.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._RMCAggregateType.Entity = null;
                        previousValue.RMCNewtonStrengthCharts.Remove(this);
                    }
                    this._RMCAggregateType.Entity = value;
                    if ((value != null))
                    {
                        value.RMCNewtonStrengthCharts.Add(this);
                        this._AggregateTypeId = value.Id;
                    }
                    else
                    {
                        this._AggregateTypeId = default(System.Nullable<int>);
                    }
                    this.SendPropertyChanged("RMCAggregateType");
                }
            }
        }

        /// <summary>
        /// Same pattern for cement type: assigning an entity copies its Id into CementTypeId, and
        /// null clears it.
        /// </summary>
        [Association(Name = "RMCCementType_RMCNewtonStrengthChart", Storage = "_RMCCementType", ThisKey = "CementTypeId", OtherKey = "Id", IsForeignKey = true)]
        public RMCCementType RMCCementType
        {
            get
            {
                return this._RMCCementType.Entity;
            }
            set
            {
                RMCCementType previousValue = this._RMCCementType.Entity;
                if (((previousValue != value) || (this._RMCCementType.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._RMCCementType.Entity = null;
                        previousValue.RMCNewtonStrengthCharts.Remove(this);
                    }
                    this._RMCCementType.Entity = value;
                    if ((value != null))
                    {
                        value.RMCNewtonStrengthCharts.Add(this);
                        this._CementTypeId = value.Id;
                    }
                    else
                    {
                        this._CementTypeId = default(System.Nullable<int>);
                    }
                    this.SendPropertyChanged("RMCCementType");
                }
            }
        }

        /// <summary>
        /// Same pattern for class: ClassId follows the assigned entity, and this row moves between
        /// the class entities' collections.
        /// </summary>
        [Association(Name = "RMCClass_RMCNewtonStrengthChart", Storage = "_RMCClass", ThisKey = "ClassId", OtherKey = "Id", IsForeignKey = true)]
        public RMCClass RMCClass
        {
            get
            {
                return this._RMCClass.Entity;
            }
            set
            {
                RMCClass previousValue = this._RMCClass.Entity;
                if (((previousValue != value) || (this._RMCClass.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._RMCClass.Entity = null;
                        previousValue.RMCNewtonStrengthCharts.Remove(this);
                    }
                    this._RMCClass.Entity = value;
                    if ((value != null))
                    {
                        value.RMCNewtonStrengthCharts.Add(this);
                        this._ClassId = value.Id;
                    }
                    else
                    {
                        this._ClassId = default(System.Nullable<int>);
                    }
                    this.SendPropertyChanged("RMCClass");
                }
            }
        }

        /// <summary>
        /// Same pattern for mix type, with MixTypeId kept equal to the assigned entity's Id or
        /// null.
        /// </summary>
        [Association(Name = "RMCMixType_RMCNewtonStrengthChart", Storage = "_RMCMixType", ThisKey = "MixTypeId", OtherKey = "Id", IsForeignKey = true)]
        public RMCMixType RMCMixType
        {
            get
            {
                return this._RMCMixType.Entity;
            }
            set
            {
                RMCMixType previousValue = this._RMCMixType.Entity;
                if (((previousValue != value) || (this._RMCMixType.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._RMCMixType.Entity = null;
                        previousValue.RMCNewtonStrengthCharts.Remove(this);
                    }
                    this._RMCMixType.Entity = value;
                    if ((value != null))
                    {
                        value.RMCNewtonStrengthCharts.Add(this);
                        this._MixTypeId = value.Id;
                    }
                    else
                    {
                        this._MixTypeId = default(System.Nullable<int>);
                    }
                    this.SendPropertyChanged("RMCMixType");
                }
            }
        }

        /// <summary>
        /// Same pattern for slump; after this property is read or assigned, SlumpId can only change
        /// through it.
        /// </summary>
        [Association(Name = "RMCSlump_RMCNewtonStrengthChart", Storage = "_RMCSlump", ThisKey = "SlumpId", OtherKey = "Id", IsForeignKey = true)]
        public RMCSlump RMCSlump
        {
            get
            {
                return this._RMCSlump.Entity;
            }
            set
            {
                RMCSlump previousValue = this._RMCSlump.Entity;
                if (((previousValue != value) || (this._RMCSlump.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._RMCSlump.Entity = null;
                        previousValue.RMCNewtonStrengthCharts.Remove(this);
                    }
                    this._RMCSlump.Entity = value;
                    if ((value != null))
                    {
                        value.RMCNewtonStrengthCharts.Add(this);
                        this._SlumpId = value.Id;
                    }
                    else
                    {
                        this._SlumpId = default(System.Nullable<int>);
                    }
                    this.SendPropertyChanged("RMCSlump");
                }
            }
        }

        /// <summary>
        /// Same pattern for outlet, syncing OutletId and the outlet's RMCNewtonStrengthCharts
        /// collection.
        /// </summary>
        [Association(Name = "Outlet_RMCNewtonStrengthChart", Storage = "_Outlet", ThisKey = "OutletId", OtherKey = "Id", IsForeignKey = true)]
        public Outlet Outlet
        {
            get
            {
                return this._Outlet.Entity;
            }
            set
            {
                Outlet previousValue = this._Outlet.Entity;
                if (((previousValue != value) || (this._Outlet.HasLoadedOrAssignedValue == false)))
                {
                    this.SendPropertyChanging();
                    if ((previousValue != null))
                    {
                        this._Outlet.Entity = null;
                        previousValue.RMCNewtonStrengthCharts.Remove(this);
                    }
                    this._Outlet.Entity = value;
                    if ((value != null))
                    {
                        value.RMCNewtonStrengthCharts.Add(this);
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

        /// <summary>
        /// Raised before any mapped property or association changes, letting a listener record the
        /// state that is about to be replaced.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends the one shared argument object with an empty property name, so a PropertyChanging
        /// handler cannot tell which property is about to change. Subclasses may override this
        /// hook.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                // Every property setter calls this before writing its field, so handlers always
                // run while the old value is still stored.
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Called only after the field is written, with the property's own name, so handlers can
        /// read the new value; a new args object is created on each call.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// One static instance is reused for every PropertyChanging event on every row, which
        /// avoids an allocation per change; the static initializer runs before any instance is
        /// constructed.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);


    }
}
