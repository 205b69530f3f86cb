/*
 * Maps one row of dbo.WeighbridgeContract for LINQ to SQL. A row holds an optional Outlet link,
 * nullable account, currency and product ids, a price per tonne with its unit, supplied and total
 * weights, audit columns and a Deleted flag. Only OutletId has a navigation property; the other
 * ids are plain columns whose setters perform no checks. Each setter compares the new value with
 * the field, raises PropertyChanging, writes, then raises PropertyChanged, so a DataContext can
 * track edits. The Outlet setter also moves the contract between Outlet.WeighbridgeContracts
 * collections and keeps OutletId equal to the referenced Outlet's Id.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WeighbridgeContract")]
	public partial class WeighbridgeContract : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every PropertyChanging call on this type, which avoids an allocation per
		/// change. It does not identify which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Identity primary key. It holds 0 on a new object until an insert syncs back the
		/// generated value.
		/// </summary>
		private int _Id;
		
		/// <summary>
		/// Holds the Outlet key. Once _Outlet is loaded or assigned, this field changes only
		/// through the Outlet setter.
		/// </summary>
		private System.Nullable<int> _OutletId;
		
		/// <summary>
		/// Starts unloaded, which is why OutletId can be set freely on a new contract.
		/// </summary>
		private EntityRef<Outlet> _Outlet;
		
		/// <summary>
		/// _AccountId, _CurrencyId and _ProductId are bare ids with no EntityRef in this class.
		/// Nothing here checks them against loaded entities.
		/// </summary>
		private System.Nullable<int> _AccountId;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<int> _CurrencyId;
		
		/// <summary>
		/// Non-nullable because the column is Bit NOT NULL, so a new contract starts with Deleted
		/// false.
		/// </summary>
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Decimal(18,2) keeps two decimal places in the database, so a value such as 12.345 would
		/// not come back unchanged after a save and reload.
		/// </summary>
		private System.Nullable<decimal> _PricePerTonne;
		
		/// <summary>
		/// Stored as a plain nullable int. This class applies no range or meaning to it.
		/// </summary>
		private System.Nullable<int> _PricePerTonneUnit;
		
		private System.Nullable<int> _ProductId;
		
		/// <summary>
		/// _WeightSupplied and _WeightTotal are stored independently. Nothing in this class relates
		/// one to the other.
		/// </summary>
		private System.Nullable<decimal> _WeightSupplied;
		
		private System.Nullable<decimal> _WeightTotal;
		
		/// <summary>
		/// Leaves _Outlet unloaded so that HasLoadedOrAssignedValue is false until the row is
		/// loaded or Outlet is assigned.
		/// </summary>
		public WeighbridgeContract()
		{
			this._Outlet = default(EntityRef<Outlet>);
		}
		
		/// <summary>
		/// UpdateCheck.Never, here and on every column, keeps values out of the concurrency check,
		/// so updates match on Id alone.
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
				// No events fire when the new Id equals the current one.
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
					// Throws ForeignKeyReferenceAlreadyHasValueException if the Outlet reference
					// is already loaded or assigned. A different outlet must be set through Outlet
					// instead.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_WeighbridgeContract", Storage="_Outlet", ThisKey="OutletId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				// The body also runs when nothing is loaded or assigned yet, so assigning null to
				// a fresh contract still marks the reference assigned.
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing first means a call back into this setter from the old outlet's
						// collection finds nothing to change.
						this._Outlet.Entity = null;
						previousValue.WeighbridgeContracts.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						// Joins the new outlet's WeighbridgeContracts after the reference is set,
						// so a re-entrant call with the same outlet returns early.
						value.WeighbridgeContracts.Add(this);
						// Written to the field directly, bypassing the guarded OutletId setter.
						// Only an "Outlet" change is announced.
						this._OutletId = value.Id;
					}
					else
					{
						// Assigning null leaves OutletId null as well.
						this._OutletId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		/// <summary>
		/// Unguarded because this class has no Account reference, unlike
		/// WebPortalUserAccount.AccountId.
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
					this.SendPropertyChanging();
					this._AccountId = value;
					this.SendPropertyChanged("AccountId");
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
		
		/// <summary>
		/// Plain key with no navigation property, so the setter only compares and notifies.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CurrencyId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> CurrencyId
		{
			get
			{
				return this._CurrencyId;
			}
			set
			{
				if ((this._CurrencyId != value))
				{
					this.SendPropertyChanging();
					this._CurrencyId = value;
					this.SendPropertyChanged("CurrencyId");
				}
			}
		}
		
		/// <summary>
		/// Bit NOT NULL column. Every change passing the check toggles the flag.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerTonne", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> PricePerTonne
		{
			get
			{
				return this._PricePerTonne;
			}
			set
			{
				// Decimal comparison is by value, so replacing 5.0 with 5.00 counts as equal and
				// raises nothing.
				if ((this._PricePerTonne != value))
				{
					this.SendPropertyChanging();
					this._PricePerTonne = value;
					this.SendPropertyChanged("PricePerTonne");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PricePerTonneUnit", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PricePerTonneUnit
		{
			get
			{
				return this._PricePerTonneUnit;
			}
			set
			{
				// Nullable int comparison: changing from null to 0 counts as a change, because 0
				// is a value and null is not.
				if ((this._PricePerTonneUnit != value))
				{
					this.SendPropertyChanging();
					this._PricePerTonneUnit = value;
					this.SendPropertyChanged("PricePerTonneUnit");
				}
			}
		}
		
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
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeightSupplied", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WeightSupplied
		{
			get
			{
				return this._WeightSupplied;
			}
			set
			{
				if ((this._WeightSupplied != value))
				{
					this.SendPropertyChanging();
					this._WeightSupplied = value;
					this.SendPropertyChanged("WeightSupplied");
				}
			}
		}
		
		/// <summary>
		/// Total weight is stored as given; it is never computed from WeightSupplied here.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WeightTotal", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> WeightTotal
		{
			get
			{
				return this._WeightTotal;
			}
			set
			{
				if ((this._WeightTotal != value))
				{
					this.SendPropertyChanging();
					this._WeightTotal = value;
					this.SendPropertyChanged("WeightTotal");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called by every setter before its field is written. It raises nothing when no handler is
		/// attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write with the property's name, for example "PricePerTonne".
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
