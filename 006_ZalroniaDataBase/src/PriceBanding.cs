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
		
		private System.Nullable<long> _MaterialOrderItemId;
		
		private EntityRef<MaterialOrderItem> _MaterialOrderItem;
		
		private System.Nullable<int> _PriceId;
		
		private EntityRef<Price> _Price;
		
		public PriceBanding()
		{
			this._MaterialOrderItem = default(EntityRef<MaterialOrderItem>);
			this._Price = default(EntityRef<Price>);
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
				MaterialOrderItem previousValue = this._MaterialOrderItem.Entity;
				if (((previousValue != value) 
							|| (this._MaterialOrderItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._MaterialOrderItem.Entity = null;
						previousValue.PriceBandings.Remove(this);
					}
					this._MaterialOrderItem.Entity = value;
					if ((value != null))
					{
						value.PriceBandings.Add(this);
						this._MaterialOrderItemId = value.Id;
					}
					else
					{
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
