/*
 * Maps dbo.PriceBanding rows, each holding an account price, a cash price and a quantity range,
 * with optional links to a MaterialOrderItem, a Price and a TradeContractItem. Each link pairs a
 * nullable key field with an EntityRef. Each reference setter removes this banding from the old
 * parent's PriceBandings, adds it to the new parent's and copies the parent's Id into the key.
 * Each key setter refuses changes once the reference is loaded or assigned. All other members are
 * change-notifying columns. Created and CreatedBy differ from the rest because they keep the
 * default update check.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceBanding")]
	public partial class PriceBanding : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		/// <summary>
		/// Key for the MaterialOrderItem link; it is long because that parent's Id column is
		/// BigInt.
		/// </summary>
		private System.Nullable<long> _MaterialOrderItemId;
		
		/// <summary>
		/// The three EntityRef fields start empty and load on demand; their
		/// HasLoadedOrAssignedValue guards the matching key setters.
		/// </summary>
		private EntityRef<MaterialOrderItem> _MaterialOrderItem;
		
		/// <summary>
		/// Key for the Price link, which is null when the banding is not tied to a Price.
		/// </summary>
		private System.Nullable<int> _PriceId;
		
		private EntityRef<Price> _Price;
		
		private System.Nullable<decimal> _AccountPrice;
		
		private System.Nullable<decimal> _CashPrice;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		/// <summary>
		/// Key for the TradeContractItem link; a banding may carry any mix of the three parent
		/// keys, as none is required.
		/// </summary>
		private System.Nullable<int> _TradeContractItemId;
		
		private EntityRef<TradeContractItem> _TradeContractItem;
		
		private System.Nullable<int> _BandingPeriodId;
		
		private System.Nullable<decimal> _FromQuantity;
		
		private System.Nullable<decimal> _ToQuantity;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private System.Nullable<System.Guid> _TempKey;
		
		/// <summary>
		/// Each reference is reset to default so that none counts as loaded or assigned, which
		/// leaves all three key setters open until a parent is fetched or set.
		/// </summary>
		public PriceBanding()
		{
			this._MaterialOrderItem = default(EntityRef<MaterialOrderItem>);
			this._Price = default(EntityRef<Price>);
			this._TradeContractItem = default(EntityRef<TradeContractItem>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MaterialOrderItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> MaterialOrderItemId
		{
			get
			{
				return this._MaterialOrderItemId;
			}
			set
			{
				if ((this._MaterialOrderItemId != value))
				{
					// Throws ForeignKeyReferenceAlreadyHasValueException once the
					// MaterialOrderItem object is present; to move the banding, assign
					// MaterialOrderItem instead.
					if (this._MaterialOrderItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._MaterialOrderItemId = value;
					this.SendPropertyChanged("MaterialOrderItemId");
				}
			}
		}
		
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="MaterialOrderItem_PriceBanding", Storage="_MaterialOrderItem", ThisKey="MaterialOrderItemId", OtherKey="Id", IsForeignKey=true)]
		public MaterialOrderItem MaterialOrderItem
		{
			get
			{
				return this._MaterialOrderItem.Entity;
			}
			set
			{
				// Example: a banding under item 10 is assigned item 12. It leaves item 10's
				// PriceBandings, joins item 12's, and _MaterialOrderItemId becomes 12, with one
				// changing and one changed event.
				MaterialOrderItem previousValue = this._MaterialOrderItem.Entity;
				// The HasLoadedOrAssignedValue test lets an assignment of null on a never-loaded
				// reference still run, clearing the key and marking the reference assigned.
				if (((previousValue != value) 
							|| (this._MaterialOrderItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before the old collection's Remove so that any
						// detach handling sees this banding as already unlinked.
						this._MaterialOrderItem.Entity = null;
						previousValue.PriceBandings.Remove(this);
					}
					this._MaterialOrderItem.Entity = value;
					if ((value != null))
					{
						value.PriceBandings.Add(this);
						// The key takes the parent's current Id; for a parent not yet inserted
						// that is its unsaved value until the context fixes it up.
						this._MaterialOrderItemId = value.Id;
					}
					else
					{
						// Sets the backing field rather than MaterialOrderItemId, whose guard
						// would throw now that the reference is assigned.
						this._MaterialOrderItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("MaterialOrderItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Price_PriceBanding", Storage="_Price", ThisKey="PriceId", OtherKey="Id", IsForeignKey=true)]
		public Price Price
		{
			get
			{
				return this._Price.Entity;
			}
			set
			{
				Price previousValue = this._Price.Entity;
				// The same move-between-parents sequence as MaterialOrderItem, applied to the
				// Price link and the Price's PriceBandings.
				if (((previousValue != value) 
							|| (this._Price.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Price.Entity = null;
						previousValue.PriceBandings.Remove(this);
					}
					this._Price.Entity = value;
					if ((value != null))
					{
						value.PriceBandings.Add(this);
						// Both the Price key and its column are int, so the parent's Id copies
						// over with no conversion.
						this._PriceId = value.Id;
					}
					else
					{
						this._PriceId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Price");
				}
			}
		}
		
		/// <summary>
		/// AccountPrice and CashPrice are separate nullable prices kept to two decimal places;
		/// nothing here derives one from the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccountPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> AccountPrice
		{
			get
			{
				return this._AccountPrice;
			}
			set
			{
				if ((this._AccountPrice != value))
				{
					this.SendPropertyChanging();
					this._AccountPrice = value;
					this.SendPropertyChanged("AccountPrice");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashPrice", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> CashPrice
		{
			get
			{
				return this._CashPrice;
			}
			set
			{
				if ((this._CashPrice != value))
				{
					this.SendPropertyChanging();
					this._CashPrice = value;
					this.SendPropertyChanged("CashPrice");
				}
			}
		}
		
		/// <summary>
		/// Deleted only flags the row; no parent collection is updated when it changes.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractItemId
		{
			get
			{
				return this._TradeContractItemId;
			}
			set
			{
				if ((this._TradeContractItemId != value))
				{
					// Same guard as the other keys: once TradeContractItem is loaded or assigned,
					// the key can only change through that reference.
					if (this._TradeContractItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractItemId = value;
					this.SendPropertyChanged("TradeContractItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_PriceBanding", Storage="_TradeContractItem", ThisKey="TradeContractItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem
		{
			get
			{
				return this._TradeContractItem.Entity;
			}
			set
			{
				TradeContractItem previousValue = this._TradeContractItem.Entity;
				// The same pattern for the TradeContractItem link, keeping its PriceBandings
				// collection and _TradeContractItemId consistent.
				if (((previousValue != value) 
							|| (this._TradeContractItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContractItem.Entity = null;
						previousValue.PriceBandings.Remove(this);
					}
					this._TradeContractItem.Entity = value;
					if ((value != null))
					{
						value.PriceBandings.Add(this);
						this._TradeContractItemId = value.Id;
					}
					else
					{
						this._TradeContractItemId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TradeContractItem");
				}
			}
		}
		
		/// <summary>
		/// BandingPeriodId has no association here, so its setter has no loaded-reference guard and
		/// accepts any value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_BandingPeriodId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> BandingPeriodId
		{
			get
			{
				return this._BandingPeriodId;
			}
			set
			{
				if ((this._BandingPeriodId != value))
				{
					this.SendPropertyChanging();
					this._BandingPeriodId = value;
					this.SendPropertyChanged("BandingPeriodId");
				}
			}
		}
		
		/// <summary>
		/// FromQuantity and ToQuantity are stored independently; the setters do not compare them,
		/// so any pair, including null on either side, is accepted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FromQuantity", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> FromQuantity
		{
			get
			{
				return this._FromQuantity;
			}
			set
			{
				if ((this._FromQuantity != value))
				{
					this.SendPropertyChanging();
					this._FromQuantity = value;
					this.SendPropertyChanged("FromQuantity");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ToQuantity", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> ToQuantity
		{
			get
			{
				return this._ToQuantity;
			}
			set
			{
				if ((this._ToQuantity != value))
				{
					this.SendPropertyChanging();
					this._ToQuantity = value;
					this.SendPropertyChanged("ToQuantity");
				}
			}
		}
		
		/// <summary>
		/// Without UpdateCheck.Never this column keeps the default check, so when no version column
		/// exists its original value is compared in the WHERE clause on update; a concurrent change
		/// makes SubmitChanges raise a conflict.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Created", DbType="DateTime")]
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
		/// Declared as NVarChar(50) and also checked on update; the 50-character limit is enforced
		/// only by the database, not by this setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(50)")]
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
		/// TempKey is a nullable Guid column with no association; nothing here fills it in.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TempKey", DbType="UniqueIdentifier", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<System.Guid> TempKey
		{
			get
			{
				return this._TempKey;
			}
			set
			{
				if ((this._TempKey != value))
				{
					this.SendPropertyChanging();
					this._TempKey = value;
					this.SendPropertyChanged("TempKey");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised before every write, including key writes made inside the reference setters, so
		/// the DataContext snapshots original values first.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
