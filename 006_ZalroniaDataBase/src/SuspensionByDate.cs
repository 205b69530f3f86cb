namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SuspensionByDate")]
	public partial class SuspensionByDate : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _Bins;
		
		private System.Nullable<int> _SuspensionId;
		
		private EntityRef<Suspension> _Suspension;
		
		public SuspensionByDate()
		{
			this._Suspension = default(EntityRef<Suspension>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Bins", DbType="NVarChar(MAX)", UpdateCheck=UpdateCheck.Never)]
		public string Bins
		{
			get
			{
				return this._Bins;
			}
			set
			{
				if ((this._Bins != value))
				{
					this.SendPropertyChanging();
					this._Bins = value;
					this.SendPropertyChanged("Bins");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SuspensionId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> SuspensionId
		{
			get
			{
				return this._SuspensionId;
			}
			set
			{
				if ((this._SuspensionId != value))
				{
					if (this._Suspension.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._SuspensionId = value;
					this.SendPropertyChanged("SuspensionId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Suspension_SuspensionByDate", Storage="_Suspension", ThisKey="SuspensionId", OtherKey="Id", IsForeignKey=true)]
		public Suspension Suspension
		{
			get
			{
				return this._Suspension.Entity;
			}
			set
			{
				Suspension previousValue = this._Suspension.Entity;
				if (((previousValue != value) 
							|| (this._Suspension.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Suspension.Entity = null;
						previousValue.SuspensionByDates.Remove(this);
					}
					this._Suspension.Entity = value;
					if ((value != null))
					{
						value.SuspensionByDates.Add(this);
						this._SuspensionId = value.Id;
					}
					else
					{
						this._SuspensionId = default(Nullable<int>);
					}
					this.SendPropertyChanged("Suspension");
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
