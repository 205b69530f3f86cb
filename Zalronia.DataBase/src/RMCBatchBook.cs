/*
 * Maps one row of the dbo.RMCBatchBook table to an object that LINQ to SQL can query, track and
 * save. It has scalar column properties and eight foreign-key associations, each stored in an
 * EntityRef. Every setter does nothing when the new value equals the stored one. Otherwise it
 * raises PropertyChanging before the write and PropertyChanged after it, so a subscribed
 * DataContext can record the original state and then see the change. The association setters keep
 * three things in step: the EntityRef, the matching nullable id field, and the parent's
 * RMCBatchBooks collection.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ComponentModel;

namespace Zalronia.DataBase
{
	/// <summary>
	/// The TableAttribute binds the class to dbo.RMCBatchBook. Each mapped property names its
	/// backing field through Storage, so LINQ to SQL fills the fields directly when materializing
	/// rows and raises no change events while doing so.
	/// </summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCBatchBook")]
	public class RMCBatchBook : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance, with an empty property name, is passed to every PropertyChanging
		/// notification. Listeners can tell that some property of this object is about to change,
		/// but not which one.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _Id;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private string _BatchBookReference;
		
		private string _FamilyCode;
		
		private string _Description;
		
		/// <summary>
		/// This id and the six similar ones below (type, cement type, slump, mix type, outlet,
		/// polynomial), plus NewtonStrengthId, are the raw foreign keys. Each is mirrored by an
		/// EntityRef field further down, and the association setters write these fields directly.
		/// </summary>
		private System.Nullable<int> _AggregateSizeId;
		
		private System.Nullable<int> _AggregateTypeId;
		
		private System.Nullable<int> _CementTypeId;
		
		private System.Nullable<int> _SlumpId;
		
		private System.Nullable<int> _MixTypeId;
		
		private System.Nullable<int> _OutletId;
		
		private System.Nullable<int> _PolynomialId;
		
		private System.Nullable<int> _CementPercent;
		
		private System.Nullable<int> _WaterCemementRation;
		
		private System.Nullable<decimal> _LatestProductionCost;
		
		private System.Nullable<decimal> _LatestCementCost;
		
		private System.Nullable<decimal> _LatestCostPrice;
		
		private System.Nullable<decimal> _LatestSellPrice;
		
		private string _BatchBookString;
		
		private string _SystemId;
		
		private System.Nullable<int> _NewtonStrengthId;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Holds the RMCAggregateSize parent for AggregateSizeId. Whether it has been loaded or
		/// assigned decides if the raw id may still be set.
		/// </summary>
		private EntityRef<RMCAggregateSize> _RMCAggregateSize;
		
		private EntityRef<RMCAggregateType> _RMCAggregateType;
		
		private EntityRef<RMCCementType> _RMCCementType;
		
		private EntityRef<RMCMixType> _RMCMixType;
		
		private EntityRef<RMCPolynomial> _RMCPolynomial;
		
		private EntityRef<RMCSlump> _RMCSlump;
		
		private EntityRef<RMCNewtonStrength> _RMCNewtonStrength;

		private EntityRef<Outlet> _Outlet;

		public RMCBatchBook()
		{
			// A default EntityRef is neither loaded nor assigned. On a fresh object,
			// HasLoadedOrAssignedValue is false for all eight references, so the id properties can
			// be set freely until a reference is assigned.
			this._RMCAggregateSize = default(EntityRef<RMCAggregateSize>);
			this._RMCAggregateType = default(EntityRef<RMCAggregateType>);
			this._RMCCementType = default(EntityRef<RMCCementType>);
			this._RMCMixType = default(EntityRef<RMCMixType>);
			this._RMCPolynomial = default(EntityRef<RMCPolynomial>);
			this._RMCSlump = default(EntityRef<RMCSlump>);
			this._RMCNewtonStrength = default(EntityRef<RMCNewtonStrength>);
			this._Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// The database generates the identity value. AutoSync.OnInsert reads it back into _Id
		/// after an insert, so a new object holds 0 until SubmitChanges inserts it.
		/// UpdateCheck.Never, used on every column here, keeps the column out of the conflict check
		/// in UPDATE statements.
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
				// An equal value returns without events, so assigning the current Id again leaves
				// the object unmarked as changed.
				if ((this._Id != value))
				{
					// PropertyChanging must come before the field write. A change tracker
					// listening to it can then copy the values as they were before this change.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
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
				// Comparison on Nullable<DateTime> is lifted: null against null counts as equal
				// and raises nothing, while null against a date counts as different.
				if ((this._Created != value))
				{
					this.SendPropertyChanging();
					this._Created = value;
					this.SendPropertyChanged("Created");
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
				// String != compares contents, not references, so an equal string from another
				// source does not trigger events. A change from null to an empty string does.
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		/// <summary>
		/// The mapped length is 500 characters. The setter does not check the length, so a longer
		/// value is only rejected by the database on submit.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchBookReference", DbType="NVarChar(500)", UpdateCheck=UpdateCheck.Never)]
		public string BatchBookReference
		{
			get
			{
				return this._BatchBookReference;
			}
			set
			{
				if ((this._BatchBookReference != value))
				{
					this.SendPropertyChanging();
					this._BatchBookReference = value;
					this.SendPropertyChanged("BatchBookReference");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FamilyCode", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AggregateSizeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AggregateSizeId
		{
			get
			{
				return this._AggregateSizeId;
			}
			set
			{
				// The guard runs only for a real change, so setting the same id stays allowed even
				// after the reference is loaded.
				if ((this._AggregateSizeId != value))
				{
					// Once RMCAggregateSize has been loaded or assigned, the raw id is locked, so
					// the two cannot disagree. For example, a book whose RMCAggregateSize was read
					// from the database throws ForeignKeyReferenceAlreadyHasValueException when
					// AggregateSizeId is set to 5. Assign the RMCAggregateSize property instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AggregateTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// Same lock as AggregateSizeId, tied to _RMCAggregateType.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CementTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// Same lock, tied to _RMCCementType. Change the cement type through the
					// RMCCementType property once it is loaded.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SlumpId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MixTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
					// Same lock, tied to _Outlet.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PolynomialId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PolynomialId
		{
			get
			{
				return this._PolynomialId;
			}
			set
			{
				if ((this._PolynomialId != value))
				{
					if (this._RMCPolynomial.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PolynomialId = value;
					this.SendPropertyChanged("PolynomialId");
				}
			}
		}
		
		/// <summary>
		/// A plain integer column with no association. Only whole numbers are stored, and nothing
		/// here limits the range.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CementPercent", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CementPercent
		{
			get
			{
				return this._CementPercent;
			}
			set
			{
				if ((this._CementPercent != value))
				{
					this.SendPropertyChanging();
					this._CementPercent = value;
					this.SendPropertyChanged("CementPercent");
				}
			}
		}
		
		/// <summary>
		/// Mapped as Int, so this value holds whole numbers only. It has no association and no
		/// range check.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaterCemementRation", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> WaterCemementRation
		{
			get
			{
				return this._WaterCemementRation;
			}
			set
			{
				if ((this._WaterCemementRation != value))
				{
					this.SendPropertyChanging();
					this._WaterCemementRation = value;
					this.SendPropertyChanged("WaterCemementRation");
				}
			}
		}
		
		/// <summary>
		/// SQL Server Money keeps four decimal places. The decimal property can hold more precision
		/// than the column stores.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LatestProductionCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> LatestProductionCost
		{
			get
			{
				return this._LatestProductionCost;
			}
			set
			{
				if ((this._LatestProductionCost != value))
				{
					this.SendPropertyChanging();
					this._LatestProductionCost = value;
					this.SendPropertyChanged("LatestProductionCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LatestCementCost", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> LatestCementCost
		{
			get
			{
				return this._LatestCementCost;
			}
			set
			{
				if ((this._LatestCementCost != value))
				{
					this.SendPropertyChanging();
					this._LatestCementCost = value;
					this.SendPropertyChanged("LatestCementCost");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LatestCostPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> LatestCostPrice
		{
			get
			{
				return this._LatestCostPrice;
			}
			set
			{
				if ((this._LatestCostPrice != value))
				{
					this.SendPropertyChanging();
					this._LatestCostPrice = value;
					this.SendPropertyChanged("LatestCostPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LatestSellPrice", DbType="Money", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> LatestSellPrice
		{
			get
			{
				return this._LatestSellPrice;
			}
			set
			{
				if ((this._LatestSellPrice != value))
				{
					this.SendPropertyChanging();
					this._LatestSellPrice = value;
					this.SendPropertyChanged("LatestSellPrice");
				}
			}
		}
		
		/// <summary>
		/// Stored as NVarChar(MAX). The setter neither parses nor validates the text.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BatchBookString", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string BatchBookString
		{
			get
			{
				return this._BatchBookString;
			}
			set
			{
				if ((this._BatchBookString != value))
				{
					this.SendPropertyChanging();
					this._BatchBookString = value;
					this.SendPropertyChanged("BatchBookString");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SystemId", DbType="NVarChar(250)", UpdateCheck=UpdateCheck.Never)]
		public string SystemId
		{
			get
			{
				return this._SystemId;
			}
			set
			{
				if ((this._SystemId != value))
				{
					this.SendPropertyChanging();
					this._SystemId = value;
					this.SendPropertyChanged("SystemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NewtonStrengthId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> NewtonStrengthId
		{
			get
			{
				return this._NewtonStrengthId;
			}
			set
			{
				// Same lock as the other foreign keys, tied to _RMCNewtonStrength.
				if ((this._NewtonStrengthId != value))
				{
					if (this._RMCNewtonStrength.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._NewtonStrengthId = value;
					this.SendPropertyChanged("NewtonStrengthId");
				}
			}
		}
		
		/// <summary>
		/// The only non-nullable scalar besides Id. A new object starts as false, and the column
		/// rejects null.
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
		/// ThisKey and OtherKey pair this object's AggregateSizeId with the parent's Id.
		/// IsForeignKey marks this side as the one holding the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCAggregateSize_RMCBatchBook", Storage="_RMCAggregateSize", ThisKey="AggregateSizeId", OtherKey="Id", IsForeignKey=true)]
		public RMCAggregateSize RMCAggregateSize
		{
			get
			{
				return this._RMCAggregateSize.Entity;
			}
			set
			{
				RMCAggregateSize previousValue = this._RMCAggregateSize.Entity;
				// The second test lets the setter run even when the value is unchanged, provided
				// the reference was never loaded or assigned. For example, assigning null to an
				// untouched reference still marks it as assigned and clears _AggregateSizeId.
				if (((previousValue != value) 
							|| (this._RMCAggregateSize.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove. If Remove leads back into this
						// setter with null, it finds Entity already null and marked as assigned,
						// so the condition fails and nothing repeats.
						this._RMCAggregateSize.Entity = null;
						previousValue.RMCBatchBooks.Remove(this);
					}
					this._RMCAggregateSize.Entity = value;
					if ((value != null))
					{
						// The reference is set before Add, so a callback from the parent's
						// collection sees the new parent already in place and does not run the
						// body again.
						value.RMCBatchBooks.Add(this);
						// Writes the field, not the AggregateSizeId property. The property would
						// throw here because the reference now has a value, and no AggregateSizeId
						// event is raised. Example: moving from a size with Id 3 to one with Id 7
						// removes the book from size 3's RMCBatchBooks, adds it to size 7's, and
						// leaves _AggregateSizeId at 7.
						this._AggregateSizeId = value.Id;
					}
					else
					{
						// Clearing the parent also clears the key, so the row is saved with a null
						// AggregateSizeId.
						this._AggregateSizeId = default(Nullable<int>);
					}
					// The changed event names the association, not AggregateSizeId, even though
					// both values moved.
					this.SendPropertyChanged("RMCAggregateSize");
				}
			}
		}
		
		/// <summary>
		/// Same steps as RMCAggregateSize: detach from the old parent's RMCBatchBooks, attach to
		/// the new one, and copy its Id into _AggregateTypeId, or null when the value is null.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCAggregateType_RMCBatchBook", Storage="_RMCAggregateType", ThisKey="AggregateTypeId", OtherKey="Id", IsForeignKey=true)]
		public RMCAggregateType RMCAggregateType
		{
			get
			{
				return this._RMCAggregateType.Entity;
			}
			set
			{
				RMCAggregateType previousValue = this._RMCAggregateType.Entity;
				if (((previousValue != value) 
							|| (this._RMCAggregateType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCAggregateType.Entity = null;
						previousValue.RMCBatchBooks.Remove(this);
					}
					this._RMCAggregateType.Entity = value;
					if ((value != null))
					{
						value.RMCBatchBooks.Add(this);
						this._AggregateTypeId = value.Id;
					}
					else
					{
						this._AggregateTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCAggregateType");
				}
			}
		}
		
		/// <summary>
		/// Same steps, keeping _CementTypeId and the parent's RMCBatchBooks in step with the
		/// assigned RMCCementType.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCBatchBook", Storage="_RMCCementType", ThisKey="CementTypeId", OtherKey="Id", IsForeignKey=true)]
		public RMCCementType RMCCementType
		{
			get
			{
				return this._RMCCementType.Entity;
			}
			set
			{
				RMCCementType previousValue = this._RMCCementType.Entity;
				if (((previousValue != value) 
							|| (this._RMCCementType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCCementType.Entity = null;
						previousValue.RMCBatchBooks.Remove(this);
					}
					this._RMCCementType.Entity = value;
					if ((value != null))
					{
						value.RMCBatchBooks.Add(this);
						this._CementTypeId = value.Id;
					}
					else
					{
						this._CementTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCCementType");
				}
			}
		}
		
		/// <summary>
		/// Same steps, for MixTypeId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCMixType_RMCBatchBook", Storage="_RMCMixType", ThisKey="MixTypeId", OtherKey="Id", IsForeignKey=true)]
		public RMCMixType RMCMixType
		{
			get
			{
				return this._RMCMixType.Entity;
			}
			set
			{
				RMCMixType previousValue = this._RMCMixType.Entity;
				if (((previousValue != value) 
							|| (this._RMCMixType.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCMixType.Entity = null;
						previousValue.RMCBatchBooks.Remove(this);
					}
					this._RMCMixType.Entity = value;
					if ((value != null))
					{
						value.RMCBatchBooks.Add(this);
						this._MixTypeId = value.Id;
					}
					else
					{
						this._MixTypeId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCMixType");
				}
			}
		}
		
		/// <summary>
		/// Same steps, for PolynomialId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCPolynomial_RMCBatchBook", Storage="_RMCPolynomial", ThisKey="PolynomialId", OtherKey="Id", IsForeignKey=true)]
		public RMCPolynomial RMCPolynomial
		{
			get
			{
				return this._RMCPolynomial.Entity;
			}
			set
			{
				RMCPolynomial previousValue = this._RMCPolynomial.Entity;
				if (((previousValue != value) 
							|| (this._RMCPolynomial.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCPolynomial.Entity = null;
						previousValue.RMCBatchBooks.Remove(this);
					}
					this._RMCPolynomial.Entity = value;
					if ((value != null))
					{
						value.RMCBatchBooks.Add(this);
						this._PolynomialId = value.Id;
					}
					else
					{
						this._PolynomialId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCPolynomial");
				}
			}
		}
		
		/// <summary>
		/// Same steps, for SlumpId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCSlump_RMCBatchBook", Storage="_RMCSlump", ThisKey="SlumpId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCBatchBooks.Remove(this);
					}
					this._RMCSlump.Entity = value;
					if ((value != null))
					{
						value.RMCBatchBooks.Add(this);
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
		/// Same steps, for NewtonStrengthId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCNewtonStrength_RMCBatchBook", Storage="_RMCNewtonStrength", ThisKey="NewtonStrengthId", OtherKey="Id", IsForeignKey=true)]
		public RMCNewtonStrength RMCNewtonStrength
		{
			get
			{
				return this._RMCNewtonStrength.Entity;
			}
			set
			{
				RMCNewtonStrength previousValue = this._RMCNewtonStrength.Entity;
				if (((previousValue != value) 
							|| (this._RMCNewtonStrength.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCNewtonStrength.Entity = null;
						previousValue.RMCBatchBooks.Remove(this);
					}
					this._RMCNewtonStrength.Entity = value;
					if ((value != null))
					{
						value.RMCBatchBooks.Add(this);
						this._NewtonStrengthId = value.Id;
					}
					else
					{
						this._NewtonStrengthId = default(Nullable<int>);
					}
					this.SendPropertyChanged("RMCNewtonStrength");
				}
			}
		}
		
		/// <summary>
		/// Same steps as the other associations. Here the property and type are named Outlet
		/// without a prefix, and the key is OutletId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCBatchBook", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCBatchBooks.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.RMCBatchBooks.Add(this);
						// The key comes from the Outlet's Id at the time of assignment. A parent
						// whose Id is not yet generated contributes whatever Id it holds now.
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
		/// Raised before each real change, with the shared empty-name args.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised after each real change, with the property name. For associations, the name is the
		/// association property's.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscriber, this does nothing. Otherwise it passes the shared static args
        /// instead of allocating new ones each time.
        /// </summary>
        protected virtual void SendPropertyChanging() 
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Allocates new event args for each call. Only PropertyChanged tells listeners which
		/// property changed.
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
