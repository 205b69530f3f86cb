/*
 * Maps rows of dbo.ActionEvent to a LINQ to SQL entity that can point to a UnitOfSale and a
 * TradeContractItem through nullable key columns. Each link is held twice, as a raw key and as an
 * EntityRef, and the setters keep the two in step: assigning an entity copies its Id into the key,
 * and assigning null clears the key. Once an EntityRef has a loaded or assigned value, the raw key
 * can no longer be set directly. The UnitOfSale link also updates UnitOfSale.ActionEvents, while
 * the TradeContractItem link updates only this side.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ActionEvent")]
	public partial class ActionEvent : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _UnitOfSaleId;
		
		/// <summary>
		/// Holds the related UnitOfSale, which loads on first read when the object came from a data
		/// context with deferred loading.
		/// </summary>
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private bool _Deleted;
		
		private System.DateTime _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _TradeContractItemId;
		
		private EntityRef<TradeContractItem> _TradeContractItem;
		
		private System.Nullable<int> _RoundId;
		
		public ActionEvent()
		{
			// Starting from default leaves both references with no loaded or assigned value, so
			// the key setters work until a reference is read or assigned.
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfSaleId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfSaleId
		{
			get
			{
				return this._UnitOfSaleId;
			}
			set
			{
				if ((this._UnitOfSaleId != value))
				{
					// Once the reference holds an entity, changing the key alone would make the
					// two disagree, so this throws; change the link through UnitOfSale instead.
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfSaleId = value;
					this.SendPropertyChanged("UnitOfSaleId");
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
		/// DateTime NOT NULL is not nullable here, so a new object holds DateTime.MinValue (year 1)
		/// until it is set; that is outside SQL Server's datetime range, so an insert without
		/// setting LastModified fails.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LastModified", DbType="DateTime NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.DateTime LastModified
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_ActionEvent", Storage="_UnitOfSale", ThisKey="UnitOfSaleId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				// The second test lets the setter run on a reference that was never loaded or
				// assigned, even when the old and new values are both null, so assigning null
				// still marks the reference as assigned and clears the key.
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removal from the old collection, so any
						// callback from that collection that sets this property to null finds
						// nothing left to change.
						this._UnitOfSale.Entity = null;
						previousValue.ActionEvents.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.ActionEvents.Add(this);
						// The key is copied at the moment of assignment; for a UnitOfSale not yet
						// inserted, its Id is still 0.
						this._UnitOfSaleId = value.Id;
					}
					else
					{
						this._UnitOfSaleId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_ActionEvent", Storage="_TradeContractItem", ThisKey="TradeContractItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem
		{
			get
			{
				return this._TradeContractItem.Entity;
			}
			set
			{
				// Only the entity is compared and no collection on TradeContractItem is updated;
				// unlike UnitOfSale, assigning null when the reference already holds null does
				// nothing.
				if ((this._TradeContractItem.Entity != value))
				{
					this.SendPropertyChanging();
					this._TradeContractItem.Entity = value;
					if ((value != null))
					{
						this._TradeContractItemId = value.Id;
					}
					else
					{
						this._TradeContractItemId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("TradeContractItem");
				}
			}
		}
		
		/// <summary>
		/// RoundId is a plain nullable column with no association, so it can be set at any time and
		/// loads nothing.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RoundId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RoundId
		{
			get
			{
				return this._RoundId;
			}
			set
			{
				if ((this._RoundId != value))
				{
					this.SendPropertyChanging();
					this._RoundId = value;
					this.SendPropertyChanged("RoundId");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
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
