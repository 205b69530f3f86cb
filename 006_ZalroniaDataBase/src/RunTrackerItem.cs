namespace Zalronia.DataBase
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.RunTrackerItem")]
	public partial class RunTrackerItem : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private System.Nullable<int> _RunTrackerId;
		
		private EntityRef<RunTracker> _RunTracker;
		
		public RunTrackerItem()
		{
			this._RunTracker = default(EntityRef<RunTracker>);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RunTrackerId", DbType="Int", UpdateCheck=UpdateCheck.Never)]
		public System.Nullable<int> RunTrackerId
		{
			get
			{
				return this._RunTrackerId;
			}
			set
			{
				if ((this._RunTrackerId != value))
				{
					if (this._RunTracker.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._RunTrackerId = value;
					this.SendPropertyChanged("RunTrackerId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="RunTracker_RunTrackerItem", Storage="_RunTracker", ThisKey="RunTrackerId", OtherKey="Id", IsForeignKey=true)]
		public RunTracker RunTracker
		{
			get
			{
				return this._RunTracker.Entity;
			}
			set
			{
				if ((this._RunTracker.Entity != value))
				{
					this.SendPropertyChanging();
					this._RunTracker.Entity = value;
					if ((value != null))
					{
						this._RunTrackerId = value.Id;
					}
					else
					{
						this._RunTrackerId = default(System.Nullable<int>);
					}
					this.SendPropertyChanged("RunTracker");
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
