/*
 * Maps dbo.HoseType for LINQ to SQL: an identity key, a Description and the set of HazOrder rows
 * whose HoseTypeId points at it. The constructor builds that set with attach and detach callbacks.
 * Adding an order to HazOrders therefore sets the order's HoseType to this object, and removing it
 * sets that reference to null. Column setters follow the usual compare, announce, write and
 * announce order.
 */
namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HoseType")]
	public partial class HoseType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<HazOrder> _HazOrders;
		
		private string _Description;
		
		public HoseType()
		{
			// Created in the constructor, so HazOrders is never null, even on an object not loaded
			// from the database.
			this._HazOrders = new EntitySet<HazOrder>(new Action<HazOrder>(this.attach_HazOrders), new Action<HazOrder>(this.detach_HazOrders));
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HoseType_HazOrder", Storage="_HazOrders", ThisKey="Id", OtherKey="HoseTypeId")]
		public EntitySet<HazOrder> HazOrders
		{
			get
			{
				return this._HazOrders;
			}
			set
			{
				// Assign swaps in the given orders, sending removed ones through detach and new
				// ones through attach.
				this._HazOrders.Assign(value);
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
		
		private void attach_HazOrders(HazOrder entity)
		{
			// Announces the change before the order is re-pointed, so this object is recorded as
			// changing as well.
			this.SendPropertyChanging();
			entity.HoseType = this;
		}
		
		private void detach_HazOrders(HazOrder entity)
		{
			this.SendPropertyChanging();
			entity.HoseType = null;
		}
	}
}
