/*
 * Maps one row of dbo.RMCPolynomialItem to a change-tracked LINQ to SQL entity holding four
 * nullable decimal coefficients K1 to K4, audit columns and two plain foreign-key integers. Each
 * column setter compares, raises PropertyChanging, stores, then raises PropertyChanged with the
 * property name, so a tracking DataContext learns of the edit before the field is overwritten. The
 * RMCOrderItemItem rows that refer to this item are exposed as an EntitySet, and its attach and
 * detach callbacks keep each child's back-reference pointing here or cleared. ProductId and
 * RMCPolynomialId carry only raw key values; nothing in this class loads or links the objects they
 * refer to.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCPolynomialItem")]
	public partial class RMCPolynomialItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared across all instances so no args object is allocated per change; the empty name
		/// tells listeners only that some property on the row is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<RMCOrderItemItem> _RMCOrderItemItems;
		
		private System.Nullable<decimal> _K1;
		
		private System.Nullable<decimal> _K2;
		
		private System.Nullable<decimal> _K3;
		
		private System.Nullable<decimal> _K4;
		
		private System.Nullable<System.DateTime> _Created;
		
		private string _CreatedBy;
		
		private bool _Deleted;
		
		private System.Nullable<System.DateTime> _LastModified;
		
		private string _LastModifiedBy;
		
		private System.Nullable<int> _ProductId;
		
		private System.Nullable<int> _RMCPolynomialId;
		
		public RMCPolynomialItem()
		{
			// These callbacks fire as order items are added to or removed from the set, keeping
			// each item's RMCPolynomialItem reference consistent with membership.
			this._RMCOrderItemItems = new EntitySet<RMCOrderItemItem>(new Action<RMCOrderItemItem>(this.attach_RMCOrderItemItems), new Action<RMCOrderItemItem>(this.detach_RMCOrderItemItems));
		}
		
		/// <summary>
		/// Filled in by the database identity column; AutoSync.OnInsert writes it back after the
		/// insert, so before saving it is 0 and after saving it holds the new key.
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
				// Equal values are ignored, so reassigning the current Id neither raises events
				// nor marks the row as changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Matches this Id against PolynomialItemId on the child table; the set holds every
		/// RMCOrderItemItem whose PolynomialItemId equals this Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCPolynomialItem_RMCOrderItemItem", Storage="_RMCOrderItemItems", ThisKey="Id", OtherKey="PolynomialItemId")]
		public EntitySet<RMCOrderItemItem> RMCOrderItemItems
		{
			get
			{
				return this._RMCOrderItemItems;
			}
			set
			{
				// Assign replaces the set's contents in place, so the detach callback runs for
				// removed items and the attach callback for added ones.
				this._RMCOrderItemItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Decimal(18,2) keeps two places after the point, so a value such as 1.239 is stored as
		/// 1.24 and an object reloaded after saving can differ from the one assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_K1", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> K1
		{
			get
			{
				return this._K1;
			}
			set
			{
				// Lifted comparison on nullable decimals: null to null raises nothing, null to 0
				// counts as a change, and 2.5 to 2.50 counts as equal because decimal equality
				// ignores trailing zeros.
				if ((this._K1 != value))
				{
					this.SendPropertyChanging();
					this._K1 = value;
					this.SendPropertyChanged("K1");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_K2", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> K2
		{
			get
			{
				return this._K2;
			}
			set
			{
				if ((this._K2 != value))
				{
					this.SendPropertyChanging();
					this._K2 = value;
					this.SendPropertyChanged("K2");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_K3", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> K3
		{
			get
			{
				return this._K3;
			}
			set
			{
				if ((this._K3 != value))
				{
					this.SendPropertyChanging();
					this._K3 = value;
					this.SendPropertyChanged("K3");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_K4", DbType="Decimal(18,2)", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<decimal> K4
		{
			get
			{
				return this._K4;
			}
			set
			{
				if ((this._K4 != value))
				{
					this.SendPropertyChanging();
					this._K4 = value;
					this.SendPropertyChanged("K4");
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
				// Only the flag changes; the row stays in the table and its order items keep their
				// link to it.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProductId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> ProductId
		{
			get
			{
				return this._ProductId;
			}
			set
			{
				// Only the key value is stored; no association attribute is declared for it here,
				// so changing it loads or links no product object.
				if ((this._ProductId != value))
				{
					this.SendPropertyChanging();
					this._ProductId = value;
					this.SendPropertyChanged("ProductId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RMCPolynomialId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RMCPolynomialId
		{
			get
			{
				return this._RMCPolynomialId;
			}
			set
			{
				// As with ProductId, this is a bare nullable key; setting it to an Id does not add
				// this item to any collection on an RMCPolynomial object.
				if ((this._RMCPolynomialId != value))
				{
					this.SendPropertyChanging();
					this._RMCPolynomialId = value;
					this.SendPropertyChanged("RMCPolynomialId");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// With nobody subscribed the notification is skipped and the setter only stores the
			// value.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Each call builds fresh args because they name the property that has just
				// changed.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			// Announcing a change on the parent first means a tracking context treats this item as
			// modified when a child is linked to it.
			this.SendPropertyChanging();
			entity.RMCPolynomialItem = this;
		}
		
		private void detach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			// Clearing the back-reference runs when an order item leaves the set, unlinking it
			// from this polynomial item.
			entity.RMCPolynomialItem = null;
		}
	}
}
