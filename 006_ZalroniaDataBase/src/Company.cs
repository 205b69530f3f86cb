namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Company")]
	public partial class Company : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _CompanyId;
		
		private EntitySet<Outlet> _Outlets;
		
		private EntitySet<Posting> _Postings;
		
		private EntitySet<Supplier> _Suppliers;
		
		private EntitySet<RoundTemplate> _RoundTemplates;
		
		public Company()
		{
			this._Outlets = new EntitySet<Outlet>(new Action<Outlet>(this.attach_Outlets), new Action<Outlet>(this.detach_Outlets));
			this._Postings = new EntitySet<Posting>(new Action<Posting>(this.attach_Postings), new Action<Posting>(this.detach_Postings));
			this._Suppliers = new EntitySet<Supplier>(new Action<Supplier>(this.attach_Suppliers), new Action<Supplier>(this.detach_Suppliers));
			this._RoundTemplates = new EntitySet<RoundTemplate>(new Action<RoundTemplate>(this.attach_RoundTemplates), new Action<RoundTemplate>(this.detach_RoundTemplates));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CompanyId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int CompanyId
		{
			get
			{
				return this._CompanyId;
			}
			set
			{
				if ((this._CompanyId != value))
				{
					this.SendPropertyChanging();
					this._CompanyId = value;
					this.SendPropertyChanged("CompanyId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Outlet", Storage="_Outlets", ThisKey="CompanyId", OtherKey="Id")]
		public EntitySet<Outlet> Outlets
		{
			get
			{
				return this._Outlets;
			}
			set
			{
				this._Outlets.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Posting", Storage="_Postings", ThisKey="CompanyId", OtherKey="Id")]
		public EntitySet<Posting> Postings
		{
			get
			{
				return this._Postings;
			}
			set
			{
				this._Postings.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_Supplier", Storage="_Suppliers", ThisKey="CompanyId", OtherKey="Id")]
		public EntitySet<Supplier> Suppliers
		{
			get
			{
				return this._Suppliers;
			}
			set
			{
				this._Suppliers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Company_RoundTemplate", Storage="_RoundTemplates", ThisKey="CompanyId", OtherKey="Id")]
		public EntitySet<RoundTemplate> RoundTemplates
		{
			get
			{
				return this._RoundTemplates;
			}
			set
			{
				this._RoundTemplates.Assign(value);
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
		
		private void attach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Company = this;
		}
		
		private void detach_Outlets(Outlet entity)
		{
			this.SendPropertyChanging();
			entity.Company = null;
		}
		
		private void attach_Postings(Posting entity)
		{
			this.SendPropertyChanging();
			entity.Company = this;
		}
		
		private void detach_Postings(Posting entity)
		{
			this.SendPropertyChanging();
			entity.Company = null;
		}
		
		private void attach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.Company = this;
		}
		
		private void detach_Suppliers(Supplier entity)
		{
			this.SendPropertyChanging();
			entity.Company = null;
		}
		
		private void attach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Company = this;
		}
		
		private void detach_RoundTemplates(RoundTemplate entity)
		{
			this.SendPropertyChanging();
			entity.Company = null;
		}
	}
}
