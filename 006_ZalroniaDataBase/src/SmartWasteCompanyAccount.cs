namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SmartWasteCompanyAccount")]
	public partial class SmartWasteCompanyAccount : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _SmartWasteCompanyId;
		
		private EntityRef<SmartWasteCompany> _SmartWasteCompany;
		
		public SmartWasteCompanyAccount()
		{
			this._SmartWasteCompany = default(EntityRef<SmartWasteCompany>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SmartWasteCompanyId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int SmartWasteCompanyId
		{
			get
			{
				return this._SmartWasteCompanyId;
			}
			set
			{
				if ((this._SmartWasteCompanyId != value))
				{
					if (this._SmartWasteCompany.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SmartWasteCompanyId = value;
					this.SendPropertyChanged("SmartWasteCompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="SmartWasteCompany_SmartWasteCompanyAccount", Storage="_SmartWasteCompany", ThisKey="SmartWasteCompanyId", OtherKey="Id", IsForeignKey=true)]
		public SmartWasteCompany SmartWasteCompany
		{
			get
			{
				return this._SmartWasteCompany.Entity;
			}
			set
			{
				if ((this._SmartWasteCompany.Entity != value))
				{
					this.SendPropertyChanging();
					this._SmartWasteCompany.Entity = value;
					if ((value != null))
					{
						this._SmartWasteCompanyId = value.Id;
					}
					else
					{
						this._SmartWasteCompanyId = default(int);
					}
					this.SendPropertyChanged("SmartWasteCompany");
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
