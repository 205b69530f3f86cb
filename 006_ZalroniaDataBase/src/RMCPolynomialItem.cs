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
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<RMCOrderItemItem> _RMCOrderItemItems;
		
		public RMCPolynomialItem()
		{
			this._RMCOrderItemItems = new EntitySet<RMCOrderItemItem>(new Action<RMCOrderItemItem>(this.attach_RMCOrderItemItems), new Action<RMCOrderItemItem>(this.detach_RMCOrderItemItems));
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RMCPolynomialItem_RMCOrderItemItem", Storage="_RMCOrderItemItems", ThisKey="Id", OtherKey="PolynomialItemId")]
		public EntitySet<RMCOrderItemItem> RMCOrderItemItems
		{
			get
			{
				return this._RMCOrderItemItems;
			}
			set
			{
				this._RMCOrderItemItems.Assign(value);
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
		
		private void attach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCPolynomialItem = this;
		}
		
		private void detach_RMCOrderItemItems(RMCOrderItemItem entity)
		{
			this.SendPropertyChanging();
			entity.RMCPolynomialItem = null;
		}
	}
}
