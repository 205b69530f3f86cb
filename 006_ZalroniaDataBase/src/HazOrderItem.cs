namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazOrderItem")]
	public partial class HazOrderItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _DisposalSiteId;
		
		private EntityRef<Outlet> _Outlet;
		
		private System.Nullable<int> _EWCId;
		
		private EntityRef<EWCCode> _EWCCode;
		
		private System.Nullable<int> _OrderId;
		
		private EntityRef<HazOrder> _HazOrder;
		
		private int _HazOrderItemId;
		
		private EntitySet<HazJobItem> _HazJobItems;
		
		private System.Nullable<int> _UnitId;
		
		private EntityRef<UnitOfSale> _UnitOfSale;
		
		private System.Nullable<int> _FrequencySetupId;
		
		private EntityRef<FrequencySetup> _FrequencySetup;
		
		public HazOrderItem()
		{
			this._Outlet = default(EntityRef<Outlet>);
			this._EWCCode = default(EntityRef<EWCCode>);
			this._HazOrder = default(EntityRef<HazOrder>);
			this._HazJobItems = new EntitySet<HazJobItem>(new Action<HazJobItem>(this.attach_HazJobItems), new Action<HazJobItem>(this.detach_HazJobItems));
			this._UnitOfSale = default(EntityRef<UnitOfSale>);
			this._FrequencySetup = default(EntityRef<FrequencySetup>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisposalSiteId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> DisposalSiteId
		{
			get
			{
				return this._DisposalSiteId;
			}
			set
			{
				if ((this._DisposalSiteId != value))
				{
					if (this._Outlet.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._DisposalSiteId = value;
					this.SendPropertyChanged("DisposalSiteId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EWCId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> EWCId
		{
			get
			{
				return this._EWCId;
			}
			set
			{
				if ((this._EWCId != value))
				{
					if (this._EWCCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._EWCId = value;
					this.SendPropertyChanged("EWCId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OrderId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> OrderId
		{
			get
			{
				return this._OrderId;
			}
			set
			{
				if ((this._OrderId != value))
				{
					if (this._HazOrder.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._OrderId = value;
					this.SendPropertyChanged("OrderId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazOrderItemId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int HazOrderItemId
		{
			get
			{
				return this._HazOrderItemId;
			}
			set
			{
				if ((this._HazOrderItemId != value))
				{
					this.SendPropertyChanging();
					this._HazOrderItemId = value;
					this.SendPropertyChanged("HazOrderItemId");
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FrequencySetupId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> FrequencySetupId
		{
			get
			{
				return this._FrequencySetupId;
			}
			set
			{
				if ((this._FrequencySetupId != value))
				{
					if (this._FrequencySetup.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._FrequencySetupId = value;
					this.SendPropertyChanged("FrequencySetupId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Outlet_HazOrderItem", Storage="_Outlet", ThisKey="DisposalSiteId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.HazOrderItems.Remove(this);
					}
					this._Outlet.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems.Add(this);
						this._DisposalSiteId = value.Id;
					}
					else
					{
						this._DisposalSiteId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("Outlet");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="EWCCode_HazOrderItem", Storage="_EWCCode", ThisKey="EWCId", OtherKey="Id", IsForeignKey=true)]
		public EWCCode EWCCode
		{
			get
			{
				return this._EWCCode.Entity;
			}
			set
			{
				EWCCode previousValue = this._EWCCode.Entity;
				if (((previousValue != value) 
							|| (this._EWCCode.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._EWCCode.Entity = null;
						previousValue.HazOrderItems.Remove(this);
					}
					this._EWCCode.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems.Add(this);
						this._EWCId = value.Id;
					}
					else
					{
						this._EWCId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("EWCCode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrder_HazOrderItem", Storage="_HazOrder", ThisKey="OrderId", OtherKey="Id", IsForeignKey=true)]
		public HazOrder HazOrder
		{
			get
			{
				return this._HazOrder.Entity;
			}
			set
			{
				HazOrder previousValue = this._HazOrder.Entity;
				if (((previousValue != value) 
							|| (this._HazOrder.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._HazOrder.Entity = null;
						previousValue.HazOrderItems.Remove(this);
					}
					this._HazOrder.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems.Add(this);
						this._OrderId = value.Id;
					}
					else
					{
						this._OrderId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("HazOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazOrderItem_HazJobItem", Storage="_HazJobItems", ThisKey="HazOrderItemId", OtherKey="Id")]
		public EntitySet<HazJobItem> HazJobItems
		{
			get
			{
				return this._HazJobItems;
			}
			set
			{
				this._HazJobItems.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="UnitOfSale_HazOrderItem", Storage="_UnitOfSale", ThisKey="UnitId", OtherKey="Id", IsForeignKey=true)]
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
						previousValue.HazOrderItems.Remove(this);
					}
					this._UnitOfSale.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems.Add(this);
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FrequencySetup_HazOrderItem", Storage="_FrequencySetup", ThisKey="FrequencySetupId", OtherKey="Id", IsForeignKey=true)]
		public FrequencySetup FrequencySetup
		{
			get
			{
				return this._FrequencySetup.Entity;
			}
			set
			{
				FrequencySetup previousValue = this._FrequencySetup.Entity;
				if (((previousValue != value) 
							|| (this._FrequencySetup.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._FrequencySetup.Entity = null;
						previousValue.HazOrderItems = null;
					}
					this._FrequencySetup.Entity = value;
					if ((value != null))
					{
						value.HazOrderItems = this;
						this._FrequencySetupId = value.Id;
					}
					else
					{
						this._FrequencySetupId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("FrequencySetup");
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
		
		private void attach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.HazOrderItem = this;
		}
		
		private void detach_HazJobItems(HazJobItem entity)
		{
			this.SendPropertyChanging();
			entity.HazOrderItem = null;
		}
	}
}
