namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.ScheduleLegBin")]
	public partial class ScheduleLegBin : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private int _ScheduleLegId;
		
		private EntityRef<ScheduleLeg> _ScheduleLeg;
		
		public ScheduleLegBin()
		{
			this._ScheduleLeg = default(EntityRef<ScheduleLeg>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScheduleLegId", DbType="Int NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public int ScheduleLegId
		{
			get
			{
				return this._ScheduleLegId;
			}
			set
			{
				if ((this._ScheduleLegId != value))
				{
					if (this._ScheduleLeg.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ScheduleLegId = value;
					this.SendPropertyChanged("ScheduleLegId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ScheduleLeg_ScheduleLegBin", Storage="_ScheduleLeg", ThisKey="ScheduleLegId", OtherKey="Id", IsForeignKey=true)]
		public ScheduleLeg ScheduleLeg
		{
			get
			{
				return this._ScheduleLeg.Entity;
			}
			set
			{
				if ((this._ScheduleLeg.Entity != value))
				{
					this.SendPropertyChanging();
					this._ScheduleLeg.Entity = value;
					if ((value != null))
					{
						this._ScheduleLegId = value.Id;
					}
					else
					{
						this._ScheduleLegId = default(int);
					}
					this.SendPropertyChanged("ScheduleLeg");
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
