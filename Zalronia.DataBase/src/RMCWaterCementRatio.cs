/*
 * Maps dbo.RMCWaterCementRatio rows for LINQ to SQL, holding a water-cement ratio together with
 * the ids it is recorded against. Three of those ids, OutletId, MixTypeId and CementTypeId, are
 * paired with EntityRef fields, so the row can also hold the related Outlet, RMCMixType and
 * RMCCementType objects. The id setters refuse to change once the matching reference is loaded or
 * assigned. The object setters instead rewrite the id themselves and add or remove this row in the
 * related object's RMCWaterCementRatios collection. The other ids, SlumpId, AggregateSizeId and
 * AggregateTypeId, are plain columns with no such check. Every setter raises PropertyChanging and
 * PropertyChanged only when the value actually changes.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCWaterCementRatio")]
	public partial class RMCWaterCementRatio : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// A shared argument object with an empty name is used for all changing notifications, so
		/// none of them says which property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// This field's HasLoadedOrAssignedValue flag decides whether OutletId may still be written
		/// directly.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _MixTypeId;
		
		private EntityRef<RMCMixType> _RMCMixType;
		
		private System.Nullable<int> _CementTypeId;
		
		private EntityRef<RMCCementType> _RMCCementType;
		
		private bool _Deleted;
		
		private System.Nullable<int> _MinimumCemContent;
		
		private System.Nullable<int> _AggregateSizeId;
		
		private System.Nullable<int> _AggregateTypeId;
		
		private System.Nullable<int> _SlumpId;
		
		private System.Nullable<decimal> _WaterCementRatio;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		public RMCWaterCementRatio()
		{
			// default(EntityRef<T>) holds nothing loaded or assigned, so all three id setters
			// start out writable on a new object.
			this._Outlet = default(EntityRef<Outlet>);
			this._RMCMixType = default(EntityRef<RMCMixType>);
			this._RMCCementType = default(EntityRef<RMCCementType>);
		}
		
		/// <summary>
		/// The database generates this key and AutoSync.OnInsert reads it back after insert. A new
		/// object holds 0 until it is submitted.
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
				// If the value is unchanged, the setter skips the reference check entirely, so
				// re-assigning the same OutletId never throws.
				if ((this._OutletId != value))
				{
					// Once the Outlet reference is loaded or assigned, changing only the id would
					// leave the id and the object disagreeing. The setter therefore throws
					// ForeignKeyReferenceAlreadyHasValueException; change Outlet instead.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MixTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> MixTypeId
		{
			get
			{
				return this._MixTypeId;
			}
			set
			{
				// Same guard as OutletId, tied to the RMCMixType reference.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CementTypeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CementTypeId
		{
			get
			{
				return this._CementTypeId;
			}
			set
			{
				// Same guard as OutletId, tied to the RMCCementType reference.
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
		
		/// <summary>
		/// ThisKey OutletId matches the Outlet's Id. The getter reads through the EntityRef, which
		/// can load the related object on first access when deferred loading is available.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_RMCWaterCementRatio", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The body runs when the object differs, or when nothing has been loaded or
				// assigned yet. That second case lets a first assignment of null still mark the
				// reference as assigned and clear OutletId.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old Outlet's collection drops this
						// row. If that removal calls back into this setter with null,
						// previousValue is then null too, the comparison finds nothing to change,
						// and the call returns.
						this._Outlet.Entity = null;
						previousValue.RMCWaterCementRatios.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// The new Outlet's collection gains this row. _OutletId is then written
						// directly from value.Id as it stands now, which bypasses the guard above
						// and raises no OutletId events.
						value.RMCWaterCementRatios.Add(this);
						this._OutletId = value.Id;
					}
					else
					{
						// Setting Outlet to null also sets OutletId to null.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Same steps as the Outlet setter, keeping MixTypeId and the RMCMixType object in step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCMixType_RMCWaterCementRatio", Storage="_RMCMixType", ThisKey="MixTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCWaterCementRatios.Remove(this);
					}
					this._RMCMixType.Entity = value;
					if ((value != null))
					{
						value.RMCWaterCementRatios.Add(this);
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
		/// Same steps as the Outlet setter, keeping CementTypeId and the RMCCementType object in
		/// step.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCCementType_RMCWaterCementRatio", Storage="_RMCCementType", ThisKey="CementTypeId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.RMCWaterCementRatios.Remove(this);
					}
					this._RMCCementType.Entity = value;
					if ((value != null))
					{
						value.RMCWaterCementRatios.Add(this);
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
		/// Deleted is a non-null bit, so a new object starts as false.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MinimumCemContent", DbType="Int", UpdateCheck=UpdateCheck.Never)]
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
		/// AggregateSizeId has no EntityRef in this class, so it can be written at any time and
		/// nothing here checks it against another row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AggregateSizeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> AggregateSizeId
		{
			get
			{
				return this._AggregateSizeId;
			}
			set
			{
				if ((this._AggregateSizeId != value))
				{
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
					this.SendPropertyChanging();
					this._AggregateTypeId = value;
					this.SendPropertyChanged("AggregateTypeId");
				}
			}
		}
		
		/// <summary>
		/// SlumpId is also a plain column with no reference and no guard. Nothing on this side ties
		/// it to an RMCSlump row.
		/// </summary>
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
					this.SendPropertyChanging();
					this._SlumpId = value;
					this.SendPropertyChanged("SlumpId");
				}
			}
		}
		
		/// <summary>
		/// Stored as Decimal(18,2), so 0.45 is kept exactly, while a value such as 0.455 cannot be
		/// stored with all its digits.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WaterCementRatio", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WaterCementRatio
		{
			get
			{
				return this._WaterCementRatio;
			}
			set
			{
				if ((this._WaterCementRatio != value))
				{
					this.SendPropertyChanging();
					this._WaterCementRatio = value;
					this.SendPropertyChanged("WaterCementRatio");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModifiedBy", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The association setters call this before clearing or setting any field, just as the
		/// column setters do, so listeners see the old state first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A fresh argument per call carries the name supplied by the setter, such as "Outlet" or
		/// "OutletId".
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
