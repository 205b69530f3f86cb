/*
 * Maps dbo.PriceBandingLog rows, each carrying a quantity, an account price, a cash price and
 * optional links to a PriceBanding and a TransactionItem. The two reference setters store the
 * object and copy its Id into the key field. They do not add or remove this log in any collection
 * on the other side, so the links are navigable from the log only. The key setters refuse direct
 * changes once the matching reference is loaded or assigned. The remaining columns are
 * change-notifying fields.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.PriceBandingLog")]
	public partial class PriceBandingLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared empty-name args reused for every PropertyChanging raise.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// BigInt identity key, assigned by the database and copied back on insert.
		/// </summary>
		private long _Id;
		
		/// <summary>
		/// An int key, because PriceBanding.Id is int, whereas TransactionItemId below is long.
		/// </summary>
		private System.Nullable<int> _PriceBandingId;
		
		/// <summary>
		/// The two EntityRef fields start empty and are filled by lazy loading or by the reference
		/// setters.
		/// </summary>
		private EntityRef<PriceBanding> _PriceBanding;
		
		private System.Nullable<long> _TransactionItemId;
		
		private EntityRef<TransactionItem> _TransactionItem;
		
		private System.Nullable<decimal> _Quantity;
		
		private System.Nullable<decimal> _AccountPrice;
		
		private System.Nullable<decimal> _CashPrice;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		public PriceBandingLog()
		{
			this._PriceBanding = default(EntityRef<PriceBanding>);
			this._TransactionItem = default(EntityRef<TransactionItem>);
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public long Id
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PriceBandingId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> PriceBandingId
		{
			get
			{
				return this._PriceBandingId;
			}
			set
			{
				if ((this._PriceBandingId != value))
				{
					// Throws ForeignKeyReferenceAlreadyHasValueException once the PriceBanding
					// object is present; change the link through the PriceBanding property
					// instead.
					if (this._PriceBanding.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PriceBandingId = value;
					this.SendPropertyChanged("PriceBandingId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TransactionItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> TransactionItemId
		{
			get
			{
				return this._TransactionItemId;
			}
			set
			{
				if ((this._TransactionItemId != value))
				{
					// Same guard for the TransactionItem link.
					if (this._TransactionItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TransactionItemId = value;
					this.SendPropertyChanged("TransactionItemId");
				}
			}
		}
		
		/// <summary>
		/// Quantity and both prices are stored on this row itself; they are not read through the
		/// linked PriceBanding, so later edits to that banding leave them unchanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Quantity", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> Quantity
		{
			get
			{
				return this._Quantity;
			}
			set
			{
				if ((this._Quantity != value))
				{
					this.SendPropertyChanging();
					this._Quantity = value;
					this.SendPropertyChanged("Quantity");
				}
			}
		}
		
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
		
		/// <summary>
		/// The setter acts only when the object differs. Unlike the setters in PriceBanding,
		/// assigning null to a never-loaded reference does nothing and leaves the key as it was.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PriceBanding_PriceBandingLog", Storage="_PriceBanding", ThisKey="PriceBandingId", OtherKey="Id", IsForeignKey=true)]
		public PriceBanding PriceBanding
		{
			get
			{
				return this._PriceBanding.Entity;
			}
			set
			{
				if ((this._PriceBanding.Entity != value))
				{
					this.SendPropertyChanging();
					// Only this side is updated; no PriceBanding collection is touched, so a
					// loaded PriceBanding does not list this log.
					this._PriceBanding.Entity = value;
					if ((value != null))
					{
						// Example: assigning a PriceBanding with Id 5 sets _PriceBandingId to 5
						// directly, bypassing the key setter's guard.
						this._PriceBandingId = value.Id;
					}
					else
					{
						this._PriceBandingId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("PriceBanding");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TransactionItem_PriceBandingLog", Storage="_TransactionItem", ThisKey="TransactionItemId", OtherKey="Id", IsForeignKey=true)]
		public TransactionItem TransactionItem
		{
			get
			{
				return this._TransactionItem.Entity;
			}
			set
			{
				// Same one-sided pattern for TransactionItem: the object and key are set together,
				// and no collection on the TransactionItem is changed.
				if ((this._TransactionItem.Entity != value))
				{
					this.SendPropertyChanging();
					this._TransactionItem.Entity = value;
					if ((value != null))
					{
						this._TransactionItemId = value.Id;
					}
					else
					{
						// Cleared to null through the field, because the TransactionItemId setter
						// would throw now that the reference is assigned.
						this._TransactionItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("TransactionItem");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Runs before every change, including those made by the reference setters, so a tracking
		/// context can capture the original values.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Reports the name of the property that was just written; for reference changes this is
		/// the reference name, not the key name.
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
