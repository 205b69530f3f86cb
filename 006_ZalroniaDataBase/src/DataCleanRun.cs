namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DataCleanRun")]
	public partial class DataCleanRun : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _TrackerId;
		
		private EntityRef<DataCleanRunTracker> _DataCleanRunTracker;
		
		private bool _Deleted;
		
		public DataCleanRun()
		{
			this._DataCleanRunTracker = default(EntityRef<DataCleanRunTracker>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> TrackerId
		{
			get
			{
				return this._TrackerId;
			}
			set
			{
				if ((this._TrackerId != value))
				{
					if (this._DataCleanRunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._TrackerId = value;
					this.SendPropertyChanged("TrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Deleted", DbType="Bit NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public bool Deleted
		{
			get
			{
				return this._Deleted;
			}
			set
			{
				if ((this._Deleted != value))
				{
					this.SendPropertyChanging();
					this._Deleted = value;
					this.SendPropertyChanged("Deleted");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="DataCleanRunTracker_DataCleanRun", Storage="_DataCleanRunTracker", ThisKey="TrackerId", OtherKey="Id", IsForeignKey=true)]
		public DataCleanRunTracker DataCleanRunTracker
		{
			get
			{
				return this._DataCleanRunTracker.Entity;
			}
			set
			{
				DataCleanRunTracker previousValue = this._DataCleanRunTracker.Entity;
				if (((previousValue != value) 
							|| (this._DataCleanRunTracker.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._DataCleanRunTracker.Entity = null;
						previousValue.DataCleanRuns.Remove(this);
					}
					this._DataCleanRunTracker.Entity = value;
					if ((value != null))
					{
						value.DataCleanRuns.Add(this);
						this._TrackerId = value.Id;
					}
					else
					{
						this._TrackerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("DataCleanRunTracker");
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
