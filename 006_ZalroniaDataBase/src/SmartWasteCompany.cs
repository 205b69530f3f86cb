namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SmartWasteCompany")]
	public partial class SmartWasteCompany : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private EntitySet<SmartWasteWasteDestination> _SmartWasteWasteDestinations;
		
		public SmartWasteCompany()
		{
			this._SmartWasteWasteDestinations = new EntitySet<SmartWasteWasteDestination>(new Action<SmartWasteWasteDestination>(this.attach_SmartWasteWasteDestinations), new Action<SmartWasteWasteDestination>(this.detach_SmartWasteWasteDestinations));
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteCompany_SmartWasteWasteDestination", Storage="_SmartWasteWasteDestinations", ThisKey="Id", OtherKey="SmartWasteCompanyId")]
		public EntitySet<SmartWasteWasteDestination> SmartWasteWasteDestinations
		{
			get
			{
				return this._SmartWasteWasteDestinations;
			}
			set
			{
				this._SmartWasteWasteDestinations.Assign(value);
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
		
		private void attach_SmartWasteWasteDestinations(SmartWasteWasteDestination entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = this;
		}
		
		private void detach_SmartWasteWasteDestinations(SmartWasteWasteDestination entity)
		{
			this.SendPropertyChanging();
			entity.SmartWasteCompany = null;
		}
	}
}
