namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.HazPPEType")]
	public partial class HazPPEType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _HazPPETypeId;
		
		private EntitySet<HazPPETypesLink> _HazPPETypesLinks;
		
		public HazPPEType()
		{
			this._HazPPETypesLinks = new EntitySet<HazPPETypesLink>(new Action<HazPPETypesLink>(this.attach_HazPPETypesLinks), new Action<HazPPETypesLink>(this.detach_HazPPETypesLinks));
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_HazPPETypeId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int HazPPETypeId
		{
			get
			{
				return this._HazPPETypeId;
			}
			set
			{
				if ((this._HazPPETypeId != value))
				{
					this.SendPropertyChanging();
					this._HazPPETypeId = value;
					this.SendPropertyChanged("HazPPETypeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="HazPPEType_HazPPETypesLink", Storage="_HazPPETypesLinks", ThisKey="HazPPETypeId", OtherKey="Id")]
		public EntitySet<HazPPETypesLink> HazPPETypesLinks
		{
			get
			{
				return this._HazPPETypesLinks;
			}
			set
			{
				this._HazPPETypesLinks.Assign(value);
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
		
		private void attach_HazPPETypesLinks(HazPPETypesLink entity)
		{
			this.SendPropertyChanging();
			entity.HazPPEType = this;
		}
		
		private void detach_HazPPETypesLinks(HazPPETypesLink entity)
		{
			this.SendPropertyChanging();
			entity.HazPPEType = null;
		}
	}
}
