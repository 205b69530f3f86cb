namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RMCJobItemItem")]
	public partial class RMCJobItemItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<long> _JobItemId;
		
		private EntityRef<RMCJobItem> _RMCJobItem;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private bool _Deleted;
		
		public RMCJobItemItem()
		{
			this._RMCJobItem = default(EntityRef<RMCJobItem>);
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_JobItemId", DbType="BigInt", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<long> JobItemId
		{
			get
			{
				return this._JobItemId;
			}
			set
			{
				if ((this._JobItemId != value))
				{
					if (this._RMCJobItem.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._JobItemId = value;
					this.SendPropertyChanged("JobItemId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitId
		{
			get
			{
				return this._UnitId;
			}
			set
			{
				if ((this._UnitId != value))
				{
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitId = value;
					this.SendPropertyChanged("UnitId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCJobItem_RMCJobItemItem", Storage="_RMCJobItem", ThisKey="JobItemId", OtherKey="Id", IsForeignKey=true)]
		public RMCJobItem RMCJobItem
		{
			get
			{
				return this._RMCJobItem.Entity;
			}
			set
			{
				RMCJobItem previousValue = this._RMCJobItem.Entity;
				if (((previousValue != value) 
							|| (this._RMCJobItem.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._RMCJobItem.Entity = null;
						previousValue.RMCJobItemItems.Remove(this);
					}
					this._RMCJobItem.Entity = value;
					if ((value != null))
					{
						value.RMCJobItemItems.Add(this);
						this._JobItemId = value.Id;
					}
					else
					{
						this._JobItemId = default(System.Nullable<long>);
					}
					this.SendPropertyChanged("RMCJobItem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_RMCJobItemItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
		public UnitOfSale UnitOfSale
		{
			get
			{
				return this._UnitOfSale.Entity;
			}
			set
			{
				UnitOfSale previousValue = this._UnitOfSale.Entity;
				if (((previousValue != value) 
							|| (this._UnitOfSale.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._UnitOfSale.Entity = null;
						previousValue.RMCJobItemItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.RMCJobItemItems.Add(this);
						this._UnitId = value.Id;
					}
					else
					{
						this._UnitId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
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
