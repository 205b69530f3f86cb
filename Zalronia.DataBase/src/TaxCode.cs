/*
 * Maps one row of dbo.TaxCode to an object that LINQ to SQL can track for changes. Each column
 * setter raises PropertyChanging before it writes and PropertyChanged after, and only when the new
 * value differs from the old one, so the DataContext sees exactly the edits that were made. Three
 * one-to-many collections (RMCJobItems, MaterialOrderItems and RMCOrderItems) link this row's Id
 * to each item's TaxCodeId. The constructor gives each collection add and remove callbacks, so
 * adding an item points that item's TaxCode back at this instance, and removing it clears that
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TaxCode")]
	public partial class TaxCode : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// raise, so no allocation happens per write; listeners learn only that some property of
		/// this object is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<RMCJobItem> _RMCJobItems;
		
		private EntitySet<MaterialOrderItem> _MaterialOrderItems;
		
		private EntitySet<RMCOrderItem> _RMCOrderItems;
		
		private string _Code;
		
		private bool _Deleted;
		
		private string _Description;
		
		public TaxCode()
		{
			// These delegates run whenever an item is added to or removed from a set. Without
			// them, the item's own TaxCode reference, and with it its TaxCodeId, would not follow
			// the collection.
			this._RMCJobItems = new EntitySet<RMCJobItem>(new Action<RMCJobItem>(this.attach_RMCJobItems), new Action<RMCJobItem>(this.detach_RMCJobItems));
			this._MaterialOrderItems = new EntitySet<MaterialOrderItem>(new Action<MaterialOrderItem>(this.attach_MaterialOrderItems), new Action<MaterialOrderItem>(this.detach_MaterialOrderItems));
			this._RMCOrderItems = new EntitySet<RMCOrderItem>(new Action<RMCOrderItem>(this.attach_RMCOrderItems), new Action<RMCOrderItem>(this.detach_RMCOrderItems));
		}
		
		/// <summary>
		/// The database assigns this identity key, and AutoSync.OnInsert copies it back into _Id
		/// after insert, so a new instance holds 0 until it has been submitted. UpdateCheck.Never
		/// leaves the column out of conflict checks on update.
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_RMCJobItem", Storage="_RMCJobItems", ThisKey="Id", OtherKey="TaxCodeId")]
		public EntitySet<RMCJobItem> RMCJobItems
		{
			get
			{
				return this._RMCJobItems;
			}
			set
			{
				// Assign copies value's items into the existing set instead of replacing the
				// EntitySet object, so the attach and detach callbacks from the constructor stay
				// wired and run for each item.
				this._RMCJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_MaterialOrderItem", Storage="_MaterialOrderItems", ThisKey="Id", OtherKey="TaxCodeId")]
		public EntitySet<MaterialOrderItem> MaterialOrderItems
		{
			get
			{
				return this._MaterialOrderItems;
			}
			set
			{
				this._MaterialOrderItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="TaxCode_RMCOrderItem", Storage="_RMCOrderItems", ThisKey="Id", OtherKey="TaxCodeId")]
		public EntitySet<RMCOrderItem> RMCOrderItems
		{
			get
			{
				return this._RMCOrderItems;
			}
			set
			{
				this._RMCOrderItems.Assign(value);
			}
		}
		
		/// <summary>
		/// Every column here uses UpdateCheck.Never, so an update does not compare stored values
		/// against those originally read.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Code", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				// String != compares contents, so assigning an equal string raises no events and
				// leaves the row unchanged.
				if ((this._Code != value))
				{
					this.SendPropertyChanging();
					this._Code = value;
					this.SendPropertyChanged("Code");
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
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This runs before a field is written so that the change tracker can record original
		/// values; the null check skips the raise when nobody has subscribed.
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
		
		/// <summary>
		/// Runs when an item joins _RMCJobItems. The item's TaxCode is set to this instance so that
		/// both sides of the link agree, and PropertyChanging is raised first so that tracking
		/// notes the change.
		/// </summary>
		private void attach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.TaxCode = this;
		}
		
		/// <summary>
		/// Mirror of the attach callback: removing the item from the set nulls its TaxCode, so both
		/// sides stay consistent.
		/// </summary>
		private void detach_RMCJobItems(RMCJobItem entity)
		{
			this.SendPropertyChanging();
			entity.TaxCode = null;
		}
		
		/// <summary>
		/// Same pairing as the RMCJobItems callbacks, applied to MaterialOrderItems.
		/// </summary>
		private void attach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.TaxCode = this;
		}
		
		private void detach_MaterialOrderItems(MaterialOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.TaxCode = null;
		}
		
		/// <summary>
		/// Same pairing again, applied to RMCOrderItems.
		/// </summary>
		private void attach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.TaxCode = this;
		}
		
		private void detach_RMCOrderItems(RMCOrderItem entity)
		{
			this.SendPropertyChanging();
			entity.TaxCode = null;
		}
	}
}
