namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.VATRate")]
	public partial class VATRate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _VATCodeId;
		
		private EntityRef<VATCode> _VATCode;
		
		public VATRate()
		{
			this._VATCode = default(EntityRef<VATCode>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VATCodeId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> VATCodeId
		{
			get
			{
				return this._VATCodeId;
			}
			set
			{
				if ((this._VATCodeId != value))
				{
					if (this._VATCode.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._VATCodeId = value;
					this.SendPropertyChanged("VATCodeId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="VATCode_VATRate", Storage="_VATCode", ThisKey="VATCodeId", OtherKey="Id", IsForeignKey=true)]
		public VATCode VATCode
		{
			get
			{
				return this._VATCode.Entity;
			}
			set
			{
				if ((this._VATCode.Entity != value))
				{
					this.SendPropertyChanging();
					this._VATCode.Entity = value;
					if ((value != null))
					{
						this._VATCodeId = value.Id;
					}
					else
					{
						this._VATCodeId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("VATCode");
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
