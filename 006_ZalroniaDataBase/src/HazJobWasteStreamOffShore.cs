namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazJobWasteStreamOffShore")]
	public partial class HazJobWasteStreamOffShore : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DeliverySiteId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _UnitOfMeasurementId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		public HazJobWasteStreamOffShore()
		{
			this._Outlet = default(EntityRef<Outlet>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DeliverySiteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DeliverySiteId
		{
			get
			{
				return this._DeliverySiteId;
			}
			set
			{
				if ((this._DeliverySiteId != value))
				{
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DeliverySiteId = value;
					this.SendPropertyChanged("DeliverySiteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UnitOfMeasurementId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> UnitOfMeasurementId
		{
			get
			{
				return this._UnitOfMeasurementId;
			}
			set
			{
				if ((this._UnitOfMeasurementId != value))
				{
					if (this._UnitOfSale.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UnitOfMeasurementId = value;
					this.SendPropertyChanged("UnitOfMeasurementId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_HazJobWasteStreamOffShore", Storage="_Outlet", ThisKey="DeliverySiteId", OtherKey="Id", IsForeignKey=true)]
		public Outlet Outlet
		{
			get
			{
				return this._Outlet.Entity;
			}
			set
			{
				Outlet previousValue = this._Outlet.Entity;
				if (((previousValue != value) 
							|| (this._Outlet.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Outlet.Entity = null;
						previousValue.HazJobWasteStreamOffShores.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.HazJobWasteStreamOffShores.Add(this);
						this._DeliverySiteId = value.Id;
					}
					else
					{
						this._DeliverySiteId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_HazJobWasteStreamOffShore", Storage="_UnitOfSale", ThisKey="UnitOfMeasurementId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.HazJobWasteStreamOffShores.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.HazJobWasteStreamOffShores.Add(this);
						this._UnitOfMeasurementId = value.Id;
					}
					else
					{
						this._UnitOfMeasurementId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("UnitOfSale");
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
