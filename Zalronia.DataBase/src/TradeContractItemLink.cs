/*
 * Maps each row of dbo.TradeContractItemLink to an object that LINQ to SQL can track, linking up
 * to two TradeContractItem rows through the nullable keys TradeContractItemId and
 * TradeContractItemInvoiceItemId. Every setter first compares the new value with the stored one
 * and does nothing if they are equal; otherwise it raises PropertyChanging, stores the value, then
 * raises PropertyChanged, so listeners can observe the state before and after. Each key and its
 * matching reference property are two views of one column: once the reference has been loaded or
 * assigned, writing the raw key throws, so from then on the key must be changed through the
 * reference.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TradeContractItemLink")]
	public partial class TradeContractItemLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared by every instance and every setter, so PropertyChanging never says which property
		/// is about to change; only PropertyChanged carries the name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private bool _Deleted;
		
		private System.Nullable<int> _TradeContractItemId;
		
		private System.Nullable<int> _TradeContractItemInvoiceItemId;
		
		private EntityRef<TradeContractItem> _TradeContractItem;
		
		private EntityRef<TradeContractItem> _TradeContractItem1;
		
		/// <summary>
		/// Both references start unloaded and unassigned, so the raw key setters are allowed until
		/// a reference is read from the database or assigned.
		/// </summary>
		public TradeContractItemLink()
		{
			this._TradeContractItem = default(EntityRef<TradeContractItem>);
			this._TradeContractItem1 = default(EntityRef<TradeContractItem>);
		}
		
		/// <summary>
		/// Database-generated identity; AutoSync.OnInsert copies the generated value back after an
		/// insert, and UpdateCheck.Never on every column here keeps them out of the optimistic
		/// concurrency comparison.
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
					// Keeps the key from drifting away from an already-known TradeContractItem;
					// for example, once TradeContractItem has been set, assigning
					// TradeContractItemId = 7 throws ForeignKeyReferenceAlreadyHasValueException.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TradeContractItemInvoiceItemId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TradeContractItemInvoiceItemId
		{
			get
			{
				return this._TradeContractItemInvoiceItemId;
			}
			set
			{
				if ((this._TradeContractItemInvoiceItemId != value))
				{
					if (this._TradeContractItem1.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TradeContractItemInvoiceItemId = value;
					this.SendPropertyChanged("TradeContractItemInvoiceItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_TradeContractItemLink", Storage="_TradeContractItem", ThisKey="TradeContractItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem
		{
			get
			{
				return this._TradeContractItem.Entity;
			}
			set
			{
				TradeContractItem previousValue = this._TradeContractItem.Entity;
				// The second test matters when nothing has been loaded yet: assigning null still
				// runs the body, marks the reference as assigned and clears TradeContractItemId,
				// e.g. from 5 to null.
				if (((previousValue != value) 
							|| (this._TradeContractItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContractItem.Entity = null;
					}
					this._TradeContractItem.Entity = value;
					if ((value != null))
					{
						// The key copies value.Id at the moment of assignment, so a later change
						// to that item's Id does not reach this field through this setter.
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
		/// Same pattern as TradeContractItem but over TradeContractItemInvoiceItemId; neither
		/// reference setter touches any collection on the TradeContractItem side.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TradeContractItem_TradeContractItemLink1", Storage="_TradeContractItem1", ThisKey="TradeContractItemInvoiceItemId", OtherKey="Id", IsForeignKey=true)]
		public TradeContractItem TradeContractItem1
		{
			get
			{
				return this._TradeContractItem1.Entity;
			}
			set
			{
				TradeContractItem previousValue = this._TradeContractItem1.Entity;
				if (((previousValue != value) 
							|| (this._TradeContractItem1.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._TradeContractItem1.Entity = null;
					}
					this._TradeContractItem1.Entity = value;
					if ((value != null))
					{
						this._TradeContractItemInvoiceItemId = value.Id;
					}
					else
					{
						this._TradeContractItemInvoiceItemId = default(Nullable<int>);
					}
					this.SendPropertyChanged("TradeContractItem1");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before every stored change, so listeners run while the old values are still in
		/// place.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// A fresh PropertyChangedEventArgs is built per call because, unlike the changing
		/// arguments, it carries the property name.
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
